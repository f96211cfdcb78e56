/*
 * Converts weights between ounces, pounds, grams and kilograms using fixed factors of 28.3495 g
 * per ounce, 453.592 g per pound and 16 ounces per pound. Each direct method converts one pair of
 * units. Dynamic normalises two unit names and dispatches to the matching method.
 */
namespace TorvoVex
{
    public static class WeightConverter
    {
        /// <summary>
        /// Dynamic compares against these exact names with ordinal, case-sensitive equality, so
        /// "grams" or "KG" are not recognised.
        /// </summary>
        private const string OUNCES = "Ounces";
        private const string POUNDS = "Pounds";
        private const string GRAMS = "Grams";
        private const string KILOGRAMS = "Kilograms";

        public static double GramsToOunces(double grams)
        {
            return grams / 28.3495;
        }

        public static double OuncesToGrams(double ounces)
        {
            return ounces * 28.3495;
        }

        public static double GramsToPounds(double grams)
        {
            return grams / 453.592;
        }

        public static double PoundsToGrams(double pounds)
        {
            return pounds * 453.592;
        }

        public static double KilogramsToOunces(double kg)
        {
            // Goes through grams: 1 kg gives 1000 / 28.3495, about 35.27 oz.
            return kg * 1000 / 28.3495;
        }

        public static double OuncesToKilograms(double ounces)
        {
            return ounces * 28.3495 / 1000;
        }

        public static double GramsToKilograms(double grams)
        {
            return grams / 1000;
        }

        public static double KilogramsToGrams(double kg)
        {
            return kg * 1000;
        }

        public static double KilogramsToPounds(double kg)
        {
            // 1 kg gives 1000 / 453.592, about 2.2046 lb.
            return kg * 1000 / 453.592;
        }

        public static double PoundsToKilograms(double pounds)
        {
            return pounds * 453.592 / 1000;
        }
        public static double OuncesToPounds(double ounces)
        {
            // Because 16 × 28.3495 equals 453.592 exactly, dividing by 16 agrees with converting
            // through grams. For example, 32 oz gives 2 lb either way.
            return ounces / 16;
        }
        public static double PoundsToOunces(double pounds)
        {
            return pounds * 16;
        }

        /// <summary>
        /// Trims both names, so a null name throws from Trim. Only the short forms "kg" and "lbs"
        /// are mapped to full names; the other units must be spelled exactly as the constants.
        /// </summary>
        public static double Dynamic(double value, string stUnitIn, string stUnitOut)
        {
            stUnitIn = stUnitIn.Trim();
            stUnitOut = stUnitOut.Trim();
            if (stUnitIn == "kg") stUnitIn = KILOGRAMS;
            if (stUnitOut == "kg") stUnitOut = KILOGRAMS;

            if (stUnitIn == "lbs") stUnitIn = POUNDS;
            if (stUnitOut == "lbs") stUnitOut = POUNDS;

            // This check runs after normalisation, so "kg" to "Kilograms" returns the value
            // unchanged. Any two identical names return early, even a unit this class does not
            // otherwise handle.
            if (stUnitIn == stUnitOut) return value;

            if (stUnitIn == POUNDS)
            {
                if (stUnitOut == OUNCES) return PoundsToOunces(value);
                if (stUnitOut == GRAMS) return PoundsToGrams(value);
                if (stUnitOut == KILOGRAMS) return PoundsToKilograms(value);
            }
            else if (stUnitIn == OUNCES)
            {
                if (stUnitOut == POUNDS) return OuncesToPounds(value);
                if (stUnitOut == GRAMS) return OuncesToGrams(value);
                if (stUnitOut == KILOGRAMS) return OuncesToKilograms(value);
            }
            else if (stUnitIn == GRAMS)
            {
                if (stUnitOut == OUNCES) return GramsToOunces(value);
                if (stUnitOut == POUNDS) return GramsToPounds(value);
                if (stUnitOut == KILOGRAMS) return GramsToKilograms(value);
            }
            else if (stUnitIn == KILOGRAMS)
            {
                if (stUnitOut == OUNCES) return KilogramsToOunces(value);
                if (stUnitOut == POUNDS) return KilogramsToPounds(value);
                if (stUnitOut == GRAMS) return KilogramsToGrams(value);
            }

            // Reached when either unit is unknown. The message shows the normalised names, for
            // example "Stone" => "Grams".
            throw new System.InvalidOperationException("Invalid weight conversion units: \"" + stUnitIn + "\" => \"" + stUnitOut + "\"");
        }
    }

}
