/*
 * Requests the meter's stored data log with a GETLOG command and turns one reply line into a typed
 * measurement response. ParseResponse splits the reply into tokens and reads the measurement mode
 * from the sixth token. It passes the tokens to the matching Getlog parser, choosing a 2000-series
 * set or a general set by the meter model held in GlobalData. A reply that cannot be split, is too
 * short, or names a mode the chosen branch does not know comes back as UnknownData wrapping the
 * raw text. Every returned response carries the original message in ReceivedData.
 */
namespace App200.Commands
{
    using System;
    using Common.Services;

    public class OfflineDataLogRetrievalCommand : IOfflineRetrievalCommand, ICommand
    {
        /// <summary>
        /// Expected token counts per mode.
        /// </summary>
        private const int PH_FIELDS_COUNT = 15;
        private const int MV_FIELDS_COUNT = 12;
        private const int RMV_FIELDS_COUNT = 14;
        private const int ION_FIELDS_COUNT = 7;
        private const int CON_FIELDS_COUNT = 13;
        private const int TDS_FIELDS_COUNT = 12;
        private const int SAL_FIELDS_COUNT = 13;
        private const int RES_FIELDS_COUNT = 12;
        private const int DOMGL_FIELDS_COUNT = 13;
        private const int DOPER_FIELDS_COUNT = 13;
        /// <summary>
        /// Zero-based token positions within a split log line. DATE_TIME_INDEX and DATE_INDEX share
        /// position 3, and MODE_INDEX and INFOR_INDEX share position 5.
        /// </summary>
        private const int DATA_POSITION_INDEX = 0;
        private const int SAMPLE_ID_INDEX = 1;
        private const int DATE_TIME_INDEX = 3;
        private const int DATE_INDEX = 3;
        private const int TIME_INDEX = 4;
        private const int MODE_INDEX = 5;
        private const int INFOR_INDEX = 5;
        private const int VALUE_INDEX = 6;
        private const int VALUE_UNIT_INDEX = 7;
        private const int TEMP_INDEX = 8;
        private const int TEMP_UNIT_INDEX = 9;
        private const int ATCMTC_INDEX = 10;
        /// <summary>
        /// Mode given at construction. ParseResponse picks its parser from the mode token in the
        /// reply, not from this field.
        /// </summary>
        private MeasurementMode mode;

        /// <summary>
        /// Internal, so instances are created only from within this assembly, each bound to one
        /// mode.
        /// </summary>
        internal OfflineDataLogRetrievalCommand(MeasurementMode mode)
        {
            this.mode = mode;
        }

        public string GetCommandString()
        {
            // Returns the fixed request text, ending in a carriage return.
            return "GETLOG\r";
        }

        public DeviceResponse ParseResponse(string message)
        {
            DeviceResponse response = null;
            string[] tokens = Utility.ParseMessage(message);
            // Requires at least six tokens so that tokens[5] exists. For example, a reply that
            // splits into five tokens skips both branches and ends as UnknownData.
            if ((tokens != null) && (tokens.Length > MODE_INDEX))
            {
                // The route depends on the model in GlobalData.MeterInfo at the moment of parsing,
                // so the same reply can reach different parsers if that shared value changes.
                if (MeterModels.Is2000Series(GlobalData.MeterInfo.MeterModel))
                {
                    // A C# string switch compares ordinally and case-sensitively. On 2000-series
                    // meters "ph" therefore does not match "PH" and ends as UnknownData, unlike in
                    // the other branch.
                    switch (tokens[MODE_INDEX])
                    {
                        case "PH":
                        {
                            response = Getlog.GetPhMeasurementDataFor2000(tokens);
                            break;
                        }
                        case "MV":
                        {
                            response = Getlog.GetMvMeasurementDataFor2000(tokens);
                            break;
                        }
                        case "RMV":
                        {
                            response = Getlog.GetRMVMeasurementDataFor2000(tokens);
                            break;
                        }
                        case "ION":
                        {
                            response = Getlog.GetIonMeasurementDataFor2000(tokens);
                            break;
                        }
                        case "COND":
                        {
                            response = Getlog.GetCondMeasurementDataFor2000(tokens);
                            break;
                        }
                        case "TDS":
                        {
                            response = Getlog.GetTDSMeasurementDataFor2000(tokens);
                            break;
                        }
                        case "SALT":
                        {
                            response = Getlog.GetSalinityMeasurementDataFor2000(tokens);
                            break;
                        }
                        case "RES":
                        {
                            response = Getlog.GetResistivityMeasurementDataFor2000(tokens);
                            break;
                        }
                        case "DO_MGL":
                        {
                            response = Getlog.GetDOMglMeasurementDataFor2000(tokens);
                            break;
                        }
                        case "DO_PERC":
                        {
                            response = Getlog.GetDOPercentMeasurementDataFor2000(tokens);
                            break;
                        }
                        default:
                        {
                            // An unrecognised mode leaves response null, which the check after the
                            // branches turns into UnknownData.
                            response = null;
                            break;
                        }
                    }
                }
                else
                {
                    // Here modes are matched ignoring case, and both "PH" and "PHOR" go to the pH
                    // parser. "PHOR" has no case in the 2000-series switch.
                    if (!tokens[MODE_INDEX].Equals("PH", StringComparison.InvariantCultureIgnoreCase) && !tokens[MODE_INDEX].Equals("PHOR", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // A mode matching none of these tests leaves response null. This includes
                        // ION, which only the 2000-series switch handles.
                        if (tokens[MODE_INDEX].Equals("MV", StringComparison.InvariantCultureIgnoreCase))
                        {
                            response = Getlog.GetMvMeasurementData(tokens);
                        }
                        else if (tokens[MODE_INDEX].Equals("RMV", StringComparison.InvariantCultureIgnoreCase))
                        {
                            response = Getlog.GetRMvMeasurementData(tokens);
                        }
                        else if (tokens[MODE_INDEX].Equals("RES", StringComparison.InvariantCultureIgnoreCase))
                        {
                            response = Getlog.GetResistivityMeasurementData(tokens);
                        }
                        else if (tokens[MODE_INDEX].Equals("COND", StringComparison.InvariantCultureIgnoreCase))
                        {
                            response = Getlog.GetCondMeasurementData(tokens);
                        }
                        else if (tokens[MODE_INDEX].Equals("TDS", StringComparison.InvariantCultureIgnoreCase))
                        {
                            response = Getlog.GetTDSMeasurementData(tokens);
                        }
                        else if (tokens[MODE_INDEX].Equals("SALT", StringComparison.InvariantCultureIgnoreCase))
                        {
                            response = Getlog.GetSalinityMeasurementData(tokens);
                        }
                        else if (tokens[MODE_INDEX].Equals("DO_MGL", StringComparison.InvariantCultureIgnoreCase))
                        {
                            response = Getlog.GetDOMglMeasurementData(tokens);
                        }
                        else if (tokens[MODE_INDEX].Equals("DO_PERC", StringComparison.InvariantCultureIgnoreCase))
                        {
                            response = Getlog.GetDOPercentMeasurementData(tokens);
                        }
                    }
                    else
                    {
                        response = Getlog.GetPhMeasurementData(tokens);
                    }
                }
            }
            // Also covers any Getlog parser that returns null, so callers receive a non-null
            // response.
            if (response == null)
            {
                return new UnknownData(message);
            }
            // Keeps the unparsed reply on the response beside its parsed fields.
            response.ReceivedData = message;
            return response;
        }
    }
}
