namespace ServerManager.Lib.Formatting
{
    using System;
    using System.Text;

    /// <summary>
    /// Encoding helper class.
    /// </summary>
    public static class EncodingHelper
    {
        /// <summary>
        /// Determine if string contains non-ascii characters or not.
        /// </summary>
        /// <param name="val">String to check.</param>
        /// <returns>True or false indicating if string contains non-ascii characters or not.</returns>
        public static bool ContainsNonAscii(string val)
        {
            if (string.IsNullOrEmpty(val))
                return false;

            foreach (char c in val.ToCharArray())
            {
                // Control characters below 32, including tab and newline, also count as non-ASCII,
                // while 127 does not.
                if (c < 32 || c > 127)
                    return true;
            }

            return false;
        }
    }
}
