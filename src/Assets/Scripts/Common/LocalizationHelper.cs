/*
 * Fills plural placeholders in localized text. Each placeholder has the form
 * "#N(form0;form1;...)". The value at position i replaces the i-th placeholder with the word form
 * that PluralCalculator picks for CurrentLanguage.Name. The form can be prefixed by the number
 * itself. Extra values or extra placeholders are left alone.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Assets.Scripts.Common;

namespace Assets.Scripts.Common
{
    public static class LocalizationHelper
    {
        /// <summary>
        /// Matches "#N(" followed by text with no parentheses and a closing ")"; nested parentheses
        /// never match.
        /// </summary>
        private const string NumericPattern = @"#N\(([^()]*)\)";

        /// <summary>
        /// Shared by both overloads: only its Name is read here, to choose the plural rule.
        /// </summary>
        public static LanguageInfo CurrentLanguage = new LanguageInfo();


        public static string UpdateLocalizedStringForNumericValue(string localizedString, bool insertNumericValue, params double[] numericValues)
        {
            var regex = new Regex(NumericPattern);
            var match = regex.Match(localizedString);

            for (int i = 0; i < numericValues.Length; i++)
            {
                if (!match.Success)
                {
                    break;
                }

                // "#N(apple;apples)" loses "#N" and both parentheses, then splits into ["apple",
                // "apples"].
                var pluralForms = match.Value.Substring(2)
                                       .Replace("(", string.Empty)
                                       .Replace(")", string.Empty)
                                       .Split(';');

                var v = numericValues[i];
                // Whole-valued doubles such as 3.0 go to the int rule as 3; values such as 2.5 use
                // the double rule.
                var isInteger = ((v % 1) == 0);
                var formattedResult = isInteger ? ChooseWordForm((int)numericValues[i], pluralForms) : ChooseWordForm(numericValues[i], pluralForms);
                // With insertNumericValue, 3 and "apples" become "3 apples"; otherwise only
                // "apples" is inserted.
                var potentialResult = insertNumericValue
                                          ? string.Format("{0} {1}", numericValues[i], formattedResult)
                                          : formattedResult;

                // Replace swaps every copy of this exact placeholder text, so two identical
                // placeholders both take the current value.
                localizedString = localizedString.Replace(match.Value, potentialResult);

                // NextMatch walks the original string, so earlier replacements do not shift later
                // matches.
                match = match.NextMatch();
            }

            return localizedString;
        }

        public static string UpdateLocalizedStringForNumericValue(string localizedString, bool insertNumericValue, params int[] numericValues)
        {
            var regex = new Regex(NumericPattern);
            var match = regex.Match(localizedString);

            for (int i = 0; i < numericValues.Length; i++)
            {
                if (!match.Success)
                {
                    break;
                }

                var pluralForms = match.Value.Substring(2)
                                       .Replace("(", string.Empty)
                                       .Replace(")", string.Empty)
                                       .Split(';');

                var formattedResult = ChooseWordForm(numericValues[i], pluralForms);
                var potentialResult = insertNumericValue
                                          ? string.Format("{0} {1}", numericValues[i], formattedResult)
                                          : formattedResult;

                localizedString = localizedString.Replace(match.Value, potentialResult);

                match = match.NextMatch();
            }

            return localizedString;
        }

        private static string ChooseWordForm(int numericValue, string[] pluralForms)
        {
            // An index beyond the supplied forms falls back to the first form, or to an empty
            // string if there are no forms.
            var index = PluralCalculator.CalcPluralForm(CurrentLanguage.Name, numericValue);

            if (index < pluralForms.Length)
            {
                return pluralForms[index];
            }

            return pluralForms.FirstOrDefault() ?? string.Empty;
        }

        private static string ChooseWordForm(double numericValue, string[] pluralForms)
        {
            var index = PluralCalculator.CalcPluralForm(CurrentLanguage.Name, numericValue);

            if (index < pluralForms.Length)
            {
                return pluralForms[index];
            }

            return pluralForms.FirstOrDefault() ?? string.Empty;
        }
    }
}
