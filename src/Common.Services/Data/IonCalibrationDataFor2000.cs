/*
 * Turns an ion calibration record, with per-point ion and mV lists and segment slopes, into
 * label/value pairs for display.
 */
using System;
using System.Collections.Generic;

namespace Common.Services.Data {
    public class IonCalibrationDataFor2000 : CalibrationData {
        public List<string> CalIONValues;
        public List<string> CalmVValues;
        public List<string> CalIon_mVValues;
        public List<string> CalSlopeValues;
        public string AverageSlope;

        /// <summary>
        /// Every list starts empty, so GetDataValues works on a new instance and produces empty
        /// joined strings.
        /// </summary>
        public IonCalibrationDataFor2000() {
            CalIONValues = new List<string>();
            CalmVValues = new List<string>();
            CalIon_mVValues = new List<string>();
            CalSlopeValues = new List<string>();
        }

        public override Dictionary<string, string> GetDataValues() {
            Dictionary<string, string> list = new Dictionary<string, string>();
            list.Add("Cal Date/Time", CalDateTime);
            list.Add("No.Of Cal Points", NoOfCalDonePoints.ToString());

            string cond = string.Empty;
            // The loop runs for CalIONValues.Count and indexes CalmVValues in step, so a shorter
            // mV list throws ArgumentOutOfRangeException.
            for (int i = 0; i < CalIONValues.Count; ++i) {
                cond += CalIONValues[i] + " (" + CalmVValues[i] + "), ";
            }
            list.Add("Cal Values", cond.TrimEnd(new char[] { ',', ' ' }));

            cond = string.Empty;
            foreach (string slopeValue in CalSlopeValues) {
                cond += slopeValue + ", ";
            }
            // Slopes are joined with ", " and the trailing separator is trimmed, so
            // ["98.5","101.2"] gives "98.5, 101.2".
            list.Add("Segment Slope", cond.TrimEnd(new char[] { ',', ' ' }));
            list.Add("Average Slope", AverageSlope);
            list.Add("Cal Temperature", CalTemperature);
            list.Add("ElectrodeStatus", ElectrodeStatus);

            return list;
        }
    }
}
