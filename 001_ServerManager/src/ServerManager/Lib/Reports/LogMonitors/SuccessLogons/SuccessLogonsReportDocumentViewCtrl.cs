using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Export;
using ServerManager.Lib.IO;
using ServerManager.Lib.Reports.LogMonitors.EventLogs;

namespace ServerManager.Lib.Reports.LogMonitors.SuccessLogons
{
    /// <summary>
    /// Runs the success logons report through the service and shows each of its tables that has rows on a
    /// page of its own; mail and export hand the same tables to SuccessLogonsReportActionData.
    /// </summary>
    public class SuccessLogonsReportDocumentViewCtrl : BaseSecurityReportDocumentViewCtrl
    {
        private readonly TabControl tabCtrl = new TabControl();
        private SuccessLogonsReportCfg typeCfg;
        private SuccessLogonBackgroundWorker worker;

        public SuccessLogonsReportDocumentViewCtrl()
        {
            this.Image = Properties.Resources.audit_success;
            this.tabCtrl.Dock = DockStyle.Fill;
            this.Controls.Add(this.tabCtrl);
            this.tabCtrl.BringToFront();
        }

        public override void Initialize(Dats dats, BaseCfg baseCfg)
        {
            base.Initialize(dats, baseCfg);
            try
            {
                this.typeCfg = (SuccessLogonsReportCfg)this.cfg.BaseCfg;
                this.tabCtrl.TabPages.Clear();
                SecurityEventLogOptionsForm form = new SecurityEventLogOptionsForm(this.cfg);
                if (DialogResult.OK == form.ShowDialog(this))
                {
                    this.worker = new SuccessLogonBackgroundWorker(this.cfg);
                    ReportBackgroundStatusForm statusForm = new ReportBackgroundStatusForm(this.worker);
                    if (DialogResult.OK == statusForm.ShowDialog(this))
                    {
                        SetWaitCursor();
                        PopulateControls(this.worker.Results);
                    }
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
            this.typeCfg = (SuccessLogonsReportCfg)cfg.BaseCfg;
        }

        private void PopulateControls(List<DataTable> tables)
        {
            if (tables == null)
            {
                return;
            }
            foreach (DataTable table in tables)
            {
                if (table.Rows.Count == 0)
                {
                    continue;
                }
                DataGridView grid = new DataGridView();
                grid.Dock = DockStyle.Fill;
                grid.ReadOnly = true;
                grid.AllowUserToAddRows = false;
                grid.AllowUserToDeleteRows = false;
                grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
                grid.DataSource = table;
                TabPage page = new TabPage(SuccessLogonReportTypesDescription.GetDescriptionFromTableName(table.TableName));
                page.Controls.Add(grid);
                this.tabCtrl.TabPages.Add(page);
            }
        }

        private SuccessLogonsReportActionData GetActionData()
        {
            if (this.worker == null)
            {
                throw new Exception(Properties.Resources.STR_NO_ENTRIES_TO_EXPORT);
            }
            SuccessLogonsReportActionData data = new SuccessLogonsReportActionData(this.typeCfg);
            data.Items = this.worker.Results;
            return data;
        }

        protected override void Email()
        {
            EmailForm form = new EmailForm(dats, GetActionData(), dats.CommonHtmlTemplatesDat.SuccessLogonsReport.FullPath);
            form.ShowDialog(this);
        }

        protected override void Export(FileTypes fileType, SaveOptions saveOption, bool unicode, string fileName)
        {
            SuccessLogonsReportActionData data = GetActionData();
            switch (fileType)
            {
                case FileTypes.TXT:
                    new Txt(fileName, this).Export(unicode, saveOption, data, null);
                    break;
                case FileTypes.CSV:
                    data.Export(unicode, saveOption, new Csv(fileName, this));
                    break;
                case FileTypes.HTML:
                    new Html(dats, fileName, this).Export(unicode, saveOption, data, dats.CommonHtmlTemplatesDat.SuccessLogonsReport.FullPath);
                    break;
                case FileTypes.PDF:
                    new Pdf(dats, fileName, this).Export(unicode, saveOption, data, dats.CommonHtmlTemplatesDat.SuccessLogonsReport.FullPath);
                    break;
                default:
                    throw new Exception(Properties.Resources.STR_FILE_TYPE_NOT_SUPPORTED);
            }
        }
    }
}
