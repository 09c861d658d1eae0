/*
 * Builds the GETCAL request for one calibration mode and turns the meter's reply into a typed
 * calibration record. The mode given at construction picks both the command text and the parser.
 * ParseResponse splits the reply into fields, then reads the meter model from GlobalData to choose
 * between a layout with fixed positions and a 2000-series layout whose positions shift with the
 * number of calibrated points. Each parser reads the point count first and derives the later
 * indices from it. A reply that no parser turns into a record yields null, except the literal "No
 * Cal", which is wrapped in UnknownData.
 */
using System.Collections.Generic;
using Common.Services;
using Common.Services.Data;

namespace App200.Commands
{
    /// <summary>
    /// One instance serves one calibration mode, so GetCommandString and ParseResponse work as a
    /// request/reply pair for the same mode.
    /// </summary>
    public class CalibrationDataRetrievalCommand : ICalibrationRetrievalCommand
    {
        /// <summary>
        /// Minimum field counts that the fixed-layout parsers check before they index into the
        /// reply.
        /// </summary>
        private const int PH_FIELDS_COUNT = 15;
        private const int MV_FIELDS_COUNT = 4;
        private const int ION_FIELDS_COUNT = 3;
        private const int CON_FIELDS_COUNT = 7;
        private const int TDS_FIELDS_COUNT = 8;
        private const int SAL_FIELDS_COUNT = 7;
        private const int RES_FIELDS_COUNT = 7;
        private const int DOMGL_FIELDS_COUNT = 8;
        private const int DOPER_FIELDS_COUNT1 = 7;
        private const int DOPER_FIELDS_COUNT2 = 8;

        /// <summary>
        /// Position of the mode keyword ("PH", "ION", "COND" or "DO") that each 2000-series parser
        /// compares before it reads anything else.
        /// </summary>
        private const int MODE_INDEX = 3;

        private const int DATE_INDEX = 4;
        private const int TIME_INDEX = 5;

        private const int INFOR_INDEX = 5;
        /// <summary>
        /// Most parsers read the calibrated point count from fields[6], and the per-point values
        /// start at fields[7]. Later positions are offset from these two by that count.
        /// </summary>
        private const int CAL_POINTS_INDEX = 6;
        private const int CAL_VALUE_INDEX = 7;

        private const int PH_BUFFER_GROUP_INDEX = 2;
        private const int PH_OFFSET_INDEX = 3;
        private const int PH_OFFSET_UNIT_INDEX = 4;
        private const int PH_CAL_TEMP_INDEX = 12;
        private const int PH_CAL_TEMP_UNIT_INDEX = 13;
        private const int PH_CAL_POINTS_INDEX = 6;
        //For 2000 series pH Offset INDEX
        private const int PH_OFFSET_INDEX_BENCH = 9;
        //For 2000 series pH Slope INDEX
        private const int PH_AVERAGE_SLOPE_INDEX_BENCH = 11;
        //For 2000 series pH Temperature INDEX
        private const int PH_TEMP_INDEX_BENCH = 13;
        //For 2000 series pH Electrode INDEX
        private const int PH_ELECTRODE_INDEX_BENCH = 16;


        //For 2000 series pH Slope INDEX
        private const int PH_SEGMENT_SLOPECAL_INDEX_2000 = 9;

        private const int MV_OFFSET_INDEX = 2;
        private const int MV_OFFSET_UNIT_INDEX = 3;

        private const int ION_CAL_POINTS_INDEX = 2;
        //For 2000 series ION Temperature INDEX
        private const int ION_TEMP_INDEX_2000 = 11;
        //For 2000 series ION Electrode INDEX
        private const int ION_ELECTRODE_INDEX_2000 = 14;

        /// <summary>
        /// Base positions for a two-point ION calibration. Each point beyond two moves the segment
        /// slopes by 4 fields and the average slope by 6.
        /// </summary>
        private const int ION_SEGMENT_SLOPECAL_INDEX_2000 = 15;
        private const int ION_AVERAGE_SLOPE_INDEX_2000 = 17;
        private const int CON_CELL_CONSTANT_INDEX = 2;
        private const int CON_CAL_TEMP_INDEX = 3;
        private const int CON_CAL_TEMP_UNIT_INDEX = 4;
        private const int CON_CAL_POINTS_INDEX = 6;
        //For 2000 series CON_SEGMENT_CF_INDEX
        private const int CON_SEGMENT_CF_INDEX_2000 = 9;
        //For 2000 series CON Average CF INDEX
        private const int CON_AVERAGE_CF_INDEX_2000 = 10;
        //For 2000 series CON Temperature INDEX
        private const int CON_CAL_TEMP_INDEX_2000 = 11;

