/*
 * Holds the settings and entries of a logon sessions report and renders them for report actions.
 * Message builds a plain-text summary with an ASCII table, and Export(Csv) writes the same fields
 * as comma-separated lines. HTML export and tag replacement hand this object to the Html exporter
 * and the text message parser. Both text outputs share a header of report name, date range and
 * hosts, and both accept a null Entries by writing the headings alone.
 */
using System;
using System.IO;
using System.Text;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Export;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logs.EventLogs.Entries.Logon;
using ServerManager.Lib.Logs.EventLogs.Entries.LogonSession;

namespace ServerManager.Lib.Reports.LogMonitors.LogonSessions
{
    public class LogonSessionsReportActionData : ReportActionData
    {
        /// <summary>
        /// Source of the report name, date range and host list used in every output.
        /// </summary>
        public LogonSessionsReportCfg LogonSessionsReportCfg;

        /// <summary>
        /// Assigned by the caller after construction and may stay null.
        /// </summary>
        public LogonSessionEntry[] Entries;

        /// <summary>
        /// Passes the config's ReportCfg to the base with the Idle state.
        /// </summary>
        public LogonSessionsReportActionData(LogonSessionsReportCfg cfg) : base(cfg.ReportCfg, ReportStates.Idle)
        {
            LogonSessionsReportCfg = cfg;
        }

        public override string HostsString
        {
            get
            {
                return LogonSessionsReportCfg.HostArrayToString();
            }
        }

        public override string HtmlHostsString
        {
            get
            {
                return LogonSessionsReportCfg.HostArrayToHtmlString();
            }
        }

        /// <summary>
        /// Built anew on each read, so the Time line shows the moment of reading, not when the
        /// report ran.
        /// </summary>
        public override string Message
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Fabrikam Server Manager - " + LogonSessionsDefinition.NAME);
                sb.AppendLine("Time:       " + DateTime.Now.ToString());
                sb.AppendLine("Report:     " + LogonSessionsReportCfg.ReportCfg.Name);
                sb.AppendLine("Date Range: " + LogonSessionsReportCfg.DateCriteriaCfg.ToString());
                sb.AppendLine("Computers:  " + HostsString);
                sb.AppendLine();
                // Ten columns: each row added below must give its ten values in this same order.
                // The two time columns and the duration column are right-aligned.
                AsciiTable table = new AsciiTable();
                table.AddColumn("User");
                table.AddColumn("Domain");
                table.AddColumn("Computer");
                table.AddColumn("Logon Type");
                table.AddColumn("Client Workstation");
                table.AddColumn("Client IP");
                table.AddColumn("Process");
                table.AddColumn("Logged In At", Alignment.RIGHT);
                table.AddColumn("Logged Off At", Alignment.RIGHT);
                table.AddColumn("Duration", Alignment.RIGHT);

                if (Entries != null)
                {
                    foreach (LogonSessionEntry entry in Entries)
                    {
                        table.AddRow(new string[] 
                        {
                            entry.UserName,
                            entry.Domain,
                            entry.Entry.DisplayHost,
                            LogonTypeDescription.GetShortDescription(entry.LogonType),
                            entry.ClientWorkstation,
                            entry.ClientIP,
                            entry.ProcessName,
                            entry.LogonDTString,
                            entry.LogoffDTString,
                            entry.DurationString
                        });
                    }
                }

                sb.Append(table.Generate());

                return sb.ToString();
            }
        }

        /// <summary>
        /// Writes the report header, then a ten-field heading line matching the row format, then
        /// the rows and a footer naming this machine. The using block closes the writer even if a
        /// row throws.
        /// </summary>
        public override void Export(bool unicode, SaveOptions saveOptions, Csv csv)
        {
            using (StreamWriter sw = csv.GetStreamWriter(unicode, saveOptions))
            {
                sw.WriteLine("Fabrikam Server Manager - " + LogonSessionsDefinition.NAME);
                sw.WriteLine("Time," + DateTime.Now.ToString());
                sw.WriteLine("Report," + LogonSessionsReportCfg.ReportCfg.Name);
                sw.WriteLine("Date Range," + LogonSessionsReportCfg.DateCriteriaCfg.ToString());
                // Write, not WriteLine, so the host list from HostArrayToCsvString lands on the
                // same line after the label.
                sw.Write("Computers,");
                sw.WriteLine(LogonSessionsReportCfg.HostArrayToCsvString());
                sw.WriteLine();
                sw.WriteLine("User,Domain,Computer,Logon Type,Client Workstation,Client IP,Process,Logged In At,Logged Off At,Duration"); 

                if (Entries != null)
                {
                    foreach (LogonSessionEntry entry in Entries)
                    {
                        // Free-text fields go through CsvHelper.Escape; the logon type, client IP
                        // and the logon, logoff and duration strings are written as they come.
                        sw.WriteLine(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}",
                            CsvHelper.Escape(entry.UserName),
                            CsvHelper.Escape(entry.Domain),
                            CsvHelper.Escape(entry.Entry.DisplayHost),
                            LogonTypeDescription.GetShortDescription(entry.LogonType),
                            CsvHelper.Escape(entry.ClientWorkstation),
                            entry.ClientIP,
                            CsvHelper.Escape(entry.ProcessName),
                            entry.LogonDTString,
                            entry.LogoffDTString,
                            entry.DurationString)); 
                    }
                }

                sw.WriteLine();
                // Environment.MachineName is the name of the computer running this export.
                string footer = "This report was automatically generated by Fabrikam Server Manager.\r\nInstallation location: " + Environment.MachineName;
                sw.WriteLine(footer);
            }
        }

        /// <summary>
        /// The Html exporter receives this object and does the rendering.
        /// </summary>
        public override void Export(Html html)
        {
            html.Export(this);
        }

        /// <summary>
        /// Fills the tags in buf from this object's values through TextMessageParser.
        /// </summary>
        public override string ReplaceTags(string buf)
        {
            TextMessageParser tmp = new TextMessageParser(buf);
            return tmp.ReplaceTags(this);
        }
    }
}
