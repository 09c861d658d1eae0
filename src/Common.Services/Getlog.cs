/*
 * Turns one meter log record, already split on commas into a string array, into a typed
 * measurement object for one mode: pH, mV, relative mV, ion, conductivity, TDS, salinity,
 * resistivity, DO mg/L or DO percent. The first group of parsers checks the array length, and all
 * but the ion parser also check the mode token at index 5 (case-insensitive). They return null on
 * a mismatch. In these parsers "OR" readings become 99999 and "UR" or mode-specific zero strings
 * become -99999, while the raw text stays in ValueString. The "For2000" parsers skip all checks
 * and share GetMeasurementDataCommon, which reads GlobalData.MeterInfo, so meter info must be set
 * before they run. Numbers go through Utility.GetFloatValue and GetIntValue, which yield 0 on text
 * that does not parse.
 */
using Common.Services.Data;
using System;

namespace Common.Services
{
    /// <summary>
    /// Class deal with parsing the ph measurement data
    /// </summary>
    public static class Getlog
    {
        /// <summary>
        /// POS,PT,SAMP,DATE,TIME,MODE,VAL,RANGE,TEMP,SLP,ATC/MTC,SLP0,SPCN,SALT,TDSK,TDS,SG,ELE,MV,CMODE,TREL,ISEID,ISE1T,ISE1N,ISE1SN,ISE1SLP,ISE1STAT,ISE1nV,ISE2T,ISE2N,ISE2SN,ISE2SLP,ISE2STAT,ISE2MV
        /// Example :
        /// P, Manual, A25, 23/11/2017, 15:34:29, PH, 8.00 nc, 3.00pH, 23.5C, 97.18%, ATC,0.00pH,,,,,,,179.9mV,pH,ATC
        /// </summary>
        private const int PH_FIELDS_COUNT = 15;

        /// <summary>
        /// Parsing virsion : 2.0
        /// POS,PT,SAMP,DATE,TIME,MODE,VAL,TYPE,TEMP,SLP,...,.....,MV_VAL,MV_TYPE
        /// </summary>
        private const int MV_FIELDS_COUNT = 12;

        /// <summary>
        /// POS,PT,SAMP,DATE,TIME,MODE,VAL,TYPE,TEMP,SLP,...,...,....,MV_VAL,MV_TYPE
        /// </summary>
        private const int RMV_FIELDS_COUNT = 14;
        /// <summary>
        /// POS,PT,SAMP,SELE,TEMP
        /// </summary>
        private const int ION_FIELDS_COUNT = 7;
        /// <summary>
        /// POS,PT,SAMP,DATE,TIME,MODE,VAL,TYPE,RANGE,TEMP,CMODE,CELL,nvm
        /// </summary>
        private const int CON_FIELDS_COUNT = 13;

        /// <summary>
        /// POS,PT,SAMP,DATE,TIME,MODE,VAL,TYPE,RANGE,TEMP,CMODE,nvm
        /// </summary>
        private const int TDS_FIELDS_COUNT = 12;
        /// <summary>
        /// POS,PT,SAMP,DATE,TIME,MODE,VAL,TYPE,RANGE,TEMP,CMODE,TDS_TYPE,nvm
        /// </summary>
        private const int SAL_FIELDS_COUNT = 13;
        /// <summary>
        /// POS,PT,SAMP,DATE,TIME,MODE,VAL,TYPE,RANGE,TEMP,CMODE,nvm
        /// </summary>
        private const int RES_FIELDS_COUNT = 12;
        /// <summary>
        /// POS,PT,SAMP,DATE,TIME,MODE,VAL,TYPE,TEMP,CMODE,SAL,PRES,nvm
        /// </summary>
        private const int DOMGL_FIELDS_COUNT = 13;
        /// <summary>
        /// POS,PT,SAMP,DATE,TIME,MODE,VAL,TYPE,TEMP,CMODE,CELL,nvm
        /// </summary>
        private const int DOPER_FIELDS_COUNT = 13;

        /// <summary>
        /// Field positions shared by most layouts: sample ID at 1, date at 3, time at 4, mode token
        /// at 5 and value at 6. DATE_TIME_INDEX and DATE_INDEX are both 3 because the date field
        /// alone is the start of the combined date-time text.
        /// </summary>
        private const int DATA_POSITION_INDEX = 0;
        private const int SAMPLE_ID_INDEX = 1;
        private const int DATE_TIME_INDEX = 3;
        private const int DATE_INDEX = 3;
        private const int TIME_INDEX = 4;
        private const int MODE_INDEX = 5;
        private const int INFOR_INDEX = 5;
        /// <summary>
        /// Value and unit sit at 6 and 7, and temperature and its unit at 8 and 9. These are the
        /// defaults used by the pH, MV, conductivity, TDS, resistivity, DO and most 2000-series
        /// parsers.
        /// </summary>
        private const int VALUE_INDEX = 6;
        private const int VALUE_UNIT_INDEX = 7;
        private const int TEMP_INDEX = 8;
        private const int TEMP_UNIT_INDEX = 9;
        /// <summary>
        /// Index 10 holds the ATC/MTC status in the pH layout, and index 11 and 12 hold the mV
        /// value and unit. The PHOR record reads each of these one position lower.
        /// </summary>
        private const int ATCMTC_INDEX = 10;
        private const int PH_MV_INDEX = 11;
        private const int PH_MV_UNIT_INDEX = 12;

        /// <summary>
        /// The pH-specific indexes repeat the default temperature and status positions.
        /// GetPhMeasurementDataFor2000 reads its status through PH_STATUS_INDEX.
        /// </summary>
        private const int PH_TEMP_INDEX = 8;
        private const int PH_TEMP_UNIT_INDEX = 9;
        private const int PH_STATUS_INDEX = 10;

