/*
 * Holds the results of one account lockout report run and renders them as a plain-text message, a
 * CSV file, HTML, or a template with tags filled in. Entries is not set by the constructor, so it
 * stays null until assigned. Message and the CSV export write the same header block (title,
 * current time, report name, date range, hosts) and then one row per entry, with the same nine
 * columns in the same order. HTML output and tag replacement are handed to the Html and
 * TextMessageParser objects, which receive this instance.
 */
using System;
using System.IO;
using System.Text;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Export;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountLockout;

namespace ServerManager.Lib.Reports.LogMonitors.AccountLockout
{
    public class AccountLockoutReportActionData : ReportActionData
    {
        /// <summary>
        /// Supplies the report name, date range and host lists for every header; its ReportCfg is
        /// also passed to the base constructor.
        /// </summary>
        public AccountLockoutReportCfg AccountLockoutReportCfg;

        /// <summary>
        /// Lockout rows to report; when null, the text output is an empty table and the CSV has
        /// only its column-name row.
        /// </summary>
        public AccountLockoutEntry[] Entries;

        public AccountLockoutReportActionData(AccountLockoutReportCfg cfg) : base(cfg.ReportCfg, ReportStates.Idle)
        {
            this.AccountLockoutReportCfg = cfg;
        }

        public override string HostsString
        {
            get
            {
                return this.AccountLockoutReportCfg.HostArrayToString();
            }
        }

        public override String HtmlHostsString
        {
            get
            {
                return this.AccountLockoutReportCfg.HostArrayToHtmlString();
            }
        }

        public override String Message
        {
            get
            {
                StringBuilder bldr = new StringBuilder();

                bldr.AppendLine("EvriVio Server Manager - " + AccountLockoutDefinition.NAME);
                // The time is taken when the property is read, so each read gets a new timestamp
                // rather than the time of the run.
                bldr.AppendLine("Time:       " + DateTime.Now.ToString());
                bldr.AppendLine("Report:     " + this.AccountLockoutReportCfg.ReportCfg.Name);
                bldr.AppendLine("Date Range: " + this.AccountLockoutReportCfg.DateCriteriaCfg.ToString());
                bldr.AppendLine("Computers:  " + this.HostsString);
                bldr.AppendLine();

                // Column order here must match the AddRow arguments below and the CSV header line
                // in Export.
                AsciiTable ascii = new AsciiTable();
                ascii.AddColumn("Locked", Alignment.RIGHT);
                ascii.AddColumn("Computer");
                ascii.AddColumn("Account");
                ascii.AddColumn("Time Locked", Alignment.RIGHT);
                ascii.AddColumn("Caller Machine Name");
                ascii.AddColumn("Last Time Unlocked", Alignment.RIGHT);
                ascii.AddColumn("Last Unlocked By");
                ascii.AddColumn("Times Locked", Alignment.RIGHT);
                ascii.AddColumn("Times Unlocked", Alignment.RIGHT);

                if (this.Entries != null)
                {
                    foreach (AccountLockoutEntry entry in this.Entries)
                    {
                        // Locked shows X only for entries still flagged LockedOut, and the two
                        // counts are turned into strings because every cell is text.
                        ascii.AddRow(entry.LockedOut ? "X" : String.Empty, entry.Entry.DisplayHost, entry.Account, entry.LockedDateTimeString, entry.CallerComputerName,
                            entry.LastTimeUnlockedString, entry.LastUnlockedBy,
                            entry.TimesLocked.ToString(), entry.TimesUnlocked.ToString());
                    }
                }

                bldr.Append(ascii.Generate());

                return bldr.ToString();
            }
        }

        public override void Export(bool unicode, SaveOptions saveOptions, Csv csv)
        {
            // The using block disposes the writer after the footer, which flushes and closes the
            // output.
            using (StreamWriter writer = csv.GetStreamWriter(unicode, saveOptions))
            {
                writer.WriteLine("EvriVio Server Manager - " + AccountLockoutDefinition.NAME);
                writer.WriteLine("Time," + DateTime.Now.ToString());
                writer.WriteLine("Report," + this.AccountLockoutReportCfg.ReportCfg.Name);
                writer.WriteLine("Date Range," + this.AccountLockoutReportCfg.DateCriteriaCfg.ToString());
                writer.Write("Computers,");
                // Hosts are written in their CSV-specific form here instead of HostsString.
                writer.WriteLine(this.AccountLockoutReportCfg.HostArrayToCsvString());
                writer.WriteLine();

                // These nine names match the nine format slots below; the Locked value and the two
                // integer counts are written without CsvHelper.Escape.
                writer.WriteLine("Locked,Computer,Account,Time Locked,Caller Machine Name,Last Time Unlocked,Last Unlocked By,Times Locked,Times Unlocked");

                if (this.Entries != null)
                {
                    foreach (AccountLockoutEntry entry in this.Entries)
                    {
                        // LockedOut,Computer,Account,Time Locked,Caller Machine Name,Last Time Unlocked,Last Unlocked By,Times Locked,Times Unlocked
                        writer.WriteLine(
                            String.Format(
                                "{0},{1},{2},{3},{4},{5},{6},{7},{8}", entry.LockedOut ? "X" : String.Empty,
                                CsvHelper.Escape(entry.Entry.DisplayHost), CsvHelper.Escape(entry.Account), CsvHelper.Escape(entry.LockedDateTimeString),
                                CsvHelper.Escape(entry.CallerComputerName),
                                CsvHelper.Escape(entry.LastTimeUnlockedString), CsvHelper.Escape(entry.LastUnlockedBy),
                                entry.TimesLocked, entry.TimesUnlocked));
                    }
                }

                writer.WriteLine();
                // The footer records the name of the machine doing the export, read from
                // Environment.MachineName.
                string footer = "This report was automatically generated by EvriVio Server Manager.\r\n" +
                    "Installation location: " + Environment.MachineName;
                writer.WriteLine(footer);
            }
        }

        public override void Export(Html html)
        {
            // The Html exporter takes this object and builds the HTML from it.
            html.Export(this);
        }

        public override String ReplaceTags(string buf)
        {
            // The parser is built over the template text and pulls the tag values from this
            // instance.
            TextMessageParser parser = new TextMessageParser(buf);
            return parser.ReplaceTags(this);
        }
    }
}
