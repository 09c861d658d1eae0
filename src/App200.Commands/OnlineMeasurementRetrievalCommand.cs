/*
 * Builds the GETMEAS request that asks a meter for a reading, and turns the meter's
 * comma-separated reply into a typed measurement object for the mode fixed at construction.
 * ParseResponse splits the reply with Utility.ParseMessage and returns replies too short to hold a
 * mode field as UnknownData. Otherwise it picks a parser by mode and, for most modes, by whether
 * GlobalData reports a 2000-series meter. The older-layout parsers check the field count and mode
 * text, map out-of-range and zero readings to the sentinels 99999 and -99999, and join date and
 * time with " , ". The 2000-series parsers match the mode text exactly, fill the shared fields
 * through GetMeasurementDataCommon and keep readings as strings. Both public methods read
 * GlobalData when called, so the values held there at that moment decide the request and the
 * parser.
 */
using System;
using Common.Services;
using Common.Services.Data;

namespace App200.Commands
{
    public class OnlineMeasurementRetrievalCommand : IOnlineRetrievalCommand
    {
        /// <summary>
        /// Expected reply lengths per mode, used only by the older-layout parsers. Most require an
        /// exact match, pH accepts one field fewer than its count (13 or more) and salinity accepts
        /// its count or more, so changing a value here changes which replies those parsers accept.
        /// </summary>
        private const int
            PH_FIELDS_COUNT = 14,
            MV_FIELDS_COUNT = 11,
            RMV_FIELDS_COUNT = 13,
            ION_FIELDS_COUNT = 10,
            CON_FIELDS_COUNT = 12,
            TDS_FIELDS_COUNT = 11,
            SAL_FIELDS_COUNT = 12,
            RES_FIELDS_COUNT = 11,
            DOMGL_FIELDS_COUNT = 12,
            DOPER_FIELDS_COUNT = 12;

        /// <summary>
        /// Zero-based positions within the split reply. Several names share a value because each
        /// mode reuses the same slots for different content, and the trailing positions differ per
        /// mode. For example, position 8 is the temperature for pH, mV, ION, the conductivity
        /// family and DO, but the mV reading for RMV. The EC_* set describes the 2000-series
        /// conductivity, salinity, TDS and resistivity layout, whose stability flag sits at 16 for
        /// conductivity and salinity but at 15 for TDS and resistivity.
        /// </summary>
        private const int
            SAMPLE_ID_INDEX = 1,
            DATE_INDEX = 3,
            TIME_INDEX = 4,
            MODE_INDEX = 5,
            INFOR_INDEX = 5,
            VALUE_INDEX = 6,
            VALUE_UNIT_INDEX = 7,
            PH_TEMP_INDEX = 8,
            PH_TEMP_UNIT_INDEX = 9,
            PH_STATUS_INDEX = 10,
            PH_MV_INDEX = 11,
            PH_MV_UNIT_INDEX = 12,
            PH_STABLESTATUS_INDEX = 13,
            MV_TEMP_INDEX = 8,
            MV_TEMP_UNIT_INDEX = 9,
            MV_STATUS_INDEX = 10,
            MV_STABLESTATUS_INDEX = 11,
            RMV_MV_INDEX = 8,
            RMV_MV_UNIT_INDEX = 9,
            RMV_TEMP_INDEX = 10,
            RMV_TEMP_UNIT_INDEX = 11,
            RMV_STATUS_INDEX = 12,
            RMV_STABLESTATUS_INDEX = 13,
            ION_MV_INDEX = 11,
            ION_MV_UNIT_INDEX = 12,
            ION_TEMP_INDEX = 8,
            ION_TEMP_UNIT_INDEX = 9,
            ION_STATUS_INDEX = 10,
            ION_STABLESTATUS_INDEX = 13,
            CON_TEMP_INDEX = 8,
            CON_TEMP_UNIT_INDEX = 9,
            CON_STATUS_INDEX = 10,
            TDS_TEMP_INDEX = 8,
            TDS_TEMP_UNIT_INDEX = 9,
            TDS_STATUS_INDEX = 10,
            SAL_TEMP_INDEX = 8,
            SAL_TEMP_UNIT_INDEX = 9,
            SAL_STATUS_INDEX = 10,
            RES_TEMP_INDEX = 8,
            RES_TEMP_UNIT_INDEX = 9,
            RES_STATUS_INDEX = 10,
            EC_TEMP_INDEX = 8,
            EC_TEMP_UNIT_INDEX = 9,
            EC_ATCMTC_INDEX = 10,
            EC_CELL_INDEX = 11,
            EC_T_CFF_INDEX = 12,
            EC_T_REF_INDEX = 13,
            EC_T_REF_UNIT_INDEX = 14,
            EC_STABLESTATUS_INDEX_FOR_TDS_RES = 15,
            EC_STABLESTATUS_INDEX_FOR_COND_SAL = 16,
            DOMGL_PRESSURE_INDEX = 5,
            DOMGL_PRESSURE_UNIT_INDEX = 6,
            DOMGL_TEMP_INDEX = 8,
            DOMGL_TEMP_UNIT_INDEX = 9,
            DOMGL_STATUS_INDEX = 10,
            DOPER_SAL_INDEX = 5,
            DOPER_SAL_UNIT_INDEX = 6,
            DOPER_TEMP_INDEX = 8,
            DOPER_TEMP_UNIT_INDEX = 9,
            DOPER_STATUS_INDEX = 10;

        /// <summary>
        /// Fixed for the life of the command. Its integer value goes into the request text, and the
        /// same value selects the parser in ParseResponse, so the request and the parse always
        /// refer to the same mode.
        /// </summary>
        MeasurementMode mode;

        internal OnlineMeasurementRetrievalCommand(MeasurementMode mode)
        {
            this.mode = mode;
        }

        /// <summary>
        /// Formats the request from the global sample interval and the mode's enum value,
        /// terminated by a carriage return. For example, an interval of 5 and a mode whose enum
        /// value is 2 give "GETMEAS +5, 2\r".
        /// </summary>
        public string GetCommandString()
        {
            return string.Format("GETMEAS +{0}, {1}\r", GlobalData.SampleInterval, (int)mode);
        }

