using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates
{
    /// <summary>
    /// The General tab of a scanning template: name, description, enabled state and the
    /// schedules it scans on. The schedules are only editable while the template is enabled.
    /// </summary>
    public class GeneralScanCtrl : CBCtrl
    {
        bool initialized;
        List<TemplateCfg> templateCfgs = new List<TemplateCfg>();

        private GeneralCtrl generalCtrl;
        private SchedulesCtrl schedulesCtrl;

        public event EventHandler ValueChanged;

        public GeneralScanCtrl()
        {
            InitializeComponent();
        }

        public void Initialize(Dats dats)
        {
            generalCtrl.Initialize(dats);
            schedulesCtrl.Initialize(dats);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<TemplateCfg> Values
        {
            set
            {
                templateCfgs = value ?? new List<TemplateCfg>();
                initialized = false;
                generalCtrl.Values = templateCfgs;
                schedulesCtrl.Values = templateCfgs.Select(i => i.BaseCfg.SchedulesCfg).ToList();
                schedulesCtrl.Enabled = generalCtrl.EnabledCheckState != CheckState.Unchecked;
                initialized = true;
            }
        }

        /// <summary>
        /// False hides the schedule used while the monitor is failing.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowTriggerSchedule
        {
            get { return schedulesCtrl.ShowTriggerSchedule; }
            set { schedulesCtrl.ShowTriggerSchedule = value; }
        }

        void OnValueChanged(object sender, EventArgs e)
        {
            schedulesCtrl.Enabled = generalCtrl.EnabledCheckState != CheckState.Unchecked;
            if (!initialized)
                return;
            if (ValueChanged != null)
                ValueChanged(this, e);
        }

        private void InitializeComponent()
        {
            this.generalCtrl = new GeneralCtrl();
            this.schedulesCtrl = new SchedulesCtrl();
            this.SuspendLayout();
            this.generalCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.generalCtrl.Location = new System.Drawing.Point(0, 0);
            this.generalCtrl.Size = new System.Drawing.Size(408, 224);
            this.generalCtrl.TabIndex = 0;
            this.generalCtrl.ValueChanged += new EventHandler(this.OnValueChanged);
            this.schedulesCtrl.Location = new System.Drawing.Point(16, 232);
            this.schedulesCtrl.Size = new System.Drawing.Size(384, 96);
            this.schedulesCtrl.TabIndex = 1;
            this.schedulesCtrl.ValueChanged += new EventHandler(this.OnValueChanged);
            this.Controls.Add(this.generalCtrl);
            this.Controls.Add(this.schedulesCtrl);
            this.Name = "GeneralScanCtrl";
            this.Size = new System.Drawing.Size(408, 328);
            this.ResumeLayout(false);
        }
    }
}
