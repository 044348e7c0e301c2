/*
 * Wraps a file consolidation result as monitor action data so it can be shown, have its tags
 * replaced and be exported. The constructor copies the result's state and short message, while
 * Message builds the long text from the result and container on each read. CSV export writes an
 * optional header, then either one summary row or a target row followed by one row per item, all
 * stamped with a single timestamp.
 */
using System;
using System.IO;
using ServerManager.Lib.Export;
using ServerManager.Lib.Actions;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Monitors.LogMonitors.FileConsolidation
{
	public class FileConsolidationActionData : MonitorActionData
	{
		public FileConsolidationResult Result;

		public FileConsolidationActionData(HostTemplateContainer container, FileConsolidationResult result) 
			: base(container) 
		{
			Result = result;
			// MonitorState and shortMessage are copied once here, unlike Message, which reads
			// Result on every call.
			MonitorState = result.MonitorState;
			this.shortMessage = result.Message;
		}
		public override System.String Message
		{
			get { return Result.LongMessage(this.Container); }
		}

		public override void Export(bool unicode, SaveOptions saveOptions, Csv csv)
		{
			// Taken once so every row of this export carries the same date and time.
			DateTime dt = DateTime.Now;
			// Checked before the stream writer is opened, so it reflects the file as it stood
			// before this export.
			bool isNew = !File.Exists(csv.FileName);

			using (StreamWriter sw = csv.GetStreamWriter(unicode, saveOptions))
			{
				// The header is skipped only when appending to a file that already exists, so
				// appended rows don't repeat it.
				if (isNew || saveOptions != SaveOptions.APPEND) { sw.WriteLine("Date,Time,Status,Host,Template,Message,Directory,Number of Files Copied,Size of Files Copied,Number of Files Deleted,Size of Files Deleted,Directory Size"); }
				// With no items only the first six columns are written, using the overall state
				// and short message; the directory and size columns are left off.
				if (Result.Items.Count == 0) { sw.WriteLine(string.Format("{0},{1},{2},{3},{4},{5}", CsvHelper.Escape(dt.ToShortDateString()), CsvHelper.Escape(dt.ToShortTimeString()), MonitorState, CsvHelper.Escape(Container.HostCfg.Host), CsvHelper.Escape(Container.TemplateCfg.Name), CsvHelper.Escape(shortMessage))); }
				else
				{
					// The target row comes first, followed by one row per item in list order.
					sw.WriteLine(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", CsvHelper.Escape(dt.ToShortDateString()), CsvHelper.Escape(dt.ToShortTimeString()), Result.Target.MonitorState, CsvHelper.Escape(Container.HostCfg.Host), CsvHelper.Escape(Container.TemplateCfg.Name), CsvHelper.Escape(Result.Target.Message), CsvHelper.Escape(Result.Target.Key), Result.Target.NumberOfFilesCopied, Result.Target.SizeOfFilesCopied, Result.Target.NumberOfFilesDeleted, Result.Target.SizeOfFilesDeleted, Result.Target.Size));
					foreach (FileConsolidationResultItem item in Result.Items) { sw.WriteLine(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}", CsvHelper.Escape(dt.ToShortDateString()), CsvHelper.Escape(dt.ToShortTimeString()), item.MonitorState, CsvHelper.Escape(Container.HostCfg.Host), CsvHelper.Escape(Container.TemplateCfg.Name), CsvHelper.Escape(item.Message), CsvHelper.Escape(item.Key), item.NumberOfFilesCopied, item.SizeOfFilesCopied, item.NumberOfFilesDeleted, item.SizeOfFilesDeleted, item.Size)); }
				}
			}
		}
		public override string ReplaceTags(string buf)
		{
			TextMessageParser tmp = new TextMessageParser(buf);
			return tmp.ReplaceTags(this);
		}
		public override void Export(Export.Html html)
		{
			html.Export(this);
		}
	}
}
