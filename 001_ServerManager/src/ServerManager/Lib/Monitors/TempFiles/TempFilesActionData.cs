/*
 * Wraps a TempFilesResult for actions: it copies the result's state and short message when built,
 * supplies the long report as its message, and writes the counts as a CSV row or passes itself to
 * the HTML exporter.
 */
using System;
using System.IO;

using ServerManager.Lib;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Export;
using ServerManager.Lib.IO;
using ServerManager.Lib.Monitors;

namespace ServerManager.Lib.Monitors.TempFiles {
	public class TempFilesActionData : MonitorActionData {
		public TempFilesResult Result;

		public TempFilesActionData(HostTemplateContainer container, TempFilesResult result) : base(container) {
			this.Result = result;
			MonitorState = result.MonitorState;
			shortMessage = result.Message;
		}

		public override string Message {
			get { return Result.LongMessage(Container); }
		}

		public override void Export(bool unicode, SaveOptions saveOptions, Csv csv) {
			// The row is stamped with the time of export, not the time the monitor ran.
			DateTime now = DateTime.Now;
			bool fileExists = File.Exists(csv.FileName);
			using (StreamWriter sw = csv.GetStreamWriter(unicode, saveOptions)) {
				// The header goes out only for a new file or when the file is not being appended
				// to, so appending to an existing file adds just one row.
				if (!fileExists || saveOptions != SaveOptions.APPEND) {
					sw.WriteLine("Date,Time,Status,Host,Template,Message,Number of Temp Directories,File Count Before,File Count After,Number of Files Deleted,Total Size Before,Total Size After,Size of Files Deleted");
				}
				// Columns follow the header order above; only the text fields are escaped, and the
				// numeric counts are written as they are.
				sw.WriteLine(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12}",
					CsvHelper.Escape(now.ToShortDateString()),
					CsvHelper.Escape(now.ToShortTimeString()),
					Result.MonitorState,
					CsvHelper.Escape(Container.HostCfg.Host),
					CsvHelper.Escape(Container.TemplateCfg.Name),
					CsvHelper.Escape(Result.Message),
					Result.NumberOfTempDirectories,
					Result.FileCountBefore,
					Result.FileCountAfter,
					Result.NumberOfFilesDeleted,
					Result.SizeBefore,
					Result.SizeAfter,
					Result.SizeOfFilesDeleted));
			}
		}

		public override string ReplaceTags(string buf) {
			TextMessageParser parser = new TextMessageParser(buf);
			return parser.ReplaceTags(this);
		}
		public override void Export(Html html) {
			html.Export(this);
		}
	}
}
