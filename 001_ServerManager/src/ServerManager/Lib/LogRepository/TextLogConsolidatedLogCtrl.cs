/*
 * User control showing the summary of one text log in a repository, with buttons that act on that
 * log. One of the Initialize overloads must run before any button is used, because every handler
 * reads the dats and repLog fields they set. The host-template overload builds the id against the
 * primary provider. The buttons open the top-rows view, the consolidated view, a live watch, the
 * matching template's properties or monitor detail, and each shows any exception in a message box
 * instead of letting it escape.
 */
using System;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Drawing;

using ServerManager.Lib.Properties;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Views.TextLogs;
using ServerManager.Lib.Logs.TextLogs;

namespace ServerManager.Lib.LogRepository
{
  public class TextLogConsolidatedLogCtrl : CBCtrl
  {
    private ServerManager.Lib.Dat.Dats dats;

    /// <summary>
    /// Default constructor for designer
    /// </summary>
    public TextLogConsolidatedLogCtrl()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Builds the id on the primary data provider, so this path always points at the main
    /// repository for the container's host.
    /// </summary>
    public void Initialize(HostTemplateContainer container,string log)
		{
      this.dats = container.HostCfg.Dats;
      repLog = new RepositoryTextLogId(dats.DataProvidersDat.PrimaryDataProviderCfg, container.HostCfg.Host, log);
      summaryCtrl.Initialize(repLog);
		}

    public void Initialize(ServerManager.Lib.Dat.Dats dats,RepositoryTextLogId repLog)
    {
      this.dats = dats;
      this.repLog = repLog;
      this.summaryCtrl.Initialize(repLog);
    }

    /// <summary>
    /// Forwards the bar command to the summary control and reports it as handled whatever that
    /// control does.
    /// </summary>
    public bool CommandClick(ActiproSoftware.UIStudio.Bar.BarCommandLinkEventArgs e)
    {
      this.summaryCtrl.CommandClick(e);
      return true;
    }

    private void btnViewTop_Click(object sender, EventArgs e)
    {
      try
      {
        TextLogConsolidationMaxRowsCtrl.Open(this.dats, this.repLog, this);
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }

    private void btnView_Click(object sender, EventArgs e)
    {
      try
      {
        TextLogConsolidationCtrl.Open(this.dats, this.repLog,this);
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }
    
    /// <summary>
    /// A host missing from the configuration gets a new HostCfg, which is sent to the IPC client
    /// before watching, so the watch still has a host configuration to use.
    /// </summary>
    private void btnWatch_Click(object sender, EventArgs e)
    {
      try
      {
        HostCfg hostCfg = this.dats.HostsDat.GetItem(this.repLog.Host);
        if (hostCfg == null)
        {
          hostCfg = new HostCfg(this.dats, this.repLog.Host);
          this.dats.IpcClient.SetHost(hostCfg);
        }
        TextLogCtrl.Watch(this.dats, hostCfg, this.repLog.Log,this);
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }

    }

    /// <summary>
    /// Errors for an unconfigured host or a missing matching template come from RepositoryTextLogId
    /// and are shown here.
    /// </summary>
    private void btnTemplateProperties_Click(object sender, EventArgs e)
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

    private void btnExplore_Click(object sender, EventArgs e)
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
      if (disposing)
      {
        if (this.components != null)
        {
          this.components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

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
      this.summaryCtrl = new ServerManager.Lib.Logs.TextLogs.TextLogSummaryCtrl();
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
      this.btnWatch.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.btnWatch.UseVisualStyleBackColor = true;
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
      this.btnViewTop.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.btnViewTop.UseVisualStyleBackColor = true;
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
      this.btnExplore.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.btnExplore.UseVisualStyleBackColor = true;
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
      this.btnTemplateProperties.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.btnTemplateProperties.UseVisualStyleBackColor = true;
      this.btnTemplateProperties.Click += new System.EventHandler(this.btnTemplateProperties_Click);
      // 
      // TextLogConsolidatedLogCtrl
      // 
      this.Controls.Add(this.btnExplore);
      this.Controls.Add(this.btnTemplateProperties);
      this.Controls.Add(this.btnWatch);
      this.Controls.Add(this.btnViewTop);
      this.Controls.Add(this.btnView);
      this.Controls.Add(this.lblGeneralSummary);
      this.Controls.Add(this.summaryCtrl);
      this.Name = "TextLogConsolidatedLogCtrl";
      this.Size = new System.Drawing.Size(640, 480);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion Component Designer generated code

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button btnWatch;
    private System.Windows.Forms.Button btnViewTop;
    private System.Windows.Forms.Button btnView;
    private System.Windows.Forms.Label lblGeneralSummary;
    private ServerManager.Lib.Logs.TextLogs.TextLogSummaryCtrl summaryCtrl;
    private System.Windows.Forms.Button btnExplore;
    private System.Windows.Forms.Button btnTemplateProperties;
    /// <summary>
    /// Set by Initialize and null until then.
    /// </summary>
    private RepositoryTextLogId repLog;
  }
}
