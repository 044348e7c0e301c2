/*
 * Edits a ConfigXmlCfg through a port box, a bind address box, an encrypt checkbox and a key box.
 * Assigning Value copies the config into the controls. Each change handler then writes one field
 * back into that same object and raises ValueChanged. While Value fills the controls, initialized
 * is false, so the change events fired by that filling neither write back nor raise ValueChanged.
 * Errors in handlers are shown in a message box instead of being thrown.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Ipc
{
    public partial class ConfigXmlCfgCtrl : CBCtrl
    {
        #region Events
        public event EventHandler ValueChanged;
        #endregion

        #region Member Variables
        private bool initialized;
        private ConfigXmlCfg cfg;
        #endregion

        #region Constructors
        public ConfigXmlCfgCtrl()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ConfigXmlCfg Value
        {
            get { return cfg; }

            set
            {
                cfg = value;

                // Must be cleared before PopulateControls and set after it. Otherwise every
                // assignment inside it would echo back into cfg and fire ValueChanged.
                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }
        #endregion

        #region Private Methods
        private void txtPort_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                ushort port;

                if (ushort.TryParse(txtPort.Text, out port))
                {
                    // TryParse already drops non-numbers and values above 65535, leaving cfg.Port
                    // unchanged without a message. Only 0 gets this far and is reported as an
                    // error.
                    if (port < 1)
                        throw new Exception(Resources.STR_USHORT_1_FF_ERROR);

                    cfg.Port = port;
                    OnValueChanged();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void txtBindAddress_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                cfg.BindAddress = txtBindAddress.Text;
                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void chkEncrypt_CheckedChanged(object sender, EventArgs e)
        {
            // Runs before the initialized check, so the key controls also follow the checkbox
            // while Value is being populated.
            lblKey.Enabled = txtKey.Enabled = chkEncrypt.Checked;

            if (!initialized)
                return;

            try
            {
                cfg.Encrypt = chkEncrypt.Checked;
                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void txtKey_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                cfg.Key = txtKey.Text;
                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void PopulateControls()
        {
            txtPort.Text = cfg.Port.ToString();
            txtBindAddress.Text = cfg.BindAddress;
            chkEncrypt.Checked = cfg.Encrypt;
            txtKey.Text = cfg.Key;
        }

        private void OnValueChanged()
        {
            // Nothing is raised when no handler is attached.
            if (ValueChanged != null)
                ValueChanged(this, new EventArgs());
        }
        #endregion
    }
}
