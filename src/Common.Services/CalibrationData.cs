/*
 * Base for calibration replies, adding calibration time, number of completed points, temperature
 * and electrode status to the raw reply text from DeviceResponse.
 */
using System.Collections.Generic;

namespace Common.Services
{
    /// <summary>
    /// Class CalibrationData
    /// </summary>
    public class CalibrationData : DeviceResponse
    {
        #region Public Fields

        public string CalDateTime;
        public int NoOfCalDonePoints;
        public string CalTemperature;
        public string ElectrodeStatus;

        #endregion


        #region Public Methods

        /// <summary>
        /// Returns a new empty dictionary here; only an overriding subclass yields entries.
        /// </summary>
        public virtual Dictionary<string, string> GetDataValues()
        {
            return new Dictionary<string, string>(); 
        }

        #endregion
    }
}
