using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using App200.Core;
using Common.Services;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace App200.Tests
{
    /// <summary>
    /// Sets GlobalData as the program's start does, with its files in a temporary folder, and
    /// runs the meter stand-in stubs/meter.py on a pseudo-terminal for each reply file it serves.
    /// </summary>
    public sealed class MeterFixture : IDisposable
    {
        public static readonly string Root = FindRoot();

        public readonly string Folder = Path.Combine(Path.GetTempPath(), "App200Tests" + Guid.NewGuid().ToString("N"));
        public readonly string Meter2000;
        public readonly string Meter220;
        public readonly string UnknownMeter;

        private readonly List<Process> meters = new List<Process>();

        public MeterFixture()
        {
            Directory.CreateDirectory(this.Folder);
            GlobalData.SystemDataFolder = this.Folder;
            GlobalData.UserDBFile = Path.Combine(this.Folder, "UserDB.xml");
            GlobalData.ErrorLogFolder = this.Folder;
            GlobalData.SecurityKey = "test key";
            GlobalData.BaudRateToUse = "9600";
            GlobalData.SampleInterval = "1";
            this.Meter2000 = this.StartMeter("meter2000.txt", out _);
            this.Meter220 = this.StartMeter("meter220.txt", out _);
            this.UnknownMeter = this.StartMeter("unknown.txt", out _);
            GlobalData.CommPortToUse = this.Meter2000;
        }

        /// <summary>
        /// Starts one stand-in and returns the serial port that it printed.
        /// </summary>
        public string StartMeter(string replyFile, out Process meter)
        {
            var start = new ProcessStartInfo("python3")
            {
                RedirectStandardOutput = true,
            };
            start.ArgumentList.Add(Path.Combine(Root, "stubs", "meter.py"));
            start.ArgumentList.Add(Path.Combine(Root, "tests", "App200.Tests", "Replies", replyFile));
            meter = Process.Start(start);
            this.meters.Add(meter);
            return meter.StandardOutput.ReadLine();
        }

        /// <summary>
        /// Points the data manager at the given stand-in and takes its system information as the
        /// connected meter.
        /// </summary>
        public DeviceData Use(string port)
        {
            GlobalData.CommPortToUse = port;
            DataManager.CurrentInstance.RecreateCommnicationChannel();
            GlobalData.MeterInfo = (DeviceData)DataManager.CurrentInstance.RetrieveSystemInformation();
            return GlobalData.MeterInfo;
        }

        /// <summary>
        /// The text of today's DeviceLog file in ErrorLogFolder.
        /// </summary>
        public static string DeviceLog()
        {
            return File.ReadAllText(Path.Combine(GlobalData.ErrorLogFolder, "DeviceLog" + DateTime.Now.ToString("dd-MM-yyyy") + ".txt"));
        }

        /// <summary>
        /// Gives each test its own user, so that its data folder and registry start empty.
        /// </summary>
        public void NewUser()
        {
            GlobalData.CurrentUser = new UserInfo { UserId = Guid.NewGuid().ToString(), UserName = "tester" };
            GlobalData.SessionData = null;
        }

        public void Dispose()
        {
            foreach (var meter in this.meters)
            {
                if (!meter.HasExited)
                {
                    meter.Kill();
                }
            }
            Directory.Delete(this.Folder, true);
        }

        private static string FindRoot()
        {
            var folder = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(folder.FullName, "stubs", "meter.py")))
            {
                folder = folder.Parent;
            }
            return folder.FullName;
        }
    }
}
