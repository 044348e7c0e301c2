/*
 * Shows one file-size monitor result: a state icon, an attribute list and a chart of the file's
 * size history. The attribute list holds state, host and file, plus the size when the data is
 * valid and the trigger message when there is one. Execute fetches the history on a
 * BackgroundWorker through the IPC client over the report's date range. It falls back to the full
 * history when fewer than two records remain. The worker returns either the list or the exception
 * through ReportProgress, and ProgressChanged either fills the chart or shows the error in the
 * waiting control. Results without a key skip the fetch.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.History;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.FileSize;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize;
using ZedGraph;

namespace ServerManager.Lib.Reports.Summary
{
	public class FileSizeChartCtrl : CBCtrl
	{
		private const int MAX_DAYS = 7300;

		private Dats dats;
		private SummaryReportCfg cfg;
		private DateCriteriaCfg dcCfg;
		private BackgroundWorker t;
		private SummaryReportItem srItem;
		private FileSizeResultItem itemResult;

		private IContainer components = null;

		private ZedGraphControl zed;
		private PictureBox pic;
		private AttributeValueListCtrl stateCtrl;
		private WaitingCtrl waitingCtrl;

		public FileSizeChartCtrl()
			: base()
		{
			this.InitializeComponent();
		}

		public void Initialize(SummaryReportCfg cfg, SummaryReportItem srItem, FileSizeResultItem itemResult)
		{
			this.dats = cfg.ReportCfg.Dats;
			this.cfg = cfg;
			this.srItem = srItem;
			this.itemResult = itemResult;

			this.pic.Image = TreeNodes.ImageIndexHelper.GetMonitorImage(this.itemResult.MonitorState);

			List<string[]> stateValues = new List<string[]>();
			stateValues.Add(new string[] { "State", this.itemResult.MonitorState.ToString() });
			stateValues.Add(new string[] { "Host", this.srItem.HostCfg.ToString() });
			stateValues.Add(new string[] { "File", this.itemResult.FileName });
			if (this.itemResult.IsDataValid)
			{
				stateValues.Add(new string[] { "Size", this.itemResult.SizeString });
			}
			string text = this.itemResult.TriggerMessage;
			if (!string.IsNullOrEmpty(text))
			{
				stateValues.Add(new string[] { "Message", text });
			}

			this.stateCtrl.SetAttributeValues(stateValues);

			// With no key there is nothing to query, so the waiting control is hidden and the
			// chart stays hidden.
			if (string.IsNullOrEmpty(itemResult.Key))
			{

				this.waitingCtrl.Visible = false;
				return;
			}

			this.Execute();
		}

		private void Execute()
		{
			// A call made while a fetch is still running is ignored.
			if ((this.t != null) && (this.t.IsBusy))
			{
				return;
			}
			this.zed.Visible = false;
			this.waitingCtrl.Wait(true);
			
			FileSizeSummaryReportTemplateOptionsCfg templateOptionsCfg =
				this.cfg.GetTemplateOptionsCfg(TemplateTypes.FileSize) as FileSizeSummaryReportTemplateOptionsCfg;
			// Uses the date range from the file-size template options when the report has them,
			// otherwise a default DateCriteriaCfg. Either way it is updated with the current time
			// before the query.
			this.dcCfg = (templateOptionsCfg == null) ? new DateCriteriaCfg() : templateOptionsCfg.DateCriteriaCfg;
			this.dcCfg.UpdateTimes(DateTime.Now);
			
			// A new worker is made for each fetch. Results come back through ProgressChanged, not
			// RunWorkerCompleted, which is why WorkerReportsProgress must be true.
			this.t = new BackgroundWorker();
			this.t.DoWork += this.DoWork;
			this.t.ProgressChanged += this.ProgressChanged;
			this.t.WorkerReportsProgress = true;
			this.t.RunWorkerAsync();
		}

		private void DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				List<BaseCollectionMonitorResultItem> results =
					this.dats.IpcClient.GetDiskMonitorHistory(this.srItem.HostCfg, this.srItem.TemplateCfg, this.itemResult.Key, this.dcCfg);
				// Informational records are dropped before counting. For example, 3 records of
				// which 2 are informational count as 1, which triggers the fallback.
				results = History.ZedGraphHelper.RemoveInformationalRecords(results);
				if ((results == null) || (results.Count < 2))
				{
					// They did not get any results after the DateTime
					// Let's grab all the data and display that, instead
					results = this.dats.IpcClient.GetDiskMonitorHistory(this.srItem.HostCfg, this.srItem.TemplateCfg, this.itemResult.Key);
					results = History.ZedGraphHelper.RemoveInformationalRecords(results);
					if ((results == null) || (results.Count < 2))
					{
						// Thrown when both queries leave fewer than two records; the catch below
						// sends it to the UI as the progress state.
						throw new Exception(Resources.STR_NOT_ENOUGH_DATA);
					}
				}

				// The 100 only carries the value. The list travels in UserState.
				t.ReportProgress(100, results);
			}
			catch (Exception ex)
			{
				t.ReportProgress(100, ex);
			}
		}

		/// <summary>
		/// Raised through the synchronization context captured by RunWorkerAsync, which is why the
		/// chart and waiting control are touched here.
		/// </summary>
		private void ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			try
			{
				List<BaseCollectionMonitorResultItem> results = e.UserState as List<BaseCollectionMonitorResultItem>;
				if (results != null)
				{
					History.ZedGraphHelper.PopulateFileSizeChart(new HostTemplateContainer(this.srItem.HostCfg, this.srItem.TemplateCfg), this.itemResult.FileName, results, this.zed);
					this.waitingCtrl.Complete();
				}
				else
				{
					// Rethrown so that the single catch shows its message. A UserState that is
					// neither a list nor an exception leaves the waiting control unchanged.
					Exception ex = e.UserState as Exception;
					if (ex != null)
					{
						throw ex;
					}
				}
			}
			catch (Exception ex)
			{
				this.waitingCtrl.Complete(ex.Message);
			}
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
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
			this.components = new System.ComponentModel.Container();
			this.zed = new ZedGraph.ZedGraphControl();
			this.pic = new System.Windows.Forms.PictureBox();
			this.stateCtrl = new ServerManager.Lib.Forms.AttributeValueListCtrl();
			this.waitingCtrl = new ServerManager.Lib.Forms.WaitingCtrl();
			((System.ComponentModel.ISupportInitialize)(this.pic)).BeginInit();
			this.SuspendLayout();
			// 
			// zed
			// 
			this.zed.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
									| System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.zed.Location = new System.Drawing.Point(248, 8);
			this.zed.Name = "zed";
			this.zed.ScrollGrace = 0D;
			this.zed.ScrollMaxX = 0D;
			this.zed.ScrollMaxY = 0D;
			this.zed.ScrollMaxY2 = 0D;
			this.zed.ScrollMinX = 0D;
			this.zed.ScrollMinY = 0D;
			this.zed.ScrollMinY2 = 0D;
			this.zed.Size = new System.Drawing.Size(224, 304);
			this.zed.TabIndex = 6;
			this.zed.Visible = false;
			// 
			// pic
			// 
			this.pic.Location = new System.Drawing.Point(8, 8);
			this.pic.Name = "pic";
			this.pic.Size = new System.Drawing.Size(16, 16);
			this.pic.TabIndex = 8;
			this.pic.TabStop = false;
			// 
			// stateCtrl
			// 
			this.stateCtrl.AttributeStringAlignment = System.Drawing.StringAlignment.Far;
			this.stateCtrl.Location = new System.Drawing.Point(32, 8);
			this.stateCtrl.Name = "stateCtrl";
			this.stateCtrl.Size = new System.Drawing.Size(208, 304);
			this.stateCtrl.TabIndex = 41;
			this.stateCtrl.Text = "";
			this.stateCtrl.ValueStringAlignment = System.Drawing.StringAlignment.Near;
			// 
			// waitingCtrl
			// 
			this.waitingCtrl.Location = new System.Drawing.Point(248, 8);
			this.waitingCtrl.Name = "waitingCtrl";
			this.waitingCtrl.Size = new System.Drawing.Size(224, 304);
			this.waitingCtrl.TabIndex = 42;
			// 
			// FileSizeChartCtrl
			// 
			this.Controls.Add(this.pic);
			this.Controls.Add(this.stateCtrl);
			this.Controls.Add(this.waitingCtrl);
			this.Controls.Add(this.zed);
			this.Name = "FileSizeChartCtrl";
			this.Size = new System.Drawing.Size(480, 320);
			((System.ComponentModel.ISupportInitialize)(this.pic)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
