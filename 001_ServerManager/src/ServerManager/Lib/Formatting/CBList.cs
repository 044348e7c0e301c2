/*
 * Joins a list of strings into one comma-separated string.
 */
namespace ServerManager.Lib.Formatting
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// String list extensions.
    /// </summary>
    public static class CBList
    {
        /// <summary>
        /// To string
        /// </summary>
        /// <param name="strings"></param>
        /// <returns></returns>
        public static string ToString(List<string> strings)
        {
            StringBuilder s = new StringBuilder();

            // Separators go only between items, so ["a", "b"] gives "a, b" and an empty list gives
            // an empty string.
            for (int i = 0; i < strings.Count(); i++)
            {
                if (i == 0)
                    s.Append(strings.ElementAt(i));
                else
                    s.Append(", " + strings.ElementAt(i));
            }
            return s.ToString();
        }
    }
}
