/*
 * A user control for picking an HTML template file name from a sorted drop-down list, with buttons
 * to add templates from a file dialog and to delete the selected one. Initialize must run first,
 * because it fills the list through dats.IpcClient and stores dats for the add and delete
 * handlers. Value reads the combo text. ValueChanged is raised on selection changes only after
 * Value has been set once, so filling and preselecting the list stays silent. Errors from the IPC
 * calls and from event handlers are shown in a message box rather than propagated.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Properties;
using System.IO;

namespace ServerManager.Lib.Export
{
    public class SelectHtmlTemplateCtrl : CBCtrl
    {
        private Dats dats;

        public event EventHandler ValueChanged;
        /// <summary>
        /// Stays false until the Value setter first runs, and blocks ValueChanged until then.
        /// </summary>
        bool initialized;

        private IContainer components;
        private Button btnAdd;
        private Button btnDelete;
        private ComboBox cbxFileName;

        #region Constructor
        public SelectHtmlTemplateCtrl() :
            base()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }
        #endregion Constructor

        public void Initialize(Dats dats)
        {
            this.dats = dats;
            cbxFileName.Items.AddRange(dats.IpcClient.GetHtmlTemplateFiles());
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Value
        {
            get
            {
                return cbxFileName.Text;
            }
            set
            {
                cbxFileName.SelectedItem = value;
                // The flag is set after the selection, so the SelectedIndexChanged raised by this
                // assignment the first time still does not fire ValueChanged.
                initialized = true;
            }
        }

        protected void OnValueChanged()
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, new EventArgs());
            }
        }

        #region Events
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dialog =
                    CBFile.CreateHtmlTemplateDialog(UserPreferencesDat.HtmlTemplatePath);
                if (DialogResult.OK == dialog.ShowDialog())
                {
                    SetWaitCursor();
                    FileInfo fi = new FileInfo(dialog.FileName);
                    // Remembers the folder of the chosen file as the starting folder for the next
                    // dialog.
                    UserPreferencesDat.HtmlTemplatePath = fi.DirectoryName;
                    // Each chosen file is sent to the IPC client, and its bare name is added and
                    // selected, so the last file in the batch ends up selected.
                    foreach (string fName in dialog.FileNames)
                    {
                        dats.IpcClient.AddHtmlTemplateFile(fName);
                        fi = new FileInfo(fName);
                        cbxFileName.Items.Add(fi.Name);
                        cbxFileName.SelectedItem = fi.Name;
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            // Runs on success, on error and on cancel, so the wait cursor never stays on.
            SetDefaultCursor();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing happens when no template is selected.
                if (!String.IsNullOrEmpty(cbxFileName.Text))
                {
                    SetWaitCursor();
                    dats.IpcClient.DeleteHtmlTemplateFile(cbxFileName.Text);
                    cbxFileName.Items.Remove(cbxFileName.Text);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            SetDefaultCursor();
        }

        private void cbxFileName_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Delete is enabled only while a name is selected; this runs even before
            // initialization.
            btnDelete.Enabled = !String.IsNullOrEmpty(cbxFileName.Text);
            if (!initialized)
            {
                return;
            }

            try
            {
                // Exceptions from ValueChanged subscribers are caught here and shown instead of
                // escaping the combo box event.
                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
        #endregion Events

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnAdd = new Button();
            this.btnDelete = new Button();
            this.cbxFileName = new ComboBox();
            this.SuspendLayout();
            //
            // btnAdd
            //
            this.btnAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnAdd.Image = Resources.add;
            this.btnAdd.Location = new Point(264, 0);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(32, 24);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            //
            // btnDelete
            //
            this.btnDelete.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnDelete.Enabled = false;
            this.btnDelete.Image = Resources.delete;
            this.btnDelete.Location = new Point(296, 0);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(32, 24);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            //
            // cbxFileName
            //
            this.cbxFileName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cbxFileName.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxFileName.FormattingEnabled = true;
            this.cbxFileName.Location = new Point(0, 2);
            this.cbxFileName.Name = "cbxFileName";
            this.cbxFileName.Size = new Size(256, 21);
            this.cbxFileName.Sorted = true;
            this.cbxFileName.TabIndex = 0;
            this.cbxFileName.SelectedIndexChanged += new EventHandler(this.cbxFileName_SelectedIndexChanged);
            //
            // SelectHtmlTemplateCtrl
            //
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.cbxFileName);
            this.Name = "SelectHtmlTemplateCtrl";
            this.Size = new Size(328, 24);
            this.ResumeLayout(false);
        }
    }
}
