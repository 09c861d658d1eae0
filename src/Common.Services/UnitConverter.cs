/*
 * Converts measurement values between related units and gives display text for a unit. Convert
 * switches on the source unit and scales the value only for known pairs within conductivity,
 * concentration, resistance and temperature. Any other pair, including identical or unrelated
 * units, gives back the input unchanged rather than an error.
 */
namespace Common.Services
{
  /// <summary>
  /// Class UnitConverter
  /// </summary>
  public class UnitConverter
    {
        #region Public Methods

        /// <summary>
        /// Converts the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="unitFrom">The unit from.</param>
        /// <param name="unitTo">The unit to.</param>
        /// <returns>System.Single.</returns>
        public static float Convert(float value, Unit unitFrom, Unit unitTo)
        {
            switch (unitFrom)
            {
                case Unit.uS:
                    if (unitTo == Unit.mS)
                    {
                        // Example: 2500 μS becomes 2.5 mS.
                        return value / 1000;
                    }

                    // Reached when uS goes to any unit other than mS, leading to the unchanged
                    // return at the end.
                    break;

                case Unit.mS:
                    if (unitTo == Unit.uS)
                    {
                        return value * 1000;
                    }

                    break;

                case Unit.ppt:
                    if (unitTo == Unit.ppm)
                    {
                        // Example: 1.2 ppt becomes 1200 ppm.
                        return value * 1000;
                    }

                    break;

                case Unit.ppm:
                    if (unitTo == Unit.ppt)
                    {
                        return value / 1000;
                    }

                    break;

                case Unit.ohm:
                    if (unitTo == Unit.kiloohm)
                    {
                        // Example: 4700 Ω becomes about 4.7 kΩ; float arithmetic can leave a small
                        // rounding error.
                        return value * 0.001f;
                    }

                    if (unitTo == Unit.megaohm)
                    {
                        // Example: 2,000,000 Ω becomes 2 MΩ.
                        return value * 0.000001f;
                    }

                    break;

                case Unit.kiloohm:
                    if (unitTo == Unit.ohm)
                    {
                        return value * 1000;
                    }

                    if (unitTo == Unit.megaohm)
                    {
                        return value * 0.001f;
                    }

                    break;

                case Unit.megaohm:
                    if (unitTo == Unit.ohm)
                    {
                        // A float keeps about seven significant digits, so 18.2 MΩ comes out near
                        // 18,200,000 Ω with possible rounding in the last digits.
                        return value * 1000000;
                    }

                    if (unitTo == Unit.kiloohm)
                    {
                        return value * 1000;
                    }

                    break;

                case Unit.C:
                    //Temperature C to F
                    if (unitTo == Unit.F)
                    {
                        // Example: 25 °C gives 1.8 × 25 + 32 = 77 °F.
                        return ((1.8f * value) + 32);
                    }

                    break;

                case Unit.F:
                    //Temperature F to C
                    if (unitTo == Unit.C)
                    {
                        // Multiplies by a float approximation of 5/9: 212 °F gives 0.5555556 ×
                        // 180, about 100 °C.
                        return (0.5555556f * (value - 32));
                    }

                    break;
            }

            // Fallback for every pair without its own branch, including unitFrom equal to unitTo.
            return value;
        }
        /// <summary>
        /// Returns a symbol for units whose enum names differ from their usual text, "-" for None,
        /// and the enum member name for anything else, such as mS, ppm, C or F.
        /// </summary>
        public static string GetUnitDisplayName(Unit givenUnit)
        {
            if (givenUnit == Unit.RmV)
            {
                return "R.mV";
            }
            else if (givenUnit == Unit.mgL)
            {
                return "mg/L";
            }
            else if (givenUnit == Unit.Percent)
            {
                return "%";
            }
            else if (givenUnit == Unit.uS)
            {
                return "μS";
            }
            else if (givenUnit == Unit.ohm)
            {
                return "Ω";
            }
            else if (givenUnit == Unit.kiloohm)
            {
                return "KΩ";
            }
            else if (givenUnit == Unit.megaohm)
            {
                return "MΩ";
            }
            else if (givenUnit == Unit.None)
            {
                return "-";
            }
            else
            {
                return givenUnit.ToString();
            }
        }
        #endregion
    }
}
