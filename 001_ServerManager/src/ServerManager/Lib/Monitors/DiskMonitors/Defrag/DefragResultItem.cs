/*
 * Result item for one disk in a defrag run. Every constructor passes its arguments straight to the
 * collection item base. The overrides add a copy factory, a type tag and a message that becomes
 * fixed text once the item is OK.
 */
using System;
using System.Data;
using System.IO;

namespace ServerManager.Lib.Monitors.DiskMonitors.Defrag
{
	public class DefragResultItem : BaseCollectionMonitorResultItem
	{
		public DefragResultItem() : base() {}
		public DefragResultItem(string netName) : base(netName) {}
		public DefragResultItem(string netName, Exception ex) : base(netName, ex) {}
		public DefragResultItem(string netName, MonitorStates monitorState, string message) : base(netName, monitorState, message) {}
		public DefragResultItem(DataRow dr) : base(dr) {}
		public DefragResultItem(BinaryReader br) : base(br) {}
		public DefragResultItem(DefragResultItem itemResult) : base(itemResult) {}
		public DefragResultItem(BaseCollectionMonitorResult result) : base(result) {}

		#region overrides required by MonitorResult
		/// <summary>
		/// Copies through the copy constructor, so copies keep the DefragResultItem type.
		/// </summary>
		public override MonitorResult CreateCopy() { return new DefragResultItem(this); }
		public override ResultTypes Type { get { return ResultTypes.DefragItem; } }
		/// <summary>
		/// Adds nothing to the stream beyond what the base writes.
		/// </summary>
		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);
		}
		public override string Message
		{
			get
			{
				// An OK item always reports this fixed text, whatever message was stored. Any
				// other state returns the stored message.
				if (this.MonitorState == MonitorStates.OK)
					return "Successfully executed";
				return this.message;
			}
		}
		#endregion
	}
}
