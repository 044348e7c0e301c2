/*
 * Wraps an account lockout monitor result as action data. It derives the action's state,
 * escalating to Critical when any item reports a locked account, and exposes the result's long
 * message. It writes the result to CSV (one row per item, or a single summary row when there are
 * none) or hands itself to the HTML exporter, and replaces message tags through TextMessageParser.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Export;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Monitors.AccountLockout
{
    public class AccountLockoutActionData : MonitorActionData
    {
        public AccountLockoutResult Result;
        public AccountLockoutResult PreviousResult;

        public AccountLockoutActionData(HostTemplateContainer container, AccountLockoutResult result) : base(container)
        {
            this.Result = result;
            this.MonitorState = result.MonitorState;
            // The filter keeps items that are AccountLockoutResultItem with IsLocked set. Any such
            // item raises the state to Critical whatever the result's own state was. For example,
            // a Warning result holding one locked account becomes Critical.
            if (
                (from i in Result.Items.Where(i => (i is AccountLockoutResultItem) && ((AccountLockoutResultItem)i).IsLocked)
                 select i).Count() > 0
               )
            {
                this.MonitorState = MonitorStates.Critical;
            }
            
            this.shortMessage = result.TriggerMessage;
        }

        public override string Message
        {
            get
            {
                return Result.LongMessage(Container);
            }
        }

        public override void Export(bool unicode, SaveOptions saveOptions, Csv csv)
        {
            // Taken once, so every row of one export shares the same date and time.
            DateTime now = DateTime.Now;
            // This is checked before the writer is opened, since opening it could create the file.
            // The header is written for a new file or for any mode other than append.
            bool fileDoesNotExist = !File.Exists(csv.FileName);
            using (StreamWriter writer = csv.GetStreamWriter(unicode, saveOptions))
            {
                if (fileDoesNotExist || saveOptions != SaveOptions.APPEND)
                {
                    writer.WriteLine("Date,Time,Status,Host,Template,Message,User,IsLocked,LockoutTime");
                }

                // With no items, a single six-field row carries the overall state and the short
                // message. The remaining header columns are left out.
                if (Result.Items.Count == 0)
                {
                    writer.WriteLine(String.Format(
                            "{0},{1},{2},{3},{4},{5}",
                            CsvHelper.Escape(now.ToShortDateString()),
                            CsvHelper.Escape(now.ToShortTimeString()),
                            MonitorState,
                            CsvHelper.Escape(this.Container.HostCfg.Host),
                            CsvHelper.Escape(this.Container.TemplateCfg.Name),
                            CsvHelper.Escape(this.shortMessage)));
                }
                else
                {
                    // The foreach casts every item to AccountLockoutResultItem, so an item of
                    // another type throws. IsLocked and LockoutTimeString are written without
                    // CsvHelper escaping.
                    foreach (AccountLockoutResultItem item in Result.Items)
                    {
                        writer.WriteLine(String.Format(
                               "{0},{1},{2},{3},{4},{5},{6},{7},{8}",
                               CsvHelper.Escape(now.ToShortDateString()),
                               CsvHelper.Escape(now.ToShortTimeString()),
                               item.MonitorState,
                               CsvHelper.Escape(this.Container.HostCfg.Host),
                               CsvHelper.Escape(this.Container.TemplateCfg.Name),
                               CsvHelper.Escape(item.Message),
                               CsvHelper.Escape(item.Key),
                               item.IsLocked,
                               item.LockoutTimeString));
                    }
                }
            }
        }

        public override string ReplaceTags(string buf)
        {
            TextMessageParser textMessageParser = new TextMessageParser(buf);
            return textMessageParser.ReplaceTags(this);
        }

        public override void Export(Html html)
        {
            html.Export(this);
        }
    }
}