        /// <summary>
        /// Returns UnknownData for a reply too short to reach the mode field. It returns null when
        /// the selected parser rejects the reply, or when the mode has no case in the switch. Any
        /// other result is the parsed object with the raw reply attached.
        /// </summary>
        public DeviceResponse ParseResponse(string message)
        {
            DeviceResponse data = null;

            // All parsers below index into this array by the position constants. The mode text at
            // MODE_INDEX is what each parser checks before reading anything else.
            string[] fields = Utility.ParseMessage(message);

            // A reply of MODE_INDEX (5) fields or fewer cannot reach the mode field. Such a reply
            // is returned unparsed instead of risking an index error.
            if (fields.Length <= MODE_INDEX)
            {
                return new UnknownData(message);
            }

            // Most cases branch on the meter model, because 2000-series meters use a different
            // field layout. ION always goes to the 2000-series parser, whatever the model.
            switch (mode)
            {
                case MeasurementMode.pH:
                    if (MeterModels.Is2000Series(GlobalData.MeterInfo.MeterModel))
                    {
                        data = GetPhMeasurementDataFor2000(fields);
                    }
                    else
                    {
                        data = GetPhMeasurementData(fields);
                    }

                    break;
                
                // A reply in mV mode may carry either "MV" or "RMV" in the mode field. The MV
                // parser is tried first, and the RMV parser runs only when it returns null. On
                // older meters that null also happens when the length is not exactly 11, which
                // lets a 13-field RMV reply through to the second parser.
                case MeasurementMode.mV:
                    if (MeterModels.Is2000Series(GlobalData.MeterInfo.MeterModel))
                    {
                        data = GetMvMeasurementDataFor2000(fields);

                        if (data == null)
                        {
                            data = GetRMvMeasurementDataFor2000(fields);
                        }
                    }
                    else
                    {
                        data = GetMvMeasurementData(fields);

                        if (data == null)
                        {
                            data = GetRMvMeasurementData(fields);
                        }
                    }

                    break;
                
                case MeasurementMode.ION:
                    data = GetIonMeasurementDataFor2000(fields);
                    break;

                case MeasurementMode.Conductivity:
                    if (MeterModels.Is2000Series(GlobalData.MeterInfo.MeterModel))
                    {
                        data = GetCondMeasurementDataFor2000(fields);
                    }
                    else
                    {
                        data = GetCondMeasurementData(fields);
                    }

                    break;

                case MeasurementMode.Salinity:
                    if (MeterModels.Is2000Series(GlobalData.MeterInfo.MeterModel))
                    {
                        data = GetSalinityMeasurementDataFor2000(fields);
                    }
                    else
                    {
                        data = GetSalinityMeasurementData(fields);
                    }
                    
                    break;

                case MeasurementMode.Resistivity:
                    if (MeterModels.Is2000Series(GlobalData.MeterInfo.MeterModel))
                    {
                        data = GetResistivityMeasurementDataFor2000(fields);
                    }
                    else
                    {
                        data = GetResistivityMeasurementData(fields);
                    }
                    
                    break;
                
                case MeasurementMode.TDS:
                    if (MeterModels.Is2000Series(GlobalData.MeterInfo.MeterModel))
                    {
                        data = GetTDSMeasurementDataFor2000(fields);
                    }
                    else
                    {
                        data = GetTDSMeasurementData(fields);
                    }

                    break;
                
                // The DO parsers for older meters can also return null when the unit field belongs
                // to the other DO mode, so a mismatched reply ends up as a null result rather than
                // UnknownData.
                case MeasurementMode.DOmgl:
                    if (MeterModels.Is2000Series(GlobalData.MeterInfo.MeterModel))
                    {
                        data = GetDOMglMeasurementDataFor2000(fields);
                    }
                    else
                    {
                        data = GetDOMglMeasurementData(fields);
                    }

                    break;

                case MeasurementMode.DOPercent:
                    if (MeterModels.Is2000Series(GlobalData.MeterInfo.MeterModel))
                    {
                        data = GetDOPercentMeasurementDataFor2000(fields);
                    }
                    else
                    {
                        data = GetDOPercentMeasurementData(fields);
                    }

                    break;
            }

            // ReceivedData is attached only here, after a successful parse. A null from a parser
            // is passed straight back to the caller.
            if (data != null)
            {
                data.ReceivedData = message;
            }

            return data;
        }

