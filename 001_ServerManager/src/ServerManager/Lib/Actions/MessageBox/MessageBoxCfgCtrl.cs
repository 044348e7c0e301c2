using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Actions.MessageBox
{
    /// <summary>
    /// Edits a message box action: title and message (with replacement tags), the icon (fixed, or
    /// taken from the alert's state), the font and colours, and the computers whose clients show
    /// the message.
    /// </summary>
    public class MessageBoxCfgCtrl : BaseHostsActionCfgCtrl
    {
        private MessageBoxCfg cfg;
        private readonly TextBox txtTitle = new TextBox();
        private readonly TextBox txtMessage = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical };
        private readonly Button btnTag = new Button { Text = "&Tags...", Size = new Size(75, 23) };
        private readonly CheckBox chkSetIcon = new CheckBox { Text = "&Icon:", AutoSize = true };
        private readonly ComboBox cbxIcon = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly Button btnFont = new Button { Text = "&Font...", Size = new Size(75, 23) };
        private readonly Button btnForeColor = new Button { Text = "Te&xt colour...", Size = new Size(95, 23) };
        private readonly Button btnBackColor = new Button { Text = "&Back colour...", Size = new Size(95, 23) };

        public MessageBoxCfgCtrl()
            : base(178)
        {
            Controls.Add(new Label { Text = "T&itle:", Location = new Point(0, 3), AutoSize = true });
            txtTitle.SetBounds(90, 0, 300, 21);
            Controls.Add(new Label { Text = "&Message:", Location = new Point(0, 31), AutoSize = true });
            txtMessage.SetBounds(90, 28, 300, 80);
            btnTag.Location = new Point(90, 112);
            chkSetIcon.Location = new Point(0, 146);
            cbxIcon.SetBounds(90, 144, 120, 21);
            foreach (string name in new string[] { "None", "Information", "Warning", "Error", "Question" })
                cbxIcon.Items.Add(name);
            btnFont.Location = new Point(216, 143);
            Controls.AddRange(new Control[] { txtTitle, txtMessage, btnTag, chkSetIcon, cbxIcon, btnFont });
            btnForeColor.Location = new Point(0, 312);
            btnBackColor.Location = new Point(100, 312);
            Controls.AddRange(new Control[] { btnForeColor, btnBackColor });
            Size = new Size(400, 340);

            txtTitle.TextChanged += (s, e) => Write(() => cfg.Title = txtTitle.Text);
            txtMessage.TextChanged += (s, e) => Write(() => cfg.Message = txtMessage.Text);
            chkSetIcon.CheckedChanged += (s, e) =>
            {
                cbxIcon.Enabled = chkSetIcon.Checked;
                Write(() => cfg.SetIcon = chkSetIcon.Checked);
            };
            cbxIcon.SelectedIndexChanged += (s, e) => Write(() => cfg.Icon = ToIcon((string)cbxIcon.SelectedItem));
            btnTag.Click += (s, e) => Run(() => InsertTag(txtMessage, replacementTag ?? new ReplacementTag()));
            btnFont.Click += (s, e) => Run(() =>
            {
                using (FontDialog dlg = new FontDialog { Font = cfg.Font })
                {
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                        Write(() => cfg.Font = dlg.Font);
                }
            });
            btnForeColor.Click += (s, e) => Run(() =>
            {
                using (ColorDialog dlg = new ColorDialog { Color = cfg.ForeColor })
                {
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                        Write(() => cfg.ForeColor = dlg.Color);
                }
            });
            btnBackColor.Click += (s, e) => Run(() =>
            {
                using (ColorDialog dlg = new ColorDialog { Color = cfg.BackColor })
                {
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                        Write(() => cfg.BackColor = dlg.Color);
                }
            });
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseActionCfg Value
        {
            get { return cfg; }
            set
            {
                base.Value = value;
                cfg = (MessageBoxCfg)value;
                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        protected override void PopulateControls()
        {
            if (cfg == null)
                return;
            txtTitle.Text = cfg.Title;
            txtMessage.Text = cfg.Message;
            chkSetIcon.Checked = cfg.SetIcon;
            cbxIcon.Enabled = cfg.SetIcon;
            cbxIcon.SelectedItem = ToName(cfg.Icon);
            PopulateHosts(cfg);
        }

        /// <summary>The icon names offered; MessageBoxIcon gives several names to each icon.</summary>
        private static string ToName(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Asterisk: return "Information";
                case MessageBoxIcon.Exclamation: return "Warning";
                case MessageBoxIcon.Hand: return "Error";
                case MessageBoxIcon.Question: return "Question";
                default: return "None";
            }
        }

        private static MessageBoxIcon ToIcon(string name)
        {
            switch (name)
            {
                case "Information": return MessageBoxIcon.Information;
                case "Warning": return MessageBoxIcon.Warning;
                case "Error": return MessageBoxIcon.Error;
                case "Question": return MessageBoxIcon.Question;
                default: return MessageBoxIcon.None;
            }
        }

        private void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>Writes a change made by the user into the action and raises ValueChanged.</summary>
        private void Write(Action write)
        {
            if (!initialized || cfg == null)
                return;
            Run(() =>
            {
                write();
                OnValueChanged();
            });
        }
    }
}
