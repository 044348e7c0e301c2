/*
 * Builds the Recently Accessed Files report: it walks configured directories, keeps the files with
 * the latest last-access times, and hands them to completion actions or to the UI.
 * RecentlyAccessedFilesReportCfg holds the persisted row limit and a sorted working list keyed by
 * access ticks; _Execute fills that list through Recurse, and Execute or ExecuteFromUI then sort
 * it newest first. Execute wraps the rows in RecentlyAccessedFilesReportActionData, which formats
 * them as text, CSV or HTML for each configured action. The BackgroundWorker runs ExecuteFromUI
 * for the interface, and the options form edits the configuration and validates it before closing.
 */
using Delimon.Win32.IO;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Export;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer;
using ServerManager.Lib.Security;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using FileInfo = Delimon.Win32.IO.FileInfo;
using DirectoryInfo = Delimon.Win32.IO.DirectoryInfo;

namespace ServerManager.Lib.Reports.DiskMonitors.RecentlyAccessedFiles
{
    #region DiskRecentlyAccessedFilesReportItem
    /// <summary>
    /// One scanned file with its last-access time and its size on disk for the given block size,
    /// both captured when the item is built; SizeString is formatted once at that point.
    /// </summary>
    public class RecentlyAccessedFilesReportItem : IComparable
    {
        public FileInfo FileInfo;
        public DateTime AccessedDate;
        public UInt64 Size;
        public string SizeString;

        public RecentlyAccessedFilesReportItem(FileInfo fi, UInt64 blockSize)
        {
            FileInfo = fi;
            AccessedDate = fi.LastAccessTime;
            Size = fi.GetSizeOnDisk(blockSize);
            SizeString = BinarySize.Format(Size);
        }

        /// <summary>
        /// Cell values in the same order as ColumnHeaders: full path, formatted size, access time.
        /// </summary>
        public string[] Columns
        {
            get
            {
                return new List<string>
                {
                    FileInfo.FullName,
                    BinarySize.Format(Size),
                    AccessedDate.ToString()
                }.ToArray();
            }
        }

        public Icon Icon
        {
            get
            {
                return IconHandler.IconFromExtension(FileInfo.Extension, IconSize.Small);
            }
        }

        /// <summary>
        /// Orders by full path, then size, then access ticks; a null or non-item argument sorts
        /// after this item, since -1 is returned for it.
        /// </summary>
        public int CompareTo(object obj)
        {
            RecentlyAccessedFilesReportItem n = obj as RecentlyAccessedFilesReportItem;
            if (this == n) return 0;

            if (n == null)
                return -1;

            int rc = string.Compare(FileInfo.FullName, n.FileInfo.FullName);
            if (rc != 0) return rc;

            rc = (int)(Size - n.Size);
            if (rc != 0) return rc;

            rc = (int)(AccessedDate.Ticks - n.AccessedDate.Ticks);
            if (rc != 0) return rc;

            return 0;
        }

        /// <summary>
        /// Renders a headerless, borderless two-column table of label and value, one line each for
        /// path, size and access time.
        /// </summary>
        public override string ToString()
        {
            AsciiTable t = new AsciiTable();
            t.AddColumn("Attribute", Alignment.LEFT);
            t.AddColumn("Value", Alignment.LEFT);

            t.ShowHeader = false;
            t.ShowBoarders = false;

            t.AddRow("File:", FileInfo.FullName);
            t.AddRow("Size:", SizeString);
            t.AddRow("Date Accessed:", AccessedDate.ToString());

            return t.Generate();
        }
    }
    #endregion

    #region ReportCfg
    /// <summary>
    /// Persists only the base settings, a version byte and the row limit; records is working state
    /// for one run and is not serialized.
    /// </summary>
    [Serializable]
    public class RecentlyAccessedFilesReportCfg : BaseDirectoriesReportCfg
    {
        private UInt32 max;
        private bool logVerbose;

        /// <summary>
        /// Files whose last-access ticks are below this value are skipped during the scan.
        /// </summary>
        const Int64 RESERVED = 504910980000000000;
        const byte VERSION_1 = 1;

