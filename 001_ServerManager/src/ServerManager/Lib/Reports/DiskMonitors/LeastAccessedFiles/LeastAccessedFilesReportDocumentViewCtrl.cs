/*
 * Shows a least-accessed-files report as a sortable list with icon, file, size and access-date
 * columns. Initialize takes the report's configuration, fills the header labels and shows an
 * options dialog, then a status dialog that drives a BackgroundWorker. Only when both dialogs
 * return OK are the worker's items loaded into the list. Email sends worker.Items, while Export
 * sends whatever the list currently holds. Opening and deleting files run under impersonation of
 * the file's server, using a fresh HostCfg when that server is not configured. The column layout
 * is restored from a per-user XML file in the constructor and saved to it on Close.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;
using BinaryComponents.SuperList;
using Delimon.Win32.IO;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Export;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Security;
using Bar = ActiproSoftware.UIStudio.Bar;
using Sections = BinaryComponents.SuperList.Sections;

#endregion

namespace ServerManager.Lib.Reports.DiskMonitors.LeastAccessedFiles
{
    public partial class LeastAccessedFilesReportDocumentViewCtrl : BaseReportDocumentViewCtrl
    {
        #region Members

        LeastAccessedFilesReportCfg typeCfg;
        BackgroundWorker worker;

        Column imgColumn;
        Column nameColumn;
        Column sizeColumn;
        Column dateAccessedColumn;

        #endregion

        /// <summary>
        /// Columns must exist before DeSerializeState so the saved layout has columns to apply to.
        /// </summary>
        public LeastAccessedFilesReportDocumentViewCtrl()
            : base()
        {
            InitializeComponent();

            lst.SectionFactory = new LeastAccessedFilesSectionFactory();

            // The name "img" is what LeastAccessedFilesSectionFactory matches to paint icons. The
            // extension returned here is the cell's value, but ImageCellSection paints only the
            // icon.
            imgColumn = new Column("img", "Extension", 20, delegate(object item)
            {
                LeastAccessedFilesReportItem d = item as LeastAccessedFilesReportItem;
                return d.FileInfo.Extension;
            });

            imgColumn.IsFixedWidth = true;
            imgColumn.ShowHeaderText = false;
            imgColumn.ShowHeaderSortArrow = false;

            nameColumn = new Column("name", "File", 100,
                delegate(object item)
                {
                    LeastAccessedFilesReportItem d = item as LeastAccessedFilesReportItem;
                    return d.FileInfo.FullName;
                });

            // The raw UInt64 size is the column's value, while the formatted accessor supplies the
            // displayed text, so the list can order by the number and show the SizeString.
            sizeColumn = new Column("size", "Size", 75,
                delegate(object item)
                {
                    LeastAccessedFilesReportItem d = item as LeastAccessedFilesReportItem;
                    return d.Size;
                });

            sizeColumn.ColumnItemFormattedAccessor =
                delegate(object item)
                {
                    LeastAccessedFilesReportItem d = item as LeastAccessedFilesReportItem;
                    return d.SizeString;
                };

            sizeColumn.Alignment = Alignment.Right;
            // Sizes are sorted largest first by default.
            sizeColumn.SortOrder = SortOrder.Descending;

            dateAccessedColumn = new Column("dateAccessed", "Date Accessed", 150,
                delegate(object item)
                {
                    LeastAccessedFilesReportItem d = item as LeastAccessedFilesReportItem;
                    return d.AccessedDate;
                });

            dateAccessedColumn.Alignment = Alignment.Right;

            // The name column takes the width left over after the fixed columns and a scrollbar.
            // For example, a client width of 636 with a 17-pixel scrollbar gives 636 - 20 - 150 -
            // 75 - 17 = 374.
            nameColumn.Width = lst.ClientSize.Width - imgColumn.Width - dateAccessedColumn.Width - sizeColumn.Width - SystemInformation.VerticalScrollBarWidth;

            lst.Columns.Add(imgColumn);
            lst.Columns.Add(nameColumn);
            lst.Columns.Add(sizeColumn);
            lst.Columns.Add(dateAccessedColumn);

            lst.DeSerializeState(ListCtrlFileName);
        }

        #region Initialize

        /// <summary>
        /// The finally block restores the normal cursor whether a dialog is cancelled or a step
        /// throws.
        /// </summary>
        public override void Initialize(Dats dats, BaseCfg baseCfg)
        {
            base.Initialize(dats, baseCfg);
            this.InitializeToolbar(this.toolbar, true);

            try
            {
                // Throws InvalidCastException if the report's configuration is of a different
                // type; the finally block still runs.
                this.typeCfg = (LeastAccessedFilesReportCfg)this.cfg.BaseCfg;

                lblTimeVal.Text = DateTime.Now.ToString();
                lblReportVal.Text = this.cfg.Name;

                lstDirectories.Items.Clear();
                lstDirectories.Items.AddRange(typeCfg.DirectoriesCfg.Directories.ToArray());

                lst.ClearItems();

                LeastAccessedFilesOptionsForm frm = new LeastAccessedFilesOptionsForm(this.typeCfg);
                // The worker is created before the options dialog, so Email and PopulateReport
                // have a worker even when the user cancels.
                this.worker = new BackgroundWorker(this.typeCfg);
                if (DialogResult.OK == frm.ShowDialog(this))
                {
                    DiskMonitorBackgroundStatusForm bgsf = new DiskMonitorBackgroundStatusForm(this.worker);
                    if (DialogResult.OK == bgsf.ShowDialog(this))
                    {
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

        #endregion

        #region Close

        /// <summary>
        /// The layout is saved before base.Close so the list's state is written while the control
        /// is still alive.
        /// </summary>
        public override void Close(TabbedMdiWindowClosingEventArgs e)
        {
            lst.SerializeState(this.ListCtrlFileName);
            base.Close(e);
        }
        /// <summary>
        /// Per-user path shared by every least-accessed-files report view.
        /// </summary>
        private string ListCtrlFileName { get { return String.Format("{0}\\LeastAccessedFilesListCtrl.xml", FileSystemHelper.UserApplicationDataPath); } }

        #endregion

        #region SynchronizePointerObject

        /// <summary>
        /// Refreshes only the configuration references and the report name; the listed items are
        /// not reloaded.
        /// </summary>
        public override void SynchronizePointerObject(ReportCfg cfg)
        {
            base.SynchronizePointerObject(cfg);
            this.cfg = cfg;
            this.typeCfg = (LeastAccessedFilesReportCfg)this.cfg.BaseCfg;
            lblReportVal.Text = this.cfg.Name;
        }

        #endregion

        #region MainBarManager_CommandClick

        /// <summary>
        /// The base class gets the command first. Only Edit.Delete is handled here, and returning
        /// false lets other handlers try unknown commands.
        /// </summary>
        public override bool MainBarManager_CommandClick(object sender, Bar.BarCommandLinkEventArgs e)
        {
            if (base.MainBarManager_CommandClick(sender, e))
            {
                return true;
            }

            string commandName = e.Command.FullName;
            if (commandName == "Edit.Delete")
            {
                Delete();
                return true;
            }

            return false;
        }
        #endregion

        #region SuperList

        /// <summary>
        /// Only a left-button double-click opens the first selected row's file, through the shell,
        /// while impersonating the file's server. Errors are shown in a message box.
        /// </summary>
        private void lst_RowDoubleClicked(object sender, EventArgs e)
        {
            try
            {
                MouseEventArgs m = e as MouseEventArgs;
                if (m == null || m.Button != MouseButtons.Left)
                {
                    return;
                }

                if (lst.SelectedItems.Count > 0)
                {
                    RowIdentifier item = lst.SelectedItems[0];
                    if (item.Items.Length == 0)
                    {
                        return;
                    }

                    LeastAccessedFilesReportItem rpti = item.Items[0] as LeastAccessedFilesReportItem;
                    if (rpti != null)
                    {
                        Share s = new Share(rpti.FileInfo.Directory.FullName);
                        HostCfg host = dats.HostsDat.GetItem(s.Server);
                        if (host == null)
                        {
                            host = new HostCfg(this.dats, s.Server);
                        }

                        using (new Impersonation(host))
                        {
                            Process.Start(rpti.FileInfo.FullName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }


        /// <summary>
        /// Gives the "img" column a cell that paints an icon; every other column uses the default
        /// text cell.
        /// </summary>
        public class LeastAccessedFilesSectionFactory : Sections.SectionFactory
        {
            public override Sections.CellSection CreateCellSection(Sections.ISectionHost host, Sections.HeaderColumnSection hcs, object item)
            {
                if (hcs.Column.Name == "img")
                {
                    return new ImageCellSection(host, hcs, item);
                }
                else
                {
                    return new Sections.CellSection(host, hcs, item);
                }
            }
        }

        public class ImageCellSection : Sections.CellSection
        {
            public ImageCellSection(Sections.ISectionHost host, Sections.HeaderColumnSection hcs, object item)
                : base(host, hcs, item)
            {

            }

            /// <summary>
            /// base.Paint is not called, so the cell shows just the icon, offset 2 pixels from the
            /// left, and never the extension text.
            /// </summary>
            public override void Paint(Sections.Section.GraphicsSettings gs, Rectangle clipRect)
            {
                LeastAccessedFilesReportItem di = this.Item as LeastAccessedFilesReportItem;
                if (di != null)
                {
                    Icon icon = di.Icon;
                    if (icon != null)
                    {
                        gs.Graphics.DrawIcon(icon, HostBasedRectangle.X + 2, HostBasedRectangle.Y);
                    }
                }
            }
        }

        #endregion

        #region PopulateReport

        /// <summary>
        /// Loads the worker's results into the list and fits the columns to the new content.
        /// </summary>
        private void PopulateReport()
        {
            lst.AddItems(worker.Items, true);
            lst.SizeColumnsToFit();
        }

        #endregion

        #region Email

        protected override void Email()
        {
            LeastAccessedFilesReportActionData ad = new LeastAccessedFilesReportActionData(this.typeCfg);
            ad.Items = worker.Items;
            EmailForm frm = new EmailForm(this.dats, ad, this.dats.CommonHtmlTemplatesDat.FileAccessReport.FullPath);
            frm.ShowDialog(this);
        }

        #endregion

        #region Export

        /// <summary>
        /// Exports the rows currently in the list, not the worker's original results, so files
        /// deleted here are not exported. TXT, CSV, HTML and PDF are supported; any other type
        /// throws.
        /// </summary>
        protected override void Export(FileTypes fileType, SaveOptions saveOption, bool unicode, string fileName)
        {
            LeastAccessedFilesReportActionData ad = new LeastAccessedFilesReportActionData(this.typeCfg);
            List<LeastAccessedFilesReportItem> l = new List<LeastAccessedFilesReportItem>();
            foreach (LeastAccessedFilesReportItem item in this.lst.Items.ToArray())
            {
                l.Add(item);
            }
            ad.Items = l;

            switch (fileType)
            {
                case FileTypes.TXT:
                    Txt txt = new Txt(fileName, this);
                    txt.Export(unicode, saveOption, ad, null);
                    break;

                case FileTypes.CSV:
                    Csv csv = new Csv(fileName, this);
                    ad.Export(unicode, saveOption, csv);
                    break;

                case FileTypes.HTML:
                    Html html = new Html(this.dats, fileName, this);
                    html.Export(unicode, saveOption, ad, this.dats.CommonHtmlTemplatesDat.FileAccessReport.FullPath);
                    break;

                case FileTypes.PDF:
                    Pdf pdf = new Pdf(this.dats, fileName, this);
                    pdf.Export(unicode, saveOption, ad, this.dats.CommonHtmlTemplatesDat.FileAccessReport.FullPath);
                    break;

                default:
                    throw new Exception(Resources.STR_FILE_TYPE_NOT_SUPPORTED);
            }
        }

        #endregion

        #region Dispose

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Delete

        /// <summary>
        /// Deletes the selected files after the user confirms. Files are grouped by lower-cased
        /// server name so each host is impersonated once. If a delete throws, the files handled
        /// before it stay deleted and out of the list, the rest are skipped, and the error is
        /// shown.
        /// </summary>
        private void Delete()
        {
            try
            {
                this.SetWaitCursor();

                List<LeastAccessedFilesReportItem> items = new List<LeastAccessedFilesReportItem>();

                foreach (RowIdentifier ri in lst.SelectedItems)
                {
                    if (ri.Items != null && ri.Items.Length > 0)
                    {
                        LeastAccessedFilesReportItem i = ri.Items[0] as LeastAccessedFilesReportItem;
                        if (i != null)
                        {
                            items.Add(i);
                        }
                    }
                }

                // Thrown to reach the catch below, which shows this text to the user.
                if (items.Count <= 0)
                {
                    throw new Exception("Please select a file to delete.");
                }

                if (DialogResult.Yes != CBMessageBox.AskYesQuestion(string.Format(Resources.CONFIRM_DELETE_FILES, this.GetDeleteMessage(items))))
                {
                    // Restored here because the return skips the SetDefaultCursor at the end of
                    // the method.
                    this.SetDefaultCursor();
                    return;
                }

                Dictionary<string, List<LeastAccessedFilesReportItem>> dict = new Dictionary<string, List<LeastAccessedFilesReportItem>>();
                foreach (LeastAccessedFilesReportItem i in items)
                {
                    Share s = new Share(i.FileInfo.Directory.FullName);
                    string server = s.Server.ToLower();
                    if (!dict.ContainsKey(server))
                    {
                        dict.Add(server, new List<LeastAccessedFilesReportItem>());
                    }
                    dict[server].Add(i);
                }

                foreach (string host in dict.Keys)
                {
                    HostCfg h = dats.HostsDat.GetItem(host);
                    if (h == null)
                    {
                        h = new HostCfg(dats, host);
                    }

                    using (new Impersonation(h))
                    {
                        foreach (LeastAccessedFilesReportItem i in dict[host])
                        {
                            i.FileInfo.Delete();
                            // A row is removed from the list only after its file has been deleted.
                            lst.Items.Remove(i);
                        }
                    }
                }

                lst.Focus();
            }
            catch (Exception e)
            {
                CBMessageBox.Show(e);
            }

            this.SetDefaultCursor();
        }


        /// <summary>
        /// Lists at most 20 paths and appends "  ..." only when there are more. For 25 items the
        /// result is 20 lines plus the ellipsis; for exactly 20, the loop ends before the check and
        /// no ellipsis is added.
        /// </summary>
        private string GetDeleteMessage(List<LeastAccessedFilesReportItem> selectedItems)
        {
            int count = 0;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (LeastAccessedFilesReportItem r in selectedItems)
            {
                if (count == 20) // show a max of 20 entries
                {
                    sb.AppendLine("  ...");
                    break;
                }

                sb.AppendLine(r.FileInfo.FullName);
                count++;
            }

            return sb.ToString();
        }

        #endregion
    }
}
