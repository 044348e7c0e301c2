/*
 * Shows a largest-files disk report inside a tabbed document. Initialize reads the report
 * configuration and lists its directories, then asks for options in a dialog and runs the scan
 * through a status dialog that is given the worker. Only when both dialogs return OK are the
 * worker's items loaded into the list. The list columns are built in the constructor, and their
 * state is restored from a per-user XML file on open and saved back to it on close. Rows can be
 * opened with a double click or deleted through the Edit.Delete command, both under impersonation
 * of the file's server host, and the rows currently in the list feed email and export.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using BinaryComponents.SuperList;

using ActiproSoftware.UIStudio.Bar;
using ActiproSoftware.UIStudio.Dock;

using ServerManager.Lib;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.IO;
using ServerManager.Lib.Export;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer;
using ServerManager.Lib.Security;
using BinaryComponents.SuperList.Sections;

namespace ServerManager.Lib.Reports.DiskMonitors.LargestFiles
{
    public class LargestFilesReportDocumentViewCtrl : BaseReportDocumentViewCtrl
    {
        #region Fields

        /// <summary>
        /// Typed view of the report's base configuration; it is set in Initialize, replaced in
        /// SynchronizePointerObject, and handed to the worker, the options dialog and the action
        /// data.
        /// </summary>
        private LargestFilesReportCfg typeCfg;
        /// <summary>
        /// Created anew on each Initialize with the typed config; its Items list becomes the list
        /// contents in PopulateReport.
        /// </summary>
        private BackgroundWorker worker;
        private Column imgColumn;
        private Column nameColumn;
        private Column sizeColumn;
        private Column dateModifiedColumn;

        #endregion

        #region Construction
        public LargestFilesReportDocumentViewCtrl()
        {
            InitializeComponent();

            // Assign SectionFactory
            this.lst.SectionFactory = new LargestFilesSectionFactory();

            // Narrow fixed-width column whose value is the file extension; its cells are drawn as
            // icons by ImageCellSection, which the section factory picks because this column is
            // named "img".
            imgColumn = new Column("img", "Extension", 20, delegate(object item)
            {
                return ((LargestFilesReportItem)item).FileInfo.Extension;
            });
            imgColumn.IsFixedWidth = true;
            imgColumn.ShowHeaderText = false;
            imgColumn.ShowHeaderSortArrow = false;

            nameColumn = new Column("name", "File", 100, delegate(object item)
            {
                return ((LargestFilesReportItem)item).FileInfo.FullName;
            });
            // Sorting works on the raw ulong Size, while the cell shows the preformatted
            // SizeString supplied by the formatted accessor below.
            sizeColumn = new Column("size", "Size", 75, delegate(object item)
            {
                return ((LargestFilesReportItem)item).Size;
            });
            sizeColumn.ColumnItemFormattedAccessor = delegate(object item)
            {
                return ((LargestFilesReportItem)item).SizeString;
            };
            sizeColumn.Alignment = BinaryComponents.SuperList.Alignment.Right;
            // Marks the size column as sorted descending, so larger files are listed before
            // smaller ones.
            sizeColumn.SortOrder = SortOrder.Descending;
            dateModifiedColumn = new Column("dateModified", "Date Modified", 150, delegate(object item)
            {
                return ((LargestFilesReportItem)item).ModifiedDate;
            });
            dateModifiedColumn.Alignment = BinaryComponents.SuperList.Alignment.Right;

            // The name column takes the width left after the other three columns and a vertical
            // scroll bar; for a client width of 600 and a 17-pixel bar it gets 600 - 20 - 150 - 75
            // - 17 = 338.
            nameColumn.Width = lst.ClientSize.Width -
                imgColumn.Width - dateModifiedColumn.Width - sizeColumn.Width - SystemInformation.VerticalScrollBarWidth;
            
            lst.Columns.Add(imgColumn);
            lst.Columns.Add(nameColumn);
            lst.Columns.Add(sizeColumn);
            lst.Columns.Add(dateModifiedColumn);
            
            // Loads the list state that Close saves to the per-user file; this runs only after all
            // four columns have been added.
            lst.DeSerializeState(this.ListCtrlFileName);
        }
        #endregion

        #region Public/Internal Methods

        /// <summary>
        /// Builds the report each time it is called: the base class sets dats and cfg, and the
        /// header shows the current time, the report name and the configured directories. The list
        /// is emptied before the options dialog appears, so cancelling either the options dialog or
        /// the status dialog leaves an empty list with the panels unchanged.
        /// </summary>
        public override void Initialize(Dats dats, BaseCfg baseCfg)
        {
            base.Initialize(dats, baseCfg);
            InitializeToolbar(this.toolbar, true);

            try
            {
                // The cast throws if the base config is not a LargestFilesReportCfg; the finally
                // block still restores the cursor.
                this.typeCfg = (LargestFilesReportCfg)this.cfg.BaseCfg;

                this.lblTimeVal.Text = DateTime.Now.ToString();
                this.lblReportVal.Text = this.cfg.Name;

                this.lstDirectories.Items.Clear();
                this.lstDirectories.Items.AddRange(this.typeCfg.DirectoriesCfg.Directories.ToArray());
                this.lst.ClearItems();

                LargestFilesOptionsForm dlg = new LargestFilesOptionsForm(this.typeCfg);
                // The worker is created before the options dialog is shown and is given the same
                // config object that the dialog receives.
                this.worker = new BackgroundWorker(this.typeCfg);

                if (DialogResult.OK == dlg.ShowDialog(this))
                {
                    DiskMonitorBackgroundStatusForm backgroundStatusDlg = new DiskMonitorBackgroundStatusForm(
                        this.worker);

                    // The status dialog is given the worker; only an OK result leads to the
                    // worker's items being shown.
                    if (DialogResult.OK == backgroundStatusDlg.ShowDialog(this))
                    {
                        // The wait cursor covers only the population step; the finally block
                        // resets it on every path, including exceptions.
                        this.SetWaitCursor();
                        this.PopulateReport();    
                    }
                }

            }
            finally
            {
                this.SetDefaultCursor();
            }
            
        }

        /// <summary>
        /// Saves the list state to the same file the constructor loads from, before the base class
        /// closes the window.
        /// </summary>
        public override void Close(TabbedMdiWindowClosingEventArgs e)
        {
            lst.SerializeState(ListCtrlFileName);
            base.Close(e);
        }

        /// <summary>
        /// Per-user path of the list state file, formed as the user application data path followed
        /// by \LargestFilesListCtrl.xml.
        /// </summary>
        private String ListCtrlFileName
        {
            get
            {
                return String.Format("{0}\\LargestFilesListCtrl.xml",
                     FileSystemHelper.UserApplicationDataPath);
            }
        }
        
        /// <summary>
        /// Repoints this view at a new ReportCfg after property edits, so that later email, export
        /// and Initialize calls use it. Only the name label is refreshed; the directory list and
        /// the rows stay as they were.
        /// </summary>
        public override void SynchronizePointerObject(ReportCfg cfg)
        {
            //Changes in the properties have updated the cfg object
            //We now need to point the LargestFilesReportDocumentViewCtrl at the cfg
            //    otherwise it will point at the original
            base.SynchronizePointerObject(cfg);

            this.cfg = cfg;
            this.typeCfg = (LargestFilesReportCfg)cfg.BaseCfg;
            this.lblReportVal.Text = cfg.Name;
        }

        /// <summary>
        /// The base class gets the first chance at the command; only Edit.Delete is handled here,
        /// and returning false tells the caller the command was not consumed.
        /// </summary>
        public override bool MainBarManager_CommandClick(object sender, BarCommandLinkEventArgs e)
        {
            if (base.MainBarManager_CommandClick(sender, e))
            {
                return true;
            }

            string cmd = e.Command.FullName;
            switch (cmd)
            {
                case "Edit.Delete":
                    {
                        this.Delete();
                        return true;
                    }
            }
            return false;
        
        }
        #endregion

        #region Events

        /// <summary>
        /// Opens the first selected file with its associated program, and only for a left-button
        /// double click. The host config for the file's server comes from HostsDat or is built on
        /// the spot, and Process.Start runs under impersonation of that host. Errors are shown in a
        /// message box instead of being thrown.
        /// </summary>
        private void lst_RowDoubleClicked(object sender, EventArgs e)
        {
            try
            {
                MouseEventArgs me = e as MouseEventArgs;
                if (me == null || me.Button != MouseButtons.Left)
                {
                    return;
                }

                if (this.lst.SelectedItems.Count > 0)
                {
                    RowIdentifier row = this.lst.SelectedItems[0];

                    if (row.Items.Length > 0)
                    {
                        LargestFilesReportItem item = row.Items[0] as LargestFilesReportItem;
                        if (item != null)
                        {
                            // The server is taken from the file's directory path, so the
                            // impersonated host is the one that holds the file.
                            Share share = new Share(item.FileInfo.Directory.FullName);
                            HostCfg hostCfg = this.dats.HostsDat.GetItem(share.Server);
                            if (hostCfg == null)
                            {
                                hostCfg = new HostCfg(this.dats, share.Server);
                            }
                            
                            using (Impersonation imp = new Impersonation(hostCfg))
                            {
                            	Process.Start(item.FileInfo.FullName);
                            }
                        }
                    }
                }
            }
            catch (Exception x)
            {
                CBMessageBox.Show(x);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Shows the empty-report message when the worker returned null or no items; otherwise it
        /// switches to the detail panel, adds every item and fits the columns to the content.
        /// </summary>
        private void PopulateReport()
        {
            if (worker.Items == null || worker.Items.Count == 0)
            {
                pnlDetail.Visible = false;
                pnlMsg.Visible = true;
                return;
            }
            else
            {
                pnlMsg.Visible = false;
                pnlDetail.Visible = true;
            }

            this.lst.AddItems(worker.Items, true);
            this.lst.SizeColumnsToFit();

        }

        /// <summary>
        /// Emails the rows currently in the list, which reflect any deletions, rather than the
        /// worker's original results, using the shared largest-files HTML template.
        /// </summary>
        protected override void Email()
        {
            LargestFilesReportActionData data = new LargestFilesReportActionData(this.typeCfg);

            List<LargestFilesReportItem> items = new List<LargestFilesReportItem>();
            foreach (LargestFilesReportItem item in this.lst.Items.ToArray())
            {
                items.Add(item);
            }

            data.Items = items;

            new EmailForm(this.dats, data, this.dats.CommonHtmlTemplatesDat.LargestFilesReport.FullPath).ShowDialog(this);
        }

        /// <summary>
        /// Copies the current list rows into action data and writes them to fileName in the chosen
        /// format. HTML and PDF use the same template as email, CSV is written by the data object
        /// itself, and any other file type throws.
        /// </summary>
        protected override void Export(FileTypes fileType, SaveOptions saveOption, bool unicode, String fileName)
        {
            LargestFilesReportActionData data = new LargestFilesReportActionData(this.typeCfg);

            List<LargestFilesReportItem> items = new List<LargestFilesReportItem>();
            foreach (LargestFilesReportItem item in this.lst.Items.ToArray())
            {
                items.Add(item);
            }

            data.Items = items;

            switch (fileType)
            {
                case FileTypes.TXT:
                    Txt txt = new Txt(fileName, this);
                    txt.Export(unicode, saveOption, data, null);
                    break;
                case FileTypes.CSV:
                    Csv csv = new Csv(fileName, this);
                    data.Export(unicode, saveOption, csv);
                    break;
                case FileTypes.HTML:
                    Html html = new Html(dats, fileName, this);
                    html.Export(unicode, saveOption, data, this.dats.CommonHtmlTemplatesDat.LargestFilesReport.FullPath);
                    break;
                case FileTypes.PDF:
                    Pdf pdf = new Pdf(dats, fileName, this);
                    pdf.Export(unicode, saveOption, data, this.dats.CommonHtmlTemplatesDat.LargestFilesReport.FullPath);
                    break;
                default:
                    throw new Exception(Properties.Resources.STR_FILE_TYPE_NOT_SUPPORTED);
            }

        }

        /// <summary>
        /// Deletes the selected files from disk and from the list after the user confirms. Files
        /// are grouped by lower-cased server name so that each server is impersonated once; three
        /// files on two servers open two impersonation scopes. A failure on one file stops the
        /// remaining deletions and is shown in a message box, while files already deleted stay
        /// removed.
        /// </summary>
        private void Delete()
        {
            try
            {
                this.SetWaitCursor();
                
                List<LargestFilesReportItem> selectedItems = new List<LargestFilesReportItem>();

                foreach (RowIdentifier row in this.lst.SelectedItems)
                {
                    if (row.Items != null && row.Items.Length > 0)
                    {
                        LargestFilesReportItem item = row.Items[0] as LargestFilesReportItem;
                        if (item != null)
                        {
                            selectedItems.Add(item);
                        }
                    }
                }

                if (selectedItems.Count <= 0)
                {
                    // An empty selection is reported as a message box by the catch block below.
                    throw new Exception("Please select a file to delete.");
                }

                // The confirmation text lists at most 20 paths, as built by GetDeleteMessage.
                if (DialogResult.Yes != CBMessageBox.AskYesQuestion(
                    String.Format(Properties.Resources.CONFIRM_DELETE_FILES,this.GetDeleteMessage(selectedItems))))
                {
                    this.SetDefaultCursor();
                    return;
                }

                Dictionary<String, List<LargestFilesReportItem>> dict = new Dictionary<String, List<LargestFilesReportItem>>();

                foreach (LargestFilesReportItem item in selectedItems)
                {
                    Share share = new Share(item.FileInfo.Directory.FullName);
                    // Lower-casing puts server names that differ only in case into one group and
                    // one impersonation.
                    String server = share.Server.ToLower();
                    
                    if (!dict.ContainsKey(server))
                    {
                        dict.Add(server, new List<LargestFilesReportItem>());
                    }

                    dict[server].Add(item);                    
                }

                foreach (String server in dict.Keys)
                {
                    HostCfg hostCfg = dats.HostsDat.GetItem(server);
                    
                    if (hostCfg == null)
                    {
                        hostCfg = new HostCfg(dats, server);
                    }
                    
                    using (Impersonation imp = new Impersonation(hostCfg))
                    {
                        foreach (LargestFilesReportItem item in dict[server])
                        {
                            // A row leaves the list only after its file is deleted, so rows whose
                            // delete failed or was never reached stay visible.
                            item.FileInfo.Delete();
                            this.lst.Items.Remove(item);
                        }                        
                    }

                }

                this.lst.Focus();
            }
            catch (Exception x)
            {
                CBMessageBox.Show(x);
            }
            // Runs on both the success and the error paths; the cancel path resets the cursor
            // itself before returning.
            this.SetDefaultCursor();
        }

        /// <summary>
        /// Lists one full path per line. On reaching the 21st item it appends "  ..." and stops, so
        /// 25 selected files give 20 paths plus the ellipsis line, while exactly 20 give no
        /// ellipsis.
        /// </summary>
        private String GetDeleteMessage(List<LargestFilesReportItem> selectedItems)
        {
            int count = 0;
            StringBuilder sb = new StringBuilder();
            foreach (LargestFilesReportItem item in selectedItems)
            {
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

        #region Windows Form Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();

            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnlHdr;
        private System.Windows.Forms.Label lblReportVal;
        private System.Windows.Forms.Label lblTimeVal;
        private System.Windows.Forms.Label lblReport;
        private System.Windows.Forms.Label lblTime;
        private System.Windows.Forms.Label lblPath;
        private System.Windows.Forms.ListBox lstDirectories;
        private BinaryComponents.SuperList.ListControl lst;
        private ActiproSoftware.UIStudio.Bar.ToolBar toolbar;
        private System.Windows.Forms.Panel pnlDetail;
        /// <summary>
        /// pnlMsg and pnlDetail both fill the same panel; PopulateReport shows one and hides the
        /// other.
        /// </summary>
        private ServerManager.Lib.Forms.EmptyReportCtrl pnlMsg;
        private System.Windows.Forms.Panel pnl;

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlHdr = new System.Windows.Forms.Panel();
            this.lstDirectories = new System.Windows.Forms.ListBox();
            this.lblPath = new System.Windows.Forms.Label();
            this.lblReportVal = new System.Windows.Forms.Label();
            this.lblTimeVal = new System.Windows.Forms.Label();
            this.lblReport = new System.Windows.Forms.Label();
            this.lblTime = new System.Windows.Forms.Label();
            this.lst = new BinaryComponents.SuperList.ListControl();
            this.toolbar = new ActiproSoftware.UIStudio.Bar.ToolBar();
            this.pnlDetail = new System.Windows.Forms.Panel();
            this.pnlMsg = new ServerManager.Lib.Forms.EmptyReportCtrl();
            this.pnl = new System.Windows.Forms.Panel();
            this.pnlHdr.SuspendLayout();
            this.pnlDetail.SuspendLayout();
            this.pnl.SuspendLayout();
            this.SuspendLayout();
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
            this.lstDirectories.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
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
            // lst
            // 
            this.lst.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lst.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lst.IndentColor = System.Drawing.Color.Transparent;
            this.lst.Location = new System.Drawing.Point(0, 0);
            this.lst.Name = "lst";
            this.lst.SeparatorColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(164)))), ((int)(((byte)(224)))));
            this.lst.ShowCustomizeSection = false;
            this.lst.Size = new System.Drawing.Size(640, 305);
            this.lst.TabIndex = 5;
            this.lst.RowDoubleClicked += new System.EventHandler(this.lst_RowDoubleClicked);
            // 
            // toolbar
            // 
            this.toolbar.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolbar.Location = new System.Drawing.Point(0, 152);
            this.toolbar.Name = "toolbar";
            this.toolbar.Size = new System.Drawing.Size(640, 23);
            this.toolbar.TabIndex = 103;
            this.toolbar.Text = "Tool Bar";
            // 
            // pnlDetail
            // 
            this.pnlDetail.Controls.Add(this.lst);
            this.pnlDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDetail.Location = new System.Drawing.Point(0, 0);
            this.pnlDetail.Name = "pnlDetail";
            this.pnlDetail.Size = new System.Drawing.Size(640, 305);
            this.pnlDetail.TabIndex = 104;
            // 
            // pnlMsg
            // 
            this.pnlMsg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMsg.Location = new System.Drawing.Point(0, 0);
            this.pnlMsg.Name = "pnlMsg";
            this.pnlMsg.Size = new System.Drawing.Size(640, 305);
            this.pnlMsg.Visible = false;
            // 
            // pnl
            // 
            this.pnl.Controls.Add(this.pnlDetail);
            this.pnl.Controls.Add(this.pnlMsg);
            this.pnl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnl.Location = new System.Drawing.Point(0, 175);
            this.pnl.Name = "pnl";
            this.pnl.Size = new System.Drawing.Size(640, 305);
            this.pnl.TabIndex = 105;
            // 
            // LargestFilesReportDocumentViewCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pnl);
            this.Controls.Add(this.toolbar);
            this.Controls.Add(this.pnlHdr);
            this.HelpTopic = 77;
            this.Image = global::ServerManager.Lib.Properties.Resources.largest_files;
            this.Name = "LargestFilesReportDocumentViewCtrl";
            this.TitleCtrlHeight = 32;
            this.Controls.SetChildIndex(this.pnlHdr, 0);
            this.Controls.SetChildIndex(this.toolbar, 0);
            this.Controls.SetChildIndex(this.pnl, 0);
            this.pnlHdr.ResumeLayout(false);
            this.pnlHdr.PerformLayout();
            this.pnlDetail.ResumeLayout(false);
            this.pnl.ResumeLayout(false);
            this.ResumeLayout(false);

        } 
        #endregion
        #endregion
       
        #region Classes

        /// <summary>
        /// Picks the cell renderer per column: the column named "img" gets ImageCellSection and
        /// every other column gets the default text cell. The name must match the one given to
        /// imgColumn in the constructor.
        /// </summary>
        public class LargestFilesSectionFactory : BinaryComponents.SuperList.Sections.SectionFactory
        {
            public override BinaryComponents.SuperList.Sections.CellSection CreateCellSection(
                BinaryComponents.SuperList.Sections.ISectionHost host,
                BinaryComponents.SuperList.Sections.HeaderColumnSection hcs,
                object item)
            {

                if (hcs.Column.Name == "img")
                {
                    return new ImageCellSection(host, hcs, item);
                }
                else
                {
                    return new CellSection(host, hcs, item);
                }
            }
        }

        public class ImageCellSection : CellSection
        {
            public ImageCellSection(BinaryComponents.SuperList.Sections.ISectionHost host,
                BinaryComponents.SuperList.Sections.HeaderColumnSection hcs,
                object item) : base(host, hcs, item)
            {
            }

            /// <summary>
            /// Draws the item's small icon 2 pixels in from the cell's left edge instead of text.
            /// Nothing is drawn when the item is not a LargestFilesReportItem or no icon is found,
            /// and the icon is looked up from the extension on every paint.
            /// </summary>
            public override void Paint(GraphicsSettings gs, Rectangle clipRect)
            {
                LargestFilesReportItem item = this.Item as LargestFilesReportItem;
                if (item != null)
                {
                    Icon icon = item.Icon;
                    if (icon != null)
                    {
                        gs.Graphics.DrawIcon(icon, this.HostBasedRectangle.X + 2, this.HostBasedRectangle.Y);
                    }
                }
              
            }
        }
        #endregion
    }
}