        private const int TDS_CELL_CONSTANT_INDEX = 2;
        private const int TDS_FACTOR_INDEX = 3;
        private const int TDS_CAL_TEMP_INDEX = 4;
        private const int TDS_CAL_TEMP_UNIT_INDEX = 5;
        private const int TDS_CAL_POINTS_INDEX = 6;

        private const int SAL_CELL_CONSTANT_INDEX = 2;
        private const int SAL_CAL_TEMP_INDEX = 3;
        private const int SAL_CAL_TEMP_UNIT_INDEX = 4;
        private const int SAL_CAL_POINTS_INDEX = 6;

        private const int RES_CELL_CONSTANT_INDEX = 2;
        private const int RES_CAL_TEMP_INDEX = 3;
        private const int RES_CAL_TEMP_UNIT_INDEX = 4;
        private const int RES_CAL_POINTS_INDEX = 5;

        private const int DOMGL_CAL_VALUES_INDEX = 2;
        private const int DOMGL_CAL_FACTOR_INDEX = 3;
        private const int DOMGL_CAL_TEMP_INDEX = 4;
        private const int DOMGL_CAL_TEMP_UNIT_INDEX = 5;
        private const int DOMGL_CAL_PRESSURE_VALUES_INDEX = 6;
        private const int DOMGL_SAL_VALUES_INDEX = 7;
        private const int DOPER_CAL_POINTS_INDEX = 6;
        //For 2000 series DO Cal Values INDEX
        private const int DOPER_CAL_VALUES_INDEX_2000 = 7;
        //For 2000 series DO Temperature INDEX
        private const int DOPER_CAL_TEMP_INDEX_2000 = 10;
        //For 2000 series DO Electrode INDEX
        private const int DOPER_CAL_ELECTRODE_INDEX_2000 = 13;



        /// <summary>
        /// Set only in the constructor; it drives both the command keyword and the parser chosen in
        /// ParseResponse.
        /// </summary>
        private CalibrationMode mode;

        private string[] electrodeString = { "優", "良", "可" };
        /// <summary>
        /// Labels for status codes 0, 1 and 2. They are used for the electrode status and, in the
        /// fixed-layout parsers, for BufferGroup and CellConstant as well.
        /// </summary>
        private string[] electrodeEnString = { "EXCELLENT", "VERY GOOD", "GOOD" };

        /// <summary>
        /// Created through CommandFactory.GetCalibrationDataRetrievalCommand, and nothing in this
        /// class reassigns the mode afterwards.
        /// </summary>
        internal CalibrationDataRetrievalCommand(CalibrationMode mode)
        {
            this.mode = mode;
        }

		/// <summary>
		/// Each request ends in a carriage return. Both DO modes share "GETCAL DO", and any mode
		/// without its own case falls back to the pH request.
		/// </summary>
		public string GetCommandString()
        {
            switch (mode)
            {
				case CalibrationMode.pH:
                    return "GETCAL PH\r";
				case CalibrationMode.mV:
                    return "GETCAL MV\r";
				case CalibrationMode.ION:
                    return "GETCAL ION\r";
				case CalibrationMode.Conductivity:
                    return "GETCAL COND\r";
				case CalibrationMode.Salinity:
                    return "GETCAL SAL\r";
				case CalibrationMode.DOmgl:
				case CalibrationMode.DOPercent:
                    return "GETCAL DO\r";
                default:
                    return "GETCAL PH\r";
            }
        }

