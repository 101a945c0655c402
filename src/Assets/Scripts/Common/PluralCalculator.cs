/*
 * Numbers and language names become plural form indexes in two steps. GetRule first turns the name
 * into a rule: it trims the name, lowercases it and treats null as empty. The numeric overloads
 * then apply that rule. Whole numbers go through the long overload, while fractions get a
 * separate, simpler choice.
 */
using System;

namespace Assets.Scripts.Common
{
    /// <summary>
    /// Picks the index of the plural form for a number in a language, given by its English name
    /// ("English", "Russian", ...). The forms of a "#N(...)" pattern are listed in the order of
    /// the language's rule: one, few, many; an unknown language counts as English.
    /// </summary>
    public static class PluralCalculator
    {
        public static int CalcPluralForm(string language, int number)
        {
            // The int is widened to long, so every integer input follows the same rules.
            return CalcPluralForm(language, (long)number);
        }

        public static int CalcPluralForm(string language, double number)
        {
            var integral = Math.Truncate(number);
            // Whole values within long range use the integer rules, so 3.0 counts as 3. NaN, the
            // infinities and values too large for long fail this test and go to the fraction
            // branch.
            if (integral == number && Math.Abs(number) < long.MaxValue)
            {
                return CalcPluralForm(language, (long)number);
            }

            // Fractions: "1.5 hours", "1,5 heure", "1,5 часа".
            switch (GetRule(language))
            {
                case Rule.None:
                    return 0;
                case Rule.French:
                    // Only the integral part is compared: 1.5 gives 0 and 2.5 gives 1.
                    return Math.Abs(integral) < 2 ? 0 : 1;
                default:
                    // Every other rule uses form 1 for fractions. English 1.5 gives the plural
                    // form; Russian 1.5 gives the "few" form.
                    return 1;
            }
        }

        private static int CalcPluralForm(string language, long number)
        {
            var n = Math.Abs(number);
            var mod10 = n % 10;
            var mod100 = n % 100;

            switch (GetRule(language))
            {
                case Rule.None:
                    return 0;
                case Rule.French:
                    // Both 0 and 1 take form 0.
                    return n > 1 ? 1 : 0;
                case Rule.EastSlavic:
                    // Examples: 21 gives 0, 11 gives 2, 23 gives 1, 13 gives 2, 25 gives 2 and 0
                    // gives 2.
                    if (mod10 == 1 && mod100 != 11)
                        return 0;
                    if (mod10 >= 2 && mod10 <= 4 && (mod100 < 12 || mod100 > 14))
                        return 1;
                    return 2;
                case Rule.Polish:
                    // Only the number 1 itself takes form 0, so 21 gives 2 while 22 gives 1.
                    if (n == 1)
                        return 0;
                    if (mod10 >= 2 && mod10 <= 4 && (mod100 < 12 || mod100 > 14))
                        return 1;
                    return 2;
                case Rule.Czech:
                    if (n == 1)
                        return 0;
                    // No remainders are used: only 2 to 4 give form 1, so 22 gives 2.
                    if (n >= 2 && n <= 4)
                        return 1;
                    return 2;
                default:
                    return n == 1 ? 0 : 1;
            }
        }

        private enum Rule
        {
            English,
            None,
            French,
            EastSlavic,
            Polish,
            Czech
        }

        private static Rule GetRule(string language)
        {
            // Unknown, null or empty names fall through to English, where 1 gives 0 and every
            // other number gives 1.
            switch ((language ?? string.Empty).Trim().ToLowerInvariant())
            {
                case "chinese":
                case "japanese":
                case "korean":
                case "thai":
                case "vietnamese":
                case "indonesian":
                case "malay":
                    return Rule.None;
                case "french":
                case "portuguese":
                    return Rule.French;
                case "russian":
                case "ukrainian":
                case "belarusian":
                case "serbian":
                case "croatian":
                    return Rule.EastSlavic;
                case "polish":
                    return Rule.Polish;
                case "czech":
                case "slovak":
                    return Rule.Czech;
                default:
                    return Rule.English;
            }
        }
    }
}
