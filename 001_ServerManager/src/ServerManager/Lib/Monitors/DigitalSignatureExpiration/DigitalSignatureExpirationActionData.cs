/*
 * Wraps one signature-expiration result so that actions, text tags and CSV or HTML exports can use
 * it. The monitor state and short message are copied from the result when the object is built,
 * while Message asks the result for its long text each time it is read. The CSV export writes one
 * row per file item, or a single summary row when the result has no items.
 */
using System;
using System.IO;

namespace ServerManager.Lib.Monitors.DigitalSignatureExpiration
{
    public class DigitalSignatureExpirationActionData : MonitorActionData
    {
        public DigitalSignatureExpirationResult Result;
        public DigitalSignatureExpirationResult PreviousResult;

		public DigitalSignatureExpirationActionData(HostTemplateContainer container, DigitalSignatureExpirationResult result)
			: base(container)
		{
            Result = result;
            // State and short message are copied once here, so later changes to Result's own state
            // are not seen in them, while Message still reads Result on every call.
            MonitorState = result.MonitorState;
			shortMessage = result.TriggerMessage;
        }
		
		public override string Message
		{
			get { return Result.LongMessage(Container); }
		}

		public override void Export(bool unicode, IO.SaveOptions saveOptions, Export.Csv csv)
		{
			// One timestamp is taken for every row, so all rows from one export show the same date
			// and time.
			DateTime now = DateTime.Now;
			// Checked before GetStreamWriter opens the file, since opening it may create the file
			// and hide that it was new.
			bool writeHeader = !File.Exists(csv.FileName);
			using (StreamWriter sw = csv.GetStreamWriter(unicode, saveOptions))
			{
				// A header is written for a new file and for any mode other than APPEND; appending
				// to an existing file adds rows only.
				if (writeHeader || (saveOptions != IO.SaveOptions.APPEND))
				{
					sw.WriteLine("Date,Time,Status,Host,Template,Message,File,Expiration Date");
				}
                // With no items, one row carries the overall state and short message and leaves
                // out the file and expiration columns.
                if (Result.Items.Count == 0)
                {
                    sw.WriteLine(String.Format("{0},{1},{2},{3},{4},{5}",
                        Lib.Export.CsvHelper.Escape(now.ToShortDateString()),
                        Lib.Export.CsvHelper.Escape(now.ToShortTimeString()),
                        MonitorState,
                        Lib.Export.CsvHelper.Escape(Container.HostCfg.Host),
                        Lib.Export.CsvHelper.Escape(Container.TemplateCfg.Name),
                        Lib.Export.CsvHelper.Escape(shortMessage)));
                    return;
                }
				foreach (DigitalSignatureExpirationResultItem resultItem in Result.Items)
				{
					sw.WriteLine(String.Format("{0},{1},{2},{3},{4},{5},{6},{7}",
						Lib.Export.CsvHelper.Escape(now.ToShortDateString()),
						Lib.Export.CsvHelper.Escape(now.ToShortTimeString()),
						resultItem.MonitorState,
						Lib.Export.CsvHelper.Escape(Container.HostCfg.Host),
						Lib.Export.CsvHelper.Escape(Container.TemplateCfg.Name),
                        Lib.Export.CsvHelper.Escape(resultItem.Message),
                        Lib.Export.CsvHelper.Escape(resultItem.FileName),
						resultItem.ExpirationDateString));
				}
			}
		}
		
		public override string ReplaceTags(string buf)
		{
			Actions.TextMessageParser tmp = new Actions.TextMessageParser(buf);
			return tmp.ReplaceTags(this);
		}

		public override void Export(Export.Html html)
		{
			html.Export(this);
		}
	}
}