        private const int MV_VALUE_INDEX = 5;
        private const int MV_VALUE_UNIT_INDEX = 6;
        /// <summary>
        /// MV_STATUS_INDEX (10) supplies the status for both MV parsers. The MV temperature is read
        /// through the default TEMP_INDEX and TEMP_UNIT_INDEX, which hold the same values.
        /// </summary>
        private const int MV_TEMP_INDEX = 8;
        private const int MV_TEMP_UNIT_INDEX = 9;
        private const int MV_STATUS_INDEX = 10;

        private const int RMV_VALUE_INDEX = 6;
        private const int RMV_VALUE_UNIT_INDEX = 7;
        /// <summary>
        /// In the relative-mV layout, temperature, its unit and status start two positions later
        /// than in the MV layout, at 10, 11 and 12. Both RMV parsers read them from here.
        /// </summary>
        private const int RMV_TEMP_INDEX = 10;
        private const int RMV_TEMP_UNIT_INDEX = 11;
        private const int RMV_STATUS_INDEX = 12;

        /// <summary>
        /// The ion layout puts value and unit at 4 and 5 and mV at 6. Index 7 holds a combined
        /// temperature string that ParseTemperature splits.
        /// </summary>
        private const int ION_VALUE_INDEX = 4;
        private const int ION_VALUE_UNIT_INDEX = 5;
        private const int ION_MV_INDEX = 6;
        private const int ION_TEMP_INDEX = 7;

        private const int CON_VALUE_INDEX = 4;
        private const int CON_VALUE_UNIT_INDEX = 5;
        private const int CON_RANGE_INDEX = 6;
        private const int CON_TEMP_INDEX = 8;
        /// <summary>
        /// COND_STATUS_INDEX (10) also supplies the status for the 2000-series ion, TDS and
        /// salinity parsers.
        /// </summary>
        private const int COND_STATUS_INDEX = 10;

        private const int TDS_VALUE_INDEX = 4;
        private const int TDS_VALUE_UNIT_INDEX = 5;
        private const int TDS_RANGE_INDEX = 6;
        private const int TDS_TEMP_INDEX = 8;
        private const int TDS_STATUS_INDEX = 10;

        private const int SAL_VALUE_INDEX = 4;
        private const int SAL_VALUE_UNIT_INDEX = 5;
        private const int SAL_RANGE_INDEX = 6;
        private const int SAL_TEMP_INDEX = 8;
        /// <summary>
        /// The salinity parser shifts the unit, temperature and status indexes by one for longer
        /// records, but not the value index.
        /// </summary>
        private const int SAL_STATUS_INDEX = 10;

        private const int RES_VALUE_INDEX = 4;
        private const int RES_VALUE_UNIT_INDEX = 5;
        private const int RES_RANGE_INDEX = 6;
        private const int RES_TEMP_INDEX = 8;
        private const int RES_STATUS_INDEX = 10;

        private const int DOMGL_VALUE_INDEX = 6;
        private const int DOMGL_VALUE_UNIT_INDEX = 7;
        private const int DOMGL_TEMP_INDEX = 8;
        /// <summary>
        /// DOMGL_STATUS_INDEX (10) is also the status index for both DO percent parsers. The
        /// salinity and pressure indexes are read only by GetDOMglMeasurementDataFor2000.
        /// </summary>
        private const int DOMGL_STATUS_INDEX = 10;
        private const int DOMGL_SALINITY_INDEX = 11;
        private const int DOMGL_SALINITY_UNIT_INDEX = 12;
        private const int DOMGL_PRESSURE_INDEX = 13;
        private const int DOMGL_PRESSURE_UNIT_INDEX = 14;

        private const int DOPER_VALUE_INDEX = 6;
        private const int DORES_VALUE_UNIT_INDEX = 7;
        private const int DOPER_SAL_INDEX = 6;

        /// <summary>
        /// Parse the value unit
        /// </summary>
        /// <param name="value"></param>
        /// <param name="data"></param>
        public static void ParseValueUnit(string value, MeasurementData data)
        {
            string[] valueUnits = value.Split(' ');

            data.Value = Utility.GetFloatValue(valueUnits[0]);
            data.ValueUnit = Utility.GetStringValue(valueUnits[1]);
        }

        /// <summary>
        /// Parse temperature value
        /// </summary>
        /// <param name="value"></param>
        /// <param name="data"></param>
        public static void ParseTemperature(string value, MeasurementData data)
        {
            // Expects "<number><unit letter> (<status>)". For example, "23.5C (ATC)" splits into
            // "23.5C" and "(ATC)", which gives Temperature 23.5, unit "C" and status "ATC".
            string[] temperatures = value.Split(' ');

            // The last character of the first token is taken as the unit and the rest is parsed as
            // the number. An empty first token makes Substring(0, -1) throw.
            data.Temperature = Utility.GetFloatValue(temperatures[0].Substring(0, temperatures[0].Length - 1));
            data.TemperatureUnit = temperatures[0].Substring(temperatures[0].Length - 1);

            // The brackets are stripped so only the status word is stored. A doubled space leaves
            // an empty second token, which produces an empty status.
            string status = temperatures[1].Replace("(", "").Replace(")", "");
            data.Status = Utility.GetStringValue(status);
        }

