/*
 * Serializable configuration that chooses which disks or shares of a host get scanned. It uses
 * either every disk share the host exposes minus an exclusion list, or an explicit list of net
 * names. Edits trim their input and set isDirty. SerializeOut writes a version 2 record and clears
 * the dirty and new flags, while the BinaryReader constructor also accepts version 1, which has no
 * exclusions. GetConfiguredNetNames turns the settings into a sorted MyDriveInfo list.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Linq;
using ServerManager.Lib;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.IO
{
	[Serializable]
	public class NetNamesCfg : BaseCfg
	{
		bool scanAllDiskShares;
		/// <summary>
		/// Used only when scanAllDiskShares is false. Its count is serialized as a byte, which is
		/// why AddNetName caps it at 255.
		/// </summary>
		List<string> netNames = new List<string>();
		/// <summary>
		/// Applied only when scanning all shares. Its count is serialized as a ushort, which is why
		/// AddExclusion caps it at 65535.
		/// </summary>
		List<string> exclusions = new List<string>();
		private const byte VERSION_1 = 1;
		private const byte VERSION_2 = 2;

		public NetNamesCfg()
			: base()
		{
			scanAllDiskShares = true;
			isNew = true;
			isDirty = true;
		}

		public NetNamesCfg(NetNamesCfg cfg)
			: base(cfg)
		{
			scanAllDiskShares = cfg.ScanAllDiskShares;
			// ToList gives the copy its own lists, so later edits do not reach the source
			// configuration.
			netNames = cfg.NetNames.ToList();
			exclusions = cfg.Exclusions.ToList();
		}

		public NetNamesCfg(BinaryReader br)
		{
			var version = br.ReadByte();
			// Versions 1 and 2 are accepted, and the exclusion block is read only for version 2.
			if ((version > VERSION_2) || (version == 0))
			{
				throw new Exception("NetNamesCfg: Invalid version");
			}
			scanAllDiskShares = br.ReadBoolean();
			var count = br.ReadByte();
			for (byte i = 0; i < count; i++)
			{
				netNames.Add(br.ReadString());
			}
			if (version > VERSION_1)
			{
				var exclusionCount = br.ReadUInt16();
				for (ushort i = 0; i < exclusionCount; i++)
				{
					exclusions.Add(br.ReadString());
				}
			}
		}

		/// <summary>
		/// scanAllDiskShares keeps its default of false here, so the result lists just the share
		/// named by the legacy access path.
		/// </summary>
		public NetNamesCfg(SM.DiskMonitor.Lib.Disks.DiskCfg legacyDiskCfg)
		{
			Share share = new Share(legacyDiskCfg.AccessPath);
			netNames.Add(share.NetName);
			isNew = true;
			isDirty = true;
		}

		public void SetDefaultValues()
		{
			ScanAllDiskShares = true;
			NetNames = new List<string>();
			Exclusions = new List<string>();
		}

		#region Properties

		public bool ScanAllDiskShares
		{
			get{ return scanAllDiskShares; }
			// Switching to all shares discards the explicit list; switching back leaves the list
			// empty until names are added.
			set 
			{
				if (scanAllDiskShares != value)
				{
					scanAllDiskShares = value;
					if (scanAllDiskShares)
					{
						netNames.Clear();
					}
					isDirty = true; 
				}
			}
		}

		public bool ContainsNetName(string netName)
		{
			netName = netName.Trim();
			foreach (var NetName in netNames)
			{
				if (string.Compare(NetName, netName, true) == 0)
				{
					return true;
				}
			}
			return false;
		}

		public bool AddNetName(string netName)
		{
			netName = netName.Trim();
			// This duplicate check is case-sensitive, unlike ContainsNetName, and RemoveNetName
			// also matches exactly.
			if (!netNames.Contains(netName))
			{
				if (netNames.Count == 255)
				{
					throw new Exception("Maximum number of disks/shares already in use.");
				}
				netNames.Add(netName);
				isDirty = true;
				return true;
			}
			return false;
		}

		public void RemoveNetName(string netName)
		{
			netName = netName.Trim();
			if (netNames.Contains(netName))
			{
				netNames.Remove(netName);
				isDirty = true;
			}
		}

		public List<string> NetNames
		{
			get
			{ 
				return netNames;
			}
			private set
			{
				netNames = value;
				isDirty = true;
			}
		}

		public List<MyDriveInfo> GetConfiguredNetNames(HostCfg hostCfg, IStatus observer)
		{
			List<MyDriveInfo> myDriveInfoList = new List<MyDriveInfo>();
			// In explicit mode, each name becomes a Share without scanning, and exclusions are not
			// consulted.
			if (!scanAllDiskShares)
			{
				foreach (string NetName in netNames)
				{
					Share share = new Share(hostCfg, NetName);
					myDriveInfoList.Add(new MyDriveInfo(share));
				}
			}
			else
			{
				foreach (Share share in ShareCollection.GetShares(hostCfg.Host))
				{
					if (Exclude(share))
					{
						if (observer != null)
							observer.Status(Priority.Debug, string.Format("Ignoring excluded disk '{0}'.", share.ToString()));
						continue;
					}
					// Non-disk shares are skipped silently. Disk shares are scanned and dropped
					// when they are not ready or are read-only.
					try
					{
						if (share.IsDiskShare)
						{
							MyDriveInfo myDriveInfo = new MyDriveInfo(share);
							myDriveInfo.Scan();
							if (myDriveInfo.IsDeviceNotReady)
							{
								if (observer != null)
									observer.Status(Priority.Debug, string.Format("Ignoring disk '{0}'.  Device not ready.", share.ToString()));
							}
							else if (myDriveInfo.IsReadOnly)
							{
								if (observer != null)
									observer.Status(Priority.Debug, string.Format("Ignoring read-only disk '{0}'.", share.ToString()));
							}
							else
							{
								myDriveInfoList.Add(myDriveInfo);
							}
						}
					}
					catch (UnauthorizedAccessException)
					{
						// Access denial ends the whole listing and reaches the caller. Any other
						// failure skips only that share and reports a debug message.
						throw;
					}
					catch (Exception self)
					{
						if (observer != null)
							observer.Status(Priority.Debug, string.Format("Unable to scan disk '{0}'.  {1}", share.ToString(), self.Message));
					}
				}
			}
			// false sorts before true, so disk shares come first, followed by ordering on net
			// name.
			return myDriveInfoList.OrderBy(i => !i.Share.IsDiskShare).ThenBy(i => i.Share.NetName).ToList();
		}

		public void ClearNetNames()
		{
			if (netNames.Count > 0)
			{
				netNames.Clear();
				isDirty = true;
			}
		}

		public List<string> Exclusions
		{
			get
			{
				return exclusions;
			}
			private set
			{
				exclusions = value;
				isDirty = true;
			}
		}

		public bool ContainsExclusion(string exclusion)
		{
			exclusion = exclusion.Trim();
			foreach (var Exclusion in exclusions)
			{
				if (string.Compare(Exclusion, exclusion, true) == 0)
				{
					return true;
				}
			}
			return false;
		}

		public bool AddExclusion(string exclusion)
		{
			exclusion = exclusion.Trim();
			if (!ContainsExclusion(exclusion))
			{
				if (exclusions.Count == 65535)
				{
					throw new Exception("Maximum number of exclusions already in use.");
				}
				exclusions.Add(exclusion);
				isDirty = true;
				return true;
			}
			return false;
		}

		public void RemoveExclusion(string exclusion)
		{
			exclusion = exclusion.Trim();
			// The break is required, because removing during the foreach would throw
			// InvalidOperationException on the next iteration.
			foreach (var Exclusion in exclusions)
			{
				if (string.Compare(Exclusion, exclusion, true) == 0)
				{
					exclusions.Remove(Exclusion);
					isDirty = true;
					break;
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

		private bool Exclude(Share share)
		{
			foreach (var exclusion in exclusions)
			{
				// An exclusion starting with two backslashes is compared with the whole share
				// string. Otherwise it is treated as a share name on the share's own server; for
				// example, D$ for a share on server srv becomes \\srv\D$ and is compared
				// case-insensitively.
				if (exclusion.StartsWith("\\\\"))
				{
					// Server-only-specified exclusion.  Note that a
					// host could be specified using FQDN, short-name,
					// or possibly multiple aliases.  A user will have
					// to be a little clever and include all necessary
					// entries to ensure exclusion.
					if (string.Compare(share.ToString(), exclusion, true) == 0)
						return true;
				}
				else
				{
					// Otherwise, treat exclusion as a disk/share name.
					Share _share = new Share(string.Format("\\\\{0}\\{1}", share.Server, exclusion));
					if (string.Compare(share.ToString(), _share.ToString(), true) == 0)
						return true;
				}
			}
			return false;
		}

		#endregion

		public override void SerializeOut(BinaryWriter bw)
		{
			bw.Write(VERSION_2);
			bw.Write(scanAllDiskShares);

			// The byte cast relies on AddNetName's 255 cap.
			bw.Write((byte)netNames.Count);
			foreach (string NetName in netNames)
			{
				bw.Write(NetName);
			}

			// In explicit mode the exclusions are cleared from memory as well as left out of the
			// record.
			if (!scanAllDiskShares)
				exclusions.Clear();

			bw.Write((ushort)exclusions.Count);
			foreach (string Exclusion in exclusions)
			{
				bw.Write(Exclusion);
			}

			isDirty = false;
			isNew = false;
		}

		/// <summary>
		/// Explicit mode needs at least one net name, while all-shares mode needs none.
		/// </summary>
		public override void ValidateConfiguration()
		{
			if (!scanAllDiskShares && netNames.Count == 0)
			{
				throw new Exception("Please select at least one disk or share.");
			}
		}

		public override bool Equals(object obj)
		{
			NetNamesCfg cfg = obj as NetNamesCfg;
			if (cfg == null)
				return false;

			if (scanAllDiskShares != cfg.scanAllDiskShares)
				return false;

			// Net names are compared by count and then by case-insensitive containment both ways;
			// exclusions are compared only by containment both ways.
			if (netNames.Count != cfg.netNames.Count)
				return false;
			foreach (var NetName in netNames)
			{
				if (!cfg.ContainsNetName(NetName))
					return false;
			}
			foreach (var NetName in cfg.netNames)
			{
				if (!this.ContainsNetName(NetName))
					return false;
			}

			foreach (var Exclusion in exclusions)
			{
				if (!cfg.ContainsExclusion(Exclusion))
					return false;
			}
			foreach (var Exclusion in cfg.exclusions)
			{
				if (!this.ContainsExclusion(Exclusion))
					return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
