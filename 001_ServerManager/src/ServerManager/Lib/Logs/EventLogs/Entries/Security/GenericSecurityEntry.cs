using System;

namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
    /// <summary>
    /// A Security log event whose message is laid out in sections, as Windows writes them since
    /// Vista/2008:
    /// <code>
    /// Subject:
    ///     Security ID:    S-1-5-18
    ///     Account Name:   SERVER$
    /// Member:
    ///     Security ID:    S-1-5-21-...
    /// </code>
    /// Get reads one value by its section and field label.
    /// </summary>
    public class GenericSecurityEntry : IEventLogEntry
    {
        private readonly CBEventLogEntry entry;
        private readonly string[] lines;

        public GenericSecurityEntry(CBEventLogEntry entry)
        {
            this.entry = entry;
            string message = entry.Message ?? string.Empty;
            this.lines = message.Replace("\r\n", "\n").Split('\n');
        }

        public CBEventLogEntry Entry
        {
            get { return this.entry; }
        }

        /// <summary>
        /// The value of the field under the section "section:"; the section ends at the next line
        /// that is not indented. Null when the section or field is missing.
        /// </summary>
        protected string Get(string section, string field)
        {
            bool inSection = false;
            foreach (string line in this.lines)
            {
                if (line.Length == 0)
                {
                    continue;
                }

                bool indented = char.IsWhiteSpace(line[0]);
                if (!indented)
                {
                    if (inSection)
                    {
                        return null;
                    }

                    inSection = string.Compare(line.Trim().TrimEnd(':'), section, StringComparison.OrdinalIgnoreCase) == 0;
                    continue;
                }

                if (inSection)
                {
                    string value;
                    if (TryGetValue(line, field, out value))
                    {
                        return value;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The value of the first field labelled so, in whatever section.
        /// </summary>
        protected string Get(string field)
        {
            foreach (string line in this.lines)
            {
                string value;
                if (TryGetValue(line, field, out value))
                {
                    return value;
                }
            }

            return null;
        }

        private static bool TryGetValue(string line, string field, out string value)
        {
            value = null;
            string trimmed = line.Trim();
            int colon = trimmed.IndexOf(':');
            if (colon <= 0)
            {
                return false;
            }

            if (string.Compare(trimmed.Substring(0, colon).Trim(), field, StringComparison.OrdinalIgnoreCase) != 0)
            {
                return false;
            }

            value = trimmed.Substring(colon + 1).Trim();
            return true;
        }
    }
}
