using System;
using System.IO;
using System.Management;
using System.Net;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Wmi;

namespace ServerManager.Lib.IO
{
	/// <summary>
	/// Describes one share or local drive and how to reach it. Disk shares are two-character names
	/// such as "C$" or "c:".
	/// </summary>
	public class Share
	{
		string		_server;
		string		_netName;
		string		_path;
		ShareType	_shareType;
		string		_remark;
		string		_remainder;
		
		private const ulong DEFAULT_BLOCK_SIZE = 4096;

		public Share(string server, string netName, string path, ShareType shareType, string remark) {
			// A special share named IPC$ also gets the IPC flag so that IsFileSystem reports false
			// for it.
			if (ShareType.Special == shareType && "IPC$" == netName) {
				shareType |= ShareType.IPC;
			}

			_server = server;
			_netName = netName;
			_path = path;
			_shareType = shareType;
			_remark = remark;
		}

		public Share(HostCfg hostCfg, string netName) : 
			this(string.Format(@"\\{0}\{1}", hostCfg.Host, netName))
		{
		}

		/// <summary>
		/// Parses "\\srv\data\logs" into server "srv", share "data" and remainder "\logs".
		/// "c:\temp" becomes the local host name in upper case, share "c:" and remainder "\temp";
		/// "/home" becomes share "/home" with no remainder.
		/// </summary>
		public Share(string path) {
			_shareType = ShareType.Disk;
			_path = path;
			string localHostName = Dns.GetHostName().ToUpper();

			if (path.StartsWith(@"\\")) {
				int separator = path.IndexOf("\\", 2);
				// Catches a missing separator (-1) and an empty server name ("\\\x").
				if (separator <= 2) {
					throw new Exception("Invalid server name.");
				}
				_server = path.Substring(2, separator - 2);
				int separator2 = path.IndexOf("\\", separator + 1);
				if (separator2 == -1) {
					separator2 = path.Length;
				}
				if (separator2 <= separator) {
					throw new Exception("Invalid share name.");
				}
				separator++;
				_netName = path.Substring(separator, separator2 - separator);
				// The remainder keeps its leading backslash and is empty when the path stops at
				// the share name.
				_remainder = path.Substring(separator + _netName.Length);
			} else {
				_server = localHostName;
				// A local path starts with its drive ("c:"); a rooted path ("/home", off Windows) or a
				// shorter name is the share's name as a whole, as Share(HostCfg, name) reads it.
				int split = path.StartsWith("/") || path.Length < 2 ? path.Length : 2;
				_netName = path.Substring(0, split);
				_remainder = path.Substring(split);
			}
		}
        
		public string Server
		{
			get { return _server; }
		}

		public string NetName
		{
			get { return _netName; }
		}

		public string Path
		{
			get { return _path; }
		}

		public ShareType ShareType
		{
			get { return _shareType; }
		}

		public string Remark
		{
			get { return _remark; }
		}

		/// <summary>
		/// Device, IPC and printer shares never count as file systems. A special share counts only
		/// when it has a non-empty name and no other flag, as admin shares like C$ do.
		/// </summary>
		public bool IsFileSystem
		{
			get {
				if ((_shareType & ShareType.Device) != 0) {
					return false;
				} else if ((_shareType & ShareType.IPC) != 0) {
					return false;
				} else if ((_shareType & ShareType.Printer) != 0) {
					return false;
				} else if ((_shareType & ShareType.Special) == 0) {
					return true;
				} else {
					if (ShareType.Special == _shareType && null != _netName && 0 != _netName.Length) {
						return true;
					}
				}
				return false;
			}
		}

		public DirectoryInfo Root 
		{
			get {
				if (IsFileSystem) {
					if (null == _server || 0 == _server.Length) {
						if (null == _path  || 0 == _path.Length ) {
							return new DirectoryInfo(this.ToString());
						} else {
							return new DirectoryInfo(_path);
						}
					} else {
						return new DirectoryInfo(this.ToString());
					}
				}
				else {
					// Root is null for anything that is not a file system.
					return null;
				}
			}
		}

		public bool IsDiskShare
		{
			get {
				if (null != this.NetName && 2 == this.NetName.Length) {
					if (this.NetName.EndsWith("$") || this.NetName.EndsWith(":")) {
						return true;
					}
				}
				return false;
			}
		}

		public string DiskLetter
		{
			get {
				if (this.IsDiskShare) {
					return this.NetName.Substring(0,1);
				}
				return string.Empty;
			}
		}

		public bool IsLocalDisk
		{
			get {
				if (this.IsDiskShare) {
					// A null server counts as local. The host name match ignores case.
					if (null == _server || 0 == string.Compare(_server, Dns.GetHostName(), true)) {
						return true;
					}
				}
				return false;
			}
		}

		public string Remainder
		{
			get { return _remainder; }
		}

		/// <summary>
		/// A local "C$" gives "C:\" and "c:" gives "c:\". A remote share gives "\\srv\C$" with no
		/// trailing backslash; a rooted share name ("/home") is itself.
		/// </summary>
		public override string ToString() {
			// Off Windows a disk is a rooted path ("/", "/home"), reached as it is.
			if (null != this.NetName && this.NetName.StartsWith("/")) {
				return this.NetName;
			}
			if (this.IsLocalDisk) {
				// Make sure drive looks like c: (ignore can be c$, c,)
				if (2 == this.NetName.Length && this.NetName.EndsWith("$")) {
					return this.NetName.Replace('$', ':') + @"\";
				}
				return this.NetName + @"\";
			}
			if (null == _server || 0 == _server.Length) {
				return string.Format(@"\\{0}\{1}", Environment.MachineName, NetName);
			}
			return string.Format(@"\\{0}\{1}", _server, NetName);
		}

