/*
 * Shows the children of the node selected in a tree view as rows in a multi-column list, and runs
 * the explorer commands on those rows. RefreshView picks a column set and row type by the selected
 * node's type. Each of the six view kinds saves and reloads its own column layout from an XML
 * file. Toolbar commands reach ToolBarCommandClick, which starts deletes, size scans and reports.
 * These run in modal background status forms and then rebuild the list. Initialize must be called
 * before any refresh or command, because those use the tree view, data set and container it
 * stores.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.Recursion;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.Recursion.TempFiles;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.ListItems;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.CellSections;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Reports.DiskMonitors;
using ServerManager.Lib.Reports.DiskMonitors.AccessPermissions;
using ServerManager.Lib.Reports.DiskMonitors.DuplicateFiles;
using ServerManager.Lib.Reports.DiskMonitors.FileExtension;
using ServerManager.Lib.Reports.DiskMonitors.LargestFiles;
using ServerManager.Lib.Reports.DiskMonitors.RecentlyAccessedFiles;
using ServerManager.Lib.Reports.DiskMonitors.LeastAccessedFiles;

namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer
{
	/// <summary>
	/// List control for the explorer pane. It reads its rows from the child nodes of the tree's
	/// current selection, or from that node's file list, rather than holding its own data.
	/// </summary>
	public class ExplorerListViewCtrl : ListControl
	{
		//--------------
		//fields
		//--------------
		private TreeNode targetTN = null;
		/// <summary>
		/// The kind of rows now shown. It selects the settings file name, so it must be set before
		/// LoadSettings and still hold the old kind when SaveSettings runs.
		/// </summary>
		private ViewTypes view = ViewTypes.None;
		/// <summary>
		/// The tree whose selected node drives every refresh and command. It is null until
		/// Initialize runs.
		/// </summary>
		private TreeView tvw;
		/// <summary>
		/// Data set passed to the size scan and the report configurations.
		/// </summary>
		private Dats dats;
		/// <summary>
		/// Host container; TemporaryFilesReport uses its HostCfg.
		/// </summary>
		private HostTemplateContainer container;

		//common columns
		private Column imgColumn;

		//directory data columns
		private Column nameColumn;
		/// <summary>
		/// The columns below are built once and reused across refreshes. RefreshView only adds and
		/// removes them.
		/// </summary>
		private Column messageColumn;
		private Column timeColumn;
		private Column diskSpaceSizeColumn;
		private Column freeColumn;
		private Column freePercentColumn;
		private Column usedColumn;
		private Column usedPercentColumn;
		private Column diskSpaceMonitorGaugeColumn;
		private Column sizeColumn;
		private Column filesColumn;
		private Column subDirectoriesColumn;
		private Column dirSizeGaugeColumn;
		private Column dirSizeMonitorGaugeColumn;

		//DirectoryCleaner columns
		private Column sizeBeforeColumn;
		/// <summary>
		/// Columns for directory-cleaner results. Their accessors read through
		/// DirectoryCleanerListItem.ResultItem.
		/// </summary>
		private Column sizeOfFilesDeletedColumn;
		private Column sizeAfterColumn;
		private Column filesBeforeColumn;
		private Column numberOfFilesDeletedColumn;
		private Column filesAfterColumn;

		//file count monitor columns
		private Column fileCountMonitorGaugeColumn;

		//--------------
		//constructor
		//--------------
		public ExplorerListViewCtrl()
		{
			// Wires the mouse, double-click and focus handlers; the focus pair turns the main
			// form's Delete shortcut on and off.
			this.MouseUp += new MouseEventHandler(lst_MouseUp);
			this.RowDoubleClicked += new EventHandler(lst_RowDoubleClicked);
			this.Leave += new EventHandler(ExplorerListViewCtrl_Leave);
			this.Enter += new EventHandler(ExplorerListViewCtrl_Enter);
			// Swaps in the nested factory so columns named "img" and the gauge names get custom
			// cell drawing.
			this.SectionFactory = new DetailViewSectionFactory();

			#region common column initialization
			// The image column has a fixed width of 20 and no sort arrow. Its value, the item's
			// ImageIndex, is also the default sort key in every view.
			this.imgColumn = new Column("img", string.Empty, 20, delegate(object item) { return ((BaseListItem)item).ImageIndex; });
			this.imgColumn.IsFixedWidth = true;
			this.imgColumn.ShowHeaderSortArrow = false;
			#endregion

			#region directory data column initialization
			// Each accessor casts the row object to a particular item type or interface. A column
			// may only be added to a view whose rows all support that cast, or the cast fails when
			// the cell is read.
			this.nameColumn = new Column("name", "Name", 150, delegate(object item) { return ((BaseListItem)item).Text; });
			// Message text wraps and aligns to the top, so a long message makes a taller row
			// rather than being cut off.
			this.messageColumn = new Column("msg", "Message", 300, delegate(object item) { return ((IMessageListItem)item).Message; });
			this.messageColumn.WrapText = true;
			this.messageColumn.VerticalAlignment = VerticalAlignment.Top;
			this.timeColumn = new Column("time", "Time", 150, delegate(object item) { return ((IDateTimeListItem)item).DateTime; });
			// The main accessor returns the raw value used for sorting;
			// ColumnItemFormattedAccessor supplies the display string. Sizes therefore sort
			// numerically while showing formatted text.
			this.sizeColumn = new Column("size", "Size", 75, delegate(object item) { return ((IDirectoryInfoListItem)item).Size; });
			this.sizeColumn.ColumnItemFormattedAccessor = delegate(object item) { return ((IDirectoryInfoListItem)item).SizeString; };
			this.sizeColumn.Alignment = Alignment.Right;
			this.filesColumn = new Column("files", "Files", 60, delegate(object item) { return ((IDirectoryInfoListItem)item).FileCount; });
			this.filesColumn.ColumnItemFormattedAccessor = delegate(object item) { return ((IDirectoryInfoListItem)item).FileCountString; };
			this.filesColumn.Alignment = Alignment.Right;
			this.subDirectoriesColumn = new Column("subDirectories", "Sub-Directories", 100, delegate(object item) { return ((IDirectoryInfoListItem)item).DirectoryCount; });
			this.subDirectoriesColumn.ColumnItemFormattedAccessor = delegate(object item) { return ((IDirectoryInfoListItem)item).DirectoryCountString; };
			this.subDirectoriesColumn.Alignment = Alignment.Right;
			// Reads the same Size as sizeColumn. The factory matches its name "dirSizeGauge" to
			// draw a chart instead of text, so renaming the column changes how it is drawn.
			this.dirSizeGaugeColumn = new Column("dirSizeGauge", "% of Parent", 200, delegate(object item) { return ((IDirectoryInfoListItem)item).Size; });
			this.freeColumn = new Column("free", "Free Space", 80, delegate(object item) { return ((DiskSpaceListItem)item).FreeSpace; });
			this.freeColumn.ColumnItemFormattedAccessor = delegate(object item) { return ((DiskSpaceListItem)item).FreeSpaceString; };
			this.freeColumn.Alignment = Alignment.Right;
			this.freePercentColumn = new Column("%free", "% Free", 60, delegate(object item) { return ((DiskSpaceListItem)item).FreeSpacePercent; });
			this.freePercentColumn.ColumnItemFormattedAccessor = delegate(object item) { return ((DiskSpaceListItem)item).FreeSpacePercentString; };
			this.freePercentColumn.Alignment = Alignment.Center;
			this.usedColumn = new Column("used", "Used Space", 80, delegate(object item) { return ((DiskSpaceListItem)item).UsedSpace; });
			this.usedColumn.ColumnItemFormattedAccessor = delegate(object item) { return ((DiskSpaceListItem)item).UsedSpaceString; };
			this.usedColumn.Alignment = Alignment.Right;
			this.usedPercentColumn = new Column("%used", "% Used", 65, delegate(object item) { return ((DiskSpaceListItem)item).UsedSpacePercent; });
			this.usedPercentColumn.ColumnItemFormattedAccessor = delegate(object item) { return ((DiskSpaceListItem)item).UsedSpacePercentString; };
			this.usedPercentColumn.Alignment = Alignment.Center;
			this.diskSpaceSizeColumn = new Column("capacity", "Capacity", 70, delegate(object item) { return ((DiskSpaceListItem)item).Size; });
			this.diskSpaceSizeColumn.ColumnItemFormattedAccessor = delegate(object item) { return ((DiskSpaceListItem)item).SizeString; };
			this.diskSpaceSizeColumn.Alignment = Alignment.Right;
			// Gauge column whose name the factory matches to draw a disk-space chart from
			// UsedSpacePercent.
			this.diskSpaceMonitorGaugeColumn = new Column("diskSpaceMonitorGaugeColumn", "Load", 200, delegate(object item) { return ((DiskSpaceListItem)item).UsedSpacePercent; });
			#endregion

			#region DirectoryCleaner column initialization
			// The cleaner columns mirror before, deleted and after figures for both size and file
			// count, each with a raw value and a formatted string.
			this.sizeBeforeColumn = new Column("sizeBefore", "Size Before", 75, delegate(object item) { return ((DirectoryCleanerListItem)item).ResultItem.SizeBefore; });
			this.sizeBeforeColumn.ColumnItemFormattedAccessor = delegate(object item) { return ((DirectoryCleanerListItem)item).ResultItem.SizeBeforeString; };
			this.sizeBeforeColumn.Alignment = Alignment.Right;
			this.sizeOfFilesDeletedColumn = new Column("sizeOfFilesDeleted", "Size of Files Deleted", 75, delegate(object item) { return ((DirectoryCleanerListItem)item).ResultItem.SizeOfFilesDeleted; });
			this.sizeOfFilesDeletedColumn.ColumnItemFormattedAccessor = delegate(object item) { return ((DirectoryCleanerListItem)item).ResultItem.SizeOfFilesDeletedString; };
			this.sizeOfFilesDeletedColumn.Alignment = Alignment.Right;
			this.sizeAfterColumn = new Column("sizeAfter", "Size After", 75, delegate(object item) { return ((DirectoryCleanerListItem)item).ResultItem.SizeAfter; });
			this.sizeAfterColumn.ColumnItemFormattedAccessor = delegate(object item) { return ((DirectoryCleanerListItem)item).ResultItem.SizeAfterString; };
			this.sizeAfterColumn.Alignment = Alignment.Right;
			this.filesBeforeColumn = new Column("filesBefore", "# of Files Before", 75, delegate(object item) { return ((DirectoryCleanerListItem)item).ResultItem.FileCountBefore; });
			this.filesBeforeColumn.ColumnItemFormattedAccessor = delegate(object item) { return ((DirectoryCleanerListItem)item).ResultItem.FileCountBeforeString; };
			this.filesBeforeColumn.Alignment = Alignment.Right;
			this.numberOfFilesDeletedColumn = new Column("filesDeleted", "# of Files Deleted", 75, delegate(object item) { return ((DirectoryCleanerListItem)item).ResultItem.NumberOfFilesDeleted; });
			this.numberOfFilesDeletedColumn.ColumnItemFormattedAccessor = delegate(object item) { return ((DirectoryCleanerListItem)item).ResultItem.NumberOfFilesDeletedString; };
			this.numberOfFilesDeletedColumn.Alignment = Alignment.Right;
			this.filesAfterColumn = new Column("filesAfter", "# of Files After", 75, delegate(object item) { return ((DirectoryCleanerListItem)item).ResultItem.FileCountAfter; });
			this.filesAfterColumn.ColumnItemFormattedAccessor = delegate(object item) { return ((DirectoryCleanerListItem)item).ResultItem.FileCountAfterString; };
			this.filesAfterColumn.Alignment = Alignment.Right;
			#endregion

			#region DirectorySize column initialization
			// Gauge for directory-size monitors. The factory draws it from the name
			// "dirSizeMonitorGauge".
			this.dirSizeMonitorGaugeColumn = new Column("dirSizeMonitorGauge", "Load", 200, delegate(object item) { return ((DirectorySizeListItem)item).Size; });
			#endregion

			#region FileCount column initialization
			// Gauge for file-count monitors, keyed on the item's FileCount and drawn by the
			// factory from its name.
			this.fileCountMonitorGaugeColumn = new Column("fileCountMonitorGauge", "Load", 200, delegate(object item) { return ((FileCountListItem)item).FileCount; });
			#endregion
		}

		//--------------
		//methods
		//--------------
		public void Initialize(HostTemplateContainer container, TreeView tvw)
		{
			// Stores the container, its data set and the tree. Refreshes and commands depend on
			// these fields being set.
			this.container = container;
			this.dats = container.Dats;
			this.tvw = tvw;
		}

		/// <summary>
		/// Returns true when the command name matches one this control handles, so the caller can
		/// route unmatched commands elsewhere. There is no try block here, so exceptions thrown by
		/// the commands, such as a missing selection, reach the caller.
		/// </summary>
		public bool ToolBarCommandClick(object sender, ActiproSoftware.UIStudio.Bar.BarCommandLinkEventArgs e)
		{
			switch (e.Command.FullName)
			{
				case "File.Open":
					Open();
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
				case "Explorer.FileExtensionReport":
					ViewReport(ReportTypes.FileExtension);
					return true;
				case "Explorer.DuplicateFilesReport":
					// Duplicate-file reports go through their own method because they need an
					// options dialog and a document view, not the report factory.
					DuplicateFilesReport();
					return true;
				case "Explorer.RecentlyAccessedFilesReport":
					ViewReport(ReportTypes.RecentlyAccessedFiles);
					return true;
				case "Explorer.LeastAccessedFilesReport":
					ViewReport(ReportTypes.LeastAccessedFiles);
					return true;
				case "Edit.Delete":
					Delete();
					return true;
				case "View.Refresh":
					ReScan();
					return true;
			}

			return false;
		}

		/// <summary>
		/// Rebuilds columns and rows for the tree's current selection. It saves the old view's
		/// layout first, clears everything, picks columns and rows by node type, loads the new
		/// layout and then adds the rows sorted by text.
		/// </summary>
		public void RefreshView(bool refreshData)
		{
			// While CalculateSize has a target set and the tree selection differs from it, the
			// method only repaints and does not rebuild. The rows on screen stay in place during
			// the scan.
			if (this.targetTN != null && this.tvw.SelectedNode != this.targetTN)
			{
				this.Invalidate();
				return;
			}

			// This must run before view is reset. SerializeSettingsFileName is derived from view,
			// so the outgoing layout is written to the outgoing view's file.
			SaveSettings();

			view = ViewTypes.None;
			this.Items.Clear();
			this.Columns.Clear();
			this.Columns.GroupedItems.Clear();
			// Pushes the cleared state to the UI at once, so a null selection leaves an empty list
			// with no columns.
			this.Items.SynchroniseWithUINow();
			if (tvw.SelectedNode == null) { return; }

			this.Columns.Add(imgColumn);

			List<BaseListItem> items = new List<BaseListItem>();
			// The checks run in order and the first match wins. A node type that derives from
			// another listed type would land in the earlier branch.
			if (tvw.SelectedNode is DiskSpaceHostTreeNode)
			{
				this.Columns.Add(nameColumn);
				this.Columns.Add(freeColumn);
				this.Columns.Add(freePercentColumn);
				this.Columns.Add(diskSpaceMonitorGaugeColumn);
				this.Columns.Add(usedColumn);
				this.Columns.Add(usedPercentColumn);
				this.Columns.Add(diskSpaceSizeColumn);
				this.Columns.Add(timeColumn);
				this.Columns.Add(messageColumn);
				// Each branch sorts by the image column ascending. The loaded settings can then
				// override this.
				this.imgColumn.SortOrder = SortOrder.Ascending;
				// Only children of the expected node type become rows; other children are skipped.
				foreach (TreeNode tn in tvw.SelectedNode.Nodes)
				{
					DiskSpaceTreeNode dstn = tn as DiskSpaceTreeNode;
					if (dstn != null)
					{
						items.Add(new DiskSpaceListItem(dstn));
					}
				}
				view = ViewTypes.DiskSpace;
			}
			else if (tvw.SelectedNode is DirectoryCleanerHostTreeNode)
			{
				this.Columns.Add(nameColumn);
				this.Columns.Add(sizeBeforeColumn);
				this.Columns.Add(sizeOfFilesDeletedColumn);
				this.Columns.Add(sizeAfterColumn);
				this.Columns.Add(filesBeforeColumn);
				this.Columns.Add(numberOfFilesDeletedColumn);
				this.Columns.Add(filesAfterColumn);
				this.Columns.Add(timeColumn);
				this.Columns.Add(messageColumn);
				this.imgColumn.SortOrder = SortOrder.Ascending;
				foreach (TreeNode tn in tvw.SelectedNode.Nodes)
				{
					DirectoryCleanerTreeNode dctn = tn as DirectoryCleanerTreeNode;
					if (dctn != null)
					{
						items.Add(new DirectoryCleanerListItem(dctn));
					}
				}
				view = ViewTypes.DirectoryCleaner;
			}
			else if (tvw.SelectedNode is DirectorySizeHostTreeNode)
			{
				this.Columns.Add(nameColumn);
				this.Columns.Add(sizeColumn);
				this.Columns.Add(dirSizeMonitorGaugeColumn);
				this.Columns.Add(filesColumn);
				this.Columns.Add(subDirectoriesColumn);
				this.Columns.Add(timeColumn);
				this.Columns.Add(messageColumn);
				this.imgColumn.SortOrder = SortOrder.Ascending;
				foreach (TreeNode tn in tvw.SelectedNode.Nodes)
				{
					DirectorySizeTreeNode dstn = tn as DirectorySizeTreeNode;
					if (dstn != null)
					{
						items.Add(new DirectorySizeListItem(dstn));
					}
				}
				view = ViewTypes.DirectorySize;
			}
			else if (tvw.SelectedNode is DirectoryWatcherHostTreeNode)
			{
				this.Columns.Add(nameColumn);
				this.Columns.Add(timeColumn);
				this.Columns.Add(messageColumn);
				this.imgColumn.SortOrder = SortOrder.Ascending;
				foreach (TreeNode tn in tvw.SelectedNode.Nodes)
				{
					DirectoryWatcherTreeNode dwtn = tn as DirectoryWatcherTreeNode;
					if (dwtn != null)
					{
						items.Add(new DirectoryWatcherListItem(dwtn));
					}
				}
				view = ViewTypes.DirectoryWatcher;
			}
			else if (tvw.SelectedNode is FileCountHostTreeNode)
			{
				this.Columns.Add(nameColumn);
				this.Columns.Add(sizeColumn);
				this.Columns.Add(fileCountMonitorGaugeColumn);
				this.Columns.Add(filesColumn);
				this.Columns.Add(subDirectoriesColumn);
				this.Columns.Add(timeColumn);
				this.Columns.Add(messageColumn);
				this.imgColumn.SortOrder = SortOrder.Ascending;
				foreach (TreeNode tn in tvw.SelectedNode.Nodes)
				{
					FileCountTreeNode fctn = tn as FileCountTreeNode;
					if (fctn != null)
					{
						items.Add(new FileCountListItem(fctn));
					}
				}
				view = ViewTypes.FileCount;
			}
			else if (tvw.SelectedNode is FileSystemTreeNode)
			{
				// For file-system nodes the rows are the subdirectory children plus the node's own
				// files, and the "% of Parent" gauge column is added.
				this.Columns.Add(nameColumn);
				this.Columns.Add(sizeColumn);
				this.Columns.Add(filesColumn);
				this.Columns.Add(subDirectoriesColumn);
				this.Columns.Add(dirSizeGaugeColumn);
				this.imgColumn.SortOrder = SortOrder.Ascending;
				foreach (TreeNode tn in tvw.SelectedNode.Nodes)
				{
					FileSystemTreeNode fstn = tn as FileSystemTreeNode;
					if (fstn != null)
					{
						items.Add(new DirectoryListItem(fstn));
					}
				}
				FileSystemTreeNode fsTN = tvw.SelectedNode as FileSystemTreeNode;
				// MyFileInfos may be null, for example before files are loaded. In that case only
				// directory rows are shown.
				if (fsTN != null && fsTN.MyFileInfos != null)
				{
					foreach (MyFileInfo mfi in fsTN.MyFileInfos)
					{
						items.Add(new FileListItem(mfi));
					}
				}
				view = ViewTypes.FileSystem;
			}
			else
			{
				// Unknown node types keep only the image column and no rows. With view at None, no
				// settings file is read or written.
				view = ViewTypes.None;
			}

			// Loaded after the columns exist and before rows are added, so the saved widths, order
			// and sort apply to the new rows.
			LoadSettings();

			if (items.Count > 0)
			{
				// Sorted by display text before handing over. Two directories "b" and "A" are
				// added as "A", "b" under the default string comparer.
				IOrderedEnumerable<BaseListItem> listItems = items.OrderBy(i => i.Text);
				base.AddItems(listItems.ToList(), false);
			}
		}

		/// <summary>
		/// Writes the current layout to the view's file. With view at None the name is null and
		/// nothing is written.
		/// </summary>
		public void SaveSettings()
		{
			string fn = this.SerializeSettingsFileName;
			if (!string.IsNullOrEmpty(fn))
			{
				this.SerializeState(fn);
			}
		}

		private void LoadSettings()
		{
			string fn = this.SerializeSettingsFileName;
			if (!string.IsNullOrEmpty(fn))
			{
				this.DeSerializeState(fn);
			}
		}

		/// <summary>
		/// Maps each view kind to its own XML file under the user application data path. For
		/// example, DirectorySize maps to "&lt;that
		/// path&gt;\DirectorySizeExplorerListViewCtrl.xml". It returns null for None.
		/// </summary>
		private string SerializeSettingsFileName
		{
			get
			{
				switch (this.view)
				{
					case ViewTypes.DiskSpace:
						return string.Format("{0}\\{1}", FileSystemHelper.UserApplicationDataPath, "DiskSpaceExplorerListViewCtrl.xml");
					case ViewTypes.DirectoryCleaner:
						return string.Format("{0}\\{1}", FileSystemHelper.UserApplicationDataPath, "DirectoryCleanerExplorerListViewCtrl.xml");
					case ViewTypes.DirectorySize:
						return string.Format("{0}\\{1}", FileSystemHelper.UserApplicationDataPath, "DirectorySizeExplorerListViewCtrl.xml");
					case ViewTypes.DirectoryWatcher:
						return string.Format("{0}\\{1}", FileSystemHelper.UserApplicationDataPath, "DirectoryWatcherExplorerListViewCtrl.xml");
					case ViewTypes.FileCount:
						return string.Format("{0}\\{1}", FileSystemHelper.UserApplicationDataPath, "FileCountExplorerListViewCtrl.xml");
					case ViewTypes.FileSystem:
						return string.Format("{0}\\{1}", FileSystemHelper.UserApplicationDataPath, "FileSystemExplorerListViewCtrl.xml");
				}
				return null;
			}
		}

		//--------------
		//methods
		//--------------
		private void lst_MouseUp(object sender, MouseEventArgs e)
		{
			try
			{
				if (e.Button == MouseButtons.Right)
				{
					// Only the first selected row decides the menu. A file row gets the file
					// popup; anything else, or no selection, gets the explorer popup.
					if (this.SelectedItems.Count > 0 && this.SelectedItems[0].Items[0] is ListItems.FileListItem)
					{
						MainFormHelper.IMainForm.BarManager.PopupMenus["File Popup"].Show(this, Control.MousePosition, false);
					}
					else
					{
						MainFormHelper.IMainForm.BarManager.PopupMenus["File System Explorer Popup"].Show(this, Control.MousePosition, false);
					}
					return;
				}
			}
			catch (Exception ex)
			{
				// Errors are shown to the user and not rethrown, because this runs in a UI event
				// handler.
				CBMessageBox.Show(ex);
			}
		}

		private void lst_RowDoubleClicked(object sender, EventArgs e)
		{
			try
			{
				if (this.SelectedItems.Count > 0)
				{
					// Rows backed by a tree node move the tree to that node and expand it. Rows
					// without one, such as file rows, are opened instead.
					BaseTreeNodeListItem itm = this.SelectedItems[0].Items[0] as BaseTreeNodeListItem;

					if (itm != null)
					{
						itm.TreeNode.CBExpand();
						this.tvw.SelectedNode = itm.TreeNode;
					}
					else
					{
						this.Open();
					}
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void ExplorerListViewCtrl_Enter(object sender, EventArgs e)
		{
			// Enables the main form's Delete shortcut only while this control has focus. Leave
			// disables it again.
			MainFormHelper.IMainForm.EnableDeleteKeyboardShortCut(true);
		}

		private void ExplorerListViewCtrl_Leave(object sender, EventArgs e)
		{
			MainFormHelper.IMainForm.EnableDeleteKeyboardShortCut(false);
		}

		/// <summary>
		/// Deletes the selected files and directories under the tree's file-system node. It
		/// confirms with the user, runs the delete modally in the background, updates the cached
		/// node counts for what was removed and then rebuilds the list.
		/// </summary>
		private void Delete()
		{
			try
			{
				List<BaseListItem> selectedItems = new List<BaseListItem>();
				foreach (RowIdentifier ri in this.SelectedItems)
				{
					// Each selected row holds its list item at Items[0]. Rows without items or
					// with non-BaseListItem objects are ignored.
					if (ri.Items != null && ri.Items.Length > 0)
					{
						BaseListItem item = ri.Items[0] as BaseListItem;
						if (item != null)
						{
							selectedItems.Add(item);
						}
					}
				}

				if (selectedItems.Count <= 0)
				{
					// An empty selection stops the delete with a message; the finally block still
					// resets the cursor.
					throw new Exception(Lib.Properties.Resources.STR_SELECT_OBJECT_TO_DELETE);
				}

				// Both queries are deferred and run again at each Count(). Disk-space rows are
				// excluded here even if they are DirectoryListItems, so they are never deleted.
				var items = from i in selectedItems where i is DirectoryListItem && !(i is DiskSpaceListItem) orderby i.Text select i;
				var files = from i in selectedItems where i is FileListItem orderby i.Text select i;
				if (items.Count() == 0 && files.Count() == 0)
				{
					throw new Exception("Please select an object that can be deleted.  For example, a file, directory, monitor or mapped computer.");
				}

				// The confirmation lists at most 20 objects (see GetDeleteMessage). Any answer
				// other than Yes returns without deleting.
				if (DialogResult.Yes != CBMessageBox.AskQuestion(string.Format("Are you sure you want to remove the following objects?\r\n\r\n{0}", GetDeleteMessage(selectedItems))))
				{
					return;
				}

				if (items.Count() > 0 || files.Count() > 0)
				{
					FileSystemTreeNode fstn = this.tvw.SelectedNode as FileSystemTreeNode;
					// A delete only goes ahead when the tree selection is a file-system node,
					// because its drive info supplies the server for the delete.
					if (fstn != null)
					{
						List<MyPointerObject> files2Delete = new List<MyPointerObject>();
						if (files.Count() > 0)
						{
							List<MyFileInfo> mfis = new List<MyFileInfo>();
							foreach (FileListItem fli in files)
							{
								mfis.Add(fli.MyFileInfo);
							}
							// All selected files go into one pointer object tied to the current
							// node, so removals can be counted against that node.
							files2Delete.Add(new MyPointerObject(fstn, mfis));
						}

						foreach (BaseListItem itm in items)
						{
							DirectoryTreeNode dtn = ((DirectoryListItem)itm).TreeNode as DirectoryTreeNode;
							if (dtn != null)
							{
								// Each selected directory is expanded into pointer objects for
								// itself and all its subdirectories.
								this.GetSelectedFiles(dtn, files2Delete);
							}
						}

						DeleteObjectsImpl dOI = new DeleteObjectsImpl(fstn.MyDriveInfo.Share.Server, files2Delete);
						BackgroundStatusForm frm_status = new BackgroundStatusForm(dOI);
						// Blocks until the background delete finishes or is closed.
						frm_status.ShowDialog(this);

						this.Cursor = Cursors.WaitCursor;
						this.Refresh();

						// Only items the delete reports as removed are counted down. An item with
						// a file list is decremented once per file; an item without one is
						// decremented as a whole.
						foreach (MyPointerObject mpo in dOI.RemovedItems)
						{
							if (mpo.MyFileInfos != null)
							{
								foreach (MyFileInfo mfi in mpo.MyFileInfos)
								{
									mpo.Decrement(mfi);
								}
							}
							else
							{
								mpo.Decrement();
							}
						}
						// Rebuilds the rows from the updated tree. The refreshData argument is not
						// read by RefreshView.
						RefreshView(false);
					}
				}
			}
			finally
			{
				//reset the cursor back to the default
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Builds the confirmation text, one "Directory:" or "File:" line per item in selection
		/// order. Items of neither type add no line and do not count.
		/// </summary>
		private string GetDeleteMessage(List<BaseListItem> selectedItems)
		{
			int cnt = 0;
			StringBuilder sb = new StringBuilder();
			foreach (BaseListItem itm in selectedItems)
			{
				//for some reason, if I try to delete over 20 files, I get a
				//dialog that says, "Message telegram too large".  To avoid
				//this, we'll display a maximum of 20 files to delete
				if (cnt == 20)
				{
					sb.AppendLine("  ...");
					break;
				}

				DirectoryListItem dirItm = itm as DirectoryListItem;
				if (dirItm != null)
				{
					sb.AppendLine(string.Format("Directory: {0}", dirItm.Text));
					cnt++;
					continue;
				}

				FileListItem fileItm = itm as FileListItem;
				if (fileItm != null)
				{
					sb.AppendLine(string.Format("File: {0}", fileItm.Text));
					cnt++;
					continue;
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Walks the directory subtree depth first and adds each child before its parent. For A
		/// containing B, B's entries come before A's, so deeper directories are handed to the
		/// delete first.
		/// </summary>
		private void GetSelectedFiles(DirectoryTreeNode tn, List<MyPointerObject> files)
		{
			foreach (BaseTreeNode node in tn.Nodes)
			{
				DirectoryTreeNode dtn = node as DirectoryTreeNode;
				if (dtn != null)
				{
					this.GetSelectedFiles(dtn, files);
				}
			}
			// A second entry for the same node is added when it has a file list, so it appears
			// twice in that case.
			files.Add(new MyPointerObject(tn, tn.MyFileInfos));
			if (tn.MyFileInfos != null)
			{
				files.Add(new MyPointerObject(tn));
			}
		}

		/// <summary>
		/// Starts a size scan on the first selected row's tree node, or on the tree's selection
		/// when no row is selected. targetTN is held only while the modal scan runs, so RefreshView
		/// does not rebuild the list during it.
		/// </summary>
		public void CalculateSize()
		{
			this.targetTN = null;

			try
			{
				FileSystemTreeNode selectedTN = null;
				if (this.SelectedItems.Count <= 0)
				{
					selectedTN = tvw.SelectedNode as FileSystemTreeNode;
				}
				else
				{
					// Only the first selected row is scanned; any further selected rows are
					// ignored.
					RowIdentifier ri = this.SelectedItems[0];
					if (ri.Items != null && ri.Items.Length > 0)
					{
						BaseTreeNodeListItem itm = ri.Items[0] as BaseTreeNodeListItem;
						if (itm != null)
						{
							selectedTN = itm.TreeNode;
						}
					}
				}

				if (selectedTN == null)
				{
					throw new Exception("Please select a disk, share or directory to scan.");
				}

				// Set just before the dialog so the scan's calls back into this control see the
				// target. The finally block clears it on every exit, including when the dialog
				// throws.
				this.targetTN = selectedTN;
				BackgroundStatusForm frm_status = new BackgroundStatusForm(new SizeImpl(this.dats, this, selectedTN));
				frm_status.ShowDialog();
			}
			finally
			{
				this.targetTN = null;
			}
		}
	
		/// <summary>
		/// Creates a duplicate-file report configuration. ReportCfg and its specific cfg point at
		/// each other. It then fills in the source directories, shows the options dialog, runs the
		/// search in the background and opens the result as a document view.
		/// </summary>
		private void DuplicateFilesReport()
		{
			ReportCfg cfg = new ReportCfg(dats);
			DuplicateFilesReportCfg ddCfg = new DuplicateFilesReportCfg(cfg);
			cfg.BaseCfg = ddCfg;
			cfg.Name = "Duplicate Files";

			// With no rows selected, the tree's file-system node is scanned. Otherwise each
			// selected disk-space or directory row adds its path, and file rows add nothing. If
			// only file rows are selected, the directory list stays empty.
			if (this.SelectedItems.Count <= 0)
			{
				FileSystemTreeNode fstn = this.tvw.SelectedNode as FileSystemTreeNode;
				if (fstn == null) { throw new Exception("Please select a disk, share, or directory to scan."); }
				ddCfg.DirectoriesCfg.AddDirectory(fstn.MyDirectoryInfo.AccessPath);
			}
			else
			{
				foreach (RowIdentifier ri in this.SelectedItems)
				{
					if (ri.Items != null && ri.Items.Length > 0)
					{
						DiskSpaceListItem itm = ri.Items[0] as DiskSpaceListItem;
						if (itm != null)
						{
							DiskTreeNode fstn = itm.TreeNode as DiskTreeNode;
							if (fstn != null)
							{
								ddCfg.DirectoriesCfg.AddDirectory(fstn.MyDirectoryInfo.AccessPath);
								// Skips the directory check for this row, since its path has
								// already been added.
								continue;
							}
						}

						DirectoryListItem itm2 = ri.Items[0] as DirectoryListItem;
						if (itm2 != null)
						{
							DirectoryTreeNode dtn = itm2.TreeNode as DirectoryTreeNode;
							if (dtn != null)
							{
								ddCfg.DirectoriesCfg.AddDirectory(dtn.MyDirectoryInfo.AccessPath);
							}
						}
					}
				}
			}

			DuplicateFilesOptionsForm frm = new DuplicateFilesOptionsForm(ddCfg);
			if (DialogResult.OK == frm.ShowDialog())
			{
				DuplicateFilesReportBackgroundWorker rrbw = new DuplicateFilesReportBackgroundWorker(ddCfg);
				DiskMonitorBackgroundStatusForm bgsForm = new DiskMonitorBackgroundStatusForm(rrbw);
				// The document view is created only when both the options dialog and the
				// background run return OK.
				if (DialogResult.OK == bgsForm.ShowDialog())
				{
					DuplicateFilesReportDocumentViewCtrl ddDvc = new DuplicateFilesReportDocumentViewCtrl();
					// The view is added to the main form before Initialize fills it with the
					// worker's results.
					MainFormHelper.IMainForm.AddDocumentView(cfg.ExplorerDocumentViewKey, cfg.Name, Resources.report, ddDvc);
					ddDvc.Initialize(dats, cfg, rrbw);
				}
			}
		}

		/// <summary>
		/// Same source-directory rules as DuplicateFilesReport, but the report kind picks the
		/// specific config and ReportFactory shows the result. An unknown kind throws before
		/// anything is shown.
		/// </summary>
		private void ViewReport(ReportTypes reportType)
		{
			ReportCfg cfg = new ReportCfg(dats);
			BaseDirectoriesReportCfg ddCfg;
			switch (reportType)
			{ 
				case ReportTypes.AccessPermissions:
					ddCfg = new AccessPermissionsReportCfg(cfg);
					break;
				case ReportTypes.FileExtension:
					ddCfg = new FileExtensionReportCfg(cfg);
					break;
				case ReportTypes.LargestFiles:
					ddCfg = new LargestFilesReportCfg(cfg);
					break;
				case ReportTypes.RecentlyAccessedFiles:
					ddCfg = new RecentlyAccessedFilesReportCfg(cfg);
					break;
				case ReportTypes.LeastAccessedFiles:
					ddCfg = new LeastAccessedFilesReportCfg(cfg);
					break;
				default:
					throw new ArgumentOutOfRangeException("reportType");
			}
			cfg.BaseCfg = ddCfg;
			// The report name comes from the specific config's DefaultName instead of a fixed
			// string.
			cfg.Name = ddCfg.DefaultName;

			if (this.SelectedItems.Count <= 0)
			{
				FileSystemTreeNode fstn = this.tvw.SelectedNode as FileSystemTreeNode;
				if (fstn == null) { throw new Exception("Please select a disk, share, or directory to scan."); }
				ddCfg.DirectoriesCfg.AddDirectory(fstn.MyDirectoryInfo.AccessPath);
			}
			else
			{
				foreach (RowIdentifier ri in this.SelectedItems)
				{
					if (ri.Items != null && ri.Items.Length > 0)
					{
						DiskSpaceListItem itm = ri.Items[0] as DiskSpaceListItem;
						if (itm != null)
						{
							DiskTreeNode fstn = itm.TreeNode as DiskTreeNode;
							if (fstn != null)
							{
								ddCfg.DirectoriesCfg.AddDirectory(fstn.MyDirectoryInfo.AccessPath);
								continue;
							}
						}

						DirectoryListItem itm2 = ri.Items[0] as DirectoryListItem;
						if (itm2 != null)
						{
							DirectoryTreeNode dtn = itm2.TreeNode as DirectoryTreeNode;
							if (dtn != null)
							{
								ddCfg.DirectoriesCfg.AddDirectory(dtn.MyDirectoryInfo.AccessPath);
							}
						}
					}
				}
			}

			ReportFactory.ViewReport(cfg);
		}
	
		private void TemporaryFilesReport()
		{
			// Scans the host's temporary files in a modal status form. The report form opens only
			// when that form returns Yes.
			TempFilesImpl timpl = new TempFilesImpl(this.container.HostCfg);
			BackgroundStatusForm bsf = new BackgroundStatusForm(timpl);
			if (DialogResult.Yes == bsf.ShowDialog(this))
			{
				TempFilesReportForm rf = new TempFilesReportForm(this.container.HostCfg, timpl);
				rf.ShowDialog(this);
			}
		}

		private void ReScan()
		{
			// Reloads the selected node's children, then rebuilds the list from them. If the
			// selection is not a BaseTreeNode, only the list is rebuilt.
			BaseTreeNode tn = this.tvw.SelectedNode as BaseTreeNode;
			if (tn != null)
			{
				tn.RefreshChildren();
			}
			RefreshView(true);
		}

		private void Open()
		{
			if (this.SelectedItems.Count > 0)
			{
				// Only a file row opens, and only when the tree's selection is a directory node
				// that supplies the folder path.
				FileListItem itm = this.SelectedItems[0].Items[0] as FileListItem;

				if (itm != null)
				{
					DirectoryTreeNode sourceTN = this.tvw.SelectedNode as DirectoryTreeNode;
					if (sourceTN != null)
					{
						// For example, with AccessPath "\\srv\share\logs" and file "a.txt", the
						// path becomes "\\srv\share\logs\a.txt".
						string fn = string.Format("{0}\\{1}", sourceTN.MyDirectoryInfo.AccessPath, itm.Text);
						// The main form gets the first chance to open the file in the app.
						// Process.Start hands it to the shell only when that fails.
						if (!MainFormHelper.IMainForm.Open(fn, false))
						{
							System.Diagnostics.Process.Start(fn);
						}
					}
				}
			}
		}

		//--------------
		//nested classes
		//--------------
		private class DetailViewSectionFactory : SectionFactory
		{
			/// <summary>
			/// Chooses the cell renderer by column name. The five names must match those given to
			/// the columns in the constructor; any other column gets a plain text cell.
			/// </summary>
			public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
			{
				if (hcs.Column.Name == "img")
				{
					return new ImageCellSection(host, hcs, item);
				}

				if (hcs.Column.Name == "dirSizeGauge")
				{
					return new DirectoryChartCellSection(host, hcs, item);
				}

				if (hcs.Column.Name == "diskSpaceMonitorGaugeColumn")
				{
					return new DiskSpaceChartCellSection(host, hcs, item);
				}

				if (hcs.Column.Name == "dirSizeMonitorGauge")
				{
					return new DirectorySizeGaugeCellSection(host, hcs, item);
				}

				if (hcs.Column.Name == "fileCountMonitorGauge")
				{
					return new FileCountGaugeCellSection(host, hcs, item);
				}

				return new CellSection(host, hcs, item);
			}
		}
	}
}
