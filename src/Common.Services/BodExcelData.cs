/*
 * Carries one BOD reading as a flat record of strings, and GetDataValues pairs each field with a
 * fixed label. Callers can then write label/value rows without knowing the fields. Because it
 * overrides LoadData.GetDataValues, code holding a LoadData gets these sixteen pairs.
 */
using System.Collections.Generic;

namespace Common.Services
{
    public class BodExcelData: LoadData
    {
        #region Public Fields

        public string UnitType;
        public string SerialNumber;
        public string FirmwareVersion;
        public string Time;
        public string MeasMode;
        public string Meas;
        public string MeasUnit;
        public string Temp;
        public string TempUnit;
        public string TempComp;
        public string Sal;
        public string SalUnit;
        public string Pres;
        public string PresUnit;
        public string ElectrodeStatus;
        public string StabilityStatus;

        #endregion


        #region Public Methods

        /// <summary>
        /// Builds a new dictionary on each call, and fields that were never set go in as null
        /// values. Labels must stay distinct, because the collection initializer calls Add and a
        /// repeated key throws ArgumentException.
        /// </summary>
        public override Dictionary<string, string> GetDataValues()
        {
            var attributesStatus = new Dictionary<string, string>
            {
                {"Unit type", UnitType},
                {"Serial No", SerialNumber},
                {"Firmware Ver", FirmwareVersion},
                {"Date and Time", Time},
                {"Meas mode", MeasMode},
                {"Meas value", Meas},
                {"Meas unit", MeasUnit},       
                {"Temperature", Temp},
                {"Temp unit", TempUnit},
                {"Temp comp", TempComp},
                {"Salinity", Sal},
                {"Sal unit", SalUnit},      
                {"Pressure", Pres},
                {"Press unit", PresUnit},
                {"Electrode status", ElectrodeStatus},
                {"Stability status", StabilityStatus},
            };

            return attributesStatus;
        }

        #endregion
    }
}