		public bool MatchesPath(string path) {
			if (!IsFileSystem) {
				return false;
			}
			if (null == path || 0 == path.Length) {
				return true;
			}
			return path.ToLower().StartsWith(_path.ToLower());
		}

        /// <summary>
        /// Never throws. An unknown host gets a fresh HostCfg, and any WMI failure is logged and
        /// yields 4096.
        /// </summary>
        public ulong GetBlockSize(Dats dats) {
            var hostCfg = dats.HostsDat.GetItem(Server);
            if (null == hostCfg) {
                hostCfg = new HostCfg(dats, Server);
            }
            ManagementScope scope = WmiHelper.GetManagementScope(hostCfg);
            try {
                string logicalDisk = GetLogicalDisk(hostCfg, ref scope, false);
                return GetBlockSize(scope, logicalDisk);
            }
            catch(Exception error) {
                Logger.Log(Priority.Error, error.Message);
                return DEFAULT_BLOCK_SIZE;
            }
        }

        /// <summary>
        /// Only the first matching volume is used. No match is reported as an error and rethrown
        /// with context.
        /// </summary>
        private ulong GetBlockSize(ManagementScope scope, string logicalDisk) {
            string query = string.Format(@"Select * from Win32_Volume where DriveLetter='{0}'", EscapeWql(logicalDisk));
            try {
                ManagementObjectCollection.ManagementObjectEnumerator mgmtEnumerator = WmiHelper.GetEnumerator(scope, query);
                while (mgmtEnumerator.MoveNext()) {
                    return (ulong)mgmtEnumerator.Current["BlockSize"];
                }
                throw new Exception("Drive letter not found.");
            }
            catch(Exception error) {
                if (Logger.LogDebug) {
                    System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(error, true);
                    throw new Exception(string.Format("Unable to retrieve block size.\r\n  Disk Letter: {0}\r\n  WMI Query: {1}\r\n  WMI Scope: {2}\r\n  Logon As: {3}\r\n  Line:  {4}\r\n  Error: {5}"
                        , logicalDisk
                        , query
                        , scope.Path
                        , scope.Options.Username
                        , stackTrace.GetFrame(0).GetFileLineNumber()
                        , error.Message));
                } else {
                    throw new Exception(string.Format("Unable to retrieve block size. Disk Letter: {0}  Error: {1}", logicalDisk, error.Message));
                }
            }
        }

		/// <summary>
		/// A local disk is answered without WMI, so "C$" becomes "C:", and so is a rooted share
		/// (off Windows, this machine's): "/var/log" becomes the mount point that holds it, "/".
		/// Otherwise the share's path is read from Win32_Share on the server. When retry is set,
		/// one reconnect is tried, and the new scope is handed back through ref.
		/// </summary>
		public string GetLogicalDisk(HostCfg hostCfg, ref ManagementScope scope, bool retry) {
			if (this.IsLocalDisk) {
				if (this.IsDiskShare && this.NetName.EndsWith("$")) {
					return this.NetName.Replace("$", ":");
				} else {
					return this.NetName;
				}
			}
			if (null != this.NetName && this.NetName.StartsWith("/")) {
				return new DriveInfo(this.NetName).Name;
			}
			string query = string.Format(@"Select * from Win32_Share where name='{0}'", EscapeWql(this.NetName));
			try {
				try {
					return GetLogicalDiskImpl(scope, query);
				}
				catch(Exception error) {
					if (!retry) {
						throw error;
					}
					scope = WmiHelper.Reconnect(hostCfg, scope, error);
					return GetLogicalDiskImpl(scope, query);
				}
			}
            catch(Exception error) {
				if (Logger.LogDebug) {
					System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(error, true);
					throw new Exception(string.Format("Unable to retrieve logical disk.\r\n  Share: {0}\r\n  WMI Query: {1}\r\n  WMI Scope: {2}\r\n  Logon As: {3}\r\n  Error: {4}"
						, this.NetName
						, query
						, scope.Path
						, scope.Options.Username
						, error.Message));
				}
				throw new Exception(string.Format("Unable to retrieve logical disk. Share: {0}  Error: {1}", this.NetName, error.Message));
			}
		}

		private string GetLogicalDiskImpl(ManagementScope scope, string query) {
			ManagementObjectCollection.ManagementObjectEnumerator mgmtEnumerator = WmiHelper.GetEnumerator(scope, query);
			if (mgmtEnumerator.MoveNext()) {
				string path = mgmtEnumerator.Current["Path"] as string;
				if (null == path) {
					throw new Exception("Path is null.");
				}
				// "C:\" becomes "C:", the form Win32_Volume uses for DriveLetter.
				if (path.EndsWith(@"\")) {
					path = path.Remove(path.Length - 1, 1);
				}
				// A share on a subfolder such as "D:\data\logs" resolves to its drive "D:".
				if (path.Length > 2 && ':' == path[1]) {
					path = path.Substring(0, 2);
				}
				return path;
			}
			throw new Exception("Share not found.");
		}

		/// <summary>
		/// Makes a value fit inside a quoted WQL string, so "a'b" becomes "a\'b" and each backslash
		/// is doubled.
		/// </summary>
		private static string EscapeWql(string value) {
			if (null == value) {
				return value;
			}
			return value.Replace(@"\", @"\\").Replace("'", @"\'");
		}

		public string AccessPath {
			get {
				if (null == _remainder || 0 == _remainder.Length) {
					return this.ToString();
				}
				string basePath = this.ToString();
				// Avoids a double separator, so "C:\" plus "\temp" gives "C:\temp".
				if (basePath.EndsWith(@"\")) {
					return basePath + _remainder.Substring(1, _remainder.Length - 1);
				}
				return basePath + _remainder;
			}
		}
	}
}
