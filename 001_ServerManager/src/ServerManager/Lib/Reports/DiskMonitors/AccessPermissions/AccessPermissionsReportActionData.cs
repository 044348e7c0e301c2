using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Export;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Reports.DiskMonitors.AccessPermissions
{
    /// <summary>
    /// Carries the access permission rows to actions. Items must be assigned before Message or Export
    /// runs; text and CSV list the rows in Items order.
    /// </summary>
    public class AccessPermissionsReportActionData : BaseDirectoriesReportActionData
    {
        public AccessPermissionsReportCfg AccessPermissionsReportCfg;
        public List<AccessPermissionsReportItem> Items;

        /// <summary>The path and user filters of the list the rows were taken from; empty when none.</summary>
        public string PathFilter = string.Empty;
        public string UserFilter = string.Empty;

        public AccessPermissionsReportActionData(AccessPermissionsReportCfg cfg)
            : base(cfg)
        {
            this.AccessPermissionsReportCfg = cfg;
        }

        public override string Message
        {
            get
            {
                StringBuilder buf = new StringBuilder();

                buf.AppendLine("EvriVio Server Manager - Access Permissions");
                buf.AppendLine("Time:   " + DateTime.Now.ToString());
                buf.AppendLine("Report: " + AccessPermissionsReportCfg.ReportCfg.Name);

                AppendPathsTxtHeader(buf);

                buf.AppendLine();

                AsciiTable t = new AsciiTable();
                foreach (string h in AccessPermissionsReportCfg.ColumnHeaders)
                {
                    t.AddColumn(h);
                }

                foreach (AccessPermissionsReportItem i in Items)
                {
                    t.AddRow(i.Columns);
                }

                buf.AppendLine(t.Generate());
                return buf.ToString();
            }
        }

        public override void Export(bool unicode, SaveOptions saveOptions, Csv csv)
        {
            using (StreamWriter sw = csv.GetStreamWriter(unicode, saveOptions))
            {
                // The header block is written only to an empty stream, so appending adds rows only.
                if (sw.BaseStream.Length == 0)
                {
                    sw.WriteLine("EvriVio Server Manager - Access Permissions");
                    sw.WriteLine("Time," + DateTime.Now.ToString());
                    sw.WriteLine("Report," + AccessPermissionsReportCfg.ReportCfg.Name);

                    AppendPathCsvHeader(sw);
                    sw.WriteLine();
                    sw.WriteLine(string.Join(",", AccessPermissionsReportCfg.ColumnHeaders.ToArray()));
                }

                foreach (AccessPermissionsReportItem i in Items)
                {
                    List<string> cells = new List<string>();
                    foreach (string c in i.Columns)
                    {
                        cells.Add(CsvHelper.Escape(c));
                    }
                    sw.WriteLine(string.Join(",", cells.ToArray()));
                }
            }
        }

        public override void Export(Html html)
        {
            html.Export(this);
        }

        public override string ReplaceTags(string buf)
        {
            TextMessageParser p = new TextMessageParser(buf);
            return p.ReplaceTags(this);
        }
    }
}
