using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Actions.File
{
    /// <summary>
    /// Edits a save-to-file action: the file name (with replacement tags; its extension picks the
    /// format), the HTML template for HTML and PDF files, whether an existing file is overwritten,
    /// backed up or appended to, and Unicode text.
    /// </summary>
    public class FileCfgCtrl : BaseActionCfgCtrl
    {
        private FileCfg cfg;
        private readonly TextBox txtFileName = new TextBox();
        private readonly Button btnTag = new Button { Text = "&Tags...", Size = new Size(75, 23) };
        private readonly TextBox txtTemplate = new TextBox();
        private readonly Button btnBrowse = new Button { Text = "&Browse...", Size = new Size(75, 23) };
        private readonly ComboBox cbxSaveOptions = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly CheckBox chkUnicode = new CheckBox { Text = "&Unicode", AutoSize = true };

        public FileCfgCtrl()
        {
            Controls.Add(new Label { Text = "&File:", Location = new Point(0, 3), AutoSize = true });
            txtFileName.SetBounds(90, 0, 300, 21);
            btnTag.Location = new Point(90, 26);
            Controls.Add(new Label { Text = "HTML t&emplate:", Location = new Point(0, 63), AutoSize = true });
            txtTemplate.SetBounds(90, 60, 300, 21);
            btnBrowse.Location = new Point(90, 86);
            Controls.Add(new Label { Text = "If the file &exists:", Location = new Point(0, 123), AutoSize = true });
            cbxSaveOptions.SetBounds(90, 120, 160, 21);
            cbxSaveOptions.Items.AddRange(new object[] { SaveOptions.OVERWRITE, SaveOptions.BACKUP, SaveOptions.APPEND });
            chkUnicode.Location = new Point(90, 150);
            Controls.AddRange(new Control[] { txtFileName, btnTag, txtTemplate, btnBrowse, cbxSaveOptions, chkUnicode });
            Size = new Size(400, 180);

            txtFileName.TextChanged += (s, e) => Write(() => cfg.FileName = txtFileName.Text);
            txtTemplate.TextChanged += (s, e) => Write(() => cfg.HtmlTemplate = txtTemplate.Text);
            cbxSaveOptions.SelectedIndexChanged += (s, e) => Write(() => cfg.SaveOptions = (SaveOptions)cbxSaveOptions.SelectedItem);
            chkUnicode.CheckedChanged += (s, e) => Write(() => cfg.Unicode = chkUnicode.Checked);
            btnTag.Click += (s, e) =>
            {
                try
                {
                    InsertTag(txtFileName, new Export.FileNameReplacementTag());
                }
                catch (Exception ex)
                {
                    CBMessageBox.Show(ex);
                }
            };
            btnBrowse.Click += (s, e) =>
            {
                try
                {
                    using (OpenFileDialog dlg = CBFile.CreateHtmlTemplateDialog(txtTemplate.Text))
                    {
                        if (dlg.ShowDialog(this) == DialogResult.OK)
                            txtTemplate.Text = dlg.FileName;
                    }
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
                cfg = (FileCfg)value;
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
            txtTemplate.Text = cfg.HtmlTemplate;
            cbxSaveOptions.SelectedItem = cfg.SaveOptions;
            chkUnicode.Checked = cfg.Unicode;
        }

        public override void ValidateConfiguration(ref Control errorCtrl)
        {
            if (String.IsNullOrEmpty(txtFileName.Text.Trim()))
            {
                errorCtrl = txtFileName;
                throw new Exception("Please enter the file to save to.");
            }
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
