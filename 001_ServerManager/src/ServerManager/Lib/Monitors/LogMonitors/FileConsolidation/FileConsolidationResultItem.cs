/*
 * Per-directory counters for a consolidation run: files and bytes copied and deleted, plus
 * directory size, on top of the base collection item's key, state and message. The five counters
 * follow the base data in a fixed order, kept alike by the BinaryReader constructor, SerializeOut
 * and the DataRow constructor. The display strings are blank when IsDataValid is false, and
 * Message turns the counts of an OK item into a sentence.
 */
using System;
using System.Data;
using System.IO;

using ServerManager.Lib.Data;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Reports.Summary;

namespace ServerManager.Lib.Monitors.LogMonitors.FileConsolidation
{
	public class FileConsolidationResultItem : BaseCollectionMonitorResultItem
	{
		public UInt64 NumberOfFilesCopied;		// Number of files copied
		public UInt64 SizeOfFilesCopied;		// Size of files copied
		public UInt64 NumberOfFilesDeleted;		// Number of files deleted
		public UInt64 SizeOfFilesDeleted;		// Size of files deleted
		public UInt64 Size;						// The disk space of the target directory

		public FileConsolidationResultItem()
		{
		}

		public FileConsolidationResultItem(string path)
			: base( path)
		{
		}
		
		public FileConsolidationResultItem(string path, System.Exception ex)
			: base( path, ex)
		{
		}

		public FileConsolidationResultItem(string path, MonitorStates monitorState, string message)
			: base( path, monitorState, message)
		{
		}

		/// <summary>
		/// Reads the counters in exactly the order SerializeOut writes them.
		/// </summary>
		public FileConsolidationResultItem(BinaryReader br)
			: base( br)
		{
			this.NumberOfFilesCopied = br.ReadUInt64();
			this.SizeOfFilesCopied = br.ReadUInt64();
			this.NumberOfFilesDeleted = br.ReadUInt64();
			this.SizeOfFilesDeleted = br.ReadUInt64();
			this.Size = br.ReadUInt64();
		}

		public FileConsolidationResultItem( DataRow dr)
			: base(dr)
		{
			// The counter columns start at index 6 of the row, after the base columns, in the same
			// order as the binary form.
			int i = 6;
			this.NumberOfFilesCopied = DBBase.GetUInt64(dr, i++);
			this.SizeOfFilesCopied = DBBase.GetUInt64(dr, i++);
			this.NumberOfFilesDeleted = DBBase.GetUInt64(dr, i++);
			this.SizeOfFilesDeleted = DBBase.GetUInt64(dr, i++);
			this.Size = DBBase.GetUInt64(dr, i++);
		}

		/// <summary>
		/// Copies the base data and all five counters; CreateCopy and FileConsolidationResult's
		/// copy constructor both go through here.
		/// </summary>
		public FileConsolidationResultItem(FileConsolidationResultItem itemResult)
			:base( itemResult)
		{
			this.NumberOfFilesCopied = itemResult.NumberOfFilesCopied;
			this.SizeOfFilesCopied = itemResult.SizeOfFilesCopied;
			this.NumberOfFilesDeleted = itemResult.NumberOfFilesDeleted;
			this.SizeOfFilesDeleted = itemResult.SizeOfFilesDeleted;
			this.Size = itemResult.Size;
		}

		public FileConsolidationResultItem( BaseCollectionMonitorResult result)
			: base( result)
		{
		}
		
		public override MonitorResult CreateCopy()
		{
			return new FileConsolidationResultItem(this);
		}

		#region Data ...

		public override ResultTypes Type
		{
			get
			{
				return ResultTypes.FileConsolidationItem;
			}
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);
			bw.Write(this.NumberOfFilesCopied);
			bw.Write(this.SizeOfFilesCopied);
			bw.Write(this.NumberOfFilesDeleted);
			bw.Write(this.SizeOfFilesDeleted);
			bw.Write(this.Size);
		}
		
		#endregion

		#region Properties ...

		/// <summary>
		/// For OK items, builds a sentence from the counts. For example, 3 copied and 0 deleted
		/// gives "Copied 3 files.", and 0 and 0 gives the fixed no-files text. Other states fall
		/// back to the stored message, and Size never appears.
		/// </summary>
		public override string Message
		{
			get
			{
				if (this.MonitorState == MonitorStates.OK)
				{
					if (this.NumberOfFilesCopied == 0 && this.NumberOfFilesDeleted == 0)
					{
						return "No files copied.  No files deleted.";
					}
					else if (this.NumberOfFilesCopied > 0 && this.NumberOfFilesDeleted > 0)
					{
						return string.Format("Copied {0} files.  Deleted {1} files.", this.NumberOfFilesCopied, this.NumberOfFilesDeleted);
					}
					else if (this.NumberOfFilesCopied > 0 )
					{
						return string.Format("Copied {0} files.", this.NumberOfFilesCopied);
					}
					else if (this.NumberOfFilesDeleted > 0)
					{
						return string.Format("Deleted {0} files.", this.NumberOfFilesDeleted);
					}
				}
				return message;
			}
		}

		public string NumberOfFilesCopiedString
		{
			get
			{
				// Blank when the data is not valid, so rows for such items show empty columns
				// instead of zeros.
				if (!this.IsDataValid)
				{
					return string.Empty;
				}
				return this.NumberOfFilesCopied.ToString();
			}
		}

		public string NumberOfFilesDeletedString
		{
			get
			{
				if (!this.IsDataValid)
				{
					return string.Empty;
				}
				return this.NumberOfFilesDeleted.ToString();
			}
		}
		public string SizeString
		{
			get
			{
				if (!this.IsDataValid)
				{
					return string.Empty;
				}
				return ServerManager.Lib.Formatting.BinarySize.Format(this.Size);
			}
		}
		
		public string SizeOfFilesCopiedString
		{
			get
			{
				if (!this.IsDataValid)
				{
					return string.Empty;
				}
				return ServerManager.Lib.Formatting.BinarySize.Format(this.SizeOfFilesCopied);
			}
		}

		public string SizeOfFilesDeletedString
		{
			get
			{
				if (!this.IsDataValid)
				{
					return string.Empty;
				}
				return ServerManager.Lib.Formatting.BinarySize.Format(this.SizeOfFilesDeleted);
			}
		}

		#endregion

		#region Alert ...

		// ToTxt ...

		public override void ToTxt( HostCfg hostCfg, AsciiTable tbl, GroupBys groupBy)
		{
			// Host and Template grouping write one ten-column row that ends with TriggerMessage
			// and then StartTimeString; every other grouping goes to the base two-argument ToTxt.
			switch (groupBy)
			{
				case GroupBys.Host:
				case GroupBys.Template:
					tbl.AddRow(new string[] { this.MonitorState.ToString(),
						hostCfg.LongDisplay,
						this.Key,
						this.NumberOfFilesCopiedString,
						this.SizeOfFilesCopiedString,
						this.NumberOfFilesDeletedString,
						this.SizeOfFilesDeletedString,
						this.SizeString,
						this.TriggerMessage, 
						this.StartTimeString});
					break;

				default:
					this.ToTxt(hostCfg, tbl);
					break;
			}
		}
		#endregion
	}
}