        /// <summary>
        /// A parser runs only when the reply splits into more than five fields, so the date (4) and
        /// time (5) exist. The mV mode and any mode without a case leave the result null. The raw
        /// message is copied into ReceivedData only when a record was built.
        /// </summary>
        public DeviceResponse ParseResponse(string message)
        {
            DeviceResponse calData = null;
            string[] fields = Utility.ParseMessage(message);
            if (fields != null && fields.Length > TIME_INDEX)
            {
				switch (mode)
				{
					case CalibrationMode.pH:
                        // MeterInfo is read on every parse, so it must already hold the connected
                        // meter's model when the reply arrives.
                        if (MeterModels.Is2000Series(GlobalData.MeterInfo.MeterModel))
                        {
                            calData = GetPhCalibrationDataFor2000(fields);
                        }
                        else
                        {
						    calData = GetPhCalibrationData(fields);
                        }
						break;
					case CalibrationMode.ION:
                        if (MeterModels.Is2000Series(GlobalData.MeterInfo.MeterModel))
                        {
                            calData = GetIonCalibrationDataFor2000(fields);
                        }
                        else
                        {
                            // ION replies from meters outside the 2000 series are not parsed, so
                            // the caller gets null unless the message is "No Cal".
                            calData = null;
                        }
						break;
					case CalibrationMode.Conductivity:
                        if (MeterModels.Is2000Series(GlobalData.MeterInfo.MeterModel))
                        {
                            calData = GetCondCalibrationDataFor2000(fields);
                        }
                        else
                        {
						    calData = GetCondCalibrationData(fields);
                        }
						break;
					case CalibrationMode.Salinity:
						calData = GetSalinityCalibrationData(fields);
						break;
					case CalibrationMode.DOmgl:
					case CalibrationMode.DOPercent:
                        if (MeterModels.Is2000Series(GlobalData.MeterInfo.MeterModel))
                        {
                            calData = GetDOPercentCalibrationDataFor2000(fields);
                        }
                        else
                        {
                            calData = GetDOPercentCalibrationData(fields);
                        }
						break;
				}
                if (calData != null)
                {
                    calData.ReceivedData = message;
                }
            }

            //No data
            if (calData == null && message == "No Cal")
            {
                // This check sits outside the field-count test, so a short "No Cal" reply still
                // returns UnknownData instead of null.
                return new UnknownData(message);
            }
            return calData;
        }

        /// <summary>
        /// Shared by the 2000-series parsers. It joins the date and time with a space and stores
        /// the point count from fields[6]. All of their later index arithmetic depends on that
        /// count, so this call must come first.
        /// </summary>
        private void GetCalibrationDataCommon(CalibrationData data, string[] fields)
        {
            data.CalDateTime = Utility.GetStringValue(fields[DATE_INDEX]) + " " + Utility.GetStringValue(fields[TIME_INDEX]);
            data.NoOfCalDonePoints = Utility.GetIntValue(fields[CAL_POINTS_INDEX]);
        }

        /// <summary>
        /// Fixed-layout pH reply with N points: pH values at fields[7..6+N], offset at 7+N with its
        /// unit at 8+N, slope at 9+N, temperature value, unit and a bracketed third field at
        /// 11+N..13+N, and the buffer-group code at 14+N. For N = 2 that gives pH 7–8, offset 9–10,
        /// slope 11, temperature 13–15 and buffer 16.
        /// </summary>
        private DeviceResponse GetPhCalibrationData(string[] fields)
        {
            if (fields != null && fields.Length >= PH_FIELDS_COUNT)
            {
                PhCalibrationData data = new PhCalibrationData();
                data.NoOfCalDonePoints = Utility.GetIntValue(fields[CAL_POINTS_INDEX]);
                // An empty date field shows as "----", and the time is then dropped.
                data.CalDateTime = Utility.GetStringValue(fields[DATE_INDEX]) != "" ? Utility.GetStringValue(fields[DATE_INDEX]) + " " + Utility.GetStringValue(fields[TIME_INDEX]) : "----";

                data.Offset = Utility.GetStringValue(fields[CAL_VALUE_INDEX + data.NoOfCalDonePoints]) + " " + Utility.GetStringValue(fields[CAL_POINTS_INDEX + data.NoOfCalDonePoints + 2]);
                data.CalTemperature = Utility.GetStringValue(fields[CAL_POINTS_INDEX + data.NoOfCalDonePoints + 5]) + " " + Utility.GetStringValue(fields[CAL_POINTS_INDEX + data.NoOfCalDonePoints + 6]) + " (" + Utility.GetStringValue(fields[CAL_POINTS_INDEX + data.NoOfCalDonePoints + 7]) + ")";
                // Codes 0–2 pick a label; any other code leaves BufferGroup unassigned.
                int buffer = Utility.GetIntValue(fields[CAL_POINTS_INDEX + data.NoOfCalDonePoints + 8]);
                if (buffer == 0)
                {
                    data.BufferGroup = electrodeEnString[0];
                }
                else if (buffer == 1)
                {
                    data.BufferGroup = electrodeEnString[1];
                }
                else if (buffer == 2)
                {
                    data.BufferGroup = electrodeEnString[2];
                }
                List<string> pHValues = new List<string>();
                for (int i = 1; i <= data.NoOfCalDonePoints; i++)
                {
                    pHValues.Add(Utility.GetStringValue(fields[CAL_POINTS_INDEX + i]));
                }
                List<string> calSlopeValues = new List<string>();
                // This layout reports a single slope, which is stored with a percent sign
                // appended.
                calSlopeValues.Add(Utility.GetStringValue(fields[CAL_POINTS_INDEX + data.NoOfCalDonePoints + 3]) + " %");
                
                data.CalPhValues = pHValues;
                data.CalSlopeValues = calSlopeValues;
                return data;
            }
            return null;
        }

