/*
 * Wraps a file size monitor result as action data. The constructor copies the result's state and
 * short message. Message builds the long text from the result each time it is read. Export writes
 * either CSV rows or HTML, and tag replacement is handed to TextMessageParser.
 */
using System;
using System.IO;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Export;
using ServerManager.Lib.IO;
using ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize;

namespace ServerManager.Lib.Monitors.LogMonitors.TextLog.FileSize
{
    public class FileSizeActionData : MonitorActionData
    {
        #region Members

        public FileSizeResult Result;

        #endregion

        #region Constructors

        public FileSizeActionData(HostTemplateContainer container, FileSizeResult result)
            : base(container)
        {
            Result = result;
            // MonitorState and shortMessage are read once here, whereas Message calls
            // Result.LongMessage on every read.
            MonitorState = result.MonitorState;
			shortMessage = result.Message;
		}

		#endregion

		#region Properties

		public override string Message
		{
			get { return Result.LongMessage(Container); }
		}

		#endregion

		#region Export Methods

		public override void Export(bool unicode, SaveOptions saveOptions, Csv csv)
        {
            // One timestamp is shared by every row written in this call, so all rows of one export
            // carry the same date and time.
            DateTime now = DateTime.Now;

            // Checked before the writer is opened, because opening it may create the file.
            bool fileDoesNotExist = !File.Exists(csv.FileName);

            using (StreamWriter sw = csv.GetStreamWriter(unicode, saveOptions))
            {
                // The header is written for a new file or when not appending. For example, a
                // second APPEND export to an existing file adds rows only.
                if (fileDoesNotExist || saveOptions != SaveOptions.APPEND)
                {
                    sw.WriteLine("Date,Time,Status,Host,Template,Message,Mask,File,Size");
                }
                // When there are no items, one row of six fields is written with the overall state
                // and short message, and the Mask, File and Size columns are left empty.
                if (Result.Items.Count == 0)
                {
                    sw.WriteLine(String.Format("{0},{1},{2},{3},{4},{5}",
                        CsvHelper.Escape(now.ToShortDateString()),
                        CsvHelper.Escape(now.ToShortTimeString()),
                        MonitorState,
                        CsvHelper.Escape(Container.HostCfg.Host),
                        CsvHelper.Escape(Container.TemplateCfg.Name),
                        CsvHelper.Escape(shortMessage)
                    ));
                }
                else
                {
                    foreach (FileSizeResultItem item in Result.Items)
                    {
                        // Writes one row per item with that item's own state and message. The item
                        // Key goes under the Mask column, and Size is written unescaped.
                        sw.WriteLine(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8}",
                            CsvHelper.Escape(now.ToShortDateString()),
                            CsvHelper.Escape(now.ToShortTimeString()),
                            item.MonitorState,
                            CsvHelper.Escape(Container.HostCfg.Host),
                            CsvHelper.Escape(Container.TemplateCfg.Name),
                            CsvHelper.Escape(item.Message),
                            CsvHelper.Escape(item.Key),
                            CsvHelper.Escape(item.FileName),
                            item.Size
                        ));
                    }
                }
            }
        }

        #endregion

        #region Tag Methods

        public override string ReplaceTags(string buf)
        {
            TextMessageParser parser = new TextMessageParser(buf);
            return parser.ReplaceTags(this);
        }

        public override void Export(ServerManager.Lib.Export.Html html)
        {
            html.Export(this);
        }

        #endregion

    }
}
