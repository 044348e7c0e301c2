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
    /// Carries the result rows to actions, mail and export. Items must be assigned before Message
    /// or Export runs; text and CSV list the rows in Items order under the report's column headers.
    /// </summary>
    public class AccessPermissionsReportActionData : BaseDirectoriesReportActionData
    {
        public AccessPermissionsReportCfg AccessPermissionsReportCfg;
        public List<AccessPermissionsReportItem> Items;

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
                foreach (string h in Headers)
                {
                    t.AddColumn(h);
                }
                if (Items != null)
                {
                    foreach (AccessPermissionsReportItem i in Items)
                    {
                        t.AddRow(Row(i));
                    }
                }
                buf.AppendLine(t.Generate());
                return buf.ToString();
            }
        }

        public override void Export(bool unicode, SaveOptions saveOptions, Csv csv)
        {
            using (StreamWriter sw = csv.GetStreamWriter(unicode, saveOptions))
            {
                // The header block goes only into an empty stream, so appending adds rows only.
                if (sw.BaseStream.Length == 0)
                {
                    sw.WriteLine("EvriVio Server Manager - Access Permissions");
                    sw.WriteLine("Time," + DateTime.Now.ToString());
                    sw.WriteLine("Report," + CsvHelper.Escape(AccessPermissionsReportCfg.ReportCfg.Name));
                    AppendPathCsvHeader(sw);
                    sw.WriteLine();
                    sw.WriteLine(string.Join(",", Headers.ToArray()));
                }
                if (Items != null)
                {
                    foreach (AccessPermissionsReportItem i in Items)
                    {
                        List<string> cells = new List<string>();
                        foreach (string c in Row(i))
                        {
                            cells.Add(CsvHelper.Escape(c ?? string.Empty));
                        }
                        sw.WriteLine(string.Join(",", cells.ToArray()));
                    }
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

        private List<string> Headers
        {
            get { return AccessPermissionsReportCfg.ColumnHeaders; }
        }

        private static string[] Row(AccessPermissionsReportItem item)
        {
            return item.Columns;
        }
    }
}
