/*
 * Turns a TDS calibration record into label/value pairs. Cell constant, TDS factor, temperature
 * and point count come before the joined TDS values and factors.
 */
using System.Collections.Generic;

namespace Common.Services.Data {
    public class TDSCalibrationData : CalibrationData {
        #region Members
        public string CellConstant;
        public string TDSFactor;
        public List<string> CalTdsValues;        
        public List<string> CalFactorValues;

        #endregion
        #region Methods
        /// <summary>
        /// CalTdsValues and CalFactorValues must be assigned before the call; this class does not
        /// create them, so a null list throws NullReferenceException.
        /// </summary>
        public override Dictionary<string, string> GetDataValues() {
            Dictionary<string,string> list = new Dictionary<string,string>();
            list.Add("Cal Date/Time", CalDateTime);
            list.Add("Cell Constant", CellConstant);
            list.Add("TDS Factor", TDSFactor);
            list.Add("Cal Temperature", CalTemperature);            
            list.Add("No.Of Cal Done Points", NoOfCalDonePoints.ToString());            

            string cond = string.Empty;
            foreach (string tdsValue in CalTdsValues) {
                cond += tdsValue + ", ";
            }
            // ["500","1000"] joins to "500, 1000", and an empty list gives "".
            list.Add("Cal TDS Values", cond.TrimEnd(new char[] { ',', ' ' }));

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
