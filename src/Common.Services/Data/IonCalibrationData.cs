/*
 * Turns an ion calibration record into label/value pairs, pairing each ion value with the mV value
 * at the same index and joining the segment slopes into one string.
 */
using System.Collections.Generic;

namespace Common.Services.Data {
    public class IonCalibrationData : CalibrationData {
        #region Members
        public List<string> CalIONValues;
        public List<string> CalmVValues;                
        public List<string> CalSlopeValues;
        public string AverageSlope;
        #endregion

        #region Constructor
        /// <summary>
        /// All three lists start empty, so a fresh instance yields empty "Cal Values" and "Segment
        /// Slope" strings.
        /// </summary>
        public IonCalibrationData() {
            CalIONValues = new List<string>();
            CalmVValues = new List<string>();            
            CalSlopeValues = new List<string>();            
        }
        #endregion

        #region Methods

        public override Dictionary<string, string> GetDataValues()  {            
            Dictionary<string, string> list = new Dictionary<string, string>();
            list.Add("Cal Date/Time", CalDateTime);
            list.Add("No.Of Cal Points", NoOfCalDonePoints.ToString());

            string cond = string.Empty;
            // CalmVValues must be at least as long as CalIONValues, or indexing throws
            // ArgumentOutOfRangeException; ["10","100"] with ["59.1","1.2"] gives "10 (59.1), 100
            // (1.2)".
            for (int i = 0; i < CalIONValues.Count; ++i) {
                cond += CalIONValues[i] + " (" + CalmVValues[i] + "), ";
            }
            list.Add("Cal Values", cond.TrimEnd(new char[] { ',', ' ' }));

            cond = string.Empty;
            foreach (string slopeValue in CalSlopeValues) {
                cond += slopeValue + ", ";
            }
            list.Add("Segment Slope", cond.TrimEnd(new char[] { ',', ' ' }));
            list.Add("Average Slope", AverageSlope);
            list.Add("Cal Temperature", CalTemperature);
            list.Add("ElectrodeStatus", ElectrodeStatus);

            return list;
        }

        #endregion
    }
}