        /// <summary>
        /// Returns null unless the mode keyword is "PH". For N points the reply holds N pH values
        /// from fields[7], then N−1 segment slopes, then N mV values. After those come offset/unit,
        /// average slope/unit, a temperature triple and the status code. For N = 3 that gives pH
        /// 7–9, slopes 10–11, mV 12–14, offset 15–16, average slope 17–18, temperature 19–21 and
        /// status 22.
        /// </summary>
        private PhCalibrationDataFor2000 GetPhCalibrationDataFor2000(string[] fields)
        {
            if (fields != null && fields[MODE_INDEX] == "PH")
            {
                PhCalibrationDataFor2000 data = new PhCalibrationDataFor2000();
                GetCalibrationDataCommon(data, fields);

                // Each extra point adds one pH, one slope and one mV field, hence (N−1)*3. For N =
                // 1 the offset stays at fields[9].
                int index = PH_OFFSET_INDEX_BENCH + (data.NoOfCalDonePoints - 1) * 3;
                data.Offset = Utility.GetStringValue(fields[index]) + " " + Utility.GetStringValue(fields[index + 1]);

                index = PH_AVERAGE_SLOPE_INDEX_BENCH + (data.NoOfCalDonePoints - 1) * 3;
                data.AverageSlope = Utility.GetStringValue(fields[index]) + " " + Utility.GetStringValue(fields[index + 1]);

                index = PH_TEMP_INDEX_BENCH + (data.NoOfCalDonePoints - 1) * 3;
                data.CalTemperature = Utility.GetStringValue(fields[index]) + " " + Utility.GetStringValue(fields[index + 1]) + " (" + Utility.GetStringValue(fields[index + 2]) + ")";

                index = PH_ELECTRODE_INDEX_BENCH + (data.NoOfCalDonePoints - 1) * 3;
                int eStat = Utility.GetIntValue(fields[index]);
                //ElectrodeStatus
                //0:EXCELLENT   1:VERY GOOD  2:GOOD
                data.ElectrodeStatus = electrodeEnString[eStat];

                string phStr = string.Empty;
                string mvStr = string.Empty;
                // The lists are emptied before filling so they hold only this reply's points.
                data.CalPhValues.Clear();
                data.CalmVValues.Clear();
                data.CalPh_mVValues.Clear();
                data.CalSlopeValues.Clear();
                for (int i = 0; i < data.NoOfCalDonePoints; i++)
                {
                    index = CAL_VALUE_INDEX + i;
                    phStr = Utility.GetStringValue(fields[index]);
                    data.CalPhValues.Add(phStr);

                    // Skips the remaining pH values and the N−1 slopes. For N = 3 and i = 0, this
                    // gives 7 + 5 = 12, the first mV field.
                    index += (data.NoOfCalDonePoints - 1) * 2 + 1;
                    mvStr = Utility.GetStringValue(fields[index]) + "mV";
                    data.CalmVValues.Add(mvStr);

                    data.CalPh_mVValues.Add(phStr + " (" + mvStr + ")");

                    // Slopes lie between adjacent points, so point i (from 1) reads 7+i+N−1; for N
                    // = 3, i = 1 reads fields[10]. A single-point calibration stores one "-"
                    // instead, so the list ends with N−1 entries, or one entry for N = 1.
                    if (i != 0)
                    {
                        index = CAL_VALUE_INDEX + i + (data.NoOfCalDonePoints - 1);
                        data.CalSlopeValues.Add(Utility.GetStringValue(fields[index]));
                    }
                    else
                    {
                        if(data.NoOfCalDonePoints == 1)
                        {
                            data.CalSlopeValues.Add("-");
                        }
                    }
                }
                return data;
            }
            return null;
        }

