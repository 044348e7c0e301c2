/*
 * A WinForms user control that shows one repository event log. It builds or receives a
 * RepositoryEventLogId and passes it to two embedded summary controls. Its buttons open views, a
 * live watch, template properties or monitor detail for that log. One of the Initialize overloads
 * must run before any button is clicked, because every handler uses dats and repLog. Exceptions
 * from button actions are shown in a message box rather than rethrown.
 */
namespace ServerManager.Lib.LogRepository
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using ServerManager.Lib.Dat;
	using ServerManager.Lib.Hosts;
	using ServerManager.Lib.Monitors;
	using ServerManager.Lib.Logs.EventLogs;
	using ServerManager.Lib.Views.EventLogs;
	using ServerManager.Lib.Forms;
	
	public class EventLogConsolidatedLogCtrl : ServerManager.Lib.Forms.CBCtrl
	{
		/// <summary>
		/// Both fields stay null until an Initialize overload assigns them.
		/// </summary>
		private Dats dats = null;
		private RepositoryEventLogId repLog = null;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnWatch;
		private System.Windows.Forms.Button btnViewTop;
		private System.Windows.Forms.Button btnView;
		private System.Windows.Forms.Label lblGeneralSummary;
		private ServerManager.Lib.Logs.EventLogs.EventLogSummaryCtrl summaryCtrl;
		private System.Windows.Forms.Label lblLevel;
		private ServerManager.Lib.Logs.EventLogs.EventLogLevelSummaryCtrl levelSummaryCtrl;
		private System.Windows.Forms.Button btnExplore;
		private System.Windows.Forms.Button btnTemplateProperties;

		public EventLogConsolidatedLogCtrl()
		{
			InitializeComponent();
		}

		public void Initialize(HostTemplateContainer container, string log)
		{
			this.dats = container.HostCfg.Dats;
			// The log identifier combines the primary data provider configuration, the container's
			// host and the given log name.
			this.repLog = new RepositoryEventLogId(dats.DataProvidersDat.PrimaryDataProviderCfg, container.HostCfg.Host, log);
			summaryCtrl.Initialize(repLog);
			levelSummaryCtrl.Initialize(repLog);
		}

		public void Initialize(Dats dats, RepositoryEventLogId repLog)
		{
			this.dats = dats;
			this.repLog = repLog;
			summaryCtrl.Initialize(repLog);
			levelSummaryCtrl.Initialize(repLog);
		}

		/// <summary>
		/// Forwards the command to both summary controls and returns true whatever they do with it.
		/// </summary>
		public bool CommandClick(ActiproSoftware.UIStudio.Bar.BarCommandLinkEventArgs e)
		{
			summaryCtrl.CommandClick(e);
			levelSummaryCtrl.CommandClick(e);
			return true;
		}

		private void btnViewTop_Click(object sender, System.EventArgs e)
		{
			try
			{
				EventLogConsolidationMaxRowsCtrl.Open(dats, repLog, this);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void btnView_Click(object sender, System.EventArgs e)
		{
			try
			{
				EventLogConsolidationCtrl.Open(dats, repLog, this);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void btnWatch_Click(object sender, System.EventArgs e)
		{
			try
			{
				// When HostsDat has no entry for the log's host, a new HostCfg is built and passed
				// to IpcClient.SetHost before the watch starts.
				HostCfg host = dats.HostsDat.GetItem(repLog.Host);
				if (host == null) 
				{ 
					host = new HostCfg(dats, repLog.Host);
					dats.IpcClient.SetHost(host);
				}
				EventLogCtrl.Watch(dats, host, repLog.Log, this);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void btnTemplateProperties_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.repLog.ViewTemplateProperties();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void btnExplore_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.repLog.ViewMonitorDetail();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Child components are released only on an explicit dispose, not when called from a
			// finalizer.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code
		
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
			this.lblLevel = new System.Windows.Forms.Label();
			this.summaryCtrl = new ServerManager.Lib.Logs.EventLogs.EventLogSummaryCtrl();
			this.levelSummaryCtrl = new ServerManager.Lib.Logs.EventLogs.EventLogLevelSummaryCtrl();
			this.btnExplore = new System.Windows.Forms.Button();
			this.btnTemplateProperties = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnWatch
			// 
			this.btnWatch.Image = global::ServerManager.Lib.Properties.Resources.log_realtime;
			this.btnWatch.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnWatch.Location = new System.Drawing.Point(296, 8);
			this.btnWatch.Name = "btnWatch";
			this.btnWatch.Size = new System.Drawing.Size(144, 24);
			this.btnWatch.TabIndex = 2;
			this.btnWatch.Text = "&Watch";
			this.btnWatch.UseVisualStyleBackColor = true;
			this.btnWatch.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnWatch.Click += new System.EventHandler(this.btnWatch_Click);
			// 
			// btnViewTop
			// 
			this.btnViewTop.Image = global::ServerManager.Lib.Properties.Resources.log_view_top;
			this.btnViewTop.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnViewTop.Location = new System.Drawing.Point(8, 8);
			this.btnViewTop.Name = "btnViewTop";
			this.btnViewTop.Size = new System.Drawing.Size(144, 24);
			this.btnViewTop.TabIndex = 0;
			this.btnViewTop.Text = "View &Top 10000";
			this.btnViewTop.UseVisualStyleBackColor = true;
			this.btnViewTop.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnViewTop.Click += new System.EventHandler(this.btnViewTop_Click);
			// 
			// btnView
			// 
			this.btnView.Image = global::ServerManager.Lib.Properties.Resources.log_view;
			this.btnView.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnView.Location = new System.Drawing.Point(152, 8);
			this.btnView.Name = "btnView";
			this.btnView.Size = new System.Drawing.Size(144, 24);
			this.btnView.TabIndex = 1;
			this.btnView.Text = "&View Consolidated Log";
			this.btnView.UseVisualStyleBackColor = true;
			this.btnView.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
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
			// lblLevel
			// 
			this.lblLevel.AutoSize = true;
			this.lblLevel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblLevel.Location = new System.Drawing.Point(8, 232);
			this.lblLevel.Name = "lblLevel";
			this.lblLevel.Size = new System.Drawing.Size(93, 14);
			this.lblLevel.TabIndex = 6;
			this.lblLevel.Text = "Level Summary";
			// 
			// summaryCtrl
			// 
			this.summaryCtrl.Location = new System.Drawing.Point(8, 88);
			this.summaryCtrl.Name = "summaryCtrl";
			this.summaryCtrl.Size = new System.Drawing.Size(608, 136);
			this.summaryCtrl.TabIndex = 51;
			// 
			// levelSummaryCtrl
			// 
			this.levelSummaryCtrl.Location = new System.Drawing.Point(8, 256);
			this.levelSummaryCtrl.Name = "levelSummaryCtrl";
			this.levelSummaryCtrl.Size = new System.Drawing.Size(456, 128);
			this.levelSummaryCtrl.TabIndex = 50;
			// 
			// btnExplore
			// 
			this.btnExplore.Image = global::ServerManager.Lib.Properties.Resources.monitor_detail;
			this.btnExplore.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnExplore.Location = new System.Drawing.Point(152, 32);
			this.btnExplore.Name = "btnExplore";
			this.btnExplore.Size = new System.Drawing.Size(144, 24);
			this.btnExplore.TabIndex = 4;
			this.btnExplore.Text = "E&xplore";
			this.btnExplore.UseVisualStyleBackColor = true;
			this.btnExplore.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnExplore.Click += new System.EventHandler(this.btnExplore_Click);
			// 
			// btnTemplateProperties
			// 
			this.btnTemplateProperties.Image = global::ServerManager.Lib.Properties.Resources.edit_template;
			this.btnTemplateProperties.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnTemplateProperties.Location = new System.Drawing.Point(8, 32);
			this.btnTemplateProperties.Name = "btnTemplateProperties";
			this.btnTemplateProperties.Size = new System.Drawing.Size(144, 24);
			this.btnTemplateProperties.TabIndex = 3;
			this.btnTemplateProperties.Text = "Template &Properties";
			this.btnTemplateProperties.UseVisualStyleBackColor = true;
			this.btnTemplateProperties.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnTemplateProperties.Click += new System.EventHandler(this.btnTemplateProperties_Click);
			// 
			// EventLogConsolidatedLogCtrl
			// 
			this.Controls.Add(this.btnExplore);
			this.Controls.Add(this.btnTemplateProperties);
			this.Controls.Add(this.btnWatch);
			this.Controls.Add(this.btnViewTop);
			this.Controls.Add(this.btnView);
			this.Controls.Add(this.lblGeneralSummary);
			this.Controls.Add(this.summaryCtrl);
			this.Controls.Add(this.lblLevel);
			this.Controls.Add(this.levelSummaryCtrl);
			this.Name = "EventLogConsolidatedLogCtrl";
			this.Size = new System.Drawing.Size(640, 480);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
