using System.Globalization;

namespace TorvoVex
{
    /// <summary>
    /// Helpers shared by the back end and the modules (QualeMex imports it with using static).
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// Parses a number that may come in exponent form ("1.5E3"); null or empty gives 0.
        /// </summary>
        public static decimal ParseDecimalSciFi(string stValue)
        {
            decimal dValue = 0;

            stValue = stValue?.Trim();
            if (string.IsNullOrEmpty(stValue))
            {
                // Null, empty or whitespace input yields 0 rather than an exception.
                return dValue;
            }

            // Without an exponent, decimal.Parse keeps full decimal precision. For example,
            // "1,234.5" gives 1234.5, since the invariant culture allows thousands separators.
            if (!stValue.Contains("e") && !stValue.Contains("E"))
            {
                return decimal.Parse(stValue, CultureInfo.InvariantCulture);
            }

            // Exponent forms go through double, so only about 15 to 17 significant digits survive;
            // "1.5E3" gives 1500. The cast throws OverflowException outside the decimal range.
            return (decimal)double.Parse(stValue, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
