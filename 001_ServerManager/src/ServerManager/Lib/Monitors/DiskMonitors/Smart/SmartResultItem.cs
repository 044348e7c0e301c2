/*
 * Result item for the SMART status of one drive. The status string is mapped to a monitor state
 * when the item is built, and the Message override reports the OK text for healthy drives and the
 * stored message otherwise.
 */
using System;
using System.Data;
using System.IO;
using ServerManager.Lib.Smart;

namespace ServerManager.Lib.Monitors.DiskMonitors.Smart
{
	public class SmartResultItem : BaseCollectionMonitorResultItem
	{
		public SmartResultItem() : base() {}
		/// <summary>
		/// Maps the status text to a state and stamps EndTime at construction time.
		/// </summary>
		public SmartResultItem(string netName, string status) : base(netName)
		{
			// The comparison ignores case. A status equal to SmartHelper.OK gives OK with no
			// message set.
			if (string.Compare(status, SmartHelper.OK, true) == 0)
			{
				this.MonitorState = MonitorStates.OK;
			}
			else if (string.Compare(status, SmartHelper.NA, true) == 0)
			{
				this.MonitorState = MonitorStates.Warning;
				message = SmartHelper.NA;
			}
			else
			{
				// Any other status text, including one not recognized, is treated as Critical and
				// kept verbatim as the message.
				this.MonitorState = MonitorStates.Critical;
				message = status;
			}

			this.EndTime = DateTime.Now;
		}

		public SmartResultItem(string netName, Exception ex) : base(netName, ex) {}
		public SmartResultItem(string netName, MonitorStates monitorState, string message) : base(netName, monitorState, message) {}
		public SmartResultItem(DataRow dr) : base(dr) {}
		public SmartResultItem(BinaryReader br) : base(br) {}
		public SmartResultItem(SmartResultItem itemResult) : base(itemResult) {}
		public SmartResultItem(BaseCollectionMonitorResult result) : base(result) {}

		#region overrides required by MonitorResult
		public override MonitorResult CreateCopy() { return new SmartResultItem(this); }
		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);
		}
		public override ResultTypes Type { get { return ResultTypes.SmartItem; } }
		public override string Message
		{
			get
			{
				// An OK item reports SmartHelper.OK rather than any stored message.
				if (this.MonitorState == MonitorStates.OK)
					return SmartHelper.OK;
				return this.message;
			}
		}
		#endregion
	}
}
