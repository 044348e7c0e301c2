using System;
using System.Management;
using System.Net;
using System.Runtime.InteropServices;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Net;

namespace ServerManager.Lib.Wmi
{
	public static class WmiHelper
	{
		public static ManagementScope GetManagementScope(WmiDat wmiDat)
		{
			// With no host name given, the scope points at this machine by its own DNS name and
			// uses no credentials.
			string hostName = Dns.GetHostName();
			ConnectionOptions connectionOptions = WmiHelper.GetConnectionOptions(wmiDat, hostName, null, null, null);
			return WmiHelper.GetManagementScope(hostName, connectionOptions);
		}

		public static ManagementScope GetManagementScope(HostCfg hostCfg)
		{
			return WmiHelper.GetManagementScope(hostCfg.Dats.WmiDat, hostCfg.Host, hostCfg.User, hostCfg.Pswd, hostCfg.Domain);
		}

		public static ManagementScope GetManagementScope(ServerManager.Lib.Dat.Dats dats, IpcServerCfg ipcServerCfg)
		{
			return WmiHelper.GetManagementScope(dats.WmiDat, ipcServerCfg.Host, ipcServerCfg.User, ipcServerCfg.Pswd, ipcServerCfg.Domain);
		}

		public static ManagementScope GetManagementScope(HostCfg hostCfg, string nameSpacePath)
		{
			return WmiHelper.GetManagementScope(hostCfg.Dats.WmiDat, hostCfg.Host, hostCfg.User, hostCfg.Pswd, hostCfg.Domain, nameSpacePath);
		}

		public static ManagementScope GetManagementScope(WmiDat wmiDat, string host, string userName, string password, string domain)
		{
			ConnectionOptions connectionOptions = WmiHelper.GetConnectionOptions(wmiDat, host, userName, password, domain);
			return WmiHelper.GetManagementScope(host, connectionOptions);
		}

		public static ManagementScope GetManagementScope(WmiDat wmiDat, string host, string userName, string password, string domain, string nameSpacePath)
		{
			ConnectionOptions connectionOptions = WmiHelper.GetConnectionOptions(wmiDat, host, userName, password, domain);
			return WmiHelper.GetManagementScope(host, connectionOptions, nameSpacePath);
		}

		public static ManagementScope GetLocalManagementScope()
		{
			return new ManagementScope(new ManagementPath(), WmiHelper.GetLocalConnectionOptions());
		}

		private static ConnectionOptions GetConnectionOptions(WmiDat wmiDat, string host, string userName, string password, string domain)
		{
			ConnectionOptions result = new ConnectionOptions
			{
				Impersonation = ImpersonationLevel.Impersonate
			};
			AuthenticationLevel authenticationLevel = wmiDat.AuthenticationLevel;
			// A configured level of None is raised to Packet so the connection is always
			// authenticated.
			if (authenticationLevel == AuthenticationLevel.None)
			{
				authenticationLevel = AuthenticationLevel.Packet;
			}
			result.Authentication = authenticationLevel;
			result.EnablePrivileges = true;
			if (!string.IsNullOrEmpty(userName))
			{
				// Credentials are left out for the local machine, because WMI refuses a user name
				// and password on local connections.
				if (DnsHelper.IsHostNameOrIpLocal(host))
				{
					return result;
				}
				if (string.IsNullOrEmpty(domain))
				{
					result.Username = userName;
				}
				else
				{
					result.Username = domain + "\\" + userName;
				}
				result.Password = password;
			}
			return result;
		}

		private static ConnectionOptions GetLocalConnectionOptions()
		{
			return new ConnectionOptions
			{
				Impersonation = ImpersonationLevel.Impersonate,
				Authentication = AuthenticationLevel.Packet,
				EnablePrivileges = true
			};
		}

		private static ManagementScope GetManagementScope(string host, ConnectionOptions conn)
		{
			return new ManagementScope(new ManagementPath
			{
				Server = host,
				NamespacePath = "root\\cimv2"
			}, conn);
		}

