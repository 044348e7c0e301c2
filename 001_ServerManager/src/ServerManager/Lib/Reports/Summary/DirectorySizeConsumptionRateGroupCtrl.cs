/*
 * Builds the directory-size part of a summary report. The group control sorts the report items and
 * collects the results that are disabled or in error into one error list at the top. Below that it
 * stacks a consumption-rate panel for each remaining result inside pnl, then sizes itself to the
 * lowest child. Each panel shows the item's state at once, then fetches disk-monitor history on a
 * BackgroundWorker and fills in the rate list and chart; failures appear on the waiting control.
 * The panel's right-click menu and command handlers clear alerts, open property dialogs and re-run
 * the monitor, reloading the result afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using ActiproSoftware.UIStudio;
using ActiproSoftware.UIStudio.Bar;

using ServerManager.Lib;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.History;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.DirectorySize;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.DiskMonitors.DirectorySize;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Reports.Summary
{
	/// <summary>
	/// Summary description for DirectorySizeConsumptionRateGroupCtrl.
	/// </summary>
	public class DirectorySizeConsumptionRateGroupCtrl : BaseGroupCtrl
	{
		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Every child control is added to pnl rather than to the group itself, and IdealHeight
		/// measures only pnl's children.
		/// </summary>
		private System.Windows.Forms.Panel pnl;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnl = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// pnl
			// 
			this.pnl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pnl.Location = new System.Drawing.Point(0, 24);
			this.pnl.Name = "pnl";
			this.pnl.Size = new System.Drawing.Size(640, 456);
			this.pnl.TabIndex = 101;
			// 
			// DirectorySizeConsumptionRateGroupCtrl
			// 
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.pnl);
			this.Size = new System.Drawing.Size(640, 480);
			this.ResumeLayout(false);
		}
		#endregion

		#region Constructors
		public DirectorySizeConsumptionRateGroupCtrl() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		#endregion //Constructors

		#region Initialize

		/// <summary>
		/// AddErrorCtrl and AddConsumptionRateCtrl read the inherited cfg field, not the cfg
		/// parameter.
		/// </summary>
		public override void Initialize(SummaryReportCtrl owner, SummaryReportCfg cfg, List<SummaryReportItem> items)
		{
			base.Initialize (owner, cfg, items);

			List<DirectorySizeSortContainer> containers = cfg.SortDirectorySizeSummaryReportItems(items);

			List<DirectorySizeSortContainer> validResults = new List<DirectorySizeSortContainer>();
			List<DirectorySizeSortContainer> errorResults = new List<DirectorySizeSortContainer>();
			foreach (DirectorySizeSortContainer sortedResult in containers)
			{
				MonitorStates state = sortedResult.DirectorySizeItemResult.MonitorState;
				// This test relies on the order of MonitorStates: every state up to Disabled, plus
				// Error, goes to the single error list, and anything else gets its own chart
				// panel.
				if (state <= MonitorStates.Disabled ||
					state == MonitorStates.Error)
				{
					errorResults.Add(sortedResult);
				}
				else
				{
					validResults.Add(sortedResult);
				}
			}

			// y is the running top offset inside pnl. Example: an error list 60 high puts the
			// first panel at 60; that panel is 320 high, so the next starts at 60 + 320 + 8 = 388.
			int y = 0;
			if (errorResults.Count > 0)
				y = this.AddErrorCtrl(y, errorResults);

			// add a div control to each item
			foreach (DirectorySizeSortContainer sortedResult in validResults)
			{
				y = this.AddConsumptionRateCtrl(y, sortedResult) + 8;
			}

			// This runs after all children are added, because IdealHeight is computed from their
			// bottoms.
			this.Height = this.IdealHeight;
		}

		/// <summary>
		/// Adds one list for all error results at offset y and returns the offset just below it.
		/// Its height comes from IdealHeight, read after Initialize has filled it.
		/// </summary>
		private int AddErrorCtrl(int y, List<DirectorySizeSortContainer> errorResults)
		{
			DirectorySizeErrorListCtrl ctrl = new DirectorySizeErrorListCtrl();
			ctrl.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
				| AnchorStyles.Right)));
			ctrl.Location = new Point(0, y);
			this.pnl.Controls.Add(ctrl);
			ctrl.Initialize(cfg, errorResults);
			// The error list uses ClientSize.Width, whereas the chart panels use this.Width.
			ctrl.Width = this.ClientSize.Width;
			ctrl.Height = ctrl.IdealHeight;
			
			return y + ctrl.Height;
		}

		private int AddConsumptionRateCtrl(int y, DirectorySizeSortContainer sortedResult)
		{
			DirectorySizeConsumptionRateCtrl ctrl = new DirectorySizeConsumptionRateCtrl();
			ctrl.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
				| AnchorStyles.Right)));
			ctrl.Location = new Point(0, y);
			// Each chart panel has a fixed height of 320, and that height sets the offset returned
			// for the next panel.
			ctrl.Size = new Size(this.Width, 320);
			this.pnl.Controls.Add(ctrl);
			ctrl.Initialize(cfg, sortedResult.SummaryReportItem, 
				sortedResult.DirectorySizeItemResult);
			return y + ctrl.Height;
		}
		#endregion //Initialize

		#region IdealHeight
		/// <summary>
		/// Returns the bottom of the lowest child in pnl plus pnl's top offset. Example: pnl at 24
		/// with children ending at 388 gives 412; an empty pnl gives just pnl.Top.
		/// </summary>
		public override int IdealHeight
		{
			get
			{
				int yMax = 0;
				foreach (Control ctrl in this.pnl.Controls)
					yMax = Math.Max(yMax, ctrl.Bottom);

				return pnl.Top + yMax;
			}
		}
		#endregion //IdealHeight


	}


	/// <summary>
	/// Summary description for DirectorySizeConsumptionRateCtrl.
	/// </summary>
	public class DirectorySizeConsumptionRateCtrl : CBCtrl, ICommandClick, IOnMouseUp
	{
		#region Private Members
		private const int MAX_DAYS = 7300;
		/// <summary>
		/// Taken from cfg.ReportCfg.Dats in Initialize; its IpcClient handles every server call
		/// here.
		/// </summary>
		private Dats dats;
		private SummaryReportCfg cfg;
		/// <summary>
		/// Date range chosen in Execute; DoWork uses it for the query and ProgressChanged for the
		/// rate calculation, so it must not change while the worker runs.
		/// </summary>
		private DateCriteriaCfg dcCfg;
		/// <summary>
		/// Background worker for the history fetch; Execute keeps it while it is busy so that a
		/// second fetch cannot start.
		/// </summary>
		private BackgroundWorker t;
		private SummaryReportItem srItem;
		/// <summary>
		/// The displayed result; ClearAlert and ExecuteMonitorV replace it when a reloaded result
		/// with the same Key is found.
		/// </summary>
		private DirectorySizeResultItem itemResult;
		#endregion //Private Members

		#region Component Designer generated code
		private System.ComponentModel.IContainer components = null;
		private ZedGraph.ZedGraphControl zed;
		private System.Windows.Forms.PictureBox pic;
		private AttributeValueListCtrl crCtrl;
		private AttributeValueListCtrl stateCtrl;
		private WaitingCtrl waitingCtrl;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.zed = new ZedGraph.ZedGraphControl();
			this.pic = new System.Windows.Forms.PictureBox();
			this.stateCtrl = new AttributeValueListCtrl();
			this.crCtrl = new AttributeValueListCtrl();
			this.waitingCtrl = new WaitingCtrl();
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
			this.zed.ScrollGrace = 0;
			this.zed.ScrollMaxX = 0;
			this.zed.ScrollMaxY = 0;
			this.zed.ScrollMaxY2 = 0;
			this.zed.ScrollMinX = 0;
			this.zed.ScrollMinY = 0;
			this.zed.ScrollMinY2 = 0;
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
			this.stateCtrl.Size = new System.Drawing.Size(208, 136);
			this.stateCtrl.TabIndex = 41;
			this.stateCtrl.Text = "";
			this.stateCtrl.ValueStringAlignment = System.Drawing.StringAlignment.Near;
			// 
			// crCtrl
			// 
			this.crCtrl.AttributeStringAlignment = System.Drawing.StringAlignment.Far;
			this.crCtrl.Location = new System.Drawing.Point(8, 160);
			this.crCtrl.Name = "crCtrl";
			this.crCtrl.Size = new System.Drawing.Size(232, 152);
			this.crCtrl.TabIndex = 40;
			this.crCtrl.Text = "Consumption Rate";
			this.crCtrl.Visible = false;
			// 
			// waitingCtrl
			// 
			this.waitingCtrl.Location = new System.Drawing.Point(248, 8);
			this.waitingCtrl.Name = "waitingCtrl";
			this.waitingCtrl.Size = new System.Drawing.Size(224, 304);
			this.waitingCtrl.TabIndex = 42;
			// 
			// DirectorySizeConsumptionRateCtrl
			// 
			this.Controls.Add(this.pic);
			this.Controls.Add(this.stateCtrl);
			this.Controls.Add(this.crCtrl);
			this.Controls.Add(this.waitingCtrl);
			this.Controls.Add(this.zed);
			this.Name = "DirectorySizeConsumptionRateCtrl";
			this.Size = new System.Drawing.Size(480, 320);
			((System.ComponentModel.ISupportInitialize)(this.pic)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#region Constructors
		public DirectorySizeConsumptionRateCtrl() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		#endregion //Constructors

		#region Initialize

		/// <summary>
		/// Stores the references and fills the state list straight away. An empty Key means there
		/// is no directory to query, so the waiting control is hidden and the chart and rate list
		/// stay hidden.
		/// </summary>
		public void Initialize(SummaryReportCfg cfg, SummaryReportItem srItem,
			DirectorySizeResultItem itemResult)
		{
			this.dats = cfg.ReportCfg.Dats;
			this.cfg = cfg;
			this.srItem = srItem;
			this.itemResult = itemResult;

			//set the state control with the specified item
			this.PopulateStateCtrl();

			//retrieve result from database if it exists
			if (String.IsNullOrEmpty(itemResult.Key))
			{
				this.waitingCtrl.Visible = false;
				return;
			}

			//execute retrieval from database
			this.Execute();
		}
		#endregion //Initialize

		#region CommandClick
		/// <summary>
		/// Returns true when the command was handled here and false so the caller can route it
		/// elsewhere. Edit.Properties and Edit.TemplateProperties both open the template
		/// properties.
		/// </summary>
		public bool CommandClick(BarCommandLinkEventArgs e)
		{
			switch (e.Command.FullName)
			{
				//edit menu
				case "Edit.HostProperties":
					this.ViewHostProperties();
					return true;
				case "Edit.Properties":
				case "Edit.TemplateProperties":
					this.ViewProperties();
					return true;

				//view
				case "View.MonitorDetail":
					this.ViewMonitorDetail();
					return true;

				//edit menu
				case "Edit.ClearAlert":
					this.ClearAlert();
					return true;

				//tools menu
				case "Tools.Execute":
					this.ExecuteMonitor();
					return true;
				case "Tools.ExecuteV":
					this.ExecuteMonitorV();
					return true;
			}

			return false;
		}
		#endregion //CommandClick

		#region OnMouseUp
		/// <summary>
		/// Lets a caller pass in a mouse-up event so it goes through the same context-menu handling
		/// as a direct click.
		/// </summary>
		public void CBOnMouseUp(MouseEventArgs e)
		{
			this.OnMouseUp(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);

			try
			{
				// Clear Alert is offered only when ShowClearAlert allows it. The menu is
				// registered with the main form's BarManager to be shown and removed right after
				// Show.
				if (e.Button == MouseButtons.Right)
				{
					List<BarCommandLink> links = new List<BarCommandLink>();
					links.Add(MainFormHelper.IMainForm.GetBarButtonLink( "View.MonitorDetail"));
					if (this.ShowClearAlert())
					{
						links.Add(MainFormHelper.IMainForm.GetBarButtonLink("Edit.ClearAlert"));
					}
					links.Add(MainFormHelper.IMainForm.GetBarButtonLink("Edit.HostProperties"));
					links.Add(MainFormHelper.IMainForm.GetBarButtonLink("Edit.TemplateProperties"));
					links.Add(MainFormHelper.IMainForm.GetBarButtonLink("Tools.Execute"));
					links.Add(MainFormHelper.IMainForm.GetBarButtonLink("Tools.ExecuteV"));

					PopupMenu menu = new PopupMenu("Popup");
					menu.CommandLinks.AddRange(links.ToArray());
					MainFormHelper.IMainForm.BarManager.PopupMenus.Add(menu);
					menu.Show(this, Control.MousePosition, false);
					MainFormHelper.IMainForm.BarManager.PopupMenus.Remove(menu);
				}
			}
			catch (Exception ex)
			{
				// Errors are shown in a message box instead of leaving the mouse handler.
				CBMessageBox.Show(ex);
			}
		}
		#endregion //OnMouseUp

		#region ClearAlert
		/// <summary>
		/// Clears the alert on the server, reloads the result and looks the directory up again by
		/// Key; if it is not found, the old itemResult stays shown. The history chart is not
		/// fetched again.
		/// </summary>
		private void ClearAlert()
		{
			this.dats.IpcClient.ClearAlert(srItem.HostCfg.Id, srItem.TemplateCfg.Id);
			//refresh data in memory
			this.srItem.LoadResult();
			DirectorySizeResultItem result = ((DirectorySizeResult)this.srItem.Result).GetResult(itemResult.Key) as DirectorySizeResultItem;
			if (result != null)
			{
				this.itemResult = result;
				this.PopulateStateCtrl();
			}

			//repopulate and redraw controls
			this.Invalidate();
		}
		#endregion //ClearAlert

		#region ShowClearAlert
		private bool ShowClearAlert()
		{
			// Relies on the order of MonitorStates: only states above Information count as an
			// alert to clear.
			if (this.itemResult.MonitorState > MonitorStates.Information)
				return true;
			else
				return false;
		}
		#endregion //ShowClearAlert

		#region ViewMonitorDetail
		private void ViewMonitorDetail()
		{
			TemplateFactory.ViewMonitorDetail(this.srItem.Container);
		}
		#endregion //ViewMonitorDetail

		#region ViewHostProperties
		private void ViewHostProperties()
		{
			new HostsCfgForm(srItem.HostCfg.Dats, srItem.HostCfg).ShowDialog(this);
		}
		#endregion //ViewHostProperties

		#region ViewProperties
		private void ViewProperties()
		{
			this.srItem.TemplateCfg.ViewProperties();
		}
		#endregion //ViewProperties

		#region ExecuteMonitor
		/// <summary>
		/// Only sends the execute request; unlike ExecuteMonitorV, it does not wait or reload the
		/// displayed result.
		/// </summary>
		private void ExecuteMonitor()
		{
			List<HostTemplateContainer> containers = new List<HostTemplateContainer>();
			containers.Add(this.srItem.Container);

			dats.IpcClient.ExecuteMonitors(containers);
		}
		#endregion //ExecuteMonitor

		#region ExecuteMonitorV
		/// <summary>
		/// Runs the monitor inside a modal observer form. After the dialog closes it reloads the
		/// result and refreshes the state text only if the same Key is still present.
		/// </summary>
		private void ExecuteMonitorV()
		{
			List<HostTemplateContainer> containers = new List<HostTemplateContainer>();
			containers.Add(this.srItem.Container);

			//this is not a background operation so we need to call the background
			//execution manually and then update the displayed information
			FunctionObserverForm frm = new FunctionObserverForm(
				new MonitorBackgroundWorker(dats, containers));
			frm.ShowDialog(MainFormHelper.IMainForm.ApplicationMainForm);

			//once the monitor has executed, then we will need to gather the new results
			this.srItem.LoadResult();
			DirectorySizeResultItem result = ((DirectorySizeResult)this.srItem.Result).GetResult(itemResult.Key) as DirectorySizeResultItem;
			if (result != null)
			{
				this.itemResult = result;

				//repopulate the texts					
				this.PopulateStateCtrl();

				//repopulate and redraw controls
				this.Invalidate();
			}
		}
		#endregion //ExecuteMonitorV


		#region PopulateStateCtrl
		private void PopulateStateCtrl()
		{
			pic.Image = ImageIndexHelper.GetDirectoryMonitorImage(itemResult.MonitorState);

			List<string[]> attributeValues = new List<string[]>();
			attributeValues.Add(new string[] {"State", itemResult.MonitorState.ToString()});
			attributeValues.Add(new string[] {"Host", srItem.HostCfg.ToString()});
			attributeValues.Add(new string[] {"Directory", itemResult.Key});
			if (itemResult.IsDataValid)
				attributeValues.Add(new string[] {"Size", itemResult.DirectorySizeString});
			attributeValues.Add(new string[] {"Time", itemResult.StartTimeString});
			
			string msg = itemResult.TriggerMessage;
			if (!String.IsNullOrEmpty(msg))
				attributeValues.Add(new string[] {"Message", msg});

			this.stateCtrl.SetAttributeValues(attributeValues);
		}
		#endregion //PopulateStateCtrl

		#region Execute
		/// <summary>
		/// Does nothing if a fetch is already running. The date range comes from the DirectorySize
		/// template options, or a default DateCriteriaCfg when none are set, and is anchored to the
		/// current time.
		/// </summary>
		void Execute()
		{
			//check to see if already executing
			if (t != null && t.IsBusy)
				return;

			this.zed.Visible = false;
			this.waitingCtrl.Wait(true);

			DirectorySizeSummaryReportTemplateOptionsCfg drCfg =
				cfg.GetTemplateOptionsCfg(TemplateTypes.DirectorySize)
				as DirectorySizeSummaryReportTemplateOptionsCfg;
			this.dcCfg = (drCfg == null) ? new DateCriteriaCfg() :
				drCfg.DateCriteriaCfg;
			dcCfg.UpdateTimes(DateTime.Now);

			//create new background worker
			t = new BackgroundWorker();
			t.DoWork += new DoWorkEventHandler(DoWork);
			t.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
			// ReportProgress throws unless this is set; progress events carry both the result and
			// any error back to the thread that started the worker.
			t.WorkerReportsProgress = true;
			t.RunWorkerAsync();
		}

		/// <summary>
		/// Queries history within dcCfg and drops informational records. With fewer than 2 left, it
		/// retries over the whole history, and if that still yields fewer than 2 it throws the
		/// not-enough-data message. Example: 1 record in range but 5 overall uses the 5.
		/// </summary>
		private void DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				List<BaseCollectionMonitorResultItem> items =
					dats.IpcClient.GetDiskMonitorHistory(srItem.HostCfg, srItem.TemplateCfg,
					itemResult.Key, dcCfg);

				items = ZedGraphHelper.RemoveInformationalRecords(items);

				//while we have nothing in our dates, try again without the dates
				if ((items == null || items.Count < 2))
				{
					items = dats.IpcClient.GetDiskMonitorHistory(srItem.HostCfg, srItem.TemplateCfg,
						itemResult.Key);

					items = ZedGraphHelper.RemoveInformationalRecords(items);

					if (items == null || items.Count < 2)
					{
						throw new Exception(Resources.STR_NOT_ENOUGH_DATA);
					}
				}

				//complete work
				t.ReportProgress(100, items);
			}
			catch (Exception ex)
			{
				// Errors go through the same progress channel; ProgressChanged tells them apart by
				// the type of UserState.
				t.ReportProgress(100, ex);
			}
		}

		/// <summary>
		/// A record list fills the rate list, using the same dcCfg, and the chart, then ends the
		/// waiting state. An exception is rethrown into the catch, which shows its message on the
		/// waiting control.
		/// </summary>
		private void ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			try
			{
				List<BaseCollectionMonitorResultItem> items = e.UserState as List<BaseCollectionMonitorResultItem>;
				if (items != null)
				{
					//get the attribute values
					ConsumptionRateHelper helper = new ConsumptionRateHelper(items, dcCfg);
					this.crCtrl.SetAttributeValues(helper.DirectoryAttributeValues);
					this.crCtrl.Visible = true;

					//draw our consumption rate chart
					ZedGraphHelper.PopulateDirectorySizeChart(
						new HostTemplateContainer(srItem.HostCfg, this.srItem.TemplateCfg),
						this.itemResult.Key,
						items,
						this.zed);

					//stop executing
					this.waitingCtrl.Complete();
				}
				else
				{
					Exception ex = e.UserState as Exception;
					if (ex != null)
						throw ex;
				}
			}
			catch (Exception ex)
			{
				this.waitingCtrl.Complete(ex.Message);
			}
		}
		#endregion //Execute
	}
}
