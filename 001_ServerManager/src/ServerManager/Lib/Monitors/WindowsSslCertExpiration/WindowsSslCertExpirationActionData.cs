/*
 * Carries a certificate expiration result to monitor actions. It gives them a short message from
 * the result's trigger message, a long message built by the result, tag replacement for text
 * templates, and CSV or HTML export. The CSV export writes one row per certificate, or a single
 * summary row when the result has no items.
 */
using System;
using System.IO;

using ServerManager.Lib;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Export;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.IO;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Monitors.WindowsSslCertExpiration
{
    public class WindowsSslCertExpirationActionData : MonitorActionData
    {
        public WindowsSslCertExpirationResult Result;
        public WindowsSslCertExpirationResult PreviousResult;

        /// <summary>
        /// State and short message are copied from the result at construction, so later changes to
        /// the result's state do not show in MonitorState.
        /// </summary>
        public WindowsSslCertExpirationActionData(HostTemplateContainer container, WindowsSslCertExpirationResult result)
            : base(container)
        {
            Result = result;
            MonitorState = result.MonitorState;
            shortMessage = result.TriggerMessage;
        }

        /// <summary>
        /// Rebuilt on each read, so the time it shows is when it is read.
        /// </summary>
        public override string Message
        {
            get { return Result.LongMessage(Container); }
        }

        public override void Export(bool unicode, SaveOptions saveOptions, Csv csv)
        {
            // One timestamp shared by every row of this export.
            DateTime now = DateTime.Now;
            // Checked before GetStreamWriter runs, since opening the writer may create the file.
            bool writeHeader = !File.Exists(csv.FileName);
            using (StreamWriter sw = csv.GetStreamWriter(unicode, saveOptions))
            {
                // The header goes into a new file, and for any save option other than APPEND even
                // if the file exists.
                if (writeHeader == true || saveOptions != SaveOptions.APPEND)
                {
                    sw.WriteLine("Date,Time,Status,Host,Template,Message,Key,Issued To,Issued By,Expiration Date,Name,Thumbprint");
                }

                if (Result.Items.Count == 0)
                {
                    // Summary row that fills only the first six columns: date, time, overall
                    // state, host, template and short message.
                    sw.WriteLine(string.Format("{0},{1},{2},{3},{4},{5}",
                                               CsvHelper.Escape(now.ToShortDateString()),
                                               CsvHelper.Escape(now.ToShortTimeString()),
                                               MonitorState, CsvHelper.Escape(Container.HostCfg.Host),
                                               CsvHelper.Escape(Container.TemplateCfg.Name),
                                               CsvHelper.Escape(shortMessage)));
                }
                else
                {
                    foreach (WindowsSslCertExpirationResultItem resultItem in Result.Items)
                    {
                        // The format has twelve placeholders matching the twelve header columns;
                        // resultItem.Key sits between Message and Issued To.
                        sw.WriteLine(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                                                   CsvHelper.Escape(now.ToShortDateString()),
                                                   CsvHelper.Escape(now.ToShortTimeString()),
                                                   resultItem.MonitorState, CsvHelper.Escape(Container.HostCfg.Host),
                                                   CsvHelper.Escape(Container.TemplateCfg.Name),
                                                   CsvHelper.Escape(resultItem.Message),
                                                   CsvHelper.Escape(resultItem.Key),
                                                   CsvHelper.Escape(resultItem.IssuedTo), CsvHelper.Escape(resultItem.IssuedBy),
                                                   resultItem.ExpirationDateString,
                                                   CsvHelper.Escape(resultItem.FriendlyName), resultItem.Thumbprint));
                    }
                }
            }
        }

        /// <summary>
        /// Parses buf for tags and fills them from this action data.
        /// </summary>
        public override string ReplaceTags(String buf)
        {
            TextMessageParser messageParser = new TextMessageParser(buf);
            return messageParser.ReplaceTags(this);
        }

        public override void Export(ServerManager.Lib.Export.Html html)
        {
            html.Export(this);
        }

    } // end of class WindowsSslCertExpirationActionData

} // end of namespace
