/*
 * Filters security event log entries for successful logon and logoff events, and provides the
 * WinForms control that edits that filter. SuccessLogonFilterCfg keeps a bit mask of enabled event
 * ids plus optional user, client workstation and logon type criteria. IsMatch first rejects
 * failure audits, then tests the event id against the mask, and only then parses the entry into a
 * LogonEntry to compare message fields. Its fields round-trip through SerializeOut and the
 * BinaryReader constructor in one fixed order, and each property setter flags the object dirty on
 * a real change. SuccessLogonFilterCfgCtrl shows one checkable row per mask bit and copies each
 * edit back into the bound configuration, raising FilterValueChanged.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;

using ServerManager.Lib.IO;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.EventLogs.Entries.Security;
using ServerManager.Lib.Logs.EventLogs.Entries.Logon;
using ServerManager.Lib.Reports.LogMonitors;


namespace ServerManager.Lib.Logs.EventLogs.Filters
{
    [Serializable]
    public class SuccessLogonFilterCfg : BaseFilterCfg
    {
        #region private
        /// <summary>
        /// Default mask of enabled event types; each bit is tested in IsEventIdMatch and shown as a
        /// row in the control's list.
        /// </summary>
        private uint types = 119472135u;
        private string user;
        private string clientWorkstation;
        /// <summary>
        /// When false, IsMessageMatch ignores the logonType criterion entirely.
        /// </summary>
        private bool logonTypeIsValid;
        /// <summary>
        /// Also the value used when a stored logon type byte reads as zero.
        /// </summary>
        private LogonTypes logonType = LogonTypes.Interactive;
        /// <summary>
        /// Holds the text chosen in the control's Group by combo, empty by default; it is stored
        /// and compared but not used for matching in this class.
        /// </summary>
        private string groupBy;
        #endregion

        #region constructor / destructors
        // remember if you add any new members update the Copy constructor
        public SuccessLogonFilterCfg(FilterCfg filterCfg)
            : base(filterCfg)
        {
            // Defaults go through the property setters, so every string starts as string.Empty
            // rather than null. SerializeOut needs this because BinaryWriter.Write(string) throws
            // on null.
            SetDefaultValues();
            this.isNew = true;
            this.isDirty = true;
        }

        // copy constructor
        public SuccessLogonFilterCfg(FilterCfg filterCfg, SuccessLogonFilterCfg cfg, bool copy)
            : base(filterCfg, cfg)
        {
            // Every field declared in this class must be copied here; otherwise copies silently
            // keep the field initializers.
            this.types = cfg.Types;
            this.user = cfg.User;
            this.clientWorkstation = cfg.ClientWorkstation;
            this.logonTypeIsValid = cfg.LogonTypeIsValid;
            this.logonType = cfg.LogonType;
            this.groupBy = cfg.GroupBy;
        }

        //-----------------------Deserialize
        public SuccessLogonFilterCfg(FilterCfg filterCfg, BinaryReader br)
            : base(filterCfg)
        {
            // version
            byte version = br.ReadByte();
            // Only VERSION_1 is accepted: a zero byte or any higher value aborts the read with an
            // exception. The fields after it follow the exact order that SerializeOut writes them
            // in.
            if (version > VERSION_1 || version == 0)
                    throw new Exception("SuccessLogonFilterCfg: Invalid version");

            
            // individual fields
            this.types = br.ReadUInt32();
            this.user = br.ReadString();
            this.clientWorkstation = br.ReadString();
            this.logonTypeIsValid = br.ReadBoolean();
            this.logonType = (LogonTypes)br.ReadByte();
            // A stored zero is mapped to Interactive, so LogonType never comes back as zero from a
            // stream.
            if (this.logonType == 0)
                this.logonType = LogonTypes.Interactive;
            this.groupBy = br.ReadString();
        }

        // for importing version 4 filters
        public SuccessLogonFilterCfg(FilterCfg filterCfg, SM.LogManager.Lib.Filters.EventLog.SuccessLogonFilterCfg legacyCfg) : this(filterCfg)
        {
            // The chained constructor has already applied the defaults and marked the object new
            // and dirty. These assignments then overwrite the fields directly, bypassing the
            // setters.
            types = legacyCfg.Types;
            user = legacyCfg.User;
            clientWorkstation = legacyCfg.ClientWorkstation;
            logonTypeIsValid = legacyCfg.LogonTypeIsValid;
            logonType = (LogonTypes)legacyCfg.LogonType;
            groupBy = legacyCfg.GroupBy;
        }
        #endregion

        #region public

        public override FilterTypes Type
        {
            get
            {
                return FilterTypes.EventLogSuccessLogon;
            }
        }

        public uint Types
        {
            get { return types; }
            set
            {
                // Returns early when the value is unchanged, so isDirty is set only by a real
                // change; the other setters follow the same pattern.
                if (types == value)
                    return;

                types = value;
                isDirty = true;
            }
        }
        public string User
        {
            get { return this.user; }
            set
            {
                if (this.user == value)
                    return;

                this.user = value;
                isDirty = true;
            }
        }

        public string ClientWorkstation
        {
            get { return this.clientWorkstation; }
            set
            {
                if (this.clientWorkstation == value)
                    return;

                this.clientWorkstation = value;
                isDirty = true;
            }
        }
        public bool LogonTypeIsValid
        {
            get { return logonTypeIsValid; }
            set
            {
                if (logonTypeIsValid == value)
                    return;

                logonTypeIsValid = value;
                isDirty = true;
            }
        }
        public LogonTypes LogonType
        {
            get { return logonType; }
            set
            {
                if (logonType == value)
                    return;
                
                logonType = value;
                isDirty = true;
            }
        }
        public string GroupBy
        {
            get { return this.groupBy; }
            set
            {
                if (this.groupBy == value)
                    return;
                this.groupBy = value;
                isDirty = true;
            }
        }
        

        #region BaseFilterCfg members
        public override void SerializeOut(BinaryWriter bw)
        {
            // The write order must mirror the BinaryReader constructor: version byte, mask, user,
            // workstation, flag, logon type as one byte, then group-by.
            bw.Write(VERSION_1);

            bw.Write(types);
            bw.Write(user);
            bw.Write(clientWorkstation);
            bw.Write(logonTypeIsValid);
            bw.Write((byte)logonType);
            bw.Write(groupBy);

            // A completed write clears the new and dirty flags; if any write throws, both flags
            // stay set.
            this.isNew = false;
            this.isDirty = false;
        }
        public override void SetDefaultValues()
        {
            this.User = string.Empty;
            this.ClientWorkstation = string.Empty;
            this.GroupBy = string.Empty;
        }
        /// <summary>
        /// Checks only the level and the event id and never parses the message, so it can accept
        /// entries that IsMatch would reject on user, workstation or logon type.
        /// </summary>
        public override bool IsShallowMatch(CBEventLogEntry entry)
        {
            // we purposefully don't allow FailureAudit events here... because we don't ever want 
            // to publish an actual reportable event
            if (entry.Level == EventLogEntryType.FailureAudit)
                return false;
            return this.IsEventIdMatch(entry);
        }
        /// <summary>
        /// When no user, workstation or logon type criterion is set, any entry passing the level
        /// and id checks matches without a LogonEntry being built; otherwise IsMessageMatch parses
        /// the entry. For example, user "bob" with the other two criteria empty matches only
        /// entries whose parsed user name equals bob, ignoring case.
        /// </summary>
        public override bool IsMatch(CBEventLogEntry entry)
        {
            // we purposefully don't allow FailureAudit events here... because we don't ever want 
            // to publish an actual reportable event
            if (entry.Level == EventLogEntryType.FailureAudit)
                return false;

            // only build the SecurityEntry if we have some events check
            if (IsEventIdMatch(entry) == false)
                return false;
            // we need to match message now
            return (
                    (
                     string.IsNullOrEmpty(user) &&
                     string.IsNullOrEmpty(clientWorkstation) &&
                     logonTypeIsValid == false
                    ) || IsMessageMatch(entry)
                   );
        }

        #endregion BaseFilterCfg

        /// <summary>
        /// Compares only the six fields of this class; base class state is not part of the check.
        /// string.Compare is case-sensitive here, and a null string does not equal an empty one.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == this)
                return true;
            SuccessLogonFilterCfg o = obj as SuccessLogonFilterCfg;
            if (o == null)
                return false;
            if (types != o.Types)
                return false;
            if (string.Compare(user, o.User) != 0)
                return false;
            if (string.Compare(clientWorkstation, o.ClientWorkstation) != 0)
                return false;
            if (logonTypeIsValid != o.LogonTypeIsValid)
                return false;
            if (logonType != o.LogonType)
                return false;
            if (string.Compare(groupBy, o.GroupBy) != 0)
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion public

        #region private

        /// <summary>
        /// The format version that SerializeOut writes first, and the only one the reader accepts.
        /// </summary>
        const byte VERSION_1 = 1;

        /// <summary>
        /// Each event id is enabled by its own bit in types, and also by the summary bit of the
        /// report table that counts it (1u for 672 and 4768, 65536u for 528, 540 and 4624). For
        /// example, types = 2u | 16777216u matches only SecurityEntry672 and SecurityEntry4624
        /// events. An id not listed here never matches.
        /// </summary>
        private bool IsEventIdMatch(CBEventLogEntry entry)
        {
            switch (entry.EventId)
            {
                case SecurityEntry672.EVENT_ID:
                    if ((types & 2u) == 2u || (types & 1u) == 1u)
                        return true;
                    break;
                case SecurityEntry4768.EVENT_ID:
                    if ((types & 4u) == 4u || (types & 1u) == 1u)
                        return true;
                    break;
                case SecurityEntry528.EVENT_ID:
                    if ((types & 131072u) == 131072u || (types & 65536u) == 65536u)
                        return true;
                    break;
                // Events 538, 551, 4634 and 4647 have only their own bit; no summary bit enables
                // them.
                case SecurityEntry538.EVENT_ID:
                    if ((types & 262144u) == 262144u)
                        return true;
                    break;
                case SecurityEntry540.EVENT_ID:
                    if ((types & 524288u) == 524288u || (types & 65536u) == 65536u)
                        return true;
                    break;
                case SecurityEntry551.EVENT_ID:
                    if ((types & 1048576u) == 1048576u)
                        return true;
                    break;
                case SecurityEntry4624.EVENT_ID:
                    if ((types & 16777216u) == 16777216u || (types & 65536u) == 65536u)
                        return true;
                    break;
                case SecurityEntry4634.EVENT_ID:
                    if ((types & 33554432u) == 33554432u)
                        return true;
                    break;
                case SecurityEntry4647.EVENT_ID:
                    if ((types & 67108864u) == 67108864u)
                        return true;
                    break;
            }
            return false;
        }

        private bool IsMessageMatch(CBEventLogEntry entry)
        {
            // A LogonEntry is built only for the nine ids listed below; any other id leaves l
            // null, and the method returns false.
            LogonEntry l = null;
            switch (entry.EventId)
            {
                case SecurityEntry672.EVENT_ID:
                    l = new LogonEntry(new SecurityEntry672(entry));
                    break;
                case SecurityEntry4768.EVENT_ID:
                    l = new LogonEntry(new SecurityEntry4768(entry));
                    break;
                case SecurityEntry528.EVENT_ID:
                    l = new LogonEntry(new SecurityEntry528(entry));
                    break;
                case SecurityEntry538.EVENT_ID:
                    l = new LogonEntry(new SecurityEntry538(entry));
                    break;
                case SecurityEntry540.EVENT_ID:
                    l = new LogonEntry(new SecurityEntry540(entry));
                    break;
                case SecurityEntry551.EVENT_ID:
                    l = new LogonEntry(new SecurityEntry551(entry));
                    break;
                case SecurityEntry4624.EVENT_ID:
                    l = new LogonEntry(new SecurityEntry4624(entry));
                    break;
                case SecurityEntry4634.EVENT_ID:
                    l = new LogonEntry(new SecurityEntry4634(entry));
                    break;
                case SecurityEntry4647.EVENT_ID:
                    l = new LogonEntry(new SecurityEntry4647(entry));
                    break;
            }
            // An empty or disabled criterion is skipped, and every criterion that is set must
            // hold. User and workstation compare case-insensitively, so "ADMIN" matches an entry
            // user name "admin". The logon type matches only when the entry reports a valid type
            // whose byte equals the configured enum value.
            if (l != null)
            {
                // now check against filters
                if (string.IsNullOrEmpty(user) ||
                    string.Compare(l.UserName, user, true) == 0)
                {
                    if (string.IsNullOrEmpty(clientWorkstation) ||
                        string.Compare(l.ClientWorkstation, clientWorkstation, true) == 0)
                    {
                        if (logonTypeIsValid == false ||
                            (l.LogonTypeIsValid == true && l.LogonType == (byte)logonType))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;

        }
        #endregion private
    }

    /// <summary>
    /// Edit control bound to one SuccessLogonFilterCfg through Value. Each UI handler writes its
    /// change into that object and then calls FilterValueChanged.
    /// </summary>
    public class SuccessLogonFilterCfgCtrl : BaseFilterCfgCtrl
    {
        #region private
        /// <summary>
        /// The configuration being edited. It is assigned by the Value setter and read by the Load
        /// handler when it builds the list rows.
        /// </summary>
        SuccessLogonFilterCfg cfg;
        // used to seal events until all the data 
        // is populated
        bool initialized = false;

        BinaryComponents.SuperList.Column reportCheckColumn;
        BinaryComponents.SuperList.Column reportTypeColumn;
        BinaryComponents.SuperList.Column reportDescriptionColumn;

        private System.ComponentModel.IContainer components = null;
        private CBTextBox txtUser;
        private CBTextBox txtClientWorkstation;
        private ComboBox cbxLogonType;
        private Label lblGroupBy;
        private ComboBox cbxGroupBy;
        private Label lblUser;
        private Label lblClientWorkstation;
        private BinaryComponents.SuperList.ListControl lst;
        private Button btnHelp;
        private Panel panel1;
        private CheckBox chkLogonType;
        #endregion

        #region constructors / destructors
        public SuccessLogonFilterCfgCtrl()
        {
            InitializeComponent();

            // The logon type list holds the LogonTypes values themselves, so SelectedItem can be
            // cast straight back to LogonTypes in cbxLogonType_SelectedIndexChanged.
            this.cbxLogonType.DataSource = Enum.GetValues(typeof(LogonTypes));

            // The custom factory gives the column named "check" a CheckCellSection, which is how
            // the click handler recognizes a checkbox cell.
            this.lst.SectionFactory = new ReportListSectionFactory();

            // build up the columns
            this.reportCheckColumn = new BinaryComponents.SuperList.Column("check",
                                                            string.Empty,
                                                            20,
                                                            new BinaryComponents.SuperList.ColumnItemValueAccessor
                                                            (delegate(object item)
                                                            {
                                                                return ((ReportItem)item).Check;
                                                            }));
            this.reportCheckColumn.IsFixedWidth = true;

            this.reportTypeColumn = new BinaryComponents.SuperList.Column("name",
                                                            "Audit Success Events",
                                                            175,
                                                            new BinaryComponents.SuperList.ColumnItemValueAccessor
                                                            (delegate(object item)
                                                            {
                                                                return ((ReportItem)item).Name;
                                                            }));

            this.reportDescriptionColumn = new BinaryComponents.SuperList.Column("desc",
                                                            "Description",
                                                            200,
                                                            new BinaryComponents.SuperList.ColumnItemValueAccessor
                                                            (delegate(object item)
                                                            {
                                                                return ((ReportItem)item).Description;
                                                            }));
            this.reportDescriptionColumn.VerticalAlignment = VerticalAlignment.Top;
            this.reportDescriptionColumn.WrapText = true;
            // The description column takes the width left over. For example, a client width of 436
            // with a 17-pixel scroll bar gives 436 - 20 - 175 - 17 = 224; lst_Resize repeats this
            // on every resize.
            this.reportDescriptionColumn.Width = this.lst.ClientSize.Width -
                this.reportCheckColumn.Width -
                this.reportTypeColumn.Width -
                SystemInformation.VerticalScrollBarWidth;
            this.lst.Columns.AddRange(
                        new BinaryComponents.SuperList.Column[]
                        {
                            this.reportCheckColumn,
                            this.reportTypeColumn,
                            this.reportDescriptionColumn,
                        });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion constructors

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.txtUser = new CBTextBox();
            this.txtClientWorkstation = new CBTextBox();
            this.cbxLogonType = new ComboBox();
            this.lblGroupBy = new Label();
            this.cbxGroupBy = new ComboBox();
            this.lblUser = new Label();
            this.lblClientWorkstation = new Label();
            this.lst = new BinaryComponents.SuperList.ListControl();
            this.btnHelp = new Button();
            this.panel1 = new Panel();
            this.chkLogonType = new CheckBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtUser
            // 
            this.txtUser.Location = new Point(96, 8);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new Size(136, 20);
            this.txtUser.TabIndex = 2;
            this.txtUser.TextChanged += new EventHandler(this.txtUser_TextChanged);
            // 
            // txtClientWorkstation
            // 
            this.txtClientWorkstation.Location = new Point(96, 32);
            this.txtClientWorkstation.Name = "txtClientWorkstation";
            this.txtClientWorkstation.Size = new Size(136, 20);
            this.txtClientWorkstation.TabIndex = 4;
            this.txtClientWorkstation.TextChanged += new EventHandler(this.txtClientWorkstation_TextChanged);
            // 
            // cbxLogonType
            // 
            this.cbxLogonType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxLogonType.Enabled = false;
            this.cbxLogonType.FormattingEnabled = true;
            this.cbxLogonType.Location = new Point(328, 8);
            this.cbxLogonType.Name = "cbxLogonType";
            this.cbxLogonType.Size = new Size(112, 21);
            this.cbxLogonType.TabIndex = 6;
            this.cbxLogonType.SelectedIndexChanged += new EventHandler(this.cbxLogonType_SelectedIndexChanged);
            // 
            // lblGroupBy
            // 
            this.lblGroupBy.AutoSize = true;
            this.lblGroupBy.Location = new Point(267, 35);
            this.lblGroupBy.Name = "lblGroupBy";
            this.lblGroupBy.Size = new Size(53, 13);
            this.lblGroupBy.TabIndex = 7;
            this.lblGroupBy.Text = "&Group by:";
            // 
            // cbxGroupBy
            // 
            this.cbxGroupBy.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxGroupBy.FormattingEnabled = true;
            this.cbxGroupBy.Items.AddRange(new object[] {
                "",
                "User",
                "Client workstation",
                "Logon type"});
            this.cbxGroupBy.Location = new Point(328, 32);
            this.cbxGroupBy.Name = "cbxGroupBy";
            this.cbxGroupBy.Size = new Size(112, 21);
            this.cbxGroupBy.TabIndex = 8;
            this.cbxGroupBy.SelectedIndexChanged += new EventHandler(this.cbxGroupBy_SelectedIndexChanged);
            // 
            // lblUser
            // 
            this.lblUser.AutoSize = true;
            this.lblUser.Location = new Point(61, 11);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new Size(32, 13);
            this.lblUser.TabIndex = 1;
            this.lblUser.Text = "&User:";
            // 
            // lblClientWorkstation
            // 
            this.lblClientWorkstation.AutoSize = true;
            this.lblClientWorkstation.Location = new Point(0, 35);
            this.lblClientWorkstation.Name = "lblClientWorkstation";
            this.lblClientWorkstation.Size = new Size(93, 13);
            this.lblClientWorkstation.TabIndex = 3;
            this.lblClientWorkstation.Text = "&Client workstation:";
            // 
            // lst
            // 
            this.lst.AllowSorting = false;
            this.lst.AlternatingRowColor = Color.FromArgb(248, 248, 248);
            this.lst.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lst.BorderStyle = BorderStyle.Fixed3D;
            this.lst.Location = new Point(0, 32);
            this.lst.Name = "lst";
            this.lst.SeparatorColor = Color.Black;
            this.lst.ShowCustomizeSection = false;
            this.lst.Size = new Size(440, 144);
            this.lst.TabIndex = 0;
            this.lst.MouseClickedCell += new BinaryComponents.SuperList.ListControl.CellMouseClickedEventArgsHandler(this.lst_MouseClickedCell);
            this.lst.Resize += new EventHandler(this.lst_Resize);
            // 
            // btnHelp
            // 
            this.btnHelp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnHelp.Image = Properties.Resources.help;
            this.btnHelp.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnHelp.Location = new Point(352, 0);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new Size(88, 24);
            this.btnHelp.TabIndex = 2;
            this.btnHelp.Text = "More Info...";
            this.btnHelp.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnHelp.Click += new EventHandler(this.btnHelp_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.chkLogonType);
            this.panel1.Controls.Add(this.lblClientWorkstation);
            this.panel1.Controls.Add(this.lblUser);
            this.panel1.Controls.Add(this.cbxGroupBy);
            this.panel1.Controls.Add(this.lblGroupBy);
            this.panel1.Controls.Add(this.cbxLogonType);
            this.panel1.Controls.Add(this.txtClientWorkstation);
            this.panel1.Controls.Add(this.txtUser);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point(0, 176);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(440, 60);
            this.panel1.TabIndex = 1;
            // 
            // chkLogonType
            // 
            this.chkLogonType.AutoSize = true;
            this.chkLogonType.Location = new Point(240, 9);
            this.chkLogonType.Name = "chkLogonType";
            this.chkLogonType.Size = new Size(82, 17);
            this.chkLogonType.TabIndex = 5;
            this.chkLogonType.Text = "&Logon type:";
            this.chkLogonType.UseVisualStyleBackColor = true;
            this.chkLogonType.CheckedChanged += new EventHandler(this.chkLogonType_CheckedChanged);
            // 
            // SuccessLogonFilterCfgCtrl
            // 
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.lst);
            this.Name = "SuccessLogonFilterCfgCtrl";
            this.Size = new Size(440, 236);
            this.Load += new EventHandler(this.SuccessLogonFilterCfgCtrl_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        #region public

        #region BaseFilterCfgCtrl
        public override void LoadSettings()
        {
            // Restores the list's saved layout from the per-user XML file that SaveSettings
            // writes.
            this.lst.DeSerializeState(this.SettingsFileName);
        }

        string SettingsFileName
        {
            get
            {
                // With Name set to SuccessLogonFilterCfgCtrl by InitializeComponent, the file is
                // SuccessLogonFilterCfgCtrl.xml under the user application data path.
                return string.Format("{0}\\{1}.xml", FileSystemHelper.UserApplicationDataPath, this.Name);
            }
        }

        public override void SaveSettings()
        {
            this.lst.SerializeState(this.SettingsFileName);
        }
        
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public override BaseFilterCfg Value
        {
            get
            {
                return cfg;
            }
            set
            {
                base.Value = value;
                // The cast throws for any other filter type. Rows already in the list take their
                // check state from the new mask. When Value is set before Load, the list is still
                // empty, and Load builds the rows from this cfg instead.
                this.cfg = (SuccessLogonFilterCfg)value;

                // refresh check state of report types
                foreach (ReportItem ri in lst.Items.ToArray())
                    ri.Check = (cfg.Types & ri.ReportType) == ri.ReportType;
                this.txtUser.Text = this.cfg.User;
                this.txtClientWorkstation.Text = this.cfg.ClientWorkstation;

                // On the first assignment, the change handlers return early because initialized is
                // still false. On later assignments they find the control already equal to cfg and
                // change nothing.
                chkLogonType.Checked = cfg.LogonTypeIsValid;
                // Selects the combo entry by the enum value's name text.
                this.cbxLogonType.Text = this.cfg.LogonType.ToString();
                this.cbxGroupBy.Text = this.cfg.GroupBy;

                // Only from here on do the UI handlers write edits back into cfg.
                initialized = true;
            }
        }
        #endregion BaseFilterCfgCtrl
        #endregion public
        #region private

        private void SuccessLogonFilterCfgCtrl_Load(object sender, EventArgs e)
        {
            // One row per mask bit, in display order; each row reads its check state from
            // cfg.Types when created.
            this.lst.Items.AddRange(new ReportItem[] 
                                {
                                    new ReportItem(cfg, 1u),
                                    new ReportItem(cfg, 2u),
                                    new ReportItem(cfg, 4u),
                                    new ReportItem(cfg, 65536u),
                                    new ReportItem(cfg, 16777216u),
                                    new ReportItem(cfg, 33554432u),
                                    new ReportItem(cfg, 67108864u),
                                    new ReportItem(cfg, 131072u),
                                    new ReportItem(cfg, 262144u),
                                    new ReportItem(cfg, 524288u),
                                    new ReportItem(cfg, 1048576u)
                                });
        }

        private void lst_MouseClickedCell(object sender, BinaryComponents.SuperList.ListControl.CellEventArgs eventArgs)
        {
            try
            {
                // Only clicks on the check column toggle a row; clicks on other cells are ignored.
                if (eventArgs.Cell is CheckCellSection)
                {
                    ReportItem ri = (ReportItem)eventArgs.Cell.Item;
                    ri.Check = !ri.Check;

                    // Setting ORs the row's bit into the mask. Clearing uses XOR, which removes
                    // the bit because the row was checked before the toggle: mask 3u with row 2u
                    // unchecked becomes 1u.
                    if (ri.Check)
                        cfg.Types |= ri.ReportType;
                    else
                        cfg.Types ^= ri.ReportType;
                    // Repaints the list so CheckCellSection draws the new check image.
                    lst.Invalidate();
                    this.FilterValueChanged();
                }

            }
            catch (Exception ex)
            {
                // Any error while toggling is shown to the user instead of propagating out of the
                // event handler.
                CBMessageBox.Show(ex);
            }
        }


        private void txtUser_TextChanged(object sender, EventArgs e)
        {
            if (this.initialized == false)
                return;
            if (this.cfg.User != txtUser.Text)
            {
                this.cfg.User = txtUser.Text;
                this.FilterValueChanged();
            }
        }

        private void txtClientWorkstation_TextChanged(object sender, EventArgs e)
        {
            if (this.initialized == false)
                return;
            if (this.cfg.ClientWorkstation != txtClientWorkstation.Text)
            {
                this.cfg.ClientWorkstation = txtClientWorkstation.Text;
                this.FilterValueChanged();
            }
        }
        
        private void chkLogonType_CheckedChanged(object sender, EventArgs e)
        {
            // The combo is enabled or disabled before the initialized check, so it follows the
            // checkbox even while Value is still loading.
            cbxLogonType.Enabled = chkLogonType.Checked;
            if (this.initialized == false)
                return;
            if (this.cfg.LogonTypeIsValid != chkLogonType.Checked)
            {
                cfg.LogonTypeIsValid = chkLogonType.Checked;
                this.FilterValueChanged();
            }
        }

        private void cbxLogonType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.initialized == false)
                return;
            // SelectedItem is a LogonTypes value because the combo's data source is the enum's
            // values.
            if (this.cfg.LogonType != (LogonTypes)cbxLogonType.SelectedItem)
            {
                this.cfg.LogonType = (LogonTypes)cbxLogonType.SelectedItem;
                this.FilterValueChanged();
            }
        }

        private void cbxGroupBy_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.initialized == false)
                return;
            // Group by is stored as the visible item text, so choosing the empty first item stores
            // an empty string.
            if (this.cfg.GroupBy != cbxGroupBy.Text)
            {
                this.cfg.GroupBy = cbxGroupBy.Text;
                this.FilterValueChanged();
            }       
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            CBMessageBox.ShowInformation("Check the Audit Success Events and message parameters to filter on.\r\n\r\n"+
                                        "When applying frequency rules specify the column to group entries by.\r\n\r\n"+
                                        "For example:\r\n" +
                                        "•\tTo receive an alert when the same user logs on 3 times within 10 minutes, specify User.\r\n" +
                                        "•\tTo receive an alert when 3 logons occur within 10 minutes from the same client workstation, specify Client workstation.");
        }

        private void lst_Resize(object sender, EventArgs e)
        {
            try
            {
                // Any exception raised while resizing the column is swallowed.
                reportDescriptionColumn.Width = lst.ClientSize.Width -
                reportCheckColumn.Width -
                reportTypeColumn.Width -
                SystemInformation.VerticalScrollBarWidth;
            }
            catch (Exception) { }
        }
        #endregion private

        #region nested classes
        class ReportListSectionFactory : SectionFactory
        {
            public override CellSection CreateCellSection(BinaryComponents.SuperList.Sections.ISectionHost host, HeaderColumnSection hcs, object item)
            {
                // Matches the name given to reportCheckColumn in the constructor; renaming either
                // one breaks checkbox drawing and click detection.
                if (hcs.Column.Name == "check")
                    return new CheckCellSection(host, hcs, item);
                return new CellSection(host, hcs, item);
            }
        }
        class CheckCellSection : CellSection
        {
            public CheckCellSection(BinaryComponents.SuperList.Sections.ISectionHost host, HeaderColumnSection hcs, object item)
                : base(host, hcs, item)
            {
            }

            public override void Paint(GraphicsSettings gs, Rectangle clipRect)
            {
                // Draws the checked or unchecked image 2 pixels in from the cell's top-left
                // corner, based only on the row's Check field.
                if (((ReportItem)Item).Check)
                    gs.Graphics.DrawImage(Properties.Resources.check_box_checked,
                        this.HostBasedRectangle.X + 2,
                        this.HostBasedRectangle.Y + 2);
                else
                    gs.Graphics.DrawImage(Properties.Resources.check_box,
                        this.HostBasedRectangle.X + 2,
                        this.HostBasedRectangle.Y + 2);
            }
        }

        class ReportItem
        {
            /// <summary>
            /// The name and long description come from SuccessLogonReportTypesDescription for this
            /// bit. Check is true only when every bit of type is set in the mask.
            /// </summary>
            public ReportItem(SuccessLogonFilterCfg cfg, uint type)
            {
                this.Name = SuccessLogonReportTypesDescription.GetDescription(type);
                this.ReportType = type;
                this.Description = SuccessLogonReportTypesDescription.GetLongDescription(type);
                this.Check = (cfg.Types & type) == type;
            }
            public string Name;
            public uint ReportType;
            public string Description;
            public bool Check;
        }
        #endregion

    }
}
