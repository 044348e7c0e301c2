/*
 * Base control for consolidated event log views that can trigger an immediate download.
 * DownloadNow pairs each requested host and log with a consolidation template that is assigned to
 * that host's tree and contains the log. It runs those pairs in a MonitorBackgroundWorker under a
 * modal progress form. When that form returns OK, it calls ViewFirstPage, which subclasses
 * override to refresh the view.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.EventLog.Consolidation;
using ServerManager.Lib.Data;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;


namespace ServerManager.Lib.Views.EventLogs
{
    public class BaseEventLogConsolidationCtrl : BaseEventLogViewCtrl
    {

        /// <summary>
        /// Empty here; called after a successful download.
        /// </summary>
        protected virtual void ViewFirstPage()
        {
        }

        protected void DownloadNow(RepositoryEventLogId repLogId)
        {
            List<RepositoryEventLogId> repLogIds = new List<RepositoryEventLogId>();
            repLogIds.Add(repLogId);
            DownloadNow(repLogIds);
        }

        protected void DownloadNow(List<RepositoryEventLogId> repLogIds)
        {
            DataProviderCfg providerCfg = dats.DataProvidersDat.PrimaryDataProviderCfg;

            List<HostTemplateContainer> monitoredResources = new List<HostTemplateContainer>();
            foreach (RepositoryEventLogId repLogId in repLogIds)
            {
                // Ids whose host is not found are skipped without error.
                HostCfg hostCfg = dats.HostsDat.GetItem(repLogId.Host);
                if (hostCfg == null)
                {
                    continue;
                }

                // The break keeps only the first matching template, so each id adds at most one
                // container.
                foreach (TemplateCfg tpl in dats.TemplatesDat.GetItems(TemplateTypes.EventLogConsolidation))
                {
                    if (
                        tpl.IsHostAssignedToTree(hostCfg) &&
                        ((EventLogConsolidationTemplateCfg)tpl.BaseCfg).ContainsLog(repLogId.Log)
                    )
                    {
                        monitoredResources.Add(new HostTemplateContainer(hostCfg, tpl));
                        break;
                    }
                }
            }

            // Thrown when nothing matched, for example when every host is unknown or no template
            // includes the log; callers must catch it.
            if (monitoredResources.Count == 0)
            {
                throw new Exception(Resources.STR_NO_LOGS_TO_DOWNLOAD);
            }

            MonitorBackgroundWorker observer = new MonitorBackgroundWorker(
                dats,
                monitoredResources
            );

            FunctionObserverForm frm = new FunctionObserverForm(observer);

            // The view is refreshed only when the progress form returns OK.
            if (DialogResult.OK == frm.ShowDialog(MainFormHelper.IMainForm.ApplicationMainForm))
            {
                this.ViewFirstPage();
            }
        }

    }
}
