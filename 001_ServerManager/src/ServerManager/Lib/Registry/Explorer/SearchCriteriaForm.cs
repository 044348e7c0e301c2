/*
 * Dialog that collects a registry search: the text to find, where to look (keys, values, data) and
 * how to match (case, whole string, regular expression). Find Next validates the input, copies
 * every control into a new RegistrySearchCriteria held in Value and closes with DialogResult.OK.
 * Cancel closes through its DialogResult and leaves Value as it was.
 */
using ServerManager.Lib.Forms;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Registry.Explorer
{
    public class SearchCriteriaForm : Form
    {
        private IContainer components;
        private CheckBox chkUseRegEx;
        private CBTextBox txtCriteria;
        private CheckBox chkMatchCase;
        private CheckBox chkMatchWholeString;
        private Label lblCriteria;
        private CheckBox chkKeys;
        private CheckBox chkValues;
        private CheckBox chkData;
        private Button btnCancel;
        private Button btnOK;
        private GroupBox grpSearch;
        private GroupBox grpOptions;
        /// <summary>
        /// Stays null until Find Next is accepted, so callers should read it only after ShowDialog
        /// returns OK.
        /// </summary>
        public RegistrySearchCriteria Value;

        public SearchCriteriaForm()
        {
            this.InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Only null or empty text is rejected, so whitespace-only text passes. Both checks
                // throw so that the single catch below shows the message through CBMessageBox and
                // keeps the dialog open.
                if (string.IsNullOrEmpty(this.txtCriteria.Text))
                {
                    throw new Exception(Resources.STR_REGISTRY_FIND_ERR1);
                }
                if ((!this.chkKeys.Checked && !this.chkValues.Checked) && !this.chkData.Checked)
                {
                    throw new Exception(Resources.STR_REGISTRY_FIND_ERR2);
                }
                this.Value = new RegistrySearchCriteria();
                this.Value.criteria = this.txtCriteria.Text;
                this.Value.matchCase = this.chkMatchCase.Checked;
                this.Value.matchWholeStringOnly = this.chkMatchWholeString.Checked;
                this.Value.searchInData = this.chkData.Checked;
                this.Value.searchInKeys = this.chkKeys.Checked;
                this.Value.searchInValues = this.chkValues.Checked;
                this.Value.useRegEx = this.chkUseRegEx.Checked;
                // Setting DialogResult before Close is what makes ShowDialog return OK.
                base.DialogResult = DialogResult.OK;
                base.Close();
            }
            catch (Exception exception)
            {
                CBMessageBox.Show(exception);
            }
        }

        private void chkMatchWholeString_CheckedChanged(object sender, EventArgs e)
        {
            // Only Enabled changes here; a regex box that is already checked stays checked and is
            // still copied into Value.useRegEx.
            this.chkUseRegEx.Enabled = !this.chkMatchWholeString.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SearchCriteriaForm));
            this.chkUseRegEx = new CheckBox();
            this.txtCriteria = new CBTextBox();
            this.chkMatchCase = new CheckBox();
            this.chkMatchWholeString = new CheckBox();
            this.lblCriteria = new Label();
            this.chkKeys = new CheckBox();
            this.chkValues = new CheckBox();
            this.chkData = new CheckBox();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.grpSearch = new GroupBox();
            this.grpOptions = new GroupBox();
            this.grpSearch.SuspendLayout();
            this.grpOptions.SuspendLayout();
            base.SuspendLayout();
            this.chkUseRegEx.AutoSize = true;
            this.chkUseRegEx.FlatStyle = FlatStyle.System;
            this.chkUseRegEx.Location = new Point(0x10, 0x40);
            this.chkUseRegEx.Name = "chkUseRegEx";
            this.chkUseRegEx.Size = new Size(0x90, 0x12);
            this.chkUseRegEx.TabIndex = 2;
            this.chkUseRegEx.Text = "Use regular expressions";
            this.txtCriteria.Location = new Point(0x10, 0x20);
            this.txtCriteria.Multiline = true;
            this.txtCriteria.Name = "txtCriteria";
            this.txtCriteria.ScrollBars = ScrollBars.Vertical;
            this.txtCriteria.Size = new Size(280, 0x48);
            this.txtCriteria.TabIndex = 1;
            this.chkMatchCase.AutoSize = true;
            this.chkMatchCase.FlatStyle = FlatStyle.System;
            this.chkMatchCase.Location = new Point(15, 0x11);
            this.chkMatchCase.Name = "chkMatchCase";
            this.chkMatchCase.Size = new Size(0x58, 0x12);
            this.chkMatchCase.TabIndex = 0;
            this.chkMatchCase.Text = "Match case";
            this.chkMatchWholeString.AutoSize = true;
            this.chkMatchWholeString.FlatStyle = FlatStyle.System;
            this.chkMatchWholeString.Location = new Point(0x10, 40);
            this.chkMatchWholeString.Name = "chkMatchWholeString";
            this.chkMatchWholeString.Size = new Size(0x8f, 0x12);
            this.chkMatchWholeString.TabIndex = 1;
            this.chkMatchWholeString.Text = "Match whole string only";
            this.chkMatchWholeString.CheckedChanged += new EventHandler(this.chkMatchWholeString_CheckedChanged);
            this.lblCriteria.AutoSize = true;
            this.lblCriteria.Location = new Point(0x10, 0x10);
            this.lblCriteria.Name = "lblCriteria";
            this.lblCriteria.Size = new Size(0x4e, 13);
            this.lblCriteria.TabIndex = 0;
            this.lblCriteria.Text = "Search criteria:";
            this.chkKeys.AutoSize = true;
            this.chkKeys.Checked = true;
            this.chkKeys.CheckState = CheckState.Checked;
            this.chkKeys.FlatStyle = FlatStyle.System;
            this.chkKeys.Location = new Point(0x10, 0x10);
            this.chkKeys.Name = "chkKeys";
            this.chkKeys.Size = new Size(0x37, 0x12);
            this.chkKeys.TabIndex = 0;
            this.chkKeys.Text = "&Keys";
            this.chkValues.AutoSize = true;
            this.chkValues.Checked = true;
            this.chkValues.CheckState = CheckState.Checked;
            this.chkValues.FlatStyle = FlatStyle.System;
            this.chkValues.Location = new Point(0x10, 40);
            this.chkValues.Name = "chkValues";
            this.chkValues.Size = new Size(0x40, 0x12);
            this.chkValues.TabIndex = 1;
            this.chkValues.Text = "&Values";
            this.chkData.AutoSize = true;
            this.chkData.Checked = true;
            this.chkData.CheckState = CheckState.Checked;
            this.chkData.FlatStyle = FlatStyle.System;
            this.chkData.Location = new Point(0x10, 0x40);
            this.chkData.Name = "chkData";
            this.chkData.Size = new Size(0x37, 0x12);
            this.chkData.TabIndex = 2;
            this.chkData.Text = "&Data";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.FlatStyle = FlatStyle.System;
            this.btnCancel.Location = new Point(0x130, 0x40);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(80, 0x18);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnOK.FlatStyle = FlatStyle.System;
            this.btnOK.Location = new Point(0x130, 0x20);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(80, 0x18);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "&Find Next";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.grpSearch.Controls.Add(this.chkKeys);
            this.grpSearch.Controls.Add(this.chkValues);
            this.grpSearch.Controls.Add(this.chkData);
            this.grpSearch.Location = new Point(0x10, 0x70);
            this.grpSearch.Name = "grpSearch";
            this.grpSearch.Size = new Size(0x58, 0x58);
            this.grpSearch.TabIndex = 2;
            this.grpSearch.TabStop = false;
            this.grpSearch.Text = "Search";
            this.grpOptions.Controls.Add(this.chkMatchWholeString);
            this.grpOptions.Controls.Add(this.chkUseRegEx);
            this.grpOptions.Controls.Add(this.chkMatchCase);
            this.grpOptions.Location = new Point(0x70, 0x70);
            this.grpOptions.Name = "grpOptions";
            this.grpOptions.Size = new Size(0xb8, 0x58);
            this.grpOptions.TabIndex = 3;
            this.grpOptions.TabStop = false;
            this.grpOptions.Text = "Options";
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x18a, 0xd3);
            base.Controls.Add(this.grpOptions);
            base.Controls.Add(this.grpSearch);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnOK);
            base.Controls.Add(this.lblCriteria);
            base.Controls.Add(this.txtCriteria);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Icon = (Icon)resources.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "SearchCriteriaForm";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Find";
            base.HelpRequested += new HelpEventHandler(this.SearchCriteriaForm_HelpRequested);
            this.grpSearch.ResumeLayout(false);
            this.grpSearch.PerformLayout();
            this.grpOptions.ResumeLayout(false);
            this.grpOptions.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Pressing F1 anywhere in the dialog opens the registry explorer help topic.
        /// </summary>
        private void SearchCriteriaForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CBHelpNavigator.Show(HelpTopics.REGISTRY_EXPLORER);
        }
    }
}
