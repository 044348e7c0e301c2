using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using ActiproSoftware.UIStudio.Bar;

using ServerManager.Lib;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Reports.Summary
{
	/// <summary>
	/// Summary views are made up of various "group" controls.  Each group control is responsible for managing their respective height and width.
	/// </summary>
	public class BaseGroupCtrl : CBPanel, ICommandClick
	{
		#region Private Fields

		/// <summary>
		/// Padding in pixels used by the title layout. BUF separates the image from the text and
		/// pads the ideal height, SMALL_BUF is the text's top margin, and LEFT_BUF is the left
		/// indent of the icon or title.
		/// </summary>
		private const int BUF       = 4;
		private const int SMALL_BUF = 2;
		private const int LEFT_BUF  = 8;

		private Font titleFont;
		private Image image;
		private Rectangle imageRect;
		private Rectangle textRect;

		#endregion


		#region Public Constructors / Finalizers

		/// <summary>
		/// Create a new instance of BaseGroupCtrl
		/// </summary>
		public BaseGroupCtrl()
		{
			// The title is drawn entirely in OnPaint. ResizeRedraw repaints it when the width
			// changes, and double buffering stops the caption background from flickering.
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			this.BackColor = SystemColors.Window;
			this.ForeColor = SystemColors.WindowText;

			titleFont = new Font("Microsoft Sans Serif", 10);
			Paint	    += new PaintEventHandler(OnPaint);
			MouseClick += new MouseEventHandler(OnMyMouseClick);
			MouseMove  += new MouseEventHandler(OnMyMouseMove);
		}

		#endregion


		#region Public Methods

		/// <summary>
		/// Initialize this control
		/// </summary>
		/// <param name="cfg">Summary report configuration</param>
		/// <param name="items">Items that belong to this group.</param>
		public virtual void Initialize(SummaryReportCtrl owner, SummaryReportCfg cfg, List<SummaryReportItem> items)
		{
			this.owner = owner;
			this.cfg   = cfg;
			this.items = items;

			// An empty group keeps no image and no text. Because of that, imageRect and textRect
			// stay empty, so clicks and hover never trigger a popup.
			if (items.Count > 0)
			{
				switch (cfg.GroupBy)
				{
					case GroupBys.Host:
					{
						image = GetHostImage();
						// All items in a group share the grouping key, so the first item stands
						// for the whole group.
						Text = items[0].HostCfg.ShortDisplay;
						break;
					}
					case GroupBys.Template:
					{
						image = GetTemplateImage();
						Text = items[0].TemplateCfg.Name;
						break;
					}
					case GroupBys.TemplateType:
					{
						image = GetTemplateImage();
						Text = items[0].TemplateCfg.BaseCfg.Type.ToString();
						break;
					}
				}
			}
		}

		/// <summary>
		/// Save settings to the config file in preperation to closing down the application
		/// </summary>
		public virtual void SaveSettings()
		{
		}

		/// <summary>
		/// Get the ideal height for this control
		/// </summary>
		public virtual int IdealHeight
		{
			get
			{
				int height = 0;
				using (Graphics g = CreateGraphics())
				{
					// The 1 adds back the fraction lost when the float height is truncated,
					// matching the titleHeight used in OnPaint. For example, a measured 16.4 gives
					// 17, and with a 20 pixel image the result becomes 20 + 4 = 24.
					height = 1 + (int)g.MeasureString("X", titleFont, ClientSize.Width).Height;
					if ((image != null) && (image.Height > height))
					{
						height = image.Height;
					}
					height += BUF;
				}
				return height;
			}
		}

		/// <summary>
		/// Synchronize the pointer objects of the configuration object
		/// </summary>
		/// <param name="cfg"></param>
		public virtual void SynchronizePointerObject(SummaryReportCfg cfg)
		{
			if (cfg != null)
			{
				this.cfg = cfg;
			}
		}

		/// <summary>
		/// Re-links every item to current configuration objects, then refreshes the title from the
		/// first item, because a rename or edit can change the group's display text.
		/// </summary>
		public virtual void SynchronizePointerObject()
		{
			foreach (SummaryReportItem srItem in items)
			{
				srItem.SynchronizePointerObject();
			}

			switch (cfg.GroupBy)
			{
				case GroupBys.Host:
				{
					if (items.Count > 0)
					{
						Text = items[0].HostCfg.ShortDisplay;
					}
					break;
				}
				case GroupBys.Template:
				{
					if (items.Count > 0)
					{
						Text = items[0].TemplateCfg.Name;
					}
					break;
				}
				case GroupBys.TemplateType:
				{
					if (items.Count > 0)
					{
						Text = items[0].TemplateCfg.BaseCfg.Type.ToString();
					}
					break;
				}
			}
		}

		#endregion


		#region Private Methods

		/// <summary>
		/// Paint the group title
		/// </summary>
		private void OnPaint(object sender, PaintEventArgs e)
		{
			Graphics graphics = e.Graphics;

			//paint background
			using (SolidBrush backColorBrush = new SolidBrush(Focused == false ? SystemColors.InactiveCaption : SystemColors.ActiveCaption))
			{
				graphics.FillRectangle(backColorBrush, ClientRectangle);
			}

			SizeF size   = graphics.MeasureString(Text, titleFont, ClientSize.Width);
			int titleHeight = 1 + (int)size.Height;

			int left = LEFT_BUF;
			int yText = SMALL_BUF;
			if (image != null)
			{
				// When the image is taller than the text, it sits BUF from the top and the text is
				// centred against it. Otherwise, the image is centred in the text height plus BUF.
				int y = (image.Height > titleHeight) ? BUF : (titleHeight + BUF - image.Height) / 2;
				// imageRect and textRect are stored during painting because mouse hit-testing uses
				// them. Before the first paint, they are empty and nothing is clickable.
				imageRect = new Rectangle(LEFT_BUF, y, image.Width, image.Height);
				e.Graphics.DrawImage(image, imageRect);
				if (image.Height > titleHeight)
				{
					yText += (image.Height - titleHeight) / 2;
				}
				left = imageRect.Right + BUF;
			}

			if (string.IsNullOrEmpty(Text) == false)
			{
				using (SolidBrush foreColorBrush = new SolidBrush(SystemColors.ActiveCaptionText))
				{
					StringFormat stringFormat = new StringFormat();
					stringFormat.FormatFlags = StringFormatFlags.NoWrap;
					stringFormat.Trimming = StringTrimming.EllipsisCharacter;

					// The text rectangle is only as wide as the measured text, so the hand cursor
					// and click area cover the visible title and not the whole row.
					textRect = new Rectangle(left, yText, (int)size.Width + 1, titleHeight);
					graphics.DrawString(Text, titleFont, foreColorBrush, textRect, stringFormat);
				}
			}
		}

		/// <summary>
		/// Respond to mouse click
		/// </summary>
		private void OnMyMouseClick(object sender, MouseEventArgs e)
		{
			// Only the icon and title respond to clicks. Clicking elsewhere in the panel does
			// nothing.
			if (imageRect.Contains(e.Location) || textRect.Contains(e.Location))
			{
				Focus();
				Refresh();
				switch (cfg.GroupBy)
				{
					case GroupBys.Host:
					{
						ShowHostPopup();
						break;
					}
					case GroupBys.Template:
					{
						ShowTemplatePopup();
						break;
					}
					case GroupBys.TemplateType:
					{
						ShowTemplateTypePopup();
						break;
					}
				}
			}
		}

		/// <summary>
		/// Let's set the cursor as a hand or not
		/// </summary>
		private void OnMyMouseMove(object sender, MouseEventArgs e)
		{
			if (imageRect.Contains(e.Location) || textRect.Contains(e.Location))
			{
				if (Cursor != Cursors.Hand)
				{
					Cursor = Cursors.Hand;
				}
			}
			else 
			{
				if (Cursor != Cursors.Default)
				{
					Cursor = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Respond to contexzt menu click
		/// </summary>
		public bool CommandClick(BarCommandLinkEventArgs e)
		{
			string key = e.Command.FullName;
			switch (key)
			{
				case "Edit.Copy":
				{
					// Clipboard.SetText throws on a null or empty string, so copying relies on the
					// group having a title.
					Clipboard.SetText(Text);
					return true;
				}
				case "Edit.ClearAlert":
				{
					ClearAlert();
					return true;
				}
				case "Edit.Properties":
				{
					ViewProperties();
					return true;
				}
				case "Edit.HostProperties":
				{
					ViewHostProperties();
					return true;
				}
				case "Edit.TemplateProperties":
				{
					ViewTemplateProperties();
					return true;
				}
				case "View.SummaryReport":
				{
					ViewSummaryReport();
					return true;
				}
				case "Tools.ExecuteAllMonitors":
				{
					ExecuteAllMonitors();
					return true;
				}
				case "Tools.ExecuteAllMonitorsV":
				{
					ExecuteAllMonitorsV();
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Show a context menu
		/// </summary>
		private void ShowHostPopup()
		{
			IMainForm mf = MainFormHelper.IMainForm;
			List<BarCommandLink> commandLinks = new List<BarCommandLink>();
			// An empty group shows no menu. This check protects the commands below, which read
			// items[0].
			if (items.Count <= 0) return;
			commandLinks.Add(mf.GetBarButtonLink("View.SummaryReport"));
			if (ShowClearAlertCommand())
			{
				commandLinks.Add(mf.GetBarButtonLink("Edit.ClearAlert"));
			}
			// The "Begin" links start a new separator group in the menu. The verbose execute
			// option stays in the same group as the plain execute.
			commandLinks.Add(mf.GetBeginBarButtonLink("Edit.HostProperties"));
			commandLinks.Add(mf.GetBeginBarButtonLink("Tools.ExecuteAllMonitors"));
			commandLinks.Add(mf.GetBarButtonLink("Tools.ExecuteAllMonitorsV"));
			mf.ShowPopup(commandLinks);
		}

		/// <summary>
		/// Show a context menu
		/// </summary>
		private void ShowTemplatePopup()
		{
			IMainForm mf = MainFormHelper.IMainForm;
			List<BarCommandLink> commandLinks = new List<BarCommandLink>();
			if (items.Count <= 0) return;
			commandLinks.Add(mf.GetBarButtonLink("View.SummaryReport"));
			if (ShowClearAlertCommand())
			{
				commandLinks.Add(mf.GetBarButtonLink("Edit.ClearAlert"));
			}
			commandLinks.Add(mf.GetBeginBarButtonLink("Edit.TemplateProperties"));
			commandLinks.Add(mf.GetBeginBarButtonLink("Tools.ExecuteAllMonitors"));
			commandLinks.Add(mf.GetBarButtonLink("Tools.ExecuteAllMonitorsV"));
			mf.ShowPopup(commandLinks);
		}

		/// <summary>
		/// Show a context menu
		/// </summary>
		private void ShowTemplateTypePopup()
		{
			IMainForm mf = MainFormHelper.IMainForm;
			List<BarCommandLink> commandLinks = new List<BarCommandLink>();
			if (items.Count <= 0) return;
			commandLinks.Add(mf.GetBarButtonLink("View.SummaryReport"));
			if (ShowClearAlertCommand())
			{
				commandLinks.Add(mf.GetBarButtonLink("Edit.ClearAlert"));
			}

			commandLinks.Add(mf.GetBeginBarButtonLink("Tools.ExecuteAllMonitors"));
			commandLinks.Add(mf.GetBarButtonLink("Tools.ExecuteAllMonitorsV"));
			mf.ShowPopup(commandLinks);
		}

		/// <summary>
		/// Should we show the clear alert command?
		/// </summary>
		private bool ShowClearAlertCommand()
		{
			MonitorStates monitorState = MonitorStates.Initialized;
			foreach (SummaryReportItem srItem in items)
			{
				if (srItem.Result.MonitorState > monitorState)
				{
					monitorState = srItem.Result.MonitorState;
				}
			}

			switch (monitorState)
			{
				case MonitorStates.Information:
				case MonitorStates.Warning:
				case MonitorStates.Critical:
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Clear alert
		/// </summary>
		private void ClearAlert()
		{
			foreach (SummaryReportItem srItem in items)
			{
				// Clears the alert for each host and template pair separately. Pairs that repeat
				// are sent more than once.
				cfg.ReportCfg.Dats.IpcClient.ClearAlert(srItem.HostCfg.Id, srItem.TemplateCfg.Id);
			}
			owner.RefreshView();
		}

		/// <summary>
		/// View properties
		/// </summary>
		private void ViewProperties()
		{
			switch (cfg.GroupBy)
			{
				case GroupBys.Host:
				{
					ViewHostProperties();
					break;
				}
				case GroupBys.Template:
				case GroupBys.TemplateType:
				{
					ViewTemplateProperties();
					break;
				}
			}
			// The refresh happens after the modal dialog closes, so edits made in the dialog show
			// up in the report.
			owner.RefreshView();
		}

		/// <summary>
		/// View host properties
		/// </summary>
		private void ViewHostProperties()
		{
			List<HostCfg> hostCfgs = new List<HostCfg>();
			foreach (SummaryReportItem srItem in items)
			{
				HostCfg hostCfg = srItem.HostCfg;
				// Item configurations can be stale copies, so the current one is looked up by Id,
				// falling back to the item's own copy. Contains then removes duplicates, because
				// many items in a host group share one host.
				HostCfg updatedHostCfg = hostCfg.Dats.HostsDat.GetItem(hostCfg.Id);
				if (null != updatedHostCfg) 
				{
					hostCfg = updatedHostCfg;
				}

				if (false == hostCfgs.Contains(hostCfg))
				{
					hostCfgs.Add(hostCfg);
				}
			}

			HostsCfgForm f = new HostsCfgForm(cfg.ReportCfg.Dats, hostCfgs);
			f.ShowDialog(this);
		}

		/// <summary>
		/// View template properties
		/// </summary>
		private void ViewTemplateProperties()
		{
			List<TemplateCfg> templateCfgs = new List<TemplateCfg>();
			foreach (SummaryReportItem srItem in items)
			{
				TemplateCfg templateCfg = srItem.TemplateCfg;
				TemplateCfg updatedTemplateCfg = templateCfg.Dats.TemplatesDat.GetItem(templateCfg.Id);
				if (null != updatedTemplateCfg) 
				{
					templateCfg = updatedTemplateCfg;
				}

				if (false == templateCfgs.Contains(templateCfg))
				{
					templateCfgs.Add(templateCfg);
				}
			}

			TemplateCfgForm f = new TemplateCfgForm(cfg.ReportCfg.Dats, templateCfgs);
			f.ShowDialog(this);
		}

		/// <summary>
		/// View the summary report
		/// </summary>
		private void ViewSummaryReport()
		{
			switch (cfg.GroupBy)
			{
				case GroupBys.Host:
				{
					ReportFactory.ViewSummaryReport(HostCfg);
					break;
				}
				case GroupBys.Template:
				{
					ReportFactory.ViewSummaryReport(TemplateCfg);
					break;
				}
				case GroupBys.TemplateType:
				{
					// The type is taken from the first item, and every item in the group shares
					// it. This call needs a non-empty group.
					ReportFactory.ViewSummaryReport(cfg.ReportCfg.Dats, items[0].TemplateCfg.BaseCfg.Type);
					break;
				}
			}
		}

		/// <summary>
		/// Execute all monitors
		/// </summary>
		private void ExecuteAllMonitors()
		{
			List<HostTemplateContainer> containers = new List<HostTemplateContainer>();
			foreach (SummaryReportItem srItem in items)
			{
				containers.Add(srItem.Container);
			}
			cfg.ReportCfg.Dats.IpcClient.ExecuteMonitors(containers);
		}

		/// <summary>
		/// Do a variable execute of all of the monitors
		/// </summary>
		private void ExecuteAllMonitorsV()
		{
			List<HostTemplateContainer> containers = new List<HostTemplateContainer>();
			foreach (SummaryReportItem srItem in items)
			{
				containers.Add(srItem.Container);
			}

			// Runs the monitors through a modal progress form on a background worker, then
			// refreshes the view once it closes. ExecuteAllMonitors instead sends the containers
			// off and does not refresh.
			MonitorBackgroundWorker worker = new MonitorBackgroundWorker(cfg.ReportCfg.Dats, containers);
			FunctionObserverForm f = new FunctionObserverForm(worker);
			f.ShowDialog(MainFormHelper.IMainForm.ApplicationMainForm);
			owner.RefreshView();
		}

		#endregion


		#region Private Properties

		/// <summary>
		/// Returns the host cfg for all of the items in this group - don't rely on storing an instance of the host cfg because that will change on double clicks etc.
		/// </summary>
		private HostCfg HostCfg
		{
			get
			{
				if (items.Count > 0)
				{
					SummaryReportItem srItem = items[0];
					return srItem.HostCfg;
				}
				return null;
			}
		}

		/// <summary>
		/// Returns the template cfg for all of the items in this group - don't rely on storing an instance of the template cfg because that will change on double clicks etc.
		/// </summary>
		private TemplateCfg TemplateCfg
		{
			get
			{
				if (items.Count > 0)
				{
					SummaryReportItem srItem = items[0];
					return srItem.TemplateCfg;
				}
				return null;
			}
		}

		/// <summary>
		/// Chooses the host icon for the worst state among the items. An empty group keeps
		/// Initialized.
		/// </summary>
		private Image GetHostImage()
		{
			MonitorStates monitorState = MonitorStates.Initialized;
			foreach (SummaryReportItem item in items)
			{
				if (item.Result.MonitorState > monitorState)
				{
					monitorState = item.Result.MonitorState;
				}
			}

			return ImageIndexHelper.GetHostMonitorImage(monitorState);
		}

		/// <summary>
		/// Same worst-state rule as GetHostImage, but uses the monitor image set.
		/// </summary>
		private Image GetTemplateImage()
		{
			MonitorStates monitorState = MonitorStates.Initialized;
			foreach (SummaryReportItem item in items)
			{
				if (item.Result.MonitorState > monitorState)
				{
					monitorState = item.Result.MonitorState;
				}
			}

			return ImageIndexHelper.GetMonitorImage(monitorState);
		}

		#endregion


		#region Protected Fields

		protected SummaryReportCtrl owner;

		/// <summary>
		/// Configuration object
		/// </summary>
		protected SummaryReportCfg cfg;

		/// <summary>
		/// These are the items which belong to this report group.  Reports are grouped by one of the GroupBy enum values.
		/// </summary>
		protected List<SummaryReportItem> items;

		#endregion
	}
}
