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
            stValue = stValue?.Trim();
            if (string.IsNullOrEmpty(stValue))
                return 0;

            if (!stValue.Contains("e") && !stValue.Contains("E"))
                return decimal.Parse(stValue, CultureInfo.InvariantCulture);

            return (decimal)double.Parse(stValue, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
