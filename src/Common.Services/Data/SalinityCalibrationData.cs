/*
 * Turns a salinity calibration record into label/value pairs: the point count, the joined salinity
 * values and the joined factors.
 */
using System.Collections.Generic;

namespace Common.Services.Data {
    public class SalinityCalibrationData : CalibrationData {
        #region Members
        public string CellConstant;
        public List<string> CalSalinityValues;
        public List<string> CalFactorValues;        
        #endregion
        #region Methods
        /// <summary>
        /// CalSalinityValues and CalFactorValues are not created in this class and must be set
        /// before the call, since a null list throws NullReferenceException.
        /// </summary>
        public override Dictionary<string, string> GetDataValues() {
            Dictionary<string,string> list = new Dictionary<string,string>();
            list.Add("Cal Date/Time", CalDateTime);
            
            list.Add("No.Of Cal Done Points", NoOfCalDonePoints.ToString());

            string cond = string.Empty;
            foreach (string salinityValue in CalSalinityValues) {
                cond += salinityValue + ", ";
            }
            list.Add("Cal Salinity Values", cond.TrimEnd(new char[] { ',', ' ' }));

            cond = string.Empty;
            foreach (string factor in CalFactorValues) {
                cond += factor + ", ";
            }
            // Each list is joined with ", " and the trailing commas and spaces are trimmed, so
            // ["35.0","10.0"] gives "35.0, 10.0".
            list.Add("Cal Factor Values", cond.TrimEnd(new char[] { ',', ' ' }));
            list.Add("Cal Temperature", CalTemperature);
            list.Add("ElectrodeStatus", CellConstant);
            return list;
        }
        #endregion
    }
}
