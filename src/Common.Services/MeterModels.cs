/*
 * Maps meter model names to the measurement modes they support and to their product series. Each
 * private check uppercases the given name and compares it with fixed uppercase strings, so
 * matching ignores letter case but not spaces, hyphens or extra characters. The per-family checks
 * (pH, ion, EC, DO, PC, PD) are combined by series for Is220Series, Is1500Series and Is2000Series.
 * They are combined by family for GetMeasurementModes. A null name throws from ToUpper. An unknown
 * name gives null from GetMeasurementModes and false from every series check.
 */
using System.Collections.Generic;

namespace Common.Services
{
    public static class MeterModels
    {
        #region Private Variables

        /// <summary>
        /// Every constant is uppercase because each comparison is against modelName.ToUpper(); a
        /// constant containing a lowercase letter could never match.
        /// </summary>
        private static string PH220_G = "PH220";
        private static string PH220_J = "D220P";
        private static string PH220_CP = "PH260";

        private static string EC220_G = "EC220";
        private static string EC220_J = "D220C";
        private static string EC220_CP = "EC260";

        private static string DO220_G = "DO220";
        private static string DO220_J = "D220D";
        private static string DO220_CP = "DO260";

        private static string PC220_G = "PC220";
        private static string PC220_J = "D220PC";
        private static string PC220_CP = "PC260";
        /// <summary>
        /// The 220-series PC family has a fourth accepted name, so IsPcModelIn220series checks four
        /// strings instead of three.
        /// </summary>
        private static string PC220_IXRANIX = "K220PC";

        private static string PD220_G = "PD220";
        private static string PD220_J = "D220PD";
        private static string PD220_CP = "PD260";

        /// <summary>
        /// The 1500 series has exactly one name per family, so its checks are single comparisons.
        /// </summary>
        private static string PH1500 = "PH1500";
        private static string EC1500 = "EC1500";
        private static string DO1500 = "DO1500";
        private static string PD1500 = "PD1500";
        private static string PC1500 = "PC1500";


        /// <summary>
        /// The 2000 series has two names per family and is the only series with an ion family.
        /// </summary>
        private static string PH2000_G = "PH2000";
        private static string PH2000_J = "PH-SE";

        private static string ION2000_G = "ION2000";
        private static string ION2000_J = "F-2000PI";

        private static string EC2000_G = "EC2000";
        private static string EC2000_J = "F-2000C";

        private static string DO2000_G = "DO2000";
        private static string DO2000_J = "F-2000D";

        private static string PC2000_G = "PC2000";
        private static string PC2000_J = "F-2000PC";

        private static string PD2000_G = "PD2000";
        private static string PD2000_J = "F-2000PD";

        #endregion

        #region Methods
        //220 PH
        private static bool IsPhModelIn220series(string modelName)
        {
            // ToUpper follows the current culture and runs once per comparison; "ph260" becomes
            // "PH260" and matches, while "PH 220" with a space does not.
            return modelName.ToUpper() == PH220_G || modelName.ToUpper() == PH220_CP || modelName.ToUpper() == PH220_J;
        }
        //220 EC
        private static bool IsEcModelIn220series(string modelName)
        {
            return modelName.ToUpper() == EC220_G || modelName.ToUpper() == EC220_CP || modelName.ToUpper() == EC220_J;
        }
       //220 DO
        private static bool IsDoModelIn220series(string modelName)
        {
            return modelName.ToUpper() == DO220_G || modelName.ToUpper() == DO220_CP || modelName.ToUpper() == DO220_J;
        }
        //220 PC
        private static bool IsPcModelIn220series(string modelName)
        {
            return modelName.ToUpper() == PC220_G || modelName.ToUpper() == PC220_CP ||
                   modelName.ToUpper() == PC220_IXRANIX || modelName.ToUpper() == PC220_J;
        }
        //220 PD
        private static bool IsPdModelIn220series(string modelName)
        {
            return modelName.ToUpper() == PD220_G || modelName.ToUpper() == PD220_CP || modelName.ToUpper() == PD220_J;
        }
        //1500  PH
        private static bool IsPhModelIn1500series(string modelName)
        {
            // Exact match only: "PH1500A" or " PH1500" with a leading space returns false.
            return modelName.ToUpper() == PH1500;
        }
        //1500  EC
        private static bool IsEcModelIn1500series(string modelName)
        {
            return modelName.ToUpper() == EC1500;
        }
        //1500  DO
        private static bool IsDoModelIn1500series(string modelName)
        {
            return modelName.ToUpper() == DO1500;
        }
        //1500  PC
        private static bool IsPcModelIn1500series(string modelName)
        {
            return modelName.ToUpper() == PC1500;
        }
       //1500  PD
        private static bool IsPdModelIn1500series(string modelName)
        {
            return modelName.ToUpper() == PD1500;
        }

