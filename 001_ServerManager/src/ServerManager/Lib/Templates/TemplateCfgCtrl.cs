using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates
{
    /// <summary>
    /// Hosts the editor of the templates' type (BaseTemplateTypeCfg.CreateCfgCtrl) and hands the
    /// templates, validation and change events through to it. The editor is made again when the
    /// type of the templates changes.
    /// </summary>
    public class TemplateCfgCtrl : CBCtrl
    {
        private Dats dats;
        private List<TemplateCfg> cfgs = new List<TemplateCfg>();
        private BaseTemplateCfgCtrl ctrl;
        private TemplateTypes ctrlType = TemplateTypes.None;

        public event EventHandler ValueChanged;

        public void Initialize(Dats dats)
        {
            this.dats = dats;
        }

        /// <summary>
        /// The editor now shown, or null while no template is set.
        /// </summary>
        [Browsable(false)]
        public BaseTemplateCfgCtrl BaseTemplateCfgCtrl
        {
            get { return ctrl; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<TemplateCfg> Values
        {
            get { return cfgs; }
            set
            {
                cfgs = value ?? new List<TemplateCfg>();
                if (cfgs.Count == 0 || cfgs[0].BaseCfg == null)
                {
                    RemoveCtrl();
                    return;
                }

                TemplateTypes type = cfgs[0].BaseCfg.Type;
                if (ctrl == null || ctrlType != type)
                {
                    RemoveCtrl();
                    ctrl = cfgs[0].BaseCfg.CreateCfgCtrl();
                    ctrlType = type;
                    ctrl.Dock = DockStyle.Fill;
                    ctrl.Initialize(dats);
                    ctrl.ValueChanged += OnValueChanged;
                    Controls.Add(ctrl);
                }

                ctrl.Values = cfgs;
            }
        }

        public void ValidateConfiguration()
        {
            if (ctrl != null)
                ctrl.ValidateConfiguration();
        }

        private void RemoveCtrl()
        {
            if (ctrl == null)
                return;
            ctrl.ValueChanged -= OnValueChanged;
            Controls.Remove(ctrl);
            ctrl.Dispose();
            ctrl = null;
            ctrlType = TemplateTypes.None;
        }

        private void OnValueChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);
        }
    }
}
