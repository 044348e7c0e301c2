/*
 * Turns one defrag monitor result into action data for the action and export pipeline. The
 * constructor copies the result's state and short message, and Message builds its long text from
 * the result and the host/template container. Export writes CSV rows for the run, and the HTML
 * export and tag replacement hand this object to their helpers.
 */
using System;
using System.IO;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Export;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.Defrag;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Monitors.DiskMonitors.Defrag
{
	public class DefragActionData : MonitorActionData
	{
		/// <summary>
		/// Source of the per-disk items written by Export and of the long text returned by Message.
		/// </summary>
		public DefragResult Result;

		public DefragActionData(HostTemplateContainer container, DefragResult result) : base(container)
		{
			Result				= result;
			MonitorState		= result.MonitorState;
			this.shortMessage	= result.Message;
		}
		/// <summary>
		/// Recomputed from the result and container on every read. No text is cached.
		/// </summary>
		public override string Message { get { return Result.LongMessage(Container); } }

		#region Export()
		public override void Export(bool unicode, SaveOptions saveOptions, Csv csv)
		{
			// Sampled once, so every row written by one export carries the same date and time.
			DateTime now	= DateTime.Now;
			// Checked before the writer is opened, so the header decision reflects the file as it
			// was before this export.
			bool newFile	= !File.Exists(csv.FileName);

			using (StreamWriter sw = csv.GetStreamWriter(unicode, saveOptions))
			{
				// Output headers if necessary
				if (newFile || saveOptions != SaveOptions.APPEND)
				{
					sw.WriteLine("Date,Time,Status,Host,Template,Message,Disk");
				}

				// With no per-disk items, one summary row is written from the overall monitor
				// state and short message, and the method returns.
				if (Result.Items.Count == 0)
				{
					sw.WriteLine(string.Format("{0},{1},{2},{3},{4},{5}",
						CsvHelper.Escape(now.ToShortDateString()),
						CsvHelper.Escape(now.ToShortTimeString()),
						MonitorState,
						CsvHelper.Escape(Container.HostCfg.Host),
						CsvHelper.Escape(Container.TemplateCfg.Name),
						CsvHelper.Escape(this.shortMessage)));
					return;
				}

				// Otherwise there is one row per disk item, using that item's own state and
				// message, with its key as the Disk column.
				foreach (DefragResultItem itemResult in Result.Items)
				{
					sw.WriteLine(string.Format("{0},{1},{2},{3},{4},{5},{6}",
						CsvHelper.Escape(now.ToShortDateString()),
						CsvHelper.Escape(now.ToShortTimeString()),
						itemResult.MonitorState,
						CsvHelper.Escape(Container.HostCfg.Host),
						CsvHelper.Escape(Container.TemplateCfg.Name),
						CsvHelper.Escape(itemResult.Message),
						CsvHelper.Escape(itemResult.Key)));
				}
			}
		}
		#endregion

		#region ReplaceTags()
		public override string ReplaceTags(string buf)
		{
			TextMessageParser provider = new TextMessageParser(buf);
			return provider.ReplaceTags(this);
		}
		#endregion

		#region Export(Html html)
		public override void Export(Export.Html html)
		{
			html.Export(this);
		}
		#endregion
	}
}
