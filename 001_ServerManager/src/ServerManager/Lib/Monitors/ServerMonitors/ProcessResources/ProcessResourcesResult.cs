using System;
using System.Data;
using System.IO;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Data;
using ServerManager.Lib.Formatting;

namespace ServerManager.Lib.Monitors.ServerMonitors.ProcessResources
{
	/// <summary>
	/// Describes a ProcessResources monitor event.
	/// </summary>
	public class ProcessResourcesResult : MonitorResult
	{
		/// <summary>
		/// CPU load percentage.
		/// </summary>
		public byte CpuLoad;

		/// <summary>
		/// Memory in bytes.
		/// </summary>
		public ulong Memory;

		/// <summary>
		/// Handle count.
		/// </summary>
		public uint HandleCount;

		/// <summary>
		/// Thread count.
		/// </summary>
		public uint ThreadCount;

		/// <summary>
		/// Constructs a new ProcessResourcesResult instance.
		/// </summary>
		public ProcessResourcesResult()
		{
		}

		/// <summary>
		/// Constructs a new ProcessResourcesResult instance.
		/// </summary>
		/// <param name="startTime">Start time.</param>
		public ProcessResourcesResult(DateTime startTime)
			: base(startTime)
		{
		}

		/// <summary>
		/// Constructs a new ProcessResourcesResult instance.
		/// </summary>
		/// <param name="dr">Data row containing initialized values.</param>
		public ProcessResourcesResult(DataRow dr)
			: base(dr)
		{
			// The columns for this type start at index 5, in the same order as SerializeOut:
			// CpuLoad, Memory, ThreadCount, HandleCount.
			int index = 5;
			CpuLoad = DBBase.GetByte(dr, index++);
			Memory = DBBase.GetUInt64(dr, index++);
			ThreadCount = DBBase.GetUInt(dr, index++);
			HandleCount = DBBase.GetUInt(dr, index++);
		}

		/// <summary>
		/// Constructs a new ProcessResourcesResult instance.
		/// </summary>
		/// <param name="br">Binary reader containing initialized values.</param>
		public ProcessResourcesResult(BinaryReader br)
			: base(br)
		{
			// This must mirror SerializeOut field for field. The four fields add 17 bytes (1 + 8 +
			// 4 + 4) after the base data, and reordering them breaks data that has already been
			// written.
			CpuLoad = br.ReadByte();
			Memory = br.ReadUInt64();
			ThreadCount = br.ReadUInt32();
			HandleCount = br.ReadUInt32();
		}

		/// <summary>
		/// This constructor performs a deep copy of the specified 
		/// monitor result.
		/// </summary>
		/// <param name="result">Copy object.</param>
        public ProcessResourcesResult(BaseResult result) : base(result)
		{
			// A result of another type copies only the base fields, and the four counters stay
			// zero.
			ProcessResourcesResult processResourcesResult = result as ProcessResourcesResult;
			if (processResourcesResult != null)
			{
				CpuLoad = processResourcesResult.CpuLoad;
				Memory = processResourcesResult.Memory;
				ThreadCount = processResourcesResult.ThreadCount;
				HandleCount = processResourcesResult.HandleCount;
			}
		}

		/// <summary>
		/// Creates a copy of this object.
		/// </summary>
		/// <returns>A copy of this object.</returns>
		public override MonitorResult CreateCopy()
		{ 
			return new ProcessResourcesResult(this);
		}

		/// <summary>
		/// Gets the associated result type.
		/// </summary>
		public override ResultTypes Type
		{
			get	{ return ResultTypes.ProcessResources; }
		}

		/// <summary>
		/// This method performs the actual serialization.
		/// </summary>
		/// <param name="bw">Binary writer used for serialization.</param>
		public override void SerializeOut(BinaryWriter bw)
		{
			// Serialize the base class.
			base.SerializeOut(bw);

			bw.Write(CpuLoad);
			bw.Write(Memory);
			bw.Write(ThreadCount);
			bw.Write(HandleCount);
		}

		/// <summary>
		/// Gets the message summary.
		/// </summary>
		public override string Message
		{
			get
			{
				// A non-empty stored message takes precedence over the generated summary.
				if (!string.IsNullOrEmpty(message))
				{
					return message; 
				}

				return string.Format("CPU Load: {0}%  Memory: {1}  Threads: {2}  Handles: {3}  ",
									CpuLoad,
									BinarySize.Format(Memory),
									ThreadCount,
									HandleCount);
			}
		}

		/// <summary>
		/// Gets the message that will be saved to the log db.
		/// OK results are not saved, which keeps the database 
		/// from being flooded with messages.
		/// </summary>
		public override string SaveMessage
		{
			get
			{
				if (MonitorState == MonitorStates.OK)
				{
					return null;
				}

				return message;
			}
		}
	}
}
