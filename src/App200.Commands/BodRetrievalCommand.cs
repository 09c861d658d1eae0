/*
 * Builds the request string for BOD retrieval and turns the meter's reply into a typed result. The
 * BodMode given to the constructor picks both the request and the parsing branch, so an instance
 * should only parse replies to its own request. Utility.ParseMessage splits the reply into tokens.
 * A reply that is null, too short or in an unmatched mode comes back as UnknownData holding the
 * raw message. The excel branch also reads the meter model from the shared GlobalData.MeterInfo to
 * decide whether the 2000 series fields must be present.
 */
using Common.Services;
namespace App200.Commands
{
    public class BodRetrievalCommand : IGetBodRetrievalCommand
    {
        private const int START_INDEX = 0;
        private const int SYSINFO_FIELDS_COUNT = 5;
        private const int START_BOD_DATE_INDEX = 3;
        /// <summary>
        /// A BOD reply with exactly 15 tokens has no seed fields. With more tokens, the seed volume
        /// and seed BOD are read from index 15 on.
        /// </summary>
        private const int COUNT_BOD_WITHOUT_SEED = 15;

        /// <summary>
        /// Set once in the constructor. It selects both the request sent and how the reply is
        /// decoded.
        /// </summary>
        private BodMode mode;

        internal BodRetrievalCommand(BodMode mode)
        {
            this.mode = mode;
        }

        public string GetCommandString()
        {
            // Any mode other than bod_excel sends the same GETBOD request as bod_load.
            // ParseResponse, however, decodes only bod_load and bod_excel replies.
            if (this.mode == BodMode.bod_load)
            {
                return "GETBOD\r";
            }
            else if (this.mode == BodMode.bod_excel)
            {
				// This reply is a measurement record rather than a BOD record, so ParseResponse
				// reads it by ReadDOIndex positions instead of a running index.
				return "GETMEAS 1 9\r";
            }
            else 
            {
                return "GETBOD\r";
            }
        }

        public DeviceResponse ParseResponse(string message)
        {
            // Returned only from the bod_load branch. The excel branch builds and returns its own
            // BodExcelData.
            BodLoadData data = new BodLoadData();

            int index = START_INDEX;

            string[] tokens = Utility.ParseMessage(message);            
			// Past this length check, each branch checks the length its fixed indexes need: the
			// BOD branch reads up to index 14 before the seed, and the log branch up to 9, or 13
			// on 2000 series.
			if (tokens != null && tokens.Length > SYSINFO_FIELDS_COUNT)
			{
				switch (this.mode)
				{					
					case BodMode.bod_load:
						if (tokens.Length < COUNT_BOD_WITHOUT_SEED)
						{
							return new UnknownData(message);
						}
						// Reading starts at token 3. The start date and time are tokens 3 and 4,
						// and the end date and time are tokens 5 and 6. BOD value through minimum
						// end DO are tokens 7 to 14, which leaves index at 15 for the optional
						// seed fields.
						index = START_BOD_DATE_INDEX;
						data.BodStartDateTime = Utility.GetStringValue(tokens[index++]) + " " + Utility.GetStringValue(tokens[index++]);
						data.BodEndDateTime = Utility.GetStringValue(tokens[index++]) + " " + Utility.GetStringValue(tokens[index++]);
						data.BodValue = Utility.GetStringValue(tokens[index++]);
						data.InitialDo = Utility.GetStringValue(tokens[index++]);
						data.InitialTemp = Utility.GetStringValue(tokens[index++]);
						data.FinalDo = Utility.GetStringValue(tokens[index++]);
						data.FinalTemp = Utility.GetStringValue(tokens[index++]);
						data.SettingSampleVolume = Utility.GetStringValue(tokens[index++]);
						data.SettingBottleVolume = Utility.GetStringValue(tokens[index++]);
						data.SettingMinEndDo = Utility.GetStringValue(tokens[index++]);
                        // If there are no seed tokens, both seed settings are set to "-" rather
                        // than left null.
                        if (tokens.Length > COUNT_BOD_WITHOUT_SEED)
                        {
                            data.SettingSeedVolume = Utility.GetStringValue(tokens[index++]);
                            data.SettingSeedBod = Utility.GetStringValue(tokens[index++]);
                        }
                        else
                        {
                            data.SettingSeedVolume = "-";
                            data.SettingSeedBod = "-";
                        }
                        // The raw reply is kept alongside the parsed fields.
                        data.ReceivedData = message;
						break;
					case BodMode.bod_excel:
						// TEMP_UNIT must be present on every model. On 2000 series models
						// PRES_VALUE must also be present, because the salinity and pressure reads
						// below need it.
						if (tokens.Length <= (int)ReadDOIndex.TEMP_UNIT || (MeterModels.Is2000Series(GlobalData.MeterInfo.MeterModel) && tokens.Length <= (int)ReadDOIndex.PRES_VALUE))
						{
							return new UnknownData(message);
						}
						BodExcelData excelData = new BodExcelData();
						excelData.UnitType = Utility.GetStringValue(tokens[(int)ReadDOIndex.UNIT_TYPE]);
						excelData.SerialNumber = Utility.GetStringValue(tokens[(int)ReadDOIndex.SERIAL_NUMBER]);
						excelData.FirmwareVersion = Utility.GetStringValue(tokens[(int)ReadDOIndex.FIRMWARE_VER]);
						excelData.MeasMode = Utility.GetStringValue(tokens[(int)ReadDOIndex.MEAS_MODE]);
						excelData.Meas = Utility.GetStringValue(tokens[(int)ReadDOIndex.MEAS_VALUE]);
						excelData.Time = Utility.GetStringValue(tokens[(int)ReadDOIndex.TIME_YMD]) + " " + Utility.GetStringValue(tokens[(int)ReadDOIndex.TIME_HMS]);

						excelData.TempUnit = Utility.GetStringValue(tokens[(int)ReadDOIndex.TEMP_UNIT]);
						// A Fahrenheit reading is turned into Celsius to one decimal place, for
						// example 68 F gives 20.0 C. Any other unit is kept as sent.
						if (excelData.TempUnit == "F")
						{
							excelData.Temp = (((5d * (Utility.GetFloatValue(tokens[(int)ReadDOIndex.TEMP_VALUE]) - 32d)) / 9d).ToString("0.0"));
							excelData.TempUnit = "C";
						}
						else
						{
							excelData.Temp = Utility.GetStringValue(tokens[(int)ReadDOIndex.TEMP_VALUE]);
						}

                        // Salinity and pressure are filled only for 2000 series models. On other
                        // models they stay unset.
                        if (MeterModels.Is2000Series(GlobalData.MeterInfo.MeterModel))
                        {
                            excelData.Sal = Utility.GetStringValue(tokens[(int)ReadDOIndex.SAL_VALUE]);
                            excelData.Pres = Utility.GetStringValue(tokens[(int)ReadDOIndex.PRES_VALUE]);
                        }
						return excelData;					
					default:
						return new UnknownData(message);
				}

				// Only the bod_load branch reaches this line. Every other branch returns inside
				// the switch.
				return data;
			}
            return new UnknownData(message);
        }
    }
}