        //2000 PH
        private static bool IsPhModelIn2000series(string modelName)
        {
            // "PH-SE" is compared literally with its hyphen, so "PHSE" or "PH SE" returns false.
            return modelName.ToUpper() == PH2000_G || modelName.ToUpper() == PH2000_J ;
        }
        //2000 ION
        private static bool IsIonModelIn2000series(string modelName)
        {
            return modelName.ToUpper() == ION2000_G || modelName.ToUpper() == ION2000_J;
        }
        //2000 EC
        private static bool IsEcModelIn2000series(string modelName)
        {
            return modelName.ToUpper() == EC2000_G || modelName.ToUpper() == EC2000_J;
        }  
        //2000 DO
        private static bool IsDoModelIn2000series(string modelName)
        {
            return modelName.ToUpper() == DO2000_G || modelName.ToUpper() == DO2000_J;
        }         
        //2000 PC
        private static bool IsPcModelIn2000series(string modelName)
        {
            return modelName.ToUpper() == PC2000_G || modelName.ToUpper() == PC2000_J;
        }
       //2000 PD
        private static bool IsPdModelIn2000series(string modelName)
        {
            return modelName.ToUpper() == PD2000_G || modelName.ToUpper() == PD2000_J;
        }
        #endregion


        #region "Public Methods"

        /// <summary>
        /// Returns a new list on each call. Families are tested in the order pH, ion, EC, DO, PC,
        /// PD, and the first match wins. No name belongs to two families, so that order does not
        /// change the result. PC and PD models add ION only in the 2000 series. For example,
        /// "pc2000" yields seven modes: pH, mV, ION, Conductivity, TDS, Salinity, Resistivity.
        /// "PC220" yields the same six without ION.
        /// </summary>
        public static List<MeasurementMode> GetMeasurementModes(string meterModel)
        {
            var measurementModes = new List<MeasurementMode>();
           
            // 220 or 1500 or 2000
            if (IsPhModel(meterModel))
            {
                measurementModes.Add(MeasurementMode.pH);
                measurementModes.Add(MeasurementMode.mV);
            }
                
                // Only for  2000 series
            else if (IsIonModel(meterModel))
            {
                measurementModes.Add(MeasurementMode.pH);
                measurementModes.Add(MeasurementMode.mV);
                // Ion meters also get pH and mV, listed before ION.
                measurementModes.Add(MeasurementMode.ION);
            }
            // 220 or 1500 or 2000
            else if (IsEcModel(meterModel))
            {
                measurementModes.Add(MeasurementMode.Conductivity);
                measurementModes.Add(MeasurementMode.TDS);
                measurementModes.Add(MeasurementMode.Salinity);
                measurementModes.Add(MeasurementMode.Resistivity);
            }
            // 220 or 1500 or 2000
            else if (IsDoModel(meterModel))
            {
                measurementModes.Add(MeasurementMode.DOmgl);
                measurementModes.Add(MeasurementMode.DOPercent);
            }
            //220 or 1500 or 2000 
            else if (IsPcModel(meterModel))
            {
                measurementModes.Add(MeasurementMode.pH);
                measurementModes.Add(MeasurementMode.mV);

                // ION is placed between the pH modes and the conductivity modes, so the positions
                // of the later modes depend on the series.
                if (IsPcModelIn2000series(meterModel))
                {
                    measurementModes.Add(MeasurementMode.ION);
                }

                measurementModes.Add(MeasurementMode.Conductivity);
                measurementModes.Add(MeasurementMode.TDS);
                measurementModes.Add(MeasurementMode.Salinity);
                measurementModes.Add(MeasurementMode.Resistivity);
            }
            //220 or 1500 or 2000 
            else if (IsPdModel(meterModel))
            {
                measurementModes.Add(MeasurementMode.pH);
                measurementModes.Add(MeasurementMode.mV);

                // Example: "F-2000PD" gives pH, mV, ION, DOmgl, DOPercent; "PD1500" gives the four
                // without ION.
                if (IsPdModelIn2000series(meterModel))
                {
                    measurementModes.Add(MeasurementMode.ION);
                }

                measurementModes.Add(MeasurementMode.DOmgl);
                measurementModes.Add(MeasurementMode.DOPercent);
            }

            else
            {
                // An unmatched name yields null rather than an empty list, so callers must check
                // for null before iterating.
                measurementModes = null;
            }

            return measurementModes;
        }

