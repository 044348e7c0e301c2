/*
 * Wraps a file count monitor result for actions: it supplies the long message, replaces message
 * tags, and exports to HTML or CSV. CSV export writes one row per directory item, with its size
 * and counts, and a ten-column header. When the result has no items, it writes a single six-field
 * row with the overall state and short message.
 */
using System;
using System.IO;
using ServerManager.Lib.IO;
using ServerManager.Lib.Export;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer;

namespace ServerManager.Lib.Monitors.DiskMonitors.FileCount
{
	public class FileCountActionData : MonitorActionData
	{
		public FileCountResult Result;
		public FileCountResult PreviousResult;

		public FileCountActionData(HostTemplateContainer container, FileCountResult result)
			: base(container)
		{
			this.Result = result;
			this.MonitorState = result.MonitorState;
			this.shortMessage = this.Result.Message;
		}

		public override string Message
		{
			get { return this.Result.LongMessage(this.Container); }
		}

		public override void Export(bool unicode, SaveOptions saveOptions, Export.Csv csv)
		{
			// One timestamp is taken for the whole export, so every row written in this call shows
			// the same date and time.
			DateTime t = DateTime.Now;
			// The file's existence is checked before the writer is opened, so a file that did not
			// exist until this export counts as new.
			bool preBOMAppend = !File.Exists(csv.FileName);

			using (StreamWriter sw = csv.GetStreamWriter(unicode, saveOptions))
			{
				// The header is written for a new file or for any mode other than APPEND.
				// Appending to an existing file adds data rows only, so that file keeps a single
				// header.
				if (preBOMAppend || saveOptions != SaveOptions.APPEND)
				{
					sw.WriteLine("Date,Time,Status,Host,Template,Message,Directory,Directory Size,File Count,Sub-Directory Count");
				}

				if (this.Result.Items.Count == 0)
				{
					// This row has only the first six header columns, and uses the result's
					// overall state and short message because there is no item.
					sw.WriteLine(String.Format("{0},{1},{2},{3},{4},{5}",
									CsvHelper.Escape(t.ToShortDateString()),
									CsvHelper.Escape(t.ToShortTimeString()),
									this.MonitorState,
									CsvHelper.Escape(this.Container.HostCfg.Host),
									CsvHelper.Escape(this.Container.TemplateCfg.Name),
									CsvHelper.Escape(this.shortMessage)
								));
				}
				else
				{
					foreach (FileCountResultItem item in this.Result.Items)
					{
						sw.WriteLine(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}",
									CsvHelper.Escape(t.ToShortDateString()),
									CsvHelper.Escape(t.ToShortTimeString()),
									item.MonitorState,
									CsvHelper.Escape(this.Container.HostCfg.Host),
									CsvHelper.Escape(this.Container.TemplateCfg.Name),
									CsvHelper.Escape(item.Message),
									CsvHelper.Escape(item.Key),
									item.DirectorySize,
									item.FileCount,
									item.SubDirectoryCount
								));
					}
				}
			}
		}

		public override string ReplaceTags(string buf)
		{
			TextMessageParser parser = new TextMessageParser(buf);
			return parser.ReplaceTags(this);
		}

		public override void Export(Export.Html html)
		{
			html.Export(this);
		}
	}
}