        /// <summary>
        /// Parse messages as Ph measurement data
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static DeviceResponse GetPhMeasurementData(string[] fields)
        {
            // The guard only requires 14 fields. The two layouts below then read different
            // positions, depending on whether the mode is PHOR or PH.
            if (fields != null && fields.Length >= 14)
            {
                if (fields[MODE_INDEX].Equals("PHOR", StringComparison.InvariantCultureIgnoreCase) || fields[MODE_INDEX].Equals("PH", StringComparison.InvariantCultureIgnoreCase))
                {
                    PhMeasurementData data = new PhMeasurementData();

                    data.SampleId = Utility.GetStringValue(fields[SAMPLE_ID_INDEX]);                    
                    // A blank date gives "----". Otherwise the trimmed date and the time are
                    // joined with " , ".
                    data.DateTime = Utility.GetStringValue(fields[DATE_TIME_INDEX]) != "" ? Utility.GetStringValue((fields[DATE_TIME_INDEX]) + " , " + fields[TIME_INDEX]) : "----";

                    //Fiexd Defect ID# 402
                    if(fields[MODE_INDEX] == "PHOR")
                    {
                        // An over-range pH record has no numeric value field, so every later field
                        // sits one position to the left. The position is read at 13, and the unit
                        // is read at 6.
                        data.DataPosition = Utility.GetIntValue(fields[14 - 1]);
                        // 99999 is the over-range sentinel. ValueString is fixed to "OR", so the
                        // display text does not come from the record.
                        data.Value = 99999f;
                        data.ValueUnit = Utility.GetStringValue(fields[VALUE_INDEX]);
                        data.ValueString = "OR";

                        // The mV value and unit are read at 10 and 11, one below PH_MV_INDEX and
                        // PH_MV_UNIT_INDEX, matching the shift.
                        data.MvValue = Utility.GetStringValue(fields[PH_MV_INDEX - 1]);
                        data.MvUnit = Utility.GetStringValue(fields[PH_MV_UNIT_INDEX - 1]);
                        // In the shifted layout the temperature sits at 7 (VALUE_UNIT_INDEX), its
                        // unit at 8 and the ATC/MTC status at 9.
                        data.Temperature = Utility.GetFloatValue(fields[VALUE_UNIT_INDEX]);
                        data.TemperatureUnit = Utility.GetStringValue(fields[TEMP_INDEX]);
                        data.TemperatureString = Utility.GetStringValue(fields[VALUE_UNIT_INDEX]);
                        data.Status = Utility.GetStringValue(fields[ATCMTC_INDEX - 1]);
                    }
                    else
                    {
                        // Only the exact, case-sensitive text "UR" maps to the under-range
                        // sentinel -99999. Any other non-numeric text becomes 0 through
                        // GetFloatValue.
                        if (fields[VALUE_INDEX] == "UR")
                        {
                            data.Value = -99999f;
                        }
                        else
                        {
                            data.Value = Utility.GetFloatValue(fields[VALUE_INDEX]);
                        }

                        // The position is read at index 14, so a non-PHOR record carries one more
                        // field than the PHOR layout, whose position is at 13.
                        data.DataPosition = Utility.GetIntValue(fields[PH_FIELDS_COUNT - 1]);
                        data.ValueString = Utility.GetStringValue(fields[VALUE_INDEX]);
                        data.ValueUnit = Utility.GetStringValue(fields[VALUE_UNIT_INDEX]);

                        // The mV reading is kept as text, not parsed.
                        data.MvValue = Utility.GetStringValue(fields[PH_MV_INDEX]);
                        data.MvUnit = Utility.GetStringValue(fields[PH_MV_UNIT_INDEX]);
                        data.Temperature = Utility.GetFloatValue(fields[TEMP_INDEX]);
                        data.TemperatureUnit = Utility.GetStringValue(fields[TEMP_UNIT_INDEX]);
                        // TemperatureString keeps the raw field for display, while Temperature
                        // holds the parsed number (0 if it does not parse).
                        data.TemperatureString = Utility.GetStringValue(fields[TEMP_INDEX]);
                        data.Status = Utility.GetStringValue(fields[ATCMTC_INDEX]);
                    }
                    return data;
                }
            }
            // Reached when fields is null, has fewer than 14 entries, or has a mode other than PH
            // or PHOR.
            return null;
        }

        /// <summary>
        /// Parse messages as Mv measurement data
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static DeviceResponse GetMvMeasurementData(string[] fields)
        {
            // The && chain short-circuits, so the mode field at index 5 is only read once the
            // length is known to be exactly 12.
            if (fields != null && fields.Length == MV_FIELDS_COUNT && fields[MODE_INDEX].Equals("MV", StringComparison.InvariantCultureIgnoreCase))
            {
                MvMeasurementData data = new MvMeasurementData();

                // The data position is the last of the 12 fields.
                data.DataPosition = Utility.GetIntValue(fields[11]);
                data.DateTime = Utility.GetStringValue(fields[DATE_TIME_INDEX]) != "" ? Utility.GetStringValue((fields[DATE_TIME_INDEX]) + " , " + fields[TIME_INDEX]) : "----";
                data.SampleId = Utility.GetStringValue(fields[SAMPLE_ID_INDEX]);
                data.ValueString = Utility.GetStringValue(fields[VALUE_INDEX]);

                // Marker checks are exact and case-sensitive. For example, "OR" gives 99999, "UR"
                // gives -99999, and "12.3" gives 12.3.
                if (fields[VALUE_INDEX] == "OR")
                {
                    data.Value = 99999f;
                }
                else if (fields[VALUE_INDEX] == "UR")
                {
                    data.Value = -99999f;
                }
                else
                {
                    data.Value = Utility.GetFloatValue(fields[VALUE_INDEX]);
                }


                data.ValueUnit = Utility.GetStringValue(fields[VALUE_UNIT_INDEX]);
                data.Temperature = Utility.GetFloatValue(fields[TEMP_INDEX]);
                data.TemperatureUnit = Utility.GetStringValue(fields[TEMP_UNIT_INDEX]);
                data.TemperatureString = Utility.GetStringValue(fields[TEMP_INDEX]);
                // The status is read at index 10.
                data.Status = Utility.GetStringValue(fields[MV_STATUS_INDEX]);

                return data;
            }
            return null;
        }

