using Common.Services;

namespace App200.Commands
{
    /// <summary>
    /// Sends SYSTEM and maps the reply's fields to meter model, serial number and software version.
    /// </summary>
    public class SystemInfoRetrievalCommand : ISystemInfoRetrievalCommand
    {
        #region Constants

        /// <summary>
        /// System info fields count
        /// </summary>
        private const int SYSINFO_FIELDS_COUNT = 5;

        /// <summary>
        /// Index of Meter Model field
        /// </summary>
        private const int MODEL_INDEX = 0;

        /// <summary>
        /// Index of Serial number of the instrument
        /// </summary>
        private const int SERIAL_NUMBER_INDEX = 1;

        /// <summary>
        /// Index of SW version field
        /// </summary>
        private const int SW_VER_INDEX = 2;
        #endregion

        #region Private Constructor

        /// <summary>
        /// Constructor is designed as internal.
        /// </summary>
        internal SystemInfoRetrievalCommand()
        {

        }
        #endregion

        #region ICommand methods
        /// <summary>
        /// Returns SYSTEM command.
        /// </summary>
        /// <returns>Returns command</returns>
        public string GetCommandString()
        {
            return "SYSTEM\r";
        }
        /// <summary>
        /// Returns the parsed system information, or unknown data if the message does not match
        /// </summary>
        /// <param name="message">Param containing info about the System information that is parsed</param>
        public DeviceResponse ParseResponse(string message)
        {
            string[] resultParts = Utility.ParseMessage(message);
            // Only a reply of exactly five fields is accepted; fields after the software version
            // are read for the count but never stored.
            if((resultParts != null) && resultParts.Length == SYSINFO_FIELDS_COUNT)
            {
                // The raw message is kept alongside the parsed fields so callers can still inspect
                // the original reply.
                DeviceData dataObject = new DeviceData
                {
                    MeterModel = Utility.GetStringValue(resultParts[MODEL_INDEX]),
                    SerialNo = Utility.GetStringValue(resultParts[SERIAL_NUMBER_INDEX]),
                    SoftwareRevision = Utility.GetStringValue(resultParts[SW_VER_INDEX]),
                    ReceivedData = message
                };
                return dataObject;
            }
            else
            {
                // A reply with a different field count, or one that parses to null, comes back as
                // UnknownData holding the raw message rather than null, unlike the SETMODE parser.
                return new UnknownData(message);
            }
        }
        #endregion
    }
}
