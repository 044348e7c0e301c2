/*
 * Maps a product to the template types it offers and decides whether a template subtype is
 * licensed for a product. GetTemplateTypes picks one of four fixed static arrays.
 * IsSubTypeLicensed checks a separate switch table of subtypes. The two tables are not derived
 * from each other, so a change to one does not carry over to the other. Both methods are static
 * and keep no state beyond the read-only arrays.
 */
using XPlatformShared;
using XPlatformShared.Data;
using XPlatformShared.Protocols;
using ZalroTro;
using ProductTypes = ZalroTro.Product;
namespace ServerManagerLibrary
{
	/// <summary>
	/// LicenseHelper - Utility license class 
	/// </summary>

	public class LicensingHelper
	{
		
		/// <summary>
		/// Six log-related template types, shared by the LM, VRM and SIM products in
		/// GetTemplateTypes. The readonly modifier only fixes the field: callers get this same
		/// array instance, so writing to its elements changes it for every later caller.
		/// </summary>
		private readonly static TemplateTypes[] lmTypes = new TemplateTypes[] {
			TemplateTypes.LogConsolidation,
			TemplateTypes.LogEntryRetention,
			TemplateTypes.LogMonitor,
			TemplateTypes.LogBackup,
			TemplateTypes.AccountLockoutMonitor,
			TemplateTypes.LogonMonitor,
		};

		/// <summary>
		/// Template types returned for ISM: Task plus the system, network, mail, directory and
		/// script monitors. It has no disk or file types and no log types.
		/// </summary>
		private readonly static TemplateTypes[] ismTypes = new TemplateTypes[] {
			TemplateTypes.Task,
			TemplateTypes.CpuMonitor,
			TemplateTypes.MemoryMonitor,
			TemplateTypes.ProcessMonitor,
			TemplateTypes.ServiceMonitor,
			TemplateTypes.PerformanceCounterMonitor,
			TemplateTypes.RegistryMonitor,
			TemplateTypes.PingMonitor,
			TemplateTypes.SSLCertificateMonitor,
			TemplateTypes.WindowsSSLCertificateMonitor,
			TemplateTypes.DigitalSignatureMonitor,
			TemplateTypes.DNSBLMonitor,
			TemplateTypes.SnmpGetMonitor,
			TemplateTypes.SnmpTrapMonitor,
			TemplateTypes.SnmpTrapConsolidation,
			TemplateTypes.ImapMonitor,
			TemplateTypes.Pop3Monitor,
			TemplateTypes.NtpFunction,
			TemplateTypes.TcpPortMonitor,
			TemplateTypes.DnsMonitor,
			TemplateTypes.LdapMonitor,
			TemplateTypes.DatabaseMonitor,
			TemplateTypes.DomainExpirationMonitor,
			TemplateTypes.SmtpMonitor,
			TemplateTypes.EmailMonitor,
			TemplateTypes.TRMonitor,
			TemplateTypes.HttpMonitor,
			TemplateTypes.ADUserValueMonitor,
			TemplateTypes.ADUserIntegrityMonitor,
			TemplateTypes.SshMonitor,
			TemplateTypes.PowerShell,
			TemplateTypes.SqlServerTask
		};
		
		/// <summary>
		/// Disk and file template types returned for DM.
		/// </summary>
		private readonly static TemplateTypes[] dmTypes = new TemplateTypes[] {
			TemplateTypes.DiskSpaceMonitor,
			TemplateTypes.DiskSpaceSharesMonitor,
			TemplateTypes.SmartMonitor,
			TemplateTypes.DefragFunction,
			TemplateTypes.DirectorySizeMonitor,
			TemplateTypes.DirectoryWatcherMonitor,
			TemplateTypes.DirectoryCleaner,
			TemplateTypes.FileConsolidation,
			TemplateTypes.FileIntegrityMonitor,
			TemplateTypes.FileMonitor,
			TemplateTypes.DeleteTempFiles,
		};
		
