using System;
using System.Data;
using System.IO;
using ServerManager.Lib.Data;

namespace ServerManager.Lib.Monitors.ServerMonitors.Ping
{
	/// <summary>
	/// Result of one ping: the round trip time in whole milliseconds, written after the base fields
	/// (state files) and read from column 5, ROUND_TRIP_TIME (history tables).
	/// </summary>
	public class PingResult : MonitorResult
	{
		public UInt32 RoundTripTime;

		public PingResult() : base() { }

		public PingResult(DateTime startTime) : base(startTime) { }

		public PingResult(DataRow dr) : base(dr)
		{
			this.RoundTripTime = DBBase.GetUInt(dr, 5);
		}

		public PingResult(BinaryReader br) : base(br)
		{
			this.RoundTripTime = br.ReadUInt32();
		}

		/// <summary>The round trip time carries over only from another PingResult.</summary>
		public PingResult(BaseResult result) : base(result)
		{
			PingResult p = result as PingResult;
			if (p != null)
				this.RoundTripTime = p.RoundTripTime;
		}

		public TimeSpan RoundTripTimeSpan
		{
			get { return TimeSpan.FromMilliseconds(this.RoundTripTime); }
		}

		public override MonitorResult CreateCopy()
		{
			return new PingResult(this);
		}

		public override ResultTypes Type
		{
			get { return ResultTypes.Ping; }
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);
			bw.Write(this.RoundTripTime);
		}

		/// <summary>The explicit message when there is one, else the round trip time.</summary>
		public override String Message
		{
			get
			{
				if (String.IsNullOrEmpty(this.message) == false)
					return this.message;
				return String.Format("Round trip time: {0}", this.RoundTripTimeSpan.ToDetailString());
			}
		}

		/// <summary>An OK result saves no message; the round trip time has its own field.</summary>
		public override String SaveMessage
		{
			get
			{
				if (this.MonitorState == MonitorStates.OK)
					return null;
				return this.message;
			}
		}
	}
}
