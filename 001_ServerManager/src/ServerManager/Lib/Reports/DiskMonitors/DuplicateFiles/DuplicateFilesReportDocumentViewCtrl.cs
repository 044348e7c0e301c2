/*
 * Shows the duplicate files found by a scan in a five-column list and lets the user delete, email
 * or export them. The overriding Initialize shows the options dialog, runs the scan through a
 * DuplicateFilesReportBackgroundWorker inside a DiskMonitorBackgroundStatusForm, and fills the
 * list from the worker's Items. The three-argument Initialize fills the list from a worker that
 * has already run, with no dialogs. The column layout is loaded from a per-user XML file in the
 * constructor and saved back to it in Close. Email and Export both copy the list's current rows,
 * not the worker's results, into a DuplicateFilesReportActionData.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ServerManager.Lib.IO;
using ActiproSoftware.UIStudio.Dock;
using ActiproSoftware.UIStudio.Bar;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Export;
using ServerManager.Lib.Properties;
using BinaryComponents.SuperList;

namespace ServerManager.Lib.Reports.DiskMonitors.DuplicateFiles
{
    public class DuplicateFilesReportDocumentViewCtrl : BaseReportDocumentViewCtrl
    {
        /// <summary>
        /// The report cfg's BaseCfg cast to the duplicate-files type; both Initialize overloads and
        /// SynchronizePointerObject reset it.
        /// </summary>
        private DuplicateFilesReportCfg typeCfg;
        private DuplicateFilesReportBackgroundWorker m_worker;
        /// <summary>
        /// Kept as fields so lst_Resize can read the widths of the fixed columns.
        /// </summary>
        private Column fileColumn;
        private Column pathColumn;
        private Column countColumn;
        private Column sizeColumn;
        private Column dateModifiedColumn;

        public DuplicateFilesReportDocumentViewCtrl()
            : base()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            
            this.fileColumn = new Column("file", "File", 200, delegate(object item) {
                return ((DuplicateFilesReportItem) item).FileName;
            });

            this.pathColumn = new Column("path", "Path", 200, delegate(object item) {
                return ((DuplicateFilesReportItem) item).Path;
            });

            this.countColumn = new Column("count", "Count", 75, delegate(object item) {
                return ((DuplicateFilesReportItem)item).Count;
            });

            // Count and Size keep the raw value from the main accessor and display the item's
            // preformatted string.
            this.countColumn.ColumnItemFormattedAccessor = delegate(object item) {
                return ((DuplicateFilesReportItem)item).CountString;
            };

            this.countColumn.Alignment = Alignment.TopRight;

            this.sizeColumn = new Column("size", "Size", 100, delegate(object item) {
                return ((DuplicateFilesReportItem) item).Size;
            });

            this.sizeColumn.ColumnItemFormattedAccessor = delegate(object item) {
                return ((DuplicateFilesReportItem) item).SizeString;
            };

            this.sizeColumn.Alignment = Alignment.TopRight;

            this.dateModifiedColumn = new Column("dateModified", "Date Modified", 150, delegate(object item) {
                return ((DuplicateFilesReportItem) item).ModifiedDate;
            });

            this.dateModifiedColumn.Alignment = Alignment.TopRight;

            this.lst.Columns.Add(this.fileColumn);
            this.lst.Columns.Add(this.pathColumn);
            this.lst.Columns.Add(this.countColumn);
            this.lst.Columns.Add(this.sizeColumn);
            this.lst.Columns.Add(this.dateModifiedColumn);

            // Runs after all five columns have been added, so the saved layout has columns to
            // apply to.
            this.lst.DeSerializeState(this.ListCtrlFileName);
        }

        public override void Initialize(Dats dats, BaseCfg baseCfg)
        {
            base.Initialize(dats, baseCfg);

            InitializeToolbar(toolbar, true);

            try
            {
                // this.cfg is read right after base.Initialize, whereas the other overload assigns
                // it directly.
                this.typeCfg = (DuplicateFilesReportCfg) this.cfg.BaseCfg;

                this.lblTimeVal.Text = DateTime.Now.ToString();
                this.lblReportVal.Text = this.cfg.Name;
                this.lstDirectories.Items.Clear();
                this.lstDirectories.Items.AddRange(this.typeCfg.DirectoriesCfg.Directories.ToArray());
                this.lst.ClearItems();

                DuplicateFilesOptionsForm frm = new DuplicateFilesOptionsForm(this.typeCfg);
                // The options form and the worker get the same cfg object, so the choices made in
                // the dialog are what the scan uses.
                this.m_worker = new DuplicateFilesReportBackgroundWorker(this.typeCfg);
                if (DialogResult.OK == frm.ShowDialog(this))
                {
                    DiskMonitorBackgroundStatusForm bgf = new DiskMonitorBackgroundStatusForm(this.m_worker);
                    // The list is filled only when both the options dialog and the status dialog
                    // return OK; otherwise the view stays with an empty list.
                    if (DialogResult.OK == bgf.ShowDialog(this))
                    {
                        SetWaitCursor();

                        List<DuplicateFilesReportItem> items = new List<DuplicateFilesReportItem>();
                        foreach (DuplicateFilesReportItem parentItem in this.m_worker.Items)
                        {
                            items.Add(parentItem);
                        }

                        // An empty result is thrown to the caller after the finally resets the
                        // cursor, and the list stays empty.
                        if (items.Count == 0)
                        {
                            throw new Exception("No duplicate files found.");
                        }

                        this.lst.AddItems(items, true);
                    }
                }
            }
            finally
            {
                SetDefaultCursor();
            }
        }

        /// <summary>
        /// Unlike the override, this calls no base Initialize and shows no dialogs; it expects the
        /// worker to have finished a scan already.
        /// </summary>
        public void Initialize(Dats dats, BaseCfg baseCfg, DuplicateFilesReportBackgroundWorker worker)
        {
            this.dats = dats;
            this.cfg = (ReportCfg)baseCfg;
            this.typeCfg = (DuplicateFilesReportCfg)this.cfg.BaseCfg;
            this.m_worker = worker;

            InitializeToolbar(toolbar, true);

            this.lblTimeVal.Text = DateTime.Now.ToString();
            this.lblReportVal.Text = this.cfg.Name;
            this.lstDirectories.Items.Clear();
            this.lstDirectories.Items.AddRange(this.typeCfg.DirectoriesCfg.Directories.ToArray());

            this.lst.Items.Clear();
            this.lst.Items.SynchroniseWithUINow();

            List<DuplicateFilesReportItem> items = new List<DuplicateFilesReportItem>();
            foreach (DuplicateFilesReportItem parentItem in this.m_worker.Items)
            {
                items.Add(parentItem);
            }

            if (items.Count == 0)
            {
                throw new Exception("No duplicate files found.");
            }

            this.lst.AddItems(items, true);
        }
        
        public override void Close(TabbedMdiWindowClosingEventArgs e)
        {
            // Every instance uses the same file, so the layout of the last view closed is the one
            // the next view loads.
            this.lst.SerializeState(this.ListCtrlFileName);
            base.Close(e);
        }

        private string ListCtrlFileName
        {
            get
            {
                return String.Format("{0}\\DuplicateFilesListCtrl.xml", FileSystemHelper.UserApplicationDataPath);
            }
        }

        public override void SynchronizePointerObject(ReportCfg cfg)
        {
            // Only the cfg references and the report label are refreshed; the directory list and
            // the rows are left as they are.
            base.SynchronizePointerObject(cfg);
            this.cfg = cfg;

            this.typeCfg = (DuplicateFilesReportCfg) this.cfg.BaseCfg;

            this.lblReportVal.Text = this.cfg.Name;
        }

        public override bool MainBarManager_CommandClick(object sender, BarCommandLinkEventArgs e)
        {
            // The base handles shared commands first; only Edit.Delete is handled here, and false
            // lets other handlers try the command.
            if (base.MainBarManager_CommandClick(sender, e))
            {
                return true;
            }

            string s = e.Command.FullName;

            if (s == "Edit.Delete")
            {
                Delete();
                return true;
            }

            return false;
        }

        #region lst_Resize

        private void lst_Resize(object sender, EventArgs e)
        {
            try
            {
                // The Path column takes the width the others leave. For example, an 800-pixel
                // client area with the default widths 200, 75, 100 and 150 and a 17-pixel scroll
                // bar gives Path 258. Any exception from setting the width is ignored.
                this.pathColumn.Width =
                    this.lst.ClientSize.Width -
                    this.fileColumn.Width -
                    this.countColumn.Width -
                    this.sizeColumn.Width -
                    this.dateModifiedColumn.Width -
                    SystemInformation.VerticalScrollBarWidth;
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Overrides

        protected override void Email()
        {
            DuplicateFilesReportActionData data = new DuplicateFilesReportActionData(this.typeCfg);

            List<DuplicateFilesReportItem> items = new List<DuplicateFilesReportItem>();
            // Reads the list's current rows, so files deleted in this view are left out of the
            // email.
            foreach (DuplicateFilesReportItem i in this.lst.Items.ToArray())
            {
                items.Add(i);
            }

            data.Items = items;

            EmailForm emailForm = new EmailForm(this.dats, data, this.dats.CommonHtmlTemplatesDat.DuplicateFilesReport.FullPath);
            emailForm.ShowDialog(this);
        }

        protected override void Export(FileTypes fileType, SaveOptions saveOption, bool unicode, string fileName)
        {
            DuplicateFilesReportActionData data = new DuplicateFilesReportActionData(this.typeCfg);

            List<DuplicateFilesReportItem> items = new List<DuplicateFilesReportItem>();
            foreach (DuplicateFilesReportItem i in this.lst.Items.ToArray())
            {
                items.Add(i);
            }

            data.Items = items;

            // TXT, HTML and PDF writers take the data, and HTML and PDF also use the
            // duplicate-files HTML template; for CSV the data writes itself through the Csv
            // writer. Any other type throws.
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
                    Html html = new Html(this.dats, fileName, this);
                    html.Export(unicode, saveOption, data, this.dats.CommonHtmlTemplatesDat.DuplicateFilesReport.FullPath);
                    break;
                case FileTypes.PDF:
                    Pdf pdf = new Pdf(this.dats, fileName, this);
                    pdf.Export(unicode, saveOption, data, this.dats.CommonHtmlTemplatesDat.DuplicateFilesReport.FullPath);
                    break;
                default:
                    throw new Exception(Resources.STR_FILE_TYPE_NOT_SUPPORTED);
            }
        }

        #endregion

        private void Delete()
        {
            try
            {
                this.SetWaitCursor();

                List<DuplicateFilesReportItem> removeList = new List<DuplicateFilesReportItem>();

                try
                {
                    List<DuplicateFilesReportItem> itemList = new List<DuplicateFilesReportItem>();
                    // Rows without items, or whose first item has no FileInfo, are skipped; if
                    // nothing is left, the message below is shown by the inner catch.
                    foreach (RowIdentifier selectedRid in this.lst.SelectedItems)
                    {
                        if (selectedRid.Items == null || selectedRid.Items.Length == 0)
                        {
                            continue;
                        }

                        DuplicateFilesReportItem item = selectedRid.Items[0] as DuplicateFilesReportItem;
                        if (item == null || item.FileInfo == null)
                        {
                            continue;
                        }

                        itemList.Add(item);
                    }

                    if (itemList.Count <= 0)
                    {
                        throw new Exception("Please select a file to delete.");
                    }

                    if (DialogResult.Yes != CBMessageBox.AskYesQuestion(
                        String.Format(Resources.CONFIRM_DELETE_FILES, GetDeleteMessage(itemList))))
                    {
                        // The return skips the final SetDefaultCursor, so the cursor has to be
                        // reset here.
                        this.SetDefaultCursor();
                        return;
                    }

                    // Each file is added to removeList right after it is deleted. If the second of
                    // three deletions throws, the loop stops, the error is shown, and only the
                    // first row is removed from the list below.
                    foreach (DuplicateFilesReportItem item in itemList)
                    {
                        item.FileInfo.Delete();
                        removeList.Add(item);
                    }
                }
                catch (Exception e)
                {
                    CBMessageBox.Show(e);
                }

                foreach (DuplicateFilesReportItem item in removeList)
                {
                    this.lst.Items.Remove(item);
                }
            }
            catch (Exception e)
            {
                CBMessageBox.Show(e);
            }

            this.SetDefaultCursor();
        }

        private string GetDeleteMessage(List<DuplicateFilesReportItem> selectedItems)
        {
            int count = 0;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (DuplicateFilesReportItem item in selectedItems)
            {
                // At most 20 paths are listed; "  ..." is added only when a 21st item exists. For
                // example, 25 files give 20 paths and the ellipsis, while exactly 20 give none.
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

        #region IDispose interface

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so with this code it stays null and
            // only the base is disposed.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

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
            this.toolbar = new ActiproSoftware.UIStudio.Bar.ToolBar();
            this.lst = new BinaryComponents.SuperList.ListControl();
            this.pnlHdr.SuspendLayout();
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
            this.toolbar.TabIndex = 102;
            this.toolbar.Text = "Tool Bar";
            // 
            // lst
            // 
            this.lst.AllowSorting = false;
            this.lst.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lst.IndentColor = System.Drawing.Color.Transparent;
            this.lst.Location = new System.Drawing.Point(0, 175);
            this.lst.Name = "lst";
            this.lst.SeparatorColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(164)))), ((int)(((byte)(224)))));
            this.lst.ShowCustomizeSection = false;
            this.lst.Size = new System.Drawing.Size(640, 305);
            this.lst.TabIndex = 5;
            this.lst.Resize += new System.EventHandler(this.lst_Resize);
            // 
            // DuplicateFilesReportDocumentViewCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lst);
            this.Controls.Add(this.toolbar);
            this.Controls.Add(this.pnlHdr);
            this.HelpTopic = 52;
            this.Image = global::ServerManager.Lib.Properties.Resources.duplicate_files;
            this.Name = "DuplicateFilesReportDocumentViewCtrl";
            this.TitleCtrlHeight = 32;
            this.Controls.SetChildIndex(this.pnlHdr, 0);
            this.Controls.SetChildIndex(this.toolbar, 0);
            this.Controls.SetChildIndex(this.lst, 0);
            this.pnlHdr.ResumeLayout(false);
            this.pnlHdr.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlHdr;
        private System.Windows.Forms.Label lblReportVal;
        private System.Windows.Forms.Label lblTimeVal;
        private System.Windows.Forms.Label lblReport;
        private System.Windows.Forms.Label lblTime;
        private System.Windows.Forms.Label lblPath;
        private System.Windows.Forms.ListBox lstDirectories;
        private ActiproSoftware.UIStudio.Bar.ToolBar toolbar;
        private BinaryComponents.SuperList.ListControl lst;

        #endregion
    }
}