		private static ManagementScope GetManagementScope(string host, ConnectionOptions conn, string nameSpacePath)
		{
			return new ManagementScope(new ManagementPath
			{
				Server = host,
				NamespacePath = nameSpacePath
			}, conn);
		}

		public static ManagementObjectCollection GetCollection(ManagementScope ms, string query)
		{
			if (Logger.LogDebug)
			{
				Logger.Log(Priority.Debug, string.Format("WMI Query:  Path={0}, Query={1}", ms.Path, query));
			}
			SelectQuery query2 = new SelectQuery(query);
			ManagementObjectCollection result;
			// Disposing the searcher does not dispose the returned collection; the caller owns it
			// and should dispose it.
			using (ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher(ms, query2))
			{
				ManagementObjectCollection managementObjectCollection = managementObjectSearcher.Get();
				if (managementObjectCollection == null)
				{
					throw new Exception("ManagementObjectCollection is null");
				}
				result = managementObjectCollection;
			}
			return result;
		}

		public static ManagementObjectCollection.ManagementObjectEnumerator GetEnumerator(ManagementScope ms, string query)
		{
			if (Logger.LogDebug)
			{
				Logger.Log(Priority.Debug, string.Format("WMI Query:  Path={0}, Query={1}", ms.Path, query));
			}
			SelectQuery query2 = new SelectQuery(query);
			ManagementObjectCollection.ManagementObjectEnumerator result;
			using (ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher(ms, query2))
			{
				ManagementObjectCollection managementObjectCollection = managementObjectSearcher.Get();
				if (managementObjectCollection == null)
				{
					throw new Exception("ManagementObjectCollection is null");
				}
				ManagementObjectCollection.ManagementObjectEnumerator managementObjectEnumerator = managementObjectCollection.GetEnumerator();
				if (managementObjectEnumerator == null)
				{
					throw new Exception("ManagementObjectCollection.ManagementObjectEnumerator is null");
				}
				result = managementObjectEnumerator;
			}
			return result;
		}

		public static string Escape(string val)
		{
			// Backslashes are doubled before quotes are escaped; the other order would double the
			// backslash added before each quote.
			if (val != null && val.Contains("\\"))
			{
				val = val.Replace("\\", "\\\\");
			}
			if (val != null && val.Contains("'"))
			{
				val = val.Replace("'", "\\'");
			}
			return val;
		}

		/// <summary>
		/// Only access-denied errors and the listed COM disconnect codes lead to a fresh, connected
		/// scope; any other exception is thrown again.
		/// </summary>
		public static ManagementScope Reconnect(HostCfg hostCfg, ManagementScope scope, Exception ex)
		{
			if (ex is UnauthorizedAccessException)
			{
				scope = WmiHelper.GetManagementScope(hostCfg);
				scope.Connect();
				return scope;
			}
			COMException ex2 = ex as COMException;
			if (ex2 != null)
			{
				int errorCode = ex2.ErrorCode;
				if (errorCode == -2147417848 || errorCode == -2147023174 || errorCode == -2147023170)
				{
					scope = WmiHelper.GetManagementScope(hostCfg);
					scope.Connect();
					return scope;
				}
			}
			// Rethrowing with "throw ex" resets the stack trace to this method.
			throw ex;
		}

		private const string RETURNVALUE = "ReturnValue";

		public static ManagementBaseObject InvokeMethod(ManagementScope scope, ManagementClass mo, string name, ManagementBaseObject inParams)
		{
			ManagementBaseObject managementBaseObject = mo.InvokeMethod(name, inParams, null);
			uint returnValue = (uint)managementBaseObject.Properties[RETURNVALUE].Value;
			if (returnValue != 0u)
			{
				// The nonzero return code is treated as a Win32 error number to get readable
				// message text.
				string messageWithException = PInvokeHelper.GetMessageWithException((int)returnValue);
				throw new Exception(string.Format("Error: {0}  Message: {1}", returnValue, messageWithException));
			}
			return managementBaseObject;
		}
	}
}
