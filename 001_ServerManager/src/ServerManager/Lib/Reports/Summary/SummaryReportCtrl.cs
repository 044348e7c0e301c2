/*
 * Shows one summary report as a WinForms control: a header with the time, the report name or error
 * count and the distinct hosts, a toolbar bound to the main form's shared commands, and a
 * scrolling panel with one section per group of report items. Initialize must run first, because
 * it stores the data access object and configuration that every other member reads, then fills the
 * view through RefreshView. PopulateControls is the single place the panel is rebuilt: it drops
 * the old sections, groups the items and stacks a section per group by passing a running y offset
 * through the Add methods. Results arrive three ways: synchronously from RefreshView, through the
 * IPC completion event after Execute, or from a background worker behind a modal status form in
 * ExecuteV.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.DiskMonitors.DirectorySize;
using ServerManager.Lib.Templates.DiskMonitors.DiskSpace;
using ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize;
using ServerManager.Lib.Templates.ServerMonitors.Cpu;
using ServerManager.Lib.Templates.ServerMonitors.Memory;
using ServerManager.Lib.Templates.ServerMonitors.Ping;
using ServerManager.Lib.Templates.ServerMonitors.PerformanceCounter;

namespace ServerManager.Lib.Reports.Summary
{
	/// <summary>
	/// Derives from CBCtrl and overrides its Close; the owner hands it commands through
	/// CommandClick.
	/// </summary>
	public class SummaryReportCtrl : CBCtrl
	{
		/// <summary>
		/// Report configuration passed to Initialize; an Id of 0 hides the Execute and Properties
		/// toolbar links, skips the IPC subscription and turns Execute into a no-op.
		/// </summary>
		private ReportCfg cfg;
		/// <summary>
		/// The report's BaseCfg cast to SummaryReportCfg; when it is an ErrorReportCfg the header,
		/// data source and executed worker all switch to the error report variants.
		/// </summary>
		private SummaryReportCfg summaryReportCfg;
		private Dats dats;
		/// <summary>
		/// Items from the last PopulateControls call, exposed through Items; null until the first
		/// population.
		/// </summary>
		private List<SummaryReportItem> items;
		/// <summary>
		/// Kept so Close can remove the same delegate instance from the IPC event; a non-null value
		/// also marks that this control has already subscribed.
		/// </summary>
		private IpcClient.OnSummaryReportCompleteHandler onSummaryReportComplete;

		/// <summary>
		/// Vertical gap in pixels added after each section; with sections of heights 64 and 320
		/// they start at y 0 and 72, and the next would start at 400.
		/// </summary>
		public const int GROUP_BUFFER = 8;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox pic;
		private System.Windows.Forms.Label lblReportVal;
		private System.Windows.Forms.Label lblTimeVal;
		private System.Windows.Forms.Label lblReport;
		private System.Windows.Forms.Label lblTime;
		private System.Windows.Forms.ToolTip toolTip;
		private ServerManager.Lib.Forms.LoadingCircle lc;
		private System.Windows.Forms.Label lblHosts;
		private ActiproSoftware.UIStudio.Bar.ToolBar toolbar;
		private ActiproSoftware.UIStudio.Bar.BarManager barManager;
		private System.Windows.Forms.ImageList img;
		private System.Windows.Forms.ListBox lstHosts;
		private System.Windows.Forms.Panel pnl;

		/// <summary>
		/// Read by ExecutionComplete to decide whether the report icon reappears once the spinner
		/// stops; the icon starts hidden.
		/// </summary>
		private bool showIcon = true;
	
		public SummaryReportCtrl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Both casts throw InvalidCastException if baseCfg is not a ReportCfg or its BaseCfg is
		/// not a SummaryReportCfg.
		/// </summary>
		public void Initialize(Dats dats, BaseCfg baseCfg)
		{
			this.dats = dats;
			this.cfg = (ReportCfg)baseCfg;
			this.summaryReportCfg = (SummaryReportCfg)this.cfg.BaseCfg;

			// Placeholder timestamp; PopulateControls overwrites it with the time the items were
			// shown.
			lblTimeVal.Text = DateTime.Now.ToString();

			// Initialize the toolbar
			this.toolbar.CommandLinks.Clear();
			// Borrowing the main form's renderer and, below, its bar manager lets the command
			// names resolve to the main form's shared commands.
			this.toolbar.Renderer = MainFormHelper.IMainForm.BarManager.Renderer;

			List<BarCommandLink> commandLinks = new List<BarCommandLink>();
			// Execute and Edit.Properties need a report with a positive Id, matching the guard in
			// Execute.
			if (cfg.Id > 0)
				commandLinks.Add(MainFormHelper.IMainForm.GetBarButtonLink("Tools.Execute"));
			commandLinks.Add(MainFormHelper.IMainForm.GetBarButtonLink("Tools.ExecuteV"));
			if (cfg.Id > 0)
				commandLinks.Add(MainFormHelper.IMainForm.GetBeginBarButtonLink("Edit.Properties"));
			commandLinks.Add(MainFormHelper.IMainForm.GetBeginBarButtonLink("File.Save"));
			commandLinks.Add(MainFormHelper.IMainForm.GetBarButtonLink("File.Print"));
			commandLinks.Add(MainFormHelper.IMainForm.GetBarButtonLink("File.Email"));
			commandLinks.Add(MainFormHelper.IMainForm.GetBeginBarButtonLink("View.Refresh"));

			this.toolbar.BarManager = MainFormHelper.IMainForm.BarManager;
			this.toolbar.CommandLinks.AddRange(commandLinks.ToArray());
			// Forces a full repaint so the replaced links show at once.
			this.toolbar.Invalidate(ActiproSoftware.WinUICore.InvalidationLevels.All, ActiproSoftware.WinUICore.InvalidationTypes.All);

			// Report Specific Formatting
			if (summaryReportCfg is ErrorReportCfg)
			{
				this.pic.Image = Resources.critical_alpha;
				this.lblReport.Text = "Error Count:";
			}
			else if (cfg.Id == 0)
				lblReportVal.Text = cfg.Name;
			else
			{
				lblReportVal.Text = cfg.Name;

				// Prevents a second subscription when Initialize is called again on the same
				// control, which would otherwise deliver each result twice.
				if (onSummaryReportComplete == null)
				{
					this.onSummaryReportComplete = new IpcClient.OnSummaryReportCompleteHandler(IpcClient_OnSummaryReportComplete);
					dats.IpcClient.OnSummaryReportComplete += this.onSummaryReportComplete;
					// Completed executions of this report are then delivered through
					// IpcClient_OnSummaryReportComplete.
					dats.IpcClient.SubscribeToSummaryReportComplete(cfg);
				}
			}

			// Loads the current results synchronously so the view is filled before the first
			// execution finishes.
			this.RefreshView();
		}

		/// <summary>
		/// Unsubscribes from the IPC client whenever a configuration was set, detaches the handler
		/// only if one was attached, and then lets each section save its settings.
		/// </summary>
		public override void Close()
		{
			if (cfg != null)
				dats.IpcClient.UnSubscribeFromSummaryReportComplete(cfg);
			if (onSummaryReportComplete != null)
			{
				dats.IpcClient.OnSummaryReportComplete -= this.onSummaryReportComplete;
				this.onSummaryReportComplete = null;
			}

			foreach (Control c in pnl.Controls)
				if (c is BaseGroupCtrl)
					((BaseGroupCtrl)(c)).SaveSettings();
		}

		#region [ Public Properties ]

		/// <summary>
		/// Designer attributes make the property editable and serialized in the designer, with true
		/// as its default.
		/// </summary>
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DefaultValue(true)]
		public bool ShowIcon
		{
			get { return showIcon; }
			set { showIcon = value; }
		}

		#endregion

		/// <summary>
		/// Swaps in a new configuration object for the same report, refreshes the shown name and
		/// passes the new summary configuration to every section in the panel.
		/// </summary>
		public void SynchronizePointerObject(ReportCfg cfg)
		{
			this.cfg = cfg;
			this.summaryReportCfg = (SummaryReportCfg)this.cfg.BaseCfg;
			this.lblReportVal.Text = cfg.Name;

			foreach (BaseGroupCtrl c in pnl.Controls)
				c.SynchronizePointerObject(summaryReportCfg);
		}

		/// <summary>
		/// Asks each section to resynchronize itself without supplying a new configuration.
		/// </summary>
		public void SynchronizePointerObject()
		{
			foreach (BaseGroupCtrl c in pnl.Controls)
				c.SynchronizePointerObject();
		}


		#region [ ICommandClick Overrides ]

		/// <summary>
		/// The focused child control gets the first chance at the command; only if it declines are
		/// the four commands below handled here. Any other command, including File.Save, File.Print
		/// and File.Email from this toolbar, returns false.
		/// </summary>
		public bool CommandClick(BarCommandLinkEventArgs e)
		{
			Control c = this.GetFocusedControl();
			if (c != null && (c is ICommandClick) && ((ICommandClick)c).CommandClick(e))
				return true;

			switch (e.Command.FullName)
			{
				case "Edit.Properties":
					this.ViewProperties();
					return true;
				case "View.Refresh":
					this.RefreshView();
					return true;
				case "Tools.Execute":
					this.Execute();
					return true;
				case "Tools.ExecuteV":
					this.ExecuteV();
					return true;
				default:
					return false;
			}
		}

		#endregion

		#region [ IpcClient Event Handlers ] ...

		/// <summary>
		/// The event is raised for every subscribed report, so results for a different Id are
		/// ignored. When called off the UI thread it re-posts itself with the same arguments
		/// through BeginInvoke and returns; on the UI thread it populates only while visible, shows
		/// any error in a message box and always stops the spinner that Execute started.
		/// </summary>
		private void IpcClient_OnSummaryReportComplete(object sender, ReportCfg cfg, List<SummaryReportItem> srItems)
		{
			if (this.cfg.Id == cfg.Id)
			{
				if (this.InvokeRequired)
					this.BeginInvoke(new IpcClient.OnSummaryReportCompleteHandler(this.IpcClient_OnSummaryReportComplete), new object[] { sender, cfg, srItems });
				else
				{
					try
					{
						if (this.Visible)
							this.PopulateControls(srItems);
					}
					catch (Exception ex)
					{
						CBMessageBox.Show(ex);
					}
					this.ExecutionComplete();
				}
			}
		}
		
		#endregion


		/// <summary>
		/// Passes focus from the panel to its first section, if there is one.
		/// </summary>
		private void pnl_Enter(object sender, EventArgs e)
		{
			if (pnl.Controls.Count > 0)
				pnl.Controls[0].Focus();
		}

		/// <summary>
		/// Click handler for the header labels and the spinner; moves focus to the section panel.
		/// </summary>
		private void SetFocus(object sender, EventArgs e)
		{
			pnl.Focus();
		}

		/// <summary>
		/// Rebuilds the whole view from items; the stored list, the host list and the sections all
		/// reflect only the latest call.
		/// </summary>
		private void PopulateControls(List<SummaryReportItem> items)
		{
			this.items = items;
			lblTimeVal.Text = DateTime.Now.ToString();

			this.lstHosts.Items.Clear();
			// The old sections are copied out and the collection cleared before disposal, so no
			// control is disposed while still being enumerated from the live collection.
			Control[] oldCtrls = new Control[this.pnl.Controls.Count];
			this.pnl.Controls.CopyTo(oldCtrls, 0);
			this.pnl.Controls.Clear();
			foreach (Control oldCtrl in oldCtrls)
				oldCtrl.Dispose();

			// Hosts are listed by display text, sorted and deduplicated, so two hosts with the
			// same text show once.
			IEnumerable<string> hosts = (from i in items
										 orderby i.HostCfg.ToString()
										 select i.HostCfg.ToString()).Distinct();
			this.lstHosts.Items.AddRange(hosts.ToArray());

			int y = 0;

			if (this.summaryReportCfg is ErrorReportCfg)
			{
				// For error reports the value label shows the number of items, for example "5" for
				// five items.
				lblReportVal.Text = items.Count.ToString();
			}

			// With any GroupBy value other than the three handled below, no sections are added and
			// the panel stays empty.
			if (this.summaryReportCfg.GroupBy == GroupBys.Host)
			{
				Dictionary<HostCfg, List<SummaryReportItem>> groups = new Dictionary<HostCfg, List<SummaryReportItem>>();

				// One group per distinct HostCfg, each holding that host's items; host groups
				// always use the generic section whatever the templates are.
				foreach (HostCfg host in (from i in items select i.HostCfg).Distinct())
					groups.Add(host, items.Where(i => i.HostCfg == host).ToList());

				foreach (KeyValuePair<HostCfg, List<SummaryReportItem>> group in groups)
				{
					y = this.AddGenericGroupCtrl(y, group.Value);
					y += GROUP_BUFFER;
				}
			}
			else if (this.summaryReportCfg.GroupBy == GroupBys.Template)
			{
				Dictionary<TemplateCfg, List<SummaryReportItem>> groups = new Dictionary<TemplateCfg, List<SummaryReportItem>>();

				foreach (TemplateCfg template in (from i in items select i.TemplateCfg).Distinct())
					groups.Add(template, items.Where(i => i.TemplateCfg == template).ToList());

				foreach (KeyValuePair<TemplateCfg, List<SummaryReportItem>> group in groups)
				{
					// Chooses the section type from the template's type; types not listed fall
					// back to the generic section. The mapping matches the TemplateType branch
					// below.
					switch (group.Key.BaseCfg.Type)
					{
						case TemplateTypes.Defrag:
							y = this.AddDefragGroupCtrl(y, group.Value);
							break;
						case TemplateTypes.DirectoryCleaner:
							y = this.AddDirectoryCleanerGroupCtrl(y, group.Value);
							break;
						case TemplateTypes.FileConsolidation:
							y = this.AddFileConsolidationGroupCtrl(y, group.Value);
							break;
						case TemplateTypes.DirectorySize:
							y = this.AddDirectorySizeGroupCtrl(y, group.Value);
							break;
						case TemplateTypes.DirectoryWatcher:
							y = this.AddDirectoryWatcherGroupCtrl(y, group.Value);
							break;
						case TemplateTypes.DiskSpace:
							y = this.AddDiskSpaceGroupCtrl(y, group.Value);
							break;
						case TemplateTypes.FileCount:
							y = this.AddFileCountGroupCtrl(y, group.Value);
							break;
						case TemplateTypes.FileSize:
							y = this.AddFileSizeGroupCtrl(y, group.Value);
							break;
						case TemplateTypes.Smart:
							y = this.AddSmartGroupCtrl(y, group.Value);
							break;
						case TemplateTypes.Ping:
							y = this.AddPingChartGroupCtrl(y, group.Value);
							break;
						case TemplateTypes.PerformanceCounter:
							y = this.AddPerformanceCounterChartGroupCtrl(y, group.Value);
							break;
						case TemplateTypes.Cpu:
							y = this.AddCpuGroupCtrl(y, group.Value);
							break;
						case TemplateTypes.Memory:
							y = this.AddMemoryGroupCtrl(y, group.Value);
							break;
						case TemplateTypes.WindowsSslCertExpiration:
							y = this.AddWindowsSslCertExpirationGroupCtrl(y, group.Value);
							break;
						case TemplateTypes.DigitalSignatureExpiration:
							y = this.AddDigitalSignatureExpirationGroupCtrl(y, group.Value);
							break;
						case TemplateTypes.AccountLockout:
							y = this.AddAccountLockoutGroupCtrl(y, group.Value);
							break;
						default:
							y = this.AddGenericGroupCtrl(y, group.Value);
							break;
					}

					// Spacing is added even after the last section, leaving a gap at the bottom of
					// the scroll area.
					y += GROUP_BUFFER;
				}
			}
			else if (this.summaryReportCfg.GroupBy == GroupBys.TemplateType)
			{
				// Grouping by type merges every template of one type into a single section instead
				// of one per template.
				Dictionary<TemplateTypes, List<SummaryReportItem>> groups = new Dictionary<TemplateTypes, List<SummaryReportItem>>();

				foreach (TemplateTypes templateType in (from i in items select i.TemplateCfg.BaseCfg.Type).Distinct())
					groups.Add(templateType, items.Where(i => i.TemplateCfg.BaseCfg.Type == templateType).ToList());

				foreach (KeyValuePair<TemplateTypes, List<SummaryReportItem>> group in groups)
				{
					switch (group.Key)
					{
						case TemplateTypes.Defrag:
							y = this.AddDefragGroupCtrl(y, group.Value);
							break;
						case TemplateTypes.DirectoryCleaner:
							y = this.AddDirectoryCleanerGroupCtrl(y, group.Value);
							break;
						case TemplateTypes.FileConsolidation:
							y = this.AddFileConsolidationGroupCtrl(y, group.Value);
							break;
						case TemplateTypes.DirectorySize:
							y = this.AddDirectorySizeGroupCtrl(y, group.Value);
							break;
						case TemplateTypes.DirectoryWatcher:
							y = this.AddDirectoryWatcherGroupCtrl(y, group.Value);
							break;
						case TemplateTypes.DiskSpace:
							y = this.AddDiskSpaceGroupCtrl(y, group.Value);
							break;
						case TemplateTypes.FileCount:
							y = this.AddFileCountGroupCtrl(y, group.Value);
							break;
						case TemplateTypes.FileSize:
							y = this.AddFileSizeGroupCtrl(y, group.Value);
							break;
						case TemplateTypes.Smart:
							y = this.AddSmartGroupCtrl(y, group.Value);
							break;
						case TemplateTypes.Ping:
							y = this.AddPingChartGroupCtrl(y, group.Value);
							break;
						case TemplateTypes.PerformanceCounter:
							y = this.AddPerformanceCounterChartGroupCtrl(y, group.Value);
							break;
						case TemplateTypes.Cpu:
							y = this.AddCpuGroupCtrl(y, group.Value);
							break;
						case TemplateTypes.Memory:
							y = this.AddMemoryGroupCtrl(y, group.Value);
							break;
						case TemplateTypes.WindowsSslCertExpiration:
							y = this.AddWindowsSslCertExpirationGroupCtrl(y, group.Value);
							break;
						case TemplateTypes.DigitalSignatureExpiration:
							y = this.AddDigitalSignatureExpirationGroupCtrl(y, group.Value);
							break;
						case TemplateTypes.AccountLockout:
							y = this.AddAccountLockoutGroupCtrl(y, group.Value);
							break;
						default:
							y = this.AddGenericGroupCtrl(y, group.Value);
							break;
					}

					y += GROUP_BUFFER;
				}
			}

			// Once the sections overflow the panel, its scroll bar narrows the ones sized before it
			// showed, and their lists then need a horizontal scroll bar over their rows; each
			// section takes its ideal height again at the final width and those below move down.
			int shift = 0;
			// Relies on the panel's controls being in the order they were added, which is top to
			// bottom. Example: sections at 0 and 72 with heights 64; if the first's ideal height
			// is 80 it grows by 16 and the second moves to 88, and that 16 carries on to every
			// later section.
			foreach (BaseGroupCtrl ctrl in this.pnl.Controls)
			{
				ctrl.Top += shift;
				shift += ctrl.IdealHeight - ctrl.Height;
				ctrl.Height = ctrl.IdealHeight;
			}
		}

		/// <summary>
		/// Every Add method follows this pattern: anchor to track the panel width, place at y at
		/// full control width with a starting height, add to the panel before Initialize, then read
		/// the height after Initialize so any resize it makes is counted in the returned next y.
		/// </summary>
		private int AddDefragGroupCtrl(int y, List<SummaryReportItem> items)
		{
			DefragGroupCtrl ctrl = new DefragGroupCtrl();
			ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			ctrl.Location = new Point(0, y);
			ctrl.Size = new Size(this.Width, 64);
			this.pnl.Controls.Add(ctrl);

			ctrl.Initialize(this, this.summaryReportCfg, items);

			return y + ctrl.Height;
		}

		private int AddDirectoryCleanerGroupCtrl(int y, List<SummaryReportItem> items)
		{
			DirectoryCleanerGroupCtrl ctrl = new DirectoryCleanerGroupCtrl();
			ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			ctrl.Location = new Point(0, y);
			ctrl.Size = new Size(this.Width, 64);
			this.pnl.Controls.Add(ctrl);

			ctrl.Initialize(this, this.summaryReportCfg, items);

			return y + ctrl.Height;
		}

		private int AddFileConsolidationGroupCtrl(int y, List<SummaryReportItem> items)
		{
			FileConsolidationGroupCtrl ctrl = new FileConsolidationGroupCtrl();
			ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			ctrl.Location = new Point(0, y);
			ctrl.Size = new Size(this.Width, 64);
			this.pnl.Controls.Add(ctrl);

			ctrl.Initialize(this, this.summaryReportCfg, items);

			return y + ctrl.Height;
		}

		/// <summary>
		/// Can stack up to two sections: a sub-directory section when the report was not canceled,
		/// runs the monitor and has ShowSubDirectories set, and a consumption rate section when
		/// ShowConsumptionRate is set. The standard section is added only if neither applied, for
		/// example when the options object is missing or not of this type.
		/// </summary>
		private int AddDirectorySizeGroupCtrl(int y, List<SummaryReportItem> items)
		{
			DirectorySizeSummaryReportTemplateOptionsCfg cfg = this.summaryReportCfg.GetTemplateOptionsCfg(TemplateTypes.DirectorySize) as DirectorySizeSummaryReportTemplateOptionsCfg;

			bool createStandardCtrl = true;
			if (!this.summaryReportCfg.Canceled && this.summaryReportCfg.ExecuteMonitor && cfg != null && cfg.ShowSubDirectories)
			{
				y = this.AddSubDirectorySizeGroupCtrl(y, items);
				createStandardCtrl = false;
			}

			if (cfg != null && cfg.ShowConsumptionRate)
			{
				y = this.AddDirectorySizeConsumptionRateGroupCtrl(y, items);
				createStandardCtrl = false;
			}

			if (createStandardCtrl)
			{
				DirectorySizeGroupCtrl ctrl = new DirectorySizeGroupCtrl();
				ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				ctrl.Location = new Point(0, y);
				ctrl.Size = new Size(this.Width, 64);
				this.pnl.Controls.Add(ctrl);

				ctrl.Initialize(this, this.summaryReportCfg, items);
				y += ctrl.Height;

			}
			return y;
		}

		/// <summary>
		/// Consumption rate, chart and history sections start at 320 pixels instead of 64.
		/// </summary>
		private int AddDirectorySizeConsumptionRateGroupCtrl(int y, List<SummaryReportItem> items)
		{
			DirectorySizeConsumptionRateGroupCtrl ctrl = new DirectorySizeConsumptionRateGroupCtrl();
			ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			ctrl.Location = new Point(0, y);
			ctrl.Size = new Size(this.Width, 320);
			this.pnl.Controls.Add(ctrl);

			ctrl.Initialize(this, this.summaryReportCfg, items);

			return y + ctrl.Height;
		}

		private int AddSubDirectorySizeGroupCtrl(int y, List<SummaryReportItem> items)
		{
			SubDirectorySizeGroupCtrl ctrl = new SubDirectorySizeGroupCtrl();
			ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			ctrl.Location = new Point(0, y);
			ctrl.Size = new Size(this.Width, 64);
			this.pnl.Controls.Add(ctrl);

			ctrl.Initialize(this, this.summaryReportCfg, items);

			return y + ctrl.Height;
		}

		/// <summary>
		/// ShowConsumptionRate chooses the consumption rate section in place of the standard one; a
		/// missing or mistyped options object gives the standard section.
		/// </summary>
		private int AddDiskSpaceGroupCtrl(int y, List<SummaryReportItem> items)
		{
			DiskSpaceSummaryReportTemplateOptionsCfg cfg = this.summaryReportCfg.GetTemplateOptionsCfg(TemplateTypes.DiskSpace) as DiskSpaceSummaryReportTemplateOptionsCfg;
			if (cfg != null && cfg.ShowConsumptionRate)
				return this.AddDiskSpaceConsumptionRateGroupCtrl(y, items);
			else
			{
				DiskSpaceGroupCtrl ctrl = new DiskSpaceGroupCtrl();
				ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				ctrl.Location = new Point(0, y);
				ctrl.Size = new Size(this.Width, 64);
				this.pnl.Controls.Add(ctrl);

				ctrl.Initialize(this, this.summaryReportCfg, items);

				return y + ctrl.Height;
			}
		}

		private int AddDiskSpaceConsumptionRateGroupCtrl(int y, List<SummaryReportItem> items)
		{
			DiskSpaceConsumptionRateGroupCtrl ctrl = new DiskSpaceConsumptionRateGroupCtrl();
			ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			ctrl.Location = new Point(0, y);
			ctrl.Size = new Size(this.Width, 320);
			this.pnl.Controls.Add(ctrl);

			ctrl.Initialize(this, this.summaryReportCfg, items);

			return y + ctrl.Height;
		}

		private int AddDirectoryWatcherGroupCtrl(int y, List<SummaryReportItem> items)
		{
			DirectoryWatcherGroupCtrl ctrl = new DirectoryWatcherGroupCtrl();
			ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			ctrl.Location = new Point(0, y);
			ctrl.Size = new Size(this.Width, 64);
			this.pnl.Controls.Add(ctrl);

			ctrl.Initialize(this, this.summaryReportCfg, items);

			return y + ctrl.Height;
		}

		private int AddFileCountGroupCtrl(int y, List<SummaryReportItem> items)
		{
			FileCountGroupCtrl ctrl = new FileCountGroupCtrl();
			ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			ctrl.Location = new Point(0, y);
			ctrl.Size = new Size(this.Width, 64);
			this.pnl.Controls.Add(ctrl);

			ctrl.Initialize(this, this.summaryReportCfg, items);

			return y + ctrl.Height;
		}

		/// <summary>
		/// ShowChart chooses the chart section in place of the standard file size section.
		/// </summary>
		private int AddFileSizeGroupCtrl(int y, List<SummaryReportItem> items)
		{
			FileSizeSummaryReportTemplateOptionsCfg cfg = this.summaryReportCfg.GetTemplateOptionsCfg(TemplateTypes.FileSize) as FileSizeSummaryReportTemplateOptionsCfg;
			if (cfg != null && cfg.ShowChart)
				return this.AddFileSizeChartGroupCtrl(y, items);
			else
			{
				FileSizeGroupCtrl ctrl = new FileSizeGroupCtrl();
				ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				ctrl.Location = new Point(0, y);
				ctrl.Size = new Size(this.Width, 64);
				this.pnl.Controls.Add(ctrl);

				ctrl.Initialize(this, this.summaryReportCfg, items);

				return y + ctrl.Height;
			}
		}

		private int AddFileSizeChartGroupCtrl(int y, List<SummaryReportItem> items)
		{
			FileSizeChartGroupCtrl ctrl = new FileSizeChartGroupCtrl();
			ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			ctrl.Location = new Point(0, y);
			ctrl.Size = new Size(this.Width, 320);
			this.pnl.Controls.Add(ctrl);

			ctrl.Initialize(this, this.summaryReportCfg, items);

			return y + ctrl.Height;
		}

		private int AddSmartGroupCtrl(int y, List<SummaryReportItem> items)
		{
			SmartGroupCtrl ctrl = new SmartGroupCtrl();
			ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			ctrl.Location = new Point(0, y);
			ctrl.Size = new Size(this.Width, 64);
			this.pnl.Controls.Add(ctrl);

			ctrl.Initialize(this, this.summaryReportCfg, items);

			return y + ctrl.Height;
		}

		/// <summary>
		/// Without ShowChart, ping groups use the generic section rather than a ping specific one.
		/// </summary>
		private int AddPingChartGroupCtrl(int y, List<SummaryReportItem> items)
		{
			PingSummaryReportTemplateOptionsCfg cfg = this.summaryReportCfg.GetTemplateOptionsCfg(TemplateTypes.Ping) as PingSummaryReportTemplateOptionsCfg;
			if (cfg != null && cfg.ShowChart)
			{
				PingChartGroupCtrl ctrl = new PingChartGroupCtrl();
				ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				ctrl.Location = new Point(0, y);
				ctrl.Size = new Size(this.Width, 64);
				this.pnl.Controls.Add(ctrl);

				ctrl.Initialize(this, this.summaryReportCfg, items);

				return y + ctrl.Height;
			}
			else
				return this.AddGenericGroupCtrl(y, items);
		}

		/// <summary>
		/// Same choice as for ping: chart section with ShowChart, generic section otherwise.
		/// </summary>
		private int AddPerformanceCounterChartGroupCtrl(int y, List<SummaryReportItem> items)
		{
			PerformanceCounterSummaryReportTemplateOptionsCfg cfg = this.summaryReportCfg.GetTemplateOptionsCfg(TemplateTypes.PerformanceCounter) as PerformanceCounterSummaryReportTemplateOptionsCfg;
			if (cfg != null && cfg.ShowChart)
			{
				PerformanceCounterChartGroupCtrl ctrl = new PerformanceCounterChartGroupCtrl();
				ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				ctrl.Location = new Point(0, y);
				ctrl.Size = new Size(this.Width, 64);
				this.pnl.Controls.Add(ctrl);

				ctrl.Initialize(this, this.summaryReportCfg, items);

				return y + ctrl.Height;
			}
			else
				return this.AddGenericGroupCtrl(y, items);
		}

		/// <summary>
		/// ShowHistory replaces the standard CPU section with the history section.
		/// </summary>
		private int AddCpuGroupCtrl(int y, List<SummaryReportItem> items)
		{
			CpuSummaryReportTemplateOptionsCfg cfg = this.summaryReportCfg.GetTemplateOptionsCfg(TemplateTypes.Cpu) as CpuSummaryReportTemplateOptionsCfg;
			if (cfg != null && cfg.ShowHistory)
				return this.AddCpuHistoryGroupCtrl(y, items);

			CpuGroupCtrl ctrl = new CpuGroupCtrl();
			ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			ctrl.Location = new Point(0, y);
			ctrl.Size = new Size(this.Width, 64);
			this.pnl.Controls.Add(ctrl);

			ctrl.Initialize(this, this.summaryReportCfg, items);

			return y + ctrl.Height;
		}

		private int AddCpuHistoryGroupCtrl(int y, List<SummaryReportItem> items)
		{
			CpuHistoryGroupCtrl ctrl = new CpuHistoryGroupCtrl();
			ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			ctrl.Location = new Point(0, y);
			ctrl.Size = new Size(this.Width, 320);
			this.pnl.Controls.Add(ctrl);

			ctrl.Initialize(this, this.summaryReportCfg, items);

			return y + ctrl.Height;
		}

		/// <summary>
		/// ShowHistory replaces the standard memory section with the history section.
		/// </summary>
		private int AddMemoryGroupCtrl(int y, List<SummaryReportItem> items)
		{
			MemorySummaryReportTemplateOptionsCfg cfg = this.summaryReportCfg.GetTemplateOptionsCfg(TemplateTypes.Memory) as MemorySummaryReportTemplateOptionsCfg;
			if (cfg != null && cfg.ShowHistory)
				return this.AddMemoryHistoryGroupCtrl(y, items);
			else
			{
				MemoryGroupCtrl ctrl = new MemoryGroupCtrl();
				ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				ctrl.Location = new Point(0, y);
				ctrl.Size = new Size(this.Width, 64);
				this.pnl.Controls.Add(ctrl);

				ctrl.Initialize(this, this.summaryReportCfg, items);

				return y + ctrl.Height;
			}
		}

		private int AddMemoryHistoryGroupCtrl(int y, List<SummaryReportItem> items)
		{
			MemoryHistoryGroupCtrl ctrl = new MemoryHistoryGroupCtrl();
			ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			ctrl.Location = new Point(0, y);
			ctrl.Size = new Size(this.Width, 320);
			this.pnl.Controls.Add(ctrl);

			ctrl.Initialize(this, this.summaryReportCfg, items);

			return y + ctrl.Height;
		}

		private int AddWindowsSslCertExpirationGroupCtrl(int y, List<SummaryReportItem> items)
		{
			WindowsSslCertExpirationGroupCtrl ctrl = new WindowsSslCertExpirationGroupCtrl();
			ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			ctrl.Location = new Point(0, y);
			ctrl.Size = new Size(this.Width, 64);
			this.pnl.Controls.Add(ctrl);

			ctrl.Initialize(this, this.summaryReportCfg, items);

			return y + ctrl.Height;
		}

		private int AddDigitalSignatureExpirationGroupCtrl(int y, List<SummaryReportItem> items)
		{
			DigitalSignatureExpirationGroupCtrl ctrl = new DigitalSignatureExpirationGroupCtrl();
			ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			ctrl.Location = new Point(0, y);
			ctrl.Size = new Size(this.Width, 64);
			this.pnl.Controls.Add(ctrl);

			ctrl.Initialize(this, this.summaryReportCfg, items);

			return y + ctrl.Height;
		}

		private int AddAccountLockoutGroupCtrl(int y, List<SummaryReportItem> items)
		{
			AccountLockoutGroupCtrl ctrl = new AccountLockoutGroupCtrl();
			ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			ctrl.Location = new Point(0, y);
			ctrl.Size = new Size(this.Width, 64);
			this.pnl.Controls.Add(ctrl);

			ctrl.Initialize(this, this.summaryReportCfg, items);

			return y + ctrl.Height;
		}

		/// <summary>
		/// Fallback section used for host grouping, unknown template types and ping or performance
		/// counter groups without a chart.
		/// </summary>
		private int AddGenericGroupCtrl(int y, List<SummaryReportItem> items)
		{
			GenericGroupCtrl ctrl = new GenericGroupCtrl();
			ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			ctrl.Location = new Point(0, y);
			ctrl.Size = new Size(this.Width, 64);
			this.pnl.Controls.Add(ctrl);

			ctrl.Initialize(this, this.summaryReportCfg, items);

			return y + ctrl.Height;
        }

        #region [ Execution Methods ] ...

        /// <summary>
        /// The spinner sits at the same spot and size as the icon, so the icon is hidden while it
        /// runs; any exception here is swallowed so a UI glitch cannot abort the caller.
        /// </summary>
        private void SetExecuting()
		{
			try
			{
				if (this.pic.Visible)
					this.pic.Visible = false;

				this.lc.Active = true;
				this.lc.Visible = true;
			}
			catch (Exception)
			{ }
		}

		/// <summary>
		/// Reverses SetExecuting; the icon comes back only when ShowIcon is true, and exceptions
		/// are swallowed as there.
		/// </summary>
		private void ExecutionComplete()
		{
			try
			{
				this.lc.Active = false;
				this.lc.Visible = false;

				if (this.showIcon)
					this.pic.Visible = true;
			}
			catch (Exception)
			{ }
		}

		#endregion
		
		/// <summary>
		/// Fetches results synchronously through the IPC client and rebuilds the view; the finally
		/// block stops the spinner even when the fetch or population throws, and the exception
		/// still reaches the caller.
		/// </summary>
		public void RefreshView()
		{
			try
			{
				this.SetExecuting();

				if (this.summaryReportCfg is ErrorReportCfg)
				{
					this.PopulateControls(this.dats.IpcClient.GetErrorReport());
				}
				else
				{
					this.PopulateControls(this.dats.IpcClient.GetSummaryReport(this.cfg));
				}
			}
			finally
			{
				this.ExecutionComplete();
			}
		}

		/// <summary>
		/// Only starts the spinner and sends the request; the spinner is stopped and the view
		/// rebuilt when the completion event for this report's Id arrives.
		/// </summary>
		private void Execute()
		{
			if (cfg.Id == 0)
				return;

			this.SetExecuting();
			dats.IpcClient.Execute(cfg);
		}

		/// <summary>
		/// Runs the report through a background worker shown in a modal status form and rebuilds
		/// the view only if the form closes with OK; a cancelled or failed run leaves the current
		/// view. The finally block restores the default cursor on every path.
		/// </summary>
		public void ExecuteV()
		{
			try
			{
				if (this.summaryReportCfg is ErrorReportCfg)
				{
					RefreshErrorReportBackgroundWorker worker = new RefreshErrorReportBackgroundWorker(this.dats);
					ReportBackgroundStatusForm form = new ReportBackgroundStatusForm(worker);
					if (form.ShowDialog() == DialogResult.OK)
					{
						this.SetWaitCursor();
						PopulateControls(worker.Items);
					}
				}
				else
				{
					SummaryReportBackgroundWorker worker = new SummaryReportBackgroundWorker(this.cfg);
					ReportBackgroundStatusForm form = new ReportBackgroundStatusForm(worker);
					if (form.ShowDialog() == DialogResult.OK)
					{
						this.SetWaitCursor();
						PopulateControls(worker.Items);
					}
				}
			}
			finally
			{
				SetDefaultCursor();
			}
		}

		private void ViewProperties()
		{
			ReportFactory.ViewProperties(this.cfg);
		}

		/// <summary>
		/// Items from the most recent population; null before the first.
		/// </summary>
		public List<SummaryReportItem> Items
		{
			get { return this.items; }
		}

		#region Windows Form Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer's component container, which owns the tooltip, bar manager and
			// image list.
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SummaryReportCtrl));
			this.pic = new System.Windows.Forms.PictureBox();
			this.lblHosts = new System.Windows.Forms.Label();
			this.lblReportVal = new System.Windows.Forms.Label();
			this.lblTimeVal = new System.Windows.Forms.Label();
			this.lblReport = new System.Windows.Forms.Label();
			this.lblTime = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.toolbar = new ActiproSoftware.UIStudio.Bar.ToolBar();
			this.barManager = new ActiproSoftware.UIStudio.Bar.BarManager(this.components);
			this.lc = new ServerManager.Lib.Forms.LoadingCircle();
			this.img = new System.Windows.Forms.ImageList(this.components);
			this.lstHosts = new System.Windows.Forms.ListBox();
			this.pnl = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.pic)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
			this.SuspendLayout();
			// 
			// pic
			// 
			this.pic.Image = global::ServerManager.Lib.Properties.Resources.report;
			this.pic.Location = new System.Drawing.Point(4, 4);
			this.pic.Name = "pic";
			this.pic.Size = new System.Drawing.Size(32, 32);
			this.pic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pic.TabIndex = 7;
			this.pic.TabStop = false;
			this.pic.Visible = false;
			// 
			// lblHosts
			// 
			this.lblHosts.AutoSize = true;
			this.lblHosts.ForeColor = System.Drawing.Color.RoyalBlue;
			this.lblHosts.Location = new System.Drawing.Point(56, 40);
			this.lblHosts.Name = "lblHosts";
			this.lblHosts.Size = new System.Drawing.Size(37, 13);
			this.lblHosts.TabIndex = 5;
			this.lblHosts.Text = "Hosts:";
			this.lblHosts.Click += new System.EventHandler(this.SetFocus);
			// 
			// lblReportVal
			// 
			this.lblReportVal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblReportVal.AutoEllipsis = true;
			this.lblReportVal.Location = new System.Drawing.Point(128, 24);
			this.lblReportVal.Name = "lblReportVal";
			this.lblReportVal.Size = new System.Drawing.Size(504, 16);
			this.lblReportVal.TabIndex = 4;
			this.lblReportVal.Click += new System.EventHandler(this.SetFocus);
			// 
			// lblTimeVal
			// 
			this.lblTimeVal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblTimeVal.AutoEllipsis = true;
			this.lblTimeVal.Location = new System.Drawing.Point(128, 8);
			this.lblTimeVal.Name = "lblTimeVal";
			this.lblTimeVal.Size = new System.Drawing.Size(504, 16);
			this.lblTimeVal.TabIndex = 2;
			this.lblTimeVal.Click += new System.EventHandler(this.SetFocus);
			// 
			// lblReport
			// 
			this.lblReport.AutoSize = true;
			this.lblReport.ForeColor = System.Drawing.Color.RoyalBlue;
			this.lblReport.Location = new System.Drawing.Point(56, 24);
			this.lblReport.Name = "lblReport";
			this.lblReport.Size = new System.Drawing.Size(42, 13);
			this.lblReport.TabIndex = 3;
			this.lblReport.Text = "Report:";
			this.lblReport.Click += new System.EventHandler(this.SetFocus);
			// 
			// lblTime
			// 
			this.lblTime.AutoSize = true;
			this.lblTime.ForeColor = System.Drawing.Color.RoyalBlue;
			this.lblTime.Location = new System.Drawing.Point(56, 8);
			this.lblTime.Name = "lblTime";
			this.lblTime.Size = new System.Drawing.Size(33, 13);
			this.lblTime.TabIndex = 1;
			this.lblTime.Text = "Time:";
			this.lblTime.Click += new System.EventHandler(this.SetFocus);
			// 
			// toolbar
			// 
			this.toolbar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.toolbar.BarManager = this.barManager;
			this.toolbar.Location = new System.Drawing.Point(0, 120);
			this.toolbar.Name = "toolbar";
			this.toolbar.Size = new System.Drawing.Size(640, 23);
			this.toolbar.TabIndex = 7;
			this.toolbar.Text = "Tool Bar";
			// 
			// lc
			// 
			this.lc.Active = false;
			this.lc.ActiveColor = System.Drawing.Color.DarkGray;
			this.lc.Color = System.Drawing.Color.DarkGray;
			this.lc.InnerCircleRadius = 5;
			this.lc.Location = new System.Drawing.Point(4, 4);
			this.lc.Name = "lc";
			this.lc.NumberSpoke = 12;
			this.lc.OuterCircleRadius = 11;
			this.lc.RotationSpeed = 100;
			this.lc.Size = new System.Drawing.Size(32, 32);
			this.lc.SpokeThickness = 2;
			this.lc.StylePreset = ServerManager.Lib.Forms.LoadingCircle.StylePresets.MacOSX;
			this.lc.TabIndex = 19;
			this.lc.Text = "loadingCircle1";
			this.lc.Visible = false;
			this.lc.Click += new System.EventHandler(this.SetFocus);
			// 
			// img
			// 
			this.img.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("img.ImageStream")));
			this.img.TransparentColor = System.Drawing.Color.Transparent;
			this.img.Images.SetKeyName(0, "host.ico");
			// 
			// lstHosts
			// 
			this.lstHosts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lstHosts.FormattingEnabled = true;
			this.lstHosts.Location = new System.Drawing.Point(128, 40);
			this.lstHosts.Name = "lstHosts";
			this.lstHosts.Size = new System.Drawing.Size(504, 69);
			this.lstHosts.TabIndex = 6;
			// 
			// pnl
			// 
			this.pnl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pnl.AutoScroll = true;
			this.pnl.Location = new System.Drawing.Point(0, 152);
			this.pnl.Name = "pnl";
			this.pnl.Size = new System.Drawing.Size(640, 328);
			this.pnl.TabIndex = 20;
			// 
			// SummaryReportCtrl
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.pnl);
			this.Controls.Add(this.lstHosts);
			this.Controls.Add(this.toolbar);
			this.Controls.Add(this.lblHosts);
			this.Controls.Add(this.lc);
			this.Controls.Add(this.pic);
			this.Controls.Add(this.lblReportVal);
			this.Controls.Add(this.lblTime);
			this.Controls.Add(this.lblTimeVal);
			this.Controls.Add(this.lblReport);
			this.Name = "SummaryReportCtrl";
			this.Size = new System.Drawing.Size(640, 480);
			((System.ComponentModel.ISupportInitialize)(this.pic)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

        }
		#endregion
		#endregion
	}
}
