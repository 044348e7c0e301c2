/*
 * Shows the detail of one directory-size result inside a summary report. Initialize stores the
 * owner, config, report item and result, and fills the status icon and the host, directory and
 * message labels. It then shows either the sub-directory list or, when the result has no directory
 * info, a button that asks the owner for a verbose run. Height is set from IdealHeight, which
 * depends on which of the two is visible.
 */
namespace ServerManager.Lib.Reports.Summary
{
	using System;
	using System.Windows.Forms;
	using ServerManager.Lib.Forms;
	using ServerManager.Lib.Monitors.DiskMonitors.DirectorySize;
	using ServerManager.Lib.Templates.DiskMonitors.DirectorySize;
	using ServerManager.Lib.TreeNodes;

	public partial class SubDirectorySizeCtrl : CBCtrl
	{
		#region Fields
		private SummaryReportCtrl owner;
		private SummaryReportCfg cfg;
		private SummaryReportItem srItem;
		private DirectorySizeResultItem itemResult;
		#endregion

		#region SubDirectorySizeCtrl
		public SubDirectorySizeCtrl()
		{
			InitializeComponent();
		}
		public void Initialize(SummaryReportCtrl owner, SummaryReportCfg cfg, SummaryReportItem srItem, DirectorySizeResultItem itemResult)
		{
			this.owner = owner;
			this.cfg = cfg;
			this.srItem = srItem;
			this.itemResult = itemResult;

			picStatus.Image = MainFormHelper.IMainForm.TreeViewImageList.Images[ImageIndexHelper.GetDirectoryImageIndex(itemResult.MonitorState)];
			lblStatusVal.Text = itemResult.MonitorState.ToString();
			lblHostVal.Text = srItem.HostCfg.ShortDisplay;

			// For an Initialized result with no key and exactly one configured directory, that
			// directory's path is shown; the message label stays blank in this case.
			if (itemResult.MonitorState == Monitors.MonitorStates.Initialized && string.IsNullOrEmpty(itemResult.Key) &&
				((DirectorySizeTemplateCfg)srItem.TemplateCfg.BaseCfg).DirectoriesCfg.Directories.Count == 1)
			{
				lblDirectoryVal.Text = ((DirectorySizeTemplateCfg)srItem.TemplateCfg.BaseCfg).DirectoriesCfg.Directories[0];
			}
			else
			{
				lblDirectoryVal.Text = itemResult.Key;
				lblMessageVal.Text = itemResult.Message;
			}

			// Without directory info, the list is hidden and only the verbose button shows;
			// otherwise the list is filled from the result and its columns are sized.
			if (itemResult.CBDirectoryInfo == null)
			{
				btnExecuteVerbose.Show();
				lst.Hide();
			}
			else
			{
				btnExecuteVerbose.Hide();
				lst.Initialize(cfg, srItem, itemResult);
				lst.SetColumnWidths();
			}

			Height = IdealHeight;						
		}
		/// <summary>
		/// Refreshes the host label and the list from the stored objects; Initialize must run
		/// first, because srItem is set there.
		/// </summary>
		public void SynchronizePointerObject()
		{
			lblHostVal.Text = srItem.HostCfg.ShortDisplay;
			lst.SynchronizeObjectPointer();
		}
		public int IdealHeight
		{
			get
			{
				// With the list hidden, the height ends 8 pixels below the button, which is 80 +
				// 24 + 8 = 112 with the designer layout. Otherwise it is the list's top plus the
				// list's own ideal height.
				if (lst.Visible == false)
					return btnExecuteVerbose.Bottom + 8;
				else
					return lst.Top + lst.IdealHeight; 
			}
		}
		#endregion

		#region Event Handlers
		private void btnExecuteVerbose_Click(object sender, EventArgs e)
		{
			try
			{
				// Errors from the verbose run are shown in a message box.
				owner.ExecuteV();
			}
			catch (Exception ex) { CBMessageBox.Show(ex); }
		}
		#endregion
	}
}
