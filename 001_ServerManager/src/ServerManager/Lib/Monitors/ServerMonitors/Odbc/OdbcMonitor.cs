/*
 * Checks an ODBC data source by opening a connection from the configured connection string and, if
 * a SQL command is set, running it and rendering the rows into the message. Open applies the
 * configured connection timeout before opening. StripPassword removes the PWD and Password keys so
 * that the rest of the connection string can appear in the info-level status and the returned
 * result. Failures leave Execute as exceptions, and the using block disposes the connection either
 * way.
 */
using System;
using System.Data;
using System.Data.Odbc;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.Odbc;
using ServerManager.Lib.Data;

namespace ServerManager.Lib.Monitors.ServerMonitors.Odbc
{
    public class OdbcMonitor : BaseServerMonitor
    {
        public OdbcMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer)
            : base(hostCfg, templateCfg, startDateTime, observer)
        {

        }

        protected override MonitorResult Execute()
        {
            MonitorResult result = new MonitorResult();

            OdbcTemplateCfg cfg = (OdbcTemplateCfg)templateCfg.BaseCfg;

            using (OdbcConnection conn = Open(cfg))
            {
                if (!String.IsNullOrEmpty(cfg.SqlCommand))
                {
                    OdbcCommand command = new OdbcCommand(cfg.SqlCommand, conn);
                    // The ADO.NET command timeout is in seconds; it bounds only the query, while
                    // opening is bounded by the connection timeout set in Open.
                    command.CommandTimeout = cfg.CommandTimeout;

                    OdbcDataAdapter da = new OdbcDataAdapter(command);
                    DataTable dt = new DataTable("tmp");
                    // Fill runs the query and loads every returned row into the table, which
                    // DataTableToString then renders as text.
                    da.Fill(dt);

                    // cfg.ConnectionString is copied into the status message without any
                    // password it holds.
                    result.Message = String.Format("Successfully executed SQL command on {0}/{1}\r\nResults:\r\n\r\n{2}", hostCfg.Host, StripPassword(cfg.ConnectionString), DBBase.DataTableToString(dt));
                }
                else
                {
                    result.Message = String.Format("Successfully connected to {0}/{1}", hostCfg.Host, StripPassword(cfg.ConnectionString));
                }

                Status(Logging.Priority.Info, result.Message);
            }

            return result;
        }

        private OdbcConnection Open(OdbcTemplateCfg cfg)
        {
            OdbcConnection conn = new OdbcConnection(cfg.ConnectionString);
            // ConnectionTimeout must be set before Open for it to affect the connection attempt.
            conn.ConnectionTimeout = cfg.ConnectionTimeout;
            conn.Open();

            return conn;
        }

        private static string StripPassword(string connectionString)
        {
            // The builder parses the string into key/value pairs, so keys can be removed by name.
            // Remove returns false and changes nothing when a key is absent, so a string without a
            // password passes through otherwise unchanged.
            OdbcConnectionStringBuilder builder = new OdbcConnectionStringBuilder(connectionString);
            builder.Remove("PWD");
            builder.Remove("Password");
            return builder.ConnectionString;
        }
    }
}
