/*
 * Runs a security group management report through the IPC client on the worker's background step,
 * then exposes the entries carried by the command that call returns.
 */
using System.Windows.Forms;
using System.Net.NetworkInformation;

using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logs.EventLogs.Entries.Security;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement.SecurityGroupManagement;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Reports.LogMonitors.AccountManagement
{
	public class BackgroundWorker : BaseBackgroundWorker
	{
        public SecurityGroupManagementEntry[] Entries
        {
            // Reads from the command that DoWork stored in base.cmd, so it is only meaningful
            // after DoWork has run.
            get { return ((GetSecurityGroupManagementReportCommand)base.cmd).Entries; }
        }

        public BackgroundWorker(ReportCfg reportCfg)
            :
            base(reportCfg)
        {

        }

		protected override void DoWork()
		{
            base.cmd = dats.IpcClient.GetSecurityGroupManagementReport(base.reportCfg, this);
		}
	}
}
