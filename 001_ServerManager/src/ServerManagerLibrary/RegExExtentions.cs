using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace ServerManagerLibrary
{
    public static class RegExExtentions
    {
        /// <summary>
        /// Factory Method for building RegEx objects from a given pattern.
        /// For building regular expression matches for:
        /// 1. Any string value that needs partial string modification to be a legal regular expression (1)
        /// 2. Any string that needs to be surrounded by grouping parenthesis because it is an OR Operation (2)
        /// 3. Any string that contains a colon should not be prepended with a caret or dot star, and likewise for any string that contains a comma (3)
        /// </summary>
        /// <param name="pattern"></param>
        /// <returns></returns>        
        public static Regex CreateInstance(string pattern)
        {
            // Null or empty input gives null rather than a Regex, so callers must check the
            // result.
            if (!string.IsNullOrEmpty(pattern))
            {
                // Comma-separated terms are trimmed only at the start, so trailing spaces stay
                // part of a term. For example, "a, b" becomes the terms "a" and "b", which are
                // then joined as (a|b).
                return new Regex(
                    CreateInstance(
                        pattern.Split(',').Select(i => i.TrimStart()).ToArray()), RegexOptions.IgnoreCase);
            }
            else
                return null;
        }

        static string CreateInstance(string[] vals)
        {
            if (vals != null && vals.Length > 0)
            {
                // A single term is not wrapped in a group; each term is converted separately by
                // ToRegEx.
                if (vals.Length == 1)
                {
                    return vals[0].ToRegEx();
                }
                else // Any string that needs to be surrounded by grouping parenthesis because it is an OR Operation (2)
                {
                    var sb = new StringBuilder();
                    sb.Append("(");
                    for (int i = 0; i < vals.Length; i++)
                    {
                        sb.Append(vals[i].ToRegEx());
                        if (i + 1 < vals.Length)
                        {
                            sb.Append("|");
                        }
                    }
                    sb.Append(")");
                    return sb.ToString();
                }
            }
            return string.Empty;
        }
    }
}
