/*
 * Turns typed text into a number string bounded by a maximum or a min/max range and formatted by
 * StringUtils.FormattedFloat; the two methods differ in what unparsable text returns.
 */
namespace SelteTec.DRANEDOR.Utils
{
    public class MathUtils
    {
        public MathUtils()
        {
        }

        public static string EnforceMaxOnDoubleEntryTextChanged(string value, double max, int decimalPlaces = 0)
        {
            try
            {
                var input = double.Parse(value);
                // Only the upper bound applies while typing, so a partly typed value below any
                // minimum is left alone; a value over max returns max without decimal formatting,
                // e.g. "7.25" with max 5 gives "5".
                if (input > max)
                {
                    return max.ToString();
                }
                else
                {
                    return StringUtils.FormattedFloat(input, decimalPlaces);
                }

            }
            catch
            {
                return null;// should display empty
            }
        }

        public static string EnforceMinMaxOnDoubleEntryTextCompleted(string value, double min, double max, int decimalPlaces = 0)
        {
            try
            {
                var input = double.Parse(value);

                if (input > max)
                {
                    return max.ToString();
                }
                else if (input < min)
                {
                    return min.ToString();
                }
                else
                {
                    return StringUtils.FormattedFloat(input, decimalPlaces);
                }

            }
            catch
            {
                // Empty or unparsable text falls back to min here, unlike the null returned while
                // typing.
                return min.ToString();
            }
        }

    }
}