        /// <summary>
        /// Parse messages as Mv measurement data
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static DeviceResponse GetRMvMeasurementData(string[] fields)
        {
            // Requires exactly 14 fields and mode "RMV". The result uses the same
            // MvMeasurementData type as plain MV, so callers can only tell the two apart by the
            // record's mode text.
            if (fields != null && fields.Length == RMV_FIELDS_COUNT && fields[MODE_INDEX].Equals("RMV", StringComparison.InvariantCultureIgnoreCase))
            {
                MvMeasurementData data = new MvMeasurementData();

                // The data position is the last of the 14 fields.
                data.DataPosition = Utility.GetIntValue(fields[13]);
                data.DateTime = Utility.GetStringValue(fields[DATE_TIME_INDEX]) != "" ? Utility.GetStringValue((fields[DATE_TIME_INDEX]) + " , " + fields[TIME_INDEX]) : "----";
                data.SampleId = Utility.GetStringValue(fields[SAMPLE_ID_INDEX]);
                data.ValueString = Utility.GetStringValue(fields[VALUE_INDEX]);

                if (fields[VALUE_INDEX] == "OR")
                {
                    data.Value = 99999f;
                }
                else if (fields[VALUE_INDEX] == "UR")
                {
                    data.Value = -99999f;
                }
                else
                {
                    data.Value = Utility.GetFloatValue(fields[VALUE_INDEX]);
                }                              

                data.ValueUnit = Utility.GetStringValue(fields[VALUE_UNIT_INDEX]);
                // Temperature, its unit and status come from 10, 11 and 12, two fields later than
                // in the MV layout.
                data.Temperature = Utility.GetFloatValue(fields[RMV_TEMP_INDEX]);
                data.TemperatureUnit = Utility.GetStringValue(fields[RMV_TEMP_UNIT_INDEX]);
                data.TemperatureString = Utility.GetStringValue(fields[RMV_TEMP_INDEX]);
                data.Status = Utility.GetStringValue(fields[RMV_STATUS_INDEX]);

                return data;
            }
            return null;
        }

        /// <summary>
        /// Parse meassages as Ion Measurement data
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static DeviceResponse GetIonMeasurementData(string[] fields)
        {
            // Only the count of 7 fields is checked. There is no mode test, so any 7-field record
            // is treated as ion data.
            if (fields != null && fields.Length == ION_FIELDS_COUNT)
            {
                IonMeasurementData data = new IonMeasurementData();

                // Unlike the other layouts, the data position comes from the first field.
                data.DataPosition = Utility.GetIntValue(fields[DATA_POSITION_INDEX]);
                data.SampleId = Utility.GetStringValue(fields[SAMPLE_ID_INDEX]);
                // The date field alone is used, with no time appended and no "----" fallback for a
                // blank date.
                data.DateTime = Utility.GetStringValue(fields[DATE_TIME_INDEX]);
                data.Value = Utility.GetFloatValue(fields[ION_VALUE_INDEX]);
                data.ValueUnit = Utility.GetStringValue(fields[ION_VALUE_UNIT_INDEX]);
                data.MvValue = Utility.GetStringValue(fields[ION_MV_INDEX]);
                ParseTemperature(fields[ION_TEMP_INDEX], data);

                return data;
            }
            return null;
        }

        /// <summary>
        /// Parse messages as Conductivity Measurement data
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static DeviceResponse GetCondMeasurementData(string[] fields)
        {
            // Requires exactly 13 fields and mode "COND". The data position is the last field, at
            // index 12.
            if (fields != null && fields.Length == CON_FIELDS_COUNT && fields[MODE_INDEX].Equals("COND", StringComparison.InvariantCultureIgnoreCase))
            {
                CondMeasurementData data = new CondMeasurementData();

                data.DataPosition = Utility.GetIntValue(fields[12]);
                // A blank date gives "----"; otherwise date and time are joined with " , ".
                data.DateTime = Utility.GetStringValue(fields[DATE_TIME_INDEX]) != "" ? Utility.GetStringValue((fields[DATE_TIME_INDEX]) + " , " + fields[TIME_INDEX]) : "----";
                data.SampleId = Utility.GetStringValue(fields[SAMPLE_ID_INDEX]);
                data.ValueString = Utility.GetStringValue(fields[VALUE_INDEX]);

                // The exact text "0.00" maps to -99999, while "0.000" or "0" would parse to 0. The
                // under-range test depends on how many decimals the meter prints.
                if (fields[VALUE_INDEX] == "OR")
                {
                    data.Value = 99999f;
                }
                else if (fields[VALUE_INDEX] == "0.00")
                {
                    data.Value = -99999f;
                }
                else
                {
                    data.Value = Utility.GetFloatValue(fields[VALUE_INDEX]);
                }

                data.ValueUnit = Utility.GetStringValue(fields[VALUE_UNIT_INDEX]);
                data.Temperature = Utility.GetFloatValue(fields[TEMP_INDEX]);
                data.TemperatureUnit = Utility.GetStringValue(fields[TEMP_UNIT_INDEX]);
                data.TemperatureString = Utility.GetStringValue(fields[TEMP_INDEX]);
                // The status is read at index 10.
                data.Status = Utility.GetStringValue(fields[COND_STATUS_INDEX]);

                return data;
            }
            return null;
        }

