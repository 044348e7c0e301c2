/*
 * Holds failed-logon report results as a list of DataTables, each table's name mapping to a
 * failed-logon category description, and renders them as text, CSV, HTML, or a template with tags
 * filled in. Message prints the shared header block and then each non-empty table as an ASCII
 * table. The CSV export writes the same header and then, for each non-empty table, a category
 * line, a column-name row and the data rows. Those rows are sorted by count or by time, depending
 * on the configuration's ShowCount flag. HTML output and tag replacement are delegated to objects
 * that receive this instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Export;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Reports.LogMonitors.FailedLogons
{
    public class FailedLogonsReportActionData : ReportActionData
    {
        /// <summary>
        /// Supplies the report name, date range, host lists and the ShowCount flag that picks the
        /// CSV sort order.
        /// </summary>
        public FailedLogonsReportCfg FailedLogonsReportCfg;

        /// <summary>
        /// Result tables; null is treated like no tables, and tables with no rows are skipped in
        /// both text and CSV output.
        /// </summary>
        public List<DataTable> Items;

        public FailedLogonsReportActionData(FailedLogonsReportCfg cfg)
            : base(cfg.ReportCfg, ReportStates.Idle)
        {
            this.FailedLogonsReportCfg = cfg;
        }

        public override string HostsString
        {
            get
            {
                return this.FailedLogonsReportCfg.HostArrayToString();
            }
        }

        public override String HtmlHostsString
        {
            get
            {
                return this.FailedLogonsReportCfg.HostArrayToHtmlString();
            }
        }

        public override String Message
        {
            get
            {
                StringBuilder bldr = new StringBuilder();

                bldr.AppendLine("EvriVio Server Manager - " + FailedLogonsDefinition.NAME);
                // The time is taken on each read of the property, not when the report ran.
                bldr.AppendLine("Time:       " + DateTime.Now.ToString());
                bldr.AppendLine("Report:     " + this.FailedLogonsReportCfg.ReportCfg.Name);
                bldr.AppendLine("Date Range: " + this.FailedLogonsReportCfg.DateCriteriaCfg.ToString());
                bldr.AppendLine("Computers:  " + this.HostsString);
                bldr.AppendLine();

                if (this.Items != null)
                {
                    foreach (DataTable dataTable in this.Items)
                    {
                        // Empty tables are left out, so the message lists only categories that
                        // have rows.
                        if (dataTable.Rows.Count > 0)
                        {
                            bldr.AppendLine(dataTable.ToAsciiTable());
                        }
                    }
                }

                return bldr.ToString();
            }
        }

        public override void Export(bool unicode, SaveOptions saveOptions, Csv csv)
        {
            using (StreamWriter writer = csv.GetStreamWriter(unicode, saveOptions))
            {
                writer.WriteLine("EvriVio Server Manager - " + FailedLogonsDefinition.NAME);
                writer.WriteLine("Time," + DateTime.Now.ToString());
                writer.WriteLine("Report," + this.FailedLogonsReportCfg.ReportCfg.Name);
                writer.WriteLine("Date Range," + this.FailedLogonsReportCfg.DateCriteriaCfg.ToString());
                writer.Write("Computers,");
                writer.WriteLine(this.FailedLogonsReportCfg.HostArrayToCsvString());
                writer.WriteLine();

                DataRow[] rows;
                if (this.Items != null)
                {
                    foreach (DataTable dataTable in this.Items)
                    {
                        // Skipping empty tables here also leaves out their category line and
                        // column row.
                        if (dataTable.Rows.Count == 0)
                        {
                            continue;
                        }

                        // Report type name.
                        writer.WriteLine(FailedLogonReportTypesDescription.GetDescriptionFromTableName(dataTable.TableName));

                        AsciiTable ascii = new AsciiTable();
                        ascii.ShowBoarders = false;
                        ascii.ShowHeader = true;

                        rows = null;
                        // The category text is looked up from the table name, the same way as the
                        // line written above.
                        string reportType = FailedLogonReportTypesDescription.GetDescriptionFromTableName(dataTable.TableName);
                        // In count mode, rows are ordered by Count descending, then Host and Event
                        // ascending; otherwise they are ordered by the Date/Time column ascending.
                        // For example, rows with Count 12 and 5 come out 12 first. The sort
                        // strings name these columns, so each table must have them.
                        if (this.FailedLogonsReportCfg.ShowCount)
                        {
                            // An empty filter string selects every current row; only the order is
                            // chosen here.
                            rows = dataTable.Select("", "Count desc, Host asc, Event asc", DataViewRowState.CurrentRows);
                        }
                        else
                        {
                            rows = dataTable.Select("", "Date/Time", DataViewRowState.CurrentRows);
                        }

                        // Write columns out first.
                        for (int i = 0; i < dataTable.Columns.Count; i++)
                        {
                            DataColumn col = dataTable.Columns[i];
                            // A comma goes before every column except the first, so lines have no
                            // trailing separator.
                            if (i > 0)
                            {
                                writer.Write(",");
                            }

                            // Column names go through CsvHelper.Escape just like the cell values.
                            writer.Write(CsvHelper.Escape(col.ColumnName));
                        }
                        writer.WriteLine();

                        // Write all of the rows out.
                        foreach (DataRow row in rows)
                        {
                            // Write out each row's cells.
                            for (int i = 0; i < dataTable.Columns.Count; i++)
                            {
                                if (i > 0)
                                {
                                    writer.Write(",");
                                }
                                // Cells are written by column index, so they line up with the
                                // header row above, and each cell's string form is escaped.
                                writer.Write(CsvHelper.Escape(row[i].ToString()));
                            }
                            writer.WriteLine();
                        }
                        // A blank line separates one category block from the next.
                        writer.WriteLine();
                    }
                }
                // The footer names the machine running the export, from Environment.MachineName.
                string footer = "This report was automatically generated by EvriVio Server Manager.\r\n" +
                    "Installation location: " + Environment.MachineName;
                writer.WriteLine(footer);
            }
        }

        public override void Export(Html html)
        {
            // The Html exporter receives this object and produces the HTML itself.
            html.Export(this);
        }

        public override String ReplaceTags(string buf)
        {
            // The parser wraps the template text and reads the tag values from this instance.
            TextMessageParser parser = new TextMessageParser(buf);
            return parser.ReplaceTags(this);
        }
    }

}
