namespace ServerManager.Lib.Reports.LogMonitors.EventLogs
{
    partial class FilterUsersCtrl
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterUsersCtrl));
            this.lstExcludeUsers = new ServerManager.Lib.Forms.CBListBoxCtrl();
            this.lstIncludeUsers = new ServerManager.Lib.Forms.CBListBoxCtrl();
            this.lblHelp = new System.Windows.Forms.Label();
            this.lblADHdr = new System.Windows.Forms.Label();
            this.lblExcludeUsers = new System.Windows.Forms.Label();
            this.cbxExcludeUsers = new System.Windows.Forms.ComboBox();
            this.btnClearExcludeUsers = new System.Windows.Forms.Button();
            this.btnRemoveExcludeUser = new System.Windows.Forms.Button();
            this.btnAddExcludeUser = new System.Windows.Forms.Button();
            this.lblIncludeUsers = new System.Windows.Forms.Label();
            this.cbxIncludeUsers = new System.Windows.Forms.ComboBox();
            this.btnClearIncludeUsers = new System.Windows.Forms.Button();
            this.chkOnlyShowADUsers = new System.Windows.Forms.CheckBox();
            this.btnRemoveIncludeUser = new System.Windows.Forms.Button();
            this.btnAddIncludeUser = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // lstExcludeUsers
            // 
            this.lstExcludeUsers.AllowSorting = false;
            this.lstExcludeUsers.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.lstExcludeUsers.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lstExcludeUsers.Location = new System.Drawing.Point(248, 112);
            this.lstExcludeUsers.Name = "lstExcludeUsers";
            this.lstExcludeUsers.ShowCustomizeSection = false;
            this.lstExcludeUsers.Size = new System.Drawing.Size(200, 368);
            this.lstExcludeUsers.TabIndex = 12;
            this.lstExcludeUsers.RowFocusChanged += new BinaryComponents.SuperList.ListControl.RowFocusChangedEventArgsHandler(this.lstExcludeUsers_RowFocusChanged);
            this.lstExcludeUsers.MouseClickedCell += new BinaryComponents.SuperList.ListControl.CellMouseClickedEventArgsHandler(this.lstExcludeUsers_MouseClickedCell);
            // 
            // lstIncludeUsers
            // 
            this.lstIncludeUsers.AllowSorting = false;
            this.lstIncludeUsers.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.lstIncludeUsers.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lstIncludeUsers.Location = new System.Drawing.Point(0, 112);
            this.lstIncludeUsers.Name = "lstIncludeUsers";
            this.lstIncludeUsers.ShowCustomizeSection = false;
            this.lstIncludeUsers.Size = new System.Drawing.Size(200, 368);
            this.lstIncludeUsers.TabIndex = 6;
            this.lstIncludeUsers.RowFocusChanged += new BinaryComponents.SuperList.ListControl.RowFocusChangedEventArgsHandler(this.lstIncludeUsers_RowFocusChanged);
            this.lstIncludeUsers.MouseClickedCell += new BinaryComponents.SuperList.ListControl.CellMouseClickedEventArgsHandler(this.lstIncludeUsers_MouseClickedCell);
            // 
            // lblHelp
            // 
            this.lblHelp.AutoSize = true;
            this.lblHelp.Location = new System.Drawing.Point(88, 64);
            this.lblHelp.Name = "lblHelp";
            this.lblHelp.Size = new System.Drawing.Size(121, 13);
            this.lblHelp.TabIndex = 3;
            this.lblHelp.Text = "(leave blank to show all)";
            // 
            // lblADHdr
            // 
            this.lblADHdr.AutoSize = true;
            this.lblADHdr.Location = new System.Drawing.Point(0, 0);
            this.lblADHdr.Name = "lblADHdr";
            this.lblADHdr.Size = new System.Drawing.Size(131, 13);
            this.lblADHdr.TabIndex = 0;
            this.lblADHdr.Text = "Active Directory Validation";
            // 
            // lblExcludeUsers
            // 
            this.lblExcludeUsers.AutoSize = true;
            this.lblExcludeUsers.Location = new System.Drawing.Point(248, 64);
            this.lblExcludeUsers.Name = "lblExcludeUsers";
            this.lblExcludeUsers.Size = new System.Drawing.Size(75, 13);
            this.lblExcludeUsers.TabIndex = 9;
            this.lblExcludeUsers.Text = "E&xclude Users";
            // 
            // cbxExcludeUsers
            // 
            this.cbxExcludeUsers.FormattingEnabled = true;
            this.cbxExcludeUsers.Location = new System.Drawing.Point(248, 88);
            this.cbxExcludeUsers.Name = "cbxExcludeUsers";
            this.cbxExcludeUsers.Size = new System.Drawing.Size(200, 21);
            this.cbxExcludeUsers.TabIndex = 10;
            this.cbxExcludeUsers.DropDown += new System.EventHandler(this.PopulateAvailableUsers);
            this.cbxExcludeUsers.SelectedIndexChanged += new System.EventHandler(this.cbxExcludeUsers_SelectedIndexChanged);
            this.cbxExcludeUsers.TextChanged += new System.EventHandler(this.cbxExcludeUsers_TextChanged);
            this.cbxExcludeUsers.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cbxExcludeUsers_KeyPress);
            // 
            // btnClearExcludeUsers
            // 
            this.btnClearExcludeUsers.Enabled = false;
            this.btnClearExcludeUsers.Image = ((System.Drawing.Image)(resources.GetObject("btnClearExcludeUsers.Image")));
            this.btnClearExcludeUsers.Location = new System.Drawing.Point(456, 136);
            this.btnClearExcludeUsers.Name = "btnClearExcludeUsers";
            this.btnClearExcludeUsers.Size = new System.Drawing.Size(32, 24);
            this.btnClearExcludeUsers.TabIndex = 14;
            this.btnClearExcludeUsers.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip.SetToolTip(this.btnClearExcludeUsers, "Remove all listed users");
            this.btnClearExcludeUsers.UseVisualStyleBackColor = true;
            this.btnClearExcludeUsers.Click += new System.EventHandler(this.btnClearExcludeUsers_Click);
            // 
            // btnRemoveExcludeUser
            // 
            this.btnRemoveExcludeUser.Enabled = false;
            this.btnRemoveExcludeUser.Image = global::ServerManager.Lib.Properties.Resources.unassign;
            this.btnRemoveExcludeUser.Location = new System.Drawing.Point(456, 112);
            this.btnRemoveExcludeUser.Name = "btnRemoveExcludeUser";
            this.btnRemoveExcludeUser.Size = new System.Drawing.Size(32, 24);
            this.btnRemoveExcludeUser.TabIndex = 13;
            this.btnRemoveExcludeUser.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip.SetToolTip(this.btnRemoveExcludeUser, "Remove the selected users from the exclusion list");
            this.btnRemoveExcludeUser.UseVisualStyleBackColor = true;
            this.btnRemoveExcludeUser.Click += new System.EventHandler(this.btnRemoveExcludeUser_Click);
            // 
            // btnAddExcludeUser
            // 
            this.btnAddExcludeUser.Enabled = false;
            this.btnAddExcludeUser.Image = ((System.Drawing.Image)(resources.GetObject("btnAddExcludeUser.Image")));
            this.btnAddExcludeUser.Location = new System.Drawing.Point(456, 88);
            this.btnAddExcludeUser.Name = "btnAddExcludeUser";
            this.btnAddExcludeUser.Size = new System.Drawing.Size(32, 24);
            this.btnAddExcludeUser.TabIndex = 11;
            this.btnAddExcludeUser.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip.SetToolTip(this.btnAddExcludeUser, "Type the username to exclude");
            this.btnAddExcludeUser.Click += new System.EventHandler(this.btnAddExcludeUser_Click);
            // 
            // lblIncludeUsers
            // 
            this.lblIncludeUsers.AutoSize = true;
            this.lblIncludeUsers.Location = new System.Drawing.Point(0, 64);
            this.lblIncludeUsers.Name = "lblIncludeUsers";
            this.lblIncludeUsers.Size = new System.Drawing.Size(72, 13);
            this.lblIncludeUsers.TabIndex = 2;
            this.lblIncludeUsers.Text = "&Include Users";
            // 
            // cbxIncludeUsers
            // 
            this.cbxIncludeUsers.FormattingEnabled = true;
            this.cbxIncludeUsers.Location = new System.Drawing.Point(0, 88);
            this.cbxIncludeUsers.Name = "cbxIncludeUsers";
            this.cbxIncludeUsers.Size = new System.Drawing.Size(200, 21);
            this.cbxIncludeUsers.TabIndex = 4;
            this.cbxIncludeUsers.DropDown += new System.EventHandler(this.PopulateAvailableUsers);
            this.cbxIncludeUsers.SelectedIndexChanged += new System.EventHandler(this.cbxIncludeUsers_SelectedIndexChanged);
            this.cbxIncludeUsers.TextChanged += new System.EventHandler(this.cbxIncludeUsers_TextChanged);
            this.cbxIncludeUsers.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cbxIncludeUsers_KeyPress);
            // 
            // btnClearIncludeUsers
            // 
            this.btnClearIncludeUsers.Enabled = false;
            this.btnClearIncludeUsers.Image = ((System.Drawing.Image)(resources.GetObject("btnClearIncludeUsers.Image")));
            this.btnClearIncludeUsers.Location = new System.Drawing.Point(208, 136);
            this.btnClearIncludeUsers.Name = "btnClearIncludeUsers";
            this.btnClearIncludeUsers.Size = new System.Drawing.Size(32, 24);
            this.btnClearIncludeUsers.TabIndex = 8;
            this.btnClearIncludeUsers.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip.SetToolTip(this.btnClearIncludeUsers, "Remove all listed users");
            this.btnClearIncludeUsers.UseVisualStyleBackColor = true;
            this.btnClearIncludeUsers.Click += new System.EventHandler(this.btnClearIncludeUsers_Click);
            // 
            // chkOnlyShowADUsers
            // 
            this.chkOnlyShowADUsers.AutoSize = true;
            this.chkOnlyShowADUsers.Location = new System.Drawing.Point(8, 24);
            this.chkOnlyShowADUsers.Name = "chkOnlyShowADUsers";
            this.chkOnlyShowADUsers.Size = new System.Drawing.Size(265, 17);
            this.chkOnlyShowADUsers.TabIndex = 1;
            this.chkOnlyShowADUsers.Text = "&Limit results to valid Active Directory user accounts";
            this.chkOnlyShowADUsers.UseVisualStyleBackColor = true;
            this.chkOnlyShowADUsers.CheckStateChanged += new System.EventHandler(this.chkOnlyShowADUsers_CheckStateChanged);
            // 
            // btnRemoveIncludeUser
            // 
            this.btnRemoveIncludeUser.Enabled = false;
            this.btnRemoveIncludeUser.Image = global::ServerManager.Lib.Properties.Resources.unassign;
            this.btnRemoveIncludeUser.Location = new System.Drawing.Point(208, 112);
            this.btnRemoveIncludeUser.Name = "btnRemoveIncludeUser";
            this.btnRemoveIncludeUser.Size = new System.Drawing.Size(32, 24);
            this.btnRemoveIncludeUser.TabIndex = 7;
            this.btnRemoveIncludeUser.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip.SetToolTip(this.btnRemoveIncludeUser, "Remove the selected users from the inclusion list");
            this.btnRemoveIncludeUser.UseVisualStyleBackColor = true;
            this.btnRemoveIncludeUser.Click += new System.EventHandler(this.btnRemoveIncludeUser_Click);
            // 
            // btnAddIncludeUser
            // 
            this.btnAddIncludeUser.Enabled = false;
            this.btnAddIncludeUser.Image = ((System.Drawing.Image)(resources.GetObject("btnAddIncludeUser.Image")));
            this.btnAddIncludeUser.Location = new System.Drawing.Point(208, 88);
            this.btnAddIncludeUser.Name = "btnAddIncludeUser";
            this.btnAddIncludeUser.Size = new System.Drawing.Size(32, 24);
            this.btnAddIncludeUser.TabIndex = 5;
            this.btnAddIncludeUser.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip.SetToolTip(this.btnAddIncludeUser, "Type the username to include");
            this.btnAddIncludeUser.Click += new System.EventHandler(this.btnAddIncludeUser_Click);
            // 
            // FilterUsersCtrl
            // 
            this.Controls.Add(this.lstExcludeUsers);
            this.Controls.Add(this.lstIncludeUsers);
            this.Controls.Add(this.lblADHdr);
            this.Controls.Add(this.lblHelp);
            this.Controls.Add(this.btnAddIncludeUser);
            this.Controls.Add(this.btnRemoveIncludeUser);
            this.Controls.Add(this.lblExcludeUsers);
            this.Controls.Add(this.chkOnlyShowADUsers);
            this.Controls.Add(this.cbxExcludeUsers);
            this.Controls.Add(this.btnClearIncludeUsers);
            this.Controls.Add(this.btnClearExcludeUsers);
            this.Controls.Add(this.cbxIncludeUsers);
            this.Controls.Add(this.btnRemoveExcludeUser);
            this.Controls.Add(this.lblIncludeUsers);
            this.Controls.Add(this.btnAddExcludeUser);
            this.Name = "FilterUsersCtrl";
            this.Size = new System.Drawing.Size(640, 480);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblHelp;
        private System.Windows.Forms.Label lblADHdr;
        private System.Windows.Forms.Label lblExcludeUsers;
        private System.Windows.Forms.ComboBox cbxExcludeUsers;
        private System.Windows.Forms.Button btnClearExcludeUsers;
        private System.Windows.Forms.Button btnRemoveExcludeUser;
        private System.Windows.Forms.Button btnAddExcludeUser;
        private System.Windows.Forms.Label lblIncludeUsers;
        private System.Windows.Forms.ComboBox cbxIncludeUsers;
        private System.Windows.Forms.Button btnClearIncludeUsers;
        private System.Windows.Forms.CheckBox chkOnlyShowADUsers;
        private System.Windows.Forms.Button btnRemoveIncludeUser;
        private System.Windows.Forms.Button btnAddIncludeUser;
        private ServerManager.Lib.Forms.CBListBoxCtrl lstExcludeUsers;
        private ServerManager.Lib.Forms.CBListBoxCtrl lstIncludeUsers;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