        /// <summary>
        /// Older-layout pH parser. It accepts 13 or more fields whose mode is "PH" or "PHOR" in any
        /// case, and builds a PhMeasurementData. Any other reply gives null.
        /// </summary>
        private DeviceResponse GetPhMeasurementData(string[] fields)
        {
            if ((fields != null) && (fields.Length >= PH_FIELDS_COUNT - 1))
            {
                if (fields[MODE_INDEX].Equals("PHOR", StringComparison.InvariantCultureIgnoreCase) || fields[MODE_INDEX].Equals("PH", StringComparison.InvariantCultureIgnoreCase))
                {
                    PhMeasurementData data = new PhMeasurementData();
                    // A date field that yields an empty string is shown as "----". Otherwise date
                    // and time are joined with " , ", so a date "A" and time "B" give "A , B". The
                    // same pattern recurs in most older-layout parsers.
                    data.DateTime = Utility.GetStringValue(fields[DATE_INDEX]) != "" ? Utility.GetStringValue(fields[DATE_INDEX] + " , " + fields[TIME_INDEX]) : "----";
                    data.SampleId = Utility.GetStringValue(fields[SAMPLE_ID_INDEX]);

                    // In a "PHOR" reply every later field is read one position to the left, as if
                    // the reading itself were absent. The unit comes from field 6, the temperature
                    // from 7, the temperature unit from 8, the status from 9, and the mV value and
                    // unit from 10 and 11. Value becomes the 99999 sentinel and ValueString the
                    // literal "OR".
                    if (fields[MODE_INDEX] == "PHOR")
                    {
                        data.Value = 99999;
                        data.ValueUnit = Utility.GetStringValue(fields[VALUE_INDEX]);
                        data.ValueString = "OR";

                        data.MvValue = Utility.GetStringValue(fields[PH_STATUS_INDEX]);
                        data.MvUnit = Utility.GetStringValue(fields[PH_MV_INDEX]);
                        data.Temperature = Utility.GetFloatValue(fields[VALUE_UNIT_INDEX]);
                        data.TemperatureUnit = Utility.GetStringValue(fields[PH_TEMP_INDEX]);
                        data.TemperatureString = Utility.GetStringValue(fields[VALUE_UNIT_INDEX]);
                        data.Status = Utility.GetStringValue(fields[PH_TEMP_UNIT_INDEX]);
                    }
                    else
                    {
                        // An under-range reading "UR" maps to the -99999 sentinel so Value stays
                        // numeric. ValueString still keeps the original text.
                        if (fields[VALUE_INDEX] == "UR")
                        {
                            data.Value = -99999;
                        }
                        else
                        {
                            data.Value = Utility.GetFloatValue(fields[VALUE_INDEX]);
                        }
                        data.ValueString = Utility.GetStringValue(fields[VALUE_INDEX]);
                        data.ValueUnit = Utility.GetStringValue(fields[VALUE_UNIT_INDEX]);

                        data.MvValue = Utility.GetStringValue(fields[PH_MV_INDEX]);
                        data.MvUnit = Utility.GetStringValue(fields[PH_MV_UNIT_INDEX]);

                        data.Temperature = Utility.GetFloatValue(fields[PH_TEMP_INDEX]);
                        data.TemperatureUnit = Utility.GetStringValue(fields[PH_TEMP_UNIT_INDEX]);
                        data.TemperatureString = Utility.GetStringValue(fields[PH_TEMP_INDEX]);
                        data.Status = Utility.GetStringValue(fields[PH_STATUS_INDEX]);
                    }

                    return data;
                }
            }

            return null;
        }

        /// <summary>
        /// Older-layout mV parser. It needs exactly 11 fields with mode "MV" in any case, otherwise
        /// it returns null and ParseResponse falls back to the RMV parser.
        /// </summary>
        private DeviceResponse GetMvMeasurementData(string[] fields)
        {
            if ((fields != null) && (fields.Length == MV_FIELDS_COUNT) && fields[MODE_INDEX].Equals("MV", StringComparison.InvariantCultureIgnoreCase))
            {
                MvMeasurementData data = new MvMeasurementData();
                data.DateTime = Utility.GetStringValue(fields[DATE_INDEX]) != "" ? Utility.GetStringValue(fields[DATE_INDEX] + " , " + fields[TIME_INDEX]) : "----";
                data.SampleId = Utility.GetStringValue(fields[SAMPLE_ID_INDEX]);

                data.ValueString = Utility.GetStringValue(fields[VALUE_INDEX]);
                // "OR" maps to 99999 and "UR" to -99999. Any other text is converted with
                // Utility.GetFloatValue, while ValueString keeps the raw reading either way.
                if (fields[VALUE_INDEX] == "OR")
                {
                    data.Value = 99999;
                }
                else if (fields[VALUE_INDEX] == "UR")
                {
                    data.Value = -99999;
                }
                else
                {
                    data.Value = Utility.GetFloatValue(fields[VALUE_INDEX]);
                }
                data.ValueUnit = Utility.GetStringValue(fields[VALUE_UNIT_INDEX]);
                data.Temperature = Utility.GetFloatValue(fields[MV_TEMP_INDEX]);
                data.TemperatureUnit = Utility.GetStringValue(fields[MV_TEMP_UNIT_INDEX]);
                data.TemperatureString = Utility.GetStringValue(fields[MV_TEMP_INDEX]);
                data.Status = Utility.GetStringValue(fields[MV_STATUS_INDEX]);

                return data;
            }

            return null;
        }

        /// <summary>
        /// Older-layout relative-mV parser. It needs exactly 13 fields with mode "RMV" and returns
        /// an MvMeasurementData like the plain mV parser. In this layout the temperature sits at 10
        /// and 11 and the status at 12, because positions 8 and 9 hold the mV value.
        /// </summary>
        private DeviceResponse GetRMvMeasurementData(string[] fields)
        {
            if ((fields != null) && (fields.Length == RMV_FIELDS_COUNT) && fields[MODE_INDEX].Equals("RMV", StringComparison.InvariantCultureIgnoreCase))
            {
                MvMeasurementData data = new MvMeasurementData();
                data.DateTime = Utility.GetStringValue(fields[DATE_INDEX]) != "" ? Utility.GetStringValue(fields[DATE_INDEX] + " , " + fields[TIME_INDEX]) : "----";
                data.SampleId = Utility.GetStringValue(fields[SAMPLE_ID_INDEX]);

                data.ValueString = Utility.GetStringValue(fields[VALUE_INDEX]);
                if (fields[VALUE_INDEX] == "OR")
                {
                    data.Value = 99999;
                }
                else if (fields[VALUE_INDEX] == "UR")
                {
                    data.Value = -99999;
                }
                else
                {
                    data.Value = Utility.GetFloatValue(fields[VALUE_INDEX]);
                }
                data.ValueUnit = Utility.GetStringValue(fields[VALUE_UNIT_INDEX]);

                data.Temperature = Utility.GetFloatValue(fields[RMV_TEMP_INDEX]);
                data.TemperatureUnit = Utility.GetStringValue(fields[RMV_TEMP_UNIT_INDEX]);
                data.TemperatureString = Utility.GetStringValue(fields[RMV_TEMP_INDEX]);
                data.Status = Utility.GetStringValue(fields[RMV_STATUS_INDEX]);

                return data;
            }

            return null;
        }

