/*
 * Turns a pH calibration record, with per-point lists, segment slopes and an average, into
 * label/value pairs for display.
 */
using System;
using System.Collections.Generic;

namespace Common.Services.Data {
    public class PhCalibrationDataFor2000 : CalibrationData {
        public List<string> CalPhValues;
        public List<string> CalmVValues;
        public List<string> CalPh_mVValues;
        public List<string> CalSlopeValues;
        public string AverageSlope;
        public string Offset;
        
        /// <summary>
        /// All four lists start empty, so a fresh instance gives empty joined strings instead of
        /// failing.
        /// </summary>
        public PhCalibrationDataFor2000() {
            CalPhValues = new List<string>();
            CalmVValues = new List<string>();
            CalPh_mVValues = new List<string>();
            CalSlopeValues = new List<string>();
        }

        public override Dictionary<string, string> GetDataValues() {
            Dictionary<string, string> list = new Dictionary<string, string>();
            list.Add("Cal Date/Time", CalDateTime);
            list.Add("No.Of Cal Points", NoOfCalDonePoints.ToString());
            
            string cond = string.Empty;

            // "Cal Values" is built from CalPh_mVValues, with ", " after each entry.
            foreach (string buffer1 in CalPh_mVValues) {
                cond += buffer1 + ", ";
            }
            list.Add("Cal Values", cond.TrimEnd(new char[] { ',', ' ' }));
                
            cond = string.Empty;
            foreach (string slopeValue in CalSlopeValues) {
                cond += slopeValue + ", ";
            }
            // Trailing commas and spaces are trimmed, so ["97.8","99.4"] gives "97.8, 99.4" and an
            // empty list gives "".
            list.Add("Segment Slope", cond.TrimEnd(new char[] { ',', ' ' }));
            // AverageSlope and Offset are copied as given, not computed from the lists.
            list.Add("Average Slope", AverageSlope);
            list.Add("Offset", Offset);
            list.Add("Cal Temperature", CalTemperature);
            list.Add("ElectrodeStatus", ElectrodeStatus);
            
            return list;
        }
    }
}
