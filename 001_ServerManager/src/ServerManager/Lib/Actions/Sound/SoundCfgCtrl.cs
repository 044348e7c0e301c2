using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Actions.Sound
{
    /// <summary>
    /// Edits a sound action: the sound file (a name in the service's sound folder) and the
    /// computers whose clients play it.
    /// </summary>
    public class SoundCfgCtrl : BaseHostsActionCfgCtrl
    {
        private SoundCfg cfg;
        private readonly TextBox txtFileName = new TextBox();

        public SoundCfgCtrl()
            : base(36)
        {
            Controls.Add(new Label { Text = "Sound &file:", Location = new Point(0, 3), AutoSize = true });
            txtFileName.SetBounds(90, 0, 300, 21);
            Controls.Add(txtFileName);
            Size = new Size(400, 170);
            txtFileName.TextChanged += txtFileName_TextChanged;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseActionCfg Value
        {
            get { return cfg; }
            set
            {
                base.Value = value;
                cfg = (SoundCfg)value;
                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        protected override void PopulateControls()
        {
            if (cfg == null)
                return;
            txtFileName.Text = cfg.FileName;
            PopulateHosts(cfg);
        }

        public override void ValidateConfiguration(ref Control errorCtrl)
        {
            if (String.IsNullOrEmpty(txtFileName.Text.Trim()))
            {
                errorCtrl = txtFileName;
                throw new Exception("Please specify the file to play.");
            }
        }

        private void txtFileName_TextChanged(object sender, EventArgs e)
        {
            if (!initialized || cfg == null)
                return;
            try
            {
                cfg.FileName = txtFileName.Text.Trim();
                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
    }
}
