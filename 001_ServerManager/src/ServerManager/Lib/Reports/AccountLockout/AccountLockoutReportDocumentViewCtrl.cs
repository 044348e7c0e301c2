/*
 * Shows one account lockout report run as a document tab. Initialize clears the detail panel and
 * creates a BackgroundWorker for the report config. It runs that worker behind a modal status
 * dialog, and only an OK result goes on to PopulateReport. PopulateReport either shows the
 * empty-report message or stacks the domain, local and error group controls top to bottom in
 * pnlDetail, each filled from the worker's matching list. The group fields stay set afterwards:
 * Email and Export build their action data from those groups' items, and Close asks each group to
 * save its list layout.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.UIStudio;
using ActiproSoftware.UIStudio.Bar;
using ActiproSoftware.UIStudio.Dock;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Export;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Net;
using ServerManager.Lib.Ipc.Protocols.Smp;

namespace ServerManager.Lib.Reports.AccountLockout
{
    /// <summary>
    /// Summary description for AccountLockoutReportDocumentViewCtrl.
    /// </summary>
    public class AccountLockoutReportDocumentViewCtrl : BaseReportDocumentViewCtrl
    {
        #region fields
        /// <summary>
        /// The report's config cast to the lockout type. The group controls are initialised with
        /// it, and Email and Export put it into their action data.
        /// </summary>
        AccountLockoutReportCfg typeCfg;
        /// <summary>
        /// Created anew on each Initialize. PopulateReport reads the domain, local and error lists
        /// from it once the status dialog closes with OK.
        /// </summary>
        BackgroundWorker worker;
        /// <summary>
        /// Each group field is null when its group was not built, and Email and Export then pass
        /// null for that list.
        /// </summary>
        DomainGroupCtrl domainCtrl;
        LocalGroupCtrl localCtrl;
        ErrorGroupCtrl errorCtrl;
        /// <summary>
        /// Vertical gap in pixels left between stacked group controls.
        /// </summary>
        const int GROUP_BUFFER = 8;
        #endregion

        #region constructor(s)
        public AccountLockoutReportDocumentViewCtrl()
        {
            InitializeComponent();
            // InitializeComponent sets HelpTopic to 120 first; assigning it here, after that call,
            // makes this value the one that holds.
            HelpTopic = HelpTopics.ACCOUNT_LOCKOUT_REPORTS;
        }
        #endregion

        #region public
        public override void Initialize(Dats dats, BaseCfg baseCfg)
        {
            base.Initialize(dats, baseCfg);
            InitializeToolbar(toolbar, false, false, false);

            try
            {
                // Throws InvalidCastException if the report's config is not an
                // AccountLockoutReportCfg; the finally block still restores the cursor.
                typeCfg = (AccountLockoutReportCfg)cfg.BaseCfg;

                // Records when the view was opened, before the worker runs, not when the report
                // finished.
                lblTimeVal.Text = DateTime.Now.ToString();
                lblReportVal.Text = cfg.Name;

                // Removes group controls left from an earlier run, so a second Initialize does not
                // stack new groups under old ones.
                pnlDetail.Controls.Clear();

                worker = new BackgroundWorker(cfg);

                // The dialog is handed the worker and shown modally; any result other than OK
                // leaves the detail panel empty and builds no groups.
                ReportBackgroundStatusForm dlg = new ReportBackgroundStatusForm(worker);
                if (DialogResult.OK == dlg.ShowDialog(this))
                {
                    SetWaitCursor();
                    PopulateReport();
                }
            }
            finally
            {
                // Runs even when the dialog is cancelled or PopulateReport throws, so the wait
                // cursor is never left on.
                SetDefaultCursor();
            }
        }

        public override void Close(TabbedMdiWindowClosingEventArgs e)
        {
            // Only children that are BaseGroupCtrl get SaveSettings; each group passes it on to
            // its list, which writes its layout file.
            foreach (Control c in pnlDetail.Controls)
            {
                BaseGroupCtrl bc = c as BaseGroupCtrl;
                if (bc != null)
                {
                    bc.SaveSettings();
                }
            }
            base.Close(e);
        }

        public override void SynchronizePointerObject(ReportCfg cfg)
        {
            base.SynchronizePointerObject(cfg);

            // Only typeCfg and the report name label are refreshed; the groups already built keep
            // the items they show, while later Email and Export calls use the new config.
            typeCfg = (AccountLockoutReportCfg)cfg.BaseCfg;
            lblReportVal.Text = cfg.Name;
        }
        #endregion

        #region private
        private void AccountLockoutReportDocumentViewCtrl_Enter(object sender, EventArgs e)
        {
            EnableShortCutKeys(true);
        }
        
        /// <summary>
        /// pnlDetail and pnlMsg both fill the same parent panel, so exactly one of them is made
        /// visible.
        /// </summary>
        private void PopulateReport()
        {
            // An empty result shows only the message panel, and the group fields keep their
            // earlier values.
            if (worker.IsEmpty)
            {
                pnlDetail.Visible = false;
                pnlMsg.Visible = true;
                return;
            }

            pnlMsg.Visible = false;
            pnlDetail.Visible = true;
            // Running y offset for the next group, e.g. a domain group 200 pixels high puts the
            // local group at 208.
            int top = 0;

            // domain
            if (worker.DomainItems != null && worker.DomainItems.Count > 0)
            {
                domainCtrl = new DomainGroupCtrl();
                domainCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                domainCtrl.Location = new Point(0, top);
                // The height of 64 is a placeholder; Initialize resizes the group to its
                // IdealHeight.
                domainCtrl.Size = new Size(this.Width, 64);
                pnlDetail.Controls.Add(domainCtrl);
                domainCtrl.Initialize(this, typeCfg, worker.DomainItems);
                // Read after Initialize, so the offset uses the group's final height and not the
                // placeholder.
                top += (domainCtrl.Height + GROUP_BUFFER);
            }
            else
            {
                domainCtrl = null;
            }

            // local
            if (worker.LocalItems != null && worker.LocalItems.Count > 0)
            {
                localCtrl = new LocalGroupCtrl();
                localCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                localCtrl.Location = new Point(0, top);
                localCtrl.Size = new Size(this.Width, 64);
                pnlDetail.Controls.Add(localCtrl);
                localCtrl.Initialize(this, typeCfg, worker.LocalItems);
                top += (localCtrl.Height + GROUP_BUFFER);
            }
            else
            {
                localCtrl = null;
            }

            // error
            if (!typeCfg.HideErrorItems)
            {
                // When the config hides error items, no error group is built even if the worker
                // returned errors.
                if (worker.ErrorItems != null && worker.ErrorItems.Count > 0)
                {
                    errorCtrl = new ErrorGroupCtrl();
                    errorCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    errorCtrl.Location = new Point(0, top);
                    errorCtrl.Size = new Size(this.Width, 64);
                    pnlDetail.Controls.Add(errorCtrl);
                    errorCtrl.Initialize(this, typeCfg, worker.ErrorItems);
                    top += (errorCtrl.Height + GROUP_BUFFER);
                }
                else
                {
                    errorCtrl = null;
                }
            }
            else
            {
                errorCtrl = null;
            }
        }

        protected override void Email()
        {
            AccountLockoutReportActionData ad = new AccountLockoutReportActionData(typeCfg);
            // Items come from the group controls' lists, not from the worker, and a group that was
            // not built gives null.
            ad.DomainItems = (domainCtrl != null ? domainCtrl.Items : null);
            ad.LocalItems = (localCtrl != null ? localCtrl.Items : null);
            ad.ErrorItems = (errorCtrl != null ? errorCtrl.Items : null);
            // The timestamp is taken when the email is prepared, not when the report ran.
            ad.ShortMessage = string.Format("Completed at {0}", DateTime.Now.ToString());
            EmailForm f = new EmailForm(dats, ad, dats.CommonHtmlTemplatesDat.AccountLockoutAdWmiReport.FullPath);
            f.ShowDialog(this);
        }

        protected override void Export(FileTypes fileType, SaveOptions saveOption, bool unicode, string fileName)
        {
            AccountLockoutReportActionData ad = new AccountLockoutReportActionData(typeCfg);
            ad.DomainItems = (domainCtrl != null ? domainCtrl.Items : null);
            ad.LocalItems = (localCtrl != null ? localCtrl.Items : null);
            ad.ErrorItems = (errorCtrl != null ? errorCtrl.Items : null);
            ad.ShortMessage = string.Format("Completed at {0}", DateTime.Now.ToString());

            // HTML and PDF both render through the same template file that Email uses.
            switch (fileType)
            {
                case FileTypes.TXT:
                    Txt t = new Txt(fileName, this);
                    t.Export(unicode, saveOption, ad, null);
                    break;
                case FileTypes.CSV:
                    Csv c = new Csv(fileName, this);
                    // For CSV the action data writes itself through the Csv writer, the reverse of
                    // the other cases, where the writer exports the data.
                    ad.Export(unicode, saveOption, c);
                    break;
                case FileTypes.HTML:
                    Html h = new Html(dats, fileName, this);
                    h.Export(unicode, saveOption, ad, dats.CommonHtmlTemplatesDat.AccountLockoutAdWmiReport.FullPath);
                    break;
                case FileTypes.PDF:
                    Pdf p = new Pdf(dats, fileName, this);
                    p.Export(unicode, saveOption, ad, dats.CommonHtmlTemplatesDat.AccountLockoutAdWmiReport.FullPath);
                    break;
                default:
                    // Any file type other than TXT, CSV, HTML or PDF throws.
                    throw new Exception(Properties.Resources.STR_FILE_TYPE_NOT_SUPPORTED);
            }   
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The SetChildIndex calls leave pnl at index 0, the toolbar at 1 and pnlHdr at 2. Docking
        /// is laid out from the highest index down, so the header and toolbar take the top and pnl
        /// fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlHdr = new System.Windows.Forms.Panel();
            this.lblReportVal = new System.Windows.Forms.Label();
            this.lblTimeVal = new System.Windows.Forms.Label();
            this.lblReport = new System.Windows.Forms.Label();
            this.lblTime = new System.Windows.Forms.Label();
            this.pnlDetail = new System.Windows.Forms.Panel();
            this.toolbar = new ActiproSoftware.UIStudio.Bar.ToolBar();
            this.pnl = new System.Windows.Forms.Panel();
            this.pnlMsg = new ServerManager.Lib.Forms.EmptyReportCtrl();
            this.pnlHdr.SuspendLayout();
            this.pnl.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlHdr
            //
            this.pnlHdr.Controls.Add(this.lblReportVal);
            this.pnlHdr.Controls.Add(this.lblTimeVal);
            this.pnlHdr.Controls.Add(this.lblReport);
            this.pnlHdr.Controls.Add(this.lblTime);
            this.pnlHdr.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHdr.Location = new System.Drawing.Point(0, 32);
            this.pnlHdr.Name = "pnlHdr";
            this.pnlHdr.Padding = new System.Windows.Forms.Padding(4);
            this.pnlHdr.Size = new System.Drawing.Size(640, 56);
            this.pnlHdr.TabIndex = 100;
            //
            // lblReportVal
            //
            this.lblReportVal.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblReportVal.Location = new System.Drawing.Point(96, 24);
            this.lblReportVal.Name = "lblReportVal";
            this.lblReportVal.Size = new System.Drawing.Size(536, 16);
            this.lblReportVal.TabIndex = 4;
            //
            // lblTimeVal
            //
            this.lblTimeVal.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblTimeVal.Location = new System.Drawing.Point(96, 8);
            this.lblTimeVal.Name = "lblTimeVal";
            this.lblTimeVal.Size = new System.Drawing.Size(536, 16);
            this.lblTimeVal.TabIndex = 2;
            //
            // lblReport
            //
            this.lblReport.AutoSize = true;
            this.lblReport.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lblReport.Location = new System.Drawing.Point(24, 24);
            this.lblReport.Name = "lblReport";
            this.lblReport.Size = new System.Drawing.Size(42, 13);
            this.lblReport.TabIndex = 3;
            this.lblReport.Text = "Report:";
            //
            // lblTime
            //
            this.lblTime.AutoSize = true;
            this.lblTime.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lblTime.Location = new System.Drawing.Point(24, 8);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(33, 13);
            this.lblTime.TabIndex = 1;
            this.lblTime.Text = "Time:";
            //
            // pnlDetail
            //
            this.pnlDetail.AutoScroll = true;
            this.pnlDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDetail.Location = new System.Drawing.Point(0, 0);
            this.pnlDetail.Name = "pnlDetail";
            this.pnlDetail.Size = new System.Drawing.Size(640, 369);
            this.pnlDetail.TabIndex = 0;
            //
            // toolbar
            //
            this.toolbar.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolbar.Location = new System.Drawing.Point(0, 88);
            this.toolbar.Name = "toolbar";
            this.toolbar.Size = new System.Drawing.Size(640, 23);
            this.toolbar.TabIndex = 101;
            this.toolbar.Text = "Tool Bar";
            //
            // pnl
            //
            this.pnl.Controls.Add(this.pnlDetail);
            this.pnl.Controls.Add(this.pnlMsg);
            this.pnl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnl.Location = new System.Drawing.Point(0, 111);
            this.pnl.Name = "pnl";
            this.pnl.Size = new System.Drawing.Size(640, 369);
            this.pnl.TabIndex = 0;
            // 
            // pnlMsg
            //
            this.pnlMsg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMsg.Location = new System.Drawing.Point(0, 0);
            this.pnlMsg.Name = "pnlMsg";
            this.pnlMsg.Size = new System.Drawing.Size(640, 369);
            this.pnlMsg.Text = "No user accounts locked.";
            this.pnlMsg.Visible = false;
            //
            // AccountLockoutReportDocumentViewCtrl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pnl);
            this.Controls.Add(this.toolbar);
            this.Controls.Add(this.pnlHdr);
            this.HelpTopic = 120;
            this.Name = "AccountLockoutReportDocumentViewCtrl";
            this.TitleCtrlHeight = 32;
            this.Enter += new System.EventHandler(this.AccountLockoutReportDocumentViewCtrl_Enter);
            this.Controls.SetChildIndex(this.pnlHdr, 0);
            this.Controls.SetChildIndex(this.toolbar, 0);
            this.Controls.SetChildIndex(this.pnl, 0);
            this.pnlHdr.ResumeLayout(false);
            this.pnlHdr.PerformLayout();
            this.pnl.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region fields
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel pnlHdr;
        private System.Windows.Forms.Label lblReportVal;
        private System.Windows.Forms.Label lblTimeVal;
        private System.Windows.Forms.Label lblReport;
        private System.Windows.Forms.Label lblTime;
        private System.Windows.Forms.Panel pnlDetail;
        private ActiproSoftware.UIStudio.Bar.ToolBar toolbar;
        private System.Windows.Forms.Panel pnl;
        /// <summary>
        /// Message panel shown instead of pnlDetail when the worker returns no items; it starts
        /// hidden.
        /// </summary>
        private EmptyReportCtrl pnlMsg;
        #endregion
    }
}
