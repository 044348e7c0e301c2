/*
 * Wraps an idle-file result as monitor action data, carrying its overall state and message and
 * writing it out as CSV, HTML or tag-substituted text, with one CSV row per idle file.
 */
#region Using directives

using System;
using System.IO;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Export;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;

#endregion Using directives

namespace ServerManager.Lib.Monitors.LogMonitors.TextLog.IdleFile
{
	/// <summary>
	/// Event action data
	/// </summary>
	public class IdleFileActionData : MonitorActionData
	{
		public IdleFileResult Result;

		/// <summary>
		/// The state and short message are copied from the result once, here at construction.
		/// </summary>
		public IdleFileActionData(HostTemplateContainer container, IdleFileResult result)
			: base(container)
		{
			Result = result;
			MonitorState = result.MonitorState;
			shortMessage = result.Message;
		}

		public override string Message
		{
			get
			{
				return Result.LongMessage(Container);
			}
		}

		/// <summary>
		/// A header is written for a new file, or when the save mode is not APPEND. With no items,
		/// one six-column row carries the overall state and short message; otherwise each item gets
		/// nine columns. The idle span is written as raw ticks of 100 nanoseconds, so one minute
		/// appears as 600000000.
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
					sw.WriteLine("Date,Time,Status,Host,Template,Message,Mask,Log,Idle Time Span");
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
					foreach (IdleFileResultItem rsltItm in Result.Items)
					{
						sw.WriteLine(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8}",
							CsvHelper.Escape(now.ToShortDateString()),
							CsvHelper.Escape(now.ToShortTimeString()),
							rsltItm.MonitorState,
							CsvHelper.Escape(Container.HostCfg.Host),
							CsvHelper.Escape(Container.TemplateCfg.Name),
							CsvHelper.Escape(rsltItm.Message),
							CsvHelper.Escape(rsltItm.Key),
							CsvHelper.Escape(rsltItm.FileName),
							rsltItm.IdleTS.Ticks));
					}
				}
			}
		}

		/// <summary>
		/// The parser replaces the tags in buf with values drawn from this action data.
		/// </summary>
		public override string ReplaceTags(string buf)
		{
			// initialization
			TextMessageParser tmp = new TextMessageParser(buf);

			// The overload taking the base action data is the one chosen.
			return tmp.ReplaceTags(this);
		}

		public override void Export(global::ServerManager.Lib.Export.Html html)
		{
			html.Export(this);
		}
	}
}
