/*
 * Edits the frequency part of a schedule range: the frequency type, the minute or hour step, and
 * the day/time settings handed to the embedded DayTimeXCfgCtrl. Assigning Value loads a config
 * into the controls while the initialized flag is false, so handlers that fire during loading
 * write nothing back. After loading, each handler copies its control's value into that same config
 * object and raises ValueChanged. Errors go to CBMessageBox.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Schedules
{
    public class ScheduleRangeCtrl : CBCtrl
    {
        #region Variables
        /// <summary>
        /// False until a non-null Value has been loaded; handlers check it so edits made before
        /// then, or made by the loading code itself, neither touch cfg nor raise ValueChanged.
        /// </summary>
        private bool initialized;
        private ScheduleRangeCfg cfg;
        #endregion

        #region Constructors
        public ScheduleRangeCtrl()
        {
            InitializeComponent();

            //Frequency combobox
            cbxType.Items.Add(FrequencyTypes.Minutes);
            cbxType.Items.Add(FrequencyTypes.Hourly);
            cbxType.Items.Add(FrequencyTypes.Daily);
            cbxType.Items.Add(FrequencyTypes.Weekly);
        }
        #endregion

        #region Properties
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ScheduleRangeCfg Value
        {
            get { return cfg; }
            set
            {
                // A null value is ignored, leaving the earlier config and the control contents in
                // place.
                if (value == null)
                    return;

                cfg = value;
                initialized = false;

                // When this changes the selection it runs cbxType_SelectedIndexChanged, which
                // switches the panels even though initialized is false.
                cbxType.SelectedItem = cfg.FrequencyType;
                cbxMin.Text = cfg.EveryXMinutes
                    .ToString();
                txtEveryXHours.Text = cfg.EveryXHours
                    .ToString();
                dtx.SetValue(cfg.DayTimeXCfg);

                initialized = true;
            }
        }
        #endregion

        #region Events
        public delegate void ValueChangedHandler();
        public event ValueChangedHandler ValueChanged;
        #endregion

        #region Control Events
        private void cbxType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only Minutes and Hourly have their own panel; Daily, Weekly and any other type hide
            // both, and the two panels occupy the same spot below the type box.
            switch ((FrequencyTypes)cbxType.SelectedItem)
            {
                case FrequencyTypes.Minutes:
                    pnlHourly.Visible = false;
                    pnlMinutes.Visible = true;
                    break;

                case FrequencyTypes.Hourly:
                    pnlMinutes.Visible = false;
                    pnlHourly.Visible = true;
                    break;

                default:
                    pnlMinutes.Visible = false;
                    pnlHourly.Visible = false;
                    break;
            }

            // Panel visibility is updated before this check so that loading a config also shows
            // the matching panel.
            if (!initialized)
                return;

            try
            {
                cfg.FrequencyType = (FrequencyTypes)cbxType.SelectedItem;
                if (ValueChanged != null)
                    ValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
        private void cbxMin_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                int value;
                // The minute step is stored only when the text parses within 1 to 30; the list
                // offers 5, 10, 15, 20 and 30.
                if (CBControl.Int32Parse(cbxMin.Text, 1, 30, out value))
                {
                    cfg.EveryXMinutes = (byte)value;
                    if (ValueChanged != null)
                        ValueChanged();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
        private void txtEveryXHours_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                int value;
                // Accepts 1 to 168 hours, which still fits the byte cast below; text that fails
                // the parse is left unsaved and raises nothing.
                if (CBControl.Int32Parse(txtEveryXHours.Text, 1, 168, out value))
                {
                    cfg.EveryXHours = (byte)value;
                    if (ValueChanged != null)
                        ValueChanged();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

        }
        /// <summary>
        /// Only forwards the notification; nothing is copied into cfg here.
        /// </summary>
        private void dtx_ValueChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                if (ValueChanged != null)
                    ValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
        #endregion

        #region Designer
        private IContainer components;
        private DayTimeXCfgCtrl dtx;
        private Label lblType;
        private ComboBox cbxType;
        private Panel pnlMinutes;
        private Label lblMin1;
        private ComboBox cbxMin;
        private Label lblMin2;
        private Panel pnlHourly;
        private Label lblHourly2;
        private CBTextBox txtEveryXHours;
        private Label lblHourly1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblType = new Label();
            this.cbxType = new ComboBox();
            this.pnlMinutes = new Panel();
            this.lblMin1 = new Label();
            this.cbxMin = new ComboBox();
            this.lblMin2 = new Label();
            this.pnlHourly = new Panel();
            this.lblHourly2 = new Label();
            this.txtEveryXHours = new CBTextBox();
            this.lblHourly1 = new Label();
            this.dtx = new DayTimeXCfgCtrl();
            this.pnlMinutes.SuspendLayout();
            this.pnlHourly.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.Location = new Point(18, 4);
            this.lblType.Name = "lblType";
            this.lblType.Size = new Size(60, 13);
            this.lblType.TabIndex = 0;
            this.lblType.Text = "&Frequency:";
            // 
            // cbxType
            // 
            this.cbxType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxType.FormattingEnabled = true;
            this.cbxType.Location = new Point(88, 0);
            this.cbxType.Name = "cbxType";
            this.cbxType.Size = new Size(120, 21);
            this.cbxType.TabIndex = 1;
            this.cbxType.SelectedIndexChanged += new EventHandler(this.cbxType_SelectedIndexChanged);
            // 
            // pnlMinutes
            // 
            this.pnlMinutes.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlMinutes.Controls.Add(this.lblMin1);
            this.pnlMinutes.Controls.Add(this.cbxMin);
            this.pnlMinutes.Controls.Add(this.lblMin2);
            this.pnlMinutes.Location = new Point(0, 32);
            this.pnlMinutes.Name = "pnlMinutes";
            this.pnlMinutes.Size = new Size(400, 24);
            this.pnlMinutes.TabIndex = 3;
            this.pnlMinutes.Visible = false;
            // 
            // lblMin1
            // 
            this.lblMin1.AutoSize = true;
            this.lblMin1.Location = new Point(0, 3);
            this.lblMin1.Name = "lblMin1";
            this.lblMin1.Size = new Size(78, 13);
            this.lblMin1.TabIndex = 13;
            this.lblMin1.Text = "&Execute every:";
            // 
            // cbxMin
            // 
            this.cbxMin.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxMin.Items.AddRange(new object[] { "5", "10", "15", "20", "30" });
            this.cbxMin.Location = new Point(88, 0);
            this.cbxMin.Name = "cbxMin";
            this.cbxMin.Size = new Size(48, 21);
            this.cbxMin.TabIndex = 14;
            this.cbxMin.SelectedIndexChanged += new EventHandler(this.cbxMin_SelectedIndexChanged);
            // 
            // lblMin2
            // 
            this.lblMin2.AutoSize = true;
            this.lblMin2.Location = new Point(144, 3);
            this.lblMin2.Name = "lblMin2";
            this.lblMin2.Size = new Size(43, 13);
            this.lblMin2.TabIndex = 15;
            this.lblMin2.Text = "minutes";
            // 
            // pnlHourly
            // 
            this.pnlHourly.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlHourly.Controls.Add(this.lblHourly2);
            this.pnlHourly.Controls.Add(this.txtEveryXHours);
            this.pnlHourly.Controls.Add(this.lblHourly1);
            this.pnlHourly.Location = new Point(0, 32);
            this.pnlHourly.Name = "pnlHourly";
            this.pnlHourly.Size = new Size(400, 24);
            this.pnlHourly.TabIndex = 4;
            this.pnlHourly.Visible = false;
            // 
            // lblHourly2
            // 
            this.lblHourly2.AutoSize = true;
            this.lblHourly2.Location = new Point(136, 3);
            this.lblHourly2.Name = "lblHourly2";
            this.lblHourly2.Size = new Size(39, 13);
            this.lblHourly2.TabIndex = 4;
            this.lblHourly2.Text = "hour(s)";
            // 
            // txtEveryXHours
            // 
            this.txtEveryXHours.Location = new Point(88, 0);
            this.txtEveryXHours.Name = "txtEveryXHours";
            this.txtEveryXHours.Size = new Size(40, 20);
            this.txtEveryXHours.TabIndex = 3;
            this.txtEveryXHours.TextChanged += new EventHandler(this.txtEveryXHours_TextChanged);
            // 
            // lblHourly1
            // 
            this.lblHourly1.AutoSize = true;
            this.lblHourly1.Location = new Point(0, 3);
            this.lblHourly1.Name = "lblHourly1";
            this.lblHourly1.Size = new Size(78, 13);
            this.lblHourly1.TabIndex = 2;
            this.lblHourly1.Text = "Execute every:";
            // 
            // dtx
            // 
            this.dtx.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dtx.Location = new Point(88, 64);
            this.dtx.MinimumSize = new Size(0, 72);
            this.dtx.Name = "dtx";
            this.dtx.Size = new Size(312, 224);
            this.dtx.TabIndex = 7;
            this.dtx.ValueChanged += new EventHandler(this.dtx_ValueChanged);
            // 
            // ScheduleRangeCtrl
            // 
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.cbxType);
            this.Controls.Add(this.dtx);
            this.Controls.Add(this.pnlHourly);
            this.Controls.Add(this.pnlMinutes);
            this.Name = "ScheduleRangeCtrl";
            this.Size = new Size(400, 288);
            this.pnlMinutes.ResumeLayout(false);
            this.pnlMinutes.PerformLayout();
            this.pnlHourly.ResumeLayout(false);
            this.pnlHourly.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
