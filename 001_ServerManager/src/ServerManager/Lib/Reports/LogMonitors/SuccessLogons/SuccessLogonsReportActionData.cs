using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Data;

using ServerManager.Lib.Export;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Reports.LogMonitors.SuccessLogons
{
    /// <summary>
    /// Data about the success logons report.
    /// </summary>
    public class SuccessLogonsReportActionData : ReportActionData
    {
        /// <summary>The success logons report configuration.</summary>
        public SuccessLogonsReportCfg SuccessLogonsReportCfg;

        /// <summary>Tables of returned data.</summary>
        public List<System.Data.DataTable> Items;

        /// <summary>
        /// Constructor for SuccessLogonsReportActionData.
        /// </summary>
        /// <param name="cfg">Reference to configuration related to the success logons report.</param>
        public SuccessLogonsReportActionData(SuccessLogonsReportCfg cfg) : base(cfg.ReportCfg, ReportStates.Idle) 
        { 
            SuccessLogonsReportCfg = cfg; 
        }

        /// <summary>Get a string representing hosts in this data.</summary>
        public override string HostsString { get { return SuccessLogonsReportCfg.HostArrayToString(); } }

        /// <summary>Gets a string representing the hosts formatted for HTML representation.</summary>
        public override string HtmlHostsString { get { return SuccessLogonsReportCfg.HostArrayToHtmlString(); } }

        /// <summary>The message for this report.</summary>
        public override string Message
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("EvriVio Server Manager - " + SuccessLogonsDefinition.NAME);
                // The time is taken when Message is read, not when the data was gathered, so two
                // reads can show different times.
                sb.AppendLine("Time:       " + DateTime.Now.ToString());
                sb.AppendLine("Report:     " + SuccessLogonsReportCfg.ReportCfg.Name);
                sb.AppendLine("Date Range: " + SuccessLogonsReportCfg.DateCriteriaCfg.ToString());
                sb.AppendLine("Computers:  " + HostsString);
                sb.AppendLine();
                if (Items != null)
                {
                    foreach (DataTable dt in Items)
                    {
                        // Only tables that hold rows are rendered, so a report with no matches
                        // shows just the header block.
                        if (dt.Rows.Count > 0)
                        {
                            sb.AppendLine(dt.ToAsciiTable());
                        }
                    }
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Exports the report.
        /// </summary>
        /// <param name="unicode">Specifies if the report should be written in unicode encoding.</param>
        /// <param name="saveOptions">Specifies save options.</param>
        /// <param name="csv">Specifies the csv containing the source.</param>
        public override void Export(bool unicode, SaveOptions saveOptions, Csv csv)
        {
            // Open a stream to a file for writing.
            using (StreamWriter writer = csv.GetStreamWriter(unicode, saveOptions))
            {
                // Add the header.
                writer.WriteLine("EvriVio Server Manager - " + SuccessLogonsDefinition.NAME);
                // The header lines are written as label,value pairs so a spreadsheet shows them in
                // two columns. The date range and names are not escaped.
                writer.WriteLine("Time," + DateTime.Now.ToString());
                writer.WriteLine("Report," + SuccessLogonsReportCfg.ReportCfg.Name);
                writer.WriteLine("Date Range," + SuccessLogonsReportCfg.DateCriteriaCfg.ToString());
                writer.Write("Computers,");
                writer.WriteLine(SuccessLogonsReportCfg.HostArrayToCsvString());
                writer.WriteLine();

                if (Items != null)
                {
                    foreach (DataTable dt in Items)
                    {
                        // Empty tables are skipped entirely, with no title and no header, which
                        // matches the text Message above.
                        if (dt.Rows.Count != 0)
                        {
                            // Each non-empty table gets a title line taken from its table name
                            // before its column header row, so readers can tell the tables apart
                            // in one file.
                            writer.WriteLine(FailedLogonReportTypesDescription.GetDescriptionFromTableName(dt.TableName));
                            AsciiTable tbl = new AsciiTable();
                            tbl.ShowBoarders = false;
                            tbl.ShowHeader = true;
                            DataRow[] rows = null;
                            string currEvent = FailedLogonReportTypesDescription.GetDescriptionFromTableName(dt.TableName);
                            // With counts shown, rows come highest count first, with host and then
                            // event breaking ties. Otherwise they are in date/time order. This
                            // only orders the rows and filters none out.
                            if (dt.Columns.Contains("Count"))
                            {
                                // The sort string names the columns "Count", "Host" and "Event",
                                // so tables built for the count view must have them or Select
                                // throws.
                                rows = dt.Select("", "Count desc, Host asc, Event asc", DataViewRowState.CurrentRows);
                            }
                            else
                            {
                                // The column name holds a slash, and this sort expression relies
                                // on the table having a column named exactly "Date/Time".
                                rows = dt.Select("", "Date/Time", DataViewRowState.CurrentRows);
                            }

                            // Add the columns.
                            for (int j = 0; j < dt.Columns.Count; j++)
                            {
                                DataColumn col = dt.Columns[j];
                                if (j > 0)
                                {
                                    writer.Write(",");
                                }
                                // Every header and cell goes through CsvHelper.Escape, so commas
                                // or quotes in event text do not shift the columns.
                                writer.Write(CsvHelper.Escape(col.ColumnName));
                            }
                            writer.WriteLine();

                            // Add the entries.
                            foreach (DataRow row in rows)
                            {
                                for (int j = 0; j < dt.Columns.Count; j++)
                                {
                                    if (j > 0)
                                    {
                                        writer.Write(",");
                                    }
                                    writer.Write(CsvHelper.Escape(row[j].ToString()));
                                }
                                writer.WriteLine();
                            }
                            writer.WriteLine();
                        }
                    }
                }

                // Add the footer.
                string footer = "This report was automatically generated by EvriVio Server Manager.\r\nInstallation location: " + System.Environment.MachineName;
                writer.WriteLine(footer);
            }
        }

        /// <summary>
        /// Exports the report.
        /// </summary>
        /// <param name="html">Specifies the html containing the source.</param>
        public override void Export(Html html) { html.Export(this); }

        /// <summary>
        /// Replaces tag(s) in buf with the value(s) from the data.
        /// </summary>
        /// <param name="buf">String containing the text and tags to replace.</param>
        /// <returns>buf with the tags replaced with their respective values.</returns>
        public override string ReplaceTags(string buf)
        {
            ServerManager.Lib.Actions.TextMessageParser ctpr = new ServerManager.Lib.Actions.TextMessageParser(buf);
            return ctpr.ReplaceTags(this);
        }
    }
}
