/*
 * Holds shared regular expressions for syslog parsing, with patterns taken from I18NResources. It
 * also holds a priority extractor and two checks built on one non-digit pattern. IsTextAllowed and
 * IsNumeric return opposite results for the same non-null input, and both return false on null.
 */
using System;
using System.Text.RegularExpressions;

namespace ServerManagerLibrary
{
    public static class RegExUtil
    {
        static readonly Regex _regex = new Regex("[^0-9]");
        public static readonly Regex SYSLOG_RFC3164 = new Regex(I18NResources.REGEX_SYSLOG_RFC3164, RegexOptions.Compiled);
        public static readonly Regex SYSLOG_RFC5424 = new Regex(I18NResources.REGEX_SYSLOG_RFC5424, RegexOptions.Compiled);

        /// <summary>
        /// Captures one to three digits inside angle brackets; e.g. "&lt;34&gt;" captures "34".
        /// </summary>
        public static readonly Regex SYSLOG_PRI_FAC = new Regex("<([0-9]{1,3})>", RegexOptions.Compiled);

        /// <summary>
        /// True when the text has no character outside 0–9, so "" and "123" give true and "12a"
        /// false. Null makes IsMatch throw, which is caught and gives false.
        /// </summary>
        public static bool IsTextAllowed(string text)
        {
            try
            {
                return !_regex.IsMatch(text);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// True when the text contains at least one character outside 0–9; e.g. "12" gives false
        /// and "1a" true.
        /// </summary>
        public static bool IsNumeric(string text)
        {
            try
            {
                return _regex.IsMatch(text);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
