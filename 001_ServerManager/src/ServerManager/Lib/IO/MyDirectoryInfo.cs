/*
 * Collects the on-disk size, file count and subdirectory count for one directory, together with
 * its name, path and last write time. Callers add each file with AppendSizeInfo and each finished
 * child directory with AppendSubDirInfo. SerializeToPacket and the BinaryReader constructor must
 * keep the same field order.
 */
using System;
using System.IO;

using ServerManager.Lib.Formatting;

namespace ServerManager.Lib.IO
{
	public class MyDirectoryInfo
	{
	    public string Name;
		public string AccessPath;
		public ulong Size;
		public DateTime ModifiedDT;
		public ulong FileCount;
		public ulong SubDirectoryCount;

        public MyDirectoryInfo()
		{
		}

		/// <summary>
		/// If FullName throws PathTooLongException, the path is built from the parent's path plus
		/// the name, so parent must be non-null in that case. LastWriteTime is read only when
		/// makeNetworkCalls is true; otherwise ModifiedDT stays DateTime.MinValue and is written as
		/// 0 ticks.
		/// </summary>
		public MyDirectoryInfo(MyDirectoryInfo parent, DirectoryInfo di, bool makeNetworkCalls)
		{
			Name = di.Name;
			try
			{
				AccessPath = di.FullName;
			}
			catch (PathTooLongException)	// Swallow this exception because it isn't necessary.
			{
				// Just creating a valid name so we don't choke dumping the info.
				AccessPath = string.Format("{0}\\{1}", parent.AccessPath, di.Name);
			}
			if (makeNetworkCalls)
			{
				this.ModifiedDT = di.LastWriteTime;
			}
		}

		public MyDirectoryInfo(DirectoryInfo parent, DirectoryInfo di, bool makeNetworkCalls)
		{
			Name = di.Name;
			try
			{
				AccessPath = di.FullName;
			}
			catch (PathTooLongException)	// Swallow this exception because it isn't necessary.
			{
				// Just creating a valid name so we don't choke dumping the info.
				AccessPath = string.Format("{0}\\{1}", parent.FullName, di.Name);
			}
			if (makeNetworkCalls)
			{
				this.ModifiedDT = di.LastWriteTime;
			}
		}

		public MyDirectoryInfo(DirectoryInfo di, bool makeNetworkCalls)
		{
			Name = di.Name;
			AccessPath = di.FullName;
			if (makeNetworkCalls)
			{
				this.ModifiedDT = di.LastWriteTime;
			}
		}

		/// <summary>
		/// Reads the fields in the order SerializeToPacket writes them, and the date is rebuilt
		/// from ticks with an unspecified DateTimeKind.
		/// </summary>
		public MyDirectoryInfo(BinaryReader bw)
		{
			Name = bw.ReadString();
			AccessPath = bw.ReadString();
			Size = bw.ReadUInt64();
			ModifiedDT = new DateTime(bw.ReadInt64());
			FileCount = bw.ReadUInt64();
			SubDirectoryCount = bw.ReadUInt64();
		}

		/// <summary>
		/// Adds the child's totals but not the child itself, so SubDirectoryCount grows only by the
		/// child's own count.
		/// </summary>
		public void AppendSubDirInfo(MyDirectoryInfo mydi)
		{
			this.Size               += mydi.Size;
			this.FileCount          += mydi.FileCount;
			this.SubDirectoryCount  += mydi.SubDirectoryCount;
		}

        /// <summary>
        /// Files that no longer exist are skipped, and the size added is the on-disk value
        /// GetSizeOnDisk computes from blockSize.
        /// </summary>
        public void AppendSizeInfo(FileInfo fi, ulong blockSize)
		{
			if (fi.Exists)
			{
                Size += fi.GetSizeOnDisk(blockSize);
				FileCount++;
			}
		}

		public void Reset()
		{
			this.Size = 0;
			this.FileCount = 0;
			this.SubDirectoryCount = 0;
		}

		public string SizeString
		{
			get
			{
				return BinarySize.Format(this.Size);
			}
		}

		public override string ToString()
		{
			return "Name: " + Name + " Path: " + AccessPath + " Size: " + this.Size
				   + " File Count: " + this.FileCount + " Sub-Directory Count: " + this.SubDirectoryCount;
		}

		/// <summary>
		/// Because val is unsigned, the guard only catches zero. The decimal division avoids
		/// integer truncation; for example, Size 250 of val 1000 gives 25. The result is truncated
		/// and can exceed 100 when Size is larger than val.
		/// </summary>
		public int GetPercentOf(ulong val)
		{
			if (val <= 0)
				return 0;
			else
				return (int) (100 * ((decimal)Size/(decimal)val));
		}

		public void SerializeToPacket(BinaryWriter bw)
		{
		    bw.Write(Name);
			bw.Write(AccessPath);
			bw.Write(Size);
			bw.Write(ModifiedDT.Ticks);
			bw.Write(FileCount);
			bw.Write(SubDirectoryCount);
		}
	}
}
