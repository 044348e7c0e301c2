/*
 * Holds the figures of one temporary-files cleanup and renders them. The counts are filled in by
 * the monitor, restored from a DataRow or a binary stream, copied, and written back in one fixed
 * field order. The after-deletion figures are derived rather than stored. Text output comes as a
 * table row, a one-line message and a multi-line report, and the string properties return an empty
 * string when the base result's data is not valid.
 */
using System;
using System.Text;
using System.Data;
using System.IO;

using ServerManager.Lib;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Monitors.TempFiles {
	public class TempFilesResult : MonitorResult {
		public ushort NumberOfTempDirectories;
		/// <summary>
		/// This is the number of bytes of storage that is allocated to the files in the directories
		/// monitored by this monitor.
		/// </summary>
		public ulong SizeBefore;
		/// <summary>
		/// This is the number of files in the directories monitored by this monitor.
		/// </summary>
		public ulong FileCountBefore;
		/// <summary>
		/// This is the number of bytes of storage that were allocated to the files that were deleted.
		/// </summary>
		public ulong SizeOfFilesDeleted;
		/// <summary>
		/// Files removed in the delete phase; files kept because of their age or that failed to
		/// delete are not counted.
		/// </summary>
		public ulong NumberOfFilesDeleted;
		/// <summary>
		/// Subdirectories removed below the temp roots; the roots themselves are never deleted, so
		/// they are never counted.
		/// </summary>
		public ulong NumberOfSubDirectoriesDeleted;

		public TempFilesResult() : base() { }

		public TempFilesResult(DateTime startTime) : base(startTime) { }

		public TempFilesResult(DataRow dr) : base(dr) {
			// The fields start at column 5 and follow the same order as SerializeOut and the
			// BinaryReader constructor.
			int i = 5;
			NumberOfTempDirectories = Convert.ToUInt16(dr[i++]);
			SizeBefore = Convert.ToUInt64(dr[i++]);
			SizeOfFilesDeleted = Convert.ToUInt64(dr[i++]);
			FileCountBefore = Convert.ToUInt64(dr[i++]);
			NumberOfFilesDeleted = Convert.ToUInt64(dr[i++]);
			NumberOfSubDirectoriesDeleted = Convert.ToUInt64(dr[i++]);
		}

		/// <summary>
		/// Must read in exactly the order SerializeOut writes, after the base fields.
		/// </summary>
		public TempFilesResult(BinaryReader br) : base(br) {
			NumberOfTempDirectories = br.ReadUInt16();
			SizeBefore = br.ReadUInt64();
			SizeOfFilesDeleted = br.ReadUInt64();
			FileCountBefore = br.ReadUInt64();
			NumberOfFilesDeleted = br.ReadUInt64();
			NumberOfSubDirectoriesDeleted = br.ReadUInt64();
		}

		public TempFilesResult(BaseResult result) : base(result) { }

		public override MonitorResult CreateCopy() {
			// The base copy constructor handles the base fields; each field of this class must
			// also be copied here, or the copy loses it.
			TempFilesResult copy = new TempFilesResult(this);
			copy.NumberOfTempDirectories = NumberOfTempDirectories;
			copy.SizeBefore = SizeBefore;
			copy.SizeOfFilesDeleted = SizeOfFilesDeleted;
			copy.FileCountBefore = FileCountBefore;
			copy.NumberOfFilesDeleted = NumberOfFilesDeleted;
			copy.NumberOfSubDirectoriesDeleted = NumberOfSubDirectoriesDeleted;
			return copy;
		}

		public override ResultTypes Type {
			get { return ResultTypes.TempFiles; }
		}

		public override void SerializeOut(BinaryWriter bw) {
			base.SerializeOut(bw);
			bw.Write(NumberOfTempDirectories);
			bw.Write(SizeBefore);
			bw.Write(SizeOfFilesDeleted);
			bw.Write(FileCountBefore);
			bw.Write(NumberOfFilesDeleted);
			bw.Write(NumberOfSubDirectoriesDeleted);
		}

		public override void ToTxt(HostCfg hostCfg, Formatting.AsciiTable tbl) {
			// Writes one table row: state, host, directory count, files deleted, size deleted,
			// sub-directories deleted, trigger message and start time.
			tbl.AddRow(MonitorState.ToString(), hostCfg.LongDisplay,
				NumberOfTemporaryDirectoriesString, NumberOfFilesDeletedString,
				SizeOfFilesDeletedString, NumberOfSubDirectoriesDeletedString, TriggerMessage, StartTimeString);
		}

		public string LongMessage(HostTemplateContainer container) {
			StringBuilder buf = new StringBuilder(4096);
			// The OK form reports the counts and sizes; any other state reports the state and the
			// stored message instead.
			if (MonitorState == MonitorStates.OK) {
				buf.Append("----------------------------------------\r\n");
				buf.Append("Delete Temporary Files Results\r\n");
				buf.Append("----------------------------------------\r\n");
				// The time shown is when the report is built, not when the run started.
				buf.AppendFormat("Time:      {0}\r\n", DateTime.Now.ToString());
				buf.AppendFormat("Host:      {0}\r\n", container.HostCfg.LongDisplay);
				buf.AppendFormat("Template:  {0}\r\n", container.TemplateCfg.Name);
				buf.AppendFormat("# of Temp Directories:  {0}\r\n", NumberOfTempDirectories);
				buf.AppendFormat("Deleted:   {0} files and {1} sub-directories totaling {2}\r\n", NumberOfFilesDeleted, NumberOfSubDirectoriesDeleted, BinarySize.Format(SizeOfFilesDeleted));
				buf.AppendFormat("Before:    {0} files totaling {1}\r\n", FileCountBefore, BinarySize.Format(SizeBefore));
				buf.AppendFormat("After:     {0} files totaling {1}\r\n", FileCountAfter, BinarySize.Format(SizeAfter));
			} else {
				buf.Append("----------------------------------------\r\n");
				buf.Append("Delete Temporary Files Results\r\n");
				buf.Append("----------------------------------------\r\n");
				buf.AppendFormat("Time:      {0}\r\n", DateTime.Now.ToString());
				buf.AppendFormat("Host:      {0}\r\n", container.HostCfg.LongDisplay);
				buf.AppendFormat("Template:  {0}\r\n", container.TemplateCfg.Name);
				buf.AppendFormat("Status:    {0}\r\n", MonitorState);
				buf.AppendFormat("Message:   {0}\r\n", message);
			}
			return buf.ToString();
		}

		public override string Message {
			get {
				if (MonitorState == MonitorStates.OK) {
					// An OK result that deleted no files says only that, even if sub-directories
					// were removed; a result that is not OK returns the stored message.
					if (NumberOfFilesDeleted == 0) {
						return "No files deleted";
					}
					return string.Format("Deleted {0} files and {1} sub-directories totaling {2}", NumberOfFilesDeleted, NumberOfSubDirectoriesDeleted, BinarySize.Format(SizeOfFilesDeleted));
				}
				return message;
			}
		}

		public ulong SizeAfter {
			// Example: SizeBefore 1000 and SizeOfFilesDeleted 300 give 700. The value is not
			// stored, so it is never serialized.
			get { return SizeBefore - SizeOfFilesDeleted; }
		}

		public ulong FileCountAfter {
			// Example: 50 files before and 20 deleted give 30.
			get { return FileCountBefore - NumberOfFilesDeleted; }
		}

		public string SizeBeforeString {
			get {
				// Every string property below follows this pattern and returns empty text when
				// IsDataValid is false, so an invalid result shows blank cells rather than zeros.
				if (!IsDataValid) {
					return string.Empty;
				}
				return BinarySize.Format(SizeBefore);
			}
		}

		public string SizeAfterString {
			get {
				if (!IsDataValid) {
					return string.Empty;
				}
				return BinarySize.Format(SizeAfter);
			}
		}

		public string SizeOfFilesDeletedString {
			get {
				if (!IsDataValid) {
					return string.Empty;
				}
				return BinarySize.Format(SizeOfFilesDeleted);
			}
		}

		public string FileCountBeforeString {
			get {
				if (!IsDataValid) {
					return string.Empty;
				}
				return FileCountBefore.ToString();
			}
		}

		public string FileCountAfterString {
			get {
				if (!IsDataValid) {
					return string.Empty;
				}
				return FileCountAfter.ToString();
			}
		}

		public string NumberOfFilesDeletedString {
			get {
				if (!IsDataValid) {
					return string.Empty;
				}
				return NumberOfFilesDeleted.ToString();
			}
		}

		public string NumberOfTemporaryDirectoriesString {
			get {
				if (!IsDataValid) {
					return string.Empty;
				}
				return NumberOfTempDirectories.ToString();
			}
		}

		public string NumberOfSubDirectoriesDeletedString {
			get {
				if (!IsDataValid) {
					return string.Empty;
				}
				return NumberOfSubDirectoriesDeleted.ToString();
			}
		}
	}
}
