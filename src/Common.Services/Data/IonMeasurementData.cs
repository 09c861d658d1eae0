/*
 * Holds an ion reading and supplies headers and row cells for a live table with ion, mV and
 * temperature columns and for an offline table. The live row puts value and unit in one cell. The
 * offline row keeps them apart to match its "Data Value" and "Data Unit" headers.
 */
using System.Collections.Generic;

namespace Common.Services.Data {
    public class IonMeasurementData : MeasurementData {
        #region Members
        public string MvValue;
        public string MvUnit;
        #endregion
        #region Methods

        public IonMeasurementData() {
            // Sets the inherited mode field to ION.
            mode = MeasurementMode.ION;
        }

        public override Dictionary<string, int> GetColumns() {
            return new Dictionary<string, int> {
                {"Date/Time",140},
                {"ION",100},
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

            // "OR" shows as "Over Range" with no unit; otherwise value and unit are joined with a
            // space, so "12.5" and unit U give "12.5 U".
            if (ValueString == "OR")
                list.Add("Over Range");
            else
                list.Add(ValueString + " " + ValueUnit);

            // MvValue fills the mV column as it is, with MvUnit not appended.
            list.Add(MvValue);            
            list.Add(TemperatureString + " " + TemperatureUnit + " (" + Status + ")");

            return list;
        }
        public override List<string> GetOffLineDataColumnValues() {
            List<string> list = new List<string>();
            list.Add(DataPosition.ToString());
            list.Add(DateTime.ToString());
            list.Add("ION");
            if (ValueString == "OR")
                list.Add("Over Range");
            else
                list.Add(ValueString);
            list.Add(ValueUnit);
            list.Add(TemperatureString + " " + TemperatureUnit + " (" + Status + ")");
            return list;
        }
        #endregion
    }
}
