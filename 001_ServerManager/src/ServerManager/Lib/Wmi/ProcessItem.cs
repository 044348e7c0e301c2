using System;
using System.Management;

namespace ServerManager.Lib.Wmi
{
	/// <summary>
	/// Holds two raw counter samples for one process and the processor percentage worked out from
	/// them; instances sort with the busiest first.
	/// </summary>
	public class ProcessItem : IComparable
	{
		public string name;

		private ulong percentProcessorTime;

		private ulong timeStamp_Sys100NS;

		private int iPercentProcessorTime;

		private uint processId;

		public ProcessItem(uint processId, string name, ManagementObject mo)
		{
			this.processId = processId;
			this.name = name;
			this.percentProcessorTime = (ulong)mo.Properties["PercentProcessorTime"].Value;
			this.timeStamp_Sys100NS = (ulong)mo["TimeStamp_Sys100NS"];
		}

		/// <summary>
		/// Builds an item that keeps only the given percentage, with no raw samples, so AddData
		/// must not be called on it.
		/// </summary>
		public ProcessItem(ProcessItem item, int average)
		{
			this.processId = item.processId;
			this.name = item.name;
			this.iPercentProcessorTime = average;
		}

		public void AddData(ManagementObject mo)
		{
			ulong processorTime = (ulong)mo.Properties["PercentProcessorTime"].Value;
			ulong timeStamp = (ulong)mo["TimeStamp_Sys100NS"];
			// Both counters are in 100-nanosecond units, so their ratio is the share of one
			// processor. For example, 5,000,000 busy units over 10,000,000 elapsed units gives 50.
			// On machines with several processors the result can exceed 100.
			decimal busy = Convert.ToDecimal(processorTime - this.percentProcessorTime);
			decimal elapsed = Convert.ToDecimal(timeStamp - this.timeStamp_Sys100NS);
			this.iPercentProcessorTime = Convert.ToInt32(busy / elapsed * 100m);
		}

		public int CompareTo(object obj)
		{
			ProcessItem processItem = obj as ProcessItem;
			int result = 0;
			// The operands are reversed so a higher percentage sorts first; ties fall back to name
			// and then process id.
			result = processItem.iPercentProcessorTime - this.iPercentProcessorTime;
			if (result != 0)
			{
				return result;
			}
			result = string.Compare(this.name, processItem.name);
			if (result != 0)
			{
				return result;
			}
			// The uint subtraction wraps before the cast, so the sign still gives the right order
			// for ids that differ by less than 2^31.
			return (int)(this.processId - processItem.processId);
		}

		public uint Id
		{
			get
			{
				return this.processId;
			}
		}

		public int PercentProcessorTime
		{
			get
			{
				return this.iPercentProcessorTime;
			}
			set
			{
				this.iPercentProcessorTime = value;
			}
		}
	}
}
