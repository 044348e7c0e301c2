using System;
using System.IO;
using System.Data;

using ServerManager.Lib;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Monitors.DiskMonitors.DirectoryWatcher
{
	/// <summary>
	/// This result item should be pretty generic and can be used for
	/// monitors that use BaseCollectionMonitorResult.
	/// </summary>
	public class DirectoryWatcherResultItem : BaseCollectionMonitorResultItem
	{
		/// <summary>
		/// The copy constructor shares this reference. SerializeOut adds nothing to the base, so
		/// this field is not stored.
		/// </summary>
		public DWCBData Data;

		public const string MONITORING = "Monitoring...";

		/// <summary>
		/// Default constructor for model.
		/// </summary>
		public DirectoryWatcherResultItem() : base()
		{
		}

		/// <summary>
		/// EndTime is set to StartTime so a new item starts with zero duration.
		/// </summary>
		public DirectoryWatcherResultItem(string path) : base(path)
		{
			this.EndTime = this.StartTime;
		}

		public DirectoryWatcherResultItem(string path, Exception ex) : 
			base(path, ex)
		{
		}
		
		public DirectoryWatcherResultItem(string path, 
			MonitorStates monitorState, string message) : 
			base(path, monitorState, message)
		{
		}
		
		public DirectoryWatcherResultItem(BinaryReader br) : base(br)
		{
		}

		/// <summary>
		/// This constructor gets called when we get a summary from
		/// the LDF file.
		/// </summary>
		/// <param name="dr"></param>
		public DirectoryWatcherResultItem (DataRow dr) : base (dr)
		{
		}
		
		/// <summary>
		/// This constructor gets called when we receive an event. Since the
		/// item is already constructed we can do a copy by reference.
		/// </summary>
		/// <param name="itemResult"></param>
		public DirectoryWatcherResultItem(DirectoryWatcherResultItem itemResult) 
			: base(itemResult)
		{
			// Data is shared, not cloned, so changes made through either copy are seen by both.
			this.Data = itemResult.Data;
		}

		
		/// <summary>
		/// This constructor gets called when the TemplateCfg.SetModel() method
		/// is called and we create an HR "instantatiation".
		/// </summary>
		/// <param name="result"></param>
		public DirectoryWatcherResultItem(BaseCollectionMonitorResult result) : 
			base(result)
		{
		}
		
		public override MonitorResult CreateCopy()
		{
			return new DirectoryWatcherResultItem(this);
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut (bw);
		}

		public override ResultTypes Type
		{
			get
			{
				return ResultTypes.DirectoryWatcherItem;
			}
		}

		/// <summary>
		/// Most result items are Error with the important information.
		/// </summary>
		public override string Message
		{
			get
			{
				// An OK item with no message shows the MONITORING placeholder, so display text is
				// never empty for OK items.
				if (this.MonitorState == MonitorStates.OK)
				{
					if (!string.IsNullOrEmpty(this.message))
					{
						return this.message;
					}
					else
					{
						return DirectoryWatcherResultItem.MONITORING;
					}
				}
				else
				{
					return this.message;
				}
			}
		}

		public override string SaveMessage
		{
			get
			{
				// Unlike Message, the placeholder is not saved: an OK item with no message saves
				// an empty string. Non-OK items save the base message, not this class's Message
				// override.
				if (this.MonitorState == MonitorStates.OK)
				{
					if (!string.IsNullOrEmpty(this.message))
					{
						return this.message;
					}
					else
					{
						return string.Empty;
					}
				}
				else
				{
					return base.Message;
				}
			}
		}

		/// <summary>
		/// This gets called when we are summarizing monitors in a PDF, TXT, etc.
		/// </summary>
		/// <param name="hostCfg"></param>
		/// <param name="tbl"></param>
		/// <param name="groupBy"></param>
		public override void ToTxt (HostCfg hostCfg, AsciiTable tbl, GroupBys groupBy)
		{
			// Disk monitors do not have this extra information from WMIObjectsValue.
			switch (groupBy)
			{
				// These two groupings get one row with the trigger message; any other grouping
				// uses the base layout.
				case GroupBys.Monitor:
				case GroupBys.MonInstance:

					tbl.AddRow(new string[] {
							MonitorState.ToString(),
							hostCfg.LongDisplay,
							Key,
							this.TriggerMessage,
							this.StartTimeString});
					break;

				default:

					ToTxt(hostCfg, tbl);
					break;
			}

		}
	}
}
