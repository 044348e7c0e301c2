/*
 * Checks that a MySQL server on the configured host accepts a connection and, when a SQL command
 * is configured, runs it and puts the result table into the status message. Execute reads the
 * MySqlTemplateCfg from the template, connects through MySQLBase, builds the message, logs it at
 * debug level and returns it. Exceptions from opening or querying leave Execute after the finally
 * block has closed the connection.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.MySql;
using ServerManager.Lib.Data.MySQL;
using ServerManager.Lib.Data;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Monitors.ServerMonitors.MySql
{
    public class MySqlMonitor : BaseServerMonitor
    {
        public MySqlMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer)
            : base(hostCfg, templateCfg, startDateTime, observer)
        {

        }

        protected override MonitorResult Execute()
        {
            MonitorResult result = new MonitorResult();

            MySqlTemplateCfg cfg = (MySqlTemplateCfg)templateCfg.BaseCfg;

            // Both timeouts from the template are handed to MySQLBase, which uses them for the
            // connection and for the query.
            MySQLBase dbCommand = new MySQLBase(hostCfg.Host, cfg.Database, cfg.UserName, cfg.Password, cfg.ConnectionTimeout, cfg.CommandTimeout);
            try
            {
                // A null or empty database name selects OpenRoot; any other value opens the named
                // database.
                if (String.IsNullOrEmpty(cfg.Database))
                    dbCommand.OpenRoot();
                else
                    dbCommand.Open();

                if (!String.IsNullOrEmpty(cfg.SqlCommand))
                {
                    DataTable results = dbCommand.ExecuteQuery(cfg.SqlCommand);

                    result.Message = String.Format("Successfully executed SQL command on {0}/{1}\r\nResults:\r\n\r\n{2}", hostCfg.Host, cfg.Database, DBBase.DataTableToString(results));
                }
                else
                {
                    result.Message = String.Format("Successfully connected to {0}/{1}", hostCfg.Host, cfg.Database);
                }

                dbCommand.Close();
                // Nulling the reference after the normal Close tells the finally block the
                // connection is already closed. The connection is closed once on success and is
                // still closed when an exception skips this point.
                dbCommand = null;
                Status(Priority.Debug, result.Message);
            }
            finally
            {
                // Reached with a live object only when opening or the query threw.
                if (dbCommand != null)
                    dbCommand.Close();
            }

            return result;
        }

        private MySqlConnection Open(MySqlTemplateCfg cfg)
        {
            MySqlConnection conn = new MySqlConnection(String.Format("Server={0};Database={1};User Id={2};Password={3};Connect Timeout={4}", hostCfg.Host, cfg.Database, cfg.UserName, cfg.Password, cfg.ConnectionTimeout));
            conn.Open();

            return conn;
        }
    }
}
