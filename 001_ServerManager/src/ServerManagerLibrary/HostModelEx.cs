/*
 * Extends the host model with a monitor status that is written after the base host data.
 * SerializeIn and SerializeOut must keep that order.
 */
#region Using Directives

using System.IO;

#endregion

namespace ServerManagerLibrary
{
	public class HostModelEx : HostModel
	{
		public HostModelEx() { }

		public HostModelEx(HostModel model)
		{
			Copy(model);
		}

		public MonitorStatusModel Status { get; set; } = new MonitorStatusModel();
		
		#region Serialization

		public override void SerializeIn(BinaryReader br)
		{
			base.SerializeIn(br);
			// Replaces Status with a freshly read instance instead of updating it in place.
			Status = new MonitorStatusModel(br);
		}
		
		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);
			Status.SerializeOut(bw);
		}

		#endregion

	}
}
