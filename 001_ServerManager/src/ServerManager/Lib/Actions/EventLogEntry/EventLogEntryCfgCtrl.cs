/*
 * A Windows Forms user control for editing an EventLogEntryCfg: the computer, log name, source,
 * level, event id, category and message. Assigning Value stores the configuration and fills the
 * controls from it through PopulateControls while the initialized flag is false. Each control's
 * change handler returns early while that flag is false. Otherwise it copies the control's value
 * into the configuration and calls OnValueChanged only when the stored value actually differs. The
 * constructor fills the log drop-down with the names of every log that EventLog.GetEventLogs
 * returns for the local machine. Exceptions raised in the handlers are shown through CBMessageBox
 * rather than rethrown.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Actions.EventLogEntry
{
    /// <summary>
    /// Controls the properties for an event log entry action
    /// </summary>
    public class EventLogEntryCfgCtrl : BaseActionCfgCtrl
    {
        #region Fields

        /// <summary>
        /// Typed reference to the configuration being edited. It stays null until Value is
        /// assigned, and PopulateControls and most handlers do nothing while it is null.
        /// </summary>
        private EventLogEntryCfg cfg = null;
        
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EventLogEntryCfgCtrl"/> class.
        /// </summary>
        public EventLogEntryCfgCtrl()
            : base()
        {
            // This call is required by the Windows.Forms Designer
            InitializeComponent();

            // Loop through each log registerd with the system
            foreach (EventLog log in EventLog.GetEventLogs())
                // Add the log name to the control
                cbxLog.Items.Add(log.Log);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the configuration.
        /// </summary>
        /// <value>The configuration.</value>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseActionCfg Value
        {
            // Returns the typed field, so a caller gets back the same object it assigned.
            get
            {
                return cfg;
            }
            set
            {
                // The base setter runs before the cast, so a value that is not an EventLogEntryCfg
                // throws InvalidCastException only after the base setter has been called.
                base.Value = value;

                cfg = (EventLogEntryCfg)value;
                // Clearing the flag makes every TextChanged and CheckedChanged event raised while
                // PopulateControls writes to the controls return at once. A load therefore neither
                // writes back into cfg nor raises OnValueChanged.
                this.initialized = false;
                // Load the UI controls
                this.PopulateControls();

                // From here on, user edits flow into cfg.
                this.initialized = true;
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Handles the TextChanged event of the txtComputer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void txtComputer_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                // The comparison means that retyping identical text, or a programmatic write of an
                // equal value, raises no change notification.
                if (this.cfg != null && this.cfg.Computer != this.txtComputer.Text)
                {
                    this.cfg.Computer = this.txtComputer.Text;
                    this.OnValueChanged();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Handles the TextChanged event of the cbxLog control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void cbxLog_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                // A ComboBox raises TextChanged both for typed text and for picking a log from the
                // list, so both paths update LogName.
                if (this.cfg != null && this.cfg.LogName != this.cbxLog.Text)
                {
                    this.cfg.LogName = this.cbxLog.Text;
                    this.OnValueChanged();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Handles the TextChanged event of the txtSource control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void txtSource_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                if (this.cfg != null && this.cfg.Source != this.txtSource.Text)
                {
                    this.cfg.Source = this.txtSource.Text;
                    this.OnValueChanged();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Handles the Click event of the btnSourceTag control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnSourceTag_Click(object sender, EventArgs e)
        {
            try
            {
                // The tag goes into txtSource, and the resulting text change reaches cfg.Source
                // through txtSource_TextChanged rather than being written here.
                CBControl.InsertTag(this, txtSource, new HostReplacementTag());
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Handles the TextChanged event of the txtErrorMsg control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void txtErrorMsg_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                if (this.cfg != null && this.cfg.Message != this.txtMsg.Text)
                {
                    this.cfg.Message = this.txtMsg.Text;
                    this.OnValueChanged();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Handles the TextChanged event of the txtEventId control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void txtEventId_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                if (this.cfg != null)
                {
                    try
                    {
                        // Convert.ToInt32 throws FormatException for text such as "" or "12a", and
                        // OverflowException beyond the int range. The inner catch drops these, so
                        // cfg keeps its last valid id and no message box appears. Typing "4" then
                        // "42" stores 4 and then 42.
                        int eventId = Convert.ToInt32(txtEventId.Text);
                        if (this.cfg.EventId != eventId)
                        {
                            this.cfg.EventId = eventId;
                            this.OnValueChanged();
                        }
                    }
                    catch (Exception) { }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Handles the TextChanged event of the txtCategory control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void txtCategory_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                try
                {
                    // Convert.ToInt16 accepts only -32768 to 32767, so "40000" throws
                    // OverflowException. The inner catch swallows it and the previous category is
                    // kept.
                    short category = Convert.ToInt16(txtCategory.Text);
                    if (this.cfg.Category != category)
                    {
                        this.cfg.Category = category;
                        this.OnValueChanged();
                    }
                }
                catch (Exception) { }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the level radio buttons.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void LevelChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                if (this.cfg != null)
                {
                    EventLogEntryType newEntryType;

                    // All three radio buttons share this handler, and switching the level raises
                    // CheckedChanged on both the old and the new button. The mapping is button 1
                    // to Information, 2 to Warning and 3 to Error. When none is checked the method
                    // returns without touching cfg.
                    if (rdoErrorIcon1.Checked)
                        newEntryType = EventLogEntryType.Information;
                    else if (rdoErrorIcon2.Checked)
                        newEntryType = EventLogEntryType.Warning;
                    else if (rdoErrorIcon3.Checked)
                        newEntryType = EventLogEntryType.Error;
                    else
                        return;

                    // Because both buttons fire during one switch, this comparison keeps it to a
                    // single notification when EntryType really changes.
                    if (this.cfg.EntryType != newEntryType)
                    {
                        this.cfg.EntryType = newEntryType;
                        this.OnValueChanged();
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Handles the Click event of the btnMsg control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnMsg_Click(object sender, EventArgs e)
        {
            // InsertTag and replacementTag belong to the base class. The button is only visible
            // when replacementTag is non-null.
            InsertTag(txtMsg, replacementTag);
        }

        /// <summary>
        /// Restores the default values of the configuration.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnDefault_Click(object sender, EventArgs e)
        {
            try
            {
                // PopulateControls runs with initialized still true, so the change handlers fire.
                // Each one finds the control already equal to the freshly reset value and stays
                // silent.
                cfg.SetDefaultValues();
                this.PopulateControls();

                // The single notification for the reset depends on the configuration's own IsDirty
                // flag, not on the handlers.
                if (cfg.IsDirty)
                    OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Populates the controls.
        /// </summary>
        protected override void PopulateControls()
        {
            // Without a configuration the controls keep whatever they show, including the designer
            // defaults.
            if (cfg == null)
                return;

            // Entry types other than these three, such as SuccessAudit or FailureAudit, leave the
            // current radio selection unchanged.
            switch (cfg.EntryType)
            {
                case EventLogEntryType.Information:
                    this.rdoErrorIcon1.Checked = true;
                    break;
                case EventLogEntryType.Warning:
                    this.rdoErrorIcon2.Checked = true;
                    break;
                case EventLogEntryType.Error:
                    this.rdoErrorIcon3.Checked = true;
                    break;
            }
            this.txtComputer.Text = cfg.Computer;
            this.cbxLog.Text = cfg.LogName;
            this.txtSource.Text = cfg.Source;
            // Numbers are shown with ToString, and the event id and category handlers parse them
            // back with Convert.
            this.txtEventId.Text = cfg.EventId.ToString();
            this.txtCategory.Text = cfg.Category.ToString();
            this.txtMsg.Text = cfg.Message;

            // The message tag button is hidden when the base class has no replacement tag to
            // insert.
            this.btnMsg.Visible = this.replacementTag != null;
        }
        #endregion

        #region Designer generated code
        private IContainer components;
        private Button btnMsg;
        private CBTextBox txtMsg;
        private Label lblErrorMsg;
        private Label lblErrorEventId;
        private Label lblErrorCategory;
        private Label lblLogName;
        private ComboBox cbxLog;
        private Label lblSource;
        private CBTextBox txtSource;
        private RadioButton rdoErrorIcon3;
        private RadioButton rdoErrorIcon2;
        private RadioButton rdoErrorIcon1;
        private CBTextBox txtEventId;
        private CBTextBox txtCategory;
        private Label lblComputer;
        private CBTextBox txtComputer;
        private Button btnSourceTag;
        private Label lblLevel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on an explicit Dispose, not from a finalizer.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: rdoErrorIcon3 (Error) starts checked and txtSource starts with the text
        /// "test" until PopulateControls overwrites them. All three radio buttons are wired to
        /// LevelChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnMsg = new System.Windows.Forms.Button();
            this.txtMsg = new CBTextBox();
            this.lblErrorMsg = new System.Windows.Forms.Label();
            this.lblErrorEventId = new System.Windows.Forms.Label();
            this.lblErrorCategory = new System.Windows.Forms.Label();
            this.lblLogName = new System.Windows.Forms.Label();
            this.cbxLog = new System.Windows.Forms.ComboBox();
            this.lblSource = new System.Windows.Forms.Label();
            this.txtSource = new CBTextBox();
            this.rdoErrorIcon3 = new System.Windows.Forms.RadioButton();
            this.rdoErrorIcon2 = new System.Windows.Forms.RadioButton();
            this.rdoErrorIcon1 = new System.Windows.Forms.RadioButton();
            this.txtEventId = new CBTextBox();
            this.txtCategory = new CBTextBox();
            this.lblComputer = new System.Windows.Forms.Label();
            this.txtComputer = new CBTextBox();
            this.btnSourceTag = new System.Windows.Forms.Button();
            this.lblLevel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnMsg
            // 
            this.btnMsg.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMsg.Location = new System.Drawing.Point(328, 144);
            this.btnMsg.Name = "btnMsg";
            this.btnMsg.Size = new System.Drawing.Size(72, 24);
            this.btnMsg.TabIndex = 17;
            this.btnMsg.Text = "<Var>";
            this.btnMsg.UseVisualStyleBackColor = true;
            this.btnMsg.Click += new System.EventHandler(this.btnMsg_Click);
            // 
            // txtMsg
            // 
            this.txtMsg.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMsg.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMsg.Location = new System.Drawing.Point(88, 144);
            this.txtMsg.Multiline = true;
            this.txtMsg.Name = "txtMsg";
            this.txtMsg.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtMsg.Size = new System.Drawing.Size(232, 136);
            this.txtMsg.TabIndex = 16;
            this.txtMsg.TextChanged += new System.EventHandler(this.txtErrorMsg_TextChanged);
            // 
            // lblErrorMsg
            // 
            this.lblErrorMsg.AutoSize = true;
            this.lblErrorMsg.Location = new System.Drawing.Point(25, 147);
            this.lblErrorMsg.Name = "lblErrorMsg";
            this.lblErrorMsg.Size = new System.Drawing.Size(53, 13);
            this.lblErrorMsg.TabIndex = 15;
            this.lblErrorMsg.Text = "&Message:";
            // 
            // lblErrorEventId
            // 
            this.lblErrorEventId.AutoSize = true;
            this.lblErrorEventId.Location = new System.Drawing.Point(26, 101);
            this.lblErrorEventId.Name = "lblErrorEventId";
            this.lblErrorEventId.Size = new System.Drawing.Size(52, 13);
            this.lblErrorEventId.TabIndex = 11;
            this.lblErrorEventId.Text = "Event &ID:";
            // 
            // lblErrorCategory
            // 
            this.lblErrorCategory.AutoSize = true;
            this.lblErrorCategory.Location = new System.Drawing.Point(26, 125);
            this.lblErrorCategory.Name = "lblErrorCategory";
            this.lblErrorCategory.Size = new System.Drawing.Size(52, 13);
            this.lblErrorCategory.TabIndex = 13;
            this.lblErrorCategory.Text = "&Category:";
            // 
            // lblLogName
            // 
            this.lblLogName.AutoSize = true;
            this.lblLogName.Location = new System.Drawing.Point(50, 29);
            this.lblLogName.Name = "lblLogName";
            this.lblLogName.Size = new System.Drawing.Size(28, 13);
            this.lblLogName.TabIndex = 2;
            this.lblLogName.Text = "&Log:";
            // 
            // cbxLog
            // 
            this.cbxLog.FormattingEnabled = true;
            this.cbxLog.Location = new System.Drawing.Point(88, 26);
            this.cbxLog.Name = "cbxLog";
            this.cbxLog.Size = new System.Drawing.Size(200, 21);
            this.cbxLog.TabIndex = 3;
            this.cbxLog.TextChanged += new System.EventHandler(this.cbxLog_TextChanged);
            // 
            // lblSource
            // 
            this.lblSource.AutoSize = true;
            this.lblSource.Location = new System.Drawing.Point(34, 77);
            this.lblSource.Name = "lblSource";
            this.lblSource.Size = new System.Drawing.Size(44, 13);
            this.lblSource.TabIndex = 8;
            this.lblSource.Text = "&Source:";
            // 
            // txtSource
            // 
            this.txtSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSource.Location = new System.Drawing.Point(88, 74);
            this.txtSource.Name = "txtSource";
            this.txtSource.Size = new System.Drawing.Size(232, 20);
            this.txtSource.TabIndex = 9;
            this.txtSource.Text = "test";
            this.txtSource.TextChanged += new System.EventHandler(this.txtSource_TextChanged);
            // 
            // rdoErrorIcon3
            // 
            this.rdoErrorIcon3.Checked = true;
            this.rdoErrorIcon3.Image = global::ServerManager.Lib.Properties.Resources.critical_alpha;
            this.rdoErrorIcon3.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rdoErrorIcon3.Location = new System.Drawing.Point(176, 50);
            this.rdoErrorIcon3.Name = "rdoErrorIcon3";
            this.rdoErrorIcon3.Size = new System.Drawing.Size(40, 24);
            this.rdoErrorIcon3.TabIndex = 7;
            this.rdoErrorIcon3.TabStop = true;
            this.rdoErrorIcon3.UseVisualStyleBackColor = true;
            this.rdoErrorIcon3.CheckedChanged += new System.EventHandler(this.LevelChanged);
            // 
            // rdoErrorIcon2
            // 
            this.rdoErrorIcon2.Image = global::ServerManager.Lib.Properties.Resources.warning_alpha;
            this.rdoErrorIcon2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rdoErrorIcon2.Location = new System.Drawing.Point(134, 50);
            this.rdoErrorIcon2.Name = "rdoErrorIcon2";
            this.rdoErrorIcon2.Size = new System.Drawing.Size(40, 24);
            this.rdoErrorIcon2.TabIndex = 6;
            this.rdoErrorIcon2.UseVisualStyleBackColor = true;
            this.rdoErrorIcon2.CheckedChanged += new System.EventHandler(this.LevelChanged);
            // 
            // rdoErrorIcon1
            // 
            this.rdoErrorIcon1.Image = global::ServerManager.Lib.Properties.Resources.information_alpha;
            this.rdoErrorIcon1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rdoErrorIcon1.Location = new System.Drawing.Point(88, 50);
            this.rdoErrorIcon1.Name = "rdoErrorIcon1";
            this.rdoErrorIcon1.Size = new System.Drawing.Size(40, 24);
            this.rdoErrorIcon1.TabIndex = 5;
            this.rdoErrorIcon1.UseVisualStyleBackColor = true;
            this.rdoErrorIcon1.CheckedChanged += new System.EventHandler(this.LevelChanged);
            // 
            // txtEventId
            // 
            this.txtEventId.Location = new System.Drawing.Point(88, 98);
            this.txtEventId.Name = "txtEventId";
            this.txtEventId.Size = new System.Drawing.Size(56, 20);
            this.txtEventId.TabIndex = 12;
            this.txtEventId.TextChanged += new System.EventHandler(this.txtEventId_TextChanged);
            // 
            // txtCategory
            // 
            this.txtCategory.Location = new System.Drawing.Point(88, 122);
            this.txtCategory.Name = "txtCategory";
            this.txtCategory.Size = new System.Drawing.Size(56, 20);
            this.txtCategory.TabIndex = 14;
            this.txtCategory.TextChanged += new System.EventHandler(this.txtCategory_TextChanged);
            // 
            // lblComputer
            // 
            this.lblComputer.AutoSize = true;
            this.lblComputer.Location = new System.Drawing.Point(23, 5);
            this.lblComputer.Name = "lblComputer";
            this.lblComputer.Size = new System.Drawing.Size(55, 13);
            this.lblComputer.TabIndex = 0;
            this.lblComputer.Text = "&Computer:";
            // 
            // txtComputer
            // 
            this.txtComputer.Location = new System.Drawing.Point(88, 2);
            this.txtComputer.Name = "txtComputer";
            this.txtComputer.Size = new System.Drawing.Size(200, 20);
            this.txtComputer.TabIndex = 1;
            this.txtComputer.TextChanged += new System.EventHandler(this.txtComputer_TextChanged);
            // 
            // btnSourceTag
            // 
            this.btnSourceTag.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSourceTag.Location = new System.Drawing.Point(328, 72);
            this.btnSourceTag.Name = "btnSourceTag";
            this.btnSourceTag.Size = new System.Drawing.Size(72, 24);
            this.btnSourceTag.TabIndex = 10;
            this.btnSourceTag.Text = "<Var>";
            this.btnSourceTag.UseVisualStyleBackColor = true;
            this.btnSourceTag.Click += new System.EventHandler(this.btnSourceTag_Click);
            // 
            // lblLevel
            // 
            this.lblLevel.AutoSize = true;
            this.lblLevel.Location = new System.Drawing.Point(42, 53);
            this.lblLevel.Name = "lblLevel";
            this.lblLevel.Size = new System.Drawing.Size(36, 13);
            this.lblLevel.TabIndex = 4;
            this.lblLevel.Text = "Le&vel:";
            // 
            // EventLogEntryCfgCtrl
            // 
            this.Controls.Add(this.rdoErrorIcon3);
            this.Controls.Add(this.lblLevel);
            this.Controls.Add(this.btnSourceTag);
            this.Controls.Add(this.rdoErrorIcon2);
            this.Controls.Add(this.rdoErrorIcon1);
            this.Controls.Add(this.txtComputer);
            this.Controls.Add(this.lblComputer);
            this.Controls.Add(this.txtCategory);
            this.Controls.Add(this.txtEventId);
            this.Controls.Add(this.txtMsg);
            this.Controls.Add(this.txtSource);
            this.Controls.Add(this.lblSource);
            this.Controls.Add(this.cbxLog);
            this.Controls.Add(this.lblLogName);
            this.Controls.Add(this.lblErrorCategory);
            this.Controls.Add(this.lblErrorEventId);
            this.Controls.Add(this.btnMsg);
            this.Controls.Add(this.lblErrorMsg);
            this.Name = "EventLogEntryCfgCtrl";
            this.Size = new System.Drawing.Size(400, 280);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        
    }
}
