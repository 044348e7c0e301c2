using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Export;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Reports.AccountLockout
{
    /// <summary>
    /// Output of one account lockout (AD/WMI) run: the locked domain accounts, the locked local
    /// accounts and the hosts that could not be asked. A null list counts as empty.
    /// </summary>
    public class AccountLockoutReportActionData : ReportActionData
    {
        public AccountLockoutReportCfg AccountLockoutReportCfg;
        public List<AccountLockoutReportItem> DomainItems;
        public List<AccountLockoutReportItem> LocalItems;
        public List<AccountLockoutReportItem> ErrorItems;

        public AccountLockoutReportActionData(AccountLockoutReportCfg cfg)
            : base(cfg.ReportCfg, ReportStates.Idle)
        {
            this.AccountLockoutReportCfg = cfg;
        }

        public override string Message
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("EvriVio Server Manager - " + AccountLockoutDefinition.NAME);
                sb.AppendLine("Time:   " + DateTime.Now.ToString());
                sb.AppendLine("Report: " + this.ReportCfg.Name);
                sb.AppendLine();
                sb.Append(MessageContents());
                return sb.ToString();
            }
        }

        /// <summary>The three tables as text, each under its caption; empty lists are left out.</summary>
        public string MessageContents()
        {
            StringBuilder sb = new StringBuilder();
            if (this.DomainItems != null && this.DomainItems.Count > 0)
            {
                AsciiTable ascii = new AsciiTable();
                ascii.AddColumn("Domain");
                ascii.AddColumn("Username");
                ascii.AddColumn("Lockout Time", Alignment.RIGHT);
                foreach (AccountLockoutReportItem item in this.DomainItems)
                {
                    ascii.AddRow(item.Domain ?? string.Empty, item.UserName ?? string.Empty, TimeString(item));
                }
                sb.AppendLine("Domain Accounts");
                sb.AppendLine(ascii.Generate());
            }
            if (this.LocalItems != null && this.LocalItems.Count > 0)
            {
                AsciiTable ascii = new AsciiTable();
                ascii.AddColumn("Computer");
                ascii.AddColumn("Username");
                foreach (AccountLockoutReportItem item in this.LocalItems)
                {
                    ascii.AddRow(item.HostName, item.UserName ?? string.Empty);
                }
                sb.AppendLine("Local Accounts");
                sb.AppendLine(ascii.Generate());
            }
            if (this.ErrorItems != null && this.ErrorItems.Count > 0)
            {
                AsciiTable ascii = new AsciiTable();
                ascii.AddColumn("Computer");
                ascii.AddColumn("Error");
                foreach (AccountLockoutReportItem item in this.ErrorItems)
                {
                    ascii.AddRow(item.HostName, item.ErrorMessage);
                }
                sb.AppendLine("Errors");
                sb.AppendLine(ascii.Generate());
            }
            return sb.ToString();
        }

        public override void Export(bool unicode, SaveOptions saveOptions, Csv csv)
        {
            using (StreamWriter writer = csv.GetStreamWriter(unicode, saveOptions))
            {
                writer.WriteLine("EvriVio Server Manager - " + AccountLockoutDefinition.NAME);
                writer.WriteLine("Time," + DateTime.Now.ToString());
                writer.WriteLine("Report," + CsvHelper.Escape(this.ReportCfg.Name));
                writer.WriteLine();
                writer.WriteLine("Type,Computer,Domain,Username,Lockout Time,Error");
                WriteRows(writer, "Domain", this.DomainItems);
                WriteRows(writer, "Local", this.LocalItems);
                WriteRows(writer, "Error", this.ErrorItems);
            }
        }

        public override string ReplaceTags(string buf)
        {
            TextMessageParser parser = new TextMessageParser(buf);
            return parser.ReplaceTags(this);
        }

        private static void WriteRows(StreamWriter writer, string type, List<AccountLockoutReportItem> items)
        {
            if (items == null)
            {
                return;
            }
            foreach (AccountLockoutReportItem item in items)
            {
                writer.WriteLine(string.Format("{0},{1},{2},{3},{4},{5}", type,
                    CsvHelper.Escape(item.HostName), CsvHelper.Escape(item.Domain ?? string.Empty),
                    CsvHelper.Escape(item.UserName ?? string.Empty), CsvHelper.Escape(TimeString(item)),
                    CsvHelper.Escape(item.ErrorMessage)));
            }
        }

        private static string TimeString(AccountLockoutReportItem item)
        {
            return item.LockoutTime.HasValue ? item.LockoutTime.Value.ToString() : string.Empty;
        }
    }
}
