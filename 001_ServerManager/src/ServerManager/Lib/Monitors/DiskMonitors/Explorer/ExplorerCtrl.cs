/*
 * Hosts a file-system explorer with a tree of host, disk and directory nodes on the left and a
 * detail list on the right, and turns toolbar commands into actions on the current selection.
 * Initialize must run before use: it supplies the data container and the controller that yields
 * the root nodes, and binds the list to the tree so the list follows the selected node. Selecting
 * or refreshing a node expands it or reloads its children, then reloads the list. Deletion, size
 * calculation and the temporary-files scan run as modal background jobs before the view is
 * updated, while other reports are built from the selected path. The left panel width is restored
 * on construction and saved on Close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

using System.Linq;

using BinaryComponents.SuperList;

using ActiproSoftware.UIStudio.Bar;

using ServerManager.Lib;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.ListItems;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.Recursion;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.Recursion.TempFiles;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Reports.DiskMonitors;
using ServerManager.Lib.Reports.DiskMonitors.AccessPermissions;
using ServerManager.Lib.Reports.DiskMonitors.FileExtension;
using ServerManager.Lib.Reports.DiskMonitors.LargestFiles;
using ServerManager.Lib.Reports.DiskMonitors.LeastAccessedFiles;
using ServerManager.Lib.Reports.DiskMonitors.RecentlyAccessedFiles;
using ServerManager.Lib.Security;
using ServerManager.Lib.Threading;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer
{
	public class ExplorerCtrl : CBCtrl
	{
		/// <summary>
		/// Show-window value and ShellExecuteEx mask flag used only by ViewProperties, where the
		/// mask lets the "properties" verb be invoked on the target item.
		/// </summary>
		const int SW_SHOW = 5;
		const uint SEE_MASK_INVOKEIDLIST = 12;

		/// <summary>
		/// Shell call that opens the Windows properties dialog; CharSet.Auto must agree with the
		/// LPTStr marshalling of the string fields in SHELLEXECUTEINFO.
		/// </summary>
		[DllImport("shell32.dll", CharSet = CharSet.Auto)]
		static extern bool ShellExecuteEx(ref SHELLEXECUTEINFO lpExecInfo);

		/// <summary>
		/// All three are set by Initialize. Only container is replaced later, by
		/// SynchronizePointerObject, and it supplies the host configuration used for impersonation
		/// and the temp-files scan.
		/// </summary>
		private Dats dats;
		private HostTemplateContainer container;
		private IExplorerController controller;

		#region ~  INITIALIZATION  ~

		/// <summary>
		/// Restores the saved left panel width; without "LeftPanel" settings or a "Width" key, the
		/// designer width of 216 stays.
		/// </summary>
		public ExplorerCtrl()
		{
			InitializeComponent();

			var settings =  LoadSettings("LeftPanel");
			if (settings != null && settings.ContainsKey("Width"))pnlLeft.Width = Convert.ToInt32(settings["Width"]);
		}

		/// <summary>
		/// Must be called once before any command is used, since every command depends on dats,
		/// container or controller.
		/// </summary>
		public void Initialize(HostTemplateContainer container, IExplorerController controller)
		{
			tvw.ImageList = MainFormHelper.IMainForm.TreeViewImageList;
			dats = container.Dats;
			this.container = container;
			this.controller = controller;

			// The list is bound to the tree so it can show the contents of whichever node is
			// selected.
			lst.Initialize(container, tvw);

			// LoadRootTreeNode
			tvw.Nodes.AddRange(controller.GetRootTreeNodes().ToArray());
			tvw.Focus();
			// Setting SelectedNode raises AfterSelect, which fills the list for the first root
			// node; with no root nodes the list stays empty.
			if (tvw.Nodes.Count > 0)
			{
				tvw.SelectedNode = tvw.Nodes[0];
				tvw.SelectedNode.Expand();
			}
		}

		#endregion

		/// <summary>
		/// Persists what the constructor reads back: the left panel width under
		/// "LeftPanel"/"Width", plus the list's own settings.
		/// </summary>
		public override void Close()
		{
			var settings = new Dictionary<string, string>();
			settings.Add("Width", pnlLeft.Width.ToString());
			SaveSettings("LeftPanel", settings);
			lst.SaveSettings();
		}

		/// <summary>
		/// Handles user commands issued from the tool bar
		/// </summary>
		public bool ToolBarCommandClick(object sender, BarCommandLinkEventArgs e)
		{
			// A focused list gets the first chance at the command, and only a command it leaves
			// unhandled reaches the table below.
			if(CBControl.IsFocused(lst) && lst.ToolBarCommandClick(sender, e))
			{
				return true;
			}

			// Returns true for each command handled here and false otherwise, so the caller can
			// route unknown commands elsewhere. Exceptions from the handlers, such as the
			// no-selection messages, propagate to the caller.
			switch (e.Command.FullName)
			{
				case "Edit.Properties":
					ViewProperties();
					return true;
				case "Edit.Delete":
					Delete();
					return true;
				case "Explorer.AccessPermissionsReport":
					ViewReport(ReportTypes.AccessPermissions);
					return true;
				case "Explorer.CalculateSize":
					CalculateSize();
					return true;
				case "Explorer.LargestFilesReport":
					ViewReport(ReportTypes.LargestFiles);
					return true;
				case "Explorer.TemporaryFilesReport":
					TemporaryFilesReport();
					return true;
				case "Explorer.DuplicateFilesReport":
					DuplicateFilesReport();
					return true;
                case "Explorer.FileExtensionReport":
                    ViewReport(ReportTypes.FileExtension);
					return true;
                case "Explorer.RecentlyAccessedFilesReport":
                    ViewReport(ReportTypes.RecentlyAccessedFiles);
                    return true;
                case "Explorer.LeastAccessedFilesReport":
                    ViewReport(ReportTypes.LeastAccessedFiles);
                    return true;
                case "View.Refresh":
					RefreshView();
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Reloads only the list and leaves tree nodes as they are, unlike RefreshView, which also
		/// refreshes the selected node.
		/// </summary>
		public void RefreshListView()
		{
			lst.RefreshView(true);
		}

		/// <summary>
		/// Replaces only the container; dats and controller keep the values set by Initialize.
		/// </summary>
		public void SynchronizePointerObject(HostTemplateContainer container)
		{
			this.container = container;
		}

		#region ~  TREE VIEW EVENT HANDLERS

		private void tvw_AfterSelect(object sender, TreeViewEventArgs e)
		{
			try
			{
				lblSelectedPath.Text = tvw.SelectedNode.FullPath;

				// A node that is not yet expanded is expanded, and an expanded one has its
				// children reloaded. A failure here is shown, but the list is still refreshed
				// below.
				BaseTreeNode treeNode = e.Node as BaseTreeNode;
				if (treeNode != null)
				{
					try
					{
						if (!treeNode.Expanded) treeNode.CBExpand();
						else treeNode.RefreshChildren();
					}
					catch (Exception ex)
					{
						CBMessageBox.Show(ex);
					}
				}

				lst.RefreshView(true);
			}

			catch (Exception exp)
			{
				CBMessageBox.Show(exp);
			}
		}

		private void tvw_AfterExpand(object sender, TreeViewEventArgs e)
		{
			try
			{
				// The cursor is reset after the catch, so it is restored whether or not the
				// expansion threw.
				SetWaitCursor();

				BaseTreeNode treeNode = e.Node as BaseTreeNode;
				if (treeNode != null)treeNode.CBExpand();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			SetDefaultCursor();
		}

		private void tvw_MouseUp(object sender, MouseEventArgs e)
		{
			try
			{
				// Right-click shows the shared popup menu at the pointer, looked up by name in the
				// main form's bar manager, so that name must match the registered menu.
				if (e.Button == MouseButtons.Right)
				{
					MainFormHelper.IMainForm.BarManager.PopupMenus["File System Explorer Popup"]
						.Show(this, Control.MousePosition, false);
				}
			}

			catch (Exception exp)
			{
				CBMessageBox.Show(exp);
			}
		}

		#endregion

		#region ~  BUTTON EVENT HANDLERS

		private void btnUpOneLevel_Click(object sender, EventArgs e)
		{
			try
			{
				// Root nodes have no parent, so the button does nothing there. Moving to a parent
				// raises AfterSelect, which reloads the list.
				if (tvw.SelectedNode != null && tvw.SelectedNode.Parent != null)
				{
					tvw.SelectedNode = tvw.SelectedNode.Parent;
				}
			}

			catch (Exception exp)
			{
				CBMessageBox.Show(exp);
			}
		}

		#endregion

		#region ~  VIEW PROPERTIES  ~

		/// <summary>
		/// Host nodes in a focused tree show their template's own properties. Every other case
		/// opens the Windows properties dialog for a path taken from the focused tree node or from
		/// the first selected list row, and if no case matches nothing happens.
		/// </summary>
		private void ViewProperties()
		{
			if (tvw.Focused)
			{
				BaseHostTreeNode namedTreeNode = tvw.SelectedNode as BaseHostTreeNode;
				if (namedTreeNode != null)
				{
					namedTreeNode.TemplateCfg.ViewProperties();
					return;
				}
			}

			var info = new SHELLEXECUTEINFO();

			// ShellExecuteEx requires cbSize to hold the marshalled size of the structure.
			info.cbSize = Marshal.SizeOf(info);
			info.lpVerb = "properties";

			info.nShow = SW_SHOW;
			info.fMask = SEE_MASK_INVOKEIDLIST;

			if (tvw.Focused)
			{
				DiskTreeNode diskTreeNode = tvw.SelectedNode as DiskTreeNode;
				if (diskTreeNode != null)
				{
					info.lpFile = diskTreeNode.MyDirectoryInfo.AccessPath;
					OpenWindowsPropertiesDialog(info);
					return;
				}


				DirectoryTreeNode processorTreeNode = tvw.SelectedNode as DirectoryTreeNode;
				if (processorTreeNode != null)
				{
					info.lpFile = processorTreeNode.MyDirectoryInfo.AccessPath;
					OpenWindowsPropertiesDialog(info);
					return;
				}
			}

			else if(CBControl.IsFocused(lst) && lst.SelectedItems.Count > 0)
			{
				// Only the first selected row is used, and only its first item decides the kind of
				// object.
				var ri = lst.SelectedItems[0];

				// DISK
				DiskSpaceListItem diskListItem = ri.Items[0] as DiskSpaceListItem;
				if (diskListItem != null)
				{
					info.lpFile = diskListItem.TreeNode.MyDirectoryInfo.AccessPath;
					OpenWindowsPropertiesDialog(info);
					return;
				}

				// DIRECTORY
				DirectoryListItem directoryListItem = ri.Items[0] as DirectoryListItem;
				if (directoryListItem != null)
				{
					info.lpFile = directoryListItem.TreeNode.MyDirectoryInfo.AccessPath;
					OpenWindowsPropertiesDialog(info);
					return;
				}

				// FILE
				FileListItem fileListItem = ri.Items[0] as FileListItem;
                if (fileListItem != null)
                {
                    // File rows carry only a name, so the path is built from the selected tree
                    // node's directory, and the cast throws if that node is not a
                    // FileSystemTreeNode. Example: AccessPath C:\data and name a.txt give
                    // C:\data\a.txt.
                    FileSystemTreeNode treeNode = (FileSystemTreeNode)tvw.SelectedNode;
					info.lpFile = string.Format("{0}\\{1}", treeNode.MyDirectoryInfo.AccessPath, fileListItem.MyFileInfo.fileName);
					OpenWindowsPropertiesDialog(info);
					return;
				}

				// DIRECTORY SIZE
				DirectorySizeListItem directorySizeListItem = ri.Items[0] as DirectorySizeListItem;
				if (directorySizeListItem != null)
				{
					// For directory size rows the displayed text itself is used as the path.
					info.lpFile = directorySizeListItem.Text;
					OpenWindowsPropertiesDialog(info);
					return;
				}
			}
		}

		private void OpenWindowsPropertiesDialog(SHELLEXECUTEINFO info)
		{
			// The dialog is opened under impersonation built from the host configuration, which
			// ends when the using block is left.
			using (new Impersonation(container.HostCfg))
			{
				ShellExecuteEx(ref info);
			}
		}

		#endregion

		#region ~  DELETE  ~

		public void Delete()
		{
			// Only DirectoryTreeNode selections can be deleted. The validation exceptions are not
			// caught here and reach the caller, while finally restores the cursor in every case.
			try
			{
				var selectedNodes = tvw.GetSelectedTreeNodes();
				if (selectedNodes.Count == 0) throw new Exception(Resources.STR_SELECT_OBJECT_TO_DELETE);

				var selectedObjects = selectedNodes.Where(i => i is DirectoryTreeNode);

                // selectedObjects is a deferred LINQ query, so each Count() call filters the
                // selection again.
                if (selectedObjects.Count() == 0)
				{
					if (tvw.SelectedNode != null) throw new Exception(string.Format("The selected object '{0}' cannot be deleted.", tvw.SelectedNode.Text));
					else throw new Exception("Please select an object that can be deleted.");
				}

				// Declining the confirmation returns without deleting anything.
				if (DialogResult.Yes != CBMessageBox.AskQuestion(string.Format(
					"Are you sure you want to remove the following objects?\r\n\r\n{0}",
					GetDeleteMessage(selectedNodes))))return;

                if (selectedObjects.Count() > 0)
				{
					// Nothing is deleted unless the selected tree node is a FileSystemTreeNode,
					// whose drive's server name is passed to the worker.
					FileSystemTreeNode currentNode = tvw.SelectedNode as FileSystemTreeNode;
					if (currentNode != null)
					{
						var itemsToRemove = new List<MyPointerObject>();

						foreach (DirectoryTreeNode d in selectedObjects)
						{
							GetSelectedFiles(d, itemsToRemove);
						}

						DeleteObjectsImpl impl = new DeleteObjectsImpl(currentNode.MyDriveInfo.Share.Server, itemsToRemove);
						BackgroundStatusForm form = new BackgroundStatusForm(impl);
						// The dialog is modal, so the background deletion has finished before
						// RemovedItems is read below.
						form.ShowDialog(this);
						SetDefaultCursor();

						// Only items that were actually deleted are applied back to the tree, file
						// pointers once per deleted file and directory pointers once, so failed
						// deletions leave their nodes untouched by Decrement.
						foreach (MyPointerObject p in impl.RemovedItems)
						{
							if (p.MyFileInfos != null)
							{
								foreach (var fi in p.MyFileInfos)
								{
									p.Decrement(fi);
								}
							}
							else
							{
								p.Decrement();
							}
						}
					}
				}
			}

			finally
			{
				SetDefaultCursor();
			}
		}

		private string GetDeleteMessage(List<TreeNode> selectedNodes)
		{
			// Lists at most 20 directory nodes, one per line, and skips other nodes without
			// counting them. A node reached after 20 directories ends the list with "  ...": 25
			// directories give 20 lines plus "  ...", while exactly 20 give no ellipsis.
			int maxItems = 0;

			StringBuilder sb = new StringBuilder();
			foreach (TreeNode d in selectedNodes)
			{
				if (maxItems == 20)
				{
					sb.AppendLine("  ...");
					break;
				}

				DirectoryTreeNode directoryNode = d as DirectoryTreeNode;
				if (directoryNode != null)
				{
					sb.AppendLine(string.Format("  Directory: {0}", directoryNode.Text));
					maxItems++;
				}
			}

			return sb.ToString();
		}

		private void GetSelectedFiles(DirectoryTreeNode tn, List<MyPointerObject> files)
		{
			// Walks the subtree depth-first and appends children before their parent, so
			// DeleteObjectsImpl, which processes the list in order, handles each subdirectory
			// before the directory that contains it. Only child nodes already loaded into the tree
			// are visited.
			foreach (BaseTreeNode child in tn.Nodes)
			{
                DirectoryTreeNode dtn = child as DirectoryTreeNode;
				if (dtn != null)
				{
					GetSelectedFiles(dtn, files);
				}
			}

			// Each node contributes a pointer built from its file infos, and when it has file
			// infos a second pointer built from the node alone follows it.
			files.Add(new MyPointerObject(tn, tn.MyFileInfos));
			if (tn.MyFileInfos != null)
			{
				files.Add(new MyPointerObject(tn));
			}
		}

		#endregion

		#region ~  OPERATIONS  ~

		private void CalculateSize()
		{
			// Runs the size scan modally on the selected disk, share or directory, then refreshes
			// the node and the list; any other selection throws to the caller.
			FileSystemTreeNode treeNode = tvw.SelectedNode as FileSystemTreeNode;
			if (treeNode == null) throw new Exception("Please select a disk, share or directory to scan.");

			BackgroundStatusForm form = new BackgroundStatusForm(
				new SizeImpl(dats, lst, treeNode)
			);
			form.ShowDialog();

			RefreshView();
		}

		#endregion

		#region ~  REPORTS  ~
		private void TemporaryFilesReport()
		{
			TempFilesImpl impl = new TempFilesImpl(container.HostCfg);

			BackgroundStatusForm form = new BackgroundStatusForm(impl);

			// The report form opens only when the scan dialog closes with Yes.
			if (DialogResult.Yes == form.ShowDialog(this))
			{
				TempFilesReportForm report = new TempFilesReportForm(container.HostCfg, impl);
				report.ShowDialog(this);
			}
		}

        private void DuplicateFilesReport()
        {
            // Delegates the scan to the selected node; a selection that is not a
            // FileSystemTreeNode throws to the caller.
            FileSystemTreeNode treeNode = tvw.SelectedNode as FileSystemTreeNode;
            if (treeNode == null) throw new Exception("Please select a disk, share, or directory to scan.");

            treeNode.ViewDuplicateFilesReport();
        }
        #endregion

        #region ~  VERIFICATIONS  ~

        /// <summary>
        /// Refreshes the view
        /// </summary>
        private void RefreshView()
		{
			BaseTreeNode treeNode = tvw.SelectedNode as BaseTreeNode;
			if (treeNode != null)
			{
				try
				{
					lblSelectedPath.Text = treeNode.FullPath;

					// RefreshState runs before the children are expanded or reloaded. A failure is
					// shown, and the list is still reloaded afterwards.
					treeNode.RefreshState();
					
					if (!treeNode.Expanded) treeNode.CBExpand();
					else treeNode.RefreshChildren();
				}
				catch (Exception ex)
				{
					CBMessageBox.Show(ex);
				}
			}

			lst.RefreshView(true);
		}

        private void ViewReport(ReportTypes reportType)
        {
            // Builds a report configuration for the selected node's path. The type-specific
            // configuration becomes BaseCfg and supplies the default name, and report types
            // without a case below throw ArgumentOutOfRangeException.
            FileSystemTreeNode diskTreeNode = tvw.SelectedNode as FileSystemTreeNode;
            if (diskTreeNode == null) throw new Exception("Please select a disk, share or directory to scan.");

            ReportCfg cfg = new ReportCfg(dats);
            BaseDirectoriesReportCfg reportCfg;

            switch (reportType)
            {
                case ReportTypes.AccessPermissions:
                    reportCfg = new AccessPermissionsReportCfg(cfg);
                    break;
                case ReportTypes.FileExtension:
                    reportCfg = new FileExtensionReportCfg(cfg);
                    break;
                case ReportTypes.LargestFiles:
                    reportCfg = new LargestFilesReportCfg(cfg);
                    break;
                case ReportTypes.RecentlyAccessedFiles:
                    reportCfg = new RecentlyAccessedFilesReportCfg(cfg);
                    break;
				case ReportTypes.LeastAccessedFiles:
					reportCfg = new LeastAccessedFilesReportCfg(cfg);
					break;
				default:
                    throw new ArgumentOutOfRangeException("reportType");
            }

            cfg.BaseCfg = reportCfg;
            cfg.Name = reportCfg.DefaultName;

            // Exactly one directory, the selected node's access path, is added to the report's
            // scope.
            reportCfg.DirectoriesCfg.AddDirectory(diskTreeNode.MyDirectoryInfo.AccessPath);

            ReportFactory.ViewReport(cfg);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region ~  DISK EXPLORER CONTROLS ~
        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel pnlLeft;
		private ServerManager.Lib.Forms.CBTreeView tvw;
		private System.Windows.Forms.Label lblObjectExplorer;
		private System.Windows.Forms.Splitter splitter;
		private System.Windows.Forms.Panel pnlDetail;
		private ExplorerListViewCtrl lst;
		private System.Windows.Forms.Panel pnlDetailHdr;
		private System.Windows.Forms.Label lblSelectedPath;
		private System.Windows.Forms.Button btnUpOneLevel;
		#endregion

		/// <summary>
		/// Mirror of the Windows SHELLEXECUTEINFO structure passed by reference to ShellExecuteEx;
		/// field order and types must match the native layout.
		/// </summary>
		public struct SHELLEXECUTEINFO
		{
			public int cbSize;
			public uint fMask;
			public IntPtr hwnd;
			[MarshalAs(UnmanagedType.LPTStr)]
			public string lpVerb;
			[MarshalAs(UnmanagedType.LPTStr)]
			public string lpFile;
			[MarshalAs(UnmanagedType.LPTStr)]
			public string lpParameters;
			[MarshalAs(UnmanagedType.LPTStr)]
			public string lpDirectory;
			public int nShow;
			public IntPtr hInstApp;
			public IntPtr lpIDList;
			[MarshalAs(UnmanagedType.LPTStr)]
			public string lpClass;
			public IntPtr hkeyClass;
			public uint dwHotKey;
			public IntPtr hIcon;
			public IntPtr hProcess;
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlLeft = new System.Windows.Forms.Panel();
			this.tvw = new ServerManager.Lib.Forms.CBTreeView();
			this.lblObjectExplorer = new System.Windows.Forms.Label();
			this.splitter = new System.Windows.Forms.Splitter();
			this.pnlDetail = new System.Windows.Forms.Panel();
			this.lst = new ServerManager.Lib.Monitors.DiskMonitors.Explorer.ExplorerListViewCtrl();
			this.pnlDetailHdr = new System.Windows.Forms.Panel();
			this.lblSelectedPath = new System.Windows.Forms.Label();
			this.btnUpOneLevel = new System.Windows.Forms.Button();
			this.pnlLeft.SuspendLayout();
			this.pnlDetail.SuspendLayout();
			this.pnlDetailHdr.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlLeft
			// 
			this.pnlLeft.Controls.Add(this.tvw);
			this.pnlLeft.Controls.Add(this.lblObjectExplorer);
			this.pnlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.pnlLeft.Location = new System.Drawing.Point(0, 0);
			this.pnlLeft.Name = "pnlLeft";
			this.pnlLeft.Size = new System.Drawing.Size(216, 448);
			this.pnlLeft.TabIndex = 3;
			// 
			// tvw
			// 
			this.tvw.AllowDrop = true;
			this.tvw.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tvw.HideSelection = false;
			this.tvw.Location = new System.Drawing.Point(0, 24);
			this.tvw.Name = "tvw";
			this.tvw.ShowNodeToolTips = true;
			this.tvw.Size = new System.Drawing.Size(216, 424);
			this.tvw.TabIndex = 1;
			this.tvw.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tvw_MouseUp);
			this.tvw.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvw_AfterSelect);
			this.tvw.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.tvw_AfterExpand);
			// 
			// lblObjectExplorer
			// 
			this.lblObjectExplorer.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.lblObjectExplorer.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblObjectExplorer.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.lblObjectExplorer.Location = new System.Drawing.Point(0, 0);
			this.lblObjectExplorer.Name = "lblObjectExplorer";
			this.lblObjectExplorer.Size = new System.Drawing.Size(216, 24);
			this.lblObjectExplorer.TabIndex = 6;
			this.lblObjectExplorer.Text = "File System Explorer";
			this.lblObjectExplorer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// splitter
			// 
			this.splitter.Location = new System.Drawing.Point(216, 0);
			this.splitter.Name = "splitter";
			this.splitter.Size = new System.Drawing.Size(8, 448);
			this.splitter.TabIndex = 4;
			this.splitter.TabStop = false;
			// 
			// pnlDetail
			// 
			this.pnlDetail.Controls.Add(this.lst);
			this.pnlDetail.Controls.Add(this.pnlDetailHdr);
			this.pnlDetail.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlDetail.Location = new System.Drawing.Point(224, 0);
			this.pnlDetail.Name = "pnlDetail";
			this.pnlDetail.Size = new System.Drawing.Size(309, 448);
			this.pnlDetail.TabIndex = 5;
			// 
			// lst
			// 
			this.lst.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lst.Location = new System.Drawing.Point(0, 24);
			this.lst.Name = "lst";
			this.lst.Size = new System.Drawing.Size(309, 424);
			this.lst.TabIndex = 8;
			// 
			// pnlDetailHdr
			// 
			this.pnlDetailHdr.Controls.Add(this.lblSelectedPath);
			this.pnlDetailHdr.Controls.Add(this.btnUpOneLevel);
			this.pnlDetailHdr.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlDetailHdr.Location = new System.Drawing.Point(0, 0);
			this.pnlDetailHdr.Name = "pnlDetailHdr";
			this.pnlDetailHdr.Size = new System.Drawing.Size(309, 24);
			this.pnlDetailHdr.TabIndex = 9;
			// 
			// lblSelectedPath
			// 
			this.lblSelectedPath.AutoEllipsis = true;
			this.lblSelectedPath.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.lblSelectedPath.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblSelectedPath.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.lblSelectedPath.Location = new System.Drawing.Point(32, 0);
			this.lblSelectedPath.Name = "lblSelectedPath";
			this.lblSelectedPath.Size = new System.Drawing.Size(277, 24);
			this.lblSelectedPath.TabIndex = 6;
			this.lblSelectedPath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnUpOneLevel
			// 
			this.btnUpOneLevel.Dock = System.Windows.Forms.DockStyle.Left;
			this.btnUpOneLevel.Image = global::ServerManager.Lib.Properties.Resources.up_directory;
			this.btnUpOneLevel.Location = new System.Drawing.Point(0, 0);
			this.btnUpOneLevel.Name = "btnUpOneLevel";
			this.btnUpOneLevel.Size = new System.Drawing.Size(32, 24);
			this.btnUpOneLevel.TabIndex = 0;
			this.btnUpOneLevel.UseVisualStyleBackColor = true;
			this.btnUpOneLevel.Click += new System.EventHandler(this.btnUpOneLevel_Click);
			// 
			// ExplorerCtrl
			// 
			this.Controls.Add(this.pnlDetail);
			this.Controls.Add(this.splitter);
			this.Controls.Add(this.pnlLeft);
			this.Name = "ExplorerCtrl";
			this.Size = new System.Drawing.Size(533, 448);
			this.pnlLeft.ResumeLayout(false);
			this.pnlDetail.ResumeLayout(false);
			this.pnlDetailHdr.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
