/*
 * Base for one measurement reading: value, temperature, status and position fields, plus a
 * protected mode that callers read through Mode. The virtual column-header and cell-value methods
 * for live, offline, log and 2000-series data return empty collections here. They yield entries
 * only where a subclass overrides them. GetTemperatureUnit is the one unit method with real logic
 * at this level.
 */
using System;
using System.Collections.Generic;
using Common.Services;

namespace Common.Services
{ 
    /// <summary>
    /// MeasurementData
    /// </summary>
    public class MeasurementData : DeviceResponse
    {
        #region Public Fields

        public string SampleId;
        public string DateTime;

        public float Value;
        public string ValueString;
        public string ValueUnit;

        public float Temperature;
        public string TemperatureString;
        public string TemperatureUnit;

        public string Status;
        public string StableStatus;
        public int DataPosition;
        public float Salinity;
        public float Pressure;



        #endregion
        #region Member Variable

        /// <summary>
        /// Nothing in this class assigns it, so it keeps the enum's default value unless a subclass
        /// sets it.
        /// </summary>
        protected MeasurementMode mode;

        #endregion


        #region Properties

        public MeasurementMode Mode
        {
            get { return mode; }
        }

        #endregion


        #region Public Methods

        public virtual Dictionary<string, int> GetColumns()
        {
            return new Dictionary<string, int>();
        }
        public virtual Dictionary<string, int> GetColumnsOffLineData()
        {
            return new Dictionary<string, int>();
        }
        public virtual Dictionary<string, int> GetColumnsDologData()
        {
            return new Dictionary<string, int>();
        }

        public virtual List<string> GetColumnValues()
        {
            return new List<string>();
        }
        public virtual List<string> GetColumnValuesFor2000()
        {
            return new List<string>();
        }
        public virtual List<string> GetOffLineDataColumnValues()
        {
            return new List<string>();
        }
        public virtual List<string> GetDologDataColumnValues()
        {
            return new List<string>();
        }
        
        /// <summary>
        /// Returns Value unchanged here; an override can report the value in another unit.
        /// </summary>
        public virtual float GetBaseValue()
        {
            return Value;
        }

        public virtual Unit GetBaseUnit()
        {
            return Unit.None;
        }

        public virtual Unit GetCurrentUnit()
        {
            return Unit.None;
        }

        public virtual Unit GetTemperatureUnit()
        {
            // Only "F", in any letter case, maps to Fahrenheit; every other text, including "" and
            // "K", falls to Celsius. TemperatureUnit must not be null, since Equals is called on
            // it.
            if (TemperatureUnit.Equals("F", StringComparison.InvariantCultureIgnoreCase))
            {
                return Unit.F;
            }
            else
            {
                return Unit.C;
            }
        }

        #endregion
    }
}
