/*
 * Shows a file-extension disk report as a directory tree beside a list of per-extension totals.
 * Initialize makes a worker from the report config and runs it through a modal status form. If
 * that form returns OK, PopulateReport builds the tree from the worker's items. Selecting a tree
 * node fills the list from that directory's Extensions dictionary. Email and Export wrap the
 * list's current rows in a FileExtensionReportActionData. The constructor restores list state and
 * tree width, and Close saves them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Reports.DiskMonitors.FileExtension
{
    public class FileExtensionReportDocumentViewCtrl : BaseReportDocumentViewCtrl
    {
        /// <summary>
        /// The report config cast from cfg.BaseCfg. Initialize and SynchronizePointerObject set it,
        /// and Email, Export and the detail form read it.
        /// </summary>
        FileExtensionReportCfg typeCfg = null;
        /// <summary>
        /// A new worker is made on every Initialize. PopulateReport reads its Items only after the
        /// status dialog returns OK.
        /// </summary>
        BackgroundWorker worker = null;

        /// <summary>
        /// Gives cells in the column named "img" an ImageCellSection and every other column a plain
        /// cell. The name must match the "img" column built in the constructor.
        /// </summary>
        public class FileExtensionSectionFactory : BinaryComponents.SuperList.Sections.SectionFactory
        {
            public override BinaryComponents.SuperList.Sections.CellSection CreateCellSection(BinaryComponents.SuperList.Sections.ISectionHost host, BinaryComponents.SuperList.Sections.HeaderColumnSection hcs, object item) {
                if (hcs.Column.Name == "img") {
                    return new FileExtensionReportDocumentViewCtrl.ImageCellSection(host, hcs, item);
                } else {
                    return new BinaryComponents.SuperList.Sections.CellSection(host, hcs, item);
                }
            }
        }
        public class ImageCellSection : BinaryComponents.SuperList.Sections.CellSection
        {
            public ImageCellSection(BinaryComponents.SuperList.Sections.ISectionHost host, BinaryComponents.SuperList.Sections.HeaderColumnSection hcs, object item)
                : base(host, hcs, item) {
            }

            /// <summary>
            /// Draws only the row's icon, 2 pixels in from the cell's left edge, and no text.
            /// Nothing is drawn if the item is not a FileExtensionListItem or has no icon.
            /// </summary>
            public override void Paint(BinaryComponents.SuperList.Sections.Section.GraphicsSettings gs, Rectangle clipRect) {
                FileExtensionListItem li = this.Item as FileExtensionListItem;
                if (null != li) {
                    Icon icon = li.Icon;
                    if (null != icon) {
                        gs.Graphics.DrawIcon(icon, this.HostBasedRectangle.X + 2, this.HostBasedRectangle.Y);
                    }
                }
            }
        }

        public FileExtensionReportDocumentViewCtrl()
            : base() {
            InitializeComponent();
            tvw.ImageList = MainFormHelper.IMainForm.TreeViewImageList;
            lst.SectionFactory = new FileExtensionReportDocumentViewCtrl.FileExtensionSectionFactory();

            // A 20-pixel fixed icon column with no header text or sort arrow. Its value accessor
            // returns the extension, as the "ext" column's does.
            BinaryComponents.SuperList.Column colImage = new BinaryComponents.SuperList.Column("img", "Extension", 20, delegate(Object item) {
                return ((FileExtensionListItem)item).Extension;
            });
            colImage.IsFixedWidth = true;
            colImage.ShowHeaderText = false;
            colImage.ShowHeaderSortArrow = false;

            BinaryComponents.SuperList.Column colExt = new BinaryComponents.SuperList.Column("ext", "Extension", 100, delegate(Object item) {
                return ((FileExtensionListItem)item).Extension;
            });
            BinaryComponents.SuperList.Column colSize = new BinaryComponents.SuperList.Column("size", "Size", 100, delegate(Object item) {
                return ((FileExtensionListItem)item).Size;
            });
            // The value accessor returns the numeric Size, while this formatted accessor supplies
            // the SizeString text shown in the cell.
            colSize.ColumnItemFormattedAccessor = delegate(Object item) {
                return ((FileExtensionListItem)item).SizeString;
            };
            colSize.Alignment = BinaryComponents.SuperList.Alignment.Right;
            colSize.SortOrder = SortOrder.Descending;
            BinaryComponents.SuperList.Column colCount = new BinaryComponents.SuperList.Column("count", "File Count", 100, delegate(Object item) {
                return ((FileExtensionListItem)item).FileCount;
            });
            colCount.Alignment = BinaryComponents.SuperList.Alignment.Center;

            lst.Columns.Add(colImage);
            lst.Columns.Add(colExt);
            lst.Columns.Add(colSize);
            lst.Columns.Add(colCount);

            // Restores the tree width that Close saved under "LeftPanel". If the section or its
            // "Width" key is missing, the designer width stays.
            Dictionary<string, string> attribList = LoadSettings("LeftPanel");
            if (null != attribList) {
                if (attribList.ContainsKey("Width")) {
                    tvw.Width = Convert.ToInt32(attribList["Width"]);
                }
            }

            // Reads back the list layout from the per-user file that Close writes.
            lst.DeSerializeState(ListCtrlFileName);
        }

        public override void Initialize(Dats dats, BaseCfg baseCfg) {
            base.Initialize(dats, baseCfg);
            this.InitializeToolbar(toolbar, false, false, true);

            try {
                // This cast expects cfg.BaseCfg to be a FileExtensionReportCfg. Any exception
                // still passes through the finally block, which resets the cursor.
                typeCfg = (FileExtensionReportCfg)cfg.BaseCfg;
                lblTimeVal.Text = DateTime.Now.ToString();
                lblReportVal.Text = cfg.Name;

                // Clears earlier results first, so running Initialize again does not add to an old
                // tree or list.
                tvw.Nodes.Clear();
                lstDirectories.Items.Clear();
                lstDirectories.Items.AddRange(typeCfg.DirectoriesCfg.Directories.ToArray());
                lst.ClearItems();

                worker = new BackgroundWorker(this.typeCfg);

                DiskMonitorBackgroundStatusForm f = new DiskMonitorBackgroundStatusForm(worker);
                // The status form drives the scan. Only an OK result fills the view; any other
                // result leaves the tree and list empty.
                if (DialogResult.OK == f.ShowDialog(this)) {
                    SetWaitCursor();
                    this.PopulateReport();
                }
            }
            finally {
                SetDefaultCursor();
            }
        }
        /// <summary>
        /// Saves list state and tree width before the base close. The constructor reads both back
        /// next time.
        /// </summary>
        public override void Close(ActiproSoftware.UIStudio.Dock.TabbedMdiWindowClosingEventArgs e) {
            this.lst.SerializeState(this.ListCtrlFileName);
            Dictionary<string, string> leftPanel = new Dictionary<string, string>();
            leftPanel.Add("Width", tvw.Width.ToString());
            SaveSettings("LeftPanel", leftPanel);
            base.Close(e);
        }
        
        string ListCtrlFileName
        {
            get
            {
                // Every instance of this view uses this one fixed path, so the view closed last
                // decides the saved layout.
                return String.Format(@"{0}\FileExtensionListCtrl.xml", FileSystemHelper.UserApplicationDataPath);
            }
        }

        /// <summary>
        /// Swaps in the changed config and refreshes the report name label. It does not rescan or
        /// rebuild the tree.
        /// </summary>
        public override void SynchronizePointerObject(ReportCfg cfg) {
            base.SynchronizePointerObject(cfg);
            this.cfg = cfg;
            this.typeCfg = (FileExtensionReportCfg)cfg.BaseCfg;
            this.lblReportVal.Text = cfg.Name;
        }

        #region Toolbar
        /// <summary>
        /// The base class gets the first chance at the command. Only "Report.Explore" is handled
        /// here, and false is returned for anything else.
        /// </summary>
        public override bool MainBarManager_CommandClick(object sender, ActiproSoftware.UIStudio.Bar.BarCommandLinkEventArgs e) {
            if (base.MainBarManager_CommandClick(sender, e) == true) {
                return true;
            }
            string strCmdName = e.Command.FullName;
            switch (strCmdName) {
                case "Report.Explore":
                    OnViewDetail(sender, e);
                    return true;
                default:
                    return false;
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Expands the node unless the tree is collapsing, then lists that directory's extensions.
        /// The cast holds because PopulateReport and PopulateChildren add only
        /// FileExtensionDirectoryTreeNode nodes. Errors are shown in a message box.
        /// </summary>
        private void tvw_AfterSelect(object sender, TreeViewEventArgs e) {
            try {
                if (!tvw.Collapsing) {
                    e.Node.Expand();
                }
                PopulateListView(((FileExtensionDirectoryTreeNode)tvw.SelectedNode).MyDirInfo);
            }
            catch (Exception e2) {
                CBMessageBox.Show(e2);
            }
        }
        /// <summary>
        /// Selecting the parent raises AfterSelect, which refreshes the list. Root nodes have no
        /// parent, so nothing changes for them.
        /// </summary>
        private void btnUp_Click(object sender, EventArgs e) {
            try {
                TreeNode tn = tvw.SelectedNode;
                if ((tn != null) && (tn.Parent != null)) {
                    tvw.SelectedNode = tn.Parent;
                }
            }
            catch (Exception e2) {
                CBMessageBox.Show(e2);
            }
        }
        #endregion

        /// <summary>
        /// Adds one root per worker item, each with its full subtree. Selecting the first root
        /// fires AfterSelect, which fills the list.
        /// </summary>
        void PopulateReport() {
            foreach (FileExtensionReportItem di in this.worker.Items) {
                FileExtensionDirectoryTreeNode tn = new FileExtensionDirectoryTreeNode(di);
                PopulateChildren(tn);
                tvw.Nodes.Add(tn);
            }
            if (tvw.Nodes.Count > 0) {
                tvw.SelectedNode = tvw.Nodes[0];
            }
        }

        /// <summary>
        /// Recurses once per directory level. A null Children list marks a leaf.
        /// </summary>
        void PopulateChildren(FileExtensionDirectoryTreeNode tn) {
            if (null != tn.MyDirInfo.Children) {
                foreach (FileExtensionReportItem di in tn.MyDirInfo.Children) {
                    FileExtensionDirectoryTreeNode subTn = new FileExtensionDirectoryTreeNode(di);
                    PopulateChildren(subTn);
                    tn.Nodes.Add(subTn);
                }
            }
        }

        /// <summary>
        /// Sends the rows currently in the list, which hold the totals of the selected directory,
        /// through the same HTML template that Export uses for HTML and PDF.
        /// </summary>
        protected override void Email() {
            FileExtensionReportActionData extensionReport = new FileExtensionReportActionData(typeCfg);
            List<FileExtensionListItem> li = new List<FileExtensionListItem>();
            foreach (FileExtensionListItem item in lst.Items.ToArray()) {
                li.Add(item);
            }
            extensionReport.ListItems = li;

            new EmailForm(this.dats, extensionReport, this.dats.CommonHtmlTemplatesDat.FileExtensionReport.FullPath).ShowDialog(this);
        }

        /// <summary>
        /// The path comes from the selected tree node and the rows from the list, so the export
        /// matches what is on screen.
        /// </summary>
        protected override void Export(ServerManager.Lib.IO.FileTypes fileType, ServerManager.Lib.IO.SaveOptions saveOption, bool unicode, string fileName) {
            FileExtensionReportActionData extensionReport = new FileExtensionReportActionData(typeCfg);
            List<FileExtensionListItem> li = new List<FileExtensionListItem>();
            extensionReport.FullPath = ((FileExtensionDirectoryTreeNode)tvw.SelectedNode).MyDirInfo.FullPath;
            foreach (FileExtensionListItem item in lst.Items.ToArray()) {
                li.Add(item);
            }
            extensionReport.ListItems = li;

            switch (fileType) {
                case ServerManager.Lib.IO.FileTypes.TXT:
                    Export.Txt txtExport = new ServerManager.Lib.Export.Txt(fileName, this);
                    txtExport.Export(unicode, saveOption, extensionReport, null);
                    break;
                case ServerManager.Lib.IO.FileTypes.CSV:
                    Export.Csv csvExport = new ServerManager.Lib.Export.Csv(fileName, this);
                    // For CSV the report data drives the writer. The other formats pass the data
                    // to their exporter instead.
                    extensionReport.Export(unicode, saveOption, csvExport);
                    break;
                case ServerManager.Lib.IO.FileTypes.HTML:
                    Export.Html htmlExport = new ServerManager.Lib.Export.Html(dats, fileName, this);
                    htmlExport.Export(unicode, saveOption, extensionReport, this.dats.CommonHtmlTemplatesDat.FileExtensionReport.FullPath);
                    break;
                case ServerManager.Lib.IO.FileTypes.PDF:
                    Export.Pdf pdfExport = new ServerManager.Lib.Export.Pdf(dats, fileName, this);
                    pdfExport.Export(unicode, saveOption, extensionReport, this.dats.CommonHtmlTemplatesDat.FileExtensionReport.FullPath);
                    break;
                default:
                    // Any file type other than TXT, CSV, HTML or PDF throws.
                    throw new Exception(Properties.Resources.STR_FILE_TYPE_NOT_SUPPORTED);
            }
        }

        /// <summary>
        /// The clear is synchronised with the UI at once, before any new rows are added. The header
        /// shows the directory's full path. A directory with null Extensions leaves the list empty.
        /// </summary>
        void PopulateListView(FileExtensionReportItem myDirInfo) {
            lst.Items.Clear();
            lst.Items.SynchroniseWithUINow();
            lblDetailHdr.Text = myDirInfo.FullPath;
            if(null != myDirInfo.Extensions) {
                lst.Items.AddRange(myDirInfo.Extensions.Values);
            }
        }

        /// <summary>
        /// Both the toolbar's Explore command and a row double-click lead here. A missing tree or
        /// list selection throws a message, which the catch then displays.
        /// </summary>
        void OnViewDetail(Object sender, EventArgs e) {
            try {
                FileExtensionDirectoryTreeNode tn = tvw.SelectedNode as FileExtensionDirectoryTreeNode;
                if (null == tn) {
                    throw new Exception("Please select the directory to view.");
                }
                if (lst.SelectedItems.Count == 0) {
                    throw new Exception("Please select the file extension to view.");
                }
                // Only the first selected row's extension is opened, even when several rows are
                // selected.
                string ext = ((FileExtensionListItem)lst.SelectedItems[0].Items[0]).Extension;
                FileExtensionReportDetailForm f = new FileExtensionReportDetailForm(this.typeCfg, tn, ext);
                f.ShowDialog();
            }
            catch (Exception e2) {
                CBMessageBox.Show(e2);
            }
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer container only when disposing is true, then lets the base class
        /// release the rest.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the layout: a header panel with time, report name and directory list, then the
        /// toolbar, then a panel holding the tree on the left, a splitter, and the list under a
        /// path header with an Up button.
        /// </summary>
        private void InitializeComponent() {
            this.pnlHdr = new System.Windows.Forms.Panel();
            this.lstDirectories = new System.Windows.Forms.ListBox();
            this.lblPath = new System.Windows.Forms.Label();
            this.lblReportVal = new System.Windows.Forms.Label();
            this.lblTimeVal = new System.Windows.Forms.Label();
            this.lblReport = new System.Windows.Forms.Label();
            this.lblTime = new System.Windows.Forms.Label();
            this.toolbar = new ActiproSoftware.UIStudio.Bar.ToolBar();
            this.pnl = new System.Windows.Forms.Panel();
            this.lst = new BinaryComponents.SuperList.ListControl();
            this.pnlDetailHdr = new System.Windows.Forms.Panel();
            this.lblDetailHdr = new System.Windows.Forms.Label();
            this.btnUp = new System.Windows.Forms.Button();
            this.splitter = new System.Windows.Forms.Splitter();
            this.tvw = new CBTreeView();
            this.pnlHdr.SuspendLayout();
            this.pnl.SuspendLayout();
            this.pnlDetailHdr.SuspendLayout();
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
            this.toolbar.TabIndex = 103;
            this.toolbar.Text = "Tool Bar";
            // 
            // pnl
            // 
            this.pnl.BackColor = System.Drawing.SystemColors.Control;
            this.pnl.Controls.Add(this.lst);
            this.pnl.Controls.Add(this.pnlDetailHdr);
            this.pnl.Controls.Add(this.splitter);
            this.pnl.Controls.Add(this.tvw);
            this.pnl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnl.Location = new System.Drawing.Point(0, 175);
            this.pnl.Name = "pnl";
            this.pnl.Size = new System.Drawing.Size(640, 305);
            this.pnl.TabIndex = 5;
            // 
            // lst
            // 
            this.lst.BackColor = System.Drawing.SystemColors.Control;
            this.lst.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lst.IndentColor = System.Drawing.Color.Transparent;
            this.lst.Location = new System.Drawing.Point(224, 28);
            this.lst.Name = "lst";
            this.lst.ShowCustomizeSection = false;
            this.lst.Size = new System.Drawing.Size(416, 277);
            this.lst.TabIndex = 3;
            this.lst.RowDoubleClicked += new System.EventHandler(this.OnViewDetail);
            // 
            // pnlDetailHdr
            // 
            this.pnlDetailHdr.Controls.Add(this.lblDetailHdr);
            this.pnlDetailHdr.Controls.Add(this.btnUp);
            this.pnlDetailHdr.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDetailHdr.Location = new System.Drawing.Point(224, 0);
            this.pnlDetailHdr.Name = "pnlDetailHdr";
            this.pnlDetailHdr.Size = new System.Drawing.Size(416, 28);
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
            this.lblDetailHdr.Size = new System.Drawing.Size(388, 28);
            this.lblDetailHdr.TabIndex = 1;
            this.lblDetailHdr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnUp
            // 
            this.btnUp.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnUp.Image = Properties.Resources.up_directory;
            this.btnUp.Location = new System.Drawing.Point(0, 0);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(28, 28);
            this.btnUp.TabIndex = 0;
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // splitter
            // 
            this.splitter.Location = new System.Drawing.Point(216, 0);
            this.splitter.Name = "splitter";
            this.splitter.Size = new System.Drawing.Size(8, 305);
            this.splitter.TabIndex = 1;
            this.splitter.TabStop = false;
            // 
            // tvw
            // 
            this.tvw.Dock = System.Windows.Forms.DockStyle.Left;
            this.tvw.HideSelection = false;
            this.tvw.Location = new System.Drawing.Point(0, 0);
            this.tvw.Name = "tvw";
            this.tvw.Size = new System.Drawing.Size(216, 305);
            this.tvw.TabIndex = 0;
            this.tvw.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvw_AfterSelect);
            // 
            // FileExtensionReportDocumentViewCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pnl);
            this.Controls.Add(this.toolbar);
            this.Controls.Add(this.pnlHdr);
            this.HelpTopic = 75;
            this.Image = Properties.Resources.largest_files;
            this.Name = "FileExtensionReportDocumentViewCtrl";
            this.TitleCtrlHeight = 32;
            this.Controls.SetChildIndex(this.pnlHdr, 0);
            this.Controls.SetChildIndex(this.toolbar, 0);
            this.Controls.SetChildIndex(this.pnl, 0);
            this.pnlHdr.ResumeLayout(false);
            this.pnlHdr.PerformLayout();
            this.pnl.ResumeLayout(false);
            this.pnlDetailHdr.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlHdr;

        private System.Windows.Forms.Label lblReportVal;
        private System.Windows.Forms.Label lblTimeVal;
        private System.Windows.Forms.Label lblReport;
        private System.Windows.Forms.Label lblTime;
        private System.Windows.Forms.Label lblPath;
        private System.Windows.Forms.ListBox lstDirectories;
        private ActiproSoftware.UIStudio.Bar.ToolBar toolbar;
        private System.Windows.Forms.Panel pnl;
        private BinaryComponents.SuperList.ListControl lst;
        private System.Windows.Forms.Panel pnlDetailHdr;
        private System.Windows.Forms.Label lblDetailHdr;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.Splitter splitter;
        private CBTreeView tvw;
    }
}
