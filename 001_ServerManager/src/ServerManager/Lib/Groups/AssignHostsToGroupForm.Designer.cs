namespace ServerManager.Lib.Groups
{
    partial class AssignHostsToGroupForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AssignHostsToGroupForm));
            this.lblGroup = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.line = new ServerManager.Lib.Forms.LineControl();
            this.cbxGroups = new ServerManager.Lib.Groups.SelectGroupComboBoxCtrl();
            this.rdoHostGroup = new System.Windows.Forms.RadioButton();
            this.rdoTemplateGroup = new System.Windows.Forms.RadioButton();
            this.groupType = new System.Windows.Forms.GroupBox();
            this.rdoMove = new System.Windows.Forms.RadioButton();
            this.rdoLink = new System.Windows.Forms.RadioButton();
            this.grpMoveLink = new System.Windows.Forms.GroupBox();
            this.groupType.SuspendLayout();
            this.grpMoveLink.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblGroup
            // 
            this.lblGroup.AutoSize = true;
            this.lblGroup.Location = new System.Drawing.Point(16, 184);
            this.lblGroup.Name = "lblGroup";
            this.lblGroup.Size = new System.Drawing.Size(106, 13);
            this.lblGroup.TabIndex = 2;
            this.lblGroup.Text = "Select Target &Group:";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(201, 424);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(113, 424);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 24);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "&Assign";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // line
            // 
            this.line.Location = new System.Drawing.Point(8, 416);
            this.line.Name = "line";
            this.line.Size = new System.Drawing.Size(376, 2);
            this.line.TabIndex = 26;
            // 
            // cbxGroups
            // 
            this.cbxGroups.Location = new System.Drawing.Point(16, 200);
            this.cbxGroups.Name = "cbxGroups";
            this.cbxGroups.ReadOnly = false;
            this.cbxGroups.Size = new System.Drawing.Size(360, 24);
            this.cbxGroups.TabIndex = 3;
            // 
            // rdoHostGroup
            // 
            this.rdoHostGroup.AutoSize = true;
            this.rdoHostGroup.Checked = true;
            this.rdoHostGroup.Location = new System.Drawing.Point(16, 16);
            this.rdoHostGroup.Name = "rdoHostGroup";
            this.rdoHostGroup.Size = new System.Drawing.Size(149, 17);
            this.rdoHostGroup.TabIndex = 0;
            this.rdoHostGroup.TabStop = true;
            this.rdoHostGroup.Text = "Assign hosts to &host group";
            this.rdoHostGroup.UseVisualStyleBackColor = true;
            this.rdoHostGroup.CheckedChanged += new System.EventHandler(this.GroupTypeChanged);
            // 
            // rdoTemplateGroup
            // 
            this.rdoTemplateGroup.AutoSize = true;
            this.rdoTemplateGroup.Location = new System.Drawing.Point(16, 40);
            this.rdoTemplateGroup.Name = "rdoTemplateGroup";
            this.rdoTemplateGroup.Size = new System.Drawing.Size(169, 17);
            this.rdoTemplateGroup.TabIndex = 1;
            this.rdoTemplateGroup.Text = "Assign hosts to &template group";
            this.rdoTemplateGroup.UseVisualStyleBackColor = true;
            this.rdoTemplateGroup.CheckedChanged += new System.EventHandler(this.GroupTypeChanged);
            // 
            // groupType
            // 
            this.groupType.Controls.Add(this.rdoTemplateGroup);
            this.groupType.Controls.Add(this.rdoHostGroup);
            this.groupType.Location = new System.Drawing.Point(16, 104);
            this.groupType.Name = "groupType";
            this.groupType.Size = new System.Drawing.Size(208, 72);
            this.groupType.TabIndex = 1;
            this.groupType.TabStop = false;
            this.groupType.Text = "Group Type";
            // 
            // rdoMove
            // 
            this.rdoMove.AutoSize = true;
            this.rdoMove.Checked = true;
            this.rdoMove.Location = new System.Drawing.Point(16, 24);
            this.rdoMove.Name = "rdoMove";
            this.rdoMove.Size = new System.Drawing.Size(170, 17);
            this.rdoMove.TabIndex = 0;
            this.rdoMove.TabStop = true;
            this.rdoMove.Text = "&Move hosts to the target group";
            this.rdoMove.UseVisualStyleBackColor = true;
            // 
            // rdoLink
            // 
            this.rdoLink.AutoSize = true;
            this.rdoLink.Location = new System.Drawing.Point(16, 48);
            this.rdoLink.Name = "rdoLink";
            this.rdoLink.Size = new System.Drawing.Size(163, 17);
            this.rdoLink.TabIndex = 1;
            this.rdoLink.Text = "&Link hosts to the target group";
            this.rdoLink.UseVisualStyleBackColor = true;
            // 
            // grpMoveLink
            // 
            this.grpMoveLink.Controls.Add(this.rdoLink);
            this.grpMoveLink.Controls.Add(this.rdoMove);
            this.grpMoveLink.Location = new System.Drawing.Point(16, 16);
            this.grpMoveLink.Name = "grpMoveLink";
            this.grpMoveLink.Size = new System.Drawing.Size(208, 80);
            this.grpMoveLink.TabIndex = 0;
            this.grpMoveLink.TabStop = false;
            this.grpMoveLink.Text = "Assignment Options";
            // 
            // AssignHostsToGroupForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(394, 455);
            this.Controls.Add(this.grpMoveLink);
            this.Controls.Add(this.groupType);
            this.Controls.Add(this.cbxGroups);
            this.Controls.Add(this.lblGroup);
            this.Controls.Add(this.line);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AssignGroupForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Assign Multiple Computers, Devices and Hosts to Group";
            this.Shown += new System.EventHandler(this.AssignGroupForm_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
            this.groupType.ResumeLayout(false);
            this.groupType.PerformLayout();
            this.grpMoveLink.ResumeLayout(false);
            this.grpMoveLink.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblGroup;
        private ServerManager.Lib.Forms.LineControl line;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private SelectGroupComboBoxCtrl cbxGroups;
        private System.Windows.Forms.RadioButton rdoHostGroup;
        private System.Windows.Forms.RadioButton rdoTemplateGroup;
        private System.Windows.Forms.GroupBox groupType;
        private System.Windows.Forms.RadioButton rdoMove;
        private System.Windows.Forms.RadioButton rdoLink;
        private System.Windows.Forms.GroupBox grpMoveLink;
    }
}