        /// <summary>
        /// Older-layout ion parser. It checks only for exactly 10 fields, not the mode text. It
        /// converts the reading directly with no out-of-range sentinels and always joins date and
        /// time, even when the date is empty.
        /// </summary>
        private DeviceResponse GetIonMeasurementData(string[] fields)
        {
            if ((fields != null) && (fields.Length == ION_FIELDS_COUNT))
            {
                IonMeasurementData data = new IonMeasurementData();

                data.DateTime = Utility.GetStringValue(fields[DATE_INDEX] + " , " + fields[TIME_INDEX]);
                data.SampleId = Utility.GetStringValue(fields[SAMPLE_ID_INDEX]);
                data.Value = Utility.GetFloatValue(fields[VALUE_INDEX]);
                data.ValueUnit = Utility.GetStringValue(fields[VALUE_UNIT_INDEX]);

                data.MvValue = Utility.GetStringValue(fields[ION_MV_INDEX]);
                data.MvUnit = Utility.GetStringValue(fields[ION_MV_UNIT_INDEX]);
                data.Temperature = Utility.GetFloatValue(fields[ION_TEMP_INDEX]);
                data.TemperatureUnit = Utility.GetStringValue(fields[ION_TEMP_UNIT_INDEX]);

                data.Status = Utility.GetStringValue(fields[ION_STATUS_INDEX]);

                return data;
            }

            return null;
        }

        /// <summary>
        /// Older-layout conductivity parser. It needs exactly 12 fields with mode "COND" in any
        /// case.
        /// </summary>
        private DeviceResponse GetCondMeasurementData(string[] fields)
        {
            if ((fields != null) && (fields.Length == CON_FIELDS_COUNT) && fields[MODE_INDEX].Equals("COND", StringComparison.InvariantCultureIgnoreCase))
            {
                CondMeasurementData data = new CondMeasurementData();
                data.DateTime = Utility.GetStringValue(fields[DATE_INDEX]) != "" ? Utility.GetStringValue(fields[DATE_INDEX] + " , " + fields[TIME_INDEX]) : "----";
                data.SampleId = Utility.GetStringValue(fields[SAMPLE_ID_INDEX]);
                data.ValueString = Utility.GetStringValue(fields[VALUE_INDEX]);
                if (fields[VALUE_INDEX] == "OR")
                {
                    data.Value = 99999;
                }
                else if (fields[VALUE_INDEX] == "0.00")
                {
                    // For conductivity the low-end sentinel is triggered by the exact text "0.00"
                    // rather than "UR". A reading printed any other way, such as "0.000", is
                    // converted as a number instead.
                    data.Value = -99999;
                }
                else
                {
                    data.Value = Utility.GetFloatValue(fields[VALUE_INDEX]);
                }
                data.ValueUnit = Utility.GetStringValue(fields[VALUE_UNIT_INDEX]);
                data.Temperature = Utility.GetFloatValue(fields[CON_TEMP_INDEX]);
                data.TemperatureUnit = Utility.GetStringValue(fields[CON_TEMP_UNIT_INDEX]);
                data.TemperatureString = Utility.GetStringValue(fields[CON_TEMP_INDEX]);
                data.Status = Utility.GetStringValue(fields[CON_STATUS_INDEX]);
                
                return data;
            }

            return null;
        }

        /// <summary>
        /// Older-layout TDS parser. It needs exactly 11 fields with mode "TDS". Its low-end
        /// sentinel is triggered by the exact text "0.000", one decimal more than conductivity.
        /// </summary>
        private DeviceResponse GetTDSMeasurementData(string[] fields)
        {
            if ((fields != null) && (fields.Length == TDS_FIELDS_COUNT) && fields[MODE_INDEX].Equals("TDS", StringComparison.InvariantCultureIgnoreCase))
            {
                TDSMeasurementData data = new TDSMeasurementData();
                data.DateTime = Utility.GetStringValue(fields[DATE_INDEX]) != "" ? Utility.GetStringValue(fields[DATE_INDEX] + " , " + fields[TIME_INDEX]) : "----";
                data.SampleId = Utility.GetStringValue(fields[SAMPLE_ID_INDEX]);
                data.ValueString = Utility.GetStringValue(fields[VALUE_INDEX]);
                if (fields[VALUE_INDEX] == "OR")
                {
                    data.Value = 99999;
                }
                else if (fields[VALUE_INDEX] == "0.000")
                {
                    data.Value = -99999;
                }
                else
                {
                    data.Value = Utility.GetFloatValue(fields[VALUE_INDEX]);
                }
                data.ValueUnit = Utility.GetStringValue(fields[VALUE_UNIT_INDEX]);
                data.Temperature = Utility.GetFloatValue(fields[TDS_TEMP_INDEX]);
                data.TemperatureUnit = Utility.GetStringValue(fields[TDS_TEMP_UNIT_INDEX]);
                data.TemperatureString = Utility.GetStringValue(fields[TDS_TEMP_INDEX]);
                data.Status = Utility.GetStringValue(fields[TDS_STATUS_INDEX]);

                return data;
            }

            return null;
        }

