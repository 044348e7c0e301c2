/*
 * Represents one consolidated text log of one host in a log repository, identified by a
 * RepositoryTextLogId built from the data provider, host name and log name. Its popup commands
 * open the log in consolidation views, watch it live, show template or monitor details, save or
 * e-mail it, and delete it. The node matches log names without regard to case, which lets the
 * parent TextLogsTreeNode reconcile its children against a list of names. When the parent's data
 * provider changes, SynchronizePointerObject swaps the provider inside the log id so later
 * commands use the new one.
 */
using System;
using System.Collections.Generic;
using ActiproSoftware.UIStudio.Bar;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Views.TextLogs;

namespace ServerManager.Lib.TreeNodes
{
    public class TextLogTreeNode : BaseTreeNode
    {
        // MEMBERS
        RepositoryTextLogId repLog;
        HostCfg hostCfg;

        // CONSTRUCTORS
        public TextLogTreeNode(Dats dats, IMainForm mainForm,
                               DataProviderCfg dataProviderCfg, string host, string log)
            : base(dats, mainForm)
        {
            hostCfg = dats.HostsDat.GetItem(host);
            // When HostsDat has no entry for the host name, a new HostCfg is made here; unlike
            // WatchLog, the constructor does not send it to the IPC client.
            if (hostCfg == null)
                hostCfg = new HostCfg(dats, host);
            repLog = new RepositoryTextLogId(dataProviderCfg, host, log);
            // The node text is the log name taken from the id, and IsRepresentativeOf compares
            // against it.
            Text = repLog.Log;
            ImageIndex = SelectedImageIndex = (int)ImageIndexes.LOG;
        }

        // METHODS
        public override bool IsRepresentativeOf(object obj)
        {
            string s = obj as string;
            if (s == null)
                return false;

            // The comparison ignores case, so a node 'App.log' represents the name 'app.log'.
            if (String.Compare(Text, s, true) == 0)
                return true;

            return false;
        }

        // PROPERTIES
        public RepositoryTextLogId RepositoryLogId { get { return repLog; } }

        // OVERRIDES
        public override void ShowPopupMenu() { mainForm.ShowPopup(GetPopupCommands()); }
        private List<BarCommandLink> GetPopupCommands()
        {
            return new List<BarCommandLink>()
            { 
                mainForm.GetBarButtonLink("Logs.ViewTop"),
                mainForm.GetBarButtonLink("Logs.View"),
                mainForm.GetBarButtonLink("Logs.Watch"),
                mainForm.GetBarButtonLink("Logs.Merge"),
                mainForm.GetBeginBarButtonLink("Edit.Properties"),
                mainForm.GetBarButtonLink("Edit.TemplateProperties"),
                mainForm.GetBarButtonLink("View.MonitorDetail"),
                mainForm.GetBeginBarButtonLink("Logs.SaveLogsAs"),
                mainForm.GetBarButtonLink("Logs.EmailLogs"),
                mainForm.GetBeginBarButtonLink("Edit.Delete") 
            };
        }
        public override bool CommandClick(BarCommandLinkEventArgs e)
        {
            if (base.CommandClick(e))
                return true;

            switch (e.Command.FullName)
            {
                case "Logs.Watch": WatchLog(); return true;
                case "Logs.ViewTop": ViewTop(); return true;
                case "Logs.View": View(); return true;
                case "Logs.Merge": Merge(); return true;
                case "Edit.TemplateProperties": ViewTemplateProperties(); return true;
                case "View.MonitorDetail": ViewMonitorDetail(); return true;
                case "Logs.SaveLogsAs": SaveLogsAs(); return true;
                case "Logs.EmailLogs": EmailLogs(); return true;
                case "Edit.Delete": Delete(); return true;
                // Refresh is accepted as handled but does nothing for a single log.
                case "View.Refresh": return true;
            }

            return false;
        }
        private void ViewTop() { TextLogConsolidationMaxRowsCtrl.Open(dats, repLog, TreeView); }
        private void View() { TextLogConsolidationCtrl.Open(dats, repLog, TreeView); }
        private void Merge() { TextLogConsolidationCtrl.Merge(dats, TreeView); }
        private void WatchLog()
        {
            HostCfg host = dats.HostsDat.GetItem(repLog.Host);
            // An unknown host is created and registered through IpcClient.SetHost before the watch
            // starts.
            if (host == null)
            {
                host = new HostCfg(dats, repLog.Host);
                dats.IpcClient.SetHost(host);
            }
            TextLogCtrl.Watch(dats, host, repLog.Log, TreeView);
        }
        public override bool ViewProperties()
        {
            String key = repLog.PropertiesDocumentKey;
            // A view already open under the log's properties key is reused, so repeated calls do
            // not add a second view.
            TextLogDocumentViewCtrl view = MainFormHelper.IMainForm.GetDocumentView(key, true) as TextLogDocumentViewCtrl;
            if (view == null)
            {
                view = new TextLogDocumentViewCtrl();
                System.Drawing.Image image = null;
                // The icon follows the provider role: archive and auxiliary repositories each get
                // their own image, and any other role gets the default log repository image.
                switch (repLog.DataProviderCfg.Role)
                {
                    case Lib.Data.DataProviderRoles.ArchiveLogRepository:
                        image = Properties.Resources.log_repository_archive_alpha_16;
                        break;
                    case Lib.Data.DataProviderRoles.AuxilaryLogRepository:
                        image = Properties.Resources.log_repository_aux_alpha_16;
                        break;
                    default:
                        image = Properties.Resources.log_repository_alpha_16;
                        break;
                }

                MainFormHelper.IMainForm.AddDocumentView(
                    key, new System.IO.FileInfo(repLog.Log).Name, image, view);
                // Initialize runs only for a newly created view; a reused view is returned as it
                // is.
                view.Initialize(dats, repLog);
            }
            return true;
        }

        private void ViewTemplateProperties()
        {
            try
            {
                // Errors from the log id are shown in a message box instead of reaching the
                // command handler.
                repLog.ViewTemplateProperties();
            }
            catch (System.Exception e)
            {
                CBMessageBox.Show(e);
            }
        }
        private void ViewMonitorDetail()
        {
            try
            {
                repLog.ViewMonitorDetail();
            }
            catch (System.Exception e)
            {
                CBMessageBox.Show(e);
            }
        }
        private void SaveLogsAs()
        {
            (new SaveLogsAsForm(dats, GetRepLogs())).ShowDialog(TreeView);
        }
        private void EmailLogs()
        {
            (new EmailLogsForm(dats, GetRepLogs())).ShowDialog(this.TreeView);
        }
        private List<IRepositoryTextLog> GetRepLogs()
        {
            return new List<IRepositoryTextLog>()
            {
                TextLogRepositoryFactory.Create(repLog.Host, repLog.Log, repLog.DataProviderCfg)
            };
        }
        private void Delete()
        {
            DeleteObjectHelper helper = new DeleteObjectHelper(dats);
            // The node leaves the tree only when the helper returns true.
            if (helper.DeleteConsolidatedLog(repLog))
                Remove();
        }
        public void SynchronizePointerObject(DataProviderCfg cfg)
        {
            // This is called through the parent's SynchronizePointerObject. Later commands read
            // DataProviderCfg from repLog, while hostCfg is left unchanged.
            repLog.DataProviderCfg = cfg;
        }
    }
}
