/*
 * Turns a DO percent calibration record with a cal-point count into label/value pairs, with
 * CalValues joined by ", ".
 */
using System;
using System.Collections.Generic;

namespace Common.Services.Data {
    public class DOPercentCalibrationDataFor2000 : CalibrationData {
        public List<string> CalValues;
        public string SpanCoefficient;
        public string ZeroCoefficient;

        /// <summary>
        /// An empty CalValues list makes the "Cal Values" entry an empty string instead of failing.
        /// </summary>
        public DOPercentCalibrationDataFor2000() {
            CalValues = new List<string>();
        }

        public override Dictionary<string, string> GetDataValues() {
            Dictionary<string, string> list = new Dictionary<string, string>();
            list.Add("Cal Date/Time", CalDateTime);
            list.Add("No.Of Cal Points", NoOfCalDonePoints.ToString());

            string cond = string.Empty;

            foreach (string calValue in CalValues) {
                cond += calValue + ", ";
            }
            // ["100.0","0.0"] joins to "100.0, 0.0, ", and TrimEnd cuts it to "100.0, 0.0".
            list.Add("Cal Values", cond.TrimEnd(new char[] { ',', ' ' }));
            list.Add("Span Coeff", SpanCoefficient);
            list.Add("Zero Coeff", ZeroCoefficient);

            list.Add("Cal Temperature", CalTemperature);            
            list.Add("Electrode Status", ElectrodeStatus);
            return list;
        }
    }
}
