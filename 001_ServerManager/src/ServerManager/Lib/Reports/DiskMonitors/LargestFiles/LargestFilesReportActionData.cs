using ServerManager.Lib.Export;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Formatting;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ServerManager.Lib.Logging;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Reports.DiskMonitors.LargestFiles
{
    /// <summary>
    /// Carries the result rows to actions. Items must be assigned before Message or Export runs,
    /// and text and CSV list rows in Items order.
    /// </summary>
    public class LargestFilesReportActionData : BaseDirectoriesReportActionData
    {
        public LargestFilesReportCfg LargestFilesReportCfg;
        public List<LargestFilesReportItem> Items;

        public LargestFilesReportActionData(LargestFilesReportCfg cfg)
            : base(cfg)
        {
            this.LargestFilesReportCfg = cfg;
        }

        public override string Message
        {
            get
            {
                StringBuilder buf = new StringBuilder();

                buf.AppendLine("EvriVio Server Manager - Largest Files");
                buf.AppendLine("Time:   " + DateTime.Now.ToString());
                buf.AppendLine("Report: " + LargestFilesReportCfg.ReportCfg.Name);

                AppendPathsTxtHeader(buf);

                buf.AppendLine();

                AsciiTable t = new AsciiTable();
                foreach (string h in LargestFilesReportCfg.ColumnHeaders)
                {
                    t.AddColumn(h);
                }

                // Rows pair with ColumnHeaders by position, so an item's Columns must list values
                // in the same order.
                foreach (LargestFilesReportItem i in Items)
                {
                    t.AddRow(i.Columns);
                }

                buf.AppendLine(t.Generate());
                return buf.ToString();
            }
        }

        public override void Export(bool unicode, SaveOptions saveOptions, Csv csv)
        {
            DateTime now = DateTime.Now;

            using (StreamWriter sw = csv.GetStreamWriter(unicode, saveOptions))
            {
                // The header block is written only to an empty stream, so appending to an existing
                // file adds data rows without a second header.
                if (sw.BaseStream.Length == 0)
                {
                    sw.WriteLine("EvriVio Server Manager - Largest Files");
                    sw.WriteLine("Time," + DateTime.Now.ToString());
                    sw.WriteLine("Report," + LargestFilesReportCfg.ReportCfg.Name);

                    AppendPathCsvHeader(sw);
                    sw.WriteLine();

                    string buf = null;
                    foreach (string h in LargestFilesReportCfg.ColumnHeaders)
                    {
                        if (buf == null)
                            buf = h;
                        else
                            buf += "," + h;
                    }

                    // Header names go out unescaped. Only cell values pass through
                    // CsvHelper.Escape.
                    sw.WriteLine(buf);
                }

                foreach (LargestFilesReportItem i in Items)
                {
                    string buf = null;
                    foreach (string c in i.Columns)
                    {
                        if (buf == null)
                            buf = CsvHelper.Escape(c);
                        else
                            buf += "," + CsvHelper.Escape(c);
                    }
                    sw.WriteLine(buf);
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
