/*
 * Edits the general, execution-method and schedule settings of one or more templates at once. The
 * Values setter takes the template list and collects each template's BaseCfg into cfgs. It then
 * fills the child controls with initialized cleared, so events raised during filling don't reach
 * ValueChanged. After that, child-control edits and combo changes go through the two handlers,
 * which update panel state and raise ValueChanged again. The combo writes the Scan flag straight
 * into every held BaseCfg, so one choice applies to all the templates passed in.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Schedules;

namespace ServerManager.Lib.Templates
{
    public class GeneralRealTimeScanCtrl : CBCtrl
    {
        #region ...Variables...
        /// <summary>
        /// False until the first Values set finishes and again while PopulateControls runs. During
        /// that time the handlers still fix panel enabling and visibility, but they neither write
        /// Scan nor raise ValueChanged.
        /// </summary>
        bool initialized;
        List<TemplateCfg> templateCfgs;
        /// <summary>
        /// Holds the BaseCfg of each template in templateCfgs, in the same order. The combo, the
        /// schedules control and the real-time control all edit these objects.
        /// </summary>
        List<BaseTemplateTypeCfg> cfgs;
        Dat.Dats dats;
        #endregion

        #region ...Constructors...
        
        public GeneralRealTimeScanCtrl()
        {            
            InitializeComponent();
        }
        #endregion

        #region ...Events...
        public event EventHandler ValueChanged;
        #endregion

        #region ...Properties...
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<TemplateCfg> Values
        {
            // Write-only. A null list is replaced by an empty one, so every child control gets an
            // empty list rather than null.
            set
            {
                templateCfgs = value;
                if (templateCfgs == null)
                {
                    templateCfgs = new List<TemplateCfg>();
                }

                IEnumerable<BaseTemplateTypeCfg> query = from i in templateCfgs select i.BaseCfg;
                cfgs = query.ToList();

                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        [DefaultValue(true)]
        public bool ShowTriggerSchedule
        {
            get { return schedulesCtrl.ShowTriggerSchedule; }
            set { schedulesCtrl.ShowTriggerSchedule = value; }
        }
        #endregion

        #region ...Event Handlers...

        void OnValueChanged(object sender, EventArgs e)
        {
            // The schedule panel is disabled only when the general enabled box is Unchecked.
            // Checked and Indeterminate both leave it usable.
            pnlSchedule.Enabled = generalCtrl.EnabledCheckState != CheckState.Unchecked;

            if (!initialized)
            {
                return;
            }

            try
            {
                // Fire that function!
                if (this.ValueChanged != null)
                {
                    this.ValueChanged(this, e);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        void cbxMonitorType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Visibility follows the selection even while populating: 0 shows the schedules, 1
            // shows the real-time panel, and -1 (nothing selected) hides both.
            switch (cbxMonitorType.SelectedIndex)
            {
                case 0:
                    pnlRealTime.Visible = false;
                    schedulesCtrl.Visible = true;
                    break;
                case 1:
                    schedulesCtrl.Visible = false;
                    pnlRealTime.Visible = true;
                    break;
                default:
                    pnlRealTime.Visible = false;
                    schedulesCtrl.Visible = false;
                    break;
            }

            if (!initialized)
            {
                return;
            }

            try
            {
                // Index 0 is the Scan entry, so every config gets Scan = true; index 1 is the
                // real-time entry, so every config gets Scan = false. Any other index leaves the
                // flags alone but still raises ValueChanged.
                if(cbxMonitorType.SelectedIndex == 0)
                {
                    foreach(BaseTemplateTypeCfg cfg in cfgs)
                    {
                        cfg.Scan = true;
                    }
                }
                else if(cbxMonitorType.SelectedIndex == 1)
                {
                    foreach (BaseTemplateTypeCfg cfg in cfgs)
                    {
                        cfg.Scan = false;
                    }
                }

                // Fire that function!
                if (this.ValueChanged != null)
                {
                    this.ValueChanged(this, e);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
        #endregion

        #region ...Methods...
        /// <summary>
        /// Hands dats to the schedules control and keeps the reference in the dats field.
        /// </summary>
        public void Initialize(Dat.Dats dats)
        {
            this.dats = dats;
            this.schedulesCtrl.Initialize(dats);
        }






        /// <summary>
        /// Runs only from the Values setter with initialized false. Any SelectedIndexChanged raised
        /// by setting the combo therefore only adjusts visibility and doesn't touch Scan.
        /// </summary>
        void PopulateControls()
        {

            //=== Enabled General
            this.generalCtrl.Values = templateCfgs;
            // Set directly so the panel matches the loaded values whether or not generalCtrl
            // raises ValueChanged while it is filled.
            pnlSchedule.Enabled = generalCtrl.EnabledCheckState != CheckState.Unchecked;

            //=== Monitor Type
            CBControl.SetComboBox((
                from i in cfgs 
                select !i.Scan).ToList(), cbxMonitorType);
            
           


            // Schedules
            IEnumerable<SchedulesCfg> query = from i in cfgs select i.SchedulesCfg;
            // The schedules control and the day-time control each get lists built in cfgs order,
            // one entry per template.
            this.schedulesCtrl.Values = query.ToList<SchedulesCfg>();

            IEnumerable<DayTimeXCfg> query2 = from i in cfgs select i.DayTimeXCfg;
            this.dayTimeXCtrl.SetValues(query2.ToList());
        }
        #endregion

        #region ...Designer Code...
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private SchedulesCtrl schedulesCtrl;
        private GeneralCtrl generalCtrl;
        private DayTimeXCfgCtrl dayTimeXCtrl;
        private ComboBox cbxMonitorType;
        private Label lblExecutionMethod;
        private Panel pnlRealTime;
        private Label lblFrequency;
        private Panel pnlSchedule;
        private Label label1;
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbxMonitorType = new System.Windows.Forms.ComboBox();
            this.lblExecutionMethod = new System.Windows.Forms.Label();
            this.pnlRealTime = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.lblFrequency = new System.Windows.Forms.Label();
            this.dayTimeXCtrl = new ServerManager.Lib.Schedules.DayTimeXCfgCtrl();
            this.pnlSchedule = new System.Windows.Forms.Panel();
            this.schedulesCtrl = new ServerManager.Lib.Templates.SchedulesCtrl();
            this.generalCtrl = new ServerManager.Lib.Templates.GeneralCtrl();
            this.pnlRealTime.SuspendLayout();
            this.pnlSchedule.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbxMonitorType
            // 
            this.cbxMonitorType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxMonitorType.FormattingEnabled = true;
            this.cbxMonitorType.Items.AddRange(new object[] {
            "Scan",
            "Real-Time (requires dedicated thread)"});
            this.cbxMonitorType.Location = new System.Drawing.Point(112, 0);
            this.cbxMonitorType.Name = "cbxMonitorType";
            this.cbxMonitorType.Size = new System.Drawing.Size(208, 21);
            this.cbxMonitorType.TabIndex = 1;
            this.cbxMonitorType.SelectedIndexChanged += new System.EventHandler(this.cbxMonitorType_SelectedIndexChanged);
            // 
            // lblExecutionMethod
            // 
            this.lblExecutionMethod.AutoSize = true;
            this.lblExecutionMethod.Location = new System.Drawing.Point(0, 3);
            this.lblExecutionMethod.Name = "lblExecutionMethod";
            this.lblExecutionMethod.Size = new System.Drawing.Size(95, 13);
            this.lblExecutionMethod.TabIndex = 0;
            this.lblExecutionMethod.Text = "Execution &method:";
            // 
            // pnlRealTime
            // 
            this.pnlRealTime.Controls.Add(this.label1);
            this.pnlRealTime.Controls.Add(this.lblFrequency);
            this.pnlRealTime.Controls.Add(this.dayTimeXCtrl);
            this.pnlRealTime.Location = new System.Drawing.Point(0, 32);
            this.pnlRealTime.Name = "pnlRealTime";
            this.pnlRealTime.Size = new System.Drawing.Size(384, 120);
            this.pnlRealTime.TabIndex = 3;
            this.pnlRealTime.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(112, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Real-Time";
            // 
            // lblFrequency
            // 
            this.lblFrequency.AutoSize = true;
            this.lblFrequency.Location = new System.Drawing.Point(0, 0);
            this.lblFrequency.Name = "lblFrequency";
            this.lblFrequency.Size = new System.Drawing.Size(107, 13);
            this.lblFrequency.TabIndex = 0;
            this.lblFrequency.Text = "Execution &frequency:";
            // 
            // dayTimeXCtrl
            // 
            this.dayTimeXCtrl.Location = new System.Drawing.Point(16, 24);
            this.dayTimeXCtrl.Name = "dayTimeXCtrl";
            this.dayTimeXCtrl.Size = new System.Drawing.Size(368, 96);
            this.dayTimeXCtrl.TabIndex = 1;
            this.dayTimeXCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // pnlSchedule
            // 
            this.pnlSchedule.Controls.Add(this.cbxMonitorType);
            this.pnlSchedule.Controls.Add(this.lblExecutionMethod);
            this.pnlSchedule.Controls.Add(this.schedulesCtrl);
            this.pnlSchedule.Controls.Add(this.pnlRealTime);
            this.pnlSchedule.Enabled = false;
            this.pnlSchedule.Location = new System.Drawing.Point(16, 224);
            this.pnlSchedule.Name = "pnlSchedule";
            this.pnlSchedule.Size = new System.Drawing.Size(384, 152);
            this.pnlSchedule.TabIndex = 8;
            // 
            // schedulesCtrl
            // 
            this.schedulesCtrl.Location = new System.Drawing.Point(0, 32);
            this.schedulesCtrl.Name = "schedulesCtrl";
            this.schedulesCtrl.Size = new System.Drawing.Size(384, 96);
            this.schedulesCtrl.TabIndex = 2;
            this.schedulesCtrl.Visible = false;
            this.schedulesCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // generalCtrl
            // 
            this.generalCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.generalCtrl.Location = new System.Drawing.Point(0, 0);
            this.generalCtrl.Name = "generalCtrl";
            this.generalCtrl.Size = new System.Drawing.Size(408, 224);
            this.generalCtrl.TabIndex = 0;
            this.generalCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // GeneralRealTimeScanCtrl
            // 
            this.Controls.Add(this.pnlSchedule);
            this.Controls.Add(this.generalCtrl);
            this.Name = "GeneralRealTimeScanCtrl";
            this.Size = new System.Drawing.Size(408, 376);
            this.pnlRealTime.ResumeLayout(false);
            this.pnlRealTime.PerformLayout();
            this.pnlSchedule.ResumeLayout(false);
            this.pnlSchedule.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
    }
}
