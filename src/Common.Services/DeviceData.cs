/*
 * Identifies a connected meter by model, serial number and software revision, on top of its raw
 * reply text.
 */
namespace Common.Services
{
    /// <summary>
    /// Class DeviceData
    /// </summary>
    public class DeviceData : DeviceResponse
    {
        #region Public Fields

        public string MeterModel;
        public string SerialNo;
        public string SoftwareRevision;

        #endregion


        #region Public Methods

        /// <summary>
        /// Compares only model and serial, using case-sensitive ordinal string ==, so a different
        /// SoftwareRevision still counts as the same device; a null argument gives false.
        /// </summary>
        public bool IsSameDevice(DeviceData meter)
        {
            if (meter == null)
            {
                 return false;
            }

            return meter.MeterModel == MeterModel && meter.SerialNo == SerialNo;
        }

        #endregion
    }
}