        /// <summary>
        /// Keyed by last-access ticks, so the first entry holds the oldest kept access time; this
        /// lets the size limit evict with RemoveAt(0).
        /// </summary>
        [NonSerialized]
        SortedList<Int64, RecentlyAccessedFilesReportItem> records = new SortedList<Int64, RecentlyAccessedFilesReportItem>();

        /// <summary>
        /// A new configuration starts from defaults and stays flagged new and dirty until
        /// SerializeOut clears both flags.
        /// </summary>
        public RecentlyAccessedFilesReportCfg(ReportCfg reportCfg)
            : base(reportCfg)
        {
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        /// <summary>
        /// Only max is copied here; logVerbose is not, as each run sets it.
        /// </summary>
        public RecentlyAccessedFilesReportCfg(ReportCfg reportCfg, RecentlyAccessedFilesReportCfg cfg)
            : base(reportCfg, cfg)
        {
            max = cfg.Max;
        }

        /// <summary>
        /// Reads the fields in the order SerializeOut writes them: base data, then a version byte
        /// that must be 1, then max. A version of 0 or above 1 throws.
        /// </summary>
        public RecentlyAccessedFilesReportCfg(ReportCfg reportCfg, BinaryReader br)
            : base(reportCfg, br)
        {
            byte v = br.ReadByte();
            if (v > VERSION_1 || v == 0)
                throw new Exception("RecentlyAccessedFilesReportCfg: Invalid version");

            max = br.ReadUInt32();
        }

        public override ReportTypes Type
        {
            get { return ReportTypes.RecentlyAccessedFiles; }
        }

        public override IReportDefinition Definition
        {
            get { return new RecentlyAccessedFilesDefinition(); }
        }

        /// <summary>
        /// Changing the limit marks the configuration dirty; setting the same value leaves the flag
        /// as it is.
        /// </summary>
        public UInt32 Max
        {
            get
            {
                return max;
            }
            set
            {
                if (max != value)
                {
                    max = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Writes base data, version 1 and max, then clears isNew and isDirty, as the object now
        /// matches what was written.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_1);
            bw.Write(max);

            isNew = false;
            isDirty = false;
        }

        #region Defaults
        public override void SetDefaultValues()
        {
            base.SetDefaultValues();
            max = 100;
        }
        #endregion Defaults Values

        #region Execute
        /// <summary>
        /// Scheduled entry point: runs without per-directory logging, sorts the kept rows newest
        /// first, and fires the configured completion actions with them. Any failure, a cancel
        /// included, is stored in the result's Exception instead of being thrown.
        /// </summary>
        public override ReportResult Execute()
        {
            ReportResult rr = new ReportResult();

            try
            {
                logVerbose = false;

                _Execute();

                RecentlyAccessedFilesReportActionData ad = new RecentlyAccessedFilesReportActionData(this);
                var sdesc = from i in records.Values orderby i.AccessedDate descending select i;
                ad.Items = sdesc.ToList();

                // A failing action is logged as an error and the loop moves on to the next id; a
                // stop request ends the loop with an exception caught below. Ids with no matching
                // action are skipped.
                foreach (UInt32 id in reportCfg.CompleteActionIdsCfg.Ids)
                {
                    if (signalStop)
                        throw new Exception("Canceled");

                    try
                    {
                        ad.ActionId = id;
                        ActionCfg actionCfg = reportCfg.Dats.ActionsDat.GetItem(id);
                        if (actionCfg != null)
                            actionCfg.Execute(ad, reportCfg.Dats.CommonHtmlTemplatesDat.FileAccessReport.FullPath, this);
                    }
                    catch (Exception exn)
                    {
                        Status(Priority.Error, string.Format("Unable to fire action.  Error: {0}", exn.Message));
                    }
                }
            }
            catch (Exception exn)
            {
                rr.Exception = exn;
            }

            return rr;
        }

        /// <summary>
        /// UI entry point: logs each directory as it is scanned and returns the rows newest first.
        /// Unlike Execute, errors and cancels propagate to the caller.
        /// </summary>
        public List<RecentlyAccessedFilesReportItem> ExecuteFromUI()
        {
            logVerbose = true;

            _Execute();

            var sdesc = from i in records.Values orderby i.AccessedDate descending select i;
            return sdesc.ToList();
        }

        public List<string> ColumnHeaders
        {
            get
            {
                return new List<string>
                {
                    "File",
                    "Size",
                    "Date Accessed"
                };
            }
        }

        /// <summary>
        /// Resets the stop flag and the results, then scans each configured directory under
        /// impersonation of the host that serves its share. The records list is shared across all
        /// directories, so the limit applies to the combined set, not per directory.
        /// </summary>
        private void _Execute()
        {
            signalStop = false;
            records.Clear();
            ConfiguredDirectories.Clear();
            foreach (string cd in directoriesCfg.GetConfiguredDirectories())
            {
                if (signalStop)
                    throw new Exception(CANCELED_MSG);

                ConfiguredDirectories.Add(cd);

                Share share = new Share(cd);
                MyDriveInfo di = new MyDriveInfo(share);

                if (calculateSizeOnDisk)
                {
                    if(logVerbose)
                    {
                        Status(Priority.Info, string.Format("Retrieving disk block size.  Share: {0}", cd));
                    }
                    // When size on disk is off, di.BlockSize is passed as MyDriveInfo left it.
                    di.ScanBlockSize(Dats);
                }

                using (Impersonation impersonation = new Impersonation(reportCfg.Dats.HostsDat.GetItem(share.Server)))
                {
                    // isHead is true so the configured root is scanned even when it is itself a
                    // reparse point.
                    Recurse(new DirectoryInfo(cd), true, di.BlockSize);
                }
            }
        }

        /// <summary>
        /// Adds every readable file under di to records and then descends into subdirectories,
        /// depth first. Per-file and per-subdirectory errors are logged and skipped, so one
        /// unreadable entry does not end the scan.
        /// </summary>
        void Recurse(DirectoryInfo di, bool isHead, UInt64 blockSize)
        {
            if (signalStop)
                throw new Exception(CANCELED_MSG);

            // Ignore reparse points.  These are mostly links
            if (!isHead && ((int)di.Attributes & (int)System.IO.FileAttributes.ReparsePoint) != 0)
                return;

            // Any error here is logged at Notice and not rethrown. A cancel is rethrown at every
            // level, so a stopped scan never returns as complete.
            try
            {
                if (logVerbose)
                {
                    Status(Priority.Info, di.FullName);
                }
                
                foreach (FileInfo fi in di.GetFiles())
                {
                    if (signalStop)
                        throw new Exception(CANCELED_MSG);

                    try
                    {
                        if (!fi.Exists)
                            continue;

                        // Recover from a pathological condition.
                        if (fi.LastAccessTime.Ticks < RESERVED)
                            continue;

                        // Example of the duplicate handling below: if two files share access ticks
                        // T, the first is stored at T and the second at T - 1; a third goes to T -
                        // 2. The stored key can thus be a few ticks off the file's real time, but
                        // AccessedDate keeps the real one.
                        Int64 l = fi.LastAccessTime.Ticks;

                        // Another pathological condition where the keys are duplicates.
                        bool done = false;
                        while (!done)
                        {
                            try
                            {
                                records.Add(l, new RecentlyAccessedFilesReportItem(fi, blockSize));
                                break;
                            }
                            catch (ArgumentException)
                            {

                                if (l == 0)
                                {
                                    break;
                                }
                                else if (l > 0)
                                {
                                    l--;
                                }
                            }
                        }

                        // Keeps at most max rows: once the list grows past the limit, the entry
                        // with the smallest key, the oldest access, is dropped. With max 100, the
                        // 101st file evicts whichever of the 101 was accessed least recently.
                        if (records.Count > max)
                        {
                            records.RemoveAt(0);
                        }
                    }
                    catch (Exception exn)
                    {
                        Status(Priority.Notice, string.Format("Unable to read properties.  Filename: {0}\\{1}  Error: {2}",
                            di.FullName, fi.Name, exn.Message));
                    }
                }

                // Subdirectories are visited after all files of this directory, and each gets
                // isHead false so reparse points below the root are skipped.
                foreach (DirectoryInfo sdi in di.GetDirectories())
                {
                    if (signalStop)
                        throw new Exception(CANCELED_MSG);
                    
                    try
                    {
                        if (!sdi.Exists)
                            continue;

                        Recurse(sdi, false, blockSize);
                    }
                    catch (Exception exn)
                    {
                        // A cancel is rethrown so it reaches _Execute; other errors only skip this
                        // subdirectory.
                        if (signalStop)
                            throw;
                        Status(Priority.Notice, string.Format("Unable to read properties.  Directory: {0}\\{1}  Error: {2}",
                            di.FullName, sdi.Name, exn.Message));
                    }
                }
            }
            catch (Exception exn)
            {
                if (signalStop)
                    throw;
                Status(Priority.Notice, string.Format("Unable to read properties.  Directory: {0}  Error: {1}",
                    di.FullName, exn.Message));
            }

        }
        #endregion Execute
    }
    #endregion

    #region ReportActionData
    /// <summary>
    /// Carries the sorted rows to completion actions and renders them. Message and the CSV export
    /// expect Items to be set first.
    /// </summary>
    public class RecentlyAccessedFilesReportActionData : BaseDirectoriesReportActionData
    {
        public RecentlyAccessedFilesReportCfg RecentlyAccessedFilesReportCfg;
        public List<RecentlyAccessedFilesReportItem> Items;

        public RecentlyAccessedFilesReportActionData(RecentlyAccessedFilesReportCfg cfg)
            : base(cfg)
        {
            this.RecentlyAccessedFilesReportCfg = cfg;
        }

        /// <summary>
        /// Rebuilt on each read with the current time, the path block and an ASCII table of all
        /// items in list order.
        /// </summary>
        public override string Message
        {
            get
            {
                StringBuilder buf = new StringBuilder();

                buf.AppendLine("EvriVio Server Manager - Recently Accessed Files");
                buf.AppendLine("Time:   " + DateTime.Now.ToString());
                buf.AppendLine("Report: " + RecentlyAccessedFilesReportCfg.ReportCfg.Name);

                AppendPathsTxtHeader(buf);

                buf.AppendLine();

                AsciiTable t = new AsciiTable();
                foreach (string h in RecentlyAccessedFilesReportCfg.ColumnHeaders)
                {
                    t.AddColumn(h);
                }

                foreach (RecentlyAccessedFilesReportItem i in Items)
                {
                    t.AddRow(i.Columns);
                }

                buf.AppendLine(t.Generate());
                return buf.ToString();
            }
        }

        public override void Export(bool unicode, SaveOptions saveOptions, Csv csv)
        {
            DateTime now = DateTime.Now;

            using (StreamWriter sw = csv.GetStreamWriter(unicode, saveOptions))
            {
                // The title block and header row are written only to an empty stream, so exporting
                // to an existing file appends rows only. Header names are not escaped; cell values
                // are.
                if (sw.BaseStream.Length == 0)
                {
                    sw.WriteLine("EvriVio Server Manager - Recently Accessed Files");
                    sw.WriteLine("Time," + DateTime.Now.ToString());
                    sw.WriteLine("Report," + RecentlyAccessedFilesReportCfg.ReportCfg.Name);

                    AppendPathCsvHeader(sw);
                    sw.WriteLine();

                    string buf = null;
                    foreach (string h in RecentlyAccessedFilesReportCfg.ColumnHeaders)
                    {
                        if (buf == null)
                            buf = h;
                        else
                            buf += "," + h;
                    }

                    sw.WriteLine(buf);
                }

                foreach (RecentlyAccessedFilesReportItem i in Items)
                {
                    string buf = null;
                    foreach (string c in i.Columns)
                    {
                        if (buf == null)
                            buf = CsvHelper.Escape(c);
                        else
                            buf += "," + CsvHelper.Escape(c);
                    }
                    sw.WriteLine(buf);
                }
            }
        }

        public override void Export(Html html)
        {
            html.Export(this);
        }

        public override string ReplaceTags(string buf)
        {
            TextMessageParser p = new TextMessageParser(buf);
            return p.ReplaceTags(this);
        }
    }
    #endregion

    #region OptionsForms
    /// <summary>
    /// OK runs ValidateConfiguration and closes only if it succeeds; on error the message is shown
    /// and the dialog stays open. The embedded control is bound to the configuration's ReportCfg
    /// after InitializeComponent creates it.
    /// </summary>
    public class RecentlyAccessedFilesOptionsForm : System.Windows.Forms.Form
    {
        private RecentlyAccessedFilesReportCfg cfg;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private LineControl lineControl1;
        private RecentlyAccessedFilesReportCfgCtrl ctrl;

        public RecentlyAccessedFilesOptionsForm(RecentlyAccessedFilesReportCfg cfg)
        {
            InitializeComponent();
            this.cfg = cfg;
            ctrl.Value = cfg.ReportCfg;
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            try
            {
                cfg.ValidateConfiguration();
                DialogResult = DialogResult.OK;
            }
            catch (Exception exn)
            {
                CBMessageBox.Show(exn);
            }
        }

        private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CBHelpNavigator.Show(HelpTopics.RECENTLY_ACCESSED_FILES_REPORTS);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecentlyAccessedFilesOptionsForm));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lineControl1 = new ServerManager.Lib.Forms.LineControl();
            this.ctrl = new RecentlyAccessedFilesReportCfgCtrl();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(109, 144);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 24);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(197, 144);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lineControl1
            // 
            this.lineControl1.Location = new System.Drawing.Point(8, 136);
            this.lineControl1.Name = "lineControl1";
            this.lineControl1.Size = new System.Drawing.Size(368, 2);
            this.lineControl1.TabIndex = 4;
            // 
            // ctrl
            // 
            this.ctrl.Location = new System.Drawing.Point(16, 16);
            this.ctrl.Name = "ctrl";
            this.ctrl.Size = new System.Drawing.Size(352, 112);
            this.ctrl.TabIndex = 0;
            // 
            // RecentlyAccessedFilesOptionsForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(386, 174);
            this.Controls.Add(this.ctrl);
            this.Controls.Add(this.lineControl1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RecentlyAccessedFilesOptionsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Recently Accessed Files Report Options";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
            this.ResumeLayout(false);
        }
    }
    #endregion

