using Common.Services;

namespace App200.Commands
{
    /// <summary>
    /// This classs is designed to construct RESETPRINTINT command, which is sent to the instrument.
    /// </summary>
    public class StopOnlineMeasurementRetrievalCommand : IStopOnlineRetrievalCommand
    {
        #region Private Constructor

        /// <summary>
        /// Internal constructor to prevent direct instantiation outside the assembly
        /// </summary>
        internal StopOnlineMeasurementRetrievalCommand()
        {

        }
        #endregion

        #region ICommand methods
        /// <summary>
        /// Returns RESETPRINTINT command to be sent to the instrument
        /// </summary>
        /// <returns>Returns RESETPRINTINT string</returns>
        public string GetCommandString()
        {
            // Every command ends with a carriage return, which the instrument treats as the end of
            // a command.
            return "RESETPRINTINT\r";
        }

        /// <summary>
        /// Empty method.
        /// </summary>
        public DeviceResponse ParseResponse(string message)
        {
            // No reply is parsed for this command, so callers always get null and should not wait
            // on a response to it.
            return null;
        }
        #endregion
    }

}
