/*
 * Turns a conductivity calibration record into label/value pairs for display, with GetDataValues
 * joining each list into one comma-separated string.
 */
using System.Collections.Generic;

namespace Common.Services.Data {
    public class CondCalibrationData : CalibrationData {
        #region Members
        public string CellConstant;
        public List<string> CalCondValues;        
        public List<string> CalFactorValues;
        #endregion

        #region Methods

        /// <summary>
        /// CalCondValues and CalFactorValues are never created in this class, so they must be
        /// assigned before this runs; a null list throws NullReferenceException in its loop.
        /// </summary>
        public override Dictionary<string, string> GetDataValues() {
            Dictionary<string, string> list = new Dictionary<string, string>();
            list.Add("Cal Date/Time", CalDateTime);
            list.Add("No.Of Cal Points", NoOfCalDonePoints.ToString());

            string cond = string.Empty;
            foreach(string conductance in CalCondValues) {
                cond += conductance + ", ";
            }
            // TrimEnd removes the trailing separator, so ["1.41","12.88"] becomes "1.41, 12.88"
            // and an empty list becomes "".
            list.Add("Cal Values", cond.TrimEnd(new char[] { ',', ' ' }));

            cond = string.Empty;
            foreach(string factor in CalFactorValues) {
                cond += factor + ", ";
            }
            list.Add("Average Cal Factor", cond.TrimEnd(new char[] { ',', ' ' }));

            list.Add("Cal Temperature", CalTemperature);
            list.Add("ElectrodeStatus", CellConstant);

            return list;
        }
        #endregion
    }
}
