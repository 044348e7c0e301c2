using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.TextLog;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Views.TextLogs
{
    /// <summary>
    /// A view of consolidated text logs that can download (consolidate) its logs now. Derived
    /// views override ViewFirstPage to refresh themselves after a successful download.
    /// </summary>
    public class BaseTextLogConsolidationCtrl : BaseTextLogViewCtrl
    {
        protected virtual void ViewFirstPage()
        {
        }

        protected void DownloadNow(RepositoryTextLogId repLogId)
        {
            List<RepositoryTextLogId> repLogIds = new List<RepositoryTextLogId>();
            repLogIds.Add(repLogId);
            DownloadNow(repLogIds);
        }

        /// <summary>
        /// Runs, for each log, the first text log consolidation template of its host whose masks
        /// take the log's file.
        /// </summary>
        protected void DownloadNow(List<RepositoryTextLogId> repLogIds)
        {
            List<HostTemplateContainer> monitoredResources = new List<HostTemplateContainer>();
            foreach (RepositoryTextLogId repLogId in repLogIds)
            {
                HostCfg hostCfg = dats.HostsDat.GetItem(repLogId.Host);
                if (hostCfg == null)
                {
                    continue;
                }

                foreach (TemplateCfg tpl in hostCfg.GetAssignedTemplateCfgs(TemplateTypes.TextLogConsolidation))
                {
                    IEntryPatternsCfg epc = tpl.BaseCfg as IEntryPatternsCfg;
                    if (epc != null && epc.GetIEntryPatternCfg(hostCfg, repLogId.Log) != null)
                    {
                        monitoredResources.Add(new HostTemplateContainer(hostCfg, tpl));
                        break;
                    }
                }
            }

            if (monitoredResources.Count == 0)
            {
                throw new Exception(Resources.STR_NO_LOGS_TO_DOWNLOAD);
            }

            MonitorBackgroundWorker observer = new MonitorBackgroundWorker(dats, monitoredResources);

            FunctionObserverForm frm = new FunctionObserverForm(observer);

            if (DialogResult.OK == frm.ShowDialog(MainFormHelper.IMainForm.ApplicationMainForm))
            {
                this.ViewFirstPage();
            }
        }
    }
}
