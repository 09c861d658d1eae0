/*
 * Holds a dissolved-oxygen reading and fills three tables: live, offline, and a log table with
 * salinity and pressure columns. Each header method has a matching values method that returns
 * cells in the same order. The log row converts Fahrenheit to Celsius to fit its fixed ℃ header.
 * It also reads the meter model from GlobalData to decide whether salinity and pressure are
 * filled.
 */
using System.Collections.Generic;

namespace Common.Services.Data {
    public class DOMglMeasurementData : MeasurementData {
        #region Members
        public string PressureUnit;
        #endregion

        #region Methods
        public DOMglMeasurementData() {
            mode = MeasurementMode.DOmgl;
        }

        public override Dictionary<string, int> GetColumns() {
            return new Dictionary<string, int> {
                {"Date/Time",140},
                {"Value",100},
                {"Unit",100},
                {"Temperature",100}
            };
        }

        public override Dictionary<string, int> GetColumnsOffLineData() {
            return new Dictionary<string, int>() { 
                {"Location No",80},
                {"Date/Time",140},
                {"Mode",100},
                {"Data Value",100},
                {"Data Unit",100},
                {"Temperature",100}
            };
        }

        /// <summary>
        /// The first header is an empty string paired with 25, and GetDologDataColumnValues puts an
        /// empty cell in that slot.
        /// </summary>
        public override Dictionary<string, int> GetColumnsDologData() {
            return new Dictionary<string, int>() { 
                {"",25},      
                {"Location No",80},
                {"Date/Time",140},
                {"DO Value[mg/L]",100},
                {"Temperature[℃]",100},
                {"Salinity[ppt]",100},
                {"Pressure[kPa]",100}
            };
        }

        public override List<string> GetColumnValues() {
            List<string> list = new List<string>();
            list.Add(DateTime.ToString());

            if (ValueString == "OR")
                list.Add("Over Range");
            else
                list.Add(ValueString);

            list.Add(ValueUnit);
            list.Add(TemperatureString + " " + TemperatureUnit + " (" + Status + ")");

            return list;
        }

        public override List<string> GetOffLineDataColumnValues() {
            List<string> list = new List<string>();
            list.Add(DataPosition.ToString());
            list.Add(DateTime.ToString());
            list.Add("DO(mg/L)");
            if (ValueString == "OR")
                list.Add("Over Range");
            else
                list.Add(ValueString);
            list.Add(ValueUnit);
            list.Add(TemperatureString + " " + TemperatureUnit + " (" + Status + ")");
            return list;
        }

        /// <summary>
        /// Builds seven cells to match the seven log headers, and ValueString is copied as is, with
        /// no "OR" substitution.
        /// </summary>
        public override List<string> GetDologDataColumnValues() {
            List<string> list = new List<string>() {
                {""},
                {DataPosition.ToString()},
                {DateTime.ToString()},
                {ValueString}
            };

            // Only "F" triggers conversion, so 77 F gives 5 × (77 − 32) / 9 = 25, written "25.0";
            // any other unit string leaves the temperature text as it is.
            if (TemperatureUnit == "F") {
                list.Add((5d * (Utility.GetFloatValue(TemperatureString) - 32d) / 9d).ToString("0.0"));
            }
            else {
                list.Add(TemperatureString);
            }

            // When Is2000Series is false for the global meter model, two empty cells are added so
            // the row still has seven entries.
            if (MeterModels.Is2000Series(GlobalData.MeterInfo.MeterModel)) {
                list.Add(Salinity.ToString());
                list.Add(Pressure.ToString());
            }
            else {
                list.Add("");
                list.Add("");
            }

            return list;
        }
        #endregion
    }
}
