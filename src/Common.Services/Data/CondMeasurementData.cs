/*
 * Holds a conductivity reading and supplies headers and row cells for a live table and for an
 * offline table that adds location number and mode name. Each values method returns its cells in
 * the order of its header method.
 */
using System;
using System.Collections.Generic;

namespace Common.Services.Data {
    public class CondMeasurementData : MeasurementData {
        #region Members
        public string Range;
        public string cell;
        public string t_Cff;        
        public string t_Ref;
        public string t_Ref_Unit;
        #endregion

        #region Methods
        public CondMeasurementData() {
            // Sets the inherited mode field to Conductivity.
            mode = MeasurementMode.Conductivity;
        }

        /// <summary>
        /// Returns four headers, each paired with an integer: 140 for the date column and 100 for
        /// the rest.
        /// </summary>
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

        public override List<string> GetColumnValues() {
            List<string> list = new List<string>();
            list.Add(DateTime.ToString());

            // The code "OR" is shown as "Over Range"; any other string, empty included, passes
            // through unchanged.
            if (ValueString == "OR")
                list.Add("Over Range");
            else
                list.Add(ValueString);

            list.Add(ValueUnit);
            // Temperature, unit and Status share one cell, so "25.0", "C" and status S give "25.0
            // C (S)".
            list.Add(TemperatureString + " " + TemperatureUnit + " (" + Status + ")");

            return list;
        }

        public override List<string> GetOffLineDataColumnValues() {
            List<string> list = new List<string>();
            list.Add(DataPosition.ToString());
            list.Add(DateTime.ToString());
            // The mode column holds a fixed label, and value and unit go in separate cells here.
            list.Add("Conductivity");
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
