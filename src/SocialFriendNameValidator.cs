/*
 * Cleans friend names for display. One method drops UTF-16 surrogate chars. The other replaces
 * escaped code points, a backslash and U followed by eight characters, with the characters they
 * name, then removes every double quote. Converted code points are cached in a static dictionary
 * shared by all calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using UWP;

public class SocialFriendNameValidator
{
    private static Dictionary<string, string> mCodesAndValues = new Dictionary<string, string>();

    public static string RemoveSurrogateSymbols(string _str)
    {
        var stringBuilder = new StringBuilder();

        // Chars are tested one at a time, and any char reported as Surrogate is skipped, so both
        // halves of a pair are dropped.
        foreach(char symbol in _str)
        {
            if(UWPWrapper.GetUnicodeCharCategory(symbol) != UnicodeCategory.Surrogate)
                stringBuilder.Append(symbol);
        }
        return stringBuilder.ToString();
    }

    public static string EncodeFromUTF32(string _nameWithUTF32)
    {
        //   "\UXXXXXXXX"
        var returnString = _nameWithUTF32;

        // Matches "\U" plus any eight characters, for example "\U0001F600".
        var regex = new Regex(@"\\U.{8}");

        var matches = regex.Matches(returnString);

        var listUnicodeCodes = new List<string>();
        foreach (Match m in matches)
        {
            if(!mCodesAndValues.ContainsKey(m.Value))
                mCodesAndValues.Add(m.Value, string.Empty);

            listUnicodeCodes.Add(m.Value);
        }

        foreach (var code in listUnicodeCodes)
        {
            // An empty value marks a code not yet converted, so a code whose conversion failed is
            // tried again on every call.
            if (mCodesAndValues[code] == string.Empty)
            {
                var hexCode = code;
                // Strips every U, quote and backslash in the match before parsing the rest as hex.
                // For the match in the comment above this leaves 0001F600, code point 128512,
                // which ConvertFromUtf32 returns as a surrogate pair.
                hexCode = hexCode.Replace("U", string.Empty);
                hexCode = hexCode.Replace("\"", string.Empty);
                hexCode = hexCode.Replace("\\", string.Empty);

                try
                {
                    var codePoint = int.Parse(hexCode, NumberStyles.HexNumber);
                    mCodesAndValues[code] = char.ConvertFromUtf32(codePoint);
                }
                catch (Exception)
                {
                    // Bad hex or an out-of-range code point maps to empty, so that escape is
                    // removed from the name.
                    mCodesAndValues[code] = string.Empty;
                }
            }
        }

        foreach (var code in listUnicodeCodes)
            returnString = returnString.Replace(code, mCodesAndValues[code]);

        // Quotes are removed from the whole string, not only from inside the escapes.
        returnString = returnString.Replace("\"", string.Empty);

        return returnString;
    }
}
