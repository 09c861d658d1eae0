/*
 * Validates the arguments, fills GlobalData with the port, data folder and user database path,
 * logs the user in, and waits for the device polling to detect a meter. It then stops that polling
 * and builds today's next session for the chosen mode. Finally it starts recording live readings,
 * which a handler prints as they arrive until Enter is pressed. The order matters: GlobalData is
 * filled before any manager is created, polling is stopped before live reading begins, and the
 * session and handler are in place before the first reading can arrive.
 */
using System;
using System.IO;
using System.Threading;
using App200.Core;
using Common.Services;
using Common.Services.Exceptions;

namespace App200
{
    /// <summary>
    /// The program's start: logs in, detects the meter on the given serial port, then prints and
    /// records its live readings until Enter.
    /// Usage: App200 PORT USERNAME PASSWORD [MODE]
    /// </summary>
    public static class Program
    {
        #region Settings

        /// <summary>
        /// Kept as a string because GlobalData.BaudRateToUse takes the rate as text.
        /// </summary>
        private const string BaudRate = "9600";
        private const string SampleInterval = "1";
        private const string DataFolderName = "App200Data";
        private const string SecurityKey = "App200.UserDB";
        /// <summary>
        /// In milliseconds, as WaitOne expects, so detection may take up to 10 seconds.
        /// </summary>
        private const int MeterDetectionTimeout = 10000;

        #endregion


        #region Methods

        public static int Main(string[] args)
        {
            // Exit code 2 means bad usage, 1 means any later failure (name, password, login or no
            // meter), and 0 means a normal stop after Enter.
            if (args.Length < 3)
            {
                Console.Error.WriteLine("Usage: App200 PORT USERNAME PASSWORD [MODE]");
                return 2;
            }

            // The folder sits under the current directory and holds both the user database and the
            // error logs; CreateDirectory does nothing when it already exists.
            var dataFolder = Path.Combine(Directory.GetCurrentDirectory(), DataFolderName);
            Directory.CreateDirectory(dataFolder);
            GlobalData.CommPortToUse = args[0];
            GlobalData.BaudRateToUse = BaudRate;
            GlobalData.SampleInterval = SampleInterval;
            GlobalData.SystemDataFolder = dataFolder;
            GlobalData.UserDBFile = Path.Combine(dataFolder, "UserDB.xml");
            GlobalData.ErrorLogFolder = dataFolder;
            GlobalData.SecurityKey = SecurityKey;

            // Both checks run before the login, so a badly formed name or password never reaches
            // the user database.
            if (!Utility.IsValidUserName(args[1]))
            {
                Console.Error.WriteLine("Invalid user name: 5 to 20 letters or digits.");
                return 1;
            }

            if (!Utility.IsValidPassword(args[2]))
            {
                Console.Error.WriteLine("Invalid password: 5 to 10 characters.");
                return 1;
            }

            try
            {
                // The manager is disposed right after the login. Only LoginException is turned
                // into exit code 1; any other exception leaves Main.
                using (var userManager = new UserManager())
                {
                    GlobalData.CurrentUser = userManager.AuthenticateUser(args[1], args[2]);
                }
            }
            catch (LoginException ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }

            Console.WriteLine("Logged in as {0}{1}.", GlobalData.CurrentUser.UserName, GlobalData.CurrentUser.IsNewUser ? " (new user)" : string.Empty);

            // The handler is attached before Start so that a detection raised at once is not
            // missed; the ManualResetEvent stays set once signalled.
            var meterDetected = new ManualResetEvent(false);
            DeviceManager.CurrentInstance.MeterDetectedEvent += (sender, e) => meterDetected.Set();
            DeviceManager.CurrentInstance.Start(true);
            if (!meterDetected.WaitOne(MeterDetectionTimeout))
            {
                Console.Error.WriteLine("No meter answered on {0}.", GlobalData.CommPortToUse);
                return 1;
            }

            // MeterInfo is filled by the detection that set the event, so it is read only after
            // the wait succeeds.
            var meter = GlobalData.MeterInfo;
            var modes = MeterModels.GetMeasurementModes(meter.MeterModel);
            Console.WriteLine("Meter {0}, serial number {1}, software {2}", meter.MeterModel, meter.SerialNo, meter.SoftwareRevision);
            Console.WriteLine("Modes: {0}", string.Join(", ", modes.ConvertAll(Utility.GetMeasurementModeDisplayName)));

            // The device polling shares the serial line, so it stops before the readings start.
            while (DeviceManager.CurrentInstance.GetCommandInProgress())
            {
                // The wait has no time limit; it ends only once GetCommandInProgress reports
                // false.
                Thread.Sleep(100);
            }
            DeviceManager.CurrentInstance.Stop();

            // Without a fourth argument the first mode listed for the model is used.
            var mode = args.Length > 3 ? Utility.GetMeasurementMode(args[3]) : modes[0];
            AppSession session;
            using (var userManager = new UserManager())
            {
                session = userManager.RetrieveNextSessionInfoToday();
            }
            session.MeasurementMode = mode.ToString();
            session.SystemMode = SystemMode.Live.ToString();
            // The name joins the session date as eight digits, the session id and the mode name;
            // for example, session 3 in pH mode gives the date followed by "_3_pH.txt".
            session.DataFile = string.Format("{0:yyyyMMdd}_{1}_{2}.txt", session.DateTime, session.SessionId, mode);
            session.DeviceInfo = meter.ReceivedData;
            // Stored globally before recording starts, so the recorded readings can find the
            // session's file and mode.
            GlobalData.SessionData = session;

            Console.WriteLine("Session {0}, {1}, recorded to {2}; press Enter to stop.", session.SessionId, Utility.GetMeasurementModeDisplayName(mode), session.DataFile);
            // The first reading prints the column names from GetColumns().Keys once; every
            // reading, including the first, then prints its values in the same column order.
            var headerPrinted = false;
            DataManager.CurrentInstance.OnlineDataReceived += arg =>
            {
                if (!headerPrinted)
                {
                    Console.WriteLine(string.Join(" | ", arg.MeasurementData.GetColumns().Keys));
                    headerPrinted = true;
                }
                Console.WriteLine(string.Join(" | ", arg.MeasurementData.GetColumnValues()));
            };
            // Recording is switched on before reading starts, so the first reading is recorded
            // too.
            DataManager.CurrentInstance.SetRecordingMode(true);
            DataManager.CurrentInstance.BeginOnlineDataReading(mode);

            // Blocks the main thread until Enter while readings keep arriving through the handler.
            Console.ReadLine();
            DataManager.CurrentInstance.StopOnlineDataReading();
            return 0;
        }

        #endregion
    }
}
