/*
 * Turns a pH calibration record into label/value pairs, joining the pH points and the slopes into
 * comma-separated strings.
 */
using System.Collections.Generic;

namespace Common.Services.Data {
    public class PhCalibrationData : CalibrationData {
        #region Members
        public string BufferGroup;
        public string Offset;
        public List<string> CalPhValues;                
        public List<string> CalSlopeValues;
        #endregion

        #region Methods
        /// <summary>
        /// CalPhValues and CalSlopeValues are not created in this class and must be set first,
        /// since a null list throws NullReferenceException.
        /// </summary>
        public override Dictionary<string, string> GetDataValues() {
            Dictionary<string,string> list = new Dictionary<string,string>();
            list.Add("Cal Date/Time", CalDateTime);
            list.Add("No.Of Cal Points", NoOfCalDonePoints.ToString());

            string cond = string.Empty;
            foreach (string pHValue in CalPhValues) {
                cond += pHValue + ", ";
            }
            list.Add("Cal Values", cond.TrimEnd(new char[] { ',', ' ' }));

            cond = string.Empty;
            foreach (string slopeValue in CalSlopeValues) {
                cond += slopeValue + ", ";
            }
            // All slope values are joined into this one entry, so ["98.2","99.1"] gives "98.2,
            // 99.1".
            list.Add("Average Slope", cond.TrimEnd(new char[] { ',', ' ' }));
            list.Add("Offset", Offset);
            list.Add("Cal Temperature", CalTemperature);
            // The ElectrodeStatus entry takes its value from BufferGroup.
            list.Add("ElectrodeStatus", BufferGroup);

            return list;
        }

        #endregion
    }
}
