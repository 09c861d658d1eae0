/*
 * Turns a DO percent calibration record into label/value pairs, joining CalValues into one
 * comma-separated string and copying the coefficient strings.
 */
using System.Collections.Generic;

namespace Common.Services.Data {
    public class DOPercentCalibrationData : CalibrationData {
        #region Members
        public List<string> CalValues;
        public string SpanCoefficient;
        public string ZeroCoefficient;
        #endregion

        #region Methods
        /// <summary>
        /// CalValues is not created in this class, so it must be set before the call; otherwise the
        /// loop throws NullReferenceException.
        /// </summary>
        public override Dictionary<string, string> GetDataValues() {
            Dictionary<string,string> list = new Dictionary<string,string>();
            list.Add("Cal Date/Time", CalDateTime);

            string cond = string.Empty;
            foreach (string calValue in CalValues) {
                cond += calValue + ", ";
            }
            list.Add("Cal Values", cond.TrimEnd(new char[] { ',', ' ' }));

            list.Add("Cal Temperature", CalTemperature);
            list.Add("Span Coeff", SpanCoefficient);
            list.Add("Zero Coeff", ZeroCoefficient);
            list.Add("Electrode Status",ElectrodeStatus);
            return list;
        }
        #endregion
    }
}