    #region RecentlyAccessFilesDefinition
    /// <summary>
    /// Catalog entry for this report. Description is declared with new, so its text is seen only
    /// through this type, not through the base.
    /// </summary>
    public class RecentlyAccessedFilesDefinition : BaseReportDefinition, IReportDefinition
    {
        public new const string NAME = "Recently Accessed Files";

        public override string Name
        {
            get { return RecentlyAccessedFilesDefinition.NAME; }
        }

        public new string Description
        {
            get {
                return "Scans one or more directories and returns a list of the most active or recently accessed files.\r\n\r\nFor example, scan your documents directory for the top 100 recently accessed files."; }
        }

        public override ReportTypes Type
        {
            get { return ReportTypes.RecentlyAccessedFiles; }
        }
    }
    #endregion

    #region BackgroundWorker
    public class BackgroundWorker : BaseReportBackgroundWorker
    {
        RecentlyAccessedFilesReportCfg typeCfg;

        public List<RecentlyAccessedFilesReportItem> Items;

        public BackgroundWorker(RecentlyAccessedFilesReportCfg typeCfg)
            : base(typeCfg)
        {
            this.typeCfg = typeCfg;
        }

        #region DoWork
        /// <summary>
        /// Initialize comes before ExecuteFromUI. Failures, cancels included, are passed to
        /// ReportProgress with -1 and the exception rather than thrown, and Items keeps its earlier
        /// value.
        /// </summary>
        public override void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                typeCfg.Initialize(this);
                Items = typeCfg.ExecuteFromUI();
            }
            catch (Exception exn)
            {
                t.ReportProgress(-1, exn);
            }
        }
        #endregion
    }
    #endregion
}
