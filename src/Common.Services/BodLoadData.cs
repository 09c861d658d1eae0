/*
 * Holds a BOD test result and the settings used for it, all as strings. By overriding
 * LoadData.GetDataValues it turns them into twelve label/value pairs. The volume labels carry
 * "[mL]" in their text, since the values are plain strings without units.
 */
using System.Collections.Generic;

namespace Common.Services
{
    public class BodLoadData : LoadData
    {
        #region "Public Fields"

        public string BodStartDateTime;
        public string BodEndDateTime;
        public string BodValue;
        public string InitialDo;
        public string FinalDo;
        public string InitialTemp;
        public string FinalTemp;
        public string SettingSampleVolume;
        public string SettingBottleVolume;
        public string SettingMinEndDo;
        public string SettingSeedVolume;
        public string SettingSeedBod;

        #endregion


        #region Public Methods

        /// <summary>
        /// Initial Temp is listed before Final DO, which differs from the field order. Keys must
        /// stay unique because Add throws on a duplicate, while null field values are kept as null.
        /// </summary>
        public override Dictionary<string, string> GetDataValues()
        {
            var attributesStatus = new Dictionary<string, string>
            {
                {"Start Date/Time", BodStartDateTime},
                {"End Date/Time", BodEndDateTime},
                {"BOD", BodValue},
                {"Initial DO", InitialDo},
                {"Initial Temp", InitialTemp},
                {"Final DO", FinalDo},       
                {"Final Temp", FinalTemp},
                {"Sample Volume[mL]", SettingSampleVolume},
                {"Bottle Volume[mL]", SettingBottleVolume},
                {"Sample Min DO", SettingMinEndDo},
                {"Seed Volume[mL]", SettingSeedVolume},
                {"Seed BOD", SettingSeedBod},
            };

            return attributesStatus;
        }

        #endregion
    }
}
