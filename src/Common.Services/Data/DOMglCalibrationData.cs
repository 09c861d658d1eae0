/*
 * Maps six fixed labels straight to the record's string fields, with no joining or formatting.
 */
using System.Collections.Generic;

namespace Common.Services.Data {
    public class DOMglCalibrationData : CalibrationData {
        #region Members
        public string CalValues;
        public string CalFactor;
        public string CalPressure;
        public string SalinityValues;
        #endregion

        #region Methods
        /// <summary>
        /// A null field stays a null value in the dictionary instead of being replaced.
        /// </summary>
        public override Dictionary<string, string> GetDataValues() {
            return new Dictionary<string, string>() {
                {"Cal Date/Time", CalDateTime},
                {"Cal Values", CalValues},   
                {"Cal Factor", CalFactor},      
                {"Cal Temperature", CalTemperature},
                {"Cal Pressure", CalPressure},
                {"Salinity Values",SalinityValues}
            };
        }
        #endregion
    }
}
