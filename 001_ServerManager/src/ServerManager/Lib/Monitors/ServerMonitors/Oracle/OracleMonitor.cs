/*
 * Checks an Oracle database by opening a connection and, if a SQL command is configured, running
 * it and rendering the result rows into the message, which is logged at info level and returned.
 * GetConnectionString builds the same connection string twice. Once it holds the real password and
 * is used to connect. Once it has the password passed through StringHelper.MaskString, and that
 * version is the only one shown in messages. Exceptions from opening or querying leave Execute,
 * and the using block disposes the connection.
 */
using System;
using System.Text;
using System.Data;
using Oracle.DataAccess.Client;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.Oracle;
using ServerManager.Lib.Data.Oracle;
using ServerManager.Lib.Data;
using ServerManager.Lib.Formatting;

namespace ServerManager.Lib.Monitors.ServerMonitors.Oracle
{
    public class OracleMonitor : BaseServerMonitor
    {
        public OracleMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer)
            : base(hostCfg, templateCfg, startDateTime, observer)
        {

        }

        protected override MonitorResult Execute()
        {
            MonitorResult result = new MonitorResult();
            
            OracleTemplateCfg cfg = (OracleTemplateCfg)templateCfg.BaseCfg;
            // The display form is built before connecting so that both result messages can name
            // the target without the real password.
            string connStrDisplay = GetConnectionString(true, cfg);

            using (OracleConnection conn = new OracleConnection(GetConnectionString(false, cfg)))
            {
                conn.Open();

                if (!String.IsNullOrEmpty(cfg.SqlCommand))
                {
                    OracleCommand command = new OracleCommand(cfg.SqlCommand, conn);
                    command.CommandTimeout = cfg.CommandTimeout;

                    OracleDataAdapter da = new OracleDataAdapter(command);
                    DataTable dt = new DataTable("tmp");
                    da.Fill(dt);

                    result.Message = String.Format("Successfully executed SQL command on {0}\r\nResults:\r\n\r\n{1}", connStrDisplay, DBBase.DataTableToString(dt));
                }
                else
                {
                    result.Message = String.Format("Successfully connected to {0}", connStrDisplay);
                }

                Status(Logging.Priority.Info, result.Message);
            }

            return result;
        }

        /// <summary>
        /// When showUser is true the password is masked; when false it is kept, giving the form
        /// used to open the connection.
        /// </summary>
        private string GetConnectionString(bool showUser, OracleTemplateCfg cfg)
        {
            StringBuilder sb = new StringBuilder();

            // A ConnectionType other than the two cases appends nothing, so the method returns an
            // empty string.
            switch (cfg.ConnectionType)
            {
                case ConnectionTypes.EZCONNECT:
                    // EZCONNECT builds the target from the host and an optional database part. For
                    // example, host "db1" with database "orcl" and a user gives "Data
                    // Source=//db1/orcl;User Id=u;Password=p;". An empty database leaves just
                    // "//db1".
                    sb.AppendFormat("Data Source=//{0}", hostCfg.Host);
                    if (!String.IsNullOrEmpty(cfg.Database)) sb.AppendFormat("/{0}", cfg.Database);
                    sb.Append(";");
                    // With integrated security no user name or password is written at all.
                    if (cfg.IntegratedSecurity)
                    {
                        sb.Append("Integrated Security=SSPI;");
                    }
                    else
                    {
                        sb.AppendFormat("User Id={0};Password={1};", cfg.UserName, showUser ? StringHelper.MaskString(cfg.Password) : cfg.Password);
                    }
                    break;

                case ConnectionTypes.TNS:
                    // In TNS mode the host is not used: cfg.Database is taken as the TNS alias in
                    // Data Source.
                    if (cfg.IntegratedSecurity)
                    {
                        sb.AppendFormat("Data Source={0};Integrated Security=SSPI;", cfg.Database);
                    }
                    else
                    {
                        sb.AppendFormat("Data Source={0};User Id={1};Password={2};", cfg.Database, cfg.UserName, showUser ? StringHelper.MaskString(cfg.Password) : cfg.Password);
                    }
                    break;

            }

            return sb.ToString();
        }
    }
}