        /// <summary>
        /// Parse messages as TDS Measurement data
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static DeviceResponse GetTDSMeasurementData(string[] fields)
        {
            // Requires exactly 12 fields and mode "TDS", with the position in the last field at
            // index 11.
            if (fields != null && fields.Length == TDS_FIELDS_COUNT && fields[MODE_INDEX].Equals("TDS", StringComparison.InvariantCultureIgnoreCase))
            {
                TDSMeasurementData data = new TDSMeasurementData();

                data.DataPosition = Utility.GetIntValue(fields[11]);
                data.DateTime = Utility.GetStringValue(fields[DATE_TIME_INDEX]) != "" ? Utility.GetStringValue((fields[DATE_TIME_INDEX]) + " , " + fields[TIME_INDEX]) : "----";
                data.SampleId = Utility.GetStringValue(fields[SAMPLE_ID_INDEX]);
                data.ValueString = Utility.GetStringValue(fields[VALUE_INDEX]);
                // For TDS the under-range text is "0.000", three decimals, unlike the two used for
                // conductivity.
                if (fields[VALUE_INDEX] == "OR")
                {
                    data.Value = 99999f;
                }
                else if (fields[VALUE_INDEX] == "0.000")
                {
                    data.Value = -99999f;
                }
                else
                {
                    data.Value = Utility.GetFloatValue(fields[VALUE_INDEX]);
                }

                data.ValueUnit = Utility.GetStringValue(fields[VALUE_UNIT_INDEX]);
                data.Temperature = Utility.GetFloatValue(fields[TEMP_INDEX]);
                data.TemperatureUnit = Utility.GetStringValue(fields[TEMP_UNIT_INDEX]);
                data.TemperatureString = Utility.GetStringValue(fields[TEMP_INDEX]);
                data.Status = Utility.GetStringValue(fields[TDS_STATUS_INDEX]);

                return data;
            }
            return null;
        }

        /// <summary>
        /// Parse message as Salinity Measurement data
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static DeviceResponse GetSalinityMeasurementData(string[] fields)
        {
            // Salinity accepts 13 or more fields. Each branch below sets DataPosition itself,
            // because the position and later fields move with the record length.
            if (fields != null && fields.Length >= SAL_FIELDS_COUNT && fields[MODE_INDEX].Equals("SALT", StringComparison.InvariantCultureIgnoreCase))
            {
                SalinityMeasurementData data = new SalinityMeasurementData();

                data.DateTime = Utility.GetStringValue(fields[DATE_TIME_INDEX]) != "" ? Utility.GetStringValue((fields[DATE_TIME_INDEX]) + " , " + fields[TIME_INDEX]) : "----";
                data.SampleId = Utility.GetStringValue(fields[SAMPLE_ID_INDEX]);
                data.ValueString = Utility.GetStringValue(fields[VALUE_INDEX]);

                // adjustIndex is 0 for exactly 13 fields and 1 for longer records. For example, a
                // 14-field OR record reads its position at 13, unit at 8, temperature at 9,
                // temperature unit at 10 and status at 11.
                if (fields[VALUE_INDEX] == "OR" && fields.Length >= SAL_FIELDS_COUNT)
                {
                    int adjustIndex = fields.Length == SAL_FIELDS_COUNT ? 0 : 1;
                    data.DataPosition = Utility.GetIntValue(fields[SAL_FIELDS_COUNT - 1 + adjustIndex]);
                    data.Value = 99999f;
                    data.ValueUnit = Utility.GetStringValue(fields[VALUE_UNIT_INDEX + adjustIndex]);
                    data.Temperature = Utility.GetFloatValue(fields[TEMP_INDEX + adjustIndex]);
                    data.TemperatureUnit = Utility.GetStringValue(fields[TEMP_UNIT_INDEX + adjustIndex]);
                    data.TemperatureString = Utility.GetStringValue(fields[TEMP_INDEX + adjustIndex]);
                    data.Status = Utility.GetStringValue(fields[SAL_STATUS_INDEX + adjustIndex]);
                }
                else if (fields[VALUE_INDEX] == "----" && fields.Length >= SAL_FIELDS_COUNT)
                {
                    int adjustIndex = fields.Length == SAL_FIELDS_COUNT ? 0 : 1;
                    data.DataPosition = Utility.GetIntValue(fields[SAL_FIELDS_COUNT - 1 + adjustIndex]);
                    data.Value = 99999f;
                    data.ValueUnit = Utility.GetStringValue(fields[VALUE_UNIT_INDEX + adjustIndex]);
                    data.Temperature = Utility.GetFloatValue(fields[TEMP_INDEX + adjustIndex]);
                    data.TemperatureUnit = Utility.GetStringValue(fields[TEMP_UNIT_INDEX + adjustIndex]);
                    data.TemperatureString = Utility.GetStringValue(fields[TEMP_INDEX + adjustIndex]);
                    data.Status = Utility.GetStringValue(fields[SAL_STATUS_INDEX + adjustIndex]);
                }
                else if (fields[VALUE_INDEX] == "0.000" && fields.Length == 14)
                {
                    data.DataPosition = Utility.GetIntValue(fields[14 - 1]);
                                        
                    data.Value = -99999f;
                    data.ValueUnit = Utility.GetStringValue(fields[VALUE_UNIT_INDEX + 1]);
                    data.Temperature = Utility.GetFloatValue(fields[TEMP_INDEX + 1]);
                    data.TemperatureUnit = Utility.GetStringValue(fields[TEMP_UNIT_INDEX + 1]);                 
                    data.TemperatureString = Utility.GetStringValue(fields[TEMP_INDEX + 1]);
                    data.Status = Utility.GetStringValue(fields[SAL_STATUS_INDEX + 1]);
                }
                else
                {
                    // Default 13-field layout: position at 12, value at 6, unit at 7, temperature
                    // at 8 and 9, status at 10. Longer records that reach this branch are read
                    // with the same unshifted indexes.
                    data.DataPosition = Utility.GetIntValue(fields[SAL_FIELDS_COUNT - 1]);

                    data.Value = Utility.GetFloatValue(fields[VALUE_INDEX]);
                    data.ValueUnit = Utility.GetStringValue(fields[VALUE_UNIT_INDEX]);
                    data.Temperature = Utility.GetFloatValue(fields[TEMP_INDEX]);
                    data.TemperatureUnit = Utility.GetStringValue(fields[TEMP_UNIT_INDEX]);                 
                    data.TemperatureString = Utility.GetStringValue(fields[TEMP_INDEX]);
                    data.Status = Utility.GetStringValue(fields[SAL_STATUS_INDEX]);
                }

                return data;
            }
            return null;
        }

