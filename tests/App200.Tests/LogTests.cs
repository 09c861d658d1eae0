/*
 * Tests of the stored data log, the saved session history and the DO log, followed by the parser
 * for each measurement family. Fact tests either use a simulated meter or write session files and
 * registry rows themselves through UserManager. Theory tests set only the meter model and pass a
 * log line to ParseResponse. Changing the model changes which line layouts are accepted, so each
 * case sets the model first.
 */
using System;
using System.IO;
using System.Linq;
using App200.Commands;
using App200.Core;
using Common.Services;
using Common.Services.Data;
using Xunit;

namespace App200.Tests
{
    /// <summary>
    /// The stored data log, the data log history and the DO log, then the log
    /// parsers of each family.
    /// </summary>
    [Collection("Meter")]
    public class LogTests
    {
        private readonly MeterFixture fixture;

        public LogTests(MeterFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void OfflineDataLogGivesTypedRecordsWithoutUnknownLinesAndIsSaved()
        {
            // A fresh user keeps the history empty, so the single saved session checked at the end
            // can only come from this test.
            this.fixture.NewUser();
            this.fixture.Use(this.fixture.Meter2000);

            // The simulated log also holds a line whose mode is not known; it is left out, so only
            // three typed records come back.
            var log = DataManager.CurrentInstance.RetrieveOfflineDataLog(MeasurementMode.pH);

            Assert.Collection(
                log,
                record => Assert.IsType<PhMeasurementData>(record),
                record => Assert.IsType<CondMeasurementData>(record),
                record => Assert.IsType<DOMglMeasurementData>(record));
            // The columns are position, date and time, mode name, value, unit, and temperature
            // with its unit and compensation joined.
            Assert.Equal(new[] { "1", "2026/12/12 09:00:00", "pH", "7.00", "pH", "25.0 C (ATC)" }, ((MeasurementData)log[0]).GetOffLineDataColumnValues());
            Assert.Equal(new[] { "2", "2026/12/12 09:10:00", "Conductivity", "1413", "uS", "25.0 C (ATC)" }, ((MeasurementData)log[1]).GetOffLineDataColumnValues());

            // SessionData must be set before saving, because it supplies the file name and the
            // Saved system mode recorded in the registry.
            GlobalData.SessionData = new AppSession(DateTime.Now, 1, "pH", "saved.txt", SystemMode.Saved.ToString(), GlobalData.MeterInfo.ReceivedData);
            DataManager.CurrentInstance.SaveOfflineDataLog(log);

            // The file holds each record's raw reply line, in the log's order.
            Assert.Equal(log.Select(record => record.ReceivedData), File.ReadAllLines(Path.Combine(GlobalData.UserDataFolder, "saved.txt")));
            using (var users = new UserManager())
            {
                Assert.Equal("Saved", Assert.Single(users.RetrieveDataLogHistory()).SystemMode);
            }
        }

        [Fact]
        public void DataLogHistoryListsSessionsParsesTheirFilesAndRemovesOne()
        {
            this.fixture.NewUser();
            GlobalData.MeterInfo = new DeviceData { MeterModel = "PC2000" };
            // The live file uses the live reading layout and the saved file the stored log layout;
            // each is read back through its own session row.
            var liveTime = new DateTime(2026, 12, 1, 8, 0, 0);
            File.WriteAllLines(Path.Combine(GlobalData.UserDataFolder, "live.txt"), new[]
            {
                "1,Manual,S01,2026/12/01,08:00:00,PH,7.01,pH,25.0,C,ATC,-0.6,mV,Stable",
                "2,Manual,S01,2026/12/01,08:00:01,PH,7.02,pH,25.0,C,ATC,-1.2,mV,Stable",
            });
            File.WriteAllLines(Path.Combine(GlobalData.UserDataFolder, "saved.txt"), new[]
            {
                "P,Manual,S01,2026/12/12,09:00:00,PH,7.00,pH,25.0,C,ATC,1",
                "P,Manual,S02,2026/12/12,09:10:00,COND,1413,uS,25.0,C,ATC,2",
            });
            using (var users = new UserManager())
            {
                // Both sessions use session id 1 but fall on different days.
                users.AddSessionToDataRegistry(new AppSession(liveTime, 1, "pH", "live.txt", "Live", "PC2000"));
                users.AddSessionToDataRegistry(new AppSession(liveTime.AddDays(1), 1, "pH", "saved.txt", "Saved", "PC2000"));
            }

            // A new manager proves the rows were stored and not just held in memory.
            using (var users = new UserManager())
            {
                var sessions = users.RetrieveDataLogHistory();
                Assert.Equal(2, sessions.Count);
                // The values are the session id, the mode, the DateTime's default string, and the
                // system mode, matching GetColumns in count.
                Assert.Equal(new[] { "1", "pH", liveTime.ToString(), "Live" }, sessions[0].GetColumnValues());
                Assert.Equal(sessions[0].GetColumns().Count, sessions[0].GetColumnValues().Count);

                var live = DataManager.CurrentInstance.RetrieveDataLogHistory(sessions[0]);
                Assert.Equal(new[] { "7.01", "7.02" }, live.Select(record => Assert.IsType<PhMeasurementData>(record).ValueString));
                var saved = DataManager.CurrentInstance.RetrieveDataLogHistory(sessions[1]);
                Assert.Equal(new[] { "PhMeasurementData", "CondMeasurementData" }, saved.Select(record => record.GetType().Name));

                // Removing a session deletes both its registry row and its data file, as the
                // checks below show.
                users.RemoveSession(sessions[1]);
            }

            using (var users = new UserManager())
            {
                Assert.Equal("live.txt", Assert.Single(users.RetrieveDataLogHistory()).DataFile);
            }
            Assert.False(File.Exists(Path.Combine(GlobalData.UserDataFolder, "saved.txt")));
        }

        [Fact]
        public void DoLogGivesTheLogRecordsWithSalinityAndPressureOn2000Series()
        {
            this.fixture.Use(this.fixture.Meter2000);

            // The DO log of the 2000 meter has three records, and the last one is checked in full.
            var log = DataManager.CurrentInstance.RetrieveGetDoLogData(BodMode.bod_load);

            Assert.Equal(3, log.Count);
            var record = Assert.IsType<DOMglMeasurementData>(log[2]);
            Assert.Equal(record.GetColumnsDologData().Count, record.GetDologDataColumnValues().Count);
            // The first DO log column is empty, followed by position, date and time, value,
            // temperature, salinity and pressure.
            Assert.Equal(new[] { "", "3", "2026/12/12 09:30:00", "8.25", "25.0", "3.5", "101.3" }, record.GetDologDataColumnValues());
        }

        [Fact]
        public void DoLogShowsFahrenheitInCelsiusAndNoSalinityOrPressureOnOtherMeters()
        {
            GlobalData.MeterInfo = new DeviceData { MeterModel = "DO220" };
            var command = CommandFactory.GetDoLogRetrievalCommand(BodMode.bod_load);

            // 77.0 F becomes (77 - 32) × 5 / 9 = 25.0. The position 5 comes from the last field,
            // and a DO220 leaves salinity and pressure empty.
            var record = (MeasurementData)command.ParseResponse("P,Manual,S01,2026/12/12,09:30:00,DO_MGL,8.25,mg/L,77.0,F,ATC,x,5");

            Assert.Equal(new[] { "", "5", "2026/12/12 09:30:00", "8.25", "25.0", "", "" }, record.GetDologDataColumnValues());
            // A 3-field line gives UnknownData.
            Assert.IsType<UnknownData>(command.ParseResponse("P,Manual,S01"));
        }

        /// <summary>
        /// Each case gives a model, a log line, and the expected type, position and status. The
        /// type follows the mode field of the line, the position comes from the last field, and the
        /// status comes from the field after the temperature unit. Values such as UR, OR and ----
        /// are accepted where a number would be, and a PHOR line carries no value field.
        /// </summary>
        [Theory]
        [InlineData("PC2000", "P,M,S1,2026/12/12,09:00:00,MV,120.5,mV,25.0,C,ATC,4", "MvMeasurementData", 4, "ATC")]
        [InlineData("PC2000", "P,M,S1,2026/12/12,09:00:00,RMV,12.5,RmV,120.5,mV,25.0,C,ATC,4", "MvMeasurementData", 4, "ATC")]
        [InlineData("PC2000", "P,M,S1,2026/12/12,09:00:00,ION,1.25,ppm,25.0,C,ATC,4", "IonMeasurementData", 4, "ATC")]
        [InlineData("PC2000", "P,M,S1,2026/12/12,09:00:00,TDS,707,ppm,25.0,C,ATC,4", "TDSMeasurementData", 4, "ATC")]
        [InlineData("PC2000", "P,M,S1,2026/12/12,09:00:00,SALT,3.5,ppt,25.0,C,ATC,4", "SalinityMeasurementData", 4, "ATC")]
        [InlineData("PC2000", "P,M,S1,2026/12/12,09:00:00,RES,----,25.0,C,ATC,4", "ResistivityMeasurementData", 4, "ATC")]
        [InlineData("PD2000", "P,M,S1,2026/12/12,09:00:00,DO_PERC,98.5,%,25.0,C,ATC,4", "DOPercentMeasurementData", 4, "ATC")]
        [InlineData("PH220", "P,M,S1,2026/12/12,09:00:00,PH,UR,pH,25.0,C,ATC,-0.6,mV,x,4", "PhMeasurementData", 4, "ATC")]
        [InlineData("PH220", "P,M,S1,2026/12/12,09:00:00,PHOR,pH,25.0,C,ATC,-414.0,mV,x,4", "PhMeasurementData", 4, "ATC")]
        [InlineData("PH220", "P,M,S1,2026/12/12,09:00:00,MV,OR,mV,25.0,C,ATC,4", "MvMeasurementData", 4, "ATC")]
        [InlineData("PH220", "P,M,S1,2026/12/12,09:00:00,RMV,UR,RmV,120.5,mV,25.0,C,ATC,4", "MvMeasurementData", 4, "ATC")]
        [InlineData("EC220", "P,M,S1,2026/12/12,09:00:00,COND,0.00,uS,25.0,C,ATC,1.000,4", "CondMeasurementData", 4, "ATC")]
        [InlineData("EC220", "P,M,S1,2026/12/12,09:00:00,TDS,OR,ppm,25.0,C,ATC,4", "TDSMeasurementData", 4, "ATC")]
        [InlineData("EC220", "P,M,S1,2026/12/12,09:00:00,RES,0.000,Mohm,25.0,C,ATC,4", "ResistivityMeasurementData", 4, "ATC")]
        [InlineData("EC220", "P,M,S1,2026/12/12,09:00:00,SALT,3.5,ppt,25.0,C,ATC,1.000,4", "SalinityMeasurementData", 4, "ATC")]
        [InlineData("EC220", "P,M,S1,2026/12/12,09:00:00,SALT,0.000,x,ppt,25.0,C,ATC,1.000,4", "SalinityMeasurementData", 4, "ATC")]
        [InlineData("DO220", "P,M,S1,2026/12/12,09:00:00,DO_PERC,OR,%,25.0,C,ATC,x,4", "DOPercentMeasurementData", 4, "ATC")]
        public void OfflineLogParsersReadEachFamilyByTheModeInTheLine(string model, string line, string type, int position, string status)
        {
            GlobalData.MeterInfo = new DeviceData { MeterModel = model };

            // The command is made for pH, yet the record type comes from each line's own mode
            // field.
            var record = (MeasurementData)CommandFactory.GetOfflineDataRetrievalCommand(MeasurementMode.pH).ParseResponse(line);

            Assert.Equal(type, record.GetType().Name);
            Assert.Equal(position, record.DataPosition);
            Assert.Equal(status, record.Status);
            Assert.Equal("25.0", record.TemperatureString);
            Assert.Equal(line, record.ReceivedData);
        }

        /// <summary>
        /// The cases cover a lowercase "ph", a PHOR layout on a PC2000, ION on a PH220, an MV line
        /// with an extra field on a PH220, and a line cut after the date; each gives UnknownData.
        /// </summary>
        [Theory]
        [InlineData("PC2000", "P,M,S1,2026/12/12,09:00:00,ph,7.00,pH,25.0,C,ATC,1")]
        [InlineData("PC2000", "P,M,S1,2026/12/12,09:00:00,PHOR,pH,25.0,C,ATC,-414.0,mV,x,4")]
        [InlineData("PH220", "P,M,S1,2026/12/12,09:00:00,ION,1.25,ppm,25.0,C,ATC,4")]
        [InlineData("PH220", "P,M,S1,2026/12/12,09:00:00,MV,120.5,mV,25.0,C,ATC,x,4")]
        [InlineData("PH220", "P,M,S1,2026")]
        public void OfflineLogGivesUnknownDataForAnUnknownModeLayoutOrShortLine(string model, string line)
        {
            GlobalData.MeterInfo = new DeviceData { MeterModel = model };

            Assert.IsType<UnknownData>(CommandFactory.GetOfflineDataRetrievalCommand(MeasurementMode.pH).ParseResponse(line));
        }
    }
}