        /// <summary>
        /// Older ION layout with the count at fields[2]. For N points the values are at 3..2+N and
        /// the N−1 slopes at 3+N..1+2N. For N = 2 that is values 3–4 and slope 5.
        /// </summary>
        private DeviceResponse GetIonCalibrationData(string[] fields)
        {
            if (fields != null && fields.Length >= ION_FIELDS_COUNT)
            {
                IonCalibrationData data = new IonCalibrationData();
                data.CalDateTime = Utility.GetStringValue(fields[DATE_INDEX]) + " " + Utility.GetStringValue(fields[TIME_INDEX]);
                data.NoOfCalDonePoints = Utility.GetIntValue(fields[ION_CAL_POINTS_INDEX]);
                List<string> ionValues = new List<string>();
                for (int i = 1; i <= data.NoOfCalDonePoints; i++)
                {
                    ionValues.Add(Utility.GetStringValue(fields[ION_CAL_POINTS_INDEX + i]));
                }
                List<string> temps = new List<string>();
                for (int i = 1; i <= data.NoOfCalDonePoints - 1; i++)
                {
                    temps.Add(Utility.GetStringValue(fields[ION_CAL_POINTS_INDEX + data.NoOfCalDonePoints + i]));
                }
                data.CalIONValues = ionValues;
                data.CalSlopeValues = temps;
                return data;
            }
            return null;
        }

        /// <summary>
        /// Returns null unless the keyword is "ION". Each ION value and mV value takes two fields
        /// (value and unit). For N = 2: ION 7–10, mV 11–14, segment slope 15–16, average slope
        /// 17–18, temperature 19–21, status 22. For N = 1: ION 7–8, mV 9–10, temperature 11–13,
        /// status 14, and no average slope.
        /// </summary>
        private DeviceResponse GetIonCalibrationDataFor2000(string[] fields)
        {
            if (fields != null && fields[MODE_INDEX] == "ION")
            {
                IonCalibrationDataFor2000 data = new IonCalibrationDataFor2000();
                GetCalibrationDataCommon(data, fields);

                int index = 0;
                if (data.NoOfCalDonePoints >= 2)
                {
                    // Each extra point adds two value/unit pairs and one slope pair, so N = 3
                    // reads 17 + 6 = 23.
                    index = ION_AVERAGE_SLOPE_INDEX_2000 + (data.NoOfCalDonePoints - 2) * 6;
                    data.AverageSlope = Utility.GetStringValue(fields[index]) + " " + Utility.GetStringValue(fields[index + 1]);
                }
                else
                {
                    // With fewer than two points there is no slope, so a dash is stored.
                    data.AverageSlope = "-";
                }

                index = ION_TEMP_INDEX_2000;
                if (data.NoOfCalDonePoints >= 2)
                {
                    // Beyond one point the block moves by 2, plus 6 for every point past the
                    // first. N = 2 gives 11 + 8 = 19.
                    index += 2 + (data.NoOfCalDonePoints - 1) * 6;
                }
                data.CalTemperature = Utility.GetStringValue(fields[index]) + " " + Utility.GetStringValue(fields[index + 1]) + " (" + Utility.GetStringValue(fields[index + 2]) + ")";

                index = ION_ELECTRODE_INDEX_2000;
                if (data.NoOfCalDonePoints >= 2)
                {
                    index += 2 + (data.NoOfCalDonePoints - 1) * 6;
                }
                int eStat = Utility.GetIntValue(fields[index]);
                data.ElectrodeStatus = electrodeEnString[eStat];

                string ionStr = string.Empty;
                string mvStr = string.Empty;
                data.CalIONValues.Clear();
                data.CalmVValues.Clear();
                data.CalSlopeValues.Clear();
                for (int i = 0; i < data.NoOfCalDonePoints; i++)
                {
                    index = CAL_VALUE_INDEX + i * 2;
                    ionStr = Utility.GetStringValue(fields[index]) + " " + Utility.GetStringValue(fields[index + 1]);
                    data.CalIONValues.Add(ionStr);

                    // The mV pairs start after all 2N ION fields. N = 2 and i = 1 gives 7 + 4 + 2
                    // = 13.
                    index = CAL_VALUE_INDEX + data.NoOfCalDonePoints * 2 + i * 2;
                    mvStr = Utility.GetStringValue(fields[index]) + " " + Utility.GetStringValue(fields[index + 1]);
                    data.CalmVValues.Add(mvStr);

                    data.CalIon_mVValues.Add(ionStr + " (" + mvStr + ")");

                    if (i != 0)
                    {
                        if (2 <= data.NoOfCalDonePoints)
                        {
                            // Point i ≥ 1 gets the slope pair between it and the previous point.
                            // The base moves 4 fields per point beyond two, so N = 3, i = 2 reads
                            // 15 + 4 + 2 = 21.
                            index = ION_SEGMENT_SLOPECAL_INDEX_2000 + (data.NoOfCalDonePoints - 2) * 4 + (i - 1) * 2;
                            data.CalSlopeValues.Add(Utility.GetStringValue(fields[index]) + " " + Utility.GetStringValue(fields[index + 1]));
                        }
                        else 
                        {
                            data.CalSlopeValues.Add("-");
                        }
                    }
                }
                return data;
            }
            return null;
        }

