using System;
using System.Runtime.InteropServices;

namespace ServerManager.Lib
{
	/// <summary>
	/// The roles a computer announces on the network (server, domain controller, SQL Server,
	/// workstation ...), read with NetServerGetInfo at level 101 of the Windows network API.
	/// Where that API is missing (not Windows) or the host does not answer, the type is
	/// SV_TYPE_NOT_RETRIEVED, which has no role bit set.
	/// </summary>
	public static class NetServerInfo
	{
		[Flags]
		public enum SV_101_TYPES : uint
		{
			SV_TYPE_NOT_RETRIEVED = 0x00000000,
			SV_TYPE_WORKSTATION = 0x00000001,
			SV_TYPE_SERVER = 0x00000002,
			SV_TYPE_SQLSERVER = 0x00000004,
			SV_TYPE_DOMAIN_CTRL = 0x00000008,
			SV_TYPE_DOMAIN_BAKCTRL = 0x00000010,
			SV_TYPE_TIME_SOURCE = 0x00000020,
			SV_TYPE_AFP = 0x00000040,
			SV_TYPE_NOVELL = 0x00000080,
			SV_TYPE_DOMAIN_MEMBER = 0x00000100,
			SV_TYPE_PRINTQ_SERVER = 0x00000200,
			SV_TYPE_DIALIN_SERVER = 0x00000400,
			SV_TYPE_XENIX_SERVER = 0x00000800,
			SV_TYPE_NT = 0x00001000,
			SV_TYPE_WFW = 0x00002000,
			SV_TYPE_SERVER_MFPN = 0x00004000,
			SV_TYPE_SERVER_NT = 0x00008000,
			SV_TYPE_POTENTIAL_BROWSER = 0x00010000,
			SV_TYPE_BACKUP_BROWSER = 0x00020000,
			SV_TYPE_MASTER_BROWSER = 0x00040000,
			SV_TYPE_DOMAIN_MASTER = 0x00080000,
			SV_TYPE_LOCAL_LIST_ONLY = 0x40000000,
			SV_TYPE_DOMAIN_ENUM = 0x80000000,
			SV_TYPE_ALL = 0xFFFFFFFF
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private struct SERVER_INFO_101
		{
			public int sv101_platform_id;
			public string sv101_name;
			public int sv101_version_major;
			public int sv101_version_minor;
			public uint sv101_type;
			public string sv101_comment;
		}

		private const int NERR_Success = 0;

		[DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
		private static extern int NetServerGetInfo(string serverName, int level, out IntPtr bufPtr);

		[DllImport("netapi32.dll")]
		private static extern int NetApiBufferFree(IntPtr buffer);

		/// <summary>
		/// The announced roles of host; SV_TYPE_NOT_RETRIEVED when they cannot be read.
		/// </summary>
		public static SV_101_TYPES GetType(string host)
		{
			IntPtr buffer = IntPtr.Zero;
			try
			{
				if (NetServerGetInfo(host, 101, out buffer) != NERR_Success || buffer == IntPtr.Zero)
				{
					return SV_101_TYPES.SV_TYPE_NOT_RETRIEVED;
				}

				SERVER_INFO_101 info = (SERVER_INFO_101)Marshal.PtrToStructure(buffer, typeof(SERVER_INFO_101));
				return (SV_101_TYPES)info.sv101_type;
			}
			catch (DllNotFoundException)
			{
				return SV_101_TYPES.SV_TYPE_NOT_RETRIEVED;
			}
			catch (EntryPointNotFoundException)
			{
				return SV_101_TYPES.SV_TYPE_NOT_RETRIEVED;
			}
			finally
			{
				if (buffer != IntPtr.Zero)
				{
					NetApiBufferFree(buffer);
				}
			}
		}
	}
}
