namespace ServerManager.Lib.Reports
{
    partial class SelectReportTypeForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectReportTypeForm));
            this.lblType = new System.Windows.Forms.Label();
            this.tvw = new System.Windows.Forms.TreeView();
            this.imgTvw = new System.Windows.Forms.ImageList(this.components);
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.txtHelp = new ServerManager.Lib.Forms.CBTextBox();
            this.SuspendLayout();
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.Location = new System.Drawing.Point(16, 24);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(239, 13);
            this.lblType.TabIndex = 3;
            this.lblType.Text = "&Select the type of report to create or re-configure:";
            // 
            // tvw
            // 
            this.tvw.ImageIndex = 0;
            this.tvw.ImageList = this.imgTvw;
            this.tvw.Location = new System.Drawing.Point(16, 48);
            this.tvw.Name = "tvw";
            this.tvw.SelectedImageIndex = 0;
            this.tvw.Size = new System.Drawing.Size(296, 360);
            this.tvw.TabIndex = 4;
            this.tvw.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvwMonitors_NodeMouseDoubleClick);
            this.tvw.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvwMonitors_AfterSelect);
            // 
            // imgTvw
            // 
            this.imgTvw.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgTvw.ImageStream")));
            this.imgTvw.TransparentColor = System.Drawing.Color.Fuchsia;
            this.imgTvw.Images.SetKeyName(0, "group.bmp");
            this.imgTvw.Images.SetKeyName(1, "report.bmp");
            // 
            // btnOk
            // 
            this.btnOk.Enabled = false;
            this.btnOk.Image = global::ServerManager.Lib.Properties.Resources.add_edit_report;
            this.btnOk.Location = new System.Drawing.Point(144, 416);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(80, 24);
            this.btnOk.TabIndex = 6;
            this.btnOk.Text = "&Select";
            this.btnOk.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(232, 416);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // txtHelp
            // 
            this.txtHelp.Location = new System.Drawing.Point(320, 48);
            this.txtHelp.Multiline = true;
            this.txtHelp.Name = "txtHelp";
            this.txtHelp.ReadOnly = true;
            this.txtHelp.Size = new System.Drawing.Size(296, 360);
            this.txtHelp.TabIndex = 5;
            this.txtHelp.TabStop = false;
            // 
            // SelectReportTypeForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(634, 455);
            this.Controls.Add(this.txtHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.tvw);
            this.Controls.Add(this.lblType);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectReportTypeForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Report Type";
            this.Shown += new System.EventHandler(this.SelectReportTypeForm_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.TreeView tvw;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private ServerManager.Lib.Forms.CBTextBox txtHelp;
        private System.Windows.Forms.ImageList imgTvw;
    }
}
