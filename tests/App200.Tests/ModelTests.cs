/*
 * Checks lookups and helpers that need no meter: the model-to-mode tables and series tests, unit
 * conversion and display names, and the user name, password, column-letter, encryption and date
 * parsing helpers.
 */
using System;
using Common.Services;
using Xunit;

namespace App200.Tests
{
    /// <summary>
    /// Meter models, units and names, input checks and helpers.
    /// </summary>
    [Collection("Meter")]
    public class ModelTests
    {
        [Fact]
        public void MeterModelsGiveEachFamilysModesAndSeries()
        {
            // Model strings match without regard to case, as the lower-case name here shows.
            Assert.Equal(
                new[] { MeasurementMode.pH, MeasurementMode.mV, MeasurementMode.ION, MeasurementMode.Conductivity, MeasurementMode.TDS, MeasurementMode.Salinity, MeasurementMode.Resistivity },
                MeterModels.GetMeasurementModes("f-2000pc"));
            Assert.Equal(
                new[] { MeasurementMode.pH, MeasurementMode.mV, MeasurementMode.Conductivity, MeasurementMode.TDS, MeasurementMode.Salinity, MeasurementMode.Resistivity },
                MeterModels.GetMeasurementModes("K220PC"));
            // An unknown model gives null rather than an empty array, and CanConnect rejects it
            // below.
            Assert.Null(MeterModels.GetMeasurementModes("XX100"));
            Assert.True(MeterModels.Is220Series("d220p"));
            Assert.True(MeterModels.Is1500Series("PD1500"));
            Assert.True(MeterModels.Is2000Series("ION2000"));
            Assert.False(MeterModels.Is2000Series("PH1500"));
            Assert.True(Utility.CanConnect("DO260"));
            Assert.False(Utility.CanConnect("XX100"));
        }

        [Theory]
        [InlineData("PH260", new[] { MeasurementMode.pH, MeasurementMode.mV })]
        [InlineData("F-2000PI", new[] { MeasurementMode.pH, MeasurementMode.mV, MeasurementMode.ION })]
        [InlineData("EC1500", new[] { MeasurementMode.Conductivity, MeasurementMode.TDS, MeasurementMode.Salinity, MeasurementMode.Resistivity })]
        [InlineData("D220D", new[] { MeasurementMode.DOmgl, MeasurementMode.DOPercent })]
        [InlineData("PD220", new[] { MeasurementMode.pH, MeasurementMode.mV, MeasurementMode.DOmgl, MeasurementMode.DOPercent })]
        [InlineData("F-2000PD", new[] { MeasurementMode.pH, MeasurementMode.mV, MeasurementMode.ION, MeasurementMode.DOmgl, MeasurementMode.DOPercent })]
        public void MeterFamiliesListTheirModesInDisplayOrder(string model, MeasurementMode[] modes)
        {
            // Arrays compare in order, so these cases also fix the listing order: pH and mV first,
            // then ION, then the conductivity or DO modes.
            Assert.Equal(modes, MeterModels.GetMeasurementModes(model));
        }

        [Theory]
        [InlineData(1500f, Unit.uS, Unit.mS, 1.5f)]
        [InlineData(1.5f, Unit.mS, Unit.uS, 1500f)]
        [InlineData(0.5f, Unit.ppt, Unit.ppm, 500f)]
        [InlineData(500f, Unit.ppm, Unit.ppt, 0.5f)]
        [InlineData(2500f, Unit.ohm, Unit.kiloohm, 2.5f)]
        [InlineData(2500f, Unit.ohm, Unit.megaohm, 0.0025f)]
        [InlineData(2.5f, Unit.kiloohm, Unit.ohm, 2500f)]
        [InlineData(2500f, Unit.kiloohm, Unit.megaohm, 2.5f)]
        [InlineData(2.5f, Unit.megaohm, Unit.ohm, 2500000f)]
        [InlineData(2.5f, Unit.megaohm, Unit.kiloohm, 2500f)]
        [InlineData(25f, Unit.C, Unit.F, 77f)]
        [InlineData(77f, Unit.F, Unit.C, 25f)]
        [InlineData(7f, Unit.mS, Unit.ppm, 7f)]
        [InlineData(7f, Unit.pH, Unit.pH, 7f)]
        public void UnitConverterConvertsTheListedPairsAndLeavesOthers(float value, Unit from, Unit to, float expected)
        {
            // Results are compared to 4 decimal places. A pair outside the converter's list comes
            // back unchanged, as with 7 mS to ppm; for temperature, 25 × 9 / 5 + 32 = 77.
            Assert.Equal(expected, UnitConverter.Convert(value, from, to), 4);
        }

        [Fact]
        public void UnitAndModeDisplayNames()
        {
            Assert.Equal(
                new[] { "R.mV", "mg/L", "%", "μS", "Ω", "KΩ", "MΩ", "-", "ppm" },
                Array.ConvertAll(new[] { Unit.RmV, Unit.mgL, Unit.Percent, Unit.uS, Unit.ohm, Unit.kiloohm, Unit.megaohm, Unit.None, Unit.ppm }, UnitConverter.GetUnitDisplayName));
            Assert.Equal(
                new[] { "DO (mg/L)", "DO (%)", "Conductivity" },
                Array.ConvertAll(new[] { MeasurementMode.DOmgl, MeasurementMode.DOPercent, MeasurementMode.Conductivity }, Utility.GetMeasurementModeDisplayName));
            // Both DO calibration modes share one display name.
            Assert.Equal(
                new[] { "DO", "DO", "pH" },
                Array.ConvertAll(new[] { CalibrationMode.DOmgl, CalibrationMode.DOPercent, CalibrationMode.pH }, Utility.GetCalibrationModeDisplayName));
            Assert.Equal(MeasurementMode.Resistivity, Utility.GetMeasurementMode("Resistivity"));
        }

        [Fact]
        public void InputChecksAndHelpers()
        {
            // User names: 'Al1' is too short, '_' is refused and 21 characters is too long;
            // passwords: 5 characters pass, 4 and 11 fail.
            Assert.True(Utility.IsValidUserName("Alice01"));
            Assert.False(Utility.IsValidUserName("Al1"));
            Assert.False(Utility.IsValidUserName("Alice_01"));
            Assert.False(Utility.IsValidUserName(new string('a', 21)));
            Assert.True(Utility.IsValidPassword("12345"));
            Assert.False(Utility.IsValidPassword("1234"));
            Assert.False(Utility.IsValidPassword("12345678901"));
            // Letters count like spreadsheet columns: AA is 26 + 1 = 27 and AAA is 26 × 26 + 26 +
            // 1 = 703; lower case and empty text give -1.
            Assert.Equal(new[] { 1, 26, 27, 703, -1, -1 }, Array.ConvertAll(new[] { "A", "Z", "AA", "AAA", "a1", "" }, Utility.AlphaToI));

            // With the same flag, encryption gives the same cipher text for the same input, and
            // Decrypt reverses it.
            var cipher = Utility.Encrypt("secret", true);
            Assert.NotEqual("secret", cipher);
            Assert.Equal(cipher, Utility.Encrypt("secret", true));
            Assert.Equal("secret", Utility.Decrypt(cipher, true));

            Assert.Equal(new DateTime(2026, 12, 1, 8, 30, 0), Utility.GetDateTimeValue("2026-12-01", "08:30:00"));
            // Unparseable text falls back to the current time, checked to within the last minute.
            Assert.InRange(Utility.GetDateTimeValue("not a date"), DateTime.Now.AddMinutes(-1), DateTime.Now);
        }
    }
}