        /// <summary>
        /// Parse messages as Resistivity Measurement data
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static DeviceResponse GetResistivityMeasurementData(string[] fields)
        {
            // Requires exactly 12 fields and mode "RES", with the position in the last field at
            // index 11.
            if (fields != null && fields.Length == RES_FIELDS_COUNT && fields[MODE_INDEX].Equals("RES", StringComparison.InvariantCultureIgnoreCase))
            {
                ResistivityMeasurementData data = new ResistivityMeasurementData();


                data.DataPosition = Utility.GetIntValue(fields[11]);
                data.DateTime = Utility.GetStringValue(fields[DATE_TIME_INDEX]) != "" ? Utility.GetStringValue((fields[DATE_TIME_INDEX]) + " , " + fields[TIME_INDEX]) : "----";
                data.SampleId = Utility.GetStringValue(fields[SAMPLE_ID_INDEX]);
                data.ValueString = Utility.GetStringValue(fields[VALUE_INDEX]);

                // As for TDS, "OR" maps to 99999 and the exact text "0.000" maps to -99999.
                if (fields[VALUE_INDEX] == "OR")
                {
                    data.Value = 99999f;
                }
                else if (fields[VALUE_INDEX] == "0.000")
                {
                    data.Value = -99999f;
                }
                else
                {
                    data.Value = Utility.GetFloatValue(fields[VALUE_INDEX]);
                }

                data.ValueUnit = Utility.GetStringValue(fields[VALUE_UNIT_INDEX]);
                data.Temperature = Utility.GetFloatValue(fields[TEMP_INDEX]);
                data.TemperatureUnit = Utility.GetStringValue(fields[TEMP_UNIT_INDEX]);
                data.TemperatureString = Utility.GetStringValue(fields[TEMP_INDEX]);
                data.Status = Utility.GetStringValue(fields[RES_STATUS_INDEX]);

                return data;
            }
            return null;
        }

        /// <summary>
        /// Parse messages as DOmgl Measurement data
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static DeviceResponse GetDOMglMeasurementData(string[] fields)
        {
            // Requires exactly 13 fields and mode "DO_MGL", with the position at index 12.
            if (fields != null && fields.Length == DOMGL_FIELDS_COUNT && fields[MODE_INDEX].Equals("DO_MGL", StringComparison.InvariantCultureIgnoreCase))
            {
                DOMglMeasurementData data = new DOMglMeasurementData();

                data.DataPosition = Utility.GetIntValue(fields[12]);
                data.SampleId = Utility.GetStringValue(fields[SAMPLE_ID_INDEX]);
                // Date and time are joined with a plain space and trimmed afterwards. A blank date
                // leaves just the time, and there is no "----" fallback.
                data.DateTime = Utility.GetStringValue(fields[DATE_TIME_INDEX] + " " + fields[TIME_INDEX]);
                data.ValueString = Utility.GetStringValue(fields[VALUE_INDEX]);

                // Only "OR" is mapped to a sentinel. Any other text, including zero or "UR", goes
                // through GetFloatValue.
                if (fields[VALUE_INDEX] == "OR")
                {
                    data.Value = 99999f;
                }
                else
                {
                    data.Value = Utility.GetFloatValue(fields[VALUE_INDEX]);
                }


                data.ValueUnit = Utility.GetStringValue(fields[VALUE_UNIT_INDEX]);
                data.Temperature = Utility.GetFloatValue(fields[TEMP_INDEX]);
                data.TemperatureUnit = Utility.GetStringValue(fields[TEMP_UNIT_INDEX]);
                data.TemperatureString = Utility.GetStringValue(fields[TEMP_INDEX]);
                data.Status = Utility.GetStringValue(fields[DOMGL_STATUS_INDEX]);

                return data;
            }
            return null;
        }

        /// <summary>
        /// Parse messages as DOPercent Measurement data
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static DeviceResponse GetDOPercentMeasurementData(string[] fields)
        {
            // Requires exactly 13 fields and mode "DO_PERC", with the position at index 12.
            if (fields != null && fields.Length == DOPER_FIELDS_COUNT && fields[MODE_INDEX].Equals("DO_PERC", StringComparison.InvariantCultureIgnoreCase))
            {
                DOPercentMeasurementData data = new DOPercentMeasurementData();

                data.DataPosition = Utility.GetIntValue(fields[12]);
                data.SampleId = Utility.GetStringValue(fields[SAMPLE_ID_INDEX]);
                // The date and time are joined with " , " without a blank-date check. For example,
                // an empty date and time "10:00" give " , 10:00", which trimming turns into ",
                // 10:00".
                data.DateTime = Utility.GetStringValue(fields[DATE_TIME_INDEX] + " , " + fields[TIME_INDEX]);
                
                data.ValueString = Utility.GetStringValue(fields[VALUE_INDEX]);

                if (fields[VALUE_INDEX] == "OR")
                {
                    data.Value = 99999f;
                }
                else if (fields[VALUE_INDEX] == "0.00")
                {
                    data.Value = -99999f;
                }
                else
                {
                    data.Value = Utility.GetFloatValue(fields[VALUE_INDEX]);
                }

                data.ValueUnit = Utility.GetStringValue(fields[VALUE_UNIT_INDEX]);
                data.Temperature = Utility.GetFloatValue(fields[TEMP_INDEX]);
                data.TemperatureUnit = Utility.GetStringValue(fields[TEMP_UNIT_INDEX]);
                data.TemperatureString = Utility.GetStringValue(fields[TEMP_INDEX]);
                data.Status = Utility.GetStringValue(fields[DOMGL_STATUS_INDEX]);

                return data;
            }
            return null;
        }

