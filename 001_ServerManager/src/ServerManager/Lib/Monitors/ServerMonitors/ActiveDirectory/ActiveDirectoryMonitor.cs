/*
 * Checks that an Active Directory directory can be opened and bound, as one server monitor run.
 * Execute reads the template's Active Directory settings and builds a DirectoryEntry, optionally
 * with a user name, domain and password. The entry comes either from a full LDAP path or from a
 * connection string built from the monitored host and the configured path. It then forces a bind,
 * so that any connection or credential failure leaves Execute as an exception. Otherwise it
 * returns a result whose message names the bound path.
 */
#region Using Directives

using System;
using System.DirectoryServices;

using ServerManager.Lib.Hosts;
using ServerManager.Lib.DirectoryServices;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.ActiveDirectory;

#endregion

namespace ServerManager.Lib.Monitors.ServerMonitors.ActiveDirectory
{
	public class ActiveDirectoryMonitor : BaseServerMonitor
	{
		public ActiveDirectoryMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer) : base(hostCfg, templateCfg, startDateTime, observer)
		{
		}

		protected override MonitorResult Execute()
		{
			MonitorResult result = new MonitorResult();

			// The cast throws if the template's BaseCfg is not an Active Directory configuration.
			ActiveDirectoryTemplateCfg cfg = ( ActiveDirectoryTemplateCfg )templateCfg.BaseCfg;

			DirectoryEntry entry = null;

			if( cfg.Path.StartsWith( "LDAP://" ) )
			{
				Status( Priority.Info, string.Format( "Opening Active Directory: {0}...", cfg.Path ) );

				if( cfg.Authenticate )
				{
					// The user name and domain are merged into one account string before binding.
					entry = new DirectoryEntry( cfg.Path, DirectoryServiceCfg.FormatUserName( cfg.UserName, cfg.Domain ), cfg.Password );
				}
				else
				{
					entry = new DirectoryEntry( cfg.Path );
				}
			}
			else
			{
				string connectionString = DirectoryServiceCfg.GetConnectionString( hostCfg.Host, cfg.Path );

				Status( Priority.Info, string.Format( "Opening Active Directory: {0}...", connectionString ) );

				if( cfg.Authenticate )
				{
					entry = new DirectoryEntry( connectionString, DirectoryServiceCfg.FormatUserName( cfg.UserName, cfg.Domain ), cfg.Password );
				}
				else
				{
					entry = new DirectoryEntry( connectionString );
				}
			}

			// Binding here surfaces an unreachable server or rejected credentials as an exception.
			entry.RefreshCache();

			result.Message = string.Format( "Successfully connected to {0}", entry.Path );

			Status( Priority.Info, result.Message );

			return result;
		}
	}
}
