/*
 * Holds a conductivity calibration record and turns it into label/value pairs, with per-segment
 * factors joined into one entry and the single AverageCalFactor string listed after them.
 */
using System;
using System.Collections.Generic;

namespace Common.Services.Data {
    public class CondCalibrationDataFor200 : CalibrationData {
        public List<string> CalCondValues;
        public List<string> CalFactorValues;
        public string AverageCalFactor;

        /// <summary>
        /// Starting with empty lists lets GetDataValues run before any value is added, and both
        /// joined entries then come out as empty strings.
        /// </summary>
        public CondCalibrationDataFor200() {
            CalCondValues = new List<string>();
            CalFactorValues = new List<string>();
        }

        public override Dictionary<string, string> GetDataValues() {
            Dictionary<string, string> list = new Dictionary<string, string>();
            list.Add("Cal Date/Time", CalDateTime);
            list.Add("No.Of Cal Points", NoOfCalDonePoints.ToString());

            string cond = string.Empty;
            foreach (string conductance in CalCondValues) {
                cond += conductance + ", ";
            }
            list.Add("Cal Values", cond.TrimEnd(new char[] { ',', ' ' }));

            cond = string.Empty;

            foreach (string factor in CalFactorValues) {
                cond += factor + ", ";
            }
            // Each factor gets ", " appended, and TrimEnd then strips all trailing commas and
            // spaces, so ["1.02","0.98"] becomes "1.02, 0.98".
            list.Add("Segment Cal Factor", cond.TrimEnd(new char[] { ',', ' ' }));

            list.Add("Average Cal Factor", AverageCalFactor);
            list.Add("Cal Temperature", CalTemperature);
            list.Add("ElectrodeStatus", ElectrodeStatus);

            return list;
        }
    }
}
