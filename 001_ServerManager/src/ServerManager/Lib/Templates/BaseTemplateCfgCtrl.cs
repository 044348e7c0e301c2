using System;
using System.Collections.Generic;
using System.ComponentModel;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates
{
    /// <summary>
    /// Base of the per-type template editors. An editor shows one template (Value) or several at
    /// once (Values); each change is written to every template in cfgs and raises ValueChanged.
    /// </summary>
    public class BaseTemplateCfgCtrl : CBCtrl
    {
        protected Dats dats;
        protected List<TemplateCfg> cfgs = new List<TemplateCfg>();
        /// <summary>
        /// False while the controls are being filled, so their handlers write nothing back.
        /// </summary>
        protected bool initialized;

        public event EventHandler ValueChanged;

        public virtual void Initialize(Dats dats)
        {
            this.dats = dats;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual List<TemplateCfg> Values
        {
            get { return cfgs; }
            set { cfgs = value ?? new List<TemplateCfg>(); }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual TemplateCfg Value
        {
            get { return cfgs.Count > 0 ? cfgs[0] : null; }
            set
            {
                cfgs = new List<TemplateCfg>();
                if (value != null)
                    cfgs.Add(value);
            }
        }

        /// <summary>
        /// Throws when a template's settings cannot be used.
        /// </summary>
        public virtual void ValidateConfiguration()
        {
            foreach (TemplateCfg cfg in cfgs)
                cfg.ValidateConfiguration();
        }

        protected void OnValueChanged()
        {
            OnValueChanged(this, EventArgs.Empty);
        }

        protected void OnValueChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(sender, e);
        }
    }
}
