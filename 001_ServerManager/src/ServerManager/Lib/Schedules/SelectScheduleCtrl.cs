/*
 * Wraps a schedule picker with add, edit and delete buttons and reports each change of the chosen
 * schedule through ValueChanged. Initialize has to be called first, since it hands the Dats store
 * to the picker and keeps it for the schedule dialog and the delete helper. The Show flags do not
 * change what is listed; ValidateConfiguration reads them to reject a chosen schedule whose type
 * or frequency the caller does not accept. Each handler catches its own exceptions and shows them
 * in CBMessageBox.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Schedules
{
    public class SelectScheduleCtrl : CBCtrl
    {
        #region Variables
        /// <summary>
        /// Set only by Initialize; null until then, and passed as is to ScheduleCfgForm and
        /// DeleteObjectHelper.
        /// </summary>
        Dats dats;

        /// <summary>
        /// These flags start true and are read only by ValidateConfiguration, so by default every
        /// schedule type and frequency passes.
        /// </summary>
        bool showSeconds = true;
        bool showMinutes = true;
        bool showHourly = true;
        bool showDaily = true;
        bool showWeekly = true;
        bool showMonthly = true;
        bool showFixed = true;
        bool showRange = true;
        #endregion

        #region Events
        public event EventHandler ValueChanged;
        #endregion

        #region Constructors
        public SelectScheduleCtrl()
        {
            InitializeComponent();

            // Tells the picker the type of object it holds; the Value getter and the handlers cast
            // with as ScheduleCfg and treat anything else as no selection.
            cbx.ValueType = typeof(ScheduleCfg);
        }
        #endregion

        #region Initialize
        public void Initialize(Dats dats)
        {
            this.dats = dats;

            cbx.Initialize(dats);
        }
        #endregion

        #region Methods
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ScheduleCfg Value
        {
            get
            {
                // Anything that is not a ScheduleCfg, including no selection, comes back as null.
                ScheduleCfg cfg = cbx.Value as ScheduleCfg;
                if (cfg == null)
                    return null;
                return cfg;
            }
            set
            {
                // Clearing the selection also disables Delete and Properties, since both act on a
                // chosen schedule.
                if (value == null)
                {
                    cbx.Value = value;
                    btnDelete.Enabled = false;
                    btnProperties.Enabled = false;
                }
                else
                {
                    // The picker gets a new ScheduleCfg built from value and value.Dats rather
                    // than the instance passed in, and both buttons are enabled.
                    cbx.Value = new ScheduleCfg(value.Dats, value);
                    btnDelete.Enabled = true;
                    btnProperties.Enabled = true;
                }
            }
        }
        /// <summary>
        /// Each Show property has a designer default of true, so the designer writes it out only
        /// when it is set to false.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowSeconds
        {
            get { return showSeconds; }
            set { showSeconds = value; }
        }
        [DefaultValue(true)]
        public bool ShowMinutes
        {
            get { return showMinutes; }
            set { showMinutes = value; }
        }
        [DefaultValue(true)]
        public bool ShowHourly
        {
            get { return showHourly; }
            set { showHourly = value; }
        }
        [DefaultValue(true)]
        public bool ShowDaily
        {
            get { return showDaily; }
            set { showDaily = value; }
        }
        [DefaultValue(true)]
        public bool ShowWeekly
        {
            get { return showWeekly; }
            set { showWeekly = value; }
        }
        [DefaultValue(true)]
        public bool ShowMonthly
        {
            get { return showMonthly; }
            set { showMonthly = value; }
        }
        [DefaultValue(true)]
        public bool ShowFixed
        {
            get { return showFixed; }
            set { showFixed = value; }
        }
        [DefaultValue(true)]
        public bool ShowRange
        {
            get { return showRange; }
            set { showRange = value; }
        }
        /// <summary>
        /// Throws with a message for the user when nothing is chosen, when the schedule type is
        /// turned off, or when the flag for its frequency is false; returns normally otherwise.
        /// </summary>
        public void ValidateConfiguration()
        {
            ScheduleCfg cfg = Value;
            if (cfg == null)
                throw new Exception("Please select a schedule.");

            // Fixed schedules are checked against FixedCfg and Range schedules against RangeCfg;
            // any other schedule type passes without checks.
            switch (cfg.Type)
            {
                case ScheduleTypes.Fixed:
                    if (!showFixed)
                        throw new Exception("This function requires you to select a schedule range.");
                    // A frequency type without a case below is accepted.
                    switch (cfg.FixedCfg.FrequencyType)
                    {
                        case FrequencyTypes.Seconds:
                            if (!showSeconds)
                                throw new Exception("This function does not support the 'seconds' frequency.");
                            break;
                        case FrequencyTypes.Minutes:
                            if (!showMinutes)
                                throw new Exception("This function does not support the 'minutes' frequency.");
                            break;
                        case FrequencyTypes.Hourly:
                            if (!showHourly)
                                throw new Exception("This function does not support the 'hourly' frequency.");
                            break;
                        case FrequencyTypes.Daily:
                            if (!showDaily)
                                throw new Exception("This function does not support the 'daily' frequency.");
                            break;
                        case FrequencyTypes.Weekly:
                            if (!showWeekly)
                                throw new Exception("This function does not support the 'weekly' frequency.");
                            break;
                        case FrequencyTypes.Monthly:
                            if (!showMonthly)
                                throw new Exception("This function does not support the 'monthly' frequency.");
                            break;
                    }
                    break;
                case ScheduleTypes.Range:
                    // A range schedule is refused when ShowRange is false, and the message then
                    // asks for a fixed one, mirroring the fixed check above.
                    if (!showRange)
                        throw new Exception("This function requires you to select a fixed schedule.");
                    switch (cfg.RangeCfg.FrequencyType)
                    {
                        case FrequencyTypes.Seconds:
                            if (!showSeconds)
                                throw new Exception("This function does not support the 'seconds' frequency.");
                            break;
                        case FrequencyTypes.Minutes:
                            if (!showMinutes)
                                throw new Exception("This function does not support the 'minutes' frequency.");
                            break;
                        case FrequencyTypes.Hourly:
                            if (!showHourly)
                                throw new Exception("This function does not support the 'hourly' frequency.");
                            break;
                        case FrequencyTypes.Daily:
                            if (!showDaily)
                                throw new Exception("This function does not support the 'daily' frequency.");
                            break;
                        case FrequencyTypes.Weekly:
                            if (!showWeekly)
                                throw new Exception("This function does not support the 'weekly' frequency.");
                            break;
                        case FrequencyTypes.Monthly:
                            if (!showMonthly)
                                throw new Exception("This function does not support the 'monthly' frequency.");
                            break;
                    }
                    break;
            }
        }
        #endregion

        #region Control Events
        /// <summary>
        /// A value that is not a ScheduleCfg is reset to null and no ValueChanged is raised; a
        /// ScheduleCfg enables both buttons and is passed on to listeners with the original event
        /// args.
        /// </summary>
        private void cbx_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                ScheduleCfg cfg = cbx.Value as ScheduleCfg;
                if (cfg == null)
                {
                    cbx.Value = null;
                    return;
                }
                btnDelete.Enabled = true;
                btnProperties.Enabled = true;
                if (this.ValueChanged != null)
                    this.ValueChanged(this, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the dialog with no existing config; on OK the result is selected through
                // Value, which also enables both buttons, and then listeners are told.
                ScheduleCfgForm frm = new ScheduleCfgForm(dats, null);
                if (DialogResult.OK == frm.ShowDialog(this))
                {
                    Value = frm.Value;
                    if (this.ValueChanged != null)
                        this.ValueChanged(this, e);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnProperties_Click(object sender, EventArgs e)
        {
            try
            {
                // Throws into the catch below when nothing is chosen, so the user sees the message
                // in CBMessageBox.
                ScheduleCfg cfg = cbx.Value as ScheduleCfg;
                if (cfg == null)
                    throw new Exception("Please select the schedule to edit.");

                ScheduleCfgForm frm = new ScheduleCfgForm(dats, cfg);
                // Cancelling leaves the selection as it was and raises nothing.
                if (DialogResult.OK == frm.ShowDialog(this))
                {
                    Value = frm.Value;
                    if (this.ValueChanged != null)
                        this.ValueChanged(this, e);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                ScheduleCfg cfg = cbx.Value as ScheduleCfg;
                if (cfg == null)
                    throw new Exception("Please select the schedule to delete.");

                DeleteObjectHelper deleteHelper = new DeleteObjectHelper(dats);
                // The selection is cleared and listeners are told only when DeleteSchedule returns
                // true; otherwise nothing changes.
                if (deleteHelper.DeleteSchedule(null, cfg))
                {
                    Value = null;
                    if (ValueChanged != null)
                        ValueChanged(this, e);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
        #endregion

        #region Designer
        private IContainer components;
        private Button btnDelete;
        private Button btnAdd;
        private Button btnProperties;
        /// <summary>
        /// Holds the selected schedule; the three buttons sit to its right in the order Add,
        /// Properties, Delete.
        /// </summary>
        private SelectScheduleCtrlBase cbx;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnDelete = new Button();
            this.btnAdd = new Button();
            this.btnProperties = new Button();
            this.cbx = new SelectScheduleCtrlBase();
            this.SuspendLayout();
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnDelete.Enabled = false;
            this.btnDelete.Image = global::ServerManager.Lib.Properties.Resources.delete;
            this.btnDelete.Location = new Point(415, 0);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(24, 24);
            this.btnDelete.TabIndex = 4;
            this.btnDelete.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnAdd.Image = global::ServerManager.Lib.Properties.Resources.add_schedule;
            this.btnAdd.Location = new Point(367, 0);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(24, 24);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // btnProperties
            // 
            this.btnProperties.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnProperties.Enabled = false;
            this.btnProperties.Image = global::ServerManager.Lib.Properties.Resources.edit_schedule;
            this.btnProperties.Location = new Point(391, 0);
            this.btnProperties.Name = "btnProperties";
            this.btnProperties.Size = new Size(24, 24);
            this.btnProperties.TabIndex = 3;
            this.btnProperties.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnProperties.UseVisualStyleBackColor = true;
            this.btnProperties.Click += new EventHandler(this.btnProperties_Click);
            // 
            // cbx
            // 
            this.cbx.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cbx.Location = new Point(0, 0);
            this.cbx.Name = "cbx";
            this.cbx.Size = new Size(368, 24);
            this.cbx.TabIndex = 1;
            this.cbx.ValueChanged += new EventHandler(this.cbx_ValueChanged);
            // 
            // SelectScheduleCtrl
            // 
            this.Controls.Add(this.cbx);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnProperties);
            this.Controls.Add(this.btnDelete);
            this.Name = "SelectScheduleCtrl";
            this.Size = new Size(439, 24);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
