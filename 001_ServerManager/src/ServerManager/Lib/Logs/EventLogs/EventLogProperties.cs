/*
 * Reads one event log's file details and its size and retention settings from a host. It uses an
 * EventLogSession when both UseEventLogReader checks pass, and a WMI Win32_NTEventLogFile query
 * otherwise. isServer2008 records which path was taken, and Save writes back through the same
 * path. The property setters mark the object dirty only when a value actually changes.
 * SerializeOut and the BinaryReader constructor share one field layout whose tail depends on
 * isServer2008, and that constructor expects the stream to be positioned at the log name, after
 * the host string SerializeOut writes first.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.Management;
using System.IO;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Wmi;
using System.Security.Principal;
using System.Runtime.CompilerServices;

namespace ServerManager.Lib.Logs.EventLogs
{
	public class EventLogProperties
	{
		private HostCfg hostCfg;
		private string log;
		/// <summary>
		/// Selects which field group below is meaningful and which branch Save, SerializeOut and
		/// the reader constructor take.
		/// </summary>
		private bool isServer2008;

		public string LogFilePath;
		public long FileSize;
		public DateTime CreationTime;
		public DateTime LastWriteTime;
		public DateTime LastAccessTime;
		/// <summary>
		/// Kept in bytes; MaximumKilobytes converts to and from kilobytes.
		/// </summary>
		private long maximumSizeInBytes;

			#region Server 2008 Only

			public long RecordCount;
			private EventLogMode logMode;

			#endregion
		#region Server 2003 Only

		private uint maxRetentionDays;
		private OverwritePolicy overflowAction;

		#endregion

		private bool isDirty;
		public bool IsDirty { get { return isDirty; } }

		public EventLogProperties(HostCfg hostCfg, string log)
		{
			this.hostCfg = hostCfg;
			this.log = log;

			var ms = WmiHelper.GetManagementScope(hostCfg);
			// Connected up front because both the capability check and the WMI branch use this
			// scope.
			ms.Connect();
			// Both the host configuration and the live scope must allow the event log reader API;
			// if either does not, the WMI branch runs instead.
			if (RemoteEventLogManager.UseEventLogReader(hostCfg.Dats) && RemoteEventLogManager.UseEventLogReader(ms))
			{
				isServer2008 = true;
				EventLogSession els = RemoteEventLogManager.GetEventLogSession(hostCfg);
				EventLogInformation eli=	els.GetLogInformation(log, PathType.LogName);
				EventLogConfiguration elc = new EventLogConfiguration(log, els);

				LogFilePath = elc.LogFilePath;
				// FileSize is taken only when it is reported and not negative, so a missing or -1
				// value leaves it at 0.
				if (eli.FileSize.HasValue && eli.FileSize.Value > (-1)) FileSize = eli.FileSize.Value;
				if (eli.RecordCount.HasValue) RecordCount = eli.RecordCount.Value;
				if (eli.CreationTime.HasValue) CreationTime = eli.CreationTime.Value;
				if (eli.LastWriteTime.HasValue) LastWriteTime = eli.LastWriteTime.Value;
				if (eli.LastAccessTime.HasValue) LastAccessTime = eli.LastAccessTime.Value;
				logMode = elc.LogMode;
				maximumSizeInBytes = elc.MaximumSizeInBytes;
			}
			else
			{
				// The log name is escaped before it is embedded in the quoted WQL literal.
				SelectQuery wmiQuery = new SelectQuery ("Select * from Win32_NTEventLogFile where LogfileName='" + WmiHelper.Escape(log) + "'");
				ManagementObjectSearcher wmiFinder = new	ManagementObjectSearcher (ms, wmiQuery);
				ManagementObjectCollection.ManagementObjectEnumerator wmiEnumerator =	wmiFinder.Get().GetEnumerator();
				// An unknown log name makes construction fail here.
				if (!wmiEnumerator.MoveNext()) throw new Exception("Empty collection returned.");
				ManagementObject elf = (ManagementObject) wmiEnumerator.Current;
				LogFilePath = (string)elf["Name"];
				// WMI reports FileSize as uint64; Convert.ToInt64 throws OverflowException for
				// values above long.MaxValue.
				FileSize = Convert.ToInt64 ((UInt64) elf["FileSize"]);
				// The WMI dates are DMTF strings and are converted to DateTime values.
				CreationTime = ManagementDateTimeConverter.ToDateTime ((string)elf["CreationDate"]);
				LastWriteTime = ManagementDateTimeConverter.ToDateTime ((string)elf["LastModified"]);
				LastAccessTime = ManagementDateTimeConverter.ToDateTime ((string)elf["LastAccessed"]);
				// Parsed by enum member name, so the WMI text must match a member name exactly,
				// including case.
				overflowAction = (OverwritePolicy) Enum.Parse (typeof(OverwritePolicy), (string)elf["OverwritePolicy"]);
				maximumSizeInBytes = (UInt32) elf["MaxFileSize"];
				maxRetentionDays = (UInt32) elf["OverwriteOutdated"];
			}
		}

		public EventLogProperties(HostCfg hostCfg, BinaryReader br)
		{
			this.hostCfg = hostCfg;
			log = br.ReadString();
			isServer2008 = br.ReadBoolean();
			LogFilePath = br.ReadString();
			FileSize = br.ReadInt64();
			// Rebuilt from ticks, so the DateTime Kind comes back as Unspecified.
			CreationTime = new DateTime(br.ReadInt64());
			LastWriteTime = new DateTime(br.ReadInt64());
			LastAccessTime = new DateTime(br.ReadInt64());
			maximumSizeInBytes = br.ReadInt64();
			if (isServer2008)
			{
				RecordCount = br.ReadInt64();
				logMode = (EventLogMode) br.ReadByte();
			}
			else
			{
				overflowAction = (OverwritePolicy) br.ReadByte();
				maxRetentionDays = br.ReadUInt32();
			}
		}

		public HostCfg HostCfg { get { return hostCfg; } }
		public string Log { get { return log; } }
		public bool IsServer2008 { get { return isServer2008; } }
		public long MaximumKilobytes 
		{	
			// Integer division truncates, so 1,000,000 bytes reads as 976 KB.
			get { return maximumSizeInBytes / 1024; }
			// Writing 976 KB back stores 999,424 bytes; the object is marked dirty only when that
			// product differs from the stored value.
			set { var val = value * 1024; if (maximumSizeInBytes != val) { maximumSizeInBytes = val; isDirty = true; } }
		}

		public EventLogMode LogMode
		{
			get { return logMode; }
			set { if (logMode != value) { logMode = value; isDirty = true; } }
		}

		public OverwritePolicy OverflowAction
		{
			get { return overflowAction; }
			set { if (overflowAction != value) { overflowAction = value; isDirty = true; } }
		}

		public uint MaxRetentionDays
		{
			get { return maxRetentionDays; }
			set { if (maxRetentionDays != value) { maxRetentionDays = value;  isDirty = true; } }
		}


			#region Save
			/// <summary>
			/// The reader path writes only the size and the log mode. The WMI path writes the size
			/// plus an OverwriteOutDated value derived from overflowAction. If no WMI log matches,
			/// nothing is written.
			/// </summary>
			public void Save()
			{
				if (isServer2008)
				{
					EventLogSession els = RemoteEventLogManager.GetEventLogSession(hostCfg);
					els.GetLogInformation (log, PathType.LogName);
					new EventLogConfiguration(log, els) { MaximumSizeInBytes = maximumSizeInBytes, LogMode = logMode }.SaveChanges();
				}
				else
				{
					var ms = WmiHelper.GetManagementScope(hostCfg);
					SelectQuery wmiQuery = new SelectQuery ("Select * from Win32_NTEventLogFile where LogfileName='" + WmiHelper.Escape(log) + "'");
					ManagementObjectSearcher wmiFinder = new	ManagementObjectSearcher (ms, wmiQuery);
					ManagementObjectCollection.ManagementObjectEnumerator wmiEnumerator = wmiFinder.Get ().GetEnumerator ();
					ManagementObject elf = null;
					if (wmiEnumerator.MoveNext())
					{
						elf = (ManagementObject) wmiEnumerator.Current;
						elf ["MaxFileSize"] = maximumSizeInBytes;
						// For example, OutDated with 7 days writes 7. WhenNeeded writes 0, Never
						// writes UInt32.MaxValue, and any other value leaves OverwriteOutDated
						// unchanged.
						switch (overflowAction)
						{
							case OverwritePolicy.WhenNeeded:
								elf ["OverwriteOutDated"] = 0;
								break;
							case OverwritePolicy.OutDated:
								elf ["OverwriteOutDated"] = maxRetentionDays;
								break;
							case OverwritePolicy.Never:
								elf ["OverwriteOutDated"] = UInt32.MaxValue;
								break;
						}
						elf.Put ();
					}
				}
			}
			#endregion

		/// <summary>
		/// The order and types must match the BinaryReader constructor field for field, after the
		/// leading host string.
		/// </summary>
		public void SerializeOut(BinaryWriter bw)
		{
			bw.Write(hostCfg.Host);
			bw.Write(log);
			bw.Write(isServer2008);
			bw.Write(LogFilePath);
			bw.Write(FileSize);
			bw.Write(CreationTime.Ticks);
			bw.Write(LastWriteTime.Ticks);
			bw.Write(LastAccessTime.Ticks);
			bw.Write(maximumSizeInBytes);
			if (isServer2008)
			{
				bw.Write(RecordCount);
				bw.Write((byte) logMode);
			}
			else
			{
				bw.Write((byte) overflowAction);
				bw.Write(maxRetentionDays);
			}
		}

	}
}
