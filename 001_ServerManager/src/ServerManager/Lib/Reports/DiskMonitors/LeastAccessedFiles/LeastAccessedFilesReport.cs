/*
 * Describes the Least Accessed Files report to the report catalog, runs it on a background worker,
 * and shows its options dialog. The worker passes itself to the configuration's Initialize, then
 * calls ExecuteFromUI and keeps the returned rows in Items. The dialog edits the configuration's
 * ReportCfg through an embedded control and closes with OK only when ValidateConfiguration does
 * not throw.
 */
using Delimon.Win32.IO;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Export;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ServerManager.Lib.Reports.DiskMonitors.LeastAccessedFiles
{
    public class LeastAccessedFilesDefinition : BaseReportDefinition, IReportDefinition
    {
        public new const string NAME = "Least Accessed Files";

        public override string Name
        {
            get { return LeastAccessedFilesDefinition.NAME; }
        }

        /// <summary>
        /// Declared with new, so this text is returned only through a LeastAccessedFilesDefinition
        /// reference; a call made through the base type gets the base member instead.
        /// </summary>
        public new string Description
        {
            get {
                return "Scans one or more directories and returns a list of in-active, idle or the least accessed files.\r\n\r\nFor example, scan your documents directory for the top 100 least accessed files.";
            }
        }

        public override ReportTypes Type
        {
            get { return ReportTypes.LeastAccessedFiles; }
        }
    }

    #region BackgroundWorker
    public class BackgroundWorker : BaseReportBackgroundWorker
    {
        LeastAccessedFilesReportCfg typeCfg;

        public List<LeastAccessedFilesReportItem> Items;

        public BackgroundWorker(LeastAccessedFilesReportCfg typeCfg)
            : base(typeCfg)
        {
            this.typeCfg = typeCfg;
        }

        #region DoWork
        /// <summary>
        /// Initialize must run before ExecuteFromUI. Any failure, a cancel included, is not
        /// rethrown but passed to ReportProgress with -1 as the progress value and the exception as
        /// its state, and Items then keeps its earlier value.
        /// </summary>
        public override void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                typeCfg.Initialize(this);
                Items = typeCfg.ExecuteFromUI();
            }
            catch (Exception exn)
            {
                t.ReportProgress(-1, exn);
            }
        }
        #endregion
    }
    #endregion

    #region Options
    public class LeastAccessedFilesOptionsForm : System.Windows.Forms.Form
    {
        private LeastAccessedFilesReportCfg cfg;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private LineControl lineControl1;
        private LeastAccessedFilesReportCfgCtrl ctrl;

        /// <summary>
        /// InitializeComponent has to run first, since it creates ctrl, which is then bound to the
        /// configuration's ReportCfg.
        /// </summary>
        public LeastAccessedFilesOptionsForm(LeastAccessedFilesReportCfg cfg)
        {
            InitializeComponent();
            this.cfg = cfg;
            ctrl.Value = cfg.ReportCfg;
        }

        /// <summary>
        /// If validation throws, the error is shown and DialogResult is left unset, so the dialog
        /// stays open for correction.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            try
            {
                cfg.ValidateConfiguration();
                DialogResult = DialogResult.OK;
            }
            catch (Exception exn)
            {
                CBMessageBox.Show(exn);
            }
        }

        private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CBHelpNavigator.Show(HelpTopics.LEAST_ACCESSED_FILES_REPORTS);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LeastAccessedFilesOptionsForm));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lineControl1 = new ServerManager.Lib.Forms.LineControl();
            this.ctrl = new ServerManager.Lib.Reports.DiskMonitors.LeastAccessedFiles.LeastAccessedFilesReportCfgCtrl();
            this.SuspendLayout();
            this.btnOK.Location = new System.Drawing.Point(129, 144);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 24);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(217, 144);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lineControl1
            // 
            this.lineControl1.Location = new System.Drawing.Point(8, 136);
            this.lineControl1.Name = "lineControl1";
            this.lineControl1.Size = new System.Drawing.Size(408, 2);
            this.lineControl1.TabIndex = 4;
            // 
            // ctrl
            // 
            this.ctrl.Location = new System.Drawing.Point(16, 16);
            this.ctrl.Name = "ctrl";
            this.ctrl.Size = new System.Drawing.Size(392, 112);
            this.ctrl.TabIndex = 0;
            // 
            // LeastAccessedFilesOptionsForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(426, 174);
            this.Controls.Add(this.ctrl);
            this.Controls.Add(this.lineControl1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LeastAccessedFilesOptionsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Least Accessed Files Report Options";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
            this.ResumeLayout(false);
        }
    }
    #endregion
}
