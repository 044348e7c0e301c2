/*
 * Checks a SQL Server host by opening a connection, to the server root when no database is
 * configured or to the named database otherwise. It then either just tests the connection or runs
 * the configured SQL command and puts the result table into the message. Failures are not caught
 * here, so any exception reaches the caller after the finally block has closed the connection.
 */
using System;
using System.Data;
using ServerManager.Lib.Data;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.SqlServer;

namespace ServerManager.Lib.Monitors.ServerMonitors.SqlServer {
	public class SqlServerMonitor : BaseServerMonitor {
		public SqlServerMonitor(HostCfg hostCfg,
								TemplateCfg templateCfg,
								DateTime startDateTime,
								IMonitorObserver observer)
					: base(		hostCfg,
								templateCfg,
								startDateTime,
								observer) {
		} // SqlServerMonitor

		protected override MonitorResult Execute() {
			MonitorResult result = new MonitorResult();
			SqlServerTemplateCfg cfg = (SqlServerTemplateCfg)this.templateCfg.BaseCfg;
			SqlServerBase sql = new SqlServerBase(hostCfg.Host, cfg.Instance, cfg.Database,
				cfg.IntegratedSecurity, cfg.UserName, cfg.Password, cfg.ConnectionTimeout, cfg.CommandTimeout, cfg.Encrypt);
			try {
				if(string.IsNullOrEmpty(cfg.Database)) {
					sql.OpenRoot();
				} else {
					sql.Open();
				}

				if(string.IsNullOrEmpty(cfg.SqlCommand)) {
					sql.CheckConnection();
					result.Message = string.Format("Successfully connected to {0}", sql.ConnectionDisplayString);
				} else {
					DataTable dt = sql.ExecuteQuery(cfg.SqlCommand);
					result.Message = string.Format("Successfully executed SQL command on {0}\r\nResults:\r\n\r\n{1}", sql.ConnectionDisplayString, DBBase.DataTableToString(dt));
				}
				sql.Close();
				// Nulling the reference after a successful close keeps the finally block from
				// closing it a second time; on an exception before this point, the finally block
				// does the close.
				sql = null;
				Status(Priority.Info, result.Message);
			} finally {
				if(sql != null)	{ sql.Close(); }
			}
			return result;
		} // Execute
	} // SqlServerMonitor
} // ServerManager.Lib.Monitors.ServerMonitors.SqlServer
