using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Hosts;
using System.ComponentModel;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;
using BinaryComponents.SuperList;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Templates.DiskMonitors
{
	/// <summary>
	/// Holds a list of file paths, a list of exclusions and a flag that drops missing files, and
	/// writes them as a versioned binary record. Paths are stored in a host-independent form and
	/// turned into access paths for a given host only when GetConfiguredFiles is called. Add,
	/// remove and contains checks ignore case and trim the argument, and each change sets isDirty
	/// until SerializeOut clears it. NetNameExclusionsCtrl, in the same file, is a WinForms control
	/// that edits the exclusions of several INetNamesCfg objects at once, showing their union with
	/// a check state per entry.
	/// </summary>
	[Serializable ()]
	public class FilesCfg : BaseCfg
	{
        private List<string> files;
        private List<string> exclusions;
        private bool ignoreFileNotFoundErrors;
		/// <summary>
		/// Kept out of .NET serialization, so every constructor takes it from the caller instead.
		/// </summary>
		[NonSerialized()]
		private Dats dats;

        private const byte VERSION_1 = 1;

        public FilesCfg(ServerManager.Lib.Dat.Dats dats)
        {
            this.dats = dats;
            SetDefaultValues();
            // A freshly built instance counts as both new and unsaved until the first
            // SerializeOut.
            this.isNew = this.isDirty = true;
        }

        public FilesCfg(ServerManager.Lib.Dat.Dats dats, FilesCfg cfg)
            : base(cfg)
        {
            this.dats = dats;
            // ToList gives the copy its own lists, so adding to or removing from the copy leaves
            // the source unchanged.
            this.files = cfg.files.ToList();
            this.exclusions = cfg.Exclusions.ToList();
            this.ignoreFileNotFoundErrors = cfg.IgnoreFileNotFoundErrors;
        }

        public FilesCfg(ServerManager.Lib.Dat.Dats dats, BinaryReader br)
        {
            this.dats = dats;
            // Record layout, mirrored by SerializeOut: version byte, ushort file count and that
            // many strings, ushort exclusion count and that many strings, then the flag.
            byte version = br.ReadByte();
            if ((version > VERSION_1) || (version == 0)) { throw new Exception("FilesCfg: Invalid version"); }
            files = new List<string>();
            ushort cnt = br.ReadUInt16();
            for (ushort i = 0; i < cnt; i++)
            {
                files.Add(br.ReadString());
            }
            exclusions = new List<string>();
            cnt = br.ReadUInt16();
            for (ushort i = 0; i < cnt; i++)
            {
                exclusions.Add(br.ReadString());
            }
            ignoreFileNotFoundErrors = br.ReadBoolean();
        }

        private void SetDefaultValues()
        {
            // files is set on the field but exclusions through the property, which also marks the
            // object dirty.
            files = new List<string>();
            this.Exclusions = new List<string>();
            this.IgnoreFileNotFoundErrors = false;
        }

        #region Paths

        public List<string> Files
        {
            get { return files; }
            set { files = value; this.isDirty = true; }
        }

        /// <summary>
        /// Each stored path is escaped, mapped to a UNC path for the given host, then replaced by
        /// the Share's access path. With IgnoreFileNotFoundErrors set, paths that File.Exists
        /// rejects are dropped; otherwise all are kept. The result is sorted with the default
        /// string ordering and may hold duplicates if two entries map to the same path.
        /// </summary>
        public List<string> GetConfiguredFiles(HostCfg hostCfg)
        {
            List<string> configFilePaths = new List<string>();
            foreach (var filePath in files)
            {
                string path = FileSystemHelper.EscapePath(filePath);
                path = FileSystemHelper.GetUncPathFromGenericPath(hostCfg, path);
                Share share = new Share(path);
                path = share.AccessPath;
                if (ignoreFileNotFoundErrors)
                {
                    if (File.Exists(path))
                    {
                        configFilePaths.Add(path);
                    }
                }
                else
                {
                    configFilePaths.Add(path);
                }
            }
            return configFilePaths.OrderBy(i => i).ToList();
        }

        /// <summary>
        /// Only the argument is trimmed; stored entries are compared as held, ignoring case, so "
        /// C:\a.log " matches a stored "c:\A.LOG".
        /// </summary>
        public bool ContainsFile(string file)
        {
            file = file.Trim();
            foreach (string tmpFile in this.files)
            {
                if (String.Compare(tmpFile, file, true) == 0) { return true; }
            }
            return false;
        }

        public bool AddFile(string file)
        {
            file = file.Trim();
            if (!ContainsFile(file))
            {
                // The count is written as a ushort, so 65535 entries is the ceiling; adding one
                // more throws instead of wrapping the count.
                if (files.Count == ushort.MaxValue) { throw new Exception("Maximum number of files already in use."); }
                files.Add(file);
                this.isDirty = true;
                return true;
            }
            // A duplicate, by the case-insensitive check above, is not added and leaves the dirty
            // flag untouched.
            return false;
        }

        public void RemoveFile(string file)
        {
            file = file.Trim();
            foreach (string tmpFile in this.files)
            {
                if (String.Compare(tmpFile, file, true) == 0)
                {
                    // Returning right after Remove keeps the foreach from moving on over a list it
                    // has just changed, which would throw.
                    files.Remove(tmpFile);
                    this.isDirty = true;
                    return;
                }
            }
        }

        public void ClearFiles()
        {
            // Only an actual change marks the object dirty; clearing an empty list does not.
            if (files.Count > 0)
            {
                files.Clear();
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Compares stored paths, mapped for the host but not escaped or trimmed, against a UNC
        /// path given by the caller, ignoring case.
        /// </summary>
        public bool ContainsFile(HostCfg hostCfg, string uncPath)
        {
            foreach (string tmpFile in this.files)
            {
                string generatedPath = FileSystemHelper.GetUncPathFromGenericPath(hostCfg, tmpFile);
                if (String.Compare(generatedPath, uncPath, true) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Lists each server named by the stored paths once, matched ignoring case and keeping the
        /// first spelling seen: servers "SRV1" and "srv1" give the single entry "SRV1".
        /// </summary>
        public List<string> HostList
        {
            get
            {
                Dictionary<string, string> shareList = new Dictionary<string, string>();
                foreach (var file in files)
                {
                    Share share = new Share(file);
                    string lowerCfgServer = share.Server.ToLower();
                    if (!shareList.ContainsKey(lowerCfgServer))
                    {
                        shareList.Add(lowerCfgServer, share.Server);
                    }
                }
                return shareList.Values.ToList();
            }
        }

        #endregion

        #region Exclusions

        public List<string> Exclusions
        {
            get { return exclusions; }
            set { exclusions = value; this.isDirty = true; }
        }

        public bool ContainsExclusion(string exclusion)
        {
            exclusion = exclusion.Trim();
            foreach (string tmpExclusion in this.exclusions)
            {
                if (String.Compare(tmpExclusion, exclusion, true) == 0) { return true; }
            }
            return false;
        }

        public bool AddExclusion(string exclusion)
        {
            exclusion = exclusion.Trim();
            if (!ContainsExclusion(exclusion))
            {
                // Same ushort ceiling as files, since SerializeOut writes the exclusion count as a
                // ushort.
                if (exclusions.Count == ushort.MaxValue) { throw new Exception("Maximum number of exclusions already in use."); }
                exclusions.Add(exclusion);
                this.isDirty = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike the other exclusion methods this matches exactly and case-sensitively, with no
        /// trimming; the new value is appended as given, so the replaced entry moves to the end of
        /// the list.
        /// </summary>
        public void SetExclusion(string oldValue, string newValue)
        {
            foreach (string tmpExclusion in this.exclusions)
            {
                if (oldValue == tmpExclusion)
                {
                    exclusions.Remove(tmpExclusion);
                    exclusions.Add(newValue);
                    this.isDirty = true;
                    return;
                }
            }
        }

        public void RemoveExclusion(string exclusion)
        {
            exclusion = exclusion.Trim();
            foreach (string tmpExclusion in this.exclusions)
            {
                if (String.Compare(tmpExclusion, exclusion, true) == 0)
                {
                    exclusions.Remove(tmpExclusion);
                    this.isDirty = true;
                    return;
                }
            }
        }

        public void ClearExclusions()
        {
            if (exclusions.Count > 0)
            {
                exclusions.Clear();
                this.isDirty = true;
            }
        }

        public bool Exclude(string directoryToCheck)
        {
            return false;
        }

        public bool IgnoreFileNotFoundErrors
        {
            get { return ignoreFileNotFoundErrors; }
            set
            {
                // Marks dirty only when the value really changes; the flag decides whether
                // GetConfiguredFiles filters out missing files.
                if (ignoreFileNotFoundErrors != value)
                {
                    ignoreFileNotFoundErrors = value;
                    this.isDirty = true;
                }
            }
        }

        #endregion

        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_1);
            // The ushort casts rely on the 65535-entry limits that AddFile and AddExclusion keep.
            bw.Write((ushort)files.Count);
            foreach (string val in files)
            {
                bw.Write(val);
            }
            bw.Write((ushort)exclusions.Count);
            foreach (string val in exclusions)
            {
                bw.Write(val);
            }
            bw.Write(ignoreFileNotFoundErrors);
            // After a write the in-memory state counts as saved and no longer new.
            this.isDirty = false;
            this.isNew = false;
        }

        public override void ValidateConfiguration()
        {
            // Exclusions may be empty; only an empty file list fails validation.
            if (files.Count == 0) { throw new Exception("Please select at least one file."); }
        }

        public override bool Equals(Object obj)
        {
            FilesCfg cfg = obj as FilesCfg;
            if (cfg == null) { return false; }
            // The check ignores order and case. Counts must match and each side's items must be
            // found in the other: ["A","a"] against ["a","b"] passes the count and the first pass,
            // but fails when "b" is looked up, which is why both directions are checked.
            if (files.Count != cfg.files.Count) { return false; }
            foreach (var item in files)
            {
                if (!cfg.ContainsFile(item)) { return false; }
            }
            foreach (var item in cfg.files)
            {
                if (!ContainsFile(item)) { return false; }
            }
            if (exclusions.Count != cfg.exclusions.Count) { return false; }
            foreach (var item in exclusions)
            {
                if (!cfg.ContainsExclusion(item)) { return false; }
            }
            foreach (var item in cfg.exclusions)
            {
                if (!ContainsExclusion(item)) { return false; }
            }
            if (this.ignoreFileNotFoundErrors != cfg.ignoreFileNotFoundErrors) { return false; }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Edits the exclusions of every configuration in Values together. The list shows the union of
    /// their exclusions, and each row's check state tells whether all, none or only some of them
    /// hold that entry.
    /// </summary>
    public class NetNameExclusionsCtrl : CBCtrl
    {
        public event EventHandler ValueChanged;

        /// <summary>
        /// Never null: the Values setter swaps a null for an empty list.
        /// </summary>
        private List<INetNamesCfg> cfgs = new List<INetNamesCfg>();

        public NetNameExclusionsCtrl()
        {
            InitializeComponent();
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<INetNamesCfg> Values
        {
            // Write-only and hidden from the designer so it is set only at run time. Checkboxes
            // are shown only with more than one configuration, since with one every row would
            // simply be checked.
            set
            {
                if (value == null)
                {
                    cfgs = new List<INetNamesCfg>();
                }
                else
                {
                    cfgs = value;
                }
                lst.ShowCheckBoxes = cfgs.Count > 1;
                PopulateControls();
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (var cfg in cfgs)
                {
                    // Each configuration gets the trimmed text; if one throws, for example at its
                    // limit, those already handled keep the exclusion and the message is shown by
                    // the catch below.
                    cfg.AddExclusion(txt.Text.Trim());
                }
                PopulateControls();
                txt.Text = String.Empty;
                txt.Focus();
                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            try
            {
                // Thrown inside the try so the empty-selection case is reported through the same
                // message box as other failures.
                if (lst.SelectedItems.Count == 0) { throw new Exception("Please select the exclusions to remove."); }
                List<MyListItem> removeItems = new List<MyListItem>();
                foreach (RowIdentifier id in lst.SelectedItems)
                {
                    // The row's first item is the MyListItem built by GetExclusionCfgItems, so its
                    // Exclusion is the text to remove from every configuration.
                    MyListItem item = (MyListItem)(id.Items)[0];
                    foreach (var cfg in cfgs)
                    {
                        cfg.RemoveExclusion(item.Exclusion);
                    }
                    removeItems.Add(item);
                }
                // Selected rows are dropped from the list directly rather than rebuilding it from
                // the configurations.
                lst.Items.RemoveRange(removeItems);
                lst.Items.SynchroniseWithUINow();
                lst.Focus();
                this.btnClear.Enabled = (lst.Items.Count > 0);
                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (var cfg in cfgs)
                {
                    cfg.ClearExclusions();
                }
                lst.Items.Clear();
                this.btnClear.Enabled = false;
                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void lst_RowFocusChanged(object sender, ListControl.RowFocusChangedEventArgs eventArgs)
        {
            // Remove and Clear are both enabled only while a row has focus; PopulateControls and
            // the button handlers also update Clear by item count.
            this.btnRemove.Enabled = this.btnClear.Enabled = (eventArgs.NewFocus != null);
        }

        private void txt_TextChanged(object sender, EventArgs e)
        {
            // Add stays disabled while the box holds only whitespace.
            this.btnAdd.Enabled = (txt.Text.Trim().Length > 0);
        }

        private void txt_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                // Enter in the text box runs the same path as pressing Add.
                this.btnAdd_Click(null, null);
            }
        }

        #region helper functions

        /// <summary>
        /// One list row: the exclusion text shown in the text column and its check state in the
        /// checkbox column.
        /// </summary>
        private class MyListItem : ICheckBoxItem, ITextBoxItem
        {
            public string Exclusion;
            private CheckState checkState;

            public MyListItem(string exclusion, CheckState checkState)
            {
                this.Exclusion = exclusion;
                this.checkState = checkState;
            }
            public string Text { get { return Exclusion; } }
            public CheckState CheckState { get { return checkState; } set { checkState = value; } }
        }

        private List<MyListItem> GetExclusionCfgItems()
        {
            List<MyListItem> items = new List<MyListItem>();
            List<string> tmpNames = new List<string>();
            // Flattens the exclusions of all configurations into one sorted sequence, dropping the
            // configuration each came from.
            var items1 = from i in cfgs from n in i.Exclusions orderby n select new { i, n };
            var items2 = from i in items1 select i.n;
            // Distinct uses default string equality, so entries that differ only in case become
            // separate rows.
            foreach (var item in items2.Distinct())
            {
                if (!tmpNames.Contains(item))
                {
                    tmpNames.Add(item);
                    items.Add(new MyListItem(item, GetExclusionCheckState(item)));
                }
            }
            return items;
        }

        /// <summary>
        /// Checked when every configuration reports the exclusion, Unchecked when none do or there
        /// are no configurations, Indeterminate as soon as both answers have been seen. With three
        /// configurations where the first has it and the second does not, the loop stops at the
        /// second with Indeterminate.
        /// </summary>
        private CheckState GetExclusionCheckState(string exclusion)
        {
            bool containsFalse = false;
            bool containsTrue = false;
            CheckState checkState = CheckState.Unchecked;
            foreach (var cfg in cfgs)
            {
                if (cfg.ContainsExclusion(exclusion))
                {
                    containsTrue = true;
                    checkState = CheckState.Checked;
                }
                else
                {
                    containsFalse = true;
                    checkState = CheckState.Unchecked;
                }
                if (containsTrue && containsFalse)
                {
                    checkState = CheckState.Indeterminate;
                    break;
                }
            }
            return checkState;
        }

        private void PopulateControls()
        {
            // Rebuilds the rows from the current configurations, then enables Clear only if there
            // is at least one row.
            lst.AddItems(GetExclusionCfgItems(), true);
            this.btnClear.Enabled = (lst.Items.Count > 0);
        }

        private void OnValueChanged()
        {
            // Raised after each successful add, remove or clear, never after a failed one.
            if (ValueChanged != null) { ValueChanged(this, new EventArgs()); }
        }
        #endregion

        #region InitializeComponent

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer component container when present, then lets the base class
            // dispose the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnClear = new System.Windows.Forms.Button();
            this.lst = new CBListBoxCtrl();
            this.txt = new CBTextBox();
            this.SuspendLayout();
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemove.Enabled = false;
            this.btnRemove.Image = global::ServerManager.Lib.Properties.Resources.delete;
            this.btnRemove.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnRemove.Location = new System.Drawing.Point(440, 48);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(80, 24);
            this.btnRemove.TabIndex = 5;
            this.btnRemove.Text = "&Delete";
            this.btnRemove.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.Enabled = false;
            this.btnAdd.Image = global::ServerManager.Lib.Properties.Resources.add;
            this.btnAdd.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnAdd.Location = new System.Drawing.Point(440, 20);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(80, 24);
            this.btnAdd.TabIndex = 3;
            this.btnAdd.Text = "&Add";
            this.btnAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(409, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Use the controls below to add disk and share exclusions (e.g z$ or \\\\servername\\z" +
                "$):";
            // 
            // btnClear
            // 
            this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClear.Enabled = false;
            this.btnClear.Image = global::ServerManager.Lib.Properties.Resources.clear;
            this.btnClear.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnClear.Location = new System.Drawing.Point(440, 72);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(80, 24);
            this.btnClear.TabIndex = 6;
            this.btnClear.Text = "&Clear";
            this.btnClear.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // lst
            // 
            this.lst.AllowSorting = false;
            this.lst.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.lst.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lst.Location = new System.Drawing.Point(0, 46);
            this.lst.Name = "lst";
            this.lst.ShowCustomizeSection = false;
            this.lst.ShowHeaderSection = false;
            this.lst.Size = new System.Drawing.Size(432, 194);
            this.lst.TabIndex = 4;
            this.lst.RowFocusChanged += new ListControl.RowFocusChangedEventArgsHandler(this.lst_RowFocusChanged);
            // 
            // txt
            // 
            this.txt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txt.Location = new System.Drawing.Point(0, 22);
            this.txt.Name = "txt";
            this.txt.Size = new System.Drawing.Size(432, 20);
            this.txt.TabIndex = 2;
            this.txt.TextChanged += new System.EventHandler(this.txt_TextChanged);
            this.txt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_KeyPress);
            // 
            // NetNameExclusionsCtrl
            // 
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lst);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txt);
            this.Name = "NetNameExclusionsCtrl";
            this.Size = new System.Drawing.Size(520, 240);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Child controls created and wired to the handlers above by InitializeComponent, which the
        /// constructor calls before any handler can run.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnAdd;
        private CBTextBox txt;
        private System.Windows.Forms.Label label1;
        private CBListBoxCtrl lst;
        private System.Windows.Forms.Button btnClear;
        #endregion

    }
}