        /// <summary>
        /// Older-layout salinity parser. It accepts 12 or more fields with mode "SALT", and its
        /// reading text chooses among four layouts. The "OR" and "----" branches shift later
        /// positions by one when the reply has more than 12 fields. The "0.000" branch applies only
        /// to exactly 13 fields. Anything else is read at the standard positions.
        /// </summary>
        private DeviceResponse GetSalinityMeasurementData(string[] fields)
        {
            if ((fields != null) && (fields.Length >= SAL_FIELDS_COUNT) && fields[MODE_INDEX].Equals("SALT", StringComparison.InvariantCultureIgnoreCase))
            {
                SalinityMeasurementData data = new SalinityMeasurementData();
                data.DateTime = Utility.GetStringValue(fields[DATE_INDEX]) != "" ? Utility.GetStringValue(fields[DATE_INDEX] + " , " + fields[TIME_INDEX]) : "----";
                data.SampleId = Utility.GetStringValue(fields[SAMPLE_ID_INDEX]);
                data.ValueString = Utility.GetStringValue(fields[VALUE_INDEX]);

                // The offset is 0 for a 12-field reply and 1 for any longer one. With 13 fields
                // the unit is read from 8, the temperature from 9, the temperature unit from 10
                // and the status from 11. The status index is written as the temperature-unit
                // index plus one, which equals SAL_STATUS_INDEX plus the offset.
                if (fields[VALUE_INDEX] == "OR" && (fields.Length >= SAL_FIELDS_COUNT))
                {
                    int index = fields.Length == SAL_FIELDS_COUNT ? 0 : 1;
                    data.Value = 99999;
                    data.ValueUnit = Utility.GetStringValue(fields[VALUE_UNIT_INDEX + index]);
                    data.Temperature = Utility.GetFloatValue(fields[SAL_TEMP_INDEX + index]);
                    data.TemperatureUnit = Utility.GetStringValue(fields[SAL_TEMP_UNIT_INDEX + index]);
                    data.TemperatureString = Utility.GetStringValue(fields[SAL_TEMP_INDEX + index]);
                    data.Status = Utility.GetStringValue(fields[SAL_TEMP_UNIT_INDEX + index + 1]);
                }
                else if (fields[VALUE_INDEX] == "----" && (fields.Length >= SAL_FIELDS_COUNT))
                {
                    int index = fields.Length == SAL_FIELDS_COUNT ? 0 : 1;

                    // Only a "----" reading fills DataPosition, taken from the field just after
                    // the status (11 for 12 fields, 12 for 13 fields). Value is set to 99999 as
                    // for "OR".
                    data.DataPosition = Utility.GetIntValue(fields[SAL_STATUS_INDEX + 1 + index]);
                    data.Value = 99999;
                    data.ValueUnit = Utility.GetStringValue(fields[VALUE_UNIT_INDEX + index]);
                    data.Temperature = Utility.GetFloatValue(fields[SAL_TEMP_INDEX + index]);
                    data.TemperatureUnit = Utility.GetStringValue(fields[SAL_TEMP_UNIT_INDEX + index]);
                    data.TemperatureString = Utility.GetStringValue(fields[SAL_TEMP_INDEX + index]);
                    data.Status = Utility.GetStringValue(fields[SAL_STATUS_INDEX + index]);
                }
                else if (fields[VALUE_INDEX] == "0.000" && (fields.Length == 13))
                {
                    // Exactly 13 fields with reading "0.000" give -99999, with every later field
                    // read one place to the right of the standard layout. The unit comes from 8,
                    // the temperature from 9, the temperature unit from 10 and the status from 11.
                    // A 12-field "0.000" reply skips this branch and is converted as the number
                    // zero.
                    data.Value = -99999;
                    data.ValueUnit = Utility.GetStringValue(fields[SAL_TEMP_UNIT_INDEX - 1]);
                    data.Temperature = Utility.GetFloatValue(fields[SAL_TEMP_UNIT_INDEX]);
                    data.TemperatureUnit = Utility.GetStringValue(fields[SAL_STATUS_INDEX]);
                    data.TemperatureString = Utility.GetStringValue(fields[SAL_TEMP_UNIT_INDEX]);
                    data.Status = Utility.GetStringValue(fields[SAL_STATUS_INDEX + 1]);

                }
                else
                {
                    // Standard layout, used for normal readings and for a 12-field "0.000" reply.
                    data.Value = Utility.GetFloatValue(fields[VALUE_INDEX]);
                    data.ValueUnit = Utility.GetStringValue(fields[VALUE_UNIT_INDEX]);
                    data.Temperature = Utility.GetFloatValue(fields[SAL_TEMP_INDEX]);
                    data.TemperatureUnit = Utility.GetStringValue(fields[SAL_TEMP_UNIT_INDEX]);
                    data.TemperatureString = Utility.GetStringValue(fields[SAL_TEMP_INDEX]);
                    data.Status = Utility.GetStringValue(fields[SAL_STATUS_INDEX]);
                }

                return data;
            }

            return null;
        }

        /// <summary>
        /// Older-layout resistivity parser. It needs exactly 11 fields with mode "RES" and uses
        /// "0.000" as its low-end sentinel text.
        /// </summary>
        private DeviceResponse GetResistivityMeasurementData(string[] fields)
        {
            if ((fields != null) && (fields.Length == RES_FIELDS_COUNT) && fields[MODE_INDEX].Equals("RES", StringComparison.InvariantCultureIgnoreCase))
            {
                ResistivityMeasurementData data = new ResistivityMeasurementData();
                data.DateTime = Utility.GetStringValue(fields[DATE_INDEX]) != "" ? Utility.GetStringValue(fields[DATE_INDEX] + " , " + fields[TIME_INDEX]) : "----";
                data.SampleId = Utility.GetStringValue(fields[SAMPLE_ID_INDEX]);
                data.ValueString = Utility.GetStringValue(fields[VALUE_INDEX]);
                if (fields[VALUE_INDEX] == "OR")
                {
                    data.Value = 99999;
                }
                else if (fields[VALUE_INDEX] == "0.000")
                {
                    data.Value = -99999;
                }
                else
                {
                    data.Value = Utility.GetFloatValue(fields[VALUE_INDEX]);
                }
                data.ValueUnit = Utility.GetStringValue(fields[VALUE_UNIT_INDEX]);
                data.Temperature = Utility.GetFloatValue(fields[RES_TEMP_INDEX]);
                data.TemperatureUnit = Utility.GetStringValue(fields[RES_TEMP_UNIT_INDEX]);
                data.TemperatureString = Utility.GetStringValue(fields[RES_TEMP_INDEX]);
                data.Status = Utility.GetStringValue(fields[RES_STATUS_INDEX]);

                return data;
            }

            return null;
        }