		/// <summary>
		/// Full list returned for SM and for any unlisted product. It holds every entry of the LM,
		/// ISM and DM lists but is kept as its own copy, so a type added to one of those lists
		/// appears here only if it is added here too.
		/// </summary>
		private readonly static TemplateTypes[] smTypes = new TemplateTypes[] {
			TemplateTypes.Task,
			TemplateTypes.LogConsolidation,
			TemplateTypes.LogEntryRetention,
			TemplateTypes.LogMonitor,
			TemplateTypes.LogBackup,
			TemplateTypes.AccountLockoutMonitor,
			TemplateTypes.LogonMonitor,
			TemplateTypes.CpuMonitor,
			TemplateTypes.MemoryMonitor,
			TemplateTypes.ProcessMonitor,
			TemplateTypes.ServiceMonitor,
			TemplateTypes.PerformanceCounterMonitor,
			TemplateTypes.RegistryMonitor,
			TemplateTypes.DiskSpaceMonitor,
			TemplateTypes.DiskSpaceSharesMonitor,
			TemplateTypes.SmartMonitor,
			TemplateTypes.DefragFunction,
			TemplateTypes.DirectorySizeMonitor,
			TemplateTypes.DirectoryWatcherMonitor,
			TemplateTypes.DirectoryCleaner,
			TemplateTypes.FileConsolidation,
			TemplateTypes.FileIntegrityMonitor,
			TemplateTypes.FileMonitor,
			TemplateTypes.DeleteTempFiles,
			TemplateTypes.PingMonitor,
			TemplateTypes.SSLCertificateMonitor,
			TemplateTypes.WindowsSSLCertificateMonitor,
			TemplateTypes.DigitalSignatureMonitor,
			TemplateTypes.DNSBLMonitor,
			TemplateTypes.SnmpGetMonitor,
			TemplateTypes.SnmpTrapMonitor,
			TemplateTypes.SnmpTrapConsolidation,
			TemplateTypes.ImapMonitor,
			TemplateTypes.Pop3Monitor,
			TemplateTypes.NtpFunction,
			TemplateTypes.TcpPortMonitor,
			TemplateTypes.DnsMonitor,
			TemplateTypes.LdapMonitor,
			TemplateTypes.DatabaseMonitor,
			TemplateTypes.DomainExpirationMonitor,
			TemplateTypes.SmtpMonitor,
			TemplateTypes.EmailMonitor,
			TemplateTypes.TRMonitor,
			TemplateTypes.HttpMonitor,
			TemplateTypes.ADUserValueMonitor,
			TemplateTypes.ADUserIntegrityMonitor,
			TemplateTypes.SshMonitor,
			TemplateTypes.PowerShell,
			TemplateTypes.SqlServerTask
		};

		/// <summary>
		/// Returns the shared array for the product with no copy. For example, Product.VRM falls
		/// through to the LM case and yields the six log types.
		/// </summary>
		public static TemplateTypes[] GetTemplateTypes(Product product)
		{
			switch (product)
			{
				// LM, VRM and SIM share one list here, although IsSubTypeLicensed gives each of
				// them a different set of subtypes.
				case Product.LM:
				case Product.VRM:
				case Product.SIM:
					return lmTypes;

				case Product.ISM:
					return ismTypes;

				case Product.DM:
					return dmTypes;
					
				case Product.SM:
					return smTypes;
					
                // An unknown product value gets the widest list (smTypes), not an empty one.
                default:
                    return smTypes;
			}
		}

