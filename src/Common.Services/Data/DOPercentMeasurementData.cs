/*
 * Holds a DO percent reading and supplies headers and row cells for a live table and for an
 * offline table whose mode column reads "DO(%)". Each values method returns its cells in the order
 * of its table's headers.
 */
using System;
using System.Collections.Generic;

namespace Common.Services.Data {
    public class DOPercentMeasurementData : MeasurementData {
        #region Members
        public float SalinityValue;
        public string SalinityUnit;
        #endregion

        #region Methods

        public DOPercentMeasurementData() {
            // Sets the inherited mode field to DOPercent.
            mode = MeasurementMode.DOPercent;
        }

        /// <summary>
        /// Returns four headers, each with an integer: the date column gets 140 and the rest get
        /// 100.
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

            // "OR" is replaced with "Over Range", and every other value string is shown unchanged.
            if (ValueString == "OR")
                list.Add("Over Range");
            else
                list.Add(ValueString);

            list.Add(ValueUnit);
            // One cell joins temperature, unit and Status, so "25.0", "C" and S become "25.0 C
            // (S)".
            list.Add(TemperatureString + " " + TemperatureUnit + " (" + Status + ")");

            return list;
        }

        public override List<string> GetOffLineDataColumnValues() {
            List<string> list = new List<string>();
            // The offline row starts with DataPosition, matching the "Location No" header.
            list.Add(DataPosition.ToString());
            list.Add(DateTime.ToString());
            list.Add("DO(%)");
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
