/*
 * String helpers for flattening or indenting JSON, cutting text at its first line break, turning
 * wildcard patterns into regular expressions, and building variable names, tags and acronyms. The
 * regex helpers share EscapeCharacters, whose order matters to EscapeRegEx. JsonToPlainText throws
 * on invalid JSON, while ToPrettyJson returns the input unchanged.
 */
using System.Text;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace System
{
    public static partial class StringExtensions
    {
        /// <summary>
        /// Parses the whole string first, so invalid JSON throws from JToken.Parse. A scalar root
        /// such as 5 has no children and yields an empty string.
        /// </summary>
        public static string JsonToPlainText(this string val)
        {
            StringBuilder strBldr = new StringBuilder();

            JToken jtoken = JToken.Parse(val);
            int level = 0;
            WriteJToken(jtoken, strBldr, ref level);

            return strBldr.ToString();
        }

        private static void WriteJToken(JToken jtoken, StringBuilder strBldr, ref int level)
        {
            // level rises by one around each child, so anything written for that child sees the
            // depth plus one, and drops again after it.
            foreach (JToken token in jtoken)
            {
                level++;
                JProperty jPropery = token as JProperty;
                if (jPropery != null)
                {
                    WriteJProperty(jPropery, strBldr, ref level);
                }
                else
                {
#pragma warning disable CS8602 // Dereference of a possibly null reference.
                    // A child that isn't a property, such as an object inside a root array, is
                    // searched one level down for properties; plain values have none and are
                    // skipped.
                    foreach (JToken jTok in token.Children())
#pragma warning restore CS8602 // Dereference of a possibly null reference.
                    {
                        JProperty jProp = jTok as JProperty;
                        if (jProp != null)
                        {
                            WriteJProperty(jProp, strBldr, ref level);
                        }
                    }
                }

                level--;
            }
        }

        public static string ToPrettyJson(this string val)
        {
            try
            {
                JToken token = JToken.Parse(val);
                return token.ToString(Formatting.Indented);
            }
            catch (Exception)
            {
                // just return the source due to not valid json object
                return val;
            }
        }

        /// <summary>
        /// Writes each object element followed by a line break and hands property tokens to
        /// WriteJProperty; other elements, such as plain values, produce nothing.
        /// </summary>
        private static void WriteJArray(JArray jarray, StringBuilder strBldr, ref int level)
        {
            string tabs = null;
            for (int i = 0; i < level; i++)
            {
                tabs += "    ";
            }

            foreach (JToken token in jarray)
            {
                JObject jobject = token as JObject;
                if (jobject != null)
                {
                    WriteJObject(jobject, strBldr, ref level);
                    strBldr.AppendLine();
                }
                else
                {
                    JProperty jProperty = token as JProperty;
                    if (jProperty != null)
                    {
                        WriteJProperty(jProperty, strBldr, ref level);
                    }
                }
            }
        }

        /// <summary>
        /// Cuts at the first CRLF only when it isn't at position 0, so ab\r\ncd gives ab, but
        /// \r\nab comes back unchanged.
        /// </summary>
        public static string TrimEndOfLine(this string value)
        {
            var index = value.IndexOf("\r\n");
            if (index > 0)
            {
                return value.Substring(0, index);
            }

            return value;
        }

        public static string TrimUnixEndOfLine(this string value)
        {
            var index = value.IndexOf("\r");
            if (index > 0)
            {
                return value.Substring(0, index);
            }

            // A value that is exactly \r becomes empty, while a \r followed by text is returned
            // whole.
            if (value == "\r")
            {
                return String.Empty;
            }

            return value;
        }

        public static string WrapCommas(this string value)
        {
            return value.Replace(", ", "\r\n");
        }

        public static string EscapeRegEx(this string value)
        {
            // Backslash is escaped first, so the backslashes inserted for later characters aren't
            // doubled again.
            foreach(var str in EscapeCharacters)
            {
                value = value.Replace(str, "\\" + str);                
            }
            return value;
        }
        public static string EscapeRegExVariable(this string value)
        {
            foreach (var str in EscapeCharacters)
            {
                value = value.Replace(str, "_");
            }
            return value;
        }

        /// <summary>
        /// Keep the backslash first. The * and ? characters are absent so that ToRegEx can still
        /// turn them into wildcards.
        /// </summary>
        static string[] EscapeCharacters = new string[] { "\\", "[", "]","$", ".", "+", "(", ")" };

        public static string ToRegEx(this string value)
        {
            value = EscapeRegEx(value);
            // A leading * leaves the start open; otherwise \A anchors it. A trailing * or ? leaves
            // the end open. *.log becomes .*\.log$, and ab? becomes \Aab., which also matches abc
            // and abcd.
            if (!value.StartsWith("*"))
            {
                value = @"\A" + value;
            }
            if (!value.EndsWith("*") && !value.EndsWith("?"))
            {
                value = value + "$";
            }

            value = value.Replace("*", ".*");
            value = value.Replace('?', '.');

            return value;
        }

        public static bool IsUnix(this string value)
        {
            // Only a leading double backslash marks a Windows path, so /var/log and C:\logs both
            // count as Unix.
            return !value.StartsWith(@"\\");
        }

        public static string ToVariableTag(this string value)
        {
            return "{" + value + "}";
        }

        public static bool IsSshPasswordResponse(this string value)
        {
            // Matches are case-sensitive: either exactly Password:, or text starting with [sudo]
            // password for.
            if (value == null)
            {
                return false;
            }
            if (value == "Password:")
            {
                return true;
            }
            if (value.StartsWith("[sudo] password for"))
            {
                return true;
            }
            return false;
        }
        public static string ToRegExVariableName(this string value)
        {
            // For "my host.name " this gives MY_HOST_NAME. Letters are uppercased, spaces and
            // escape characters become underscores, and then one trailing underscore is removed.
            value = value.ToUpper().Replace(" ", "_").EscapeRegExVariable();
            if (value.EndsWith("_")) value = value.Substring(0, value.Length - 1);
            return value;
        }

        public static string ToAcronym(this string value)
        {
            var sb = new StringBuilder();
            // Empty words from repeated spaces are skipped, so "server  manager" gives SM.
            foreach (var word in value.Split(' '))
            {
                if (!String.IsNullOrEmpty(word))
                {
                    sb.Append(word[0]);
                }
            }
            return sb.ToString().ToUpper();
        }
    }
}