		/// <summary>
		/// Each product case ends in its own return false, so a subtype the product does not list
		/// is refused and never falls into another product's list. For example, SIM with
		/// SyslogMonitor returns true, but SIM with TextLogMonitor returns false.
		/// </summary>
		public static bool IsSubTypeLicensed(Product product, TemplateSubTypes type)
		{
			switch (product)
			{
				// DM allows exactly the eleven disk and file subtypes.
				case Product.DM:
					switch (type)
					{
						case TemplateSubTypes.DiskSpaceMonitor:
						case TemplateSubTypes.DiskSpaceSharesMonitor:
						case TemplateSubTypes.DirectorySizeMonitor:
						case TemplateSubTypes.SmartMonitor:
						case TemplateSubTypes.DefragFunction:
						case TemplateSubTypes.DirectoryWatcherMonitor:
						case TemplateSubTypes.DirectoryCleaner:
						case TemplateSubTypes.FileMonitor:
						case TemplateSubTypes.DeleteTempFiles:
						case TemplateSubTypes.FileConsolidation:
						case TemplateSubTypes.FileIntegrityMonitor:
							return true;
					}
					return false;
				// ISM accepts DiskSpaceMonitor and DiskSpaceSharesMonitor as subtypes, even though
				// ismTypes has no disk template types.
				case Product.ISM:
					switch (type)
					{
						case TemplateSubTypes.Task:
						case TemplateSubTypes.NtpFunction:
						case TemplateSubTypes.SqlServerTask:
						case TemplateSubTypes.SnmpTrapConsolidation:
						case TemplateSubTypes.SnmpTrapMonitor:
						case TemplateSubTypes.CpuMonitor:
						case TemplateSubTypes.MemoryMonitor:
						case TemplateSubTypes.ProcessMonitor:
						case TemplateSubTypes.ServiceMonitor:
						case TemplateSubTypes.RegistryMonitor:
						case TemplateSubTypes.DiskSpaceMonitor:
						case TemplateSubTypes.DiskSpaceSharesMonitor:
						case TemplateSubTypes.PingMonitor:
						case TemplateSubTypes.SSLCertificateMonitor:
						case TemplateSubTypes.WindowsSSLCertificateMonitor:
						case TemplateSubTypes.DigitalSignatureMonitor:
						case TemplateSubTypes.DNSBLMonitor:
						case TemplateSubTypes.SnmpGetMonitor:
						case TemplateSubTypes.ImapMonitor:
						case TemplateSubTypes.Pop3Monitor:
						case TemplateSubTypes.SmtpMonitor:
						case TemplateSubTypes.EmailMonitor:
						case TemplateSubTypes.TcpPortMonitor:
						case TemplateSubTypes.DnsMonitor:
						case TemplateSubTypes.LdapMonitor:
						case TemplateSubTypes.DatabaseMonitor:
						case TemplateSubTypes.DomainExpirationMonitor:
						case TemplateSubTypes.TRMonitor:
						case TemplateSubTypes.PerformanceCounterMonitor:
						case TemplateSubTypes.ADUserValueMonitor:
						case TemplateSubTypes.ADUserIntegrityMonitor:
							return true;
					}
					return false;
				// LM covers the event log, syslog, text log and Graph audit log subtypes for
				// consolidation and monitoring, plus retention, backup, lockout and logon.
				case Product.LM:
					switch (type)
					{
						case TemplateSubTypes.EventLogConsolidation:
						case TemplateSubTypes.SyslogConsolidation:
						case TemplateSubTypes.TextLogConsolidation:
						case TemplateSubTypes.GraphAuditLogConsolidation:
						case TemplateSubTypes.EventLogMonitor:
						case TemplateSubTypes.SyslogMonitor:
						case TemplateSubTypes.TextLogMonitor:
						case TemplateSubTypes.GraphAuditLogMonitor:
						case TemplateSubTypes.LogEntryRetention:
						case TemplateSubTypes.EventLogBackup:
						case TemplateSubTypes.TextLogBackup:
						case TemplateSubTypes.AccountLockoutMonitor:
						case TemplateSubTypes.LogonMonitor:
							return true;
					}
					return false;
				// VRM is limited to text, CSV and W3C log handling, plus retention, text log
				// backup and file consolidation.
				case Product.VRM:
					switch (type)
					{
						case TemplateSubTypes.TextLogConsolidation:
						case TemplateSubTypes.CsvConsolidation:
						case TemplateSubTypes.W3CConsolidation:
						case TemplateSubTypes.TextLogMonitor:
						case TemplateSubTypes.CsvMonitor:
						case TemplateSubTypes.WC3Monitor:
						case TemplateSubTypes.LogEntryRetention:
						case TemplateSubTypes.TextLogBackup:
						case TemplateSubTypes.FileConsolidation:
							return true;
					}
					return false;
				// SIM allows only syslog consolidation, syslog monitoring and entry retention.
				case Product.SIM:
					switch (type)
					{
						case TemplateSubTypes.SyslogConsolidation:							
						case TemplateSubTypes.SyslogMonitor:
						case TemplateSubTypes.LogEntryRetention:
							return true;
					}
					return false;
				// SM is licensed for every subtype, with no check of the value.
				case Product.SM:
					return true;
				// Any other product, including values outside the enum, is licensed for nothing.
				// This differs from GetTemplateTypes, which falls back to the full list.
				default:
					return false;
			}
		}
	}
}
