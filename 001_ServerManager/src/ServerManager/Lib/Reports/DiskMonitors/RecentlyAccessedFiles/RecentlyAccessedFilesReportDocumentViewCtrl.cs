/*
 * Shows a recently-accessed-files report as a sortable list and lets the user open, delete, email
 * or export the listed files. Initialize reads the config and fills the header. It then asks for
 * options in a dialog and hands a new BackgroundWorker to a status dialog, loading the worker's
 * items into the list only when both dialogs return OK. The list layout is restored from an XML
 * file in the constructor and saved to it again in Close. Opening and deleting a file impersonate
 * the host config for the file's server, falling back to a config built from the server name when
 * HostsDat has none.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Security;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using System.Diagnostics;
using System.Linq;
using System.Text;
using ServerManager.Lib.Actions;

namespace ServerManager.Lib.Reports.DiskMonitors.RecentlyAccessedFiles
{
    public class RecentlyAccessedFilesReportDocumentViewCtrl : BaseReportDocumentViewCtrl
    {
        #region private vars

        /// <summary>
        /// Set from cfg.BaseCfg in Initialize and again in SynchronizePointerObject; Email and
        /// Export build their action data from it.
        /// </summary>
        private RecentlyAccessedFilesReportCfg typeCfg;
        /// <summary>
        /// Created anew on each Initialize call; PopulateReport reads its Items only after the
        /// status dialog returns OK.
        /// </summary>
        private BackgroundWorker worker;
        private Column imgColumn;
        private Column nameColumn;
        private Column sizeColumn;
        private Column dateAccessedColumn;

        #endregion

        //our class for drawing our ico based on the file we are looking at
        public class RecentlyAccessedFilesSectionFactory : SectionFactory
        {
            /// <summary>
            /// Only the column named "img" gets an ImageCellSection, so the icon is drawn there
            /// while every other column keeps the default cell drawing.
            /// </summary>
            public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
            {
                if (hcs.Column.Name == "img")
                {
                    return new ImageCellSection(host, hcs, item);
                }
                return new CellSection(host, hcs, item);
            }
        }

        //our class for the extension ico
        public class ImageCellSection : CellSection
        {
            public ImageCellSection(ISectionHost host, HeaderColumnSection hcs, object item) : base(host, hcs, item) { }

            /// <summary>
            /// Draws the item's icon 2 pixels in from the cell's left edge, at its top; nothing is
            /// drawn for items of another type or for items whose Icon is null.
            /// </summary>
            public override void Paint(GraphicsSettings gs, Rectangle clipRect)
            {
                RecentlyAccessedFilesReportItem item = this.Item as RecentlyAccessedFilesReportItem;

                if (item != null)
                {
                    Icon icon = item.Icon;

                    if (icon != null)
                    {
                        gs.Graphics.DrawIcon(icon, this.HostBasedRectangle.X + 2,
                                                   this.HostBasedRectangle.Y);
                    }
                }
            }
        }

        #region constructors

        public RecentlyAccessedFilesReportDocumentViewCtrl()
        {
            InitializeComponent();

            //set our custom ico section factory
            lst.SectionFactory = new RecentlyAccessedFilesSectionFactory();

            //our ico column
            imgColumn = new Column("img", "Extension", 20, item => ((RecentlyAccessedFilesReportItem)item).FileInfo.Extension);
            // The img column's value is the file extension, so sorting on it groups files by
            // extension even though only the icon is visible.
            imgColumn.IsFixedWidth = true;
            imgColumn.ShowHeaderText = false;
            imgColumn.ShowHeaderSortArrow = false;

            //our file name column
            nameColumn = new Column("name", "File", 100, delegate(object item) {return((RecentlyAccessedFilesReportItem)item).FileInfo.FullName; });

            //our file size column
            sizeColumn = new Column("size", "Size", 75, item => ((RecentlyAccessedFilesReportItem)item).Size);
            // Sorting uses the raw Size value, while the cell displays SizeString.
            sizeColumn.ColumnItemFormattedAccessor = delegate(Object i) { return ((RecentlyAccessedFilesReportItem)i).SizeString;};
            sizeColumn.Alignment = BinaryComponents.SuperList.Alignment.Right;
            sizeColumn.SortOrder = SortOrder.Descending;

            //our file date column
            dateAccessedColumn = new Column("dateAccessed", "Date Accessed", 150, item => ((RecentlyAccessedFilesReportItem)item).AccessedDate);

            //size our file column width to fill up the space
            nameColumn.Width = lst.ClientSize.Width - imgColumn.Width - dateAccessedColumn.Width - sizeColumn.Width - SystemInformation.VerticalScrollBarWidth;

            //add our columns to our list control
            lst.Columns.Add(imgColumn);
            // Columns are added in display order: icon, file, size, date accessed.
            lst.Columns.Add(nameColumn);
            lst.Columns.Add(sizeColumn);
            lst.Columns.Add(dateAccessedColumn);

            // Runs after all four columns are added; Close writes the same file back through
            // SerializeState.
            lst.DeSerializeState(ListCtrlFileName);
        }

        #endregion

        #region public methods

        public override void Initialize(Dats dats, BaseCfg baseCfg)
        {
            base.Initialize(dats, baseCfg);

            // intialize the toolbar
            InitializeToolbar(toolbar, true);

            // The finally resets the cursor on every exit, including cancelled dialogs; exceptions
            // still propagate to the caller because there is no catch.
            try
            {
                //got get our reports items
                this.typeCfg = (RecentlyAccessedFilesReportCfg) cfg.BaseCfg;

                //set report info
                lblTimeVal.Text = System.DateTime.Now.ToString();
                lblReportVal.Text = this.cfg.Name;
                lstDirectories.Items.Clear();
                // The header list shows every directory configured for the report.
                lstDirectories.Items.AddRange(this.typeCfg.DirectoriesCfg.Directories.ToArray());

                //clear our list control
                lst.ClearItems();

                //create our options form
                RecentlyAccessedFilesOptionsForm optionsForm = new RecentlyAccessedFilesOptionsForm(this.typeCfg);

                //create a background worker with our paths and files
                worker = new BackgroundWorker(typeCfg);

                //see if the user hits ok
                if (DialogResult.OK == optionsForm.ShowDialog(this))
                {
                    //create our status form
                    DiskMonitorBackgroundStatusForm statusForm = new DiskMonitorBackgroundStatusForm(this.worker);

                    //bring up our status form to do our search, if it goes well
                    if (DialogResult.OK == statusForm.ShowDialog(this))
                    {
                        // The wait cursor covers only loading the items into the list; the finally
                        // below restores it.
                        SetWaitCursor();
                        //populate our report
                        PopulateReport();
                    }
                }
            }
            finally
            {
                SetDefaultCursor();
            }
        }

        /// <summary>
        /// Saves the list layout before the base class closes the window, so the next view opens
        /// with the same columns and sort.
        /// </summary>
        public override void Close(ActiproSoftware.UIStudio.Dock.TabbedMdiWindowClosingEventArgs e)
        {
            // serialize the list control
            this.lst.SerializeState(this.ListCtrlFileName);

            // chain
            base.Close(e);
        }

        private string ListCtrlFileName
        {
            get
            {
                // Resolves to RecentlyAccessedFilesListCtrl.xml inside the user application data
                // folder; the constructor reads this path and Close writes it.
                return String.Format
                    (
                        "{0}\\RecentlyAccessedFilesListCtrl.xml",
                        FileSystemHelper.UserApplicationDataPath
                    );
            }
        }

        /// <summary>
        /// Replaces cfg and typeCfg and refreshes the report name label, but leaves the listed
        /// items, the time and the directory list unchanged.
        /// </summary>
        public override void SynchronizePointerObject(ReportCfg cfg)
        {
            // chain
            base.SynchronizePointerObject(cfg);

            this.cfg = cfg;
            this.typeCfg = (RecentlyAccessedFilesReportCfg)cfg.BaseCfg;
            lblReportVal.Text = this.cfg.Name;
        }

        #endregion

        #region protected methods

        public override bool MainBarManager_CommandClick(object sender, ActiproSoftware.UIStudio.Bar.BarCommandLinkEventArgs e)
        {
            // The base handler sees the command first; Edit.Delete is handled here only when the
            // base did not consume it, and true means the command was handled.
            if (base.MainBarManager_CommandClick(sender, e))
            {
                return true;
            }

            switch (e.Command.FullName)
            {
                case ("Edit.Delete"):
                    this.Delete();
                    return true;
            }

            return false;
        }

        #endregion

        #region events

        private void lst_RowDoubleClicked(object sender, EventArgs e)
        {
            try
            {
                //make sure we have the proper click event and this is not an exception (use left mouse button only)
                MouseEventArgs me = e as MouseEventArgs;
                // Event args that are not MouseEventArgs, or a button other than left, end the
                // handler silently.
                if (me == null || me.Button != MouseButtons.Left)
                {
                    return;
                }

                //if we have an item selected
                if (lst.SelectedItems.Count > 0)
                {
                    //get the row identifier
                    RowIdentifier rowIdentifier = lst.SelectedItems[0];

                    // Only the first selected row and its first item are opened, even when several
                    // rows are selected.
                    if (rowIdentifier.Items.Length.Equals(0))
                    {
                        return;
                    }

                    //get the report item
                    RecentlyAccessedFilesReportItem item = rowIdentifier.Items[0] as RecentlyAccessedFilesReportItem;
                    // The share is derived from the file's directory path, and its Server name
                    // selects the credentials in HostsDat.
                    if (item != null)
                    {
                        //get our share so we can connect
                        Share share = new Share(item.FileInfo.Directory.FullName);

                        //get our host config to get our username and password
                        HostCfg hostCfg = this.dats.HostsDat.GetItem(share.Server);

                        // if there is no host, create a dummy one
                        if (hostCfg == null)
                        {
                            hostCfg = new HostCfg(dats, share.Server);
                        }

                        using (new Impersonation(hostCfg))
                        {
                            // Opens the file with its associated program while impersonating; the
                            // impersonation ends when the using block disposes it, right after
                            // Process.Start returns.
                            Process.Start(item.FileInfo.FullName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from lookup, impersonation or starting the process is shown in a
                // message box instead of propagating.
                CBMessageBox.Show(ex);
            }
        }

        #endregion

        #region private methods

        private void PopulateReport()
        {
            // Adds every item the worker collected in a single call, replacing nothing because the
            // list was cleared in Initialize.
            lst.AddItems(worker.Items,true);
            lst.SizeColumnsToFit();
        }

        protected override void Email()
        {
            // create the action data
            RecentlyAccessedFilesReportActionData actionData = new RecentlyAccessedFilesReportActionData(this.typeCfg);

            // set our action data items
            List<RecentlyAccessedFilesReportItem> items = new List<RecentlyAccessedFilesReportItem>();
            // Copies the list's current items, so rows already removed by Delete are not included
            // in the email.
            foreach (RecentlyAccessedFilesReportItem item in lst.Items.ToArray())
            {
                items.Add(item);
            }

            actionData.Items = items;

            // create and show the form
            new EmailForm(this.dats, actionData, dats.CommonHtmlTemplatesDat.FileAccessReport.FullPath).ShowDialog(this);
        }

        protected override void Export(FileTypes fileType, SaveOptions saveOption, bool unicode, string fileName)
        {
            // create the action data
            RecentlyAccessedFilesReportActionData actionData = new RecentlyAccessedFilesReportActionData(this.typeCfg);

            // set our action data items
            List<RecentlyAccessedFilesReportItem> items = new List<RecentlyAccessedFilesReportItem>();
            // Copies the current list items; rows deleted earlier are left out of the export.
            foreach (RecentlyAccessedFilesReportItem item in lst.Items.ToArray())
            {
                items.Add(item);
            }

            actionData.Items = items;

            // export the action data based on the file type
            switch (fileType)
            {
                // TXT passes null as the template, HTML and PDF use the file access HTML template,
                // and CSV is written by the action data itself through the Csv writer; any other
                // type throws.
                case (FileTypes.TXT):
                    new Export.Txt(fileName, this).Export(unicode, saveOption, actionData, null);
                    break;
                case (FileTypes.CSV):
                    Export.Csv csv = new Export.Csv(fileName, this);
                    actionData.Export(unicode, saveOption, csv);
                    break;
                case (FileTypes.HTML):
                    new Export.Html(this.dats, fileName, this).Export(unicode, saveOption, actionData, dats.CommonHtmlTemplatesDat.FileAccessReport.FullPath);
                    break;
                case (FileTypes.PDF):
                    new Export.Pdf(this.dats, fileName, this).Export(unicode, saveOption, actionData, dats.CommonHtmlTemplatesDat.FileAccessReport.FullPath);
                    break;
                default:
                    throw new Exception(Resources.STR_FILE_TYPE_NOT_SUPPORTED);
            }
        }

        private void Delete()
        {
            try
            {
                // The cursor is restored on the cancel path and again after the try/catch, so
                // every exit resets it.
                SetWaitCursor();

                // create the to delete message
                List<RecentlyAccessedFilesReportItem> items = new List<RecentlyAccessedFilesReportItem>();

                foreach (RowIdentifier rowIdentifier in lst.SelectedItems)
                {
                    // Rows with no item, or whose first item is not a report item, are skipped; if
                    // none remain, the exception below is caught further down and shown as a
                    // message.
                    if (rowIdentifier.Items == null || rowIdentifier.Items.Length.Equals(0))
                    {
                        continue;
                    }

                    RecentlyAccessedFilesReportItem item = rowIdentifier.Items[0] as RecentlyAccessedFilesReportItem;

                    if (item == null)
                    {
                        continue;
                    }

                    items.Add(item);
                }

                if (items.Count <= 0)
                {
                    throw new Exception("Please select a file to delete.");
                }

                // The confirmation text lists at most 20 paths, as built by GetDeleteMessage; any
                // answer other than Yes deletes nothing.
                if (DialogResult.Yes != CBMessageBox.AskYesQuestion(String.Format(Resources.CONFIRM_DELETE_FILES, GetDeleteMessage(items))))
                {
                    this.SetDefaultCursor();
                    return;
                }

                // now since they may have multiple servers selected, lets group the items by server, and impersonate as we go
                Dictionary<string, List<RecentlyAccessedFilesReportItem>> hostItems = new Dictionary<String, List<RecentlyAccessedFilesReportItem>>();

                foreach (RecentlyAccessedFilesReportItem item in items)
                {
                    // get our share so we can connect
                    Share share = new Share(item.FileInfo.Directory.FullName);

                    // Keys are lowercased, so SERVER and server share one group and one
                    // impersonation.
                    string key = share.Server.ToLower();

                    if (!hostItems.ContainsKey(key))
                    {
                        hostItems.Add(key, new List<RecentlyAccessedFilesReportItem>());
                    }

                    hostItems[key].Add(item);
                }

                // ok now for each host, impersonate and delete the files
                foreach (string host in hostItems.Keys)
                {
                    // get our host config to get our username and password
                    HostCfg hostCfg = this.dats.HostsDat.GetItem(host);

                    // if there is no host, create a dummy one
                    if (hostCfg == null)
                    {
                        // Both the lookup above and this fallback use the lowercased server name
                        // taken from the key.
                        hostCfg = new HostCfg(dats, host);
                    }

                    using (new Impersonation(hostCfg))
                    {
                        foreach (RecentlyAccessedFilesReportItem item in hostItems[host])
                        {
                            // A row is removed from the list only after its file is deleted. A
                            // failed delete stops every remaining delete, keeps the already
                            // deleted rows removed and shows the error.
                            item.FileInfo.Delete();
                            this.lst.Items.Remove(item);
                        }
                    }
                }

                // set our focus back onto the list
                this.lst.Focus();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

            this.SetDefaultCursor();
        }

        private string GetDeleteMessage(List<RecentlyAccessedFilesReportItem> selectedItems)
        {
            int count = 0;

            StringBuilder sb = new StringBuilder();

            foreach (RecentlyAccessedFilesReportItem item in selectedItems)
            {
                // After 20 paths an indented ellipsis line is added and the loop stops. For
                // example, 25 items give 20 paths plus "  ...", while exactly 20 items give 20
                // paths and no ellipsis.
                if (count == 20)
                {
                    sb.AppendLine("  ...");
                    break;
                }

                sb.AppendLine(item.FileInfo.FullName);

                count++;
            }

            return sb.ToString();
        }

        #endregion

        #region initialize component

        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel pnlHdr;
        private System.Windows.Forms.Label lblReportVal;
        private System.Windows.Forms.Label lblTimeVal;
        private Label lblReport;
        private Label lblTime;
        private Label lblPath;
        private ListBox lstDirectories;
        private BinaryComponents.SuperList.ListControl lst;
        private ActiproSoftware.UIStudio.Bar.ToolBar toolbar;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lst = new BinaryComponents.SuperList.ListControl();
            this.pnlHdr = new System.Windows.Forms.Panel();
            this.lstDirectories = new System.Windows.Forms.ListBox();
            this.lblPath = new System.Windows.Forms.Label();
            this.lblReportVal = new System.Windows.Forms.Label();
            this.lblTimeVal = new System.Windows.Forms.Label();
            this.lblReport = new System.Windows.Forms.Label();
            this.lblTime = new System.Windows.Forms.Label();
            this.toolbar = new ActiproSoftware.UIStudio.Bar.ToolBar();
            this.pnlHdr.SuspendLayout();
            this.SuspendLayout();
            // 
            // lst
            // 
            this.lst.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lst.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lst.IndentColor = System.Drawing.Color.Transparent;
            this.lst.Location = new System.Drawing.Point(0, 175);
            this.lst.Name = "lst";
            this.lst.SeparatorColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(164)))), ((int)(((byte)(224)))));
            this.lst.ShowCustomizeSection = false;
            this.lst.Size = new System.Drawing.Size(640, 305);
            this.lst.TabIndex = 5;
            this.lst.RowDoubleClicked += new System.EventHandler(this.lst_RowDoubleClicked);
            // 
            // pnlHdr
            // 
            this.pnlHdr.Controls.Add(this.lstDirectories);
            this.pnlHdr.Controls.Add(this.lblPath);
            this.pnlHdr.Controls.Add(this.lblReportVal);
            this.pnlHdr.Controls.Add(this.lblTimeVal);
            this.pnlHdr.Controls.Add(this.lblReport);
            this.pnlHdr.Controls.Add(this.lblTime);
            this.pnlHdr.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHdr.Location = new System.Drawing.Point(0, 32);
            this.pnlHdr.Name = "pnlHdr";
            this.pnlHdr.Padding = new System.Windows.Forms.Padding(4);
            this.pnlHdr.Size = new System.Drawing.Size(640, 120);
            this.pnlHdr.TabIndex = 100;
            // 
            // lstDirectories
            // 
            this.lstDirectories.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstDirectories.FormattingEnabled = true;
            this.lstDirectories.Location = new System.Drawing.Point(88, 40);
            this.lstDirectories.Name = "lstDirectories";
            this.lstDirectories.Size = new System.Drawing.Size(544, 69);
            this.lstDirectories.TabIndex = 12;
            // 
            // lblPath
            // 
            this.lblPath.AutoSize = true;
            this.lblPath.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lblPath.Location = new System.Drawing.Point(24, 40);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new System.Drawing.Size(60, 13);
            this.lblPath.TabIndex = 11;
            this.lblPath.Text = "Directories:";
            // 
            // lblReportVal
            // 
            this.lblReportVal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblReportVal.Location = new System.Drawing.Point(88, 24);
            this.lblReportVal.Name = "lblReportVal";
            this.lblReportVal.Size = new System.Drawing.Size(544, 16);
            this.lblReportVal.TabIndex = 4;
            // 
            // lblTimeVal
            // 
            this.lblTimeVal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTimeVal.Location = new System.Drawing.Point(88, 8);
            this.lblTimeVal.Name = "lblTimeVal";
            this.lblTimeVal.Size = new System.Drawing.Size(544, 16);
            this.lblTimeVal.TabIndex = 2;
            // 
            // lblReport
            // 
            this.lblReport.AutoSize = true;
            this.lblReport.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lblReport.Location = new System.Drawing.Point(24, 24);
            this.lblReport.Name = "lblReport";
            this.lblReport.Size = new System.Drawing.Size(42, 13);
            this.lblReport.TabIndex = 3;
            this.lblReport.Text = "Report:";
            // 
            // lblTime
            // 
            this.lblTime.AutoSize = true;
            this.lblTime.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lblTime.Location = new System.Drawing.Point(24, 8);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(33, 13);
            this.lblTime.TabIndex = 1;
            this.lblTime.Text = "Time:";
            // 
            // toolbar
            // 
            this.toolbar.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolbar.Location = new System.Drawing.Point(0, 152);
            this.toolbar.Name = "toolbar";
            this.toolbar.Size = new System.Drawing.Size(640, 23);
            this.toolbar.TabIndex = 104;
            this.toolbar.Text = "Tool Bar";
            // 
            // RecentlyAccessedFilesReportDocumentViewCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lst);
            this.Controls.Add(this.toolbar);
            this.Controls.Add(this.pnlHdr);
            this.HelpTopic = 100;
            this.Image = global::ServerManager.Lib.Properties.Resources.file_access;
            this.Name = "RecentlyAccessedFilesReportDocumentViewCtrl";
            this.TitleCtrlHeight = 32;
            this.Controls.SetChildIndex(this.pnlHdr, 0);
            this.Controls.SetChildIndex(this.toolbar, 0);
            this.Controls.SetChildIndex(this.lst, 0);
            this.pnlHdr.ResumeLayout(false);
            this.pnlHdr.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
