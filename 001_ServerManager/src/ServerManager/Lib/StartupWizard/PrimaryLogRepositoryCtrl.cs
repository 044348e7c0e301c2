using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Data;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.StartupWizard
{
    #region  PrimaryLogRepositoryCtrl

    /// <summary>
    /// Step 2 of the repository steps, where the user picks the primary log repository, where
    /// consolidated event logs, syslog and text log entries are kept. The bold step-2 label marks
    /// the position.
    /// </summary>
    public class PrimaryLogRepositoryCtrl : BaseStartupWizardPageCtrl
    {
        private System.ComponentModel.IContainer components;
        private CBWebBrowserCtrl htmlViewer;
        private SimpleDataProviderCfgCtrl dataCtrl;
        private Label lblStep3;
        private Label lblStep2;
        private Label lblStep1;

        public PrimaryLogRepositoryCtrl()
        {
            this.InitializeComponent();
        }

        public void Initialize(Dats dats,
                               List<IpcServerTreeNode> tns)
        {
            this.Initialize(dats,
                            tns,
                            Properties.Resources.startup_wizard_log_repository1);

            this.htmlViewer.SetDocumentText(Properties.Resources.startup_wizard_log_repository);

            this.dataCtrl.Initialize(dats);
            // With no primary log repository configured, the page starts from a SQL Server config
            // in the log repository role, as the history page does.
            DataProviderCfg dataProviderCfg;
            if (dats.DataProvidersDat.PrimaryDataProviderCfg != null)
            {
                dataProviderCfg = new DataProviderCfg(dats, dats.DataProvidersDat.PrimaryDataProviderCfg);
            }
            else
            {
                dataProviderCfg = new DataProviderCfg(dats, DataProviderTypes.SqlServer);
                dataProviderCfg.SetRole(DataProviderRoles.LogRepository);
            }
            this.dataCtrl.Value = dataProviderCfg;
        }

        public override void ValidateConfiguration()
        {
            // Only an edited config is validated and stored. An unchanged page writes nothing.
            if (this.dataCtrl.Value.IsDirty)
            {
                this.dataCtrl.Value.ValidateConfiguration();
                this.dataCtrl.Value.Initialize();

                // Validation and initialization run first, so if either throws, the stored item is
                // left as it was. Any item under this name is then replaced by the edited config.
                this.dats.DataProvidersDat.DeleteItem(this.dataCtrl.Value.Name,
                                                      false);
                this.dats.DataProvidersDat.SetItem(this.dataCtrl.Value,
                                                   true);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.htmlViewer = new CBWebBrowserCtrl();
            this.dataCtrl = new SimpleDataProviderCfgCtrl();
            this.lblStep3 = new Label();
            this.lblStep2 = new Label();
            this.lblStep1 = new Label();
            this.SuspendLayout();
            // 
            // htmlViewer
            // 
            this.htmlViewer.Location = new Point(224, 0);
            this.htmlViewer.MinimumSize = new Size(20, 20);
            this.htmlViewer.Name = "htmlViewer";
            this.htmlViewer.ScrollBarsEnabled = false;
            this.htmlViewer.Size = new Size(568, 72);
            this.htmlViewer.TabIndex = 0;
            this.htmlViewer.TabStop = false;
            // 
            // dataCtrl
            // 
            this.dataCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dataCtrl.AutoScroll = true;
            this.dataCtrl.Enabled = false;
            this.dataCtrl.Location = new Point(232, 128);
            this.dataCtrl.Name = "dataCtrl";
            this.dataCtrl.Size = new Size(552, 400);
            this.dataCtrl.TabIndex = 46;
            // 
            // lblStep3
            // 
            this.lblStep3.AutoSize = true;
            this.lblStep3.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblStep3.ForeColor = SystemColors.GrayText;
            this.lblStep3.Location = new Point(568, 96);
            this.lblStep3.Name = "lblStep3";
            this.lblStep3.Size = new Size(190, 16);
            this.lblStep3.TabIndex = 58;
            this.lblStep3.Text = "Step 3:  Archive Log Repository";
            // 
            // lblStep2
            // 
            this.lblStep2.AutoSize = true;
            this.lblStep2.Font = new Font("Arial", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblStep2.ForeColor = SystemColors.ControlText;
            this.lblStep2.Location = new Point(344, 96);
            this.lblStep2.Name = "lblStep2";
            this.lblStep2.Size = new Size(211, 16);
            this.lblStep2.TabIndex = 57;
            this.lblStep2.Text = "Step 2:  Primary Log Repository";
            // 
            // lblStep1
            // 
            this.lblStep1.AutoSize = true;
            this.lblStep1.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblStep1.ForeColor = SystemColors.GrayText;
            this.lblStep1.Location = new Point(232, 96);
            this.lblStep1.Name = "lblStep1";
            this.lblStep1.Size = new Size(95, 16);
            this.lblStep1.TabIndex = 56;
            this.lblStep1.Text = "Step 1: History";
            // 
            // PrimaryLogRepositoryCtrl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.lblStep3);
            this.Controls.Add(this.lblStep2);
            this.Controls.Add(this.lblStep1);
            this.Controls.Add(this.dataCtrl);
            this.Controls.Add(this.htmlViewer);
            this.Name = "PrimaryLogRepositoryCtrl";
            this.Controls.SetChildIndex(this.htmlViewer, 0);
            this.Controls.SetChildIndex(this.dataCtrl, 0);
            this.Controls.SetChildIndex(this.lblStep1, 0);
            this.Controls.SetChildIndex(this.lblStep2, 0);
            this.Controls.SetChildIndex(this.lblStep3, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    #endregion
}
