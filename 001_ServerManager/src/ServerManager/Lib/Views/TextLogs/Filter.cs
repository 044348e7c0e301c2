/*
 * Decides whether a text log entry passes an optional message test and optional time bounds.
 * IsMatch returns false at the first failing check and true otherwise.
 */
using ServerManager.Lib.Forms;
using System;
using ServerManager.Lib.Logs.TextLogs.Entries;
using System.Text.RegularExpressions;

namespace ServerManager.Lib.Views.TextLogs
{
    public class Filter : BaseFilter
    {
        public string Message;
        public bool MatchCase;
        public bool UseRegEx;

        public Filter()
        {}

        /// <summary>
        /// Delegates to UpdateTimes from BaseFilter.
        /// </summary>
        public void Update()
        {
            UpdateTimes();
        }

        /// <summary>
        /// A null or empty Message skips the text test. Otherwise MatchCase and UseRegEx pick one
        /// of four tests: case-sensitive regex, substring search, regex with IgnoreCase, or
        /// substring search after lowering both strings.
        /// </summary>
        public bool IsMatch(TextLogEntry e)
        {
            if (String.IsNullOrEmpty(Message) == false)
            {
                if (MatchCase == true)
                {
                    if (UseRegEx == true)
                    {
                        if (Regex.IsMatch(e.Message, Message) == false)
                            return false;
                    }
                    else
                    {
                        if (e.Message.IndexOf(Message) == -1)
                            return false;
                    }
                }
                else
                {
                    if (UseRegEx == true)
                    {
                        if (Regex.IsMatch(e.Message, Message, RegexOptions.IgnoreCase) == false)
                            return false;
                    }
                    else
                    {
                        if (e.Message.ToLower().IndexOf(Message.ToLower()) == -1)
                            return false;
                    }
                }
            }

            if (UseAfter == true)
            {
                // Both bounds are inclusive. An entry stamped exactly at After or Before still
                // matches, because only strictly earlier or strictly later ticks fail.
                if (After.Ticks > e.DateTime.Ticks)
                    return false;
            }

            if (UseBefore == true)
            {
                if (Before.Ticks < e.DateTime.Ticks)
                    return false;
            }

            return true;
        }
    }
}
