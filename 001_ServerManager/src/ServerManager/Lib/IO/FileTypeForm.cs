/*
 * Modal dialog where the user picks an output file type, a write method and a Unicode/UTF-8 flag.
 * The constructor checks the radio buttons that match its arguments, then runs FileTypeChanged to
 * set which options are available. The public fields are filled only when OK is clicked. OK and
 * Cancel close the form through their DialogResult settings, so after Cancel the fields keep their
 * earlier values rather than the constructor arguments.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using ServerManager.Lib.Forms;

namespace ServerManager.Lib.IO
{
    public class FileTypeForm : Form
    {
        /// <summary>
        /// These are the dialog's results, and they are only meaningful after ShowDialog returned
        /// OK, because btnOK_Click is the only code that assigns them.
        /// </summary>
        public FileTypes FileType;
        public SaveOptions SaveOption;
        public bool Unicode;

        private System.ComponentModel.IContainer components;
        private RadioButton rdoHtml;
        private RadioButton rdoTxt;
        private RadioButton rdoCsv;
        private RadioButton rdoPdf;
        private GroupBox groupFileType;
        private CheckBox chkUnicode;
        private GroupBox grpSaveOptions;
        private RadioButton rdoAppend;
        private RadioButton rdoBackup;
        private RadioButton rdoOverwrite;
        private LineControl lineControl1;
        private Button btnCancel;
        private Button btnOK;

        public FileTypeForm(FileTypes fileType, SaveOptions saveOption, bool unicode)
        {
            InitializeComponent();
            SetFileType(fileType);
            SetSaveOption(saveOption);
            // This explicit call is needed because the CheckedChanged events raised inside
            // SetFileType ran before the write method was set. For example, HTML passed with
            // APPEND ends up with Overwrite checked and Append disabled.
            FileTypeChanged(this, EventArgs.Empty);
            chkUnicode.Checked = unicode;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // If no file type radio is checked, which happens for an enum value SetFileType does
            // not handle, FileType keeps its previous value; SaveOption below behaves the same
            // way.
            if (rdoCsv.Checked) FileType = FileTypes.CSV;
            else if (rdoHtml.Checked) FileType = FileTypes.HTML;
            else if (rdoTxt.Checked) FileType = FileTypes.TXT;
            else if (rdoPdf.Checked) FileType = FileTypes.PDF;

            if (rdoAppend.Checked) SaveOption = SaveOptions.APPEND;
            else if (rdoBackup.Checked) SaveOption = SaveOptions.BACKUP;
            else if (rdoOverwrite.Checked) SaveOption = SaveOptions.OVERWRITE;

            // This takes the checkbox state whether its caption reads Unicode or UTF-8.
            Unicode = chkUnicode.Checked;
        }

        /// <summary>
        /// Only hides or shows the write method group; SaveOption is still read from its radio
        /// buttons on OK.
        /// </summary>
        public bool ShowSaveOptions
        {
            get
            {
                return grpSaveOptions.Visible;
            }
            set
            {
                grpSaveOptions.Visible = value;
            }
        }

        private void SetFileType(FileTypes fileType)
        {
            switch (fileType)
            {
                case FileTypes.CSV:
                    rdoCsv.Checked = true;
                    break;
                case FileTypes.HTML:
                    rdoHtml.Checked = true;
                    break;
                case FileTypes.TXT:
                    rdoTxt.Checked = true;
                    break;
                case FileTypes.PDF:
                    rdoPdf.Checked = true;
                    break;
            }
        }

        private void SetSaveOption(SaveOptions saveOptions)
        {
            switch (saveOptions)
            {
                case SaveOptions.APPEND:
                    rdoAppend.Checked = true;
                    break;
                case SaveOptions.BACKUP:
                    rdoBackup.Checked = true;
                    break;
                case SaveOptions.OVERWRITE:
                    rdoOverwrite.Checked = true;
                    break;
            }
        }

        private void FileTypeChanged(object sender, EventArgs e)
        {
            // Append is enabled only for Text and CSV. If Append was checked when another type is
            // picked, Overwrite is checked instead, so a disabled option never stays selected.
            rdoAppend.Enabled = (rdoTxt.Checked || rdoCsv.Checked);
            if (!rdoAppend.Enabled && rdoAppend.Checked)
                rdoOverwrite.Checked = true;

            // Only the caption changes with the file type; the Unicode field still receives the
            // plain checkbox state.
            if (rdoCsv.Checked)
            {
                chkUnicode.Text = "UTF-8";
            }
            else
            {
                chkUnicode.Text = "Unicode";
            }
        }

        private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CBHelpNavigator.Show(66);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// rdoAppend starts disabled until FileTypeChanged runs. Each file type radio calls
        /// FileTypeChanged on both CheckedChanged and Click.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileTypeForm));
            this.rdoHtml = new RadioButton();
            this.rdoTxt = new RadioButton();
            this.rdoCsv = new RadioButton();
            this.rdoPdf = new RadioButton();
            this.groupFileType = new GroupBox();
            this.chkUnicode = new CheckBox();
            this.grpSaveOptions = new GroupBox();
            this.rdoAppend = new RadioButton();
            this.rdoBackup = new RadioButton();
            this.rdoOverwrite = new RadioButton();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.lineControl1 = new LineControl();
            this.groupFileType.SuspendLayout();
            this.grpSaveOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // rdoHtml
            // 
            this.rdoHtml.AutoSize = true;
            this.rdoHtml.Location = new Point(16, 16);
            this.rdoHtml.Name = "rdoHtml";
            this.rdoHtml.Size = new Size(55, 17);
            this.rdoHtml.TabIndex = 0;
            this.rdoHtml.TabStop = true;
            this.rdoHtml.Text = "HTML";
            this.rdoHtml.UseVisualStyleBackColor = true;
            this.rdoHtml.CheckedChanged += new EventHandler(this.FileTypeChanged);
            this.rdoHtml.Click += new EventHandler(this.FileTypeChanged);
            // 
            // rdoTxt
            // 
            this.rdoTxt.AutoSize = true;
            this.rdoTxt.Location = new Point(16, 40);
            this.rdoTxt.Name = "rdoTxt";
            this.rdoTxt.Size = new Size(46, 17);
            this.rdoTxt.TabIndex = 1;
            this.rdoTxt.TabStop = true;
            this.rdoTxt.Text = "Text";
            this.rdoTxt.UseVisualStyleBackColor = true;
            this.rdoTxt.CheckedChanged += new EventHandler(this.FileTypeChanged);
            this.rdoTxt.Click += new EventHandler(this.FileTypeChanged);
            // 
            // rdoCsv
            // 
            this.rdoCsv.AutoSize = true;
            this.rdoCsv.Location = new Point(16, 64);
            this.rdoCsv.Name = "rdoCsv";
            this.rdoCsv.Size = new Size(46, 17);
            this.rdoCsv.TabIndex = 2;
            this.rdoCsv.TabStop = true;
            this.rdoCsv.Text = "CSV";
            this.rdoCsv.UseVisualStyleBackColor = true;
            this.rdoCsv.CheckedChanged += new EventHandler(this.FileTypeChanged);
            this.rdoCsv.Click += new EventHandler(this.FileTypeChanged);
            // 
            // rdoPdf
            // 
            this.rdoPdf.AutoSize = true;
            this.rdoPdf.Location = new Point(16, 88);
            this.rdoPdf.Name = "rdoPdf";
            this.rdoPdf.Size = new Size(46, 17);
            this.rdoPdf.TabIndex = 3;
            this.rdoPdf.TabStop = true;
            this.rdoPdf.Text = "PDF";
            this.rdoPdf.UseVisualStyleBackColor = true;
            this.rdoPdf.CheckedChanged += new EventHandler(this.FileTypeChanged);
            this.rdoPdf.Click += new EventHandler(this.FileTypeChanged);
            // 
            // groupFileType
            // 
            this.groupFileType.Controls.Add(this.rdoPdf);
            this.groupFileType.Controls.Add(this.rdoCsv);
            this.groupFileType.Controls.Add(this.rdoTxt);
            this.groupFileType.Controls.Add(this.rdoHtml);
            this.groupFileType.Location = new Point(16, 16);
            this.groupFileType.Name = "groupFileType";
            this.groupFileType.Size = new Size(104, 120);
            this.groupFileType.TabIndex = 0;
            this.groupFileType.TabStop = false;
            this.groupFileType.Text = "File Type";
            // 
            // chkUnicode
            // 
            this.chkUnicode.AutoSize = true;
            this.chkUnicode.Location = new Point(32, 144);
            this.chkUnicode.Name = "chkUnicode";
            this.chkUnicode.Size = new Size(66, 17);
            this.chkUnicode.TabIndex = 2;
            this.chkUnicode.Text = "Unicode";
            this.chkUnicode.UseVisualStyleBackColor = true;
            // 
            // grpSaveOptions
            // 
            this.grpSaveOptions.Controls.Add(this.rdoAppend);
            this.grpSaveOptions.Controls.Add(this.rdoBackup);
            this.grpSaveOptions.Controls.Add(this.rdoOverwrite);
            this.grpSaveOptions.Location = new Point(128, 16);
            this.grpSaveOptions.Name = "grpSaveOptions";
            this.grpSaveOptions.Size = new Size(104, 120);
            this.grpSaveOptions.TabIndex = 1;
            this.grpSaveOptions.TabStop = false;
            this.grpSaveOptions.Text = "Write Method";
            // 
            // rdoAppend
            // 
            this.rdoAppend.AutoSize = true;
            this.rdoAppend.Enabled = false;
            this.rdoAppend.Location = new Point(16, 64);
            this.rdoAppend.Name = "rdoAppend";
            this.rdoAppend.Size = new Size(62, 17);
            this.rdoAppend.TabIndex = 2;
            this.rdoAppend.TabStop = true;
            this.rdoAppend.Text = "Append";
            this.rdoAppend.UseVisualStyleBackColor = true;
            // 
            // rdoBackup
            // 
            this.rdoBackup.AutoSize = true;
            this.rdoBackup.Location = new Point(16, 40);
            this.rdoBackup.Name = "rdoBackup";
            this.rdoBackup.Size = new Size(62, 17);
            this.rdoBackup.TabIndex = 1;
            this.rdoBackup.TabStop = true;
            this.rdoBackup.Text = "Backup";
            this.rdoBackup.UseVisualStyleBackColor = true;
            // 
            // rdoOverwrite
            // 
            this.rdoOverwrite.AutoSize = true;
            this.rdoOverwrite.Location = new Point(16, 16);
            this.rdoOverwrite.Name = "rdoOverwrite";
            this.rdoOverwrite.Size = new Size(70, 17);
            this.rdoOverwrite.TabIndex = 0;
            this.rdoOverwrite.TabStop = true;
            this.rdoOverwrite.Text = "Overwrite";
            this.rdoOverwrite.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(128, 184);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(48, 184);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // lineControl1
            // 
            this.lineControl1.Location = new Point(8, 176);
            this.lineControl1.Name = "lineControl1";
            this.lineControl1.Size = new Size(232, 2);
            this.lineControl1.TabIndex = 7;
            // 
            // FileTypeForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(250, 215);
            this.Controls.Add(this.lineControl1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grpSaveOptions);
            this.Controls.Add(this.chkUnicode);
            this.Controls.Add(this.groupFileType);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FileTypeForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Select Output Options";
            this.HelpRequested += new HelpEventHandler(this.Form_HelpRequested);
            this.groupFileType.ResumeLayout(false);
            this.groupFileType.PerformLayout();
            this.grpSaveOptions.ResumeLayout(false);
            this.grpSaveOptions.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
