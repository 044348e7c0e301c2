using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Export;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logs.EventLogs.Entries.ObjectAccess;
using ServerManager.Lib.Reports.LogMonitors.EventLogs;

namespace ServerManager.Lib.Reports.LogMonitors.ObjectAccess
{
    /// <summary>
    /// Runs the object access report through the service and lists the accesses, with a user
    /// filter; mail and export always take every entry.
    /// </summary>
    public class ObjectAccessReportDocumentViewCtrl : BaseSecurityListReportDocumentViewCtrl
    {
        private ObjectAccessReportCfg typeCfg;
        private ObjectAccessBackgroundWorker worker;

        public ObjectAccessReportDocumentViewCtrl()
        {
            this.Image = Properties.Resources.audit_success;
            this.ShowUsers();

            Column time = new Column("time", "Date and Time", 125, item => ((ObjectAccessEntry)item).Entry.DateTime);
            time.GroupItemAccessor = GroupByTime;
            time.SortOrder = SortOrder.Descending;
            this.Lst.Columns.Add(new Column("computer", "Computer", 100, item => ((ObjectAccessEntry)item).Entry.DisplayHost));
            this.Lst.Columns.Add(time);
            this.Lst.Columns.Add(new Column("user", "User", 100, item => ((ObjectAccessEntry)item).UserName));
            this.Lst.Columns.Add(new Column("domain", "Domain", 100, item => ((ObjectAccessEntry)item).Domain));
            this.Lst.Columns.Add(new Column("objectType", "Object Type", 80, item => ((ObjectAccessEntry)item).ObjectType));
            this.Lst.Columns.Add(new Column("objectName", "Object", 200, item => ((ObjectAccessEntry)item).ObjectName));
            this.Lst.Columns.Add(new Column("process", "Process", 125, item => ((ObjectAccessEntry)item).Process));
            this.Lst.Columns.Add(new Column("accesses", "Accesses", 150, item => ((ObjectAccessEntry)item).Accesses));
            this.Lst.Columns.Add(new Column("count", "Count", 60, item => ((ObjectAccessEntry)item).Count));
        }

        public override void Initialize(Dats dats, BaseCfg baseCfg)
        {
            this.initialized = false;
            base.Initialize(dats, baseCfg);
            try
            {
                this.typeCfg = (ObjectAccessReportCfg)this.cfg.BaseCfg;
                SecurityEventLogOptionsForm form = new SecurityEventLogOptionsForm(this.cfg);
                if (DialogResult.OK == form.ShowDialog(this))
                {
                    this.worker = new ObjectAccessBackgroundWorker(this.cfg);
                    ReportBackgroundStatusForm statusForm = new ReportBackgroundStatusForm(this.worker);
                    if (DialogResult.OK == statusForm.ShowDialog(this))
                    {
                        SetWaitCursor();
                        PopulateControls();
                    }
                }
            }
            finally
            {
                SetDefaultCursor();
            }
            this.initialized = true;
        }

        protected override string CtrlFileName
        {
            get { return string.Format("{0}\\ObjectAccessReportCtrl.xml", FileSystemHelper.UserApplicationDataPath); }
        }

        public override void SynchronizePointerObject(ReportCfg cfg)
        {
            base.SynchronizePointerObject(cfg);
            this.typeCfg = (ObjectAccessReportCfg)cfg.BaseCfg;
        }

        private void PopulateControls()
        {
            IEnumerable<string> users = this.worker.Entries.Select(i => i.UserName).Distinct();
            this.CbxUsers.Items.Clear();
            if (users.Count() > 1)
            {
                this.CbxUsers.Items.Add(ALL);
            }
            this.CbxUsers.Items.AddRange(users.ToArray());
            if (this.CbxUsers.Items.Count > 0)
            {
                this.CbxUsers.SelectedIndex = 0;
            }
            this.Lst.AddItems(this.worker.Entries, true);
        }

        protected override void OnSelectedUserChanged(string userName)
        {
            if (this.worker == null)
            {
                return;
            }
            if (string.Compare(userName, ALL) == 0)
            {
                this.Lst.AddItems(this.worker.Entries, true);
            }
            else
            {
                this.Lst.AddItems(this.worker.Entries.Where(i => i.UserName == userName).ToArray(), true);
            }
        }

        private ObjectAccessReportActionData GetActionData()
        {
            if (this.worker == null)
            {
                throw new Exception(Properties.Resources.STR_NO_ENTRIES_TO_EXPORT);
            }
            ObjectAccessReportActionData data = new ObjectAccessReportActionData(this.typeCfg);
            data.Entries = this.worker.Entries;
            return data;
        }

        protected override void Email()
        {
            EmailForm form = new EmailForm(dats, GetActionData(), dats.CommonHtmlTemplatesDat.ObjectAccessReport.FullPath);
            form.ShowDialog(this);
        }

        protected override void Export(FileTypes fileType, SaveOptions saveOption, bool unicode, string fileName)
        {
            ObjectAccessReportActionData data = GetActionData();
            switch (fileType)
            {
                case FileTypes.TXT:
                    new Txt(fileName, this).Export(unicode, saveOption, data, null);
                    break;
                case FileTypes.CSV:
                    data.Export(unicode, saveOption, new Csv(fileName, this));
                    break;
                case FileTypes.HTML:
                    new Html(dats, fileName, this).Export(unicode, saveOption, data, dats.CommonHtmlTemplatesDat.ObjectAccessReport.FullPath);
                    break;
                case FileTypes.PDF:
                    new Pdf(dats, fileName, this).Export(unicode, saveOption, data, dats.CommonHtmlTemplatesDat.ObjectAccessReport.FullPath);
                    break;
                default:
                    throw new Exception(Properties.Resources.STR_FILE_TYPE_NOT_SUPPORTED);
            }
        }
    }
}
