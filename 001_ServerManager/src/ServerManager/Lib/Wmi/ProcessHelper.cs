using System;
using System.IO;
using System.Management;
using System.Threading;

namespace ServerManager.Lib.Wmi
{
	public static class ProcessHelper
	{
		public static ServerManager.Lib.Wmi.Win32Process.Process GetProcess(ManagementScope ms, string fileName)
		{
			return ProcessHelper.GetProcess(ms, fileName, new string[]
			{
				"ProcessId",
				"HandleCount",
				"ThreadCount",
				"WorkingSetSize"
			});
		}

		public static ServerManager.Lib.Wmi.Win32Process.Process GetProcess(ManagementScope ms, string fileName, bool throwNotFoundException)
		{
			return ProcessHelper.GetProcess(ms, fileName, null, throwNotFoundException);
		}

		public static ServerManager.Lib.Wmi.Win32Process.Process GetProcess(ManagementScope ms, string fileName, string[] attributes)
		{
			return ProcessHelper.GetProcess(ms, fileName, attributes, false);
		}

		public static ServerManager.Lib.Wmi.Win32Process.Process GetProcess(ManagementScope ms, string fileName, string[] attributes, bool throwNotFoundException)
		{
			// An empty or null attribute list selects every property with "*".
			string properties = (attributes == null || attributes.Length == 0) ? "*" : string.Join(",", attributes);
			// The path is escaped because backslashes and single quotes would otherwise break the
			// quoted WQL string literal.
			SelectQuery query = new SelectQuery(string.Format("Select {0} from Win32_Process where ExecutablePath='{1}'", properties, WmiHelper.Escape(fileName)));
			// Only the first match is returned; if several running processes share the executable
			// path, the rest are ignored.
			using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(ms, query))
			using (ManagementObjectCollection collection = searcher.Get())
			using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = collection.GetEnumerator())
			while (enumerator.MoveNext())
			{
				return new ServerManager.Lib.Wmi.Win32Process.Process(enumerator.Current);
			}
			if (throwNotFoundException)
			{
				throw new Exception("Process not found.");
			}
			return null;
		}

		public static ProcessItem GetProcessItem(ManagementScope ms, ServerManager.Lib.Wmi.Win32Process.Process process)
		{
			return ProcessHelper.GetProcessItem(ms, process, false);
		}

		public static ProcessItem GetProcessItem(ManagementScope ms, ServerManager.Lib.Wmi.Win32Process.Process process, bool throwNotFoundException)
		{
			ProcessItem processItem = null;
			// The performance counters are raw cumulative values, so one sample alone cannot give
			// a usage percentage; a second sample is taken below.
			SelectQuery query = new SelectQuery(string.Format("Select * from Win32_PerfRawData_PerfProc_Process where IDProcess='{0}'", process.ProcessId));
			using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(ms, query))
			using (ManagementObjectCollection collection = searcher.Get())
			using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = collection.GetEnumerator())
			while (enumerator.MoveNext())
			{
				ManagementObject mo = (ManagementObject)enumerator.Current;
				string name = (string)mo.Properties["Name"].Value;
				processItem = new ProcessItem(process.ProcessId, name, mo);
				// The one second pause sets the sampling interval; the two samples are compared in
				// ProcessItem.AddData.
				Thread.Sleep(1000);
				// The query is rerun rather than reusing the first result, because a fetched
				// object holds the values from the moment it was read.
				using (ManagementObjectCollection collection2 = searcher.Get())
				using (ManagementObjectCollection.ManagementObjectEnumerator enumerator2 = collection2.GetEnumerator())
				while (enumerator2.MoveNext())
				{
					mo = (ManagementObject)enumerator2.Current;
					processItem.AddData(mo);
					return processItem;
				}
				// If the process exited between the two samples, the second query is empty and the
				// method falls through to the not-found handling.
				break;
			}
			if (throwNotFoundException)
			{
				throw new Exception("Process performance data not found.");
			}
			return null;
		}

		public static void Create(ManagementScope ms, string fileName, string args)
		{
			FileInfo fileInfo = new FileInfo(fileName);
			// Paths containing spaces are quoted so the remote command line treats the whole path
			// as one program name.
			if (fileName.Contains(" "))
			{
				fileName = "\"" + fileName + "\"";
			}
			// Script files cannot be started directly by Win32_Process.Create, so they are passed
			// to cscript.exe from the system folder.
			if (string.Compare(fileInfo.Extension, ".vbs", true) == 0 || string.Compare(fileInfo.Extension, ".vbe", true) == 0 || string.Compare(fileInfo.Extension, ".wsf", true) == 0)
			{
				// The system folder is read on this machine, so the remote machine is assumed to
				// use the same folder path.
				fileName = string.Format("\"{0}\\cscript.exe\" {1}", Environment.GetFolderPath(Environment.SpecialFolder.System), fileName);
			}
			string commandLine = (!string.IsNullOrEmpty(args)) ? string.Format("{0} {1}", fileName, args) : fileName;
			ObjectGetOptions options = new ObjectGetOptions();
			ManagementPath path = new ManagementPath("Win32_Process");
			ManagementClass managementClass = new ManagementClass(ms, path, options);
			ManagementBaseObject methodParameters = managementClass.GetMethodParameters("Create");
			methodParameters["CommandLine"] = commandLine;
			// Win32_Process.Create reports failure through ReturnValue instead of throwing, so a
			// nonzero code is turned into an exception here.
			uint returnValue = (uint)managementClass.InvokeMethod("Create", methodParameters, null).Properties["ReturnValue"].Value;
			if (returnValue != 0u)
			{
				throw new Exception(string.Format("Unable to execute '{0}' on {1}.  {2}", new object[]
				{
					commandLine,
					ms.Path.Server,
					ProcessHelper.GetErrorMessage(returnValue)
				}));
			}
		}

		private static string GetErrorMessage(uint code)
		{
			switch ((RemoteExecuteErrors)code)
			{
			case RemoteExecuteErrors.AccessDenied:
				return "Access Denied";
			case RemoteExecuteErrors.InsufficientPrivilege:
				return "Insufficient Privilege";
			case RemoteExecuteErrors.UnknownFailure:
				return "Unknown Failure";
			case RemoteExecuteErrors.PathNotFound:
				return "Path Not Found";
			case RemoteExecuteErrors.InvalidParameter:
				return "Invalid Parameter";
			default:
				return "Undefined error";
			}
		}

		/// <summary>
		/// Values match the Win32_Process.Create return codes; members without an explicit value
		/// take the previous one plus one, so InsufficientPrivilege is 3 and PathNotFound is 9.
		/// </summary>
		private enum RemoteExecuteErrors
		{
			Success,
			AccessDenied = 2,
			InsufficientPrivilege,
			UnknownFailure = 8,
			PathNotFound,
			InvalidParameter = 21
		}
	}
}