        //2000-Series
        /// <summary>
        /// Parse common data
        /// </summary>
        /// <param name="data"></param>
        /// <param name="fields"></param>
        public static void GetMeasurementDataCommon(MeasurementData data, string[] fields)
        {
            // There is no null or length check. The position is the last field, whatever the
            // length, and later reads need at least 8 fields.
            data.DataPosition = Utility.GetIntValue(fields[fields.Length - 1]);
            // The sample ID is stored untrimmed here, unlike in the older parsers.
            data.SampleId = fields[SAMPLE_ID_INDEX];

            // This depends on GlobalData.MeterInfo being set. For 1500-series meters the record's
            // date fields are ignored and "----" is shown.
            if (MeterModels.Is1500Series(GlobalData.MeterInfo.MeterModel))
            {
                data.DateTime = "----";
            }
            else
            {
                // Each part is trimmed separately, so a blank date yields a leading space before
                // the time.
                data.DateTime = Utility.GetStringValue(fields[DATE_INDEX]) + " " + Utility.GetStringValue(fields[TIME_INDEX]);
            }
            // Only the text form of the value is stored. No numeric Value and no OR/UR sentinel is
            // derived on the 2000-series path.
            data.ValueString = Utility.GetStringValue(fields[VALUE_INDEX]);
            data.ValueUnit = Utility.GetStringValue(fields[VALUE_UNIT_INDEX]);
        }

        /// <summary>
        /// Resistivity variant of the common helper. It has no 1500-series check and always builds
        /// the date-time from the record.
        /// </summary>
        public static void GetMeasurementDataCommon_RES_2000(MeasurementData data, string[] fields)
        {
            data.DataPosition = Utility.GetIntValue(fields[fields.Length - 1]);
            data.SampleId = fields[SAMPLE_ID_INDEX];
            data.DateTime = Utility.GetStringValue(fields[DATE_INDEX]) + " " + Utility.GetStringValue(fields[TIME_INDEX]);
            data.ValueString = Utility.GetStringValue(fields[VALUE_INDEX]);

            // A "----" value comes without a unit field, so the unit is left empty. The caller
            // then reads the remaining fields one position lower.
            if(data.ValueString == "----")
            {
                data.ValueUnit = "";
            }
            else
            {
                data.ValueUnit = Utility.GetStringValue(fields[VALUE_UNIT_INDEX]);
            }
        }

        /// <summary>
        /// Parse Ph measurement data for 2000 series meter models
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static DeviceResponse GetPhMeasurementDataFor2000(string[] fields)
        {
            // No length or mode checks are made, so a record too short for index 10 throws.
            // Temperature and its unit come from 8 and 9 and the status from 10.
            PhMeasurementData data = new PhMeasurementData();
            GetMeasurementDataCommon(data, fields);
            data.TemperatureString = Utility.GetStringValue(fields[TEMP_INDEX]);
            data.Temperature = Utility.GetFloatValue(fields[TEMP_INDEX]);
            data.TemperatureUnit = Utility.GetStringValue(fields[TEMP_UNIT_INDEX]);
            data.Status = Utility.GetStringValue(fields[PH_STATUS_INDEX]);

            return data;
        }

        /// <summary>
        /// Parse Mv measurement data for 2000-2000 series meter models
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static DeviceResponse GetMvMeasurementDataFor2000(string[] fields)
        {
            // Reads the same positions as the pH 2000-series parser: temperature 8, unit 9, status
            // 10.
            MvMeasurementData data = new MvMeasurementData();
            GetMeasurementDataCommon(data, fields);
            data.TemperatureString = Utility.GetStringValue(fields[TEMP_INDEX]);
            data.Temperature = Utility.GetFloatValue(fields[TEMP_INDEX]);
            data.TemperatureUnit = Utility.GetStringValue(fields[TEMP_UNIT_INDEX]);
            data.Status = Utility.GetStringValue(fields[MV_STATUS_INDEX]);

            return data;
        }

        /// <summary>
        /// Parse RMVmeasurement data for 2000-2000 series meter models
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static DeviceResponse GetRMVMeasurementDataFor2000(string[] fields)
        {
            // Uses the relative-mV positions: temperature at 10, its unit at 11 and status at 12.
            MvMeasurementData data = new MvMeasurementData();
            GetMeasurementDataCommon(data, fields);
            data.TemperatureString = Utility.GetStringValue(fields[RMV_TEMP_INDEX]);
            data.Temperature = Utility.GetFloatValue(fields[RMV_TEMP_INDEX]);
            data.TemperatureUnit = Utility.GetStringValue(fields[RMV_TEMP_UNIT_INDEX]);
            data.Status = Utility.GetStringValue(fields[RMV_STATUS_INDEX]);

            return data;
        }

        /// <summary>
        /// Parse Ion measurement data for 2000-2000 series meter models
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static DeviceResponse GetIonMeasurementDataFor2000(string[] fields)
        {
            // The ion 2000-series record reads temperature at 8 and 9, and its status at 10
            // through COND_STATUS_INDEX.
            IonMeasurementData data = new IonMeasurementData();
            GetMeasurementDataCommon(data, fields);
            data.TemperatureString = Utility.GetStringValue(fields[TEMP_INDEX]);
            data.Temperature = Utility.GetFloatValue(fields[TEMP_INDEX]);
            data.TemperatureUnit = Utility.GetStringValue(fields[TEMP_UNIT_INDEX]);
            data.Status = Utility.GetStringValue(fields[COND_STATUS_INDEX]);

            return data;
        }

