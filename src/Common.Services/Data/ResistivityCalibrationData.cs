/*
 * Turns a resistivity calibration record into label/value pairs. Cell constant and temperature
 * come before the point count, and the two lists are joined into comma-separated strings.
 */
using System.Collections.Generic;

namespace Common.Services.Data {
    public class ResistivityCalibrationData : CalibrationData {
        #region Members
        public string CellConstant;
        public List<string> CalResistivityValues;
        public List<string> CalFactorValues;
        #endregion

        #region Methods
        /// <summary>
        /// CalResistivityValues and CalFactorValues are never created in this class, so they must
        /// be assigned first or the loops throw NullReferenceException.
        /// </summary>
        public override Dictionary<string, string> GetDataValues() {
            Dictionary<string,string> list = new Dictionary<string,string>();
            list.Add("Cal Date/Time", CalDateTime);
            list.Add("Cell Constant", CellConstant);
            list.Add("Cal Temperature", CalTemperature);
            list.Add("No.Of Cal Done Points", NoOfCalDonePoints.ToString());            

            string cond = string.Empty;
            foreach (string resistivityValue in CalResistivityValues) {
                cond += resistivityValue + ", ";
            }
            // ["18.2","1.0"] joins to "18.2, 1.0" after TrimEnd removes the final ", ".
            list.Add("Cal Resistivity Values", cond.TrimEnd(new char[] { ',', ' ' }));

            cond = string.Empty;
            foreach (string factor in CalFactorValues) {
                cond += factor + ", ";
            }
            list.Add("Cal Factor Values", cond.TrimEnd(new char[] { ',', ' ' }));
            return list;
        }
        #endregion
    }
}
