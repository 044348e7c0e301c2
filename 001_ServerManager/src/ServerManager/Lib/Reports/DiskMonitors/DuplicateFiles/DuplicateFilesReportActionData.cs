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
    /// Carries the duplicate file rows to actions. Items must be assigned before Message or Export
    /// runs; text and CSV list the rows in Items order.
    /// </summary>
    public class DuplicateFilesReportActionData : BaseDirectoriesReportActionData
    {
        private static readonly string[] COLUMN_HEADERS = { "Name", "Path", "Count", "Size", "Modified" };

        public DuplicateFilesReportCfg DuplicateFilesReportCfg;
        public List<DuplicateFilesReportItem> Items;

        public DuplicateFilesReportActionData(DuplicateFilesReportCfg cfg)
            : base(cfg)
        {
            this.DuplicateFilesReportCfg = cfg;
        }

        /// <summary>Blank cells as in the HTML rows: a count of one or less, an unknown size, no date.</summary>
        private static string[] GetColumns(DuplicateFilesReportItem i)
        {
            return new string[]
            {
                i.FileName,
                i.Path,
                i.Count > 1 ? i.Count.ToString() : string.Empty,
                i.Size == UInt64.MaxValue ? string.Empty : i.Size.ToString("N0"),
                i.ModifiedDate.Ticks == 0 ? string.Empty : i.ModifiedDate.ToString(),
            };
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
                foreach (string h in COLUMN_HEADERS)
                {
                    t.AddColumn(h);
                }

                foreach (DuplicateFilesReportItem i in Items)
                {
                    t.AddRow(GetColumns(i));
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
                    sw.WriteLine("EvriVio Server Manager - Duplicate Files");
                    sw.WriteLine("Time," + DateTime.Now.ToString());
                    sw.WriteLine("Report," + DuplicateFilesReportCfg.ReportCfg.Name);

                    AppendPathCsvHeader(sw);
                    sw.WriteLine();
                    sw.WriteLine(string.Join(",", COLUMN_HEADERS));
                }

                foreach (DuplicateFilesReportItem i in Items)
                {
                    List<string> cells = new List<string>();
                    foreach (string c in GetColumns(i))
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
