using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Schedules;

namespace ServerManager.Lib.Templates
{
    /// <summary>
    /// The General tab of a real-time template: name, description, enabled state and the days and
    /// times it is not watched.
    /// </summary>
    public class GeneralRealTimeCtrl : CBCtrl
    {
        bool initialized;
        List<TemplateCfg> templateCfgs = new List<TemplateCfg>();

        private GeneralCtrl generalCtrl;
        private DayTimeXCfgCtrl dayTimeXCtrl;

        public event EventHandler ValueChanged;

        public GeneralRealTimeCtrl()
        {
            InitializeComponent();
        }

        public void Initialize(Dats dats)
        {
            generalCtrl.Initialize(dats);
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
                dayTimeXCtrl.SetValues(templateCfgs.Select(i => i.BaseCfg.DayTimeXCfg).ToList());
                dayTimeXCtrl.Enabled = generalCtrl.EnabledCheckState != CheckState.Unchecked;
                initialized = true;
            }
        }

        void OnValueChanged(object sender, EventArgs e)
        {
            dayTimeXCtrl.Enabled = generalCtrl.EnabledCheckState != CheckState.Unchecked;
            if (!initialized)
                return;
            if (ValueChanged != null)
                ValueChanged(this, e);
        }

        private void InitializeComponent()
        {
            this.generalCtrl = new GeneralCtrl();
            this.dayTimeXCtrl = new DayTimeXCfgCtrl();
            this.SuspendLayout();
            this.generalCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.generalCtrl.Location = new System.Drawing.Point(0, 0);
            this.generalCtrl.Size = new System.Drawing.Size(408, 224);
            this.generalCtrl.TabIndex = 0;
            this.generalCtrl.ValueChanged += new EventHandler(this.OnValueChanged);
            this.dayTimeXCtrl.Location = new System.Drawing.Point(16, 232);
            this.dayTimeXCtrl.Size = new System.Drawing.Size(368, 96);
            this.dayTimeXCtrl.TabIndex = 1;
            this.dayTimeXCtrl.ValueChanged += new EventHandler(this.OnValueChanged);
            this.Controls.Add(this.generalCtrl);
            this.Controls.Add(this.dayTimeXCtrl);
            this.Name = "GeneralRealTimeCtrl";
            this.Size = new System.Drawing.Size(408, 328);
            this.ResumeLayout(false);
        }
    }
}
