/*
 * Tests of the calibration, set-mode and BOD commands. The Fact tests point the data manager at a
 * simulated meter through fixture.Use and call the DataManager retrieval methods. The Theory tests
 * set only GlobalData.MeterInfo's model and feed reply lines straight to ParseResponse on commands
 * from CommandFactory, so no port is needed. The "Meter" collection keeps these tests from running
 * in parallel with the other classes in it, which matters because they all change the shared
 * GlobalData and singleton managers. Report flattens a record's values into one string so that
 * both the content and the column order are compared.
 */
using System.Collections.Generic;
using System.Linq;
using App200.Commands;
using App200.Core;
using Common.Services;
using Common.Services.Data;
using Xunit;

namespace App200.Tests
{
    /// <summary>
    /// Calibration report, setting the mode and BOD results, then the report
    /// layouts per mode and point count.
    /// </summary>
    [Collection("Meter")]
    public class CalibrationTests
    {
        /// <summary>
        /// This is the shared fixture instance xUnit passes to each test class in the Meter
        /// collection.
        /// </summary>
        private readonly MeterFixture fixture;

        public CalibrationTests(MeterFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// The pairs are joined in the dictionary's enumeration order; for example, {Offset: -0.6
        /// mV, ElectrodeStatus: GOOD} gives "Offset=-0.6 mV|ElectrodeStatus=GOOD".
        /// </summary>
        private static string Report(IDictionary<string, string> values)
        {
            return string.Join("|", values.Select(pair => pair.Key + "=" + pair.Value));
        }

        [Fact]
        public void CalibrationReportIsTypedByModeAndNoCalGivesUnknownData()
        {
            // Use switches the channel to the given simulated meter before any command is sent.
            this.fixture.Use(this.fixture.Meter2000);

            // Assert.IsType both checks the type and returns the typed report for the next
            // assertion.
            var report = Assert.IsType<PhCalibrationDataFor2000>(DataManager.CurrentInstance.RetrieveCalibrationData(CalibrationMode.pH));

            Assert.Equal(
                "Cal Date/Time=2026/12/01 08:00:00|No.Of Cal Points=2|Cal Values=4.01 (171.2mV), 7.00 (-0.6mV)|Segment Slope=98.5|Average Slope=98.5 %|Offset=-0.6 mV|Cal Temperature=25.0 C (ATC)|ElectrodeStatus=EXCELLENT",
                Report(report.GetDataValues()));
            // The simulated 2000 meter answers GETCAL COND with "No Cal" (see the channel test),
            // which parses to UnknownData and not to null.
            Assert.IsType<UnknownData>(DataManager.CurrentInstance.RetrieveCalibrationData(CalibrationMode.Conductivity));
        }

        [Fact]
        public void SetModeGivesDeviceDataOnlyWhenTheMeterConfirms()
        {
            this.fixture.Use(this.fixture.Meter2000);

            // A confirmed mode change comes back as DeviceData holding the meter's reply text.
            var result = Assert.IsType<DeviceData>(DataManager.CurrentInstance.RetrieveSetModeResult(CalibrationMode.pH));

            Assert.Equal("Instr Mode set to PH", result.ReceivedData);
            // Without the meter's confirmation the result is null, not UnknownData.
            Assert.Null(DataManager.CurrentInstance.RetrieveSetModeResult(CalibrationMode.Conductivity));
        }

        [Fact]
        public void BodResultsGiveLoadAndExcelRecordsInTheirColumnOrderAndNullWhenNotAnswered()
        {
            this.fixture.Use(this.fixture.Meter2000);

            // Both BOD modes are read one after the other on the same meter, and each result keeps
            // its own fixed column order.
            var load = Assert.IsType<BodLoadData>(DataManager.CurrentInstance.RetrieveGetBodData(BodMode.bod_load));
            var excel = Assert.IsType<BodExcelData>(DataManager.CurrentInstance.RetrieveGetBodData(BodMode.bod_excel));

            // The meter's load reply carries no seed fields, so both seed columns show "-".
            Assert.Equal(
                "Start Date/Time=2026/12/01 09:00|End Date/Time=2026/12/06 09:00|BOD=4.2|Initial DO=8.5|Initial Temp=20.0|Final DO=4.3|Final Temp=20.1|Sample Volume[mL]=10|Bottle Volume[mL]=300|Sample Min DO=2.0|Seed Volume[mL]=-|Seed BOD=-",
                Report(load.GetDataValues()));
            Assert.Equal(
                "Unit type=PC2000|Serial No=A2000001|Firmware Ver=2.10|Date and Time=2026/12/13 10:00:00|Meas mode=DO|Meas value=8.25|Meas unit=|Temperature=25.0|Temp unit=C|Temp comp=|Salinity=3.5|Sal unit=|Pressure=101.3|Press unit=|Electrode status=|Stability status=",
                Report(excel.GetDataValues()));

            // The 220 meter answers the load request but not the excel request, and the unanswered
            // request gives null.
            this.fixture.Use(this.fixture.Meter220);
            Assert.Equal("2.1", Assert.IsType<BodLoadData>(DataManager.CurrentInstance.RetrieveGetBodData(BodMode.bod_load)).BodValue);
            Assert.Null(DataManager.CurrentInstance.RetrieveGetBodData(BodMode.bod_excel));
        }

        [Fact]
        public void BodReadsTheSeedOnlyFromALongerReplyShowsFahrenheitInCelsiusAndGivesUnknownDataForShortReplies()
        {
            // The model set here picks the parser layout; no meter is attached.
            GlobalData.MeterInfo = new DeviceData { MeterModel = "DO220" };

            // This load reply has 17 fields; the two extra trailing fields fill the seed volume
            // and seed BOD.
            var load = (BodLoadData)CommandFactory.GetBodRetrievalCommand(BodMode.bod_load).ParseResponse("BOD,B0001,1,2026/12/01,09:00,2026/12/06,09:00,4.2,8.5,20.0,4.3,20.1,10,300,2.0,5,1.8");
            // 68.0 F is shown as (68 - 32) × 5 / 9 = 20.0 with the unit C. On a DO220 the salinity
            // and pressure stay null even though the reply carries them.
            var excel = (BodExcelData)CommandFactory.GetBodRetrievalCommand(BodMode.bod_excel).ParseResponse("DO220,X1,1.0,2026/12/13,10:00:00,DO,8.25,mg/L,68.0,F,ATC,3.5,ppt,101.3,kPa,Good,Stable");

            Assert.Equal(new[] { "5", "1.8" }, new[] { load.SettingSeedVolume, load.SettingSeedBod });
            Assert.Equal(new[] { "20.0", "C", null, null }, new[] { excel.Temp, excel.TempUnit, excel.Sal, excel.Pres });
            // Replies cut to 5 and then 8 fields give UnknownData rather than a partly filled
            // record.
            Assert.IsType<UnknownData>(CommandFactory.GetBodRetrievalCommand(BodMode.bod_load).ParseResponse("BOD,B0001,1,2026/12/01,09:00"));
            Assert.IsType<UnknownData>(CommandFactory.GetBodRetrievalCommand(BodMode.bod_load).ParseResponse("BOD,B0001,1,2026/12/01,09:00,2026/12/06,09:00,4.2"));
            // A 7-field excel reply stops before the unit and temperature fields, so it gives
            // UnknownData.
            Assert.IsType<UnknownData>(CommandFactory.GetBodRetrievalCommand(BodMode.bod_excel).ParseResponse("DO220,X1,1.0,2026/12/13,10:00:00,DO,8.25"));
            GlobalData.MeterInfo = new DeviceData { MeterModel = "PC2000" };
            // On a PC2000 an 11-field excel reply is also too short, while the full reply read
            // from the meter above parses.
            Assert.IsType<UnknownData>(CommandFactory.GetBodRetrievalCommand(BodMode.bod_excel).ParseResponse("PC2000,X1,1.0,2026/12/13,10:00:00,DO,8.25,mg/L,25.0,C,ATC"));
        }

        /// <summary>
        /// Each case gives a model, a mode, a reply line, the expected record type name and report.
        /// One calibration point gives "-" for the segment slope, while two points list both
        /// values. An empty date field gives "----". DOmgl and DOPercent share the DO percent
        /// records, and the DO220 layout has no point count row.
        /// </summary>
        [Theory]
        [InlineData("PC2000", CalibrationMode.pH, "0,M,S1,PH,2026/12/01,08:00:00,1,7.00,-0.6,-0.6,mV,100.0,%,25.0,C,ATC,1", "PhCalibrationDataFor2000",
            "Cal Date/Time=2026/12/01 08:00:00|No.Of Cal Points=1|Cal Values=7.00 (-0.6mV)|Segment Slope=-|Average Slope=100.0 %|Offset=-0.6 mV|Cal Temperature=25.0 C (ATC)|ElectrodeStatus=VERY GOOD")]
        [InlineData("PC2000", CalibrationMode.ION, "0,M,S1,ION,2026/12/01,08:00:00,1,10,ppm,85.3,mV,25.0,C,ATC,0", "IonCalibrationDataFor2000",
            "Cal Date/Time=2026/12/01 08:00:00|No.Of Cal Points=1|Cal Values=10 ppm (85.3 mV)|Segment Slope=|Average Slope=-|Cal Temperature=25.0 C (ATC)|ElectrodeStatus=EXCELLENT")]
        [InlineData("PC2000", CalibrationMode.ION, "0,M,S1,ION,2026/12/01,08:00:00,2,1,ppm,10,ppm,120.5,mV,61.3,mV,-59.2,mV,-59.2,mV,25.0,C,ATC,2", "IonCalibrationDataFor2000",
            "Cal Date/Time=2026/12/01 08:00:00|No.Of Cal Points=2|Cal Values=1 ppm (120.5 mV), 10 ppm (61.3 mV)|Segment Slope=-59.2 mV|Average Slope=-59.2 mV|Cal Temperature=25.0 C (ATC)|ElectrodeStatus=GOOD")]
        [InlineData("PC2000", CalibrationMode.Conductivity, "0,M,S1,COND,2026/12/01,08:00:00,2,84,uS,1413,uS,0.97,0.99,0.98,25.0,C,ATC,1", "CondCalibrationDataFor200",
            "Cal Date/Time=2026/12/01 08:00:00|No.Of Cal Points=2|Cal Values=84 uS, 1413 uS|Segment Cal Factor=0.97, 0.99|Average Cal Factor=0.98|Cal Temperature=25.0 C (ATC)|ElectrodeStatus=VERY GOOD")]
        [InlineData("PD2000", CalibrationMode.DOmgl, "0,M,S1,DO,2026/12/01,08:00:00,1,100.0,%,1.02,25.0,C,ATC,0", "DOPercentCalibrationDataFor2000",
            "Cal Date/Time=2026/12/01 08:00:00|No.Of Cal Points=1|Cal Values=100.0 %|Span Coeff=1.02|Zero Coeff=----|Cal Temperature=25.0 C (ATC)|Electrode Status=EXCELLENT")]
        [InlineData("PD2000", CalibrationMode.DOPercent, "0,M,S1,DO,2026/12/01,08:00:00,2,0.0,%,100.0,%,1.02,0.01,25.0,C,ATC,1", "DOPercentCalibrationDataFor2000",
            "Cal Date/Time=2026/12/01 08:00:00|No.Of Cal Points=2|Cal Values=0.0 %, 100.0 %|Span Coeff=1.02|Zero Coeff=0.01|Cal Temperature=25.0 C (ATC)|Electrode Status=VERY GOOD")]
        [InlineData("PH220", CalibrationMode.pH, "0,M,S1,PH,,08:00:00,2,4.01,7.00,-0.6,mV,98.5,x,25.0,C,ATC,1", "PhCalibrationData",
            "Cal Date/Time=----|No.Of Cal Points=2|Cal Values=4.01, 7.00|Average Slope=98.5 %|Offset=-0.6 mV|Cal Temperature=25.0 C (ATC)|ElectrodeStatus=VERY GOOD")]
        [InlineData("EC220", CalibrationMode.Conductivity, "0,M,S1,COND,2026/12/01,08:00:00,1,1413,uS,0.98,25.0,C,ATC,2", "CondCalibrationData",
            "Cal Date/Time=2026/12/01 08:00:00|No.Of Cal Points=1|Cal Values=1413 uS|Average Cal Factor=0.98|Cal Temperature=25.0 C (ATC)|ElectrodeStatus=GOOD")]
        [InlineData("EC220", CalibrationMode.Salinity, "0,M,S1,SAL,2026/12/01,08:00:00,1,35.0,ppt,25.0,C,ATC,1.00,0", "SalinityCalibrationData",
            "Cal Date/Time=2026/12/01 08:00:00|No.Of Cal Done Points=1|Cal Salinity Values=35.0ppt|Cal Factor Values=1.00|Cal Temperature=25.0 C (ATC)|ElectrodeStatus=EXCELLENT")]
        [InlineData("DO220", CalibrationMode.DOmgl, "0,M,S1,DO,2026/12/01,08:00:00,1,100.0,%,1.02,25.0,C,ATC,0", "DOPercentCalibrationData",
            "Cal Date/Time=2026/12/01 08:00:00|Cal Values=100.0 %|Cal Temperature=25.0 C (ATC)|Span Coeff=1.02|Zero Coeff=----|Electrode Status=EXCELLENT")]
        [InlineData("DO220", CalibrationMode.DOPercent, "0,M,S1,DO,2026/12/01,08:00:00,2,0.0,%,100.0,%,1.02,0.01,25.0,C,ATC,2", "DOPercentCalibrationData",
            "Cal Date/Time=2026/12/01 08:00:00|Cal Values=0.0 %, 100.0 %|Cal Temperature=25.0 C (ATC)|Span Coeff=1.02|Zero Coeff=0.01|Electrode Status=GOOD")]
        public void CalibrationLayoutsFollowTheModeAndPointCount(string model, CalibrationMode mode, string line, string type, string report)
        {
            // Only the model is set; the calibration parser is chosen from it and from the mode.
            GlobalData.MeterInfo = new DeviceData { MeterModel = model };

            var data = (CalibrationData)CommandFactory.GetCalibrationDataRetrievalCommand(mode).ParseResponse(line);

            Assert.Equal(type, data.GetType().Name);
            Assert.Equal(report, Report(data.GetDataValues()));
            // The record keeps the raw reply line unchanged.
            Assert.Equal(line, data.ReceivedData);
        }

        /// <summary>
        /// Null here differs from the UnknownData given for "No Cal": it covers ION on a PH220, the
        /// mV mode, and a reply the parser cannot read.
        /// </summary>
        [Theory]
        [InlineData("PH220", CalibrationMode.ION, "0,M,S1,ION,2026/12/01,08:00:00,1,10,ppm,85.3,mV,25.0,C,ATC,0")]
        [InlineData("PC2000", CalibrationMode.mV, "0,M,S1,MV,2026/12/01,08:00:00,1,0.0,mV")]
        [InlineData("PC2000", CalibrationMode.pH, "Cal,Error")]
        public void CalibrationGivesNullForIonOnOtherMetersMvOrAnUnreadableReply(string model, CalibrationMode mode, string line)
        {
            GlobalData.MeterInfo = new DeviceData { MeterModel = model };

            Assert.Null(CommandFactory.GetCalibrationDataRetrievalCommand(mode).ParseResponse(line));
        }

        /// <summary>
        /// Every command string ends with a carriage return. DOmgl and DOPercent both name DO,
        /// while mV and TDS give a bare SETMODE.
        /// </summary>
        [Theory]
        [InlineData(CalibrationMode.pH, "GETCAL PH\r", "SETMODE PH\r")]
        [InlineData(CalibrationMode.mV, "GETCAL MV\r", "SETMODE\r")]
        [InlineData(CalibrationMode.ION, "GETCAL ION\r", "SETMODE ION\r")]
        [InlineData(CalibrationMode.Conductivity, "GETCAL COND\r", "SETMODE COND\r")]
        [InlineData(CalibrationMode.Salinity, "GETCAL SAL\r", "SETMODE SAL\r")]
        [InlineData(CalibrationMode.DOmgl, "GETCAL DO\r", "SETMODE DO\r")]
        [InlineData(CalibrationMode.DOPercent, "GETCAL DO\r", "SETMODE DO\r")]
        [InlineData(CalibrationMode.TDS, "GETCAL PH\r", "SETMODE\r")]
        public void CalibrationAndSetModeCommandsNameTheMetersMode(CalibrationMode mode, string calibration, string setMode)
        {
            Assert.Equal(calibration, CommandFactory.GetCalibrationDataRetrievalCommand(mode).GetCommandString());
            Assert.Equal(setMode, CommandFactory.SetModeResultRetrieveCommand(mode).GetCommandString());
        }
    }
}
