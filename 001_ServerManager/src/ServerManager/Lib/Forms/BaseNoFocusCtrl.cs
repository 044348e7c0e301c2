/*
 * Base control that stays out of tab navigation, with TabStop and TabIndex hidden from the
 * property grid and TabIndex not serialized by the designer.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace ServerManager.Lib.Forms
{
    public class BaseNoFocusCtrl : CBCtrl
    {
        public BaseNoFocusCtrl()
        {
        }

        [AmbientValue(false)]
        [DefaultValue(false)]
        [Browsable(false)]
        public new bool TabStop
        {
            get { return base.TabStop;}
            // Discards the assigned value and always stores false, so setting TabStop through this
            // type never turns tabbing on.
            set { base.TabStop = false; }
        }

        [AmbientValue(0)]
        [DefaultValue(0)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new int TabIndex
        {
            get { return base.TabIndex; }
            set { base.TabIndex = value; }
        }
    }
}
