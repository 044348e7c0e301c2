using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Export;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Reports.DiskMonitors.DuplicateFiles
{
    /// <summary>
    /// Carries the result rows to actions, mail and export. Items must be assigned before Message
    /// or Export runs; text and CSV list the rows in Items order under the report's column headers.
    /// </summary>
    public class DuplicateFilesReportActionData : BaseDirectoriesReportActionData
    {
        public DuplicateFilesReportCfg DuplicateFilesReportCfg;
        public List<DuplicateFilesReportItem> Items;

        public DuplicateFilesReportActionData(DuplicateFilesReportCfg cfg)
            : base(cfg)
        {
            this.DuplicateFilesReportCfg = cfg;
        }

        public override string Message
        {
            get
            {
                StringBuilder buf = new StringBuilder();
                buf.AppendLine("EvriVio Server Manager - Duplicate Files");
                buf.AppendLine("Time:   " + DateTime.Now.ToString());
                buf.AppendLine("Report: " + DuplicateFilesReportCfg.ReportCfg.Name);
                AppendPathsTxtHeader(buf);
                buf.AppendLine();

                AsciiTable t = new AsciiTable();
                foreach (string h in Headers)
                {
                    t.AddColumn(h);
                }
                if (Items != null)
                {
                    foreach (DuplicateFilesReportItem i in Items)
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
                    sw.WriteLine("EvriVio Server Manager - Duplicate Files");
                    sw.WriteLine("Time," + DateTime.Now.ToString());
                    sw.WriteLine("Report," + CsvHelper.Escape(DuplicateFilesReportCfg.ReportCfg.Name));
                    AppendPathCsvHeader(sw);
                    sw.WriteLine();
                    sw.WriteLine(string.Join(",", Headers.ToArray()));
                }
                if (Items != null)
                {
                    foreach (DuplicateFilesReportItem i in Items)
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
            get { return new List<string> { "File", "Path", "Count", "Size", "Date Modified" }; }
        }

        /// <summary>
        /// A group header carries the count (and name or size); a file row its path and date.
        /// </summary>
        private static string[] Row(DuplicateFilesReportItem item)
        {
            return new string[] {
                item.FileName ?? string.Empty,
                item.Path ?? string.Empty,
                item.CountString,
                item.SizeString,
                item.ModifiedDate.Ticks == 0 ? string.Empty : item.ModifiedDate.ToString()
            };
        }
    }
}
