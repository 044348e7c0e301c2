using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Export;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Reports.DiskMonitors.AccessPermissions
{
    /// <summary>
    /// Scans the report's directories in the client and lists the permissions found, one column
    /// per column the report's options choose; mail and export take the same rows.
    /// </summary>
    public class AccessPermissionsReportDocumentViewCtrl : BaseReportDocumentViewCtrl
    {
        private readonly ListControl lst = new ListControl();
        private AccessPermissionsReportCfg typeCfg;
        private BackgroundWorker worker;

        public AccessPermissionsReportDocumentViewCtrl()
        {
            this.lst.Dock = DockStyle.Fill;
            this.Controls.Add(this.lst);
            this.lst.BringToFront();
        }

        public override void Initialize(Dats dats, BaseCfg baseCfg)
        {
            base.Initialize(dats, baseCfg);
            try
            {
                this.typeCfg = (AccessPermissionsReportCfg)this.cfg.BaseCfg;
                this.lst.ClearItems();
                this.worker = new BackgroundWorker(this.typeCfg);
                DiskMonitorBackgroundStatusForm form = new DiskMonitorBackgroundStatusForm(this.worker);
                if (DialogResult.OK == form.ShowDialog(this))
                {
                    SetWaitCursor();
                    PopulateReport();
                }
            }
            finally
            {
                SetDefaultCursor();
            }
        }

        public override void SynchronizePointerObject(ReportCfg cfg)
        {
            base.SynchronizePointerObject(cfg);
            this.typeCfg = (AccessPermissionsReportCfg)cfg.BaseCfg;
        }

        private void PopulateReport()
        {
            // The columns follow the options the scan ran with.
            this.lst.Columns.Clear();
            List<string> headers = this.typeCfg.ColumnHeaders;
            for (int i = 0; i < headers.Count; i++)
            {
                int index = i;
                this.lst.Columns.Add(new Column("c" + i, headers[i], 150, item =>
                {
                    string[] columns = ((AccessPermissionsReportItem)item).Columns;
                    return index < columns.Length ? columns[index] : string.Empty;
                }));
            }
            if (this.worker.Items != null)
            {
                this.lst.AddItems(this.worker.Items, true);
            }
        }

        private AccessPermissionsReportActionData GetActionData()
        {
            if (this.worker == null || this.worker.Items == null)
            {
                throw new Exception(Properties.Resources.STR_NO_ENTRIES_TO_EXPORT);
            }
            AccessPermissionsReportActionData data = new AccessPermissionsReportActionData(this.typeCfg);
            data.Items = this.worker.Items;
            return data;
        }

        protected override void Email()
        {
            EmailForm form = new EmailForm(dats, GetActionData(), dats.CommonHtmlTemplatesDat.AccessPermissionsReport.FullPath);
            form.ShowDialog(this);
        }

        protected override void Export(FileTypes fileType, SaveOptions saveOption, bool unicode, string fileName)
        {
            AccessPermissionsReportActionData data = GetActionData();
            switch (fileType)
            {
                case FileTypes.TXT:
                    new Txt(fileName, this).Export(unicode, saveOption, data, null);
                    break;
                case FileTypes.CSV:
                    data.Export(unicode, saveOption, new Csv(fileName, this));
                    break;
                case FileTypes.HTML:
                    new Html(dats, fileName, this).Export(unicode, saveOption, data, dats.CommonHtmlTemplatesDat.AccessPermissionsReport.FullPath);
                    break;
                case FileTypes.PDF:
                    new Pdf(dats, fileName, this).Export(unicode, saveOption, data, dats.CommonHtmlTemplatesDat.AccessPermissionsReport.FullPath);
                    break;
                default:
                    throw new Exception(Properties.Resources.STR_FILE_TYPE_NOT_SUPPORTED);
            }
        }
    }
}
