/*
 * Fills in a backup log file name template. Host tags come from the given host, then {LOG} from
 * the log name with reserved characters replaced, then DATE and TIME through the shared
 * FileNameReplacementTag helper. Items lists the tags this template accepts.
 */
using System;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Export
{
    public class BackupLogFileNameReplacementTag : IReplacementTag
    {
        public const string LOG = "{LOG}";
        public const string DATE = "{DATE}";
        public const string TIME = "{TIME}";

        public string[] Items
        {
            get
            {
                return new string[] {
					HostReplacementTag.HOST,
					HostReplacementTag.IPv4,
					HostReplacementTag.IPv6,
					LOG,
					DATE,
					TIME,
				};
            }
        }

        /// <summary>
        /// Returns null for a null buf. LOG here and FileNameReplacementTag.LOG are the same text,
        /// {LOG}, so either constant matches the template.
        /// </summary>
        public static string ReplaceTags(Dats dats, string host, string log, string buf)
        {
            if (buf == null) return null;
            buf = HostReplacementTag.ReplaceTags(dats, buf, host, true);
            if (buf.Contains(FileNameReplacementTag.LOG))
            {
                buf = buf.Replace(FileNameReplacementTag.LOG, CBFile.ReplaceReservedCharacters(log));
            }
            buf = FileNameReplacementTag.ReplaceDateTimeTags(buf);
            return buf;
        }
    }
}
