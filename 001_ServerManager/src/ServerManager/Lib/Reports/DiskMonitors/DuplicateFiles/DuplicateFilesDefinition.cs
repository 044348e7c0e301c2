/*
 * Describes the Duplicate Files report type: a fixed display name, text for the user explaining
 * it, and the same ReportTypes value that DuplicateFilesReportCfg reports.
 */
using System;

using ServerManager.Lib.Templates;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Templates.DiskMonitors;

namespace ServerManager.Lib.Reports.DiskMonitors.DuplicateFiles
{
    public class DuplicateFilesDefinition : BaseReportDefinition, IReportDefinition
    {
        public const string NAME = "Duplicate Files";

        public override string Name
        {
            get { return NAME; }
        }

        /// <summary>
        /// Unlike Name and Type this is not an override; the two CRLF pairs put a blank line
        /// between its two paragraphs.
        /// </summary>
        public string Description
        {
            get { return "Scans one or more directories and returns a list of duplicates files.\r\n\r\nFor example, scan all known database backup locations for duplicate files.  Once complete review the report and delete any unnecessary duplicate backups."; }
        }

        public override ReportTypes Type
        {
            get { return ReportTypes.DuplicateFiles; }
        }
    }
}
