/*
 * Panel for one host's syslog in a log repository. Three summary controls, for general, facility
 * and priority totals, share one RepositorySyslogId. The buttons open the top-rows view, the
 * consolidated view, a live watch, template properties or monitor detail for that same id. One of
 * the Initialize overloads must run before any button or CommandClick is used, since dats and
 * repLog start null. Every button handler catches exceptions and shows them through CBMessageBox.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using ServerManager.Lib;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logs.Syslogs;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Views.Syslogs;

namespace ServerManager.Lib.LogRepository
{
    public class SyslogConsolidatedLogCtrl : ServerManager.Lib.Forms.CBCtrl
    {
        private Dats dats;
        private RepositorySyslogId repLog;

        public SyslogConsolidatedLogCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the id from the primary data provider and the container's host, so this overload
        /// always targets the primary database.
        /// </summary>
        public void Initialize(HostTemplateContainer container)
        {
            this.dats = container.HostCfg.Dats;
            this.repLog = new RepositorySyslogId(this.dats.DataProvidersDat.PrimaryDataProviderCfg, container.HostCfg.Host);
            this.summaryCtrl.Initialize(this.repLog);
            this.facilitySummaryCtrl.Initialize(this.repLog);
            this.prioritySummaryCtrl.Initialize(this.repLog);
        }
        /// <summary>
        /// Accepts an id for any data provider, such as the archive or auxiliary repositories that
        /// SyslogDocumentViewCtrl distinguishes.
        /// </summary>
        public void Initialize(Dats dats, RepositorySyslogId repLog)
        {
            this.dats = dats;
            this.repLog = repLog;
            this.summaryCtrl.Initialize(this.repLog);
            this.facilitySummaryCtrl.Initialize(this.repLog);
            this.prioritySummaryCtrl.Initialize(this.repLog);
        }
        /// <summary>
        /// Forwards the command to all three summary controls, ignores their results and always
        /// reports true.
        /// </summary>
        public bool CommandClick(BarCommandLinkEventArgs e)
        {
            this.summaryCtrl.CommandClick(e);
            this.facilitySummaryCtrl.CommandClick(e);
            this.prioritySummaryCtrl.CommandClick(e);
            return true;
        }

        private void btnViewTop_Click(object sender, EventArgs e)
        {
            try
            {
                SyslogConsolidationMaxRowsCtrl.Open(this.dats, this.repLog, this);
            }
            catch(Exception err)
            {
                CBMessageBox.Show(err);
            }
        }
        private void btnView_Click(object sender, EventArgs e)
        {
            try
            {
                SyslogConsolidationCtrl.Open(this.dats, this.repLog, this);
            }
            catch (Exception err)
            {
                CBMessageBox.Show(err);
            }
        }
        private void btnWatch_Click(object sender, EventArgs e)
        {
            try
            {
                // If the host is not in HostsDat, a new HostCfg is built and passed to the IPC
                // client through SetHost before watching. It is not added to HostsDat here.
                HostCfg hostCfg = this.dats.HostsDat.GetItem(repLog.Host);
                if (hostCfg == null)
                {
                    hostCfg = new HostCfg(this.dats, repLog.Host);
                    this.dats.IpcClient.SetHost(hostCfg);
                }
                SyslogCtrl.Watch(this.dats, hostCfg, this);
            }
            catch (Exception err)
            {
                CBMessageBox.Show(err);
            }
        }
        private void btnTemplateProperties_Click(object sender, EventArgs e)
        {
            try
            {
				repLog.ViewTemplateProperties();
            }
            catch (Exception err)
            {
                CBMessageBox.Show(err);
            }
        }
        private void btnExplore_Click(object sender, EventArgs e)
        {
            try
            {
                repLog.ViewMonitorDetail();
            }
            catch (Exception err)
            {
                CBMessageBox.Show(err);
            }
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnWatch;
        private System.Windows.Forms.Button btnViewTop;
        private System.Windows.Forms.Button btnView;
        private System.Windows.Forms.Label lblGeneralSummary;
        private ServerManager.Lib.Logs.Syslogs.SyslogSummaryCtrl summaryCtrl;
        private ServerManager.Lib.Logs.Syslogs.SyslogFacilitySummaryCtrl facilitySummaryCtrl;
        private ServerManager.Lib.Logs.Syslogs.SyslogPrioritySummaryCtrl prioritySummaryCtrl;
        private System.Windows.Forms.Label lblFac;
        private System.Windows.Forms.Label lblPri;
        private System.Windows.Forms.Button btnTemplateProperties;
        private System.Windows.Forms.Button btnExplore;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnWatch = new System.Windows.Forms.Button();
            this.btnViewTop = new System.Windows.Forms.Button();
            this.btnView = new System.Windows.Forms.Button();
            this.lblGeneralSummary = new System.Windows.Forms.Label();
            this.summaryCtrl = new ServerManager.Lib.Logs.Syslogs.SyslogSummaryCtrl();
            this.facilitySummaryCtrl = new ServerManager.Lib.Logs.Syslogs.SyslogFacilitySummaryCtrl();
            this.prioritySummaryCtrl = new ServerManager.Lib.Logs.Syslogs.SyslogPrioritySummaryCtrl();
            this.lblFac = new System.Windows.Forms.Label();
            this.lblPri = new System.Windows.Forms.Label();
            this.btnTemplateProperties = new System.Windows.Forms.Button();
            this.btnExplore = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnWatch
            // 
            this.btnWatch.Image = ServerManager.Lib.Properties.Resources.log_realtime;
            this.btnWatch.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnWatch.Location = new System.Drawing.Point(296, 8);
            this.btnWatch.Name = "btnWatch";
            this.btnWatch.Size = new System.Drawing.Size(144, 24);
            this.btnWatch.TabIndex = 2;
            this.btnWatch.Text = "&Watch";
            this.btnWatch.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnWatch.UseVisualStyleBackColor = true;
            this.btnWatch.Click += new System.EventHandler(this.btnWatch_Click);
            // 
            // btnViewTop
            // 
            this.btnViewTop.Image = ServerManager.Lib.Properties.Resources.log_view_top;
            this.btnViewTop.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnViewTop.Location = new System.Drawing.Point(8, 8);
            this.btnViewTop.Name = "btnViewTop";
            this.btnViewTop.Size = new System.Drawing.Size(144, 24);
            this.btnViewTop.TabIndex = 0;
            this.btnViewTop.Text = "View &Top 10000";
            this.btnViewTop.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnViewTop.UseVisualStyleBackColor = true;
            this.btnViewTop.Click += new System.EventHandler(this.btnViewTop_Click);
            // 
            // btnView
            // 
            this.btnView.Image = ServerManager.Lib.Properties.Resources.log_view;
            this.btnView.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnView.Location = new System.Drawing.Point(152, 8);
            this.btnView.Name = "btnView";
            this.btnView.Size = new System.Drawing.Size(144, 24);
            this.btnView.TabIndex = 1;
            this.btnView.Text = "&View Consolidated Log";
            this.btnView.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnView.UseVisualStyleBackColor = true;
            this.btnView.Click += new System.EventHandler(this.btnView_Click);
            // 
            // lblGeneralSummary
            // 
            this.lblGeneralSummary.AutoSize = true;
            this.lblGeneralSummary.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGeneralSummary.Location = new System.Drawing.Point(8, 64);
            this.lblGeneralSummary.Name = "lblGeneralSummary";
            this.lblGeneralSummary.Size = new System.Drawing.Size(106, 14);
            this.lblGeneralSummary.TabIndex = 5;
            this.lblGeneralSummary.Text = "General Summary";
            // 
            // summaryCtrl
            // 
            this.summaryCtrl.Location = new System.Drawing.Point(8, 88);
            this.summaryCtrl.Name = "summaryCtrl";
            this.summaryCtrl.Size = new System.Drawing.Size(608, 168);
            this.summaryCtrl.TabIndex = 51;
            this.summaryCtrl.TabStop = true;
            // 
            // facilitySummaryCtrl
            // 
            this.facilitySummaryCtrl.Location = new System.Drawing.Point(320, 288);
            this.facilitySummaryCtrl.Name = "facilitySummaryCtrl";
            this.facilitySummaryCtrl.Size = new System.Drawing.Size(296, 168);
            this.facilitySummaryCtrl.TabIndex = 50;
            this.facilitySummaryCtrl.TabStop = true;
            // 
            // prioritySummaryCtrl
            // 
            this.prioritySummaryCtrl.Location = new System.Drawing.Point(8, 288);
            this.prioritySummaryCtrl.Name = "prioritySummaryCtrl";
            this.prioritySummaryCtrl.Size = new System.Drawing.Size(296, 168);
            this.prioritySummaryCtrl.TabIndex = 49;
            this.prioritySummaryCtrl.TabStop = true;
            // 
            // lblFac
            // 
            this.lblFac.AutoSize = true;
            this.lblFac.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFac.Location = new System.Drawing.Point(320, 264);
            this.lblFac.Name = "lblFac";
            this.lblFac.Size = new System.Drawing.Size(100, 14);
            this.lblFac.TabIndex = 7;
            this.lblFac.Text = "Facility Summary";
            // 
            // lblPri
            // 
            this.lblPri.AutoSize = true;
            this.lblPri.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPri.Location = new System.Drawing.Point(8, 264);
            this.lblPri.Name = "lblPri";
            this.lblPri.Size = new System.Drawing.Size(103, 14);
            this.lblPri.TabIndex = 6;
            this.lblPri.Text = "Priority Summary";
            // 
            // btnTemplateProperties
            // 
            this.btnTemplateProperties.Image = ServerManager.Lib.Properties.Resources.edit_template;
            this.btnTemplateProperties.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTemplateProperties.Location = new System.Drawing.Point(8, 32);
            this.btnTemplateProperties.Name = "btnTemplateProperties";
            this.btnTemplateProperties.Size = new System.Drawing.Size(144, 24);
            this.btnTemplateProperties.TabIndex = 3;
            this.btnTemplateProperties.Text = "Template &Properties";
            this.btnTemplateProperties.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnTemplateProperties.UseVisualStyleBackColor = true;
            this.btnTemplateProperties.Click += new System.EventHandler(this.btnTemplateProperties_Click);
            // 
            // btnExplore
            // 
            this.btnExplore.Image = ServerManager.Lib.Properties.Resources.monitor_detail;
            this.btnExplore.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnExplore.Location = new System.Drawing.Point(152, 32);
            this.btnExplore.Name = "btnExplore";
            this.btnExplore.Size = new System.Drawing.Size(144, 24);
            this.btnExplore.TabIndex = 4;
            this.btnExplore.Text = "E&xplore";
            this.btnExplore.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnExplore.UseVisualStyleBackColor = true;
            this.btnExplore.Click += new System.EventHandler(this.btnExplore_Click);
            // 
            // SyslogConsolidatedLogCtrl
            // 
            this.Controls.Add(this.btnExplore);
            this.Controls.Add(this.btnTemplateProperties);
            this.Controls.Add(this.btnWatch);
            this.Controls.Add(this.btnViewTop);
            this.Controls.Add(this.btnView);
            this.Controls.Add(this.lblGeneralSummary);
            this.Controls.Add(this.summaryCtrl);
            this.Controls.Add(this.facilitySummaryCtrl);
            this.Controls.Add(this.prioritySummaryCtrl);
            this.Controls.Add(this.lblFac);
            this.Controls.Add(this.lblPri);
            this.Name = "SyslogConsolidatedLogCtrl";
            this.Size = new System.Drawing.Size(640, 480);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
