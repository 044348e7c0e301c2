/*
 * Holds two kinds of disk-monitor settings, a set of directories to watch and a pair of size
 * thresholds, each derived from BaseCfg. Every setter that really changes a value raises isDirty.
 * SerializeOut writes a versioned binary record, and the BinaryReader constructor reads it back
 * field by field in the same order. DirectoriesCfg resolves its stored paths to access paths for a
 * host and filters them by exclusion names. SizeCfg turns its thresholds into bytes or a
 * percentage. Other constructors copy an existing cfg or convert a legacy cfg type.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Security;
using ServerManager.Lib.Dat;
using SM.DiskMonitor.Lib;
using SM.DiskMonitor.Lib.Dirs;
using HostCfg = ServerManager.Lib.Hosts.HostCfg;

namespace ServerManager.Lib.Templates.DiskMonitors
{
	/// <summary>
	/// Runs in one of two modes set by monitorSubDirectories. When false, the explicit directories
	/// list is used. When true, only parentDirectory is used, and its immediate subdirectories are
	/// enumerated and then filtered by exclusions.
	/// </summary>
	[Serializable]
	public class DirectoriesCfg : BaseCfg
	{
		#region Private Fields

		private bool monitorSubDirectories;
		private string parentDirectory;
		private List<string> directories;
		private List<string> exclusions;
		private bool ignoreDirectoryNotFoundErrors;

		/// <summary>
		/// Left out of [Serializable] serialization; each constructor here sets it from the caller.
		/// GetConfiguredDirectories() and Exclude(string) need it to look up hosts.
		/// </summary>
		[NonSerialized]
		private Dats dats;

		/// <summary>
		/// A version 1 record ends after the exclusions, and version 2 adds the
		/// ignoreDirectoryNotFoundErrors flag; SerializeOut always writes version 2.
		/// </summary>
		private const byte VERSION_1 = 0x01;
		private const byte VERSION_2 = 0x02;

		#endregion

		#region Constructors

		/// <summary>
		/// Marked new and dirty so that a fresh cfg is saved even before any edit.
		/// </summary>
		public DirectoriesCfg(Dats dats)
		{
			this.dats = dats;
			SetDefaultValues();
			isNew = true;
			isDirty = true;
		}

		/// <summary>
		/// The lists are copied with ToList, so adding to or removing from the copy leaves the
		/// source cfg unchanged.
		/// </summary>
		public DirectoriesCfg(Dats dats, DirectoriesCfg cfg)
			: base(cfg)
		{
			this.dats = dats;
			monitorSubDirectories = cfg.MonitorSubDirectories;
			parentDirectory = cfg.ParentDirectory;
			directories = cfg.Directories.ToList();
			exclusions = cfg.Exclusions.ToList();
			ignoreDirectoryNotFoundErrors = cfg.IgnoreDirectoryNotFoundErrors;
		}

		public DirectoriesCfg(Dats dats, BinaryReader br)
		{
			this.dats = dats;

			byte version = br.ReadByte();
			// Only versions 1 and 2 are read; 0 or anything above 2 throws before any field is
			// read.
			if (version > VERSION_2 || version == 0)
			{
				throw new Exception("DirectoriesCfg: Invalid version");
			}

			monitorSubDirectories = br.ReadBoolean();
			parentDirectory = br.ReadString();

			directories = new List<string>();
			// Each count is a ushort, which is why AddDirectory and AddExclusion stop each list at
			// 0xFFFF entries.
			ushort count = br.ReadUInt16();
			for (ushort i = 0; i < count; i++)
			{
				directories.Add(br.ReadString());
			}

			exclusions = new List<string>();
			count = br.ReadUInt16();
			for (ushort i = 0; i < count; i++)
			{
				exclusions.Add(br.ReadString());
			}

			// A version 1 record has no such flag, so the field stays false.
			if (version > VERSION_1)
			{
				ignoreDirectoryNotFoundErrors = br.ReadBoolean();
			}
		}

		/// <summary>
		/// Converts a single legacy directory into list mode, storing its access path in generic
		/// UNC form. The flag is left false, and the cfg is marked new and dirty so it gets saved
		/// in the new format.
		/// </summary>
		public DirectoriesCfg(Dats dats, DirectoryCfg legacyCfg)
		{
			this.dats = dats;

			monitorSubDirectories = false;
			parentDirectory = string.Empty;

			directories = new List<string>();
			directories.Add(FileSystemHelper.GetGenericUncPath(legacyCfg.AccessPath));

			exclusions = legacyCfg.Exclusions.ToList();

			isNew = true;
			isDirty = true;
		}

		#endregion

		#region Initialization

		private void SetDefaultValues()
		{
			MonitorSubDirectories = false;
			ParentDirectory = string.Empty;
			Directories = new List<string>();
			Exclusions = new List<string>();
			IgnoreDirectoryNotFoundErrors = false;
		}

		#endregion

		#region Monitor Directories

		public bool MonitorSubDirectories
		{
			get { return monitorSubDirectories; }
			set
			{
				if (monitorSubDirectories != value)
				{
					monitorSubDirectories = value;
					isDirty = true;
				}
			}
		}

		public string ParentDirectory
		{
			get { return parentDirectory; }
			set
			{
				if (parentDirectory != value)
				{
					parentDirectory = value;
					isDirty = true;
				}
			}
		}

		/// <summary>
		/// The setter takes the caller's list as it is, without a copy, and raises isDirty even
		/// when the same list is assigned again.
		/// </summary>
		public List<string> Directories
		{
			get { return directories; }
			set
			{
				directories = value;
				isDirty = true;
			}
		}

		/// <summary>
		/// Resolves the stored generic paths for the given host and returns the results sorted. In
		/// list mode, exclusions are not applied. In subdirectory mode, a child is dropped when it
		/// matches the parent access path plus an exclusion name, ignoring case; for example, a
		/// parent \\srv\d$\data with exclusion tmp drops \\srv\d$\data\tmp.
		/// </summary>
		public List<string> GetConfiguredDirectories(HostCfg hostCfg)
		{
			List<string> result = new List<string>();

			if (!monitorSubDirectories)
			{
				foreach (string genericUncPath in directories)
				{
					string escapedGenericUncPath = FileSystemHelper.EscapePath(genericUncPath);
					string uncPath = FileSystemHelper.GetUncPathFromGenericPath(hostCfg, escapedGenericUncPath);
					Share share = new Share(uncPath);
					uncPath = share.AccessPath;
					// Off Windows (Mono) a rooted path of this machine has no drive or share to go through.
					if (Path.DirectorySeparatorChar == '/' && escapedGenericUncPath.StartsWith("/"))
						uncPath = escapedGenericUncPath;
					// A missing directory is skipped only when the flag is set; otherwise it is
					// returned and left for the caller to meet.
					if (ignoreDirectoryNotFoundErrors && !Directory.Exists(uncPath))
					{
						continue;
					}

					result.Add(uncPath);
				}
			}
			else
			{
				string escapedParentPath = FileSystemHelper.EscapePath(parentDirectory);
				string uncparentPath = FileSystemHelper.GetUncPathFromGenericPath(hostCfg, escapedParentPath);
				Share share = new Share(uncparentPath);
				uncparentPath = share.AccessPath;

				// Only immediate children are listed. A missing parent throws here whatever the
				// ignore flag says.
				foreach (string directory in Directory.GetDirectories(uncparentPath))
				{
					bool excluded = false;
					foreach (string exclusion in exclusions)
					{
						// A backslash goes between the access path and the exclusion name unless
						// the escaped parent path already ends with one.
						string exclusionPath = !escapedParentPath.EndsWith(@"\") ? string.Format(@"{0}\{1}",
							uncparentPath, exclusion) : string.Format(@"{0}{1}", uncparentPath, exclusion);
						if (string.Compare(exclusionPath, directory, true) == 0)
						{
							excluded = true;
							break;
						}
					}

					if (!excluded)
					{
						result.Add(directory);
					}
				}
			}

			return result
				.OrderBy(i => i)
				.ToList();
		}

		/// <summary>
		/// Works on the stored paths as they are, without host resolution, running the file-system
		/// calls under impersonation for each path's server (the parent's server when monitoring
		/// subdirectories).
		/// </summary>
		public List<string> GetConfiguredDirectories()
		{
			List<string> paths;

			if (!monitorSubDirectories)
			{
				if (ignoreDirectoryNotFoundErrors)
				{
					paths = new List<string>();
					foreach (string directory in directories)
					{
						Share share = new Share(directory);
						// The existence check runs inside an impersonation scope for the host
						// entry found by the path's server name, and that scope is disposed after
						// each path.
						using (Impersonation impersonation = new Impersonation(dats.HostsDat.GetItem(share.Server)))
						{
							if (Directory.Exists(directory))
							{
								paths.Add(directory);
							}
						}
					}
				}
				else
				{
					// Without the flag, the stored paths come back unchecked, as a new list.
					paths = directories.ToList();
				}
			}
			else
			{
				Share share = new Share(parentDirectory);
				using (Impersonation impersonation = new Impersonation(dats.HostsDat.GetItem(share.Server)))
				{
					// This overload applies no exclusions and returns the full child paths.
					paths = Directory.GetDirectories(parentDirectory).ToList();
				}
			}

			return paths
				.OrderBy(i => i)
				.ToList();
		}

		/// <summary>
		/// Trims the argument but not the stored entries, and compares ignoring case, so " \\A\x "
		/// matches a stored "\\a\x".
		/// </summary>
		public bool ContainsDirectory(string directory)
		{
			directory = directory.Trim();
			foreach (string d in directories)
			{
				if (string.Compare(d, directory, true) == 0)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns false for a case-insensitive duplicate. It throws once 65535 entries exist,
		/// because SerializeOut writes the count as a ushort.
		/// </summary>
		public bool AddDirectory(string directory)
		{
			directory = directory.Trim();
			if (!ContainsDirectory(directory))
			{
				if (directories.Count == 0xFFFF)
				{
					throw new Exception("Maximum number of directories already in use.");
				}

				directories.Add(directory);

				isDirty = true;

				return true;
			}

			return false;
		}

		/// <summary>
		/// Removes only the first case-insensitive match. Returning right after Remove stops the
		/// foreach from moving on over the changed list.
		/// </summary>
		public void RemoveDirectory(string directory)
		{
			directory = directory.Trim();
			foreach (string d in directories)
			{
				if (string.Compare(d, directory, true) == 0)
				{
					directories.Remove(d);

					isDirty = true;
					return;
				}
			}
		}

		public void ClearDirectories()
		{
			if (directories.Count > 0)
			{
				directories.Clear();
				isDirty = true;
			}
		}

		/// <summary>
		/// Resolves each stored path for the host without EscapePath or Share.AccessPath, then
		/// compares it ignoring case with uncPath, which is not trimmed.
		/// </summary>
		public bool ContainsDirectory(HostCfg hostCfg, string uncPath)
		{
			foreach (string d in directories)
			{
				// Get the UNC path
				string tempUncPath = FileSystemHelper.GetUncPathFromGenericPath(hostCfg, d);

				// Match or fails...
				if (string.Compare(tempUncPath, uncPath, true) == 0)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Collects the server names from the directories list only, merging names that differ only
		/// in case and keeping the first spelling. For example, \\SrvA\x and \\srva\y give just
		/// SrvA.
		/// </summary>
		public List<string> HostList
		{
			get
			{
				Dictionary<string, string> hostDictionary = new Dictionary<string, string>();

				foreach (string directory in directories)
				{
					Share share = new Share(directory);
					string lowerCaseHostName = share.Server.ToLower();
					if (!hostDictionary.ContainsKey(lowerCaseHostName))
					{
						hostDictionary.Add(lowerCaseHostName, share.Server);
					}
				}

				return hostDictionary.Values.ToList();
			}
		}

		#endregion

		#region Path Exclusions

		/// <summary>
		/// Exclusion entries are names relative to each root directory, joined to it with a
		/// backslash when matched.
		/// </summary>
		public List<string> Exclusions
		{
			get { return exclusions; }
			set
			{
				exclusions = value;
				isDirty = true;
			}
		}

		public bool ContainsExclusion(string exclusion)
		{
			exclusion = exclusion.Trim();
			foreach (string d in exclusions)
			{
				if (string.Compare(d, exclusion, true) == 0)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Follows the same trim, duplicate and 0xFFFF rules as AddDirectory.
		/// </summary>
		public bool AddExclusion(string exclusion)
		{
			exclusion = exclusion.Trim();
			if (!ContainsExclusion(exclusion))
			{
				if (exclusions.Count == 0xFFFF)
				{
					throw new Exception("Maximum number of exclusions already in use.");
				}

				exclusions.Add(exclusion);

				isDirty = true;

				return true;
			}

			return false;
		}

		/// <summary>
		/// Removes the first case-insensitive match, then returns before the loop can go on over
		/// the changed list.
		/// </summary>
		public void RemoveExclusion(string exclusion)
		{
			exclusion = exclusion.Trim();
			foreach (string d in exclusions)
			{
				if (string.Compare(d, exclusion, true) == 0)
				{
					exclusions.Remove(d);

					isDirty = true;
					return;
				}
			}
		}

		public void ClearExclusions()
		{
			if (exclusions.Count > 0)
			{
				exclusions.Clear();
				isDirty = true;
			}
		}

		/// <summary>
		/// Builds the HostCfg from the server of the path being checked, and that host is then used
		/// to resolve every stored root.
		/// </summary>
		public bool Exclude(string directoryToCheck)
		{
			Share share = new Share(directoryToCheck);
			HostCfg hostCfg = new HostCfg(dats, share.Server);
			return Exclude(hostCfg, directoryToCheck);
		}

		/// <summary>
		/// Returns true when directoryToCheck equals any resolved root joined with any exclusion
		/// name, ignoring case. For example, a root resolving to \\srv\s\data with exclusion logs
		/// makes \\srv\s\data\logs true. In list mode, every directory is paired with every
		/// exclusion.
		/// </summary>
		private bool Exclude(HostCfg hostCfg, string directoryToCheck)
		{
			if (!monitorSubDirectories)
			{
				foreach (string directory in directories)
				{
					string escapedDirectory = FileSystemHelper.EscapePath(directory);

					// Get the UNC path
					string tempUncPath = FileSystemHelper.GetUncPathFromGenericPath(hostCfg, escapedDirectory);

					Share share = new Share(tempUncPath);
					tempUncPath = share.AccessPath;
					foreach (string exclusion in exclusions)
					{
						string exclusionPath = !tempUncPath.EndsWith(@"\") ? string.Format(@"{0}\{1}",
							tempUncPath, exclusion) : string.Format(@"{0}{1}", tempUncPath, exclusion);
						if (string.Compare(directoryToCheck, exclusionPath, true) == 0)
						{
							return true;
						}
					}
				}
			}
			else
			{
				string escapedParentPath = FileSystemHelper.EscapePath(parentDirectory);

				// Get the UNC path
				string tempUncPath = FileSystemHelper.GetUncPathFromGenericPath(hostCfg, escapedParentPath);

				Share share = new Share(tempUncPath);
				tempUncPath = share.AccessPath;
				// Match list or fails...
				foreach (string exclusion in exclusions)
				{
					string exclusionPath = !tempUncPath.EndsWith(@"\") ? string.Format(@"{0}\{1}", tempUncPath,
						exclusion) : string.Format(@"{0}{1}", tempUncPath, exclusion);
					if (string.Compare(directoryToCheck, exclusionPath, true) == 0)
					{
						return true;
					}
				}
			}

			return false;
		}

		#endregion

		#region Miscellaneous

		/// <summary>
		/// When set, explicit directories that don't exist are dropped silently by both
		/// GetConfiguredDirectories overloads. It has no effect in subdirectory mode.
		/// </summary>
		public bool IgnoreDirectoryNotFoundErrors
		{
			get { return ignoreDirectoryNotFoundErrors; }
			set
			{
				if (ignoreDirectoryNotFoundErrors != value)
				{
					ignoreDirectoryNotFoundErrors = value;
					isDirty = true;
				}
			}
		}

		#endregion

		#region Derivative Methods

		/// <summary>
		/// The write order must match the BinaryReader constructor. Writing clears the new and
		/// dirty flags.
		/// </summary>
		public override void SerializeOut(BinaryWriter bw)
		{
			bw.Write(VERSION_2);
			bw.Write(monitorSubDirectories);
			bw.Write(parentDirectory);

			bw.Write((ushort)directories.Count);
			foreach (string directory in directories)
			{
				bw.Write(directory);
			}

			bw.Write((ushort)exclusions.Count);
			foreach (string exclusion in exclusions)
			{
				bw.Write(exclusion);
			}

			bw.Write(ignoreDirectoryNotFoundErrors);

			isDirty = false;
			isNew = false;
		}

		/// <summary>
		/// Checks only the field that the current mode uses, so a stale directories list is ignored
		/// in subdirectory mode.
		/// </summary>
		public override void ValidateConfiguration()
		{
			if (monitorSubDirectories)
			{
				if (string.IsNullOrEmpty(parentDirectory))
				{
					throw new Exception("Please select a directory.");
				}
			}
			else
			{
				if (directories.Count == 0)
				{
					throw new Exception("Please select at least one directory.");
				}
			}
		}

		/// <summary>
		/// Directory and exclusion lists compare as sets, ignoring order and case and checking both
		/// directions after the counts. parentDirectory is compared with case.
		/// </summary>
		public override bool Equals(object obj)
		{
			DirectoriesCfg cfg = obj as DirectoriesCfg;
			if (cfg == null)
			{
				return false;
			}

			if (monitorSubDirectories != cfg.monitorSubDirectories)
			{
				return false;
			}
			if (parentDirectory != cfg.parentDirectory)
			{
				return false;
			}
			if (directories.Count != cfg.directories.Count)
			{
				return false;
			}
			foreach (string directory in directories)
			{
				if (!cfg.ContainsDirectory(directory))
				{
					return false;
				}
			}
			foreach (string directory in cfg.directories)
			{
				if (!ContainsDirectory(directory))
				{
					return false;
				}
			}
			if (exclusions.Count != cfg.exclusions.Count)
			{
				return false;
			}
			foreach (string exclusion in exclusions)
			{
				if (!cfg.ContainsExclusion(exclusion))
				{
					return false;
				}
			}
			foreach (string exclusion in cfg.exclusions)
			{
				if (!ContainsExclusion(exclusion))
				{
					return false;
				}
			}
			if (ignoreDirectoryNotFoundErrors != cfg.ignoreDirectoryNotFoundErrors)
			{
				return false;
			}

			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion
	}

	/// <summary>
	/// Holds a delta threshold and a maximum threshold, each with an enable flag, a non-negative
	/// decimal value and a unit. A Percent unit cannot be turned into bytes.
	/// </summary>
	[Serializable]
	public class SizeCfg : BaseCfg
	{
		#region Protected Fields

		protected bool deltaEnabled;
		protected decimal deltaThreshold;
		protected SizeThresholdUnits deltaUnits;
		protected bool maxEnabled;
		protected decimal maxThreshold;
		protected SizeThresholdUnits maxUnits;

		/// <summary>
		/// A version 1 record stores each threshold as a UInt64, and version 2 stores it as a
		/// decimal.
		/// </summary>
		private const byte VERSION_1 = 0x01;
		private const byte VERSION_2 = 0x02;

		#endregion

		#region Constructors

		/// <summary>
		/// Fields keep their default values: disabled, a zero threshold and the default enum unit.
		/// </summary>
		public SizeCfg()
			: base()
		{
			isNew = true;
			isDirty = true;
		}

		public SizeCfg(SizeCfg cfg)
			: base(cfg)
		{
			deltaEnabled = cfg.DeltaEnabled;
			deltaThreshold = cfg.DeltaThreshold;
			deltaUnits = cfg.DeltaUnits;
			maxEnabled = cfg.MaxEnabled;
			maxThreshold = cfg.MaxThreshold;
			maxUnits = cfg.MaxUnits;
		}

		public SizeCfg(BinaryReader br)
		{
			byte version = br.ReadByte();
			if (version > VERSION_2 || version == 0)
			{
				throw new Exception("SizeCfg: Invalid version");
			}

			deltaEnabled = br.ReadBoolean();
			// A version 1 value is read as a ulong and widened to decimal.
			deltaThreshold = version > VERSION_1 ? br.ReadDecimal() : br.ReadUInt64();
			deltaUnits = (SizeThresholdUnits)br.ReadByte();
			maxEnabled = br.ReadBoolean();
			maxThreshold = version > VERSION_1 ? br.ReadDecimal() : br.ReadUInt64();
			maxUnits = (SizeThresholdUnits)br.ReadByte();
		}

		/// <summary>
		/// Copies the fields directly, skipping the negative-value check in the setters; this()
		/// marks the cfg new and dirty.
		/// </summary>
		public SizeCfg(SM.DiskMonitor.Lib.SizeCfg legacyCfg)
			: this()
		{
			deltaEnabled = legacyCfg.DeltaEnabled;
			deltaThreshold = legacyCfg.DeltaThreshold;
			deltaUnits = legacyCfg.DeltaUnits;
			maxEnabled = legacyCfg.MaxEnabled;
			maxThreshold = legacyCfg.MaxThreshold;
			maxUnits = legacyCfg.MaxUnits;
		}

		public SizeCfg(SM.LogManager.Lib.Logs.SizeCfg legacyCfg)
			: this()
		{
			deltaEnabled = legacyCfg.DeltaEnabled;
			deltaThreshold = legacyCfg.DeltaThreshold;
			deltaUnits = legacyCfg.DeltaUnits;
			maxEnabled = legacyCfg.MaxEnabled;
			maxThreshold = legacyCfg.MaxThreshold;
			maxUnits = legacyCfg.MaxUnits;
		}

		#endregion

		#region Accessors

		public bool DeltaEnabled
		{
			get { return deltaEnabled; }
			set
			{
				if (deltaEnabled != value)
				{
					deltaEnabled = value;
					isDirty = true;
				}
			}
		}

		public decimal DeltaThreshold
		{
			get { return deltaThreshold; }
			set
			{
				// The negative check runs only when the value changes, so assigning the current
				// value never throws.
				if (deltaThreshold != value)
				{
					if (value < 0)
					{
						throw new Exception(Properties.Resources.STR_INVALID_UDECIMAL_VALUE);
					}

					deltaThreshold = value;
					isDirty = true;
				}
			}
		}

		public SizeThresholdUnits DeltaUnits
		{
			get { return deltaUnits; }
			set
			{
				if (deltaUnits != value)
				{
					deltaUnits = value;
					isDirty = true;
				}
			}
		}

		public bool MaxEnabled
		{
			get { return maxEnabled; }
			set
			{
				if (maxEnabled != value)
				{
					maxEnabled = value;
					isDirty = true;
				}
			}
		}

		public decimal MaxThreshold
		{
			get { return maxThreshold; }
			set
			{
				if (maxThreshold != value)
				{
					if (value < 0)
					{
						throw new Exception(Properties.Resources.STR_INVALID_UDECIMAL_VALUE);
					}

					maxThreshold = value;
					isDirty = true;
				}
			}
		}

		public SizeThresholdUnits MaxUnits
		{
			get { return maxUnits; }
			set
			{
				if (maxUnits != value)
				{
					maxUnits = value;
					isDirty = true;
				}
			}
		}

		#endregion

		#region Override Methods

		/// <summary>
		/// Always writes version 2, with decimal thresholds and each unit stored as one byte.
		/// </summary>
		public override void SerializeOut(BinaryWriter bw)
		{
			bw.Write(VERSION_2);
			bw.Write(deltaEnabled);
			bw.Write(deltaThreshold);
			bw.Write((byte)deltaUnits);
			bw.Write(maxEnabled);
			bw.Write(maxThreshold);
			bw.Write((byte)maxUnits);

			isNew = false;
			isDirty = false;
		}

		public override bool Equals(object obj)
		{
			if (this == obj)
			{
				return true;
			}

			SizeCfg cfg = obj as SizeCfg;
			if (cfg == null)
			{
				return false;
			}

			if (deltaEnabled != cfg.deltaEnabled)
			{
				return false;
			}
			if (deltaThreshold != cfg.deltaThreshold)
			{
				return false;
			}
			if (deltaUnits != cfg.deltaUnits)
			{
				return false;
			}
			if (maxEnabled != cfg.maxEnabled)
			{
				return false;
			}
			if (maxThreshold != cfg.maxThreshold)
			{
				return false;
			}
			if (maxUnits != cfg.maxUnits)
			{
				return false;
			}

			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion

		#region Helper Methods

		/// <summary>
		/// Throws for Percent. Otherwise it passes the unit's enum name as the unit string for the
		/// conversion.
		/// </summary>
		public ulong GetMaxThresholdBytes()
		{
			if (maxUnits == SizeThresholdUnits.Percent)
			{
				throw new Exception("Unable to convert percentage to bytes.");
			}

			return BinarySize.ConvertToBytes(maxThreshold, maxUnits.ToString());
		}

		public ulong GetDeltaThresholdBytes()
		{
			if (deltaUnits == SizeThresholdUnits.Percent)
			{
				throw new Exception("Unable to convert percentage to bytes.");
			}

			return BinarySize.ConvertToBytes(deltaThreshold, deltaUnits.ToString());
		}

		/// <summary>
		/// With a Percent unit it returns 100 minus the threshold, so 90 gives 10. Otherwise it
		/// returns the share of size above the byte threshold; size 1000 with a threshold of 250
		/// bytes gives 100*(1-0.25) = 75. It returns 0 when size is 0 or the threshold is at least
		/// size. The int cast truncates, so 66.7 becomes 66.
		/// </summary>
		public int GetMaxThresholdPercent(ulong size)
		{
			if (maxUnits == SizeThresholdUnits.Percent)
			{
				return (int)(100 - maxThreshold);
			}
			else
			{
				if (size > 0)
				{
					ulong bytes = BinarySize.ConvertToBytes(maxThreshold, maxUnits.ToString());
					if (bytes < size)
					{
						return (int)(100 * (1 - (decimal)bytes / size));
					}
				}

				return 0;
			}
		}

		#endregion
	}
}
