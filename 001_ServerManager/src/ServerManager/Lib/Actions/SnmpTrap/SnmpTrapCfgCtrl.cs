using System;
using System.ComponentModel;
using System.Windows.Forms;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Actions.SnmpTrap
{
    /// <summary>
    /// Edits an SNMP trap action: receiver, port, community, trap OID and message.
    /// </summary>
    public class SnmpTrapCfgCtrl : BaseActionCfgCtrl
    {
        private SnmpTrapCfg cfg;

        private readonly TextBox txtHost = new TextBox();
        private readonly TextBox txtPort = new TextBox();
        private readonly TextBox txtCommunity = new TextBox();
        private readonly TextBox txtOid = new TextBox();
        private readonly TextBox txtMessage = new TextBox();
        private readonly Button btnMessage = new Button();

        public SnmpTrapCfgCtrl()
        {
            AddRow("Receiver:", txtHost, 0);
            AddRow("Port:", txtPort, 1);
            AddRow("Community:", txtCommunity, 2);
            AddRow("Trap OID:", txtOid, 3);
            AddRow("Message:", txtMessage, 4);
            txtPort.Width = 60;
            txtMessage.Multiline = true;
            txtMessage.ScrollBars = ScrollBars.Vertical;
            txtMessage.Height = 80;
            btnMessage.Text = "...";
            btnMessage.SetBounds(txtMessage.Right + 4, txtMessage.Top, 28, 23);
            btnMessage.Click += (s, e) => InsertTag(txtMessage, replacementTag);
            Controls.Add(btnMessage);
            Size = new System.Drawing.Size(360, txtMessage.Bottom + 4);

            txtHost.TextChanged += (s, e) => Set(cfg == null || cfg.Host == txtHost.Text, () => cfg.Host = txtHost.Text);
            txtCommunity.TextChanged += (s, e) => Set(cfg == null || cfg.Community == txtCommunity.Text, () => cfg.Community = txtCommunity.Text);
            txtOid.TextChanged += (s, e) => Set(cfg == null || cfg.Oid == txtOid.Text.Trim(), () => cfg.Oid = txtOid.Text.Trim());
            txtMessage.TextChanged += (s, e) => Set(cfg == null || cfg.Message == txtMessage.Text, () => cfg.Message = txtMessage.Text);
            txtPort.TextChanged += (s, e) =>
            {
                ushort port;
                if (UInt16.TryParse(txtPort.Text, out port))
                {
                    Set(cfg == null || cfg.Port == port, () => cfg.Port = port);
                }
            };
        }

        private void AddRow(string text, TextBox txt, int row)
        {
            Label lbl = new Label();
            lbl.Text = text;
            lbl.AutoSize = true;
            lbl.Location = new System.Drawing.Point(0, row * 27 + 3);
            txt.SetBounds(90, row * 27, 230, 20);
            Controls.Add(lbl);
            Controls.Add(txt);
        }

        /// <summary>
        /// Writes a change back once the controls hold the configuration's values; setting the
        /// same value again, as PopulateControls does, raises nothing.
        /// </summary>
        private void Set(bool same, Action write)
        {
            if (!initialized || same)
            {
                return;
            }
            try
            {
                write();
                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseActionCfg Value
        {
            get { return cfg; }
            set
            {
                base.Value = value;
                cfg = (SnmpTrapCfg)value;
                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        public override void ValidateConfiguration(ref Control errorCtrl)
        {
            ushort port;
            if (!UInt16.TryParse(txtPort.Text, out port) || port == 0)
            {
                errorCtrl = txtPort;
                throw new Exception("Please specify a port from 1 to 65535.");
            }
            try
            {
                cfg.ValidateConfiguration();
            }
            catch
            {
                errorCtrl = String.IsNullOrEmpty(cfg.Host) ? txtHost : txtOid;
                throw;
            }
        }

        protected override void PopulateControls()
        {
            if (cfg == null)
            {
                return;
            }
            txtHost.Text = cfg.Host;
            txtPort.Text = cfg.Port.ToString();
            txtCommunity.Text = cfg.Community;
            txtOid.Text = cfg.Oid;
            txtMessage.Text = cfg.Message;
            btnMessage.Visible = replacementTag != null;
        }
    }
}
