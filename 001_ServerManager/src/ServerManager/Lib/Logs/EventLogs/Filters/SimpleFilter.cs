/*
 * Defines the simple event-log filter: a flat list of include and exclude criteria that decides
 * whether an event log entry passes, plus a WinForms editor for that list. SimpleFilterCfg holds
 * the criteria, caps them at 255, writes and reads them as a versioned binary record, and tracks
 * isNew and isDirty so callers know when it needs saving. SimpleFilterCfgCtrl receives a config
 * through Value and shows one row per criterion. Its Add, Modify and Delete buttons change the
 * config first, then update the list and call FilterValueChanged. Copy To appends the criteria to
 * another filter of the same type, and Convert replaces the hosting view's value with a complex
 * filter built from this one.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using BinaryComponents.SuperList;

using EvriVio.Forms;

using ServerManager.Lib;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.Filters;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Logs.EventLogs.Filters
{
    /// <summary>
    /// Configuration of the simple filter; the criteria list is its only state beyond what
    /// BaseFilterCfg keeps.
    /// </summary>
    [Serializable]
    public class SimpleFilterCfg : BaseFilterCfg
    {
        /// <summary>
        /// Only format version written by SerializeOut and the only one the reading constructor
        /// accepts.
        /// </summary>
        private const byte VERSION_1 = 1;
        
        /// <summary>
        /// Order is kept as added and matters: Equals compares position by position and
        /// SerializeOut writes in this order.
        /// </summary>
        private List<SimpleFilterCriteriaCfg> criteria = new List<SimpleFilterCriteriaCfg>();

        public SimpleFilterCfg(FilterCfg filterCfg) : base(filterCfg)
        {
            // A brand-new config starts with no criteria and is flagged new and dirty, so it
            // counts as unsaved until SerializeOut clears both flags.
            SetDefaultValues();
            this.isNew = true;
            this.isDirty = true;
        }

        /// <summary>
        /// Each criterion is cloned through its copy constructor, so editing the copy leaves the
        /// source filter's criteria untouched.
        /// </summary>
        public SimpleFilterCfg(FilterCfg filterCfg, SimpleFilterCfg cfg, bool copy) : base(filterCfg, cfg)
        {
            foreach (SimpleFilterCriteriaCfg itm in cfg.Criteria)
            {
                this.criteria.Add(new SimpleFilterCriteriaCfg(itm));
            }
        }

        /// <summary>
        /// Reads the layout written by SerializeOut: a version byte, a count byte, then that many
        /// criteria, each parsed with the version passed on.
        /// </summary>
        public SimpleFilterCfg(FilterCfg filterCfg, BinaryReader br) : base(filterCfg)
        {
            byte version = br.ReadByte();
            // Rejects both 0 and anything newer than version 1, so a corrupt or future stream
            // fails here rather than being read as criteria.
            if (version > VERSION_1 || version == 0) { throw new Exception("SimpleFilterCfg: Invalid version"); }

            // The count is a single byte, so at most 255 criteria can be read back, which matches
            // the limit in AddItem.
            byte criteriaCount = br.ReadByte();
            for (int i = 0; i < criteriaCount; i++)
            {
                this.criteria.Add(new SimpleFilterCriteriaCfg(version, br));
            }
        }

        /// <summary>
        /// Chains to the new-config constructor, so a converted legacy filter is marked new and
        /// dirty, then takes the legacy criteria list in place of the empty one.
        /// </summary>
        public SimpleFilterCfg(FilterCfg filterCfg, SM.LogManager.Lib.Filters.EventLog.SimpleFilterCfg legacyCfg) : this(filterCfg)
        {
            this.criteria = legacyCfg.Criteria;
        }
        
        public override FilterTypes Type
        {
            get { return FilterTypes.EventLogSimple; }
        }

        public List<SimpleFilterCriteriaCfg> Criteria 
        { 
            get { return this.criteria; }
        }

        /// <summary>
        /// Builds a new filtered list on each call, so callers that need it more than once should
        /// keep the result, as IsMatch does.
        /// </summary>
        public List<SimpleFilterCriteriaCfg> IncludeCriteria
        {
            get { return this.criteria.Where(c => c.Visibility == CriteriaVisibility.Include).ToList(); }
        }

        public List<SimpleFilterCriteriaCfg> ExcludeCriteria
        {
            get { return this.criteria.Where(c => c.Visibility == CriteriaVisibility.Exclude).ToList(); }
        }

        public Boolean IsEmpty
        {
            get
            {
                if (this.criteria.Count == 0) return true;
                return false;
            }
        }

        /// <summary>
        /// Items are added one by one through AddItem, so the 255 limit can throw partway through,
        /// leaving the earlier items already added. Each criterion is copied, so the two filters
        /// do not share criterion objects.
        /// </summary>
        public override void AppendCriteria(BaseFilterCfg baseFilterCfg)
        {
            SimpleFilterCfg cfg = (SimpleFilterCfg) baseFilterCfg;
            foreach (SimpleFilterCriteriaCfg itm in cfg.Criteria)
            {
                this.AddItem(new SimpleFilterCriteriaCfg(itm));
            }
        }
        
        public void AddItem(SimpleFilterCriteriaCfg itm)
        {
            // Capped at 255 because SerializeOut stores the count in one byte; a 256th item would
            // wrap the stored count.
            if (criteria.Count == 255)
            {
                throw new Exception("The maximum number of criteria has already been reached.");
            }
            criteria.Add(itm);
            isDirty = true;
        }
        
        public void RemoveItem(SimpleFilterCriteriaCfg itm)
        {
            // Marks the config dirty even when the item was not in the list and nothing was
            // removed.
            criteria.Remove(itm);
            isDirty = true;
        }

        public void Clear()
        {
            // Only marks dirty when something was removed, unlike SetDefaultValues, which always
            // marks dirty.
            if (this.criteria.Count > 0)
            {
                this.criteria.Clear();
                this.isDirty = true;
            }
        }

        /// <summary>
        /// With any include criteria, an entry must match at least one include and no exclude; with
        /// no includes, every entry passes unless an exclude matches. An empty filter therefore
        /// matches everything. Example: includes [A], excludes [B]; an entry matching A and B
        /// returns false, one matching only B returns false, one matching neither returns false.
        /// </summary>
        public override Boolean IsMatch(CBEventLogEntry e)
        {
            List<SimpleFilterCriteriaCfg> includeCriteria = this.IncludeCriteria;
            List<SimpleFilterCriteriaCfg> excludeCriteria = this.ExcludeCriteria;

            foreach (SimpleFilterCriteriaCfg i in includeCriteria)
            {
                if (i.IsMatch(e))
                {
                    // Excludes are checked once, at the first include that matches, and the method
                    // returns at that point; later includes are never tested.
                    foreach (SimpleFilterCriteriaCfg ex in excludeCriteria)
                    {
                        // Excludes override includes
                        if (ex.IsMatch(e))
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
            // If there any criteria, but not matches, then we don't have a match.
            if (includeCriteria.Count > 0)
            {
                return false;
            }

            // Reached only when there are no include criteria, so here the filter acts as a pure
            // blacklist.
            foreach (SimpleFilterCriteriaCfg ex in excludeCriteria)
            {
                if (ex.IsMatch(e))
                {
                    return false;
                }
            }
            return true;
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_1);
            // Safe as a byte only because AddItem keeps the count at or below 255.
            bw.Write((byte) this.criteria.Count);
            foreach (SimpleFilterCriteriaCfg itm in this.criteria)
            {
                itm.Serialize(bw);
            }
            // Writing counts as saving, so both flags are cleared after the criteria are out.
            this.isNew   = false;
            this.isDirty = false;
        }

        public override void SetDefaultValues()
        {
            this.criteria.Clear();
            this.isDirty = true;
        }
        
        /// <summary>
        /// Two configs are equal when they hold equal criteria in the same order; the same criteria
        /// in a different order compare unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (Object.ReferenceEquals(this, obj))
            {
                return true;
            }
            SimpleFilterCfg cfg = obj as SimpleFilterCfg;
            if (cfg == null)
            {
                return false;
            }
            List<SimpleFilterCriteriaCfg> other = cfg.Criteria;
            if (this.criteria.Count != other.Count)
            {
                return false;
            }
            for (int i = 0; i < this.criteria.Count; i++)
            {
                if (!this.criteria[i].Equals(other[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode() { return base.GetHashCode(); }
    }
    
    /// <summary>
    /// Editor control for a SimpleFilterCfg. The config must be set through Value before any button
    /// handler runs, since they all use the cfg field.
    /// </summary>
    public class SimpleFilterCfgCtrl : BaseFilterCfgCtrl
    {
        private SimpleFilterCfg cfg;
        
        /// <summary>
        /// Row wrapper giving the list its column text. Each property reads the criterion live, so
        /// edits to the criterion show after a repaint.
        /// </summary>
        private class SimpleFilterListItem : IComparable
        {
            public SimpleFilterCriteriaCfg Criteria;

            public SimpleFilterListItem(SimpleFilterCriteriaCfg criteria)
            {
                this.Criteria = criteria;
            }

            public String Visibility { get { return this.Criteria.Visibility.ToString(); } }
            /// <summary>
            /// The "f" format lists flag names joined by commas, e.g. a value of 3 (Error 1 plus
            /// Warning 2) shows as "Error, Warning".
            /// </summary>
            public String Level { get { return Enum.Format(typeof(EventLogEntryType),  this.Criteria.EventLogEntryTypes, "f");  } }
            public String Host { get { return this.Criteria.Host; } }
            public String Log { get { return this.Criteria.Log; } }
            public String Message { get { return this.Criteria.Message; } }
            public String Source { get { return this.Criteria.Source; } }
            public String Category { get { return this.Criteria.Category; } }
            public String Event { get { return this.Criteria.Event; } }
            public String User { get { return this.Criteria.User; } }
            public String Flag { get { return this.Criteria.Flag.ToString(); } }

            #region IComparable Members

            /// <summary>
            /// Compares column by column in column order, but with the other item first, so a plain
            /// sort runs in descending order. String.Compare puts null before any string.
            /// </summary>
            public Int32 CompareTo(Object obj)
            {
                SimpleFilterListItem ci;
                Int32 result;

                ci = (SimpleFilterListItem) obj;
                result = String.Compare(ci.Visibility, this.Visibility);
                if (result != 0) { return result; }
                result = String.Compare(ci.Level, this.Level);
                if (result != 0) { return result; }
                result = String.Compare(ci.Host, this.Host);
                if (result != 0) { return result; }
                result = String.Compare(ci.Log, this.Log);
                if (result != 0) { return result; }
                result = String.Compare(ci.Message, this.Message);
                if (result != 0) { return result; }
                result = String.Compare(ci.Source, this.Source);
                if (result != 0) { return result; }
                result = String.Compare(ci.Category, this.Category);
                if (result != 0) { return result; }
                result = String.Compare(ci.Event, this.Event);
                if (result != 0) { return result; }
                result = String.Compare(ci.User, this.User);
                if (result != 0) { return result; }
                result = String.Compare(ci.Flag, this.Flag);
                if (result != 0) { return result; }
                return 0;
            }

            #endregion
        }

        public SimpleFilterCfgCtrl()
        {
            this.InitializeComponent();
            // Each column reads its cell text through a delegate that casts the row object, so
            // only SimpleFilterListItem objects may be added to lst.
            this.lst.Columns.Add(new Column("visibility", "Visibility",  50, delegate(Object item) { return ((SimpleFilterListItem) item).Visibility; }));
            this.lst.Columns.Add(new Column("level",      "Level"     ,  75, delegate(Object item) { return ((SimpleFilterListItem) item).Level     ; }));
            this.lst.Columns.Add(new Column("host",       "Host"      ,  75, delegate(Object item) { return ((SimpleFilterListItem) item).Host      ; }));
            this.lst.Columns.Add(new Column("log",        "Log"       ,  75, delegate(Object item) { return ((SimpleFilterListItem) item).Log       ; }));
            this.lst.Columns.Add(new Column("message",    "Message"   , 100, delegate(Object item) { return ((SimpleFilterListItem) item).Message   ; }));
            this.lst.Columns.Add(new Column("source",     "Source"    ,  75, delegate(Object item) { return ((SimpleFilterListItem) item).Source    ; }));
            this.lst.Columns.Add(new Column("category",   "Category"  ,  75, delegate(Object item) { return ((SimpleFilterListItem) item).Category  ; }));
            this.lst.Columns.Add(new Column("event",      "Event"     ,  75, delegate(Object item) { return ((SimpleFilterListItem) item).Event     ; }));
            this.lst.Columns.Add(new Column("user",       "User"      ,  75, delegate(Object item) { return ((SimpleFilterListItem) item).User      ; }));
            this.lst.Columns.Add(new Column("flag",       "Flag"      ,  75, delegate(Object item) { return ((SimpleFilterListItem) item).Flag      ; }));

            // Columns 1, 4 and 7 are Level, Message and Event, the ones likely to hold long text,
            // so they wrap and align to the top.
            this.lst.Columns[1].WrapText = true;
            this.lst.Columns[1].VerticalAlignment = VerticalAlignment.Top;
            this.lst.Columns[4].WrapText = true;
            this.lst.Columns[4].VerticalAlignment = VerticalAlignment.Top;
            this.lst.Columns[7].WrapText = true;
            this.lst.Columns[7].VerticalAlignment = VerticalAlignment.Top;
        }

        /// <summary>
        /// Any failure, including a missing settings file on first use, is ignored, and the list
        /// keeps its default layout.
        /// </summary>
        public override void LoadSettings()
        {
            try
            {
                using (TextReader reader = File.OpenText(SettingsFileName))
                {
                    this.lst.DeSerializeState(reader);
                }
            }
            catch (Exception)
            {
            }
        }
        
        private String SettingsFileName
        {
            // The file name comes from the control's Name, so two instances with the same Name
            // share one layout file.
            get { return String.Format(@"{0}\{1}.xml", FileSystemHelper.UserApplicationDataPath, this.Name); }
        }

        /// <summary>
        /// Write errors are swallowed like read errors, so a failed save loses only the column
        /// layout.
        /// </summary>
        public override void SaveSettings()
        {
            try
            {
                using (TextWriter reader = File.CreateText(SettingsFileName))
                {
                    this.lst.SerializeState(reader);
                }
            }
            catch (Exception)
            {
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseFilterCfg Value
        {
            get
            {
                return this.cfg;
            }
            set
            {
                // The base setter runs first, then the list is rebuilt with all include rows ahead
                // of all exclude rows.
                base.Value = value;
                this.cfg = (SimpleFilterCfg)value;
                this.lst.ClearItems();
                foreach (SimpleFilterCriteriaCfg itm in this.cfg.IncludeCriteria)
                {
                    this.lst.Items.Add(new SimpleFilterListItem(itm));
                }
                foreach (SimpleFilterCriteriaCfg itm in this.cfg.ExcludeCriteria)
                {
                    this.lst.Items.Add(new SimpleFilterListItem(itm));
                }
                // Convert stays hidden for a config that has never been written out; SerializeOut
                // clears IsNew.
                if (this.cfg.IsNew)
                {
                    this.btnConvert.Visible = false;
                }
            }
        }
        
        /// <summary>
        /// The view or dialog that shows this editor.
        /// </summary>
        private IFilterCtrl FilterCtrl
        {
            get
            {
                // Walks up the parent chain to the nearest IFilterCtrl; the result is null when no
                // ancestor implements it.
                Control host = this.Parent;
                while (host != null && !(host is IFilterCtrl))
                {
                    host = host.Parent;
                }
                return (IFilterCtrl)host;
            }
        }

        private void lst_RowFocusChanged(object sender, BinaryComponents.SuperList.ListControl.RowFocusChangedEventArgs eventArgs)
        {
            try
            {
                // Modify and Delete are enabled only while the focused row carries a criterion.
                if (eventArgs.NewFocus != null && eventArgs.NewFocus.Items.Length > 0 && eventArgs.NewFocus.Items[0] is SimpleFilterListItem)
                {
                    this.btnModify.Enabled = true;
                    this.btnDelete.Enabled = true;
                }
                else
                {
                    this.btnModify.Enabled = false;
                    this.btnDelete.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            try
            {
                SimpleFilterCriteriaForm form = new SimpleFilterCriteriaForm();
                if (DialogResult.OK == form.ShowDialog(this))
                {
                    this.Cursor = Cursors.WaitCursor;
                    this.Refresh();
                    
                    // The config is changed first; if the 255 limit throws, the row is never added
                    // and the error is shown.
                    this.cfg.AddItem(form.SimpleFilterCriteria);
                    this.lst.AddItem(new SimpleFilterListItem(form.SimpleFilterCriteria), true);
                    
                    this.FilterValueChanged();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            // Sits outside the try, so the cursor is reset whether the add succeeded, failed or
            // was cancelled.
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Bound to both the Modify button and a row double-click, and acts only on the first
        /// selected row.
        /// </summary>
        private void ModifySelectedItem(object sender, System.EventArgs e)
        {
            try
            {
                if (this.lst.SelectedItems.Count > 0)
                {
                    RowIdentifier rowIdentifier = this.lst.SelectedItems[0];
                    if (rowIdentifier.Items.Length > 0)
                    {
                        SimpleFilterListItem item = rowIdentifier.Items[0] as SimpleFilterListItem;
                        if (item != null)
                        {
                            // The form gets the row's own criterion object; on OK nothing is
                            // re-added, only the dirty flag is set and the list repainted so the
                            // rows read the current values.
                            SimpleFilterCriteriaForm form = new SimpleFilterCriteriaForm(item.Criteria);
                            if (DialogResult.OK == form.ShowDialog(this))
                            {
                                this.Cursor = Cursors.WaitCursor;
                                this.Refresh();
                                
                                this.cfg.IsDirty = true;
                                this.lst.Invalidate();
                                
                                this.FilterValueChanged();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            this.Cursor = Cursors.Default;
        }

        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Anything other than Yes cancels and leaves the config and list unchanged.
                if (DialogResult.Yes != CBMessageBox.AskQuestion("Are you sure you want to delete the selected criteria?")) return;

                List<SimpleFilterListItem> itms = new List<SimpleFilterListItem>();
                foreach (RowIdentifier rowIdentifier in this.lst.SelectedItems)
                {
                    if (rowIdentifier.Items.Length > 0)
                    {
                        SimpleFilterListItem item = rowIdentifier.Items[0] as SimpleFilterListItem;
                        // Each criterion leaves the config before its row leaves the list, and the
                        // rows are removed together after the loop.
                        this.cfg.RemoveItem(item.Criteria);
                        itms.Add(item);
                    }
                }
                this.lst.RemoveItems(itms);
                this.FilterValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnConvert_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (this.cfg != null)
                {
                    DialogResult result = CBMessageBox.AskYesQuestion(String.Format("Once you convert the '{0}' filter to a complex type, you can not convert the filter back to a simple type.\r\nAre you sure you want to convert the '{0}' filter to a complex type?", this.cfg.FilterCfg.Name));
                    if (result == DialogResult.Yes)
                    {
                        // Hands the complex filter to the hosting view, which replaces this
                        // editor's value; the prompt warns the change is one-way.
                        this.FilterCtrl.Value = FilterConverter.ConvertSimpleFilterToComplexFilter(this.cfg);
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnCopyTo_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Lists the other simple event-log filters, leaving this one out by Id, so
                // criteria are never appended to their own filter.
                IEnumerable<FilterCfg> filters = this.cfg.FilterCfg.Dats.FiltersDat.GetItems(FilterTypes.EventLogSimple).Where(i => i.Id != this.cfg.FilterCfg.Id);
                if (filters.Count() <= 0)
                {
                    throw new Exception("There are no other filters of this type which to append this filter's criteria too.");
                }
                CopyCriteriaForm form = new CopyCriteriaForm(filters.ToList());
                if (System.Windows.Forms.DialogResult.OK == form.ShowDialog(this))
                {
                    // Appends cloned criteria to the chosen filter's config; no save of that
                    // filter happens here.
                    form.FilterCfg.BaseCfg.AppendCriteria(this.cfg);
                    CBMessageBox.ShowInformation(String.Format("Successfully appended this criteria to the '{0}' filter.", form.FilterCfg.Name));
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        #region Designable components

        private System.ComponentModel.IContainer components = null;
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) { components.Dispose(); }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Layout: buttons sit in panel1 docked at the top and the list fills the rest. Modify and
        /// Delete start disabled until a row with a criterion gets focus.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleFilterCfgCtrl));
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnModify = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.hlpCopyTo = new EvriVio.Forms.CBPopupHelpCtrl();
            this.btnCopyTo = new System.Windows.Forms.Button();
            this.btnConvert = new System.Windows.Forms.Button();
            this.lst = new BinaryComponents.SuperList.ListControl();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(8, 9);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(80, 24);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Text = "&Add Criteria...";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnModify
            // 
            this.btnModify.Enabled = false;
            this.btnModify.Location = new System.Drawing.Point(96, 8);
            this.btnModify.Name = "btnModify";
            this.btnModify.Size = new System.Drawing.Size(96, 24);
            this.btnModify.TabIndex = 2;
            this.btnModify.Text = "&Modify Criteria...";
            this.btnModify.Click += new System.EventHandler(this.ModifySelectedItem);
            // 
            // btnDelete
            // 
            this.btnDelete.Enabled = false;
            this.btnDelete.Location = new System.Drawing.Point(200, 8);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(88, 24);
            this.btnDelete.TabIndex = 3;
            this.btnDelete.Text = "&Delete Criteria";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.hlpCopyTo);
            this.panel1.Controls.Add(this.btnCopyTo);
            this.panel1.Controls.Add(this.btnConvert);
            this.panel1.Controls.Add(this.btnDelete);
            this.panel1.Controls.Add(this.btnModify);
            this.panel1.Controls.Add(this.btnAdd);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(560, 40);
            this.panel1.TabIndex = 12;
            // 
            // hlpCopyTo
            // 
            this.hlpCopyTo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("hlpCopyTo.BackgroundImage")));
            this.hlpCopyTo.F1HelpText = "";
            this.hlpCopyTo.Location = new System.Drawing.Point(536, 12);
            this.hlpCopyTo.MessageText = "Use this function to copy this filter\'s criteria to another filter of the same ty" +
                "pe.";
            this.hlpCopyTo.Name = "hlpCopyTo";
            this.hlpCopyTo.Size = new System.Drawing.Size(16, 16);
            this.hlpCopyTo.TabIndex = 21;
            this.hlpCopyTo.TitleText = "Copy Criteria To";
            // 
            // btnCopyTo
            // 
            this.btnCopyTo.Image = global::ServerManager.Lib.Properties.Resources.copy;
            this.btnCopyTo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCopyTo.Location = new System.Drawing.Point(448, 8);
            this.btnCopyTo.Name = "btnCopyTo";
            this.btnCopyTo.Size = new System.Drawing.Size(80, 23);
            this.btnCopyTo.TabIndex = 22;
            this.btnCopyTo.Text = "&Copy To...";
            this.btnCopyTo.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnCopyTo.UseVisualStyleBackColor = true;
            this.btnCopyTo.Click += new System.EventHandler(this.btnCopyTo_Click);
            // 
            // btnConvert
            // 
            this.btnConvert.Location = new System.Drawing.Point(296, 8);
            this.btnConvert.Name = "btnConvert";
            this.btnConvert.Size = new System.Drawing.Size(144, 24);
            this.btnConvert.TabIndex = 4;
            this.btnConvert.Text = "Convert to Comple&x Filter";
            this.btnConvert.Click += new System.EventHandler(this.btnConvert_Click);
            // 
            // lst
            // 
            this.lst.AlternatingRowColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(248)))), ((int)(((byte)(248)))));
            this.lst.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lst.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lst.IndentColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.lst.Location = new System.Drawing.Point(0, 40);
            this.lst.Name = "lst";
            this.lst.SeparatorColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(164)))), ((int)(((byte)(224)))));
            this.lst.ShowCustomizeSection = false;
            this.lst.Size = new System.Drawing.Size(560, 142);
            this.lst.TabIndex = 13;
            this.lst.RowFocusChanged += new BinaryComponents.SuperList.ListControl.RowFocusChangedEventArgsHandler(this.lst_RowFocusChanged);
            this.lst.RowDoubleClicked += new System.EventHandler(this.ModifySelectedItem);
            // 
            // SimpleFilterCfgCtrl
            // 
            this.Controls.Add(this.lst);
            this.Controls.Add(this.panel1);
            this.Name = "SimpleFilterCfgCtrl";
            this.Size = new System.Drawing.Size(560, 182);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private Button btnConvert;
        private Button btnAdd;
        private Button btnModify;
        private Button btnDelete;
        private Panel panel1;
        private CBPopupHelpCtrl hlpCopyTo;
        private Button btnCopyTo;
        /// <summary>
        /// Holds exactly one SimpleFilterListItem per criterion of cfg, kept in step by Value and
        /// the button handlers.
        /// </summary>
        private BinaryComponents.SuperList.ListControl lst;

        #endregion
    }
}
