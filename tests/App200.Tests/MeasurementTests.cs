/*
 * Drives live measurement against the meter processes the shared fixture runs, and checks the
 * per-mode parsers on single reply lines. The live tests attach to the data manager's
 * OnlineDataReceived event, start online reading, wait for a set number of readings and then stop.
 * One live test also checks the device log, and another checks the recorded session file and the
 * user's data log registry. The parser tests set GlobalData.MeterInfo's model first, because the
 * factory's command reads it, then parse one line and compare its type, value, temperature, status
 * and raw text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using App200.Commands;
using App200.Core;
using Common.Services;
using Xunit;

namespace App200.Tests
{
    /// <summary>
    /// Live measurement and its recording, then the live parsers of each family.
    /// </summary>
    [Collection("Meter")]
    public class MeasurementTests
    {
        private readonly MeterFixture fixture;

        public MeasurementTests(MeterFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Collects count readings from the meter now in use and fails the test if they do not all
        /// arrive within ten seconds. The handler is attached before reading starts so the first
        /// line is not missed. The finally block stops reading and detaches the handler even on
        /// failure, so no handler from this test fires in a later one.
        /// </summary>
        private List<MeasurementData> ReadLive(MeasurementMode mode, int count)
        {
            var readings = new List<MeasurementData>();
            // Starts at count and reaches zero after count signals, which releases the Wait below;
            // for count 3, the third reading opens it.
            var all = new CountdownEvent(count);
            OnlineDataReceivedHandler received = arg =>
            {
                readings.Add(arg.MeasurementData);
                all.Signal();
            };
            DataManager.CurrentInstance.OnlineDataReceived += received;
            try
            {
                DataManager.CurrentInstance.BeginOnlineDataReading(mode);
                // Wait returns false on timeout, so a meter that sends too few lines fails the
                // assertion instead of hanging the run.
                Assert.True(all.Wait(10000));
            }
            finally
            {
                DataManager.CurrentInstance.StopOnlineDataReading();
                DataManager.CurrentInstance.OnlineDataReceived -= received;
            }
            return readings;
        }

        [Theory]
        [InlineData(true, MeasurementMode.pH, 3, "PhMeasurementData", "Date/Time|pH|mV|Temperature", "2026/12/13 10:00:00|7.01|-0.6|25.0 C (ATC)", "Over Range")]
        [InlineData(false, MeasurementMode.Conductivity, 2, "CondMeasurementData", "Date/Time|Value|Unit|Temperature", "2026/12/13 , 10:00:00|1413|uS|25.0 C (ATC)", "0.00")]
        public void LiveReadingRaisesOneTypedReadingPerLineAndStopSendsResetPrintInt(bool series2000, MeasurementMode mode, int count, string type, string columns, string firstRow, string lastValue)
        {
            // Use reopens the channel on the chosen meter's port and loads its system information
            // into GlobalData.MeterInfo, which decides the parser family.
            this.fixture.Use(series2000 ? this.fixture.Meter2000 : this.fixture.Meter220);
            List<MeasurementData> readings;
            // Logging is on so the commands sent reach the device log checked below; it is turned
            // off in finally because GlobalData is shared with every later test.
            GlobalData.EnableDataLogging = true;
            try
            {
                readings = this.ReadLive(mode, count);
            }
            finally
            {
                GlobalData.EnableDataLogging = false;
            }

            Assert.Equal(count, readings.Count);
            Assert.All(readings, reading => Assert.Equal(type, reading.GetType().Name));
            Assert.Equal(mode, readings[0].Mode);
            // Keys and values are joined with '|' so a whole row compares as one string; the two
            // series format the date column differently, as the expected rows show.
            Assert.Equal(columns, string.Join("|", readings[0].GetColumns().Keys));
            Assert.Equal(firstRow, string.Join("|", readings[0].GetColumnValues()));
            // Column 1 is the value column, so this checks how the last reply line of each run is
            // shown.
            Assert.Equal(lastValue, readings[count - 1].GetColumnValues()[1]);
            var log = MeterFixture.DeviceLog();
            // Stopping must leave RESETPRINTINT as the last logged command; trailing newlines are
            // trimmed so the entry's own carriage return is what EndsWith sees.
            Assert.EndsWith(" : RESETPRINTINT\r", log.TrimEnd('\n'));
        }

        [Fact]
        public void RecordingAppendsEachRawLineToTheSessionFileAndRegistersTheSessionOnce()
        {
            // A fresh user starts with an empty data folder and registry, which the Single check
            // below relies on.
            this.fixture.NewUser();
            this.fixture.Use(this.fixture.Meter2000);
            // The file name live.txt decides where recorded lines land; the device info is the raw
            // system information reply that Use just read.
            GlobalData.SessionData = new AppSession(DateTime.Now, 1, "pH", "live.txt", SystemMode.Live.ToString(), GlobalData.MeterInfo.ReceivedData);
            DataManager.CurrentInstance.SetRecordingMode(true);
            try
            {
                this.ReadLive(MeasurementMode.pH, 3);
            }
            finally
            {
                DataManager.CurrentInstance.SetRecordingMode(false);
            }

            var lines = File.ReadAllLines(Path.Combine(GlobalData.UserDataFolder, "live.txt"));
            Assert.Equal(3, lines.Length);
            // Recorded lines are the raw replies unchanged; the first field counts readings, so
            // the third line starts with 3.
            Assert.Equal("1,Manual,S01,2026/12/13,10:00:00,PH,7.01,pH,25.0,C,ATC,-0.6,mV,Stable", lines[0]);
            Assert.StartsWith("3,Manual", lines[2]);
            using (var users = new UserManager())
            {
                // Three readings leave one registry entry, not three, holding the file, mode and
                // device info given above.
                var session = Assert.Single(users.RetrieveDataLogHistory());
                Assert.Equal(new[] { "live.txt", "Live", "PC2000,A2000001,2.10,B,1" }, new[] { session.DataFile, session.SystemMode, session.DeviceInfo });
            }
        }

        [Theory]
        [InlineData("PC2000", MeasurementMode.mV, "1,M,S1,2026/12/13,10:00:00,MV,120.5,mV,25.0,C,ATC,Stable", "MvMeasurementData", 0f, "25.0", "ATC")]
        [InlineData("PC2000", MeasurementMode.mV, "1,M,S1,2026/12/13,10:00:00,RMV,12.5,RmV,120.5,mV,25.0,C,ATC,Stable", "MvMeasurementData", 0f, "25.0", "ATC")]
        [InlineData("PC2000", MeasurementMode.ION, "1,M,S1,2026/12/13,10:00:00,ION,1.25,ppm,25.0,C,ATC,85.3,mV,Stable", "IonMeasurementData", 0f, "25.0", "ATC")]
        [InlineData("PC2000", MeasurementMode.Conductivity, "1,M,S1,2026/12/13,10:00:00,COND,1413,uS,25.0,C,ATC,1.000,2.10,25.0,C,LIN,Stable", "CondMeasurementData", 0f, "25.0", "ATC")]
        [InlineData("PC2000", MeasurementMode.TDS, "1,M,S1,2026/12/13,10:00:00,TDS,707,ppm,25.0,C,ATC,1.000,2.10,25.0,C,Stable", "TDSMeasurementData", 0f, "25.0", "ATC")]
        [InlineData("PC2000", MeasurementMode.Salinity, "1,M,S1,2026/12/13,10:00:00,SALT,3.5,ppt,25.0,C,ATC,1.000,2.10,25.0,C,LIN,Stable", "SalinityMeasurementData", 0f, "25.0", "ATC")]
        [InlineData("PC2000", MeasurementMode.Resistivity, "1,M,S1,2026/12/13,10:00:00,RES,18.2,Mohm,25.0,C,ATC,1.000,2.10,25.0,C,Stable", "ResistivityMeasurementData", 0f, "25.0", "ATC")]
        [InlineData("PC2000", MeasurementMode.Resistivity, "1,M,S1,2026/12/13,10:00:00,RES,----,25.0,C,ATC,1.000,2.10,25.0,C,Stable", "ResistivityMeasurementData", 0f, "25.0", "ATC")]
        [InlineData("PC2000", MeasurementMode.DOmgl, "1,M,S1,2026/12/13,10:00:00,DO_MGL,8.25,mg/L,25.0,C,ATC", "DOMglMeasurementData", 0f, "25.0", "ATC")]
        [InlineData("PD2000", MeasurementMode.DOPercent, "1,M,S1,2026/12/13,10:00:00,DO_PERC,98.5,%,25.0,C,ATC", "DOPercentMeasurementData", 0f, "25.0", "ATC")]
        [InlineData("PH220", MeasurementMode.pH, "1,M,S1,2026/12/13,10:00:00,PH,UR,pH,25.0,C,ATC,-0.6,mV,Stable", "PhMeasurementData", -99999f, "25.0", "ATC")]
        [InlineData("PH220", MeasurementMode.pH, "1,M,S1,2026/12/13,10:00:00,PHOR,pH,25.0,C,ATC,-414.0,mV,Unstable", "PhMeasurementData", 99999f, "25.0", "ATC")]
        [InlineData("PH220", MeasurementMode.mV, "1,M,S1,2026/12/13,10:00:00,MV,OR,mV,25.0,C,MTC", "MvMeasurementData", 99999f, "25.0", "MTC")]
        [InlineData("PH1500", MeasurementMode.mV, "1,M,S1,2026/12/13,10:00:00,RMV,UR,RmV,120.5,mV,24.0,C,ATC", "MvMeasurementData", -99999f, "24.0", "ATC")]
        [InlineData("EC220", MeasurementMode.Conductivity, "1,M,S1,2026/12/13,10:00:00,COND,OR,mS,25.0,C,ATC,1.000", "CondMeasurementData", 99999f, "25.0", "ATC")]
        [InlineData("EC220", MeasurementMode.TDS, "1,M,S1,2026/12/13,10:00:00,TDS,0.000,ppm,25.0,C,ATC", "TDSMeasurementData", -99999f, "25.0", "ATC")]
        [InlineData("EC220", MeasurementMode.Resistivity, "1,M,S1,2026/12/13,10:00:00,RES,OR,Mohm,25.0,C,ATC", "ResistivityMeasurementData", 99999f, "25.0", "ATC")]
        [InlineData("EC220", MeasurementMode.Salinity, "1,M,S1,2026/12/13,10:00:00,SALT,3.5,ppt,25.0,C,ATC,1.000", "SalinityMeasurementData", 3.5f, "25.0", "ATC")]
        [InlineData("EC220", MeasurementMode.Salinity, "1,M,S1,2026/12/13,10:00:00,SALT,OR,x,ppt,25.0,C,ATC,1.000", "SalinityMeasurementData", 99999f, "25.0", "ATC")]
        [InlineData("EC220", MeasurementMode.Salinity, "1,M,S1,2026/12/13,10:00:00,SALT,----,x,ppt,25.0,C,ATC,7", "SalinityMeasurementData", 99999f, "25.0", "ATC")]
        [InlineData("EC220", MeasurementMode.Salinity, "1,M,S1,2026/12/13,10:00:00,SALT,0.000,x,ppt,25.0,C,ATC,1.000", "SalinityMeasurementData", -99999f, "25.0", "ATC")]
        [InlineData("DO220", MeasurementMode.DOmgl, "1,M,S1,2026/12/13,10:00:00,DO_MGL,0.00,mg/L,25.0,C,ATC,1.000", "DOMglMeasurementData", -99999f, "25.0", "ATC")]
        [InlineData("DO220", MeasurementMode.DOPercent, "1,M,S1,2026/12/13,10:00:00,DO_PERC,OR,%,25.0,C,ATC,1.000", "DOPercentMeasurementData", 99999f, "25.0", "ATC")]
        public void LiveParsersReadEachFamilyAndItsRangeMarkers(string model, MeasurementMode mode, string line, string type, float value, string temperature, string status)
        {
            // The factory's parsers read the model from GlobalData.MeterInfo, so it must be set
            // before the command is created.
            GlobalData.MeterInfo = new DeviceData { MeterModel = model };

            // ParseResponse returns object; an unmatched line gives null and a short one
            // UnknownData, as the later tests show, so this cast assumes a matched line.
            var reading = (MeasurementData)CommandFactory.GetOnlineDataRetrievalCommand(mode).ParseResponse(line);

            Assert.Equal(type, reading.GetType().Name);
            // Zero marks cases whose value is not checked, such as the '----' resistivity line. In
            // the checked cases OR lines give 99999, UR lines give -99999, and zero readings such
            // as TDS '0.000' also give -99999.
            if (value != 0f)
            {
                Assert.Equal(value, reading.Value);
            }
            Assert.Equal(temperature, reading.TemperatureString);
            // Status holds the line's ATC or MTC field, not the trailing Stable or Unstable word.
            Assert.Equal(status, reading.Status);
            Assert.Equal(line, reading.ReceivedData);
        }

        [Theory]
        [InlineData("PC2000", MeasurementMode.pH, "1,M,S1,2026/12/13,10:00:00,MV,120.5,mV,25.0,C,ATC,Stable")]
        [InlineData("PH220", MeasurementMode.mV, "1,M,S1,2026/12/13,10:00:00,MV,120.5,mV,25.0,C,ATC,Stable")]
        [InlineData("DO220", MeasurementMode.DOmgl, "1,M,S1,2026/12/13,10:00:00,DO_MGL,98.5,%Sat,25.0,C,ATC,1.000")]
        [InlineData("DO220", MeasurementMode.DOPercent, "1,M,S1,2026/12/13,10:00:00,DO_PERC,8.25,mg/L,25.0,C,ATC,1.000")]
        public void LiveParsersGiveNullForAReplyOfAnotherModeOrLayout(string model, MeasurementMode mode, string line)
        {
            GlobalData.MeterInfo = new DeviceData { MeterModel = model };

            // A line whose mode token or unit does not fit the command gives null, for example a
            // pH command given an MV line, or a DO mg/L command given a DO_MGL line in %Sat.
            Assert.Null(CommandFactory.GetOnlineDataRetrievalCommand(mode).ParseResponse(line));
        }

        [Fact]
        public void LiveParserGivesUnknownDataForAShortReplyAndThe1500SeriesHasNoDate()
        {
            GlobalData.MeterInfo = new DeviceData { MeterModel = "PC1500" };

            // A reply with too few fields gives UnknownData rather than null.
            Assert.IsType<UnknownData>(CommandFactory.GetOnlineDataRetrievalCommand(MeasurementMode.pH).ParseResponse("No,Data"));
            var reading = (MeasurementData)CommandFactory.GetOnlineDataRetrievalCommand(MeasurementMode.ION).ParseResponse("1,M,S1,2026/12/13,10:00:00,ION,1.25,ppm,25.0,C,ATC,85.3,mV,Stable");
            // In the 1500 series the date shows as '----' even though the line carries date and
            // time fields.
            Assert.Equal("----", reading.DateTime);
        }
    }
}
