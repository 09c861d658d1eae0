/*
 * Static helpers that each return a new command object, so callers send requests and parse replies
 * only through ICommand.
 */
using Common.Services;

namespace App200.Commands
{
    public class CommandFactory
    {
        public static ICommand GetOnlineDataRetrievalCommand(MeasurementMode mode)
        {
            return new OnlineMeasurementRetrievalCommand(mode);
        }

        public static ICommand GetStopOnlineDataRetrievalCommand()
        {
            return new StopOnlineMeasurementRetrievalCommand();
        }

        public static ICommand GetOfflineDataRetrievalCommand(MeasurementMode mode)
        {
            return new OfflineDataLogRetrievalCommand(mode);
        }

        public static ICommand SetModeResultRetrieveCommand(CalibrationMode mode)
        {
            return new SetModeResultRetrieveCommand(mode);
        }

        /// <summary>
        /// Gives callers outside this assembly access to the internal calibration constructor. The
        /// mode fixes both the GETCAL keyword and the parser.
        /// </summary>
        public static ICommand GetCalibrationDataRetrievalCommand(CalibrationMode mode)
        {
            return new CalibrationDataRetrievalCommand(mode);
        }


        public static ICommand GetSystemInfoRetrievalCommand()
        {
            return new SystemInfoRetrievalCommand();
        }

        public static ICommand GetBodRetrievalCommand(BodMode mode)
        {
            return new BodRetrievalCommand(mode);
        }

        public static ICommand GetDoLogRetrievalCommand(BodMode mode)
        {
            return new DoLogRetrievalCommand(mode);
        }
    }
}
