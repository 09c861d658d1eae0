using Common.Services;

namespace App200.Commands
{
    /// <summary>
    /// Builds the SETMODE command for one calibration mode and accepts a reply only when its first
    /// field reports that the instrument mode was set.
    /// </summary>
    public class SetModeResultRetrieveCommand : ISetModeResultRetrieveCommand
    {
        #region Private Members

        private CalibrationMode mode;

        private DeviceResponse data;

        #endregion

        #region Private Constructor
        /// <summary>
        /// Constructor is designed to accept the calibration mode as input
        /// </summary>
        /// <param name="mode">Mode to be set</param>
        internal SetModeResultRetrieveCommand(CalibrationMode mode)
        {
            this.mode = mode;
        }
        #endregion

        #region ICommand methods
        /// <summary>
        /// Returns SETMODE command. Command differs by instrument mode.
        /// </summary>
        /// <returns>Returns command</returns>
        public string GetCommandString()
        {
            switch (this.mode)
            {
                case CalibrationMode.pH:
                    return "SETMODE PH\r";
                case CalibrationMode.ION:
                    return "SETMODE ION\r";
                case CalibrationMode.Conductivity:
                    return "SETMODE COND\r";
                case CalibrationMode.Salinity:
                    return "SETMODE SAL\r";
                // DO and RDO share one instrument mode, so both send SETMODE DO.
                case CalibrationMode.DOmgl:
                case CalibrationMode.DOPercent:
                    return "SETMODE DO\r";
                // Any other mode sends a bare SETMODE with no mode name.
                default:
                    return "SETMODE\r";
            }

        }

        /// <summary>
        /// Parses the response to the SETMODE command
        /// </summary>
        /// <param name="message">Message string to be parsed</param>
        public DeviceResponse ParseResponse(string message)
        {
            try
            {
                // Cleared first so a failed parse never leaves the previous reply in the field.
                data = null;

                var resultParts = Utility.ParseMessage(message);
                // An empty parsed array would throw on index 0; the catch below turns that into
                // null, as for any other unmatched reply.
                if ((resultParts != null) && (resultParts[0].Contains("Instr Mode set to")))
                {
                    data = new DeviceData();
                    data.ReceivedData = message;
                    return data;
                }
                return null;
            }
            catch (System.Exception)
            {
                return null;
            }
        }
        #endregion
    }
}