        /// <summary>
        /// Older-layout dissolved-oxygen concentration parser. It needs exactly 12 fields with mode
        /// "DO_MGL". Date and time are always joined, with no "----" fallback for an empty date.
        /// </summary>
        private DeviceResponse GetDOMglMeasurementData(string[] fields)
        {
            if ((fields != null) && (fields.Length == DOMGL_FIELDS_COUNT) && fields[MODE_INDEX].Equals("DO_MGL", StringComparison.InvariantCultureIgnoreCase))
            {
                DOMglMeasurementData data = new DOMglMeasurementData();
                data.DateTime = Utility.GetStringValue(fields[DATE_INDEX] + " , " + fields[TIME_INDEX]);
                data.SampleId = Utility.GetStringValue(fields[SAMPLE_ID_INDEX]);
                data.ValueString = Utility.GetStringValue(fields[VALUE_INDEX]);
                if (fields[VALUE_INDEX] == "OR")
                {
                    data.Value = 99999;
                }
                else if (fields[VALUE_INDEX] == "0.00")
                {
                    data.Value = -99999;
                }
                else
                {
                    data.Value = Utility.GetFloatValue(fields[VALUE_INDEX]);
                }
                data.ValueUnit = Utility.GetStringValue(fields[VALUE_UNIT_INDEX]);

                // A reply whose unit is "%Sat" belongs to the percent-saturation mode, so it is
                // rejected with null. The return comes before the temperature and status are read,
                // so the partly filled object is discarded.
                if (data.ValueUnit == "%Sat")
                {
                    return null;
                }

                data.Temperature = Utility.GetFloatValue(fields[DOMGL_TEMP_INDEX]);
                data.TemperatureUnit = Utility.GetStringValue(fields[DOMGL_TEMP_UNIT_INDEX]);
                data.TemperatureString = Utility.GetStringValue(fields[DOMGL_TEMP_INDEX]);
                data.Status = Utility.GetStringValue(fields[DOMGL_STATUS_INDEX]);

                return data;
            }

            return null;
        }

        /// <summary>
        /// Older-layout dissolved-oxygen percent parser. It mirrors the concentration parser,
        /// requiring exactly 12 fields with mode "DO_PERC" and the same "OR" and "0.00" sentinels.
        /// </summary>
        private DeviceResponse GetDOPercentMeasurementData(string[] fields)
        {
            if ((fields != null) && (fields.Length == DOPER_FIELDS_COUNT) && fields[MODE_INDEX].Equals("DO_PERC", StringComparison.InvariantCultureIgnoreCase))
            {
                DOPercentMeasurementData data = new DOPercentMeasurementData();
                data.DateTime = Utility.GetStringValue(fields[DATE_INDEX] + " , " + fields[TIME_INDEX]);
                data.SampleId = Utility.GetStringValue(fields[SAMPLE_ID_INDEX]);
                data.ValueString = Utility.GetStringValue(fields[VALUE_INDEX]);
                if (fields[VALUE_INDEX] == "OR")
                {
                    data.Value = 99999;
                }
                else if (fields[VALUE_INDEX] == "0.00")
                {
                    data.Value = -99999;
                }
                else
                {
                    data.Value = Utility.GetFloatValue(fields[VALUE_INDEX]);
                }
                data.ValueUnit = Utility.GetStringValue(fields[VALUE_UNIT_INDEX]);

                // The mirror of the concentration check: a "mg/L" unit means the reply is a
                // concentration reading, so null is returned before the remaining fields are read.
                if (data.ValueUnit == "mg/L")
                {
                    return null;
                }

                data.Temperature = Utility.GetFloatValue(fields[DOPER_TEMP_INDEX]);
                data.TemperatureUnit = Utility.GetStringValue(fields[DOPER_TEMP_UNIT_INDEX]);
                data.TemperatureString = Utility.GetStringValue(fields[DOPER_TEMP_INDEX]);
                data.Status = Utility.GetStringValue(fields[DOPER_STATUS_INDEX]);

                return data;
            }

            return null;
        }

        //for 2000 use

        private void GetMeasurementDataCommon(MeasurementData data, string[] fields)
        {
            // Fills the fields shared by most 2000-series parsers. SampleId and ValueString are
            // copied as raw array elements, while the unit and the date and time pass through
            // Utility.GetStringValue. On 1500-series meters the date is always "----". Otherwise
            // date and time are joined with a single space, not the " , " used by the older
            // parsers.
            data.SampleId = fields[SAMPLE_ID_INDEX];

            if (MeterModels.Is1500Series(GlobalData.MeterInfo.MeterModel))
            {
                data.DateTime = "----";
            }
            else
            {
                data.DateTime = Utility.GetStringValue(fields[DATE_INDEX]) + " " + Utility.GetStringValue(fields[TIME_INDEX]);
            }

            data.ValueString = fields[VALUE_INDEX];
            data.ValueUnit = Utility.GetStringValue(fields[VALUE_UNIT_INDEX]);  
        }

        /// <summary>
        /// Resistivity variant of the shared filler. It never uses the 1500-series "----" date.
        /// When the reading is "----" it leaves the unit empty without reading field 7, because in
        /// that reply field 7 holds the temperature.
        /// </summary>
        private void GetMeasurementDataCommon_RES_2000(MeasurementData data, string[] fields)
        {
            data.SampleId = fields[SAMPLE_ID_INDEX];
            data.DateTime = Utility.GetStringValue(fields[DATE_INDEX]) + " " + Utility.GetStringValue(fields[TIME_INDEX]);
            data.ValueString = fields[VALUE_INDEX];

            if (data.ValueString == "----")
            {
                data.ValueUnit = "";
            }
            else
            {
                data.ValueUnit = Utility.GetStringValue(fields[VALUE_UNIT_INDEX]);
            }
        }

