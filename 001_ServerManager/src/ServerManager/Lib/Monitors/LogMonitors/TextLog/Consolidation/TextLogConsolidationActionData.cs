/*
 * Wraps a consolidation result as the data passed to monitor actions. It exposes the result's
 * overall state and message and a list of the log masks involved, and it writes the result out as
 * CSV rows, HTML or tag-substituted text.
 */
#region Using directives

using System;
using System.IO;
using System.Linq;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Export;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;

#endregion Using directives

namespace ServerManager.Lib.Monitors.LogMonitors.TextLog.Consolidation
{
	/// <summary>
	/// Event action data
	/// </summary>
	public class TextLogConsolidationActionData : MonitorActionData
	{
		/// <summary>
		/// The source of every exported value. Message and Export assume it is not null; only
		/// LogsString checks for null.
		/// </summary>
		public TextLogConsolidationResult Result;

		/// <summary>
		/// The state and short message are copied from the result once, here at construction.
		/// </summary>
		public TextLogConsolidationActionData(HostTemplateContainer container, TextLogConsolidationResult result)
			: base(container)
		{
			Result = result;
			MonitorState = result.MonitorState;
			shortMessage = result.Message;
		}

		/// <summary>
		/// Returns the mask keys sorted, de-duplicated and joined with CRLF. Example: item keys b,
		/// a, b give "a\r\nb". A null result gives an empty string.
		/// </summary>
		public String LogsString
		{
			get
			{
				if(Result == null) return String.Empty;
				var logs = Result.Items.OrderBy(i => i.Key).Select(i => i.Key).Distinct();
				return String.Join("\r\n", logs.ToArray());
			}
		}

		public override string Message
		{
			get
			{
				return Result.LongMessage(Container);
			}
		}

		/// <summary>
		/// A header is written for a new file, or whenever the save mode is not APPEND. With no
		/// items, a single six-column summary row carries the overall state and short message;
		/// otherwise each item gets one thirteen-column row. The date and time columns hold the
		/// export time, not the item's own times.
		/// </summary>
		public override void Export(bool unicode, SaveOptions saveOptions, Csv csv)
		{
			// initialization
			DateTime now = DateTime.Now;		// time action fired
			bool writeHeader = !File.Exists(csv.FileName);		// should header be written out

			using (StreamWriter sw = csv.GetStreamWriter(unicode, saveOptions))
			{
				// have to write header
				if (writeHeader || saveOptions != SaveOptions.APPEND)
				{
					sw.WriteLine("Date,Time,Status,Host,Template,Message,Mask,Log,Downloaded,Filtered,Saved,From,Size");
				}

				if (Result.Items.Count == 0)
				{
					sw.WriteLine(String.Format("{0},{1},{2},{3},{4},{5}",
						CsvHelper.Escape(now.ToShortDateString()),
						CsvHelper.Escape(now.ToShortTimeString()),
						MonitorState,
						CsvHelper.Escape(Container.HostCfg.Host),
						CsvHelper.Escape(Container.TemplateCfg.Name),
						CsvHelper.Escape(shortMessage)));
				}
				else
				{
					foreach (TextLogConsolidationResultItem rsltItm in Result.Items)
					{
						sw.WriteLine(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12}",
							CsvHelper.Escape(now.ToShortDateString()),
							CsvHelper.Escape(now.ToShortTimeString()),
							rsltItm.MonitorState,
							CsvHelper.Escape(Container.HostCfg.Host),
							CsvHelper.Escape(Container.TemplateCfg.Name),
							CsvHelper.Escape(rsltItm.Message),
							CsvHelper.Escape(rsltItm.Key),
							CsvHelper.Escape(rsltItm.FileName),
							rsltItm.NumberOfEntriesDownloaded,
							rsltItm.NumberOfEntriesFiltered,
							rsltItm.NumberOfEntriesWritten,
							rsltItm.From,
							rsltItm.LastKnownLength));
					}
				}
			}
		}

		public override string ReplaceTags(string buf)
		{
			// initialization
			TextMessageParser tmp = new TextMessageParser(buf);

			return tmp.ReplaceTags(this);
		}

		public override void Export(global::ServerManager.Lib.Export.Html html)
		{
			html.Export(this);
		}
	}
}
