using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Actions.Syslog
{
    /// <summary>
    /// Edits a syslog action: the syslog server and port, the facility and priority, and the
    /// message with its replacement tags.
    /// </summary>
    public class SyslogCfgCtrl : BaseActionCfgCtrl
    {
        private SyslogCfg cfg;
        private readonly TextBox txtHost = new TextBox();
        private readonly TextBox txtPort = new TextBox();
        private readonly ComboBox cbxFacility = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox cbxPriority = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox txtMessage = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical };
        private readonly Button btnTag = new Button { Text = "&Tags...", Size = new Size(75, 23) };

        public SyslogCfgCtrl()
        {
            AddRow("&Server:", txtHost, 0, 300);
            AddRow("&Port:", txtPort, 28, 60);
            AddRow("&Facility:", cbxFacility, 56, 160);
            AddRow("P&riority:", cbxPriority, 84, 160);
            Controls.Add(new Label { Text = "&Message:", Location = new Point(0, 115), AutoSize = true });
            txtMessage.SetBounds(80, 112, 300, 120);
            txtMessage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            btnTag.Location = new Point(80, 238);
            btnTag.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            Controls.Add(txtMessage);
            Controls.Add(btnTag);
            Size = new Size(400, 270);

            foreach (Facility f in Enum.GetValues(typeof(Facility)))
                cbxFacility.Items.Add(f);
            foreach (Priority p in Enum.GetValues(typeof(Priority)))
                cbxPriority.Items.Add(p);

            txtHost.TextChanged += (s, e) => Write(() => cfg.Host = txtHost.Text.Trim());
            txtPort.TextChanged += (s, e) => Write(() =>
            {
                ushort port;
                if (!ushort.TryParse(txtPort.Text, out port) || port == 0)
                    throw new Exception(Properties.Resources.STR_USHORT_1_FF_ERROR);
                cfg.Port = port;
            });
            cbxFacility.SelectedIndexChanged += (s, e) => Write(() => cfg.Facility = (Facility)cbxFacility.SelectedItem);
            cbxPriority.SelectedIndexChanged += (s, e) => Write(() => cfg.Priority = (Priority)cbxPriority.SelectedItem);
            txtMessage.TextChanged += (s, e) => Write(() => cfg.Message = txtMessage.Text);
            btnTag.Click += (s, e) =>
            {
                try
                {
                    InsertTag(txtMessage, replacementTag ?? new ReplacementTag());
                }
                catch (Exception ex)
                {
                    CBMessageBox.Show(ex);
                }
            };
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseActionCfg Value
        {
            get { return cfg; }
            set
            {
                base.Value = value;
                cfg = (SyslogCfg)value;
                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        protected override void PopulateControls()
        {
            if (cfg == null)
                return;
            txtHost.Text = cfg.Host;
            txtPort.Text = cfg.Port.ToString();
            cbxFacility.SelectedItem = cfg.Facility;
            cbxPriority.SelectedItem = cfg.Priority;
            txtMessage.Text = cfg.Message;
        }

        public override void ValidateConfiguration(ref Control errorCtrl)
        {
            if (String.IsNullOrEmpty(txtHost.Text.Trim()))
            {
                errorCtrl = txtHost;
                throw new Exception("Please specify the syslog server.");
            }
        }

        private void AddRow(string label, Control ctrl, int y, int width)
        {
            Controls.Add(new Label { Text = label, Location = new Point(0, y + 3), AutoSize = true });
            ctrl.SetBounds(80, y, width, 21);
            Controls.Add(ctrl);
        }

        /// <summary>Writes a change made by the user into the action and raises ValueChanged.</summary>
        private void Write(Action write)
        {
            if (!initialized || cfg == null)
                return;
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
    }
}
