/*
 * Finds the temporary directories of a Windows host through WMI and maps each one to a path this
 * machine can open. GetTempAccessPaths reads each user's TMP variable by SID, the system TMP and
 * TEMP registry values, and each profile's path and Internet Explorer cache folder. It then
 * replaces %USERPROFILE% in each user's TMP value with that user's profile path. All entries
 * collect in one dictionary keyed by the lower-cased access path, so the first type added for a
 * path wins, and the dictionary is cleared at the start of every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;

using ServerManager.Lib.Formatting;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Security;
using ServerManager.Lib.Wmi;

namespace ServerManager.Lib.Monitors.TempFiles {
	public class TempDirectory {
		public TempDirectoryTypes TempDirectoryType;
		public string AccessPath;
		public MyDirectoryInfo MyDirectoryInfo;

		public TempDirectory(TempDirectoryTypes tempDirectoryType, string accessPath) {
			this.TempDirectoryType = tempDirectoryType;
			this.AccessPath = accessPath;
		}
	}

	public class TempFilesHelper {
		/// <summary>
		/// Shared by GetTempAccessPaths and AddRegistryValueToList; because the key is lower-cased,
		/// paths that differ only in case are stored once.
		/// </summary>
		private Dictionary<string, TempDirectory> accessTempPaths = new Dictionary<string, TempDirectory>();
		private HostCfg hostCfg;

		public TempFilesHelper(HostCfg hostCfg) {
			this.hostCfg = hostCfg;
		}

		public List<TempDirectory> GetTempAccessPaths() {
			accessTempPaths.Clear();
			ManagementScope ms = WmiHelper.GetManagementScope(hostCfg);
			Dictionary<string, string> tmpVariablesBySid = new Dictionary<string, string>();
			SelectQuery query = new SelectQuery("Win32_Environment");
			ManagementObjectSearcher s = new ManagementObjectSearcher(ms, query);
			// Only TMP variables, matched without regard to case, are kept, and only for users
			// whose SID can be found; the first value seen for a SID wins.
			foreach (ManagementObject env in s.Get()) {
				PropertyData pd = env.Properties["Name"];
				if (string.Compare("TMP", (string)pd.Value, true) != 0) {
					continue;
				}
				pd = env.Properties["UserName"];
				string userName = (string)pd.Value;
				byte[] sid = UserSidHelper.GetUserSid(hostCfg.Host, userName);
				if (sid == null) {
					continue;
				}
				// The hex form matches how the ProfileList Sid bytes are encoded below, which is
				// what joins a user's variable to that user's profile path.
				string sidStr = ByteHelper.ToHexString(sid);
				if (tmpVariablesBySid.ContainsKey(sidStr)) {
					continue;
				}
				pd = env.Properties["VariableValue"];
				string value = (string)pd.Value;
				tmpVariablesBySid.Add(sidStr, value);
			}

			Dictionary<string, string> localPathBySid = new Dictionary<string, string>();
			ManagementScope msAlt = WmiHelper.GetManagementScope(hostCfg, "root\\default");
			ManagementPath path = new ManagementPath("StdRegProv");
			ManagementClass regMc = new ManagementClass(msAlt, path, null);
			const uint HKEY_LOCAL_MACHINE = 0x80000002;
			const uint HKEY_USERS = 0x80000003;

			// System entries are added first, so a path that a user entry shares keeps the SYSTEM
			// type.
			AddRegistryValueToList(regMc, HKEY_LOCAL_MACHINE, @"System\CurrentControlSet\Control\Session Manager\Environment", "TMP", TempDirectoryTypes.SYSTEM);
			AddRegistryValueToList(regMc, HKEY_LOCAL_MACHINE, @"System\CurrentControlSet\Control\Session Manager\Environment", "TEMP", TempDirectoryTypes.SYSTEM);
			
			ManagementBaseObject inParams = regMc.GetMethodParameters("EnumValues");
			inParams["hDefKey"] = HKEY_LOCAL_MACHINE;
			inParams["sSubKeyName"] = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList";
			ManagementBaseObject outParams = regMc.InvokeMethod("EnumKey", inParams, null);
			uint rc = Convert.ToUInt32(outParams["ReturnValue"]);
			if (rc == 0) {
				// For each profile subkey, the binary Sid and the expanded ProfileImagePath build
				// the SID-to-profile map. The cache folder lookup runs under HKEY_USERS for the
				// same subkey whether or not the Sid read succeeded.
				foreach (string subkey in (string[])outParams["sNames"]) {
					inParams = regMc.GetMethodParameters("GetBinaryValue");
					inParams["hDefKey"] = HKEY_LOCAL_MACHINE;
					inParams["sSubKeyName"] = string.Format(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList\{0}", subkey);
					inParams["sValueName"] = "Sid";
					outParams = regMc.InvokeMethod("GetBinaryValue", inParams, null);
					rc = Convert.ToUInt32(outParams["ReturnValue"]);
					if (rc == 0) {
						string sid = ByteHelper.ToHexString((byte[])outParams["uValue"]);
						// Local path
						string localPath = ExpandRegistryStringValue(regMc, HKEY_LOCAL_MACHINE, string.Format(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList\{0}", subkey), "ProfileImagePath");
						if (localPath != null) {
							if (!localPathBySid.ContainsKey(sid)) {
								localPathBySid.Add(sid, localPath);
							}
						}
					}

					string key = string.Format(@"{0}\Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders", subkey);
					AddRegistryValueToList(regMc, HKEY_USERS, key, "Cache", TempDirectoryTypes.INTERNET_EXPLORER);
				}
			}

			// Users with a TMP variable but no known profile path are dropped. Example:
			// %USERPROFILE%\AppData\Local\Temp with profile C:\Users\a on remote host1 becomes
			// \\host1\C$\Users\a\AppData\Local\Temp.
			foreach (KeyValuePair<string, string> pair in tmpVariablesBySid) {
				if (localPathBySid.ContainsKey(pair.Key)) {
					string localPath = localPathBySid[pair.Key];

					string accessPath = ConvertLocalPathToAccessPath(localPath);
					string value = pair.Value.Replace("%USERPROFILE%", accessPath);
					string key = value.ToLower();
					if (!accessTempPaths.ContainsKey(key)) {
						accessTempPaths.Add(key, new TempDirectory(TempDirectoryTypes.USERPROFILE, value));
					}
				}
			}
			// Sorted by access path so the directories are scanned in a stable order.
			return accessTempPaths.Values.OrderBy(i => i.AccessPath).ToList();
		}
		private void AddRegistryValueToList(ManagementClass mc, uint hkey, string key, string value, TempDirectoryTypes tempDirectoryType) {
			string localPath = ExpandRegistryStringValue(mc, hkey, key, value);
			if (localPath == null) {
				return;
			}
			string accessPath = ConvertLocalPathToAccessPath(localPath);
			string s = accessPath.ToLower();
			if (!accessTempPaths.ContainsKey(s)) {
				accessTempPaths.Add(s, new TempDirectory(tempDirectoryType, accessPath));
			}
		}
		private string ConvertLocalPathToAccessPath(string localPath) {
			// This comparison is case-sensitive. Any host name not matching exactly is treated as
			// remote. Off Windows (Mono) a rooted path of this machine has no drive or share to go through.
			if (string.Compare(Environment.MachineName, hostCfg.Host) == 0 || (System.IO.Path.DirectorySeparatorChar == '/' && localPath.StartsWith("/"))) {
				return localPath;
			}
			// Assumes a drive-rooted path: the first character is the drive letter, and the first
			// three characters, such as C:\, are dropped. Example: C:\Windows\Temp on host1
			// becomes \\host1\C$\Windows\Temp, the administrative share.
			string driveLetter = localPath.Substring(0, 1);
			string pathMinusDriveLetter = localPath.Substring(3);
			return string.Format(@"\\{0}\{1}$\{2}", hostCfg.Host, driveLetter, pathMinusDriveLetter);
		}
		/// <summary>
		/// Returns null when the value is missing or the call fails. Environment variable
		/// references are expanded on the target host.
		/// </summary>
		private string ExpandRegistryStringValue(ManagementClass mc, uint hkey, string key, string value) {
			// A value that is not REG_EXPAND_SZ is read again as a plain string.
			foreach (string method in new[] { "GetExpandedStringValue", "GetStringValue" }) {
				ManagementBaseObject inParams = mc.GetMethodParameters(method);
				inParams["hDefKey"] = hkey;
				inParams["sSubKeyName"] = key;
				inParams["sValueName"] = value;

				ManagementBaseObject outParams = mc.InvokeMethod(method, inParams, null);
				if (Convert.ToUInt32(outParams["ReturnValue"]) == 0) {
					return outParams["sValue"].ToString();
				}
			}
			return null;
		}
	}
}
