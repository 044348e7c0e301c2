/*
 * Holds one file's measurement: its size, the previous size, the change in bytes and percent, and
 * the threshold text that was checked. The binary constructors and SerializeOut carry only Size
 * beyond the base data, so after a round trip LastKnownSize, DeltaSize, DeltaPercent and Threshold
 * are back at their defaults. The string properties return an empty string whenever the data is
 * not valid.
 */
using System;
using System.Data;
using System.IO;

using ServerManager.Lib.Formatting;
using ServerManager.Lib.Data;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Reports.Summary;

namespace ServerManager.Lib.Monitors.LogMonitors.TextLog.FileSize
{
	public class FileSizeResultItem : BaseFileResultItem
	{
		public ulong Size = 0;
		public ulong LastKnownSize = 0;
		public int DeltaPercent = 0;
		public long DeltaSize = 0;
		public string Threshold = null;

		public FileSizeResultItem() : base()
		{
		}

		public FileSizeResultItem(string mask, Exception ex) : base(mask, ex)
		{
		}

		public FileSizeResultItem(string mask, MonitorStates monitorState, string message) : base(mask, monitorState, message)
		{
		}

		public FileSizeResultItem(string mask, string fileName) : base(mask, fileName)
		{
		}

		public FileSizeResultItem(System.IO.BinaryReader br) : base(br)
		{
			Size = br.ReadUInt64();
		}

		public FileSizeResultItem(System.IO.BinaryReader br, bool readFromPacket) : base(br)
		{
			Size = br.ReadUInt64();
		}

		public FileSizeResultItem(DataRow dr) : base(dr) 
		{
			int index = 7;
			Size = DBBase.GetUInt64(dr, index++);
		}

		/// <summary>
		/// Copies all five measurement fields, so the copy also renders the change and the
		/// threshold.
		/// </summary>
		public FileSizeResultItem(FileSizeResultItem itemResult) : base(itemResult)
		{
			this.Size = itemResult.Size;
			this.DeltaPercent = itemResult.DeltaPercent;
			this.DeltaSize = itemResult.DeltaSize;
			this.LastKnownSize = itemResult.LastKnownSize;
			this.Threshold = itemResult.Threshold;
		}

		public FileSizeResultItem(BaseCollectionMonitorResult result) : base(result)
		{
		}

		public override MonitorResult CreateCopy()
		{
			return new FileSizeResultItem(this);
		}

		public override ResultTypes Type 
		{ 
			get { return ResultTypes.FileSizeItem; }
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut (bw);

			bw.Write(Size);
		}

		/// <summary>
		/// An OK item shows its size as the message; any other state shows the stored message, such
		/// as the alert or error text.
		/// </summary>
		public override string Message 
		{
			get { return MonitorState == MonitorStates.OK ? string.Format("Size: {0}", SizeString) : message; }
		}


		public override bool IsDataValid
		{
			// A Critical item was measured all the same: its sizes are what the alert reports.
			get { return base.IsDataValid || MonitorState == MonitorStates.Critical; }
		}

		public string SizeString
		{
			get { return !IsDataValid ? string.Empty : BinarySize.Format(Size); }
		}

		/// <summary>
		/// The sign and the magnitude are formatted separately, because BinarySize.Format takes an
		/// unsigned value: a change of -50 bytes becomes "-" followed by the formatted 50.
		/// </summary>
		public string DeltaFileSizeString
		{
			get
			{
				if (!IsDataValid) return string.Empty;

				string deltaFileSizeString = null;
				if (DeltaSize < 0) deltaFileSizeString = "-";
				deltaFileSizeString += BinarySize.Format((ulong)Math.Abs(DeltaSize));

				return deltaFileSizeString;
			}
		}

		public string DeltaFileSizePercentString
		{
			get { return !IsDataValid ? string.Empty : string.Format("{0}%", DeltaPercent); }
		}


		public string LastKnownSizeString
		{
			get { return !IsDataValid ? string.Empty : BinarySize.Format(LastKnownSize); }
		}

		/// <summary>
		/// Per-monitor groupings add the file name as an extra column, giving seven; every other
		/// grouping falls back to the two-argument ToTxt.
		/// </summary>
		public override void ToTxt(HostCfg hostCfg, AsciiTable tbl, GroupBys groupBy)
		{
			//Monitors are already grouped by template and host.
			switch(groupBy)
			{
				case GroupBys.MonInstance:
				case GroupBys.Monitor:
					tbl.AddRow(new string[]{MonitorState.ToString(), hostCfg.LongDisplay, Key, FileName, SizeString, TriggerMessage, StartTimeString});
					break;
				default:
					ToTxt(hostCfg, tbl);
					break;
			}
		}
	}
}
