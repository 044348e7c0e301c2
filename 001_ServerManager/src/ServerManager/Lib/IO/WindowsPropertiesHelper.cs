/*
 * Opens the Windows Properties sheet for a file by calling ShellExecuteEx with the properties verb
 * inside an Impersonation scope built from the host configuration.
 */
using System;
using System.Runtime.InteropServices;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Security;

namespace ServerManager.Lib.IO
{
	public static class WindowsPropertiesHelper
	{
		const int SW_SHOW = 5;
		/// <summary>
		/// The properties verb only works when SEE_MASK_INVOKEIDLIST is set in fMask.
		/// </summary>
		const uint SEE_MASK_INVOKEIDLIST = 12;

		/// <summary>
		/// Field order and types must mirror the native SHELLEXECUTEINFO layout, and cbSize must
		/// hold the marshalled size, or the shell rejects the call.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct SHELLEXECUTEINFO
		{
			public int cbSize;
			public uint fMask;
			public IntPtr hwnd;
			[MarshalAs(UnmanagedType.LPTStr)]
			public string lpVerb;
			[MarshalAs(UnmanagedType.LPTStr)]
			public string lpFile;
			[MarshalAs(UnmanagedType.LPTStr)]
			public string lpParameters;
			[MarshalAs(UnmanagedType.LPTStr)]
			public string lpDirectory;
			public int nShow;
			public IntPtr hInstApp;
			public IntPtr lpIDList;
			[MarshalAs(UnmanagedType.LPTStr)]
			public string lpClass;
			public IntPtr hkeyClass;
			public uint dwHotKey;
			public IntPtr hIcon;
			public IntPtr hProcess;
		}

		[DllImport("shell32.dll", CharSet = CharSet.Auto)]
		static extern bool ShellExecuteEx(ref SHELLEXECUTEINFO lpExecInfo);

		public static void ViewFileProperties(HostCfg hostCfg, string fullName)
		{
			SHELLEXECUTEINFO sei = new SHELLEXECUTEINFO();
			sei.cbSize = Marshal.SizeOf(sei);
			sei.lpVerb = "properties";
			sei.nShow = SW_SHOW;
			sei.fMask = SEE_MASK_INVOKEIDLIST;
			sei.lpFile = fullName;

			using (new Impersonation(hostCfg))
				ShellExecuteEx(ref sei);
		}
	}
}
