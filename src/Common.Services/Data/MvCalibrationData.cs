/*
 * Turns an mV calibration record into two label/value pairs, the calibration time and the Offset
 * string, copied without formatting.
 */
using System.Collections.Generic;

namespace Common.Services.Data {
    public class MvCalibrationData : CalibrationData {
        #region Members
        public string Offset;
        #endregion

        #region Methods
        public override Dictionary<string, string> GetDataValues() {
            return new Dictionary<string, string>() {
                {"Cal Date/Time", CalDateTime},
                {"mV Offset", Offset}               
            };
        }
        #endregion
    }
}
