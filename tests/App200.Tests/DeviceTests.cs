/*
 * Tests of meter detection by the DeviceManager singleton, the SYSTEM reply parser, and the RS232
 * channel. Simulated meters are reached through ports supplied by the fixture, and
 * RecreateCommnicationChannel is called after each port change so the new port takes effect. Event
 * handlers and the polling are removed in finally blocks, because the managers and GlobalData
 * outlive each test.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using App200.Commands;
using App200.Core;
using Common.Services;
using Library.CommunicationChannels;
using Xunit;

namespace App200.Tests
{
    /// <summary>
    /// Meter detection, system information and the serial channel.
    /// </summary>
    [Collection("Meter")]
    public class DeviceTests
    {
        private readonly MeterFixture fixture;

        public DeviceTests(MeterFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void DeviceManagerDetectsAKnownMeterStopsPollingWhenStoppedAndNoticesWhenItGoesAwayButNotAnUnknownModel()
        {
            // StartMeter runs a simulated meter from a script, returns its port, and hands back a
            // handle whose Kill ends that meter.
            var port = this.fixture.StartMeter("meter220.txt", out var meter);
            var detected = new AutoResetEvent(false);
            var disconnected = new AutoResetEvent(false);
            var devices = DeviceManager.CurrentInstance;
            // Handlers are kept in variables so that finally can unsubscribe them from the
            // singleton; otherwise later tests would still trigger these events.
            EventHandler onDetected = (sender, e) => { devices.Stop(); detected.Set(); };
            EventHandler onDisconnected = (sender, e) => disconnected.Set();
            devices.MeterDetectedEvent += onDetected;
            devices.MeterDisconnectedEvent += onDisconnected;
            try
            {
                GlobalData.CommPortToUse = port;
                // The channel is rebuilt because it uses the port set at the time it is created.
                DataManager.CurrentInstance.RecreateCommnicationChannel();
                devices.Start(true);
                Assert.True(detected.WaitOne(10000));
                Assert.Equal(new[] { "EC220", "B0220001", "1.05" }, new[] { GlobalData.MeterInfo.MeterModel, GlobalData.MeterInfo.SerialNo, GlobalData.MeterInfo.SoftwareRevision });

                // Stopped during the poll that detected the meter, so no later poll sees the unknown model.
                GlobalData.CommPortToUse = this.fixture.UnknownMeter;
                DataManager.CurrentInstance.RecreateCommnicationChannel();
                // During these 4.5 seconds no disconnect is raised, because polling was stopped
                // inside the detection handler.
                Assert.False(disconnected.WaitOne(4500));
                GlobalData.CommPortToUse = port;
                DataManager.CurrentInstance.RecreateCommnicationChannel();
                // Polling resumes on the live meter's port.
                devices.Start(false);

                // Once the meter is gone, the next poll raises the disconnect event and clears
                // MeterInfo.
                meter.Kill();
                Assert.True(disconnected.WaitOne(10000));
                Assert.Null(GlobalData.MeterInfo);

                GlobalData.CommPortToUse = this.fixture.UnknownMeter;
                DataManager.CurrentInstance.RecreateCommnicationChannel();
                // An unknown model raises no detection within 5 seconds and leaves MeterInfo null.
                Assert.False(detected.WaitOne(5000));
                Assert.Null(GlobalData.MeterInfo);
            }
            finally
            {
                // Waiting for the command in progress keeps a poll still running from colliding
                // with the next test on the same channel.
                devices.Stop();
                while (devices.GetCommandInProgress())
                {
                    Thread.Sleep(50);
                }
                devices.MeterDetectedEvent -= onDetected;
                devices.MeterDisconnectedEvent -= onDisconnected;
            }
        }

        [Fact]
        public void RetrieveSystemInformationGivesDeviceDataFromFiveFieldsAndUnknownDataOtherwise()
        {
            GlobalData.CommPortToUse = this.fixture.Meter2000;
            DataManager.CurrentInstance.RecreateCommnicationChannel();

            // The reply has five comma-separated fields; the first three become model, serial
            // number and software revision, and the whole line is kept as ReceivedData.
            var info = Assert.IsType<DeviceData>(DataManager.CurrentInstance.RetrieveSystemInformation());

            Assert.Equal(new[] { "PC2000", "A2000001", "2.10", "PC2000,A2000001,2.10,B,1" }, new[] { info.MeterModel, info.SerialNo, info.SoftwareRevision, info.ReceivedData });
            var command = CommandFactory.GetSystemInfoRetrievalCommand();
            // Four fields or an empty reply give UnknownData.
            Assert.IsType<UnknownData>(command.ParseResponse("PC2000,A2000001,2.10,B"));
            Assert.IsType<UnknownData>(command.ParseResponse(""));
        }

        [Fact]
        public void RecreatedChannelUsesThePortNowSetAndLogsWhatItSendsAndReceives()
        {
            // Logging is a global switch, so finally turns it off again even if Use fails.
            GlobalData.EnableDataLogging = true;
            try
            {
                Assert.Equal("EC220", this.fixture.Use(this.fixture.Meter220).MeterModel);
            }
            finally
            {
                GlobalData.EnableDataLogging = false;
            }

            // The device log writes each sent command and each received line after " : ".
            var log = MeterFixture.DeviceLog();
            Assert.Contains(" : SYSTEM\r", log);
            Assert.Contains(" : EC220,B0220001,1.05,H,1", log);
        }

        [Fact]
        public void ChannelRaisesEachLineSplitOnReturnAndSignalsThePromptAlsoWhenLinesAndPromptArriveTogether()
        {
            GlobalData.CommPortToUse = this.fixture.StartMeter("meter2000.txt", out _);
            // A channel built straight from the factory uses the port set in GlobalData at this
            // point.
            var channel = ChannelFactory.GetCommunicationChannel(Protocol.RS232);
            // The prompt ">" is what marks the meter as ready for the next command.
            channel.Prompt = ">";
            var lines = new List<string>();
            var ready = new ManualResetEvent(false);
            channel.DataReceived += e =>
            {
                lines.Add(e.ReceivedData);
                if (e.ReceivedData.StartsWith("P,Manual,S01"))
                {
                    // A slow listener: the last log lines and the prompt arrive in one read.
                    Thread.Sleep(1000);
                }
            };
            channel.ReadyForNextCommandEvent += (sender, e) => ready.Set();
            try
            {
                // GETCAL COND on this meter gives the single line "No Cal" before the prompt.
                channel.SendMessage("GETCAL COND\r");
                Assert.True(ready.WaitOne(5000));
                Assert.Equal(new[] { "No Cal" }, lines);

                // A ManualResetEvent stays set until it is reset, so the second wait would pass at
                // once without this.
                ready.Reset();
                lines.Clear();
                channel.SendMessage("GETLOG\r");
                Assert.True(ready.WaitOne(5000));
            }
            finally
            {
                // Closed in finally so the port is released even when an assertion fails.
                channel.CloseChannel();
            }

            // All four log lines arrive, including those that came in the same read as the prompt,
            // and the prompt itself is not raised as a line.
            Assert.Equal(4, lines.Count);
            Assert.Equal("P,Manual,S01,2026/12/12,09:00:00,PH,7.00,pH,25.0,C,ATC,1", lines[0]);
            Assert.Equal("P,Manual,S04,2026/12/12,09:40:00,XYZ,1,x,25.0,C,ATC,4", lines[3]);
        }
    }
}
