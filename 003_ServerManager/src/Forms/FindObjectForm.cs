using System;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Forms;

namespace ServerManager.Forms
{
    /// <summary>
    /// The modeless find window of the object tree. Find Next selects the next node that matches
    /// (text, case, regular expression, direction, computer role); Find All lists every match in
    /// the Find Results window. Closing only hides the window, so the last search is kept for F3.
    /// </summary>
    public class FindObjectForm : CBForm
    {
        public FindObjectForm()
        {
            InitializeComponent();
            cbxType.Items.AddRange(Enum.GetValues(typeof(NetServerInfo.SV_101_TYPES)).Cast<object>().ToArray());
            cbxType.SelectedItem = NetServerInfo.SV_101_TYPES.SV_TYPE_ALL;
        }

        private static MainForm MainForm
        {
            get { return (MainForm)MainFormHelper.IMainForm; }
        }

        private FindObjectFilter Filter
        {
            get
            {
                return new FindObjectFilter(txtCriteria.Text, chkMatchCase.Checked, chkUseRegEx.Checked, chkSearchUp.Checked,
                    chkSearchComputers.Checked, null, (NetServerInfo.SV_101_TYPES)cbxType.SelectedItem);
            }
        }

        /// <summary>True while the window or one of its controls has the focus.</summary>
        public bool IsFocused()
        {
            return Visible && ContainsFocus;
        }

        /// <summary>Selects the next match in the tree.</summary>
        public void FindNext()
        {
            try
            {
                MainForm.Find(Filter);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnFindAll_Click(object sender, EventArgs e)
        {
            try
            {
                MainForm.FindAll(Filter);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnFindNext_Click(object sender, EventArgs e)
        {
            FindNext();
        }

        private void FindObjectForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblCriteria = new System.Windows.Forms.Label();
            this.txtCriteria = new System.Windows.Forms.TextBox();
            this.chkMatchCase = new System.Windows.Forms.CheckBox();
            this.chkUseRegEx = new System.Windows.Forms.CheckBox();
            this.chkSearchUp = new System.Windows.Forms.CheckBox();
            this.chkSearchComputers = new System.Windows.Forms.CheckBox();
            this.lblType = new System.Windows.Forms.Label();
            this.cbxType = new System.Windows.Forms.ComboBox();
            this.btnFindNext = new System.Windows.Forms.Button();
            this.btnFindAll = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblCriteria
            // 
            this.lblCriteria.AutoSize = true;
            this.lblCriteria.Location = new System.Drawing.Point(8, 12);
            this.lblCriteria.Name = "lblCriteria";
            this.lblCriteria.Text = "Find what:";
            // 
            // txtCriteria
            // 
            this.txtCriteria.Location = new System.Drawing.Point(80, 8);
            this.txtCriteria.Name = "txtCriteria";
            this.txtCriteria.Size = new System.Drawing.Size(232, 20);
            this.txtCriteria.TabIndex = 0;
            // 
            // chkMatchCase
            // 
            this.chkMatchCase.AutoSize = true;
            this.chkMatchCase.Location = new System.Drawing.Point(8, 40);
            this.chkMatchCase.Name = "chkMatchCase";
            this.chkMatchCase.TabIndex = 1;
            this.chkMatchCase.Text = "Match &case";
            // 
            // chkUseRegEx
            // 
            this.chkUseRegEx.AutoSize = true;
            this.chkUseRegEx.Location = new System.Drawing.Point(8, 62);
            this.chkUseRegEx.Name = "chkUseRegEx";
            this.chkUseRegEx.TabIndex = 2;
            this.chkUseRegEx.Text = "Use &regular expressions";
            // 
            // chkSearchUp
            // 
            this.chkSearchUp.AutoSize = true;
            this.chkSearchUp.Location = new System.Drawing.Point(8, 84);
            this.chkSearchUp.Name = "chkSearchUp";
            this.chkSearchUp.TabIndex = 3;
            this.chkSearchUp.Text = "Search &up";
            // 
            // chkSearchComputers
            // 
            this.chkSearchComputers.AutoSize = true;
            this.chkSearchComputers.Location = new System.Drawing.Point(8, 106);
            this.chkSearchComputers.Name = "chkSearchComputers";
            this.chkSearchComputers.TabIndex = 4;
            this.chkSearchComputers.Text = "Search c&omputers only";
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.Location = new System.Drawing.Point(8, 136);
            this.lblType.Name = "lblType";
            this.lblType.Text = "Computer role:";
            // 
            // cbxType
            // 
            this.cbxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxType.Location = new System.Drawing.Point(96, 132);
            this.cbxType.Name = "cbxType";
            this.cbxType.Size = new System.Drawing.Size(216, 21);
            this.cbxType.TabIndex = 5;
            // 
            // btnFindNext
            // 
            this.btnFindNext.Location = new System.Drawing.Point(320, 8);
            this.btnFindNext.Name = "btnFindNext";
            this.btnFindNext.Size = new System.Drawing.Size(80, 24);
            this.btnFindNext.TabIndex = 6;
            this.btnFindNext.Text = "&Find Next";
            this.btnFindNext.Click += new System.EventHandler(this.btnFindNext_Click);
            // 
            // btnFindAll
            // 
            this.btnFindAll.Location = new System.Drawing.Point(320, 40);
            this.btnFindAll.Name = "btnFindAll";
            this.btnFindAll.Size = new System.Drawing.Size(80, 24);
            this.btnFindAll.TabIndex = 7;
            this.btnFindAll.Text = "Find &All";
            this.btnFindAll.Click += new System.EventHandler(this.btnFindAll_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(320, 72);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(80, 24);
            this.btnClose.TabIndex = 8;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler((s, e) => Hide());
            // 
            // FindObjectForm
            // 
            this.AcceptButton = this.btnFindNext;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(408, 164);
            this.Controls.Add(this.lblCriteria);
            this.Controls.Add(this.txtCriteria);
            this.Controls.Add(this.chkMatchCase);
            this.Controls.Add(this.chkUseRegEx);
            this.Controls.Add(this.chkSearchUp);
            this.Controls.Add(this.chkSearchComputers);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.cbxType);
            this.Controls.Add(this.btnFindNext);
            this.Controls.Add(this.btnFindAll);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FindObjectForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Find";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FindObjectForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Label lblCriteria;
        private TextBox txtCriteria;
        private CheckBox chkMatchCase;
        private CheckBox chkUseRegEx;
        private CheckBox chkSearchUp;
        private CheckBox chkSearchComputers;
        private Label lblType;
        private ComboBox cbxType;
        private Button btnFindNext;
        private Button btnFindAll;
        private Button btnClose;

        #endregion
    }
}
