using System;
using System.IO;

namespace SM.ISM.Lib.Monitors9
{
	/// <summary>
	/// Builds the monitors of Internet Server Monitor from their stored type names.
	/// </summary>
	public static class MonitorFactory9
	{
		/// <summary>
		/// An unknown type name gives null, and nothing of the monitor's data is read.
		/// </summary>
		public static BaseMonitorCfg9 CreateCfgInstance(uint id, string type, byte version, BinaryReader br)
		{
			Type cfgType = GetCfgType(type);
			if (cfgType != null)
				return (BaseMonitorCfg9)Activator.CreateInstance(cfgType, new object[] { id, version, br });
			return null;
		}

		public static Type GetCfgType(string type)
		{
			switch (type)
			{
				case ActiveDirectory.ActiveDirectoryCfg.TYPE: return typeof(ActiveDirectory.ActiveDirectoryCfg);
				case Cpu.CpuCfg.TYPE: return typeof(Cpu.CpuCfg);
				case CBDns.DnsCfg.TYPE: return typeof(CBDns.DnsCfg);
				case DomainExpiration.DomainExpirationCfg.TYPE: return typeof(DomainExpiration.DomainExpirationCfg);
				case Ftp.FtpCfg.TYPE: return typeof(Ftp.FtpCfg);
				case Http.HttpCfg.TYPE: return typeof(Http.HttpCfg);
				case Imap.ImapCfg.TYPE: return typeof(Imap.ImapCfg);
				case Memory.MemoryCfg.TYPE: return typeof(Memory.MemoryCfg);
				case MySql.MySqlCfg.TYPE: return typeof(MySql.MySqlCfg);
				case Odbc.OdbcCfg.TYPE: return typeof(Odbc.OdbcCfg);
				case Oracle.OracleCfg.TYPE: return typeof(Oracle.OracleCfg);
				case Ping.PingCfg.TYPE: return typeof(Ping.PingCfg);
				case Pop3.Pop3Cfg.TYPE: return typeof(Pop3.Pop3Cfg);
				case Smtp.SmtpCfg.TYPE: return typeof(Smtp.SmtpCfg);
				case SqlServer.SqlServerCfg.TYPE: return typeof(SqlServer.SqlServerCfg);
				case SSLCert.SSLCertCfg.TYPE: return typeof(SSLCert.SSLCertCfg);
				case Tcp.TcpCfg.TYPE: return typeof(Tcp.TcpCfg);
				case WindowsService.WindowsServiceCfg.TYPE: return typeof(WindowsService.WindowsServiceCfg);
			}
			return null;
		}
	}
}
