/*
 * Carries a host/template pair and a monitor result's state and text to actions. The constructors
 * store the container and copy the state and a short message from the result. The overrides then
 * use these for message text, CSV and HTML export, tag replacement, syslog priority and the
 * message-box icon. When no message has been set, a default one is built from the time, host,
 * template and short message.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Actions.Syslog;
using ServerManager.Lib.Export;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Monitors
{
	public class MonitorActionData : ActionData
	{
		public MonitorStates MonitorState;
		public HostTemplateContainer Container;

		public MonitorActionData(HostTemplateContainer container) : base(container.Dats)
		{
			this.Container = container;
		}

		public MonitorActionData(HostTemplateContainer container, MonitorResult result)
			: this(container)
		{
			Initialize(result);
		}

		/// <summary>
		/// Builds its own container from the host and template configs and takes the result from
		/// the stored monitor state.
		/// </summary>
		public MonitorActionData(HostCfg hostCfg, Templates.TemplateCfg templateCfg, BaseMonitorStateDat state) : base(hostCfg.Dats)
		{
			this.Container = new HostTemplateContainer(hostCfg, templateCfg);
			Initialize(state.Result);
		}

		/// <summary>
		/// Error results store their trigger message, which for collection results names only the
		/// items above OK. Other states store the full message.
		/// </summary>
		private void Initialize(MonitorResult result)
		{
			MonitorState = result.MonitorState;
			switch (MonitorState)
			{
				case MonitorStates.Error:
					this.shortMessage = result.TriggerMessage;
					break;
				default:
					this.shortMessage = result.Message;
					break;
			}
		}

		public uint HostId { get { return this.Container.HostCfg.Id; } }
		public uint TemplateId { get { return this.Container.TemplateCfg.Id; } }

		public override string Message
        {
            get
            {
				// The time is read on each call, so the built text changes between calls.
				if (string.IsNullOrEmpty(message))
				{
					StringBuilder sb = new StringBuilder(4096);

					sb.AppendFormat("Time:     {0}\r\n", DateTime.Now.ToString());
					sb.AppendFormat("Host:     {0}\r\n", Container.HostCfg.LongDisplay);
					sb.AppendFormat("Template: {0}\r\n", Container.TemplateCfg.Name);
					sb.Append(shortMessage);

					return sb.ToString();
				}

				return message;
            }
        }

		/// <summary>
		/// Non-null only for Error, matching what Initialize stored.
		/// </summary>
		public virtual string TriggerMessage
		{
			get
			{
				switch (MonitorState)
				{
					case MonitorStates.Error:
						return shortMessage;
					default:
						return null;
				}
			}
		}

		public override void Export(bool unicode, SaveOptions saveOptions, Csv csv)
		{
			DateTime now = DateTime.Now;
			// Checked before the writer is opened. The column header is written for a new file, or
			// whenever the save option is not APPEND.
			bool newFile = File.Exists(csv.FileName) == false;
			using (StreamWriter sw = csv.GetStreamWriter(unicode, saveOptions))
			{
				if (newFile || saveOptions != SaveOptions.APPEND)
					sw.WriteLine("Date,Time,Status,Host,Template,Message");
				sw.WriteLine(string.Format("{0},{1},{2},{3},{4},{5}",
					CsvHelper.Escape(now.ToShortDateString()),
					CsvHelper.Escape(now.ToShortTimeString()),
					MonitorState, CsvHelper.Escape(Container.HostCfg.Host), CsvHelper.Escape(Container.TemplateCfg.Name),
					CsvHelper.Escape(shortMessage)));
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

		public override Priority Priority
		{
			get 
			{
				return SyslogCfg.Map(MonitorState);
			}
		}

		public override MessageBoxIcon MessageBoxIcon
		{
			get { return ServerManager.Lib.Actions.MessageBox.MessageBoxCfg.Map(MonitorState); }
		}
	}
}