        /// <summary>
        /// Fixed-layout conductivity reply: value/unit pairs at 7..6+2N, cal factor at 7+2N,
        /// temperature triple at 8+2N..10+2N, and the cell-constant code at 11+2N. For N = 2 that
        /// gives values 7–10, factor 11, temperature 12–14 and code 15.
        /// </summary>
        private DeviceResponse GetCondCalibrationData(string[] fields)
        {
            if (fields != null && fields.Length >= CON_FIELDS_COUNT)
            {
                CondCalibrationData data = new CondCalibrationData();
                data.NoOfCalDonePoints = Utility.GetIntValue(fields[CAL_POINTS_INDEX]);
                data.CalDateTime = Utility.GetStringValue(fields[DATE_INDEX]) != "" ? Utility.GetStringValue(fields[DATE_INDEX]) + " " + Utility.GetStringValue(fields[TIME_INDEX]) : "----";

                data.CalTemperature = Utility.GetStringValue(fields[CAL_POINTS_INDEX + data.NoOfCalDonePoints * 2 + 2]) + " " + Utility.GetStringValue(fields[CAL_POINTS_INDEX + data.NoOfCalDonePoints * 2 + 3]) + " (" + Utility.GetStringValue(fields[CAL_POINTS_INDEX + data.NoOfCalDonePoints * 2 + 4]) + ")";
                List<string> condValues = new List<string>();
                for (int i = 1; i <= data.NoOfCalDonePoints; i++)
                {
                    // The indices i + i − 1 and i + i walk the pairs: i = 1 reads 7 and 8, and i =
                    // 2 reads 9 and 10.
                    condValues.Add(Utility.GetStringValue(fields[CAL_POINTS_INDEX + i + i - 1]) + " " + Utility.GetStringValue(fields[CAL_POINTS_INDEX + i + i]));
                }
                List<string> cfValues = new List<string>();
                cfValues.Add(Utility.GetStringValue(fields[CAL_POINTS_INDEX + data.NoOfCalDonePoints * 2 + 1]));
                data.CalCondValues = condValues;
                data.CalFactorValues = cfValues;
                // Mapped through the same labels; codes outside 0–2 leave CellConstant unassigned.
                int constant = Utility.GetIntValue(fields[CAL_POINTS_INDEX + data.NoOfCalDonePoints * 2 + 5]);
                
                if (constant == 0)
                {
                    data.CellConstant = electrodeEnString[0];
                }
                else if (constant == 1)
                {
                    data.CellConstant = electrodeEnString[1];
                }
                else if (constant == 2)
                {
                    data.CellConstant = electrodeEnString[2];
                }
                return data;
            }
            return null;
        }

