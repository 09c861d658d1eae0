/*
 * Holds a pH reading and supplies headers and row cells for a live table with pH, mV and
 * temperature columns and for an offline table labelled "pH". Each values method returns cells in
 * the order of its headers and translates out-of-range codes.
 */
using System.Collections.Generic;

namespace Common.Services.Data {
    public class PhMeasurementData : MeasurementData {
        #region Members
        public string MvValue;
        public string MvUnit;
        #endregion
        #region Methods

        public PhMeasurementData() {
            // Sets the inherited mode field to pH.
            mode = MeasurementMode.pH;
        }

        public override Dictionary<string, int> GetColumns() {
            return new Dictionary<string, int> {
                {"Date/Time",140},
                {"pH",100},
                {"mV",100},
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

        public override List<string> GetColumnValues() {
            List<string> list = new List<string>();
            list.Add(DateTime.ToString());

            // "OR" becomes "Over Range" and "UR" becomes "Under Range", and other strings are
            // shown unchanged.
            if (ValueString == "OR")
                list.Add("Over Range");
            else if (ValueString == "UR")
                list.Add("Under Range");
            else
                list.Add(ValueString);

            // The mV column takes MvValue as it is, without MvUnit.
            list.Add(MvValue);
            list.Add(TemperatureString + " " + TemperatureUnit + " (" + Status + ")");

            return list;
        }

        public override List<string> GetOffLineDataColumnValues() {
            List<string> list = new List<string>();
            list.Add(DataPosition.ToString());
            list.Add(DateTime.ToString());
            // The offline row puts ValueUnit, not an mV value, in its unit column.
            list.Add("pH");
            if (ValueString == "OR")
                list.Add("Over Range");
            else if (ValueString == "UR")
                list.Add("Under Range");
            else
                list.Add(ValueString);
            list.Add(ValueUnit);
            // The temperature cell reads like "25.0 C (S)" for temperature, unit and Status.
            list.Add(TemperatureString + " " + TemperatureUnit + " (" + Status + ")");
            return list;
        }
        #endregion
    }
}
