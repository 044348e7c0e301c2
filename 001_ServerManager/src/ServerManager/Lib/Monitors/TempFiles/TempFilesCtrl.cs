/*
 * Shows a per-host report of temporary directories. The tree lists each temporary root and its
 * subdirectories, and the list shows the contents of the selected node. Initialize fills the tree
 * and the summary labels from a TempFilesImpl. Navigation between the views goes through tree
 * selection: the up button, double-clicking a directory row and AfterSelect all end up in
 * PopulateListView. Delete, Select All and De-Select All act on whichever view last raised Enter.
 * They are reached through buttons, the Delete key, or the main form's shared bar commands, which
 * this control subscribes to in Initialize and releases in SaveSettings. Export writes the
 * root-level totals as text, CSV, HTML or PDF.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Export;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.ListItems;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.Recursion.TempFiles;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Monitors.TempFiles
{
   public class TempFilesCtrl : CBCtrl, IStatus
   {
      private HostCfg hostCfg;
      private TempFilesImpl impl;
      /// <summary>
      /// Set by the Enter handler of both the tree and the list. Delete and SelectAll compare it
      /// with lst, so it is null until either view has been entered, and the tree path is taken in
      /// that case.
      /// </summary>
      private Control lastFocusedView;
      private const int MAX_ERRORS = 10;
      private const string REPORT_NAME = "Temporary Files Report";
      /// <summary>
      /// Copy of the totals taken in Initialize. PopulateSummary subtracts each completed deletion
      /// from it, so the header labels track what remains rather than rescanning the host.
      /// </summary>
      private TempFilesImplSummary summary;
      /// <summary>
      /// Kept so the same delegate instance can be removed from the main form's bar manager. A
      /// non-null value means the subscription is live.
      /// </summary>
      private BarCommandLinkEventHandler barCommandLinkEventHandler;

      public TempFilesCtrl()
      {
         this.InitializeComponent();

         // The factory must be set before columns are added, so that the "img" column gets
         // ImageCellSection cells.
         this.lst.SectionFactory = new TempFilesSectionFactory();

         // This MUST match the strings in the State File
         Column colImage = new Column(
            "img",
            "Extension",
            20,
            delegate(object item) { return ((BaseListItem)item).ImageIndex; }
            );
         // The getter returns the item's image index for sorting, but ImageCellSection does the
         // painting, so the header is kept narrow and blank.
         colImage.IsFixedWidth = true;
         colImage.ShowHeaderText = false;
         colImage.ShowHeaderSortArrow = false;

         Column colName = new Column(
            "name",
            "Name",
            100,
            delegate(object item) { return ((BaseListItem)item).Text; }
            );

         // The sort value casts each row to IDirectoryInfoListItem, so every item added to the
         // list must implement it, files as well as directories. Otherwise sorting or reading this
         // column throws.
         Column colSize = new Column(
            "size",
            "Size",
            75,
            delegate(object item) { return ((IDirectoryInfoListItem)item).Size; }
            );
         // Rows are sorted by the numeric Size but display the preformatted SizeString.
         colSize.ColumnItemFormattedAccessor = delegate(object item) { return ((IDirectoryInfoListItem)item).SizeString; };
         colSize.Alignment = BinaryComponents.SuperList.Alignment.Far;

         // Requires every row to implement IDateModifiedListItem, for the same reason as the size
         // column.
         Column colDateModified = new Column(
            "dateModified",
            "Date Modified",
            150,
            delegate(object item) { return ((IDateModifiedListItem)item).DateModified; }
            );

         Column colFileCount = new Column(
            "fileCount",
            "File Count",
            75,
            delegate(object item) { return ((IDirectoryInfoListItem)item).FileCount; }
            );
         // Only directory rows show a count. File rows still sort by the interface value but
         // display an empty cell.
         colFileCount.ColumnItemFormattedAccessor = delegate(object item) {
            DirectoryListItem tn = item as DirectoryListItem;
            if (tn != null)
               return tn.FileCount.ToString();

            return string.Empty;
         };
         colFileCount.Alignment = BinaryComponents.SuperList.Alignment.Far;

         Column colDirectoryCount = new Column(
            "dirCount",
            "Directory Count",
            100,
            delegate(object item) { return ((IDirectoryInfoListItem)item).DirectoryCount; }
            );
         // Same rule as the file count column: the text appears only for DirectoryListItem rows.
         colDirectoryCount.ColumnItemFormattedAccessor = delegate(object item) {
            DirectoryListItem tn = item as DirectoryListItem;
            if (tn != null)
               return tn.DirectoryCount.ToString();

            return string.Empty;
         };
         colDirectoryCount.Alignment = BinaryComponents.SuperList.Alignment.Far;

         // size the name column to fill in empty space
         colName.Width = this.lst.ClientSize.Width
            - colImage.Width
            - colSize.Width
            - colFileCount.Width
            - colDirectoryCount.Width
            - SystemInformation.VerticalScrollBarWidth;

         this.lst.Columns.Add(colImage);
         this.lst.Columns.Add(colName);
         this.lst.Columns.Add(colSize);
         this.lst.Columns.Add(colDateModified);
         this.lst.Columns.Add(colFileCount);
         this.lst.Columns.Add(colDirectoryCount);
         // Each change in the list's selection rewrites the status line with the selected
         // directory and file counts.
         this.lst.SelectedItems.DataChanged += new SelectedItemsCollection.DataChangedHandler(SelectedItems_DataChanged);

         // LoadSettings may return null or omit the key, and in either case the tree keeps its
         // designer width.
         Dictionary<string, string> values = LoadSettings("LeftPanel");
         if (values != null && values.ContainsKey("Width"))
         {
            this.tvw.Width = Convert.ToInt32(values["Width"]);
         }

         // Runs after all six columns are added, so the saved state is applied to columns that
         // already exist under the names above.
         this.lst.DeSerializeState(ListCtrlFileName);
      }

      /// <summary>
      /// Must be called once before the control is used. Every other handler reads hostCfg,
      /// impl-derived nodes or summary.
      /// </summary>
      public void Initialize(HostCfg hostCfg, TempFilesImpl impl)
      {
         this.hostCfg = hostCfg;
         this.impl = impl;

         this.tvw.ImageList = MainFormHelper.IMainForm.TreeViewImageList;

         this.Text = string.Format("{0} ({1})", hostCfg.ShortDisplay, REPORT_NAME);
         this.lblHostVal.Text = hostCfg.LongDisplay;

         // Both the labels and the later deletion arithmetic start from this summary.
         this.summary = impl.GetSummary();
         this.lblSizeVal.Text = BinarySize.Format(summary.totalSize);
         this.lblFileCountVal.Text = summary.totalFileCount.ToString();
         this.lblSubDirCountVal.Text = summary.totalSubDirCount.ToString();

         // Only the temporary roots are added directly. Their children come along as part of each
         // node's existing Nodes collection.
         foreach (TempDirectoryTreeNode tdtn in impl.TreeNodes)
         {
            this.tvw.Nodes.Add(tdtn); // add the temporary nodes
            foreach (TreeNode node in tdtn.Nodes)
               tvw.RemoveCheckBox(node, true); // by default delete temporary directories
         }

         // The null check keeps repeated calls from subscribing twice to the main form's
         // CommandClick, which would run each command twice.
         if (this.barCommandLinkEventHandler == null)
         {
            this.barCommandLinkEventHandler = new BarCommandLinkEventHandler(this.barManager_CommandClick);
            MainFormHelper.IMainForm.BarManager.CommandClick += this.barCommandLinkEventHandler;
         }
      }

      /// <summary>
      /// Settings, and the removal of the bar-manager subscription, happen before the base close.
      /// </summary>
      public override void Close()
      {
         SaveSettings();
         base.Close();
      }

      /// <summary>
      /// The finally block makes sure the tree panel width is saved even if removing the handler or
      /// writing the list state throws.
      /// </summary>
      public void SaveSettings()
      {
         try
         {
            if (this.barCommandLinkEventHandler != null)
            {
               // Clearing the field lets a later Initialize subscribe again.
               MainFormHelper.IMainForm.BarManager.CommandClick -= this.barCommandLinkEventHandler;
               this.barCommandLinkEventHandler = null;
            }

            this.lst.SerializeState(ListCtrlFileName);
         }
         finally
         {
            Dictionary<string, string> values = new Dictionary<string, string>();
            values.Add("Width", tvw.Width.ToString());
            SaveSettings("LeftPanel", values);
         }
      }

      private string ListCtrlFileName
      {
         // One file under the user's application data folder is shared by every instance of this
         // control, so the last one saved wins.
         get { return string.Format("{0}\\TempFilesListCtrl.xml", FileSystemHelper.UserApplicationDataPath); }
      }

      /// <summary>
      /// Selecting a node expands it (unless the tree reports it is collapsing) and shows its
      /// contents in the list. A selected node that is not a FileSystemTreeNode fails the cast, and
      /// the error is shown in a message box.
      /// </summary>
      private void tvw_AfterSelect(object sender, TreeViewEventArgs e)
      {
         try
         {
            this.SetWaitCursor();

            if (!this.tvw.Collapsing)
               e.Node.Expand();

            this.PopulateListView((FileSystemTreeNode)this.tvw.SelectedNode);
         }
         catch (Exception ex) { CBMessageBox.Show(ex); }
         // Placed after the catch so the cursor is restored whether or not the population failed.
         this.SetDefaultCursor();
      }

      /// <summary>
      /// Printing means exporting to a temporary file and opening it with the shell's default
      /// handler. The save-option choice is hidden, so only the type and encoding are offered.
      /// </summary>
      private void btnPrint_Click(object sender, EventArgs e)
      {
         try
         {
            FileTypeForm form = new FileTypeForm(
               UserPreferencesDat.OutputFileType,
               UserPreferencesDat.OutputSaveOption,
               UserPreferencesDat.OutputUnicode);
            form.ShowSaveOptions = false;

            if (System.Windows.Forms.DialogResult.OK == form.ShowDialog(this))
            {
               this.SetWaitCursor();

               // The preferences are saved before exporting, so the user's choice is kept even if
               // the export then fails.
               UserPreferencesDat.OutputFileType = form.FileType;
               UserPreferencesDat.OutputSaveOption = form.SaveOption;
               UserPreferencesDat.OutputUnicode = form.Unicode;
               UserPreferencesDat.Instance.Save();

               // The temporary name is built from the chosen file type, so the shell picks the
               // handler for that extension.
               string tmpFile = CBFile.GetTempFileName(FileTypeHelper.ToString(form.FileType));
               this.Export(form.FileType, form.SaveOption, form.Unicode, tmpFile);

               Process.Start(tmpFile);
            }
         }
         catch (Exception ex) { CBMessageBox.Show(ex); }
         this.SetDefaultCursor();
      }

      private void btnSave_Click(object sender, EventArgs e)
      {
         try
         {
            FileTypeForm form = new FileTypeForm(
               UserPreferencesDat.OutputFileType,
               UserPreferencesDat.OutputSaveOption,
               UserPreferencesDat.OutputUnicode);

            if (System.Windows.Forms.DialogResult.OK == form.ShowDialog(this))
            {
               UserPreferencesDat.OutputFileType = form.FileType;
               UserPreferencesDat.OutputSaveOption = form.SaveOption;
               UserPreferencesDat.OutputUnicode = form.Unicode;
               UserPreferencesDat.Instance.Save();

               // A null result means the user cancelled. The early return comes before
               // SetWaitCursor, so skipping the cursor reset below leaves nothing to undo.
               string fileName = CBFile.GetFileName(form.FileType);

               if (fileName == null)
                  return;

               this.SetWaitCursor();

               this.Export(form.FileType, form.SaveOption, form.Unicode, fileName);

               if (System.Windows.Forms.DialogResult.Yes == CBMessageBox.AskYesQuestion("Would you like to view the output now?"))
                  Process.Start(fileName);
            }
         }
         catch (Exception exc) { CBMessageBox.Show(exc); }

         this.SetDefaultCursor();
      }

      /// <summary>
      /// Handles only left-button double-clicks on the first selected row. A directory row moves
      /// the tree selection, which raises AfterSelect and repopulates the list. A file row opens
      /// the file through the shell.
      /// </summary>
      private void lst_RowDoubleClicked(object sender, EventArgs e)
      {
         try
         {
            MouseEventArgs me_e = e as MouseEventArgs;

            if (me_e == null || me_e.Button != MouseButtons.Left)
               return;

            if (this.lst.SelectedItems.Count > 0)
            {
               RowIdentifier ri = this.lst.SelectedItems[0];
               if (ri.Items.Length > 0)
               {
                  BaseTreeNodeListItem tdtn = ri.Items[0] as BaseTreeNodeListItem;
                  if (tdtn != null)
                  {
                     this.tvw.SelectedNode = tdtn.TreeNode;
                  }
                  else
                  {
                     FileListItem fli = ri.Items[0] as FileListItem;
                     if (fli != null)
                     {
                        DirectoryTreeNode parent = this.tvw.SelectedNode as DirectoryTreeNode;
                        if (parent != null)
                        {
                           // The list always shows the tree's selected node, so that node's
                           // AccessPath is the folder holding the file.
                           Process.Start(string.Format("{0}\\{1}", parent.MyDirectoryInfo.AccessPath, fli.MyFileInfo.fileName));
                        }
                     }
                  }
               }
            }
         }
         catch (Exception ex) { CBMessageBox.Show(ex); }
      }

      /// <summary>
      /// Uses the type of each selected row's first item to count directories and files. Rows of
      /// any other type are not counted.
      /// </summary>
      private void SelectedItems_DataChanged(object sender, SelectedItemsChangedEventArgs e)
      {
         try
         {
            int directoryCount = 0, fileCount = 0;
            foreach (RowIdentifier ri in this.lst.SelectedItems)
            {
               if (ri.Items.Length > 0)
               {
                  if (ri.Items[0] is DirectoryListItem)
                     directoryCount++;

                  if (ri.Items[0] is FileListItem)
                     fileCount++;
               }
            }
            SetStatus(directoryCount, fileCount, true);
         }
         catch (Exception ex) { CBMessageBox.Show(ex); }
      }

      private void btnUp_Click(object sender, EventArgs e)
      {
         try
         {
            TreeNode selectedNode = this.tvw.SelectedNode;

            // Temporary roots have no parent, so pressing up at the top level does nothing.
            if (selectedNode != null && selectedNode.Parent != null)
            {
               this.tvw.SelectedNode = selectedNode.Parent;
            }
         }
         catch (Exception ex) { CBMessageBox.Show(ex); }
      }

      /// <summary>
      /// Wired to the Enter event of both tvw and lst. The view that gained focus becomes the
      /// target of Delete and Select All.
      /// </summary>
      private void FocusedControlChanged(object sender, EventArgs e)
      {
         this.lastFocusedView = sender as Control;
      }

      private void tvw_MouseUp(object sender, MouseEventArgs e)
      {
         ShowPopupCommands(e);
      }

      private void lst_MouseUp(object sender, MouseEventArgs e)
      {
         ShowPopupCommands(e);
      }

      /// <summary>
      /// Only a right click shows the menu. Its three entries are main-form bar commands, so
      /// choosing one comes back through barManager_CommandClick and is not handled here.
      /// </summary>
      private void ShowPopupCommands(MouseEventArgs e)
      {
         try
         {
            if (e.Button == MouseButtons.Right)
            {
               List<BarCommandLink> links = new List<BarCommandLink>();
               links.Add(MainFormHelper.IMainForm.GetBarButtonLink("Edit.SelectAll"));
               links.Add(MainFormHelper.IMainForm.GetBarButtonLink("Edit.De-SelectAll"));
               links.Add(MainFormHelper.IMainForm.GetBeginBarButtonLink("Edit.Delete"));

               MainFormHelper.IMainForm.ShowPopup(links);
            }
         }
         catch (Exception ex) { CBMessageBox.Show(ex); }
      }

      /// <summary>
      /// The handler is attached to the main form's bar manager, so it sees every command there.
      /// Only the three edit commands are acted on, and any other name passes through the switch
      /// unchanged.
      /// </summary>
      private void barManager_CommandClick(object sender, BarCommandLinkEventArgs e)
      {
         try
         {
            this.SetWaitCursor();

            switch (e.Command.FullName)
            {
               case "Edit.Delete":
                  Delete();
                  break;

               case "Edit.SelectAll":
                  SelectAll(true);
                  break;

               case "Edit.De-SelectAll":
                  SelectAll(false);
                  break;
            }
         }
         catch (Exception ex) { CBMessageBox.Show(ex); }

         this.SetDefaultCursor();
      }

      /// <summary>
      /// Subtracts the amounts from one deletion from the running totals and refreshes the labels.
      /// For example, starting from 100 files and removing 3 leaves 97. The arguments are expected
      /// not to exceed the current totals, because the fields are unsigned.
      /// </summary>
      private void PopulateSummary(ulong sizeDeleted, ulong fileCountDeleted, ulong subDirCountDeleted)
      {
         this.summary.totalSize -= sizeDeleted;
         this.summary.totalFileCount -= fileCountDeleted;
         this.summary.totalSubDirCount -= subDirCountDeleted;

         this.lblSizeVal.Text = BinarySize.Format(summary.totalSize);
         this.lblFileCountVal.Text = summary.totalFileCount.ToString();
         this.lblSubDirCountVal.Text = summary.totalSubDirCount.ToString();
      }

      private void PopulateListView(FileSystemTreeNode tn)
      {
         // The clear is pushed to the UI before the new rows are added, so rows from the previous
         // node are not kept alongside them.
         this.lst.Items.Clear();
         this.lst.Items.SynchroniseWithUINow();

         this.lblDetailHdr.Text = tn.MyDirectoryInfo.AccessPath;

         List<BaseListItem> items = new List<BaseListItem>();

         // add the directories
         int dirCount = tn.Nodes.Count;
         // The foreach casts every child node to DirectoryTreeNode. A child of another type would
         // throw InvalidCastException.
         foreach (DirectoryTreeNode dtn in tn.Nodes)
         {
            items.Add(new DirectoryListItem(dtn));
         }

         // add the files
         int fileCount = 0;
         // A node with no file list still shows its directories, and the status reports zero
         // files.
         if (tn.MyFileInfos != null)
         {
            fileCount = tn.MyFileInfos.Count;
            foreach (MyFileInfo fileInfo in tn.MyFileInfos)
            {
               items.Add(new FileListItem(fileInfo));
            }
         }

         this.lst.Items.AddRange(items);

         // This is the contents count, not a selection, so " selected" is left off.
         this.SetStatus(dirCount, fileCount, false);
      }

      /// <summary>
      /// Rebuilds a source subtree under formParentNode depth-first. Each level is built from its
      /// source node before its own children are added beneath it.
      /// </summary>
      private void RecurseTreeNodes(TreeNode formParentNode, DirectoryTreeNode srcChildTN)
      {
         DirectoryTreeNode destChildTN = new DirectoryTreeNode(srcChildTN);
         formParentNode.Nodes.Add(destChildTN);

         // recurse the child tree node's inferior's
         foreach (DirectoryTreeNode grandChild in srcChildTN.Nodes)
         {
            RecurseTreeNodes(destChildTN, grandChild);
         }
      }

      /// <summary>
      /// Only counts above one use the plural, so 1 gives "file" and 2 gives "files". For example,
      /// (2, 1, true) gives "2 directories and 1 file selected", and (0, 0, any) clears the label.
      /// </summary>
      private void SetStatus(int directoryCount, int fileCount, bool isSelected)
      {
         string fileStr = fileCount > 1 ? "files" : "file";
         string directoryStr = directoryCount > 1 ? "directories" : "directory";
         string selection = isSelected ? " selected" : string.Empty;

         if (directoryCount == 0 && fileCount == 0)
            this.lblStatus.Text = string.Empty;
         else if (directoryCount == 0 && fileCount > 0)
            this.lblStatus.Text = string.Format("{0} {1}{2}", fileCount, fileStr, selection);
         else if (directoryCount > 0 && fileCount == 0)
            this.lblStatus.Text = string.Format("{0} {1}{2}", directoryCount, directoryStr, selection);
         else
            this.lblStatus.Text = string.Format("{0} {1} and {2} {3}{4}",
               directoryCount, directoryStr, fileCount, fileStr, selection);
      }

      private void SelectAll(bool select)
      {
         // Acts on the view that last raised its Enter event, as Delete does; until either view
         // has been entered, the tree is used.
         if (this.lastFocusedView != this.lst)
            this.tvw.CheckAll(select);
         else
         {
            if (select)
               this.lst.SelectedItems.AddRange(this.lst.Items.ToArray());
            else
               this.lst.SelectedItems.Clear();
         }
      }

      /// <summary>
      /// Text and CSV are built in memory and written through a stream writer that is disposed when
      /// done. HTML and PDF are written by their own exporters straight to fileName. Any other type
      /// throws, and the message is shown by the calling button handler.
      /// </summary>
      private void Export(FileTypes fileType, SaveOptions saveOption, bool unicode, string fileName)
      {
         switch (fileType)
         {
            case FileTypes.TXT:
               using (StreamWriter sw = CBFile.GetStreamWriter(fileName, saveOption, unicode, this))
               {
                  sw.Write(ToText());
               }
               break;

            case FileTypes.CSV:
               using (StreamWriter sw = CBFile.GetStreamWriter(fileName, saveOption, unicode, this))
               {
                  sw.Write(ToCsv());
               }
               break;

            case FileTypes.HTML:
               this.ToHtml(fileName, saveOption, unicode);
               break;

            case FileTypes.PDF:
               this.ToPdf(fileName, saveOption, unicode);
               break;

            default:
               throw new Exception(Resources.STR_FILE_TYPE_NOT_SUPPORTED);
         }
      }

      /// <summary>
      /// The totals and rows cover only the top-level temporary directories in the tree, and each
      /// one is cast to TempDirectoryTreeNode. For roots of 1 000 and 500 bytes, Total Size is the
      /// formatted 1 500 and there are two data rows.
      /// </summary>
      private string ToCsv()
      {
         List<MyDirectoryInfo> tmpDirList = new List<MyDirectoryInfo>();
         foreach (TempDirectoryTreeNode tdtn in this.tvw.Nodes)
         {
            tmpDirList.Add(tdtn.MyDirectoryInfo);
         }

         ulong dirCount = Convert.ToUInt64(tmpDirList.Count);
         ulong sizeCount = 0, fileCount = 0, subDirCount = 0;
         foreach (MyDirectoryInfo mdi in tmpDirList)
         {
            sizeCount += mdi.Size;
            fileCount += mdi.FileCount;
            subDirCount += mdi.SubDirectoryCount;
         }

         StringBuilder sb = new StringBuilder();
         sb.AppendLine(string.Format("Report,{0}", REPORT_NAME));
         // The timestamp is escaped because the current culture's date format may contain commas
         // or other CSV-significant characters.
         sb.AppendLine(string.Format("Time,{0}", CsvHelper.Escape(string.Format("{0}", DateTime.Now.ToString()))));
         sb.AppendLine(string.Format("Host,{0}", CsvHelper.Escape(hostCfg.Host)));
         sb.AppendLine(string.Format("Temporary Directories,{0}", dirCount));
         sb.AppendLine(string.Format("Total Size,{0}", BinarySize.Format(sizeCount)));
         sb.AppendLine(string.Format("Files,{0}", fileCount));
         sb.AppendLine(string.Format("Sub-Directories,{0}", subDirCount));

         sb.AppendLine();

         sb.AppendLine("Temporary Directory,Size,Files,Sub-Directories");
         foreach (TempDirectoryTreeNode tdtn in this.tvw.Nodes)
         {
            // Text fields are escaped and the numeric counts are written as they are. AppendLine
            // then ends each row.
            sb.AppendFormat(
               "{0},{1},{2},{3}",
               CsvHelper.Escape(tdtn.Text),
               CsvHelper.Escape(tdtn.MyDirectoryInfo.SizeString),
               tdtn.MyDirectoryInfo.FileCount,
               tdtn.MyDirectoryInfo.SubDirectoryCount);

            sb.AppendLine();
         }

         return sb.ToString();
      }

      /// <summary>
      /// HTML and PDF receive only the root directory infos. Totals and layout are left to the
      /// exporter.
      /// </summary>
      private void ToHtml(string fileName, SaveOptions saveOption, bool unicode)
      {
         List<MyDirectoryInfo> tmpDirList = new List<MyDirectoryInfo>();
         foreach (TempDirectoryTreeNode tdtn in this.tvw.Nodes)
         {
            tmpDirList.Add(tdtn.MyDirectoryInfo);
         }

         Html html = new Html(hostCfg.Dats, fileName, this);
         html.Export(saveOption, unicode, REPORT_NAME, hostCfg.Host, tmpDirList);
      }

      private void ToPdf(string fileName, SaveOptions saveOption, bool unicode)
      {
         List<MyDirectoryInfo> tmpDirList = new List<MyDirectoryInfo>();
         foreach (TempDirectoryTreeNode tdtn in this.tvw.Nodes)
         {
            tmpDirList.Add(tdtn.MyDirectoryInfo);
         }

         Pdf pdf = new Pdf(hostCfg.Dats, fileName, this);
         pdf.Export(saveOption, unicode, REPORT_NAME, hostCfg.Host, tmpDirList);
      }

      /// <summary>
      /// Uses the same root-only totals as ToCsv, but as a padded header block followed by an
      /// AsciiTable with the counts right-aligned.
      /// </summary>
      private string ToText()
      {
         List<MyDirectoryInfo> tmpDirList = new List<MyDirectoryInfo>();
         foreach (TempDirectoryTreeNode tdtn in this.tvw.Nodes)
         {
            tmpDirList.Add(tdtn.MyDirectoryInfo);
         }

         ulong dirCount = Convert.ToUInt64(tmpDirList.Count);
         ulong sizeCount = 0, fileCount = 0, subDirCount = 0;
         foreach (MyDirectoryInfo mdi in tmpDirList)
         {
            sizeCount += mdi.Size;
            fileCount += mdi.FileCount;
            subDirCount += mdi.SubDirectoryCount;
         }

         StringBuilder sb = new StringBuilder();
         sb.AppendLine(string.Format("Report: {0}", REPORT_NAME));
         sb.AppendLine(string.Format("Time:   {0}", DateTime.Now.ToString()));
         sb.AppendLine(string.Format("Host:   {0}", hostCfg.Host));
         sb.AppendLine(string.Format("Temporary Directories:  {0}", dirCount));
         sb.AppendLine(string.Format("Total Size:             {0}", BinarySize.Format(sizeCount)));
         sb.AppendLine(string.Format("Files:                  {0}", fileCount));
         sb.AppendLine(string.Format("Sub-Directories:        {0}", subDirCount));
         sb.AppendLine();

         AsciiTable grid = new AsciiTable();
         grid.AddColumn("Temporary Directory", ServerManager.Lib.Formatting.Alignment.LEFT);
         grid.AddColumn("Size", ServerManager.Lib.Formatting.Alignment.RIGHT);
         grid.AddColumn("Files", ServerManager.Lib.Formatting.Alignment.RIGHT);
         grid.AddColumn("Sub-Directories", ServerManager.Lib.Formatting.Alignment.RIGHT);
         foreach (TempDirectoryTreeNode tdtn in this.tvw.Nodes)
         {
            grid.AddRow(
               new string[]{ 
                  tdtn.Text,
                  tdtn.MyDirectoryInfo.SizeString, 
                  tdtn.MyDirectoryInfo.FileCount.ToString(), 
                  tdtn.MyDirectoryInfo.SubDirectoryCount.ToString() }
            );
         }
         sb.Append(grid.Generate());

         return sb.ToString();
      }

      private void btnDelete_Click(object sender, EventArgs e)
      {
         try
         {
            this.SetWaitCursor();
            Delete();
         }
         catch (Exception ex) { CBMessageBox.Show(ex); }
         this.SetDefaultCursor();
      }

      /// <summary>
      /// The Delete key works the same from either view, because both the tree and the list route
      /// KeyDown here.
      /// </summary>
      private void MyKeyDown(object sender, KeyEventArgs e)
      {
         try
         {
            Keys key = e.KeyCode;
            if (key == Keys.Delete)
            {
               this.SetWaitCursor();
               Delete();
            }
         }
         catch (Exception ex) { CBMessageBox.Show(ex); }

         this.SetDefaultCursor();
      }

      /// <summary>
      /// Builds a list of MyPointerObject entries from the focused view, confirms with the user,
      /// and runs DeleteObjectsImpl modally behind a progress form. It then updates the summary and
      /// list from RemovedItems only, so items that were not removed leave the totals unchanged.
      /// Validation failures are thrown as exceptions with user-facing text and shown by the
      /// caller.
      /// </summary>
      private void Delete()
      {
         List<MyPointerObject> mpos = new List<MyPointerObject>();
         // Captured before any dialog so that the same node can be repopulated once the deletion
         // finishes.
         FileSystemTreeNode parent = this.tvw.SelectedNode as FileSystemTreeNode;

         if (this.lastFocusedView == this.lst)
         {
            // get the selected list items
            List<BaseListItem> selectedItems = new List<BaseListItem>();
            foreach (RowIdentifier ri in this.lst.SelectedItems)
            {
               if (ri.Items != null && ri.Items.Length > 0)
               {
                  BaseListItem bli = ri.Items[0] as BaseListItem;
                  if (bli != null)
                     selectedItems.Add(bli);
               }
            }

            if (selectedItems.Count <= 0)
               throw new Exception(Resources.STR_SELECT_OBJECT_TO_DELETE);

            // These LINQ queries are deferred, so each Count() and foreach below re-runs the
            // filter and sort over selectedItems.
            var directories = from i in selectedItems
                              where i is DirectoryListItem
                              orderby i.Text
                              select i;

            var files = from i in selectedItems
                        where i is FileListItem
                        orderby i.Text
                        select i;

            // Reached when every selected row is some other BaseListItem type, neither a directory
            // nor a file.
            if (directories.Count() == 0 && files.Count() == 0)
               throw new Exception("Please check the directories to delete.  Please note the root temporary directory can not be deleted.");

            if (DialogResult.Yes != CBMessageBox.AskQuestion(string.Format("Are you sure you want to delete the following objects?\r\n\r\n{0}", GetDeleteMessage(selectedItems))))
               return;

            if (files.Count() > 0)
            {
               List<MyFileInfo> myFileInfos = new List<MyFileInfo>();
               foreach (FileListItem fli in files)
               {
                  myFileInfos.Add(fli.MyFileInfo);
               }
               // All selected files share one entry tied to the tree's selected node, the folder
               // the list is showing.
               mpos.Add(new MyPointerObject(parent, myFileInfos));
            }

            // A selected directory row is expanded through GetSelectedFiles, so everything beneath
            // it is queued, not just the directory itself.
            foreach (DirectoryListItem m in directories)
            {
               DirectoryTreeNode tn = m.TreeNode as DirectoryTreeNode;
               if (tn != null)
               {
                  GetSelectedFiles(tn, mpos);
               }
            }
         }
         else
         {
            // The tree path uses checked nodes as returned by the tree view, not the highlighted
            // selection, and keeps only DirectoryTreeNode instances.
            List<TreeNode> selectedNodes = this.tvw.GetSelectedTreeNodes();
            var directories = from i in selectedNodes
                              where i is DirectoryTreeNode
                              select i;

            if (directories.Count() == 0)
               throw new Exception("Please check the directories to delete.  Please note the root temporary directory can not be deleted.");

            if (DialogResult.Yes != CBMessageBox.AskQuestion(string.Format("Are you sure you want to remove the following directory contents?\r\n\r\n{0}", GetDeleteMessage(selectedNodes))))
               return;

            foreach (DirectoryTreeNode tn in directories)
            {
               GetSelectedFiles(tn, mpos);
            }
         }

         DeleteObjectsImpl objHelper = new DeleteObjectsImpl(hostCfg.Host, mpos);
         BackgroundStatusForm form = new BackgroundStatusForm(objHelper);

         form.ShowDialog(this);

         this.SetWaitCursor();

         // For example, if one removed entry holds files of 10, 20 and 30 bytes and another has no
         // file list, the loop gives 3 files, 60 bytes and 1 directory.
         ulong dirsDeleted = 0, filesDeleted = 0, bytesDeleted = 0;

         foreach (MyPointerObject mpo in objHelper.RemovedItems)
         {
            if (mpo.MyFileInfos != null)
            {
               foreach (MyFileInfo mfi in mpo.MyFileInfos)
               {
                  // Each removed file is decremented individually, so the node's own figures drop
                  // by that file.
                  mpo.Decrement(mfi);
                  filesDeleted++;
                  bytesDeleted += mfi.length;
               }
            }
            else
            {
               // An entry without a file list stands for a directory and is counted as one
               // sub-directory.
               mpo.Decrement();
               dirsDeleted++;
            }
         }

         PopulateSummary(bytesDeleted, filesDeleted, dirsDeleted);

         // Refreshing from the captured parent makes the list reflect the nodes' updated contents
         // after the decrements.
         if (parent != null)
            PopulateListView(parent);

         if (filesDeleted > 0 || dirsDeleted > 0)
            CBMessageBox.ShowInformation(string.Format("Deleted {0} files, {1} of data and {2} empty sub-directories\r\n",
               filesDeleted, BinarySize.Format(bytesDeleted), dirsDeleted));
         else
            CBMessageBox.ShowWarning("No files or sub-directories were deleted.");
      }

      /// <summary>
      /// Children are visited before their parent, so entries for deeper directories come before
      /// the directory that contains them. For each node, a file entry is always added, and a
      /// one-argument directory entry follows only when the node has a file list.
      /// </summary>
      private void GetSelectedFiles(DirectoryTreeNode tn, List<MyPointerObject> files)
      {
         foreach (DirectoryTreeNode ctn in tn.Nodes)
         {
            GetSelectedFiles(ctn, files);
         }

         files.Add(new MyPointerObject(tn, tn.MyFileInfos));
         if (tn.MyFileInfos != null)
            files.Add(new MyPointerObject(tn));
      }

      /// <summary>
      /// Lists up to 20 directory names for the confirmation prompt. The limit check runs at the
      /// top of each pass, so "  ..." is added only when another item follows the twentieth counted
      /// one, even if that item would not have been counted. Non-directory nodes are skipped and
      /// not counted.
      /// </summary>
      public string GetDeleteMessage(List<TreeNode> selectedNodes)
      {
         int nodeCount = 0;
         StringBuilder sb = new StringBuilder();
         foreach (TreeNode tnBase in selectedNodes)
         {
            if (nodeCount == 20)
            {
               sb.AppendLine("  ...");
               break;
            }

            DirectoryTreeNode dir = tnBase as DirectoryTreeNode;
            if (dir != null)
            {
               sb.AppendLine(dir.Text);
               nodeCount++;
            }
         }

         return sb.ToString();
      }

      /// <summary>
      /// Uses the same 20-entry limit as the tree version, with each line labelled "Directory:" or
      /// "File:". Rows of any other type are skipped without counting toward the limit.
      /// </summary>
      private string GetDeleteMessage(List<BaseListItem> selectedItems)
      {
         int nodeCount = 0;
         StringBuilder sb = new StringBuilder();
         foreach (BaseListItem bliBase in selectedItems)
         {
            if (nodeCount == 20)
            {
               sb.AppendLine("  ...");
               break;
            }

            DirectoryListItem dliBase = bliBase as DirectoryListItem;
            if (dliBase != null)
            {
               sb.AppendLine(string.Format("Directory: {0}", dliBase.Text));
               nodeCount++;
            }
            else
            {
               FileListItem fli = bliBase as FileListItem;
               if (fli != null)
               {
                  sb.AppendLine(string.Format("File: {0}", fli.Text));
                  nodeCount++;
               }
            }
         }

         return sb.ToString();
      }

      /// <summary>
      /// IStatus callback. Messages go to the shared logger with a prefix that identifies this
      /// report.
      /// </summary>
      public void Status(Priority pri, string msg)
      {
         Logger.Log(pri, string.Format("[Temp Files Report Form] {0}", msg));
      }

      protected override void Dispose(bool disposing)
      {
         if (disposing && components != null)
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Designer Generated Code
      /// <summary>
      /// Apart from layout, this wires both views' Enter events to FocusedControlChanged and their
      /// KeyDown events to MyKeyDown, and the tree's AfterSelect to tvw_AfterSelect.
      /// </summary>
      private void InitializeComponent()
      {
         this.btnPrint = new System.Windows.Forms.Button();
         this.btnSave = new System.Windows.Forms.Button();
         this.pnl = new System.Windows.Forms.Panel();
         this.lst = new BinaryComponents.SuperList.ListControl();
         this.lblStatus = new System.Windows.Forms.Label();
         this.pnlDetailHdr = new System.Windows.Forms.Panel();
         this.lblDetailHdr = new System.Windows.Forms.Label();
         this.btnUp = new System.Windows.Forms.Button();
         this.splitter = new System.Windows.Forms.Splitter();
         this.tvw = new ServerManager.Lib.Forms.CBTreeView();
         this.btnDelete = new System.Windows.Forms.Button();
         this.lblHost = new System.Windows.Forms.Label();
         this.lblSize = new System.Windows.Forms.Label();
         this.lblFileCount = new System.Windows.Forms.Label();
         this.lblSubDirCount = new System.Windows.Forms.Label();
         this.lblHostVal = new System.Windows.Forms.Label();
         this.lblSizeVal = new System.Windows.Forms.Label();
         this.lblFileCountVal = new System.Windows.Forms.Label();
         this.lblSubDirCountVal = new System.Windows.Forms.Label();
         this.pnl.SuspendLayout();
         this.pnlDetailHdr.SuspendLayout();
         this.SuspendLayout();
         // 
         // btnPrint
         // 
         this.btnPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
         this.btnPrint.Image = global::ServerManager.Lib.Properties.Resources.print;
         this.btnPrint.Location = new System.Drawing.Point(704, 8);
         this.btnPrint.Name = "btnPrint";
         this.btnPrint.Size = new System.Drawing.Size(88, 24);
         this.btnPrint.TabIndex = 12;
         this.btnPrint.Text = "&Print";
         this.btnPrint.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
         this.btnPrint.UseVisualStyleBackColor = true;
         this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
         // 
         // btnSave
         // 
         this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
         this.btnSave.Image = global::ServerManager.Lib.Properties.Resources.save;
         this.btnSave.Location = new System.Drawing.Point(704, 32);
         this.btnSave.Name = "btnSave";
         this.btnSave.Size = new System.Drawing.Size(88, 24);
         this.btnSave.TabIndex = 13;
         this.btnSave.Text = "&Save";
         this.btnSave.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
         this.btnSave.UseVisualStyleBackColor = true;
         this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
         // 
         // pnl
         // 
         this.pnl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                     | System.Windows.Forms.AnchorStyles.Left)
                     | System.Windows.Forms.AnchorStyles.Right)));
         this.pnl.Controls.Add(this.lst);
         this.pnl.Controls.Add(this.lblStatus);
         this.pnl.Controls.Add(this.pnlDetailHdr);
         this.pnl.Controls.Add(this.splitter);
         this.pnl.Controls.Add(this.tvw);
         this.pnl.Location = new System.Drawing.Point(8, 88);
         this.pnl.Name = "pnl";
         this.pnl.Size = new System.Drawing.Size(784, 504);
         this.pnl.TabIndex = 10;
         // 
         // lst
         // 
         this.lst.Dock = System.Windows.Forms.DockStyle.Fill;
         this.lst.Location = new System.Drawing.Point(288, 28);
         this.lst.Name = "lst";
         this.lst.ShowCustomizeSection = false;
         this.lst.Size = new System.Drawing.Size(496, 450);
         this.lst.TabIndex = 3;
         this.lst.RowDoubleClicked += new System.EventHandler(this.lst_RowDoubleClicked);
         this.lst.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lst_MouseUp);
         this.lst.Enter += new System.EventHandler(this.FocusedControlChanged);
         this.lst.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MyKeyDown);
         // 
         // lblStatus
         // 
         this.lblStatus.AutoEllipsis = true;
         this.lblStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
         this.lblStatus.Location = new System.Drawing.Point(288, 478);
         this.lblStatus.Name = "lblStatus";
         this.lblStatus.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
         this.lblStatus.Size = new System.Drawing.Size(496, 26);
         this.lblStatus.TabIndex = 4;
         this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // pnlDetailHdr
         // 
         this.pnlDetailHdr.Controls.Add(this.lblDetailHdr);
         this.pnlDetailHdr.Controls.Add(this.btnUp);
         this.pnlDetailHdr.Dock = System.Windows.Forms.DockStyle.Top;
         this.pnlDetailHdr.Location = new System.Drawing.Point(288, 0);
         this.pnlDetailHdr.Name = "pnlDetailHdr";
         this.pnlDetailHdr.Size = new System.Drawing.Size(496, 28);
         this.pnlDetailHdr.TabIndex = 2;
         // 
         // lblDetailHdr
         // 
         this.lblDetailHdr.AutoEllipsis = true;
         this.lblDetailHdr.BackColor = System.Drawing.SystemColors.ActiveCaption;
         this.lblDetailHdr.Dock = System.Windows.Forms.DockStyle.Fill;
         this.lblDetailHdr.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
         this.lblDetailHdr.Location = new System.Drawing.Point(28, 0);
         this.lblDetailHdr.Name = "lblDetailHdr";
         this.lblDetailHdr.Size = new System.Drawing.Size(468, 28);
         this.lblDetailHdr.TabIndex = 1;
         this.lblDetailHdr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // btnUp
         // 
         this.btnUp.Dock = System.Windows.Forms.DockStyle.Left;
         this.btnUp.Image = global::ServerManager.Lib.Properties.Resources.up_directory;
         this.btnUp.Location = new System.Drawing.Point(0, 0);
         this.btnUp.Name = "btnUp";
         this.btnUp.Size = new System.Drawing.Size(28, 28);
         this.btnUp.TabIndex = 0;
         this.btnUp.UseVisualStyleBackColor = true;
         this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
         // 
         // splitter
         // 
         this.splitter.Location = new System.Drawing.Point(280, 0);
         this.splitter.Name = "splitter";
         this.splitter.Size = new System.Drawing.Size(8, 504);
         this.splitter.TabIndex = 1;
         this.splitter.TabStop = false;
         // 
         // tvw
         // 
         this.tvw.CheckBoxes = true;
         this.tvw.Dock = System.Windows.Forms.DockStyle.Left;
         this.tvw.HideSelection = false;
         this.tvw.Location = new System.Drawing.Point(0, 0);
         this.tvw.Name = "tvw";
         this.tvw.Size = new System.Drawing.Size(280, 504);
         this.tvw.TabIndex = 0;
         this.tvw.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tvw_MouseUp);
         this.tvw.Enter += new System.EventHandler(this.FocusedControlChanged);
         this.tvw.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvw_AfterSelect);
         this.tvw.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MyKeyDown);
         // 
         // btnDelete
         // 
         this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
         this.btnDelete.Image = global::ServerManager.Lib.Properties.Resources.delete;
         this.btnDelete.Location = new System.Drawing.Point(704, 56);
         this.btnDelete.Name = "btnDelete";
         this.btnDelete.Size = new System.Drawing.Size(88, 24);
         this.btnDelete.TabIndex = 14;
         this.btnDelete.Text = "&Delete";
         this.btnDelete.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
         this.btnDelete.UseVisualStyleBackColor = true;
         this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
         // 
         // lblHost
         // 
         this.lblHost.AutoSize = true;
         this.lblHost.Location = new System.Drawing.Point(84, 8);
         this.lblHost.Name = "lblHost";
         this.lblHost.Size = new System.Drawing.Size(32, 13);
         this.lblHost.TabIndex = 0;
         this.lblHost.Text = "Host:";
         // 
         // lblSize
         // 
         this.lblSize.AutoSize = true;
         this.lblSize.Location = new System.Drawing.Point(61, 24);
         this.lblSize.Name = "lblSize";
         this.lblSize.Size = new System.Drawing.Size(55, 13);
         this.lblSize.TabIndex = 2;
         this.lblSize.Text = "Total size:";
         // 
         // lblFileCount
         // 
         this.lblFileCount.AutoSize = true;
         this.lblFileCount.Location = new System.Drawing.Point(66, 40);
         this.lblFileCount.Name = "lblFileCount";
         this.lblFileCount.Size = new System.Drawing.Size(50, 13);
         this.lblFileCount.TabIndex = 4;
         this.lblFileCount.Text = "# of files:";
         // 
         // lblSubDirCount
         // 
         this.lblSubDirCount.AutoSize = true;
         this.lblSubDirCount.Location = new System.Drawing.Point(16, 56);
         this.lblSubDirCount.Name = "lblSubDirCount";
         this.lblSubDirCount.Size = new System.Drawing.Size(100, 13);
         this.lblSubDirCount.TabIndex = 6;
         this.lblSubDirCount.Text = "# of sub-directories:";
         // 
         // lblHostVal
         // 
         this.lblHostVal.AutoSize = true;
         this.lblHostVal.Location = new System.Drawing.Point(128, 8);
         this.lblHostVal.Name = "lblHostVal";
         this.lblHostVal.Size = new System.Drawing.Size(0, 13);
         this.lblHostVal.TabIndex = 1;
         // 
         // lblSizeVal
         // 
         this.lblSizeVal.AutoSize = true;
         this.lblSizeVal.Location = new System.Drawing.Point(128, 24);
         this.lblSizeVal.Name = "lblSizeVal";
         this.lblSizeVal.Size = new System.Drawing.Size(0, 13);
         this.lblSizeVal.TabIndex = 3;
         // 
         // lblFileCountVal
         // 
         this.lblFileCountVal.AutoSize = true;
         this.lblFileCountVal.Location = new System.Drawing.Point(128, 40);
         this.lblFileCountVal.Name = "lblFileCountVal";
         this.lblFileCountVal.Size = new System.Drawing.Size(0, 13);
         this.lblFileCountVal.TabIndex = 5;
         // 
         // lblSubDirCountVal
         // 
         this.lblSubDirCountVal.AutoSize = true;
         this.lblSubDirCountVal.Location = new System.Drawing.Point(128, 56);
         this.lblSubDirCountVal.Name = "lblSubDirCountVal";
         this.lblSubDirCountVal.Size = new System.Drawing.Size(0, 13);
         this.lblSubDirCountVal.TabIndex = 7;
         // 
         // TempFilesCtrl
         // 
         this.Controls.Add(this.lblSubDirCountVal);
         this.Controls.Add(this.lblFileCountVal);
         this.Controls.Add(this.lblSizeVal);
         this.Controls.Add(this.lblHostVal);
         this.Controls.Add(this.lblSubDirCount);
         this.Controls.Add(this.lblFileCount);
         this.Controls.Add(this.lblSize);
         this.Controls.Add(this.lblHost);
         this.Controls.Add(this.btnDelete);
         this.Controls.Add(this.pnl);
         this.Controls.Add(this.btnPrint);
         this.Controls.Add(this.btnSave);
         this.Name = "TempFilesCtrl";
         this.Size = new System.Drawing.Size(800, 600);
         this.pnl.ResumeLayout(false);
         this.pnlDetailHdr.ResumeLayout(false);
         this.ResumeLayout(false);
         this.PerformLayout();

      }

      private System.ComponentModel.IContainer components = null;
      private System.Windows.Forms.Button btnPrint;
      private System.Windows.Forms.Button btnSave;
      private System.Windows.Forms.Panel pnl;
      private System.Windows.Forms.Splitter splitter;
      /// <summary>
      /// The tree has check boxes enabled, and those checks, not the highlighted node, are what the
      /// tree path of Delete and SelectAll acts on.
      /// </summary>
      private ServerManager.Lib.Forms.CBTreeView tvw;
      private System.Windows.Forms.Label lblDetailHdr;
      private BinaryComponents.SuperList.ListControl lst;
      private System.Windows.Forms.Button btnDelete;
      private System.Windows.Forms.Panel pnlDetailHdr;
      private System.Windows.Forms.Button btnUp;
      private System.Windows.Forms.Label lblHost;
      private System.Windows.Forms.Label lblSize;
      private System.Windows.Forms.Label lblFileCount;
      private System.Windows.Forms.Label lblSubDirCount;
      private System.Windows.Forms.Label lblHostVal;
      private System.Windows.Forms.Label lblSizeVal;
      private System.Windows.Forms.Label lblFileCountVal;
      private System.Windows.Forms.Label lblSubDirCountVal;
      private System.Windows.Forms.Label lblStatus;
      #endregion

      /// <summary>
      /// Creates cell sections for the list. The name "img" must match colImage, which is built in
      /// the constructor, or file icons will not be painted.
      /// </summary>
      public class TempFilesSectionFactory : SectionFactory
      {
         public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
         {
            if (hcs.Column.Name == "img")
               return new ImageCellSection(host, hcs, item);

            return new CellSection(host, hcs, item);
         }
      }

      public class ImageCellSection : CellSection
      {
         public ImageCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
            : base(host, hcs, item)
         {

         }

         /// <summary>
         /// Tree-node items draw their Image, and file items draw their shell Icon, each inset 2
         /// pixels from the left edge. If an item has neither, nothing is painted in the cell and
         /// the base painting is not called.
         /// </summary>
         public override void Paint(GraphicsSettings gs, System.Drawing.Rectangle clipRect)
         {
            BaseTreeNodeListItem bli = this.Item as BaseTreeNodeListItem;
            if (bli != null)
            {
               Image img = bli.Image;
               if (img != null)
               {
                  gs.Graphics.DrawImage(img, this.HostBasedRectangle.X + 2, this.HostBasedRectangle.Y);
                  return;
               }
            }

            // Also reached when a tree-node item has a null Image, although such an item only
            // draws if it is also a FileListItem.
            FileListItem fli = this.Item as FileListItem;
            if (fli != null)
            {
               Icon icon = fli.Icon;
               if (icon != null)
               {
                  gs.Graphics.DrawIcon(icon, this.HostBasedRectangle.X + 2, this.HostBasedRectangle.Y);
                  return;
               }
            }
         }
      }
   }
}