        /// <summary>
        /// Returns null unless the keyword is "COND". Value/unit pairs from fields[7] are followed
        /// by one cal factor per point, the average factor, a temperature triple and the status.
        /// For N = 2 that gives values 7–10, factors 11–12, average 13, temperature 14–16 and
        /// status 17.
        /// </summary>
        private DeviceResponse GetCondCalibrationDataFor2000(string[] fields)
        {
            if (fields != null && fields[MODE_INDEX] == "COND")
            {
                CondCalibrationDataFor200 data = new CondCalibrationDataFor200();
                GetCalibrationDataCommon(data, fields);

                int index = 0;
                string calvalue = string.Empty;
                data.CalCondValues.Clear();
                data.CalFactorValues.Clear();
                for (int i = 0; i < data.NoOfCalDonePoints; i++)
                {
                    index = CAL_VALUE_INDEX + i * 2;
                    calvalue = Utility.GetStringValue(fields[index]) + " " + Utility.GetStringValue(fields[index + 1]);
                    data.CalCondValues.Add(calvalue);

                    // The factors start right after the 2N value fields, since 9 + 2(N−1) equals 7
                    // + 2N.
                    index = CON_SEGMENT_CF_INDEX_2000 + i + (data.NoOfCalDonePoints - 1) * 2;
                    data.CalFactorValues.Add(Utility.GetStringValue(fields[index]));
                }

                index = CON_AVERAGE_CF_INDEX_2000 + (data.NoOfCalDonePoints - 1) * 3;
                data.AverageCalFactor = Utility.GetStringValue(fields[index]);

                index = CON_CAL_TEMP_INDEX_2000 + (data.NoOfCalDonePoints - 1) * 3;
                data.CalTemperature = Utility.GetStringValue(fields[index]) + " " + Utility.GetStringValue(fields[index + 1]) + " (" + Utility.GetStringValue(fields[index + 2]) + ")";

                // The status code follows the three temperature fields.
                index = index + 3;
                int constant = Utility.GetIntValue(fields[index]);
                data.ElectrodeStatus = electrodeEnString[constant];
                return data;
            }
            return null;
        }

        /// <summary>
        /// Salinity reads fixed positions whatever N is: temperature 9–11, cal factor 12 and
        /// cell-constant code 13.
        /// </summary>
        private DeviceResponse GetSalinityCalibrationData(string[] fields)
        {
            if (fields != null && fields.Length >= SAL_FIELDS_COUNT)
            {
                SalinityCalibrationData data = new SalinityCalibrationData();
                data.NoOfCalDonePoints = Utility.GetIntValue(fields[CAL_POINTS_INDEX]);

                //Cal_date_time
                data.CalDateTime = Utility.GetStringValue(fields[DATE_INDEX]) != "" ? Utility.GetStringValue(fields[DATE_INDEX]) + " " + Utility.GetStringValue(fields[TIME_INDEX]) : "----";

                data.CalTemperature = Utility.GetStringValue(fields[9]) + " " +
                                        Utility.GetStringValue(fields[10]) + " (" +
                                        Utility.GetStringValue(fields[11]) + ")";
                List<string> salValues = new List<string>();
                for (int i = 1; i <= data.NoOfCalDonePoints; i++)
                {
                    // Each value joins fields[6+i] and fields[7+i] with no separator between them.
                    salValues.Add(Utility.GetStringValue(fields[CAL_POINTS_INDEX + i]) + Utility.GetStringValue(fields[CAL_POINTS_INDEX + i + 1]));
                }
                List<string> cfValues = new List<string>();
                cfValues.Add(Utility.GetStringValue(fields[12]));
                data.CalSalinityValues = salValues;
                data.CalFactorValues = cfValues;
                int constant = Utility.GetIntValue(fields[13]);
                
                if (constant == 0)
                {
                    data.CellConstant = electrodeEnString[0];
                }
                else if (constant == 1)
                {
                    data.CellConstant = electrodeEnString[1];
                }
                else if (constant == 2)
                {
                    data.CellConstant = electrodeEnString[2];
                }
                return data;
            }
            return null;
        }