        /// <summary>
        /// True when the name matches a pH model in any of the three series; the EC, DO, PC and PD
        /// checks below follow the same three-series pattern.
        /// </summary>
        private static bool IsPhModel(string modelName)
        {
            return IsPhModelIn220series(modelName) ||
                   IsPhModelIn1500series(modelName) ||
                   IsPhModelIn2000series(modelName);   
        }

        /// <summary>
        /// Ion models exist only in the 2000 series, so this is a single check.
        /// </summary>
        private static bool IsIonModel(string modelName)
        {
            return IsIonModelIn2000series(modelName);
        }

        private static bool IsEcModel(string modelName)
        {
            return IsEcModelIn220series(modelName) ||
                   IsEcModelIn1500series(modelName) ||
                   IsEcModelIn2000series(modelName);
        }   

        private static bool IsDoModel(string modelName)
        {
            return IsDoModelIn220series(modelName) ||
                   IsDoModelIn1500series(modelName) ||
                   IsDoModelIn2000series(modelName);
        }

        private static bool IsPcModel(string modelName)
        {
            return IsPcModelIn220series(modelName) ||
                   IsPcModelIn1500series(modelName) ||
                   IsPcModelIn2000series(modelName);
        }   

        private static bool IsPdModel(string modelName)
        {
            return IsPdModelIn220series(modelName) ||
                   IsPdModelIn1500series(modelName) ||
                   IsPdModelIn2000series(modelName);
        }

        /// <summary>
        /// True when the name matches any 220-series family; ion is not checked because the 220
        /// series has no ion model.
        /// </summary>
        public static bool Is220Series(string modelName)
        {
            return IsPhModelIn220series(modelName) ||
                   IsEcModelIn220series(modelName) ||
                   IsDoModelIn220series(modelName) ||
                   IsPcModelIn220series(modelName) ||
                   IsPdModelIn220series(modelName);
        }
        /// <summary>
        /// True only for one of the five single 1500-series names.
        /// </summary>
        public static bool Is1500Series(string modelName)
        {
            return IsPhModelIn1500series(modelName) ||
                   IsEcModelIn1500series(modelName) ||
                   IsDoModelIn1500series(modelName) ||
                   IsPcModelIn1500series(modelName) ||
                   IsPdModelIn1500series(modelName);
        }

        /// <summary>
        /// The only series check that includes the ion family, so "ION2000" or "F-2000PI" pass here
        /// and fail the other two.
        /// </summary>
        public static bool Is2000Series(string modelName)
        {
            return IsPhModelIn2000series(modelName) ||
                   IsIonModelIn2000series(modelName) ||
                   IsEcModelIn2000series(modelName) ||
                   IsDoModelIn2000series(modelName) ||
                   IsPcModelIn2000series(modelName) ||
                   IsPdModelIn2000series(modelName);
        }   
#endregion
    }
}
