namespace ServerManager.Lib.Reports.LogMonitors.FailedLogons
{
    partial class FailedLogonsReportCfgCtrl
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lst = new BinaryComponents.SuperList.ListControl();
            this.rdoSummarize = new System.Windows.Forms.CheckBox();
            this.rdoShowAll = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lst
            // 
            this.lst.AllowSorting = false;
            this.lst.AlternatingRowColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(248)))), ((int)(((byte)(248)))));
            this.lst.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lst.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lst.IndentColor = System.Drawing.SystemColors.Window;
            this.lst.Location = new System.Drawing.Point(16, 72);
            this.lst.Name = "lst";
            this.lst.SeparatorColor = System.Drawing.Color.Black;
            this.lst.ShowCustomizeSection = false;
            this.lst.Size = new System.Drawing.Size(608, 392);
            this.lst.TabIndex = 2;
            this.lst.MouseClickedCell += new BinaryComponents.SuperList.ListControl.CellMouseClickedEventArgsHandler(this.lst_MouseClickedCell);
            this.lst.SizeChanged += new System.EventHandler(this.lst_SizeChanged);
            // 
            // rdoSummarize
            // 
            this.rdoSummarize.AutoSize = true;
            this.rdoSummarize.Location = new System.Drawing.Point(16, 16);
            this.rdoSummarize.Name = "rdoSummarize";
            this.rdoSummarize.Size = new System.Drawing.Size(323, 17);
            this.rdoSummarize.TabIndex = 0;
            this.rdoSummarize.Text = "Display the &count of failed login attempts for each user account";
            this.rdoSummarize.UseVisualStyleBackColor = true;
            this.rdoSummarize.CheckStateChanged += new System.EventHandler(this.rdoSummarize_CheckStateChanged);
            // 
            // rdoShowAll
            // 
            this.rdoShowAll.AutoSize = true;
            this.rdoShowAll.Location = new System.Drawing.Point(16, 40);
            this.rdoShowAll.Name = "rdoShowAll";
            this.rdoShowAll.Size = new System.Drawing.Size(178, 17);
            this.rdoShowAll.TabIndex = 1;
            this.rdoShowAll.Text = "Display &each failed login attempt";
            this.rdoShowAll.UseVisualStyleBackColor = true;
            this.rdoShowAll.CheckStateChanged += new System.EventHandler(this.rdoShowAll_CheckStateChanged);
            // 
            // FailedLogonsReportCfgCtrl
            // 
            this.Controls.Add(this.rdoShowAll);
            this.Controls.Add(this.rdoSummarize);
            this.Controls.Add(this.lst);
            this.Name = "FailedLogonsReportCfgCtrl";
            this.Size = new System.Drawing.Size(640, 480);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private BinaryComponents.SuperList.Column checkColumn;
        private BinaryComponents.SuperList.Column typeColumn;
        private BinaryComponents.SuperList.Column descColumn;
        private BinaryComponents.SuperList.ListControl lst;
        private System.Windows.Forms.CheckBox rdoSummarize;
        private System.Windows.Forms.CheckBox rdoShowAll;
    }
}
