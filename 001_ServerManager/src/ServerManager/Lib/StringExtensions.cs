using System;
using System.Text.RegularExpressions;

namespace ServerManager.Lib
{
    public static class StringExtensions
    {
        /// <summary>
        /// True when the text contains the criteria, or with useRegEx when the regular expression
        /// matches somewhere in it; matchCase decides whether case counts. Null text never matches.
        /// </summary>
        public static bool MatchString(this string text, string criteria, bool matchCase, bool useRegEx)
        {
            if (text == null || criteria == null)
                return false;
            if (useRegEx)
                return Regex.IsMatch(text, criteria, matchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
            return text.IndexOf(criteria, matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
