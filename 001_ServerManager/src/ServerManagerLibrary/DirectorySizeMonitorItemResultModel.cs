/*
 * Holds one directory-size monitoring result and turns it into a binary record, a display line, a
 * table row and percentages. The result covers the disk and directory sizes, the file and
 * directory counts, four optional thresholds and a list of file entries. SerializeOut and
 * SerializeOutToHistory both write the same version-2 block after the base class's data.
 * SerializeIn reads versions 0 to 2 back after the base data, so the field order in
 * SerializeOutCommon and SerializeIn must stay matched. The percentage properties share
 * GetPercentOf, which yields 0 rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ServerManagerLibrary
{
	public class DirectorySizeMonitorItemResultModel : BaseFileResultModel
	{
		/// <summary>
		/// Record versions: version 0 has no Threshold and no file list, version 1 stores the
		/// directory size and counts as nullable values, and version 2 is the only one written.
		/// </summary>
		const byte VERSION_0 = 0;
		const byte VERSION_1 = 1;
		const byte VERSION_2 = 2;

		public ulong? DiskSize;
		public ulong DirectorySize;
		public ulong FileCount;
		public ulong DirectoryCount;

		public ulong? DirectorySizeWarningThreshold;
		public ulong? DirectorySizeCriticalThreshold;
		public ulong? FileCountWarningThreshold;
		public ulong? FileCountCriticalThreshold;

		public string Threshold;

		/// <summary>
		/// Each entry is written and read as a string, a ulong and a DateTime, in that order.
		/// </summary>
		public List<Tuple<string, ulong, DateTime>> FileNames;

		public DirectorySizeMonitorItemModel ItemModel;

		public override ResultTypes ResultType
		{
			get { return ResultTypes.DirectorySizeItem; }
		}

		public DirectorySizeMonitorItemResultModel() { }

		public DirectorySizeMonitorItemResultModel(string mask) : base(mask) { }

		public DirectorySizeMonitorItemResultModel(string mask, Exception ex)
			: base(mask, ex) { }

		public DirectorySizeMonitorItemResultModel(string mask, ResultState monitorState, string message)
			: base(mask, monitorState, message) { }

		public DirectorySizeMonitorItemResultModel(string mask, string fileName)
			: base(mask, fileName) { }

		public DirectorySizeMonitorItemResultModel(string mask, string fileName, Exception ex)
			: base(mask, fileName, ex) { }

		public DirectorySizeMonitorItemResultModel(string mask, string fileName, ResultState monitorState, string message)
			: base(mask, fileName, monitorState, message) { }


		public DirectorySizeMonitorItemResultModel(BinaryReader br) : base(br) { }

		public DirectorySizeMonitorItemResultModel(DirectorySizeMonitorItemResultModel model) : base(model) { }

		public override ResultModel CreateCopy()
		{
			return new DirectorySizeMonitorItemResultModel(this);
		}

		/// <summary>
		/// Only the measurements and the four thresholds are assigned here; Threshold, FileNames
		/// and ItemModel are left as they are.
		/// </summary>
		public override void Copy(BaseModel baseModel)
		{
			base.Copy(baseModel);

			if (baseModel is DirectorySizeMonitorItemResultModel model)
			{
				DiskSize = model.DiskSize;
				DirectorySize = model.DirectorySize;
				FileCount = model.FileCount;
				DirectoryCount = model.DirectoryCount;

				DirectorySizeWarningThreshold = model.DirectorySizeWarningThreshold;
				DirectorySizeCriticalThreshold = model.DirectorySizeCriticalThreshold;
				FileCountWarningThreshold = model.FileCountWarningThreshold;
				FileCountCriticalThreshold = model.FileCountCriticalThreshold;
			}
		}

		public override void SerializeIn(BinaryReader br)
		{
			base.SerializeIn(br);

			// A version byte above 2 throws VersionException before any field is read.
			int version = br.ReadByte();

			if (version < VERSION_0 || version > VERSION_2)
				throw new VersionException(this, version);

			DiskSize = br.ReadNullableUInt64();

			// Version 1 stored these three values as nullable; a stored null becomes 0.
			if (version == VERSION_1)
			{
				DirectorySize = br.ReadNullableUInt64() ?? 0;
				FileCount = br.ReadNullableUInt64() ?? 0;
				DirectoryCount = br.ReadNullableUInt64() ?? 0;
			}
			else
			{
				DirectorySize = br.ReadUInt64();
				FileCount = br.ReadUInt64();
				DirectoryCount = br.ReadUInt64();
			}

			DirectorySizeWarningThreshold = br.ReadNullableUInt64();
			DirectorySizeCriticalThreshold = br.ReadNullableUInt64();
			FileCountWarningThreshold = br.ReadNullableUInt64();
			FileCountCriticalThreshold = br.ReadNullableUInt64();

			if (version > VERSION_0)
			{
				Threshold = br.ReadString();

				// The list is created only when the count is above zero, so a zero count leaves
				// FileNames as it was, and entries are appended to any list already present.
				int count = br.ReadInt32();

				for (int i = 0; i < count; i++)
				{
					if (FileNames == null)
						FileNames = new List<Tuple<string, ulong, DateTime>>();

					FileNames.Add(new Tuple<string, ulong, DateTime>(br.ReadString(), br.ReadUInt64(), br.ReadDateTime()));
				}
			}
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			SerializeOutCommon(bw);
		}

		public override void SerializeOutToHistory(BinaryWriter bw)
		{
			base.SerializeOutToHistory(bw);

			SerializeOutCommon(bw);
		}

		/// <summary>
		/// A null FileNames is written as a count of 0, which reads back without creating a list.
		/// </summary>
		void SerializeOutCommon(BinaryWriter bw)
		{
			bw.Write(VERSION_2);

			bw.Write(DiskSize);
			bw.Write(DirectorySize);
			bw.Write(FileCount);
			bw.Write(DirectoryCount);

			bw.Write(DirectorySizeWarningThreshold);
			bw.Write(DirectorySizeCriticalThreshold);
			bw.Write(FileCountWarningThreshold);
			bw.Write(FileCountCriticalThreshold);

			bw.WriteString(Threshold);

			if (FileNames != null)
			{
				bw.Write(FileNames.Count);
				foreach (var itr in FileNames)
				{
					bw.WriteString(itr.Item1);
					bw.Write(itr.Item2);
					bw.Write(itr.Item3);
				}
			}
			else
				bw.Write(0);
		}

		/// <summary>
		/// The column order here is the order consumers of the row receive, so adding or moving an
		/// entry shifts every later column.
		/// </summary>
		public object[] ToRow()
		{
			List<object> row = new List<object>()
			                   {
				                   State.ToLevel(),
				                   State.ToString(),
				                   Caption,
				                   DirectorySizeString,
				                   FileCount,
				                   DirectoryCount,
				                   GaugePercent,
				                   TriggerMessage
			                   };

			return row.ToArray();
		}

		/// <summary>
		/// An explicit Message always wins. In the OK state a size and count summary is built
		/// instead, and any other state defers to the base text.
		/// </summary>
		public override string DisplayMessage
		{
			get
			{
				if (!String.IsNullOrEmpty(Message))
					return Message;

				if (State == ResultState.OK)
					return new Dictionary<string, object>()
					{
						{ Resources.SIZE, DirectorySize.ToFileSystemString() },
						{ Resources.FILE_COUNT, FileCount.ToIntegerString() },
						{ Resources.DIRECTORY_COUNT, DirectoryCount.ToIntegerString() },
					}.ToLine();

				return base.DisplayMessage;
			}
		}

		public string SizeString
		{
			get { return DiskSize?.ToFileSystemString(); }
		}

		public string DirectorySizeString
		{
			get { return DirectorySize.ToFileSystemString(); }
		}

		public int DirectorySizePercent
		{
			get
			{
				if (DiskSize == null)
					return 0;

				return GetPercentOf(DirectorySize, DiskSize.Value);
			}
		}

		/// <summary>
		/// The first threshold set wins, in this order: critical size, warning size, critical
		/// count, warning count. For example, DirectorySize 750 against a critical size threshold
		/// of 1000 gives 75. With no threshold set, maxSize stays 0, so the DiskSize fallback still
		/// yields 0.
		/// </summary>
		public int GaugePercent
		{
			get
			{
				ulong maxSize = 0;
				ulong? size = null;

				if (DirectorySizeCriticalThreshold != null)
				{
					maxSize = DirectorySizeCriticalThreshold.Value;
					size = DirectorySize;
				}
				else if (DirectorySizeWarningThreshold != null)
				{
					maxSize = DirectorySizeWarningThreshold.Value;
					size = DirectorySize;
				}
				else if (FileCountCriticalThreshold != null)
				{
					maxSize = FileCountCriticalThreshold.Value;
					size = FileCount;
				}
				else if (FileCountWarningThreshold != null)
				{
					maxSize = FileCountWarningThreshold.Value;
					size = FileCount;
				}

				if (size == null)
					size = DiskSize;

				if (size == null)
					return 0;

				return GetPercentOf(size.Value, maxSize);
			}
		}

		public string DirectorySizePercentString
		{
			get
			{
				if (DiskSize == null)
					return null;

				return $"{DirectorySizePercent}%";
			}
		}

		/// <summary>
		/// The decimal division avoids integer truncation before scaling, and the cast then
		/// truncates: 1 of 3 gives 33. A zero denominator gives 0. A ratio too large for an int
		/// overflows in the cast and also gives 0.
		/// </summary>
		private int GetPercentOf(ulong numerator, ulong denominator)
		{
			try
			{
				return denominator > 0 ? (int)(100m * ((decimal)numerator / (decimal)denominator)) : 0;
			}
			catch (OverflowException)
			{
				return 0;
			}
		}

		/// <summary>
		/// Both count strings are null when IsDataValid is false, rather than showing a possibly
		/// meaningless zero.
		/// </summary>
		public string FileCountString
		{
			get { return IsDataValid ? FileCount.ToIntegerString() : null; }
		}

		public string DirectoryCountString
		{
			get { return IsDataValid ? DirectoryCount.ToIntegerString() : null; }
		}
	}
}
