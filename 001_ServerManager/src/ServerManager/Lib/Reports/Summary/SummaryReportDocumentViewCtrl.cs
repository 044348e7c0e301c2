/*
 * Hosts a SummaryReportCtrl as a report document tab and forwards lifecycle, synchronisation and
 * toolbar commands to it. File save, print and email commands are handled here, and every other
 * command goes to the inner control. Email and Export both build a SummaryReportActionData from
 * the report config kept at Initialize and the inner control's current items, stamped with the
 * current time. They then hand it to the email form or to a file helper chosen by file type.
 */
using System;
using System.Windows.Forms;

using ActiproSoftware.UIStudio.Bar;
using ActiproSoftware.UIStudio.Dock;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.IO;

using ServerManager.Lib.Export;

namespace ServerManager.Lib.Reports.Summary
{
    public partial class SummaryReportDocumentViewCtrl : BaseReportDocumentViewCtrl
    {
        private SummaryReportCfg typeCfg;

        public SummaryReportDocumentViewCtrl()
        {
            InitializeComponent();
        }

        public override void Initialize(Dats dats, BaseCfg baseCfg)
        {
            base.Initialize(dats, baseCfg);

            // The config's BaseCfg must be a SummaryReportCfg, or the cast throws. Email and
            // Export read typeCfg, so they depend on this having run.
            typeCfg = (SummaryReportCfg)cfg.BaseCfg;

            summaryReportCtrl.Initialize(dats, baseCfg);
        }

        public override void Close(TabbedMdiWindowClosingEventArgs e)
        {
            // The inner control is closed before the base close runs.
            summaryReportCtrl.Close();

            base.Close(e);
        }

        public override void SynchronizePointerObject(ReportCfg cfg)
        {
            base.SynchronizePointerObject(cfg);

            summaryReportCtrl.SynchronizePointerObject(cfg);
        }

        /// <summary>
        /// Unlike the overload above, this one does not call the base version, only the inner
        /// control's.
        /// </summary>
        public override void SynchronizePointerObject()
        {
            summaryReportCtrl.SynchronizePointerObject();
        }

        public override bool MainBarManager_CommandClick(object sender, BarCommandLinkEventArgs e)
        {
            switch (e.Command.FullName)
            {
                case "File.Save":
                    Save();
                    return true;
                case "File.Print":
                    this.Print();
                    return true;
                case "File.Email":
                    this.Email();
                    return true;
                default:
                    // Any command not matched here returns whatever the inner control reports, so
                    // the caller learns whether anyone handled it.
                    return summaryReportCtrl.CommandClick(e);
            }
        }

        protected override void Email()
        {
            SummaryReportActionData actionData = new SummaryReportActionData(dats);
            actionData.SummaryReportCfg = typeCfg;

            actionData.Items = this.summaryReportCtrl.Items;

            // DateTime.Now.ToString() gives local time in the current culture's format.
            actionData.ShortMessage = string.Format("Completed at {0}", DateTime.Now.ToString());

            // The form opens modally with this control as owner and uses the common summary report
            // HTML template path.
            new EmailForm(dats, actionData, dats.CommonHtmlTemplatesDat.SummaryReport.FullPath).ShowDialog(this);
        }

        protected override void Export(FileTypes fileType, SaveOptions saveOption, bool unicode, string fileName)
        {
            SummaryReportActionData actionData = new SummaryReportActionData(dats);
            actionData.SummaryReportCfg = typeCfg;

            actionData.Items = this.summaryReportCtrl.Items;

            actionData.ShortMessage = string.Format("Completed at {0}", DateTime.Now.ToString());

            switch (fileType)
            {
                case FileTypes.TXT:
                {
                    Txt fileHelper = new Txt(fileName, this);
                    // Text export passes null where HTML and PDF pass a template path.
                    fileHelper.Export(unicode, saveOption, actionData, null);
                    break;
                }
                case FileTypes.CSV:
                    Csv fileHelper1 = new Csv(fileName, this);
                    // For CSV the call runs the other way round: the action data exports itself
                    // through the Csv helper.
                    actionData.Export(unicode, saveOption, fileHelper1);
                    break;
                case FileTypes.HTML:
                {
                    Html htmlFileHelper = new Html(dats, fileName, this);
                    htmlFileHelper.Export(unicode, saveOption, actionData, dats.CommonHtmlTemplatesDat.SummaryReport.FullPath);
                    break;
                }
                case FileTypes.PDF:
                {
                    Pdf htmlFileHelper = new Pdf(dats, fileName, this);
                    htmlFileHelper.Export(unicode, saveOption, actionData, dats.CommonHtmlTemplatesDat.SummaryReport.FullPath);
                    break;
                }
                default:
                    // Any other file type throws with a resource message.
                    throw new Exception(Properties.Resources.STR_FILE_TYPE_NOT_SUPPORTED);
            }
        }

        private void SummaryReportDocumentViewCtrl_Enter(object sender, EventArgs e)
        {
            // Shortcut keys are enabled whenever focus enters this view.
            this.EnableShortCutKeys(true);
        }
    }
}