        /// <summary>
        /// 2000-series pH parser. It accepts only the exact, case-sensitive mode text "PH". Unlike
        /// the older parsers, it keeps the temperature as text and does not assign the numeric
        /// Value or Temperature. The same holds for every 2000-series parser below.
        /// </summary>
        private DeviceResponse GetPhMeasurementDataFor2000(string[] fields)
        {
            if (fields != null && fields[MODE_INDEX] == "PH")
            {
                PhMeasurementData data = new PhMeasurementData();

                GetMeasurementDataCommon(data, fields);

                data.TemperatureString = Utility.GetStringValue(fields[PH_TEMP_INDEX]);
                data.TemperatureUnit = Utility.GetStringValue(fields[PH_TEMP_UNIT_INDEX]);
                data.Status = Utility.GetStringValue(fields[PH_STATUS_INDEX]);
                data.MvValue = Utility.GetStringValue(fields[PH_MV_INDEX]);
                data.MvUnit = Utility.GetStringValue(fields[PH_MV_UNIT_INDEX]);
                data.StableStatus = Utility.GetStringValue(fields[PH_STABLESTATUS_INDEX]);

                return data;
            }

            return null;
        }

        /// <summary>
        /// 2000-series mV parser. A mode other than exactly "MV" returns null, which makes
        /// ParseResponse try the RMV parser next. The stability flag is read from position 11.
        /// </summary>
        private DeviceResponse GetMvMeasurementDataFor2000(string[] fields)
        {
            if (fields != null && fields[MODE_INDEX] == "MV")
            {
                MvMeasurementData data = new MvMeasurementData();

                GetMeasurementDataCommon(data, fields);

                data.TemperatureString = Utility.GetStringValue(fields[MV_TEMP_INDEX]);
                data.TemperatureUnit = Utility.GetStringValue(fields[MV_TEMP_UNIT_INDEX]);
                data.Status = Utility.GetStringValue(fields[MV_STATUS_INDEX]);
                data.StableStatus = Utility.GetStringValue(fields[MV_STABLESTATUS_INDEX]);

                return data;
            }

            return null;
        }

        /// <summary>
        /// 2000-series relative-mV parser. Its temperature, status and stability flag sit at 10 to
        /// 13 because positions 8 and 9 carry the mV value, which this parser does not copy.
        /// </summary>
        private DeviceResponse GetRMvMeasurementDataFor2000(string[] fields)
        {
            if (fields != null && fields[MODE_INDEX] == "RMV")
            {
                MvMeasurementData data = new MvMeasurementData();

                GetMeasurementDataCommon(data, fields);

                data.TemperatureString = Utility.GetStringValue(fields[RMV_TEMP_INDEX]);
                data.TemperatureUnit = Utility.GetStringValue(fields[RMV_TEMP_UNIT_INDEX]);
                data.Status = Utility.GetStringValue(fields[RMV_STATUS_INDEX]);
                data.StableStatus = Utility.GetStringValue(fields[RMV_STABLESTATUS_INDEX]);

                return data;
            }

            return null;
        }

        /// <summary>
        /// Ion parser used for every meter model. It needs the exact mode "ION" and reads the mV
        /// pair from 11 and 12 and the stability flag from 13.
        /// </summary>
        private DeviceResponse GetIonMeasurementDataFor2000(string[] fields)
        {
            if (fields != null && fields[MODE_INDEX] == "ION")
            {
                IonMeasurementData data = new IonMeasurementData();

                GetMeasurementDataCommon(data, fields);

                data.TemperatureString = Utility.GetStringValue(fields[ION_TEMP_INDEX]);
                data.TemperatureUnit = Utility.GetStringValue(fields[ION_TEMP_UNIT_INDEX]);
                data.Status = Utility.GetStringValue(fields[ION_STATUS_INDEX]);
                data.MvValue = Utility.GetStringValue(fields[ION_MV_INDEX]);
                data.MvUnit = Utility.GetStringValue(fields[ION_MV_UNIT_INDEX]);
                data.StableStatus = Utility.GetStringValue(fields[ION_STABLESTATUS_INDEX]);

                return data;
            }

            return null;
        }

        /// <summary>
        /// 2000-series conductivity parser. It uses the EC_* layout, in which position 10 (the
        /// ATC/MTC field) is stored as Status and positions 11 to 14 hold the cell and the
        /// temperature-compensation values.
        /// </summary>
        private DeviceResponse GetCondMeasurementDataFor2000(string[] fields)
        {
            if (fields != null && fields[MODE_INDEX] == "COND")
            {
                CondMeasurementData data = new CondMeasurementData();

                GetMeasurementDataCommon(data, fields);

                data.TemperatureString = Utility.GetStringValue(fields[EC_TEMP_INDEX]);
                data.TemperatureUnit = Utility.GetStringValue(fields[EC_TEMP_UNIT_INDEX]);
                data.Status = Utility.GetStringValue(fields[EC_ATCMTC_INDEX]);
                data.cell = Utility.GetStringValue(fields[EC_CELL_INDEX]);
                data.t_Cff = Utility.GetStringValue(fields[EC_T_CFF_INDEX]);
                data.t_Ref = Utility.GetStringValue(fields[EC_T_REF_INDEX]);
                data.t_Ref_Unit = Utility.GetStringValue(fields[EC_T_REF_UNIT_INDEX]);
                // Conductivity and salinity replies carry their stability flag at 16, one position
                // later than TDS and resistivity. Changing either constant affects every parser
                // that shares it.
                data.StableStatus = Utility.GetStringValue(fields[EC_STABLESTATUS_INDEX_FOR_COND_SAL]);

                return data;
            }

            return null;
        }

        /// <summary>
        /// 2000-series salinity parser. It reads the same EC_* positions as conductivity, including
        /// the stability flag at 16.
        /// </summary>
        private DeviceResponse GetSalinityMeasurementDataFor2000(string[] fields)
        {
            if (fields != null && fields[MODE_INDEX] == "SALT")
            {
                SalinityMeasurementData data = new SalinityMeasurementData();

                GetMeasurementDataCommon(data, fields);

                data.TemperatureString = Utility.GetStringValue(fields[EC_TEMP_INDEX]);
                data.TemperatureUnit = Utility.GetStringValue(fields[EC_TEMP_UNIT_INDEX]);
                data.Status = Utility.GetStringValue(fields[EC_ATCMTC_INDEX]);
                data.cell = Utility.GetStringValue(fields[EC_CELL_INDEX]);
                data.t_Cff = Utility.GetStringValue(fields[EC_T_CFF_INDEX]);
                data.t_Ref = Utility.GetStringValue(fields[EC_T_REF_INDEX]);
                data.t_Ref_Unit = Utility.GetStringValue(fields[EC_T_REF_UNIT_INDEX]);
                data.StableStatus = Utility.GetStringValue(fields[EC_STABLESTATUS_INDEX_FOR_COND_SAL]);

                return data;
            }

            return null;
        }