        /// <summary>
        /// Parse Cond measurement data for 2000-2000 series meter models
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static DeviceResponse GetCondMeasurementDataFor2000(string[] fields)
        {
            // Conductivity reads temperature at 8 and 9 and status at 10.
            CondMeasurementData data = new CondMeasurementData();
            GetMeasurementDataCommon(data, fields);
            data.TemperatureString = Utility.GetStringValue(fields[TEMP_INDEX]);
            data.Temperature = Utility.GetFloatValue(fields[TEMP_INDEX]);
            data.TemperatureUnit = Utility.GetStringValue(fields[TEMP_UNIT_INDEX]);
            data.Status = Utility.GetStringValue(fields[COND_STATUS_INDEX]);

            return data;
        }

        /// <summary>
        /// Parse TDS measurement data for 2000-2000 series meter models
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static DeviceResponse GetTDSMeasurementDataFor2000(string[] fields)
        {
            // TDS shares the conductivity positions for temperature and status.
            TDSMeasurementData data = new TDSMeasurementData();
            GetMeasurementDataCommon(data, fields);
            data.TemperatureString = Utility.GetStringValue(fields[TEMP_INDEX]);
            data.Temperature = Utility.GetFloatValue(fields[TEMP_INDEX]);
            data.TemperatureUnit = Utility.GetStringValue(fields[TEMP_UNIT_INDEX]);
            data.Status = Utility.GetStringValue(fields[COND_STATUS_INDEX]);

            return data;
        }

        /// <summary>
        /// Parse saliniy measurement data for 2000-2000 series meter models
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static DeviceResponse GetSalinityMeasurementDataFor2000(string[] fields)
        {
            // The salinity 2000-series parser has no record-length shift, unlike the older
            // salinity parser.
            SalinityMeasurementData data = new SalinityMeasurementData();
            GetMeasurementDataCommon(data, fields);
            data.TemperatureString = Utility.GetStringValue(fields[TEMP_INDEX]);
            data.Temperature = Utility.GetFloatValue(fields[TEMP_INDEX]);
            data.TemperatureUnit = Utility.GetStringValue(fields[TEMP_UNIT_INDEX]);
            data.Status = Utility.GetStringValue(fields[COND_STATUS_INDEX]);

            return data;
        }

        /// <summary>
        /// Parse redisitivity measurement data for 2000-2000 series meter models
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static DeviceResponse GetResistivityMeasurementDataFor2000(string[] fields)
        {
            ResistivityMeasurementData data = new ResistivityMeasurementData();
            // The resistivity helper must run first, because the branch below tests the
            // ValueString it sets.
            GetMeasurementDataCommon_RES_2000(data, fields);

            // When the value is "----" the unit field is missing, so each read moves down by one.
            // For example, temperature comes from 7, its unit from 8 and the status from 9.
            if (data.ValueString == "----")
            {
                data.TemperatureString = Utility.GetStringValue(fields[TEMP_INDEX - 1]);
                data.Temperature = Utility.GetFloatValue(fields[TEMP_INDEX - 1]);
                data.TemperatureUnit = Utility.GetStringValue(fields[TEMP_UNIT_INDEX - 1]);
                data.Status = Utility.GetStringValue(fields[RES_STATUS_INDEX - 1]);
            }
            else
            {
                // With a real value the usual positions apply: temperature 8, unit 9, status 10.
                data.TemperatureString = Utility.GetStringValue(fields[TEMP_INDEX]);
                data.Temperature = Utility.GetFloatValue(fields[TEMP_INDEX]);
                data.TemperatureUnit = Utility.GetStringValue(fields[TEMP_UNIT_INDEX]);
                data.Status = Utility.GetStringValue(fields[RES_STATUS_INDEX]);
            }

            return data;
        }

        /// <summary>
        /// Parse DOmgl measurement data for 2000-2000 series meter models
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static DeviceResponse GetDOMglMeasurementDataFor2000(string[] fields)
        {
            DOMglMeasurementData data = new DOMglMeasurementData();
            GetMeasurementDataCommon(data, fields);
            data.TemperatureString = Utility.GetStringValue(fields[TEMP_INDEX]);

            data.Temperature = Utility.GetFloatValue(fields[TEMP_INDEX]);
            data.TemperatureUnit = Utility.GetStringValue(fields[TEMP_UNIT_INDEX]);

            // Besides the status at 10, salinity is parsed from 11 and pressure from 13. Their
            // unit fields at 12 and 14 are not stored, but a record must still reach index 13.
            data.Status = Utility.GetStringValue(fields[DOMGL_STATUS_INDEX]);
            data.Salinity = Utility.GetFloatValue(fields[DOMGL_SALINITY_INDEX]);
            data.Pressure = Utility.GetFloatValue(fields[DOMGL_PRESSURE_INDEX]);

            return data;
        }

        /// <summary>
        /// Parse DOPercent measurement data for 2000-2000 series meter models
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static DeviceResponse GetDOPercentMeasurementDataFor2000(string[] fields)
        {
            // DO percent reads temperature at 8 and 9 and its status at 10, without the salinity
            // and pressure fields.
            DOPercentMeasurementData data = new DOPercentMeasurementData();
            GetMeasurementDataCommon(data, fields);
            data.TemperatureString = Utility.GetStringValue(fields[TEMP_INDEX]);
            data.Temperature = Utility.GetFloatValue(fields[TEMP_INDEX]);
            data.TemperatureUnit = Utility.GetStringValue(fields[TEMP_UNIT_INDEX]);
            data.Status = Utility.GetStringValue(fields[DOMGL_STATUS_INDEX]);

            return data;
        }
    }
}
