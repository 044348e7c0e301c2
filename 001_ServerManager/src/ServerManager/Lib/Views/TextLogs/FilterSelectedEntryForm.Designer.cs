namespace ServerManager.Lib.Views.TextLogs
{
	partial class FilterSelectedEntryForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterSelectedEntryForm));
            this.rdoNewFilter = new System.Windows.Forms.RadioButton();
            this.pnlNewFilter = new System.Windows.Forms.Panel();
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new ServerManager.Lib.Forms.CBTextBox();
            this.rdoAssign = new System.Windows.Forms.RadioButton();
            this.cbxFilter = new System.Windows.Forms.ComboBox();
            this.lblFilter = new System.Windows.Forms.Label();
            this.pnlAssign = new System.Windows.Forms.Panel();
            this.lineControl1 = new ServerManager.Lib.Forms.LineControl();
            this.btnCancel = new System.Windows.Forms.Button();
            this.cbxVisibility = new System.Windows.Forms.ComboBox();
            this.btnCreate = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnReview = new System.Windows.Forms.Button();
            this.lblVisibility = new System.Windows.Forms.Label();
            this.pnlHdr = new ServerManager.Lib.Forms.FormHeaderCtrl();
            this.pnlNewFilter.SuspendLayout();
            this.pnlAssign.SuspendLayout();
            this.SuspendLayout();
            // 
            // rdoNewFilter
            // 
            this.rdoNewFilter.AutoSize = true;
            this.rdoNewFilter.Checked = true;
            this.rdoNewFilter.Location = new System.Drawing.Point(16, 109);
            this.rdoNewFilter.Name = "rdoNewFilter";
            this.rdoNewFilter.Size = new System.Drawing.Size(101, 17);
            this.rdoNewFilter.TabIndex = 4;
            this.rdoNewFilter.TabStop = true;
            this.rdoNewFilter.Text = "&Create new filter";
            this.rdoNewFilter.UseVisualStyleBackColor = true;
            this.rdoNewFilter.CheckedChanged += new System.EventHandler(this.rdoNewFilter_CheckedChanged);
            // 
            // pnlNewFilter
            // 
            this.pnlNewFilter.Controls.Add(this.lblName);
            this.pnlNewFilter.Controls.Add(this.txtName);
            this.pnlNewFilter.Location = new System.Drawing.Point(40, 133);
            this.pnlNewFilter.Name = "pnlNewFilter";
            this.pnlNewFilter.Size = new System.Drawing.Size(384, 27);
            this.pnlNewFilter.TabIndex = 5;
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblName.Location = new System.Drawing.Point(0, 3);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(38, 13);
            this.lblName.TabIndex = 11;
            this.lblName.Text = "&Name:";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(48, 0);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(300, 20);
            this.txtName.TabIndex = 12;
            // 
            // rdoAssign
            // 
            this.rdoAssign.AutoSize = true;
            this.rdoAssign.Location = new System.Drawing.Point(16, 173);
            this.rdoAssign.Name = "rdoAssign";
            this.rdoAssign.Size = new System.Drawing.Size(149, 17);
            this.rdoAssign.TabIndex = 6;
            this.rdoAssign.Text = "&Append to an existing filter";
            this.rdoAssign.UseVisualStyleBackColor = true;
            this.rdoAssign.CheckedChanged += new System.EventHandler(this.rdoAssign_CheckedChanged);
            // 
            // cbxFilter
            // 
            this.cbxFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFilter.FormattingEnabled = true;
            this.cbxFilter.Location = new System.Drawing.Point(48, 0);
            this.cbxFilter.Name = "cbxFilter";
            this.cbxFilter.Size = new System.Drawing.Size(300, 21);
            this.cbxFilter.Sorted = true;
            this.cbxFilter.TabIndex = 5;
            // 
            // lblFilter
            // 
            this.lblFilter.AutoSize = true;
            this.lblFilter.Location = new System.Drawing.Point(0, 3);
            this.lblFilter.Name = "lblFilter";
            this.lblFilter.Size = new System.Drawing.Size(32, 13);
            this.lblFilter.TabIndex = 4;
            this.lblFilter.Text = "&Filter:";
            // 
            // pnlAssign
            // 
            this.pnlAssign.Controls.Add(this.cbxFilter);
            this.pnlAssign.Controls.Add(this.lblFilter);
            this.pnlAssign.Enabled = false;
            this.pnlAssign.Location = new System.Drawing.Point(40, 197);
            this.pnlAssign.Name = "pnlAssign";
            this.pnlAssign.Size = new System.Drawing.Size(384, 32);
            this.pnlAssign.TabIndex = 7;
            // 
            // lineControl1
            // 
            this.lineControl1.Location = new System.Drawing.Point(8, 296);
            this.lineControl1.Name = "lineControl1";
            this.lineControl1.Size = new System.Drawing.Size(544, 2);
            this.lineControl1.TabIndex = 11;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(472, 368);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Cancel";
            // 
            // cbxVisibility
            // 
            this.cbxVisibility.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxVisibility.Location = new System.Drawing.Point(72, 77);
            this.cbxVisibility.Name = "cbxVisibility";
            this.cbxVisibility.Size = new System.Drawing.Size(96, 21);
            this.cbxVisibility.TabIndex = 2;
            // 
            // btnCreate
            // 
            this.btnCreate.Location = new System.Drawing.Point(8, 368);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(192, 24);
            this.btnCreate.TabIndex = 10;
            this.btnCreate.Text = "&Create Criteria";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(8, 304);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(192, 24);
            this.btnApply.TabIndex = 8;
            this.btnApply.Text = "Create and &Apply Criteria to View";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnReview
            // 
            this.btnReview.Location = new System.Drawing.Point(8, 336);
            this.btnReview.Name = "btnReview";
            this.btnReview.Size = new System.Drawing.Size(192, 24);
            this.btnReview.TabIndex = 9;
            this.btnReview.Text = "Create and &Review Criteria...";
            this.btnReview.UseVisualStyleBackColor = true;
            this.btnReview.Click += new System.EventHandler(this.btnReview_Click);
            // 
            // lblVisibility
            // 
            this.lblVisibility.AutoSize = true;
            this.lblVisibility.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblVisibility.Location = new System.Drawing.Point(16, 80);
            this.lblVisibility.Name = "lblVisibility";
            this.lblVisibility.Size = new System.Drawing.Size(46, 13);
            this.lblVisibility.TabIndex = 1;
            this.lblVisibility.Text = "&Visibility:";
            // 
            // pnlHdr
            // 
            this.pnlHdr.BackColor = System.Drawing.SystemColors.Window;
            this.pnlHdr.Detail = "Specify to include or exclude the selected entries then select the filter to append the criteria too.";
            this.pnlHdr.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHdr.Location = new System.Drawing.Point(0, 0);
            this.pnlHdr.Name = "pnlHdr";
            this.pnlHdr.Size = new System.Drawing.Size(562, 64);
            this.pnlHdr.TabIndex = 14;
            this.pnlHdr.Text = "Use this dialog to assign the selected entries to a filter";
            // 
            // FilterSelectedEntryForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(562, 399);
            this.Controls.Add(this.pnlHdr);
            this.Controls.Add(this.lblVisibility);
            this.Controls.Add(this.btnReview);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnCreate);
            this.Controls.Add(this.cbxVisibility);
            this.Controls.Add(this.lineControl1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.pnlAssign);
            this.Controls.Add(this.rdoAssign);
            this.Controls.Add(this.pnlNewFilter);
            this.Controls.Add(this.rdoNewFilter);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FilterSelectedEntryForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Filter Selected Entries";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
            this.pnlNewFilter.ResumeLayout(false);
            this.pnlNewFilter.PerformLayout();
            this.pnlAssign.ResumeLayout(false);
            this.pnlAssign.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.RadioButton rdoNewFilter;
        private System.Windows.Forms.Panel pnlNewFilter;
        private System.Windows.Forms.Label lblName;
        private ServerManager.Lib.Forms.CBTextBox txtName;
        private System.Windows.Forms.RadioButton rdoAssign;
        private System.Windows.Forms.ComboBox cbxFilter;
        private System.Windows.Forms.Label lblFilter;
        private System.Windows.Forms.Panel pnlAssign;
        private ServerManager.Lib.Forms.LineControl lineControl1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ComboBox cbxVisibility;
        private System.Windows.Forms.Button btnCreate;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnReview;
        private System.Windows.Forms.Label lblVisibility;
        private ServerManager.Lib.Forms.FormHeaderCtrl pnlHdr;
	}
}
