/*
 * Sends GETLOG and maps a log record reply to a typed measurement object, chosen by the mode token
 * at index 5. The meter model in the shared GlobalData.MeterInfo picks one of two sets of Getlog
 * parsers. For 2000 series models, mode names must match exactly. For other models, case is
 * ignored and PHOR is also read as pH. A reply that is null, too short or in an unmatched mode
 * becomes UnknownData wrapping the raw message. Otherwise the raw message is stored on the parsed
 * result.
 */
using Common.Services;
using System;
namespace App200.Commands
{
    public class DoLogRetrievalCommand : IGetDoLogRetrievalCommand
    {
        private const int SYSINFO_FIELDS_COUNT = 5;
        /// <summary>
        /// MODE_INDEX and INFOR_INDEX are both 5. The length check on INFOR_INDEX is what makes
        /// reading tokens[MODE_INDEX] below safe.
        /// </summary>
        private const int MODE_INDEX = 5;

        private const int INFOR_INDEX = 5;

        private BodMode mode;

        internal DoLogRetrievalCommand(BodMode mode)
        {
            this.mode = mode;
        }

        public string GetCommandString()
        {
            return "GETLOG\r";
        }

        public DeviceResponse ParseResponse(string message)
        {
            DeviceResponse returnResponse = null;
            string[] tokens = Utility.ParseMessage(message);

            // At least six tokens are needed so that index 5 exists. A five-token reply, for
            // example, is returned as UnknownData.
            if (tokens == null || tokens.Length <= INFOR_INDEX)
            {
                return new UnknownData(message);
            }

            if (MeterModels.Is2000Series(GlobalData.MeterInfo.MeterModel))
            {
                // A switch on a string is case-sensitive, so "ph" on a 2000 series model reaches
                // the default case and ends up as UnknownData.
                switch (tokens[MODE_INDEX])
                {
                    case "PH":
                        returnResponse = Getlog.GetPhMeasurementDataFor2000(tokens);
                        break;
                    case "MV":
                        returnResponse = Getlog.GetMvMeasurementDataFor2000(tokens);
                        break;
                    case "RMV":
                        returnResponse = Getlog.GetRMVMeasurementDataFor2000(tokens);
                        break;
                    case "ION":
                        returnResponse = Getlog.GetIonMeasurementDataFor2000(tokens);
                        break;
                    case "COND":
                        returnResponse = Getlog.GetCondMeasurementDataFor2000(tokens);
                        break;
                    case "TDS":
                        returnResponse = Getlog.GetTDSMeasurementDataFor2000(tokens);
                        break;
                    case "SALT":
                        returnResponse = Getlog.GetSalinityMeasurementDataFor2000(tokens);
                        break;
                    case "RES":
                        returnResponse = Getlog.GetResistivityMeasurementDataFor2000(tokens);
                        break;
                    case "DO_MGL":
                        returnResponse = Getlog.GetDOMglMeasurementDataFor2000(tokens);
                        break;
                    case "DO_PERC":
                        returnResponse = Getlog.GetDOPercentMeasurementDataFor2000(tokens);
                        break;
                    default:
                        // A null here leads to the UnknownData fallback below, the same as a reply
                        // that is too short.
                        returnResponse = null;
                        break;
                }
            }
            else
            {
                // For non-2000 models, PH and PHOR both go to the pH parser. No final else exists,
                // so an unmatched mode leaves returnResponse null.
                if (tokens[MODE_INDEX].Equals("PH", StringComparison.InvariantCultureIgnoreCase) || tokens[MODE_INDEX].Equals("PHOR", StringComparison.InvariantCultureIgnoreCase))
                {
                    returnResponse = Getlog.GetPhMeasurementData(tokens);
                }
                else if (tokens[MODE_INDEX].Equals("MV", StringComparison.InvariantCultureIgnoreCase))
                {
                    returnResponse = Getlog.GetMvMeasurementData(tokens);
                }
                else if (tokens[MODE_INDEX].Equals("RMV", StringComparison.InvariantCultureIgnoreCase))
                {
                    returnResponse = Getlog.GetRMvMeasurementData(tokens);
                }
                else if (tokens[MODE_INDEX].Equals("RES", StringComparison.InvariantCultureIgnoreCase))
                {
                    returnResponse = Getlog.GetResistivityMeasurementData(tokens);
                }
                else if (tokens[MODE_INDEX].Equals("COND", StringComparison.InvariantCultureIgnoreCase))
                {
                    returnResponse = Getlog.GetCondMeasurementData(tokens);
                }
                else if (tokens[MODE_INDEX].Equals("TDS", StringComparison.InvariantCultureIgnoreCase))
                {
                    returnResponse = Getlog.GetTDSMeasurementData(tokens);
                }
                else if (tokens[MODE_INDEX].Equals("SALT", StringComparison.InvariantCultureIgnoreCase))
                {
                    returnResponse = Getlog.GetSalinityMeasurementData(tokens);
                }
                else if (tokens[MODE_INDEX].Equals("DO_MGL", StringComparison.InvariantCultureIgnoreCase))
                {
                    returnResponse = Getlog.GetDOMglMeasurementData(tokens);
                }
                else if (tokens[MODE_INDEX].Equals("DO_PERC", StringComparison.InvariantCultureIgnoreCase))
                {
                    returnResponse = Getlog.GetDOPercentMeasurementData(tokens);
                }
            }

            // This handles an unmatched mode on either model path, or any parser that hands back
            // null. The caller gets UnknownData rather than null.
            if (returnResponse == null)
            {
                return new UnknownData(message);
            }

            // ReceivedData is set here rather than in the Getlog parsers, which receive only the
            // tokens.
            returnResponse.ReceivedData = message;
            return returnResponse;
        }
    }
}