        /// <summary>
        /// Fixed-layout DO reply, used for both DO modes, with value/unit pairs from fields[7].
        /// With one point, the span is at 9, temperature 10–12 and status 13. Otherwise the span is
        /// at 11, zero coefficient 12, temperature 13–15 and status 16.
        /// </summary>
        private DeviceResponse GetDOPercentCalibrationData(string[] fields)
        {
            if (fields != null && fields.Length > DOPER_FIELDS_COUNT1)
            {
                DOPercentCalibrationData data = new DOPercentCalibrationData();

                //Cal_date_time
                data.CalDateTime = Utility.GetStringValue(fields[DATE_INDEX]) + " " + Utility.GetStringValue(fields[TIME_INDEX]);

                //Number_of_Cal_done_points
                data.NoOfCalDonePoints = Utility.GetIntValue(fields[CAL_POINTS_INDEX]);

                List<string> doperValues = new List<string>();
                int constant = 0;
                for (int i = 1; i <= data.NoOfCalDonePoints; i++)
                {
                    doperValues.Add(Utility.GetStringValue(fields[CAL_POINTS_INDEX + i + i - 1]) + " " + Utility.GetStringValue(fields[CAL_POINTS_INDEX + i + i]));
                }
                data.CalValues = doperValues;

                // A one-point calibration has no zero coefficient, so "----" stands in for it and
                // the later fields sit earlier in the reply.
                if (data.NoOfCalDonePoints == 1)
                {
                    data.CalTemperature = Utility.GetStringValue(fields[10]) + " " +
                                                Utility.GetStringValue(fields[11]) +
                                                " (" + Utility.GetStringValue(fields[12]) + ")";
                    constant = Utility.GetIntValue(fields[13]);
                    data.SpanCoefficient = Utility.GetStringValue(fields[9]);
                    data.ZeroCoefficient = "----";
                }
                else
                {
                    data.CalTemperature = Utility.GetStringValue(fields[13]) + " " +
                                                Utility.GetStringValue(fields[14]) + " (" +
                                                Utility.GetStringValue(fields[15]) + ")";
                    constant = Utility.GetIntValue(fields[16]);
                    data.SpanCoefficient = Utility.GetStringValue(fields[11]);
                    data.ZeroCoefficient = Utility.GetStringValue(fields[12]);
                }

                // Codes outside 0–2 leave ElectrodeStatus unassigned.
                if (constant == 0)
                {
                    data.ElectrodeStatus = electrodeEnString[0];
                }
                else if (constant == 1)
                {
                    data.ElectrodeStatus = electrodeEnString[1];
                }
                else if (constant == 2)
                {
                    data.ElectrodeStatus = electrodeEnString[2];
                }

                return data;
            }
            return null;
        }

        /// <summary>
        /// Returns null unless the keyword is "DO". It uses the same fixed positions as the other
        /// DO parser, but indexes the status label directly.
        /// </summary>
        private DeviceResponse GetDOPercentCalibrationDataFor2000(string[] fields)
        {
            if (fields != null && fields[MODE_INDEX] == "DO")
            {
                DOPercentCalibrationDataFor2000 data = new DOPercentCalibrationDataFor2000();
                GetCalibrationDataCommon(data, fields);

                int index = 0;
                string calStr = string.Empty;
                data.CalValues.Clear();
                for (int i = 0; i < data.NoOfCalDonePoints; i++)
                {
                    index = DOPER_CAL_VALUES_INDEX_2000 + i * 2;
                    calStr = Utility.GetStringValue(fields[index]) + " " + Utility.GetStringValue(fields[index + 1]);
                    data.CalValues.Add(calStr);
                }

                if (data.NoOfCalDonePoints == 1)
                {
                    data.CalTemperature = Utility.GetStringValue(fields[10]) + " " +
                                                Utility.GetStringValue(fields[11]) +
                                                " (" + Utility.GetStringValue(fields[12]) + ")";
                    data.SpanCoefficient = Utility.GetStringValue(fields[9]);
                    data.ZeroCoefficient = "----";
                    // The index variable is reused to carry the status code, read from 13 for one
                    // point and from 16 otherwise.
                    index = Utility.GetIntValue(fields[13]);
                }
                else
                {
                    data.CalTemperature = Utility.GetStringValue(fields[13]) + " " +
                                                Utility.GetStringValue(fields[14]) + " (" +
                                                Utility.GetStringValue(fields[15]) + ")";
                    data.SpanCoefficient = Utility.GetStringValue(fields[11]);
                    data.ZeroCoefficient = Utility.GetStringValue(fields[12]);
                    index = Utility.GetIntValue(fields[16]);
                }
                data.ElectrodeStatus = electrodeEnString[index];
                return data;
            }
            return null;
        }
    }
}