        /// <summary>
        /// 2000-series resistivity parser. It uses GetMeasurementDataCommon_RES_2000 and then picks
        /// positions according to whether the reading is "----".
        /// </summary>
        private DeviceResponse GetResistivityMeasurementDataFor2000(string[] fields)
        {
            if (fields != null && fields[MODE_INDEX] == "RES")
            {
                ResistivityMeasurementData data = new ResistivityMeasurementData();

                GetMeasurementDataCommon_RES_2000(data, fields);

                // A "----" reading comes without a unit field, so every later field sits one place
                // earlier. The temperature is read from 7 instead of 8, and the stability flag
                // from 14 instead of 15. The check relies on ValueString, which the common filler
                // has already set from the reading field.
                if (data.ValueString == "----")
                {
                    data.TemperatureString = Utility.GetStringValue(fields[EC_TEMP_INDEX - 1]);
                    data.TemperatureUnit = Utility.GetStringValue(fields[EC_TEMP_UNIT_INDEX - 1]);
                    data.Status = Utility.GetStringValue(fields[EC_ATCMTC_INDEX - 1]);
                    data.cell = Utility.GetStringValue(fields[EC_CELL_INDEX - 1]);
                    data.t_Cff = Utility.GetStringValue(fields[EC_T_CFF_INDEX - 1]);
                    data.t_Ref = Utility.GetStringValue(fields[EC_T_REF_INDEX - 1]);
                    data.t_Ref_Unit = Utility.GetStringValue(fields[EC_T_REF_UNIT_INDEX - 1]);
                    data.StableStatus = Utility.GetStringValue(fields[EC_STABLESTATUS_INDEX_FOR_TDS_RES - 1]);
                }
                else
                {
                    data.TemperatureString = Utility.GetStringValue(fields[EC_TEMP_INDEX]);
                    data.TemperatureUnit = Utility.GetStringValue(fields[EC_TEMP_UNIT_INDEX]);
                    data.Status = Utility.GetStringValue(fields[EC_ATCMTC_INDEX]);
                    data.cell = Utility.GetStringValue(fields[EC_CELL_INDEX]);
                    data.t_Cff = Utility.GetStringValue(fields[EC_T_CFF_INDEX]);
                    data.t_Ref = Utility.GetStringValue(fields[EC_T_REF_INDEX]);
                    data.t_Ref_Unit = Utility.GetStringValue(fields[EC_T_REF_UNIT_INDEX]);
                    data.StableStatus = Utility.GetStringValue(fields[EC_STABLESTATUS_INDEX_FOR_TDS_RES]);
                }

                return data;
            }

            return null;
        }

        /// <summary>
        /// 2000-series TDS parser. It matches the conductivity layout except that the stability
        /// flag is read from 15.
        /// </summary>
        private DeviceResponse GetTDSMeasurementDataFor2000(string[] fields)
        {
            if (fields != null && fields[MODE_INDEX] == "TDS")
            {
                TDSMeasurementData data = new TDSMeasurementData();

                GetMeasurementDataCommon(data, fields);

                data.TemperatureString = Utility.GetStringValue(fields[EC_TEMP_INDEX]);
                data.TemperatureUnit = Utility.GetStringValue(fields[EC_TEMP_UNIT_INDEX]);
                data.Status = Utility.GetStringValue(fields[EC_ATCMTC_INDEX]);
                data.cell = Utility.GetStringValue(fields[EC_CELL_INDEX]);
                data.t_Cff = Utility.GetStringValue(fields[EC_T_CFF_INDEX]);
                data.t_Ref = Utility.GetStringValue(fields[EC_T_REF_INDEX]);
                data.t_Ref_Unit = Utility.GetStringValue(fields[EC_T_REF_UNIT_INDEX]);
                data.StableStatus = Utility.GetStringValue(fields[EC_STABLESTATUS_INDEX_FOR_TDS_RES]);

                return data;
            }

            return null;
        }

        /// <summary>
        /// 2000-series DO concentration parser. It needs the exact mode "DO_MGL" and reads only
        /// temperature and status. Unlike the older parser, it does not reject a reply by its unit.
        /// </summary>
        private DeviceResponse GetDOMglMeasurementDataFor2000(string[] fields)
        {
            if (fields != null && fields[MODE_INDEX] == "DO_MGL")
            {
                DOMglMeasurementData data = new DOMglMeasurementData();

                GetMeasurementDataCommon(data, fields);

                data.TemperatureString = Utility.GetStringValue(fields[DOMGL_TEMP_INDEX]);
                data.TemperatureUnit = Utility.GetStringValue(fields[DOMGL_TEMP_UNIT_INDEX]);
                data.Status = Utility.GetStringValue(fields[DOMGL_STATUS_INDEX]);

                return data;
            }

            return null;
        }

        /// <summary>
        /// 2000-series DO percent parser. It needs the exact mode "DO_PERC", fills the same fields
        /// as the concentration parser, and also skips the unit check.
        /// </summary>
        private DeviceResponse GetDOPercentMeasurementDataFor2000(string[] fields)
        {
            if (fields != null && fields[MODE_INDEX] == "DO_PERC")
            {
                DOPercentMeasurementData data = new DOPercentMeasurementData();

                GetMeasurementDataCommon(data, fields);

                data.TemperatureString = Utility.GetStringValue(fields[DOPER_TEMP_INDEX]);
                data.TemperatureUnit = Utility.GetStringValue(fields[DOPER_TEMP_UNIT_INDEX]);
                data.Status = Utility.GetStringValue(fields[DOPER_STATUS_INDEX]);

                return data;
            }

            return null;
        }
    }
}
