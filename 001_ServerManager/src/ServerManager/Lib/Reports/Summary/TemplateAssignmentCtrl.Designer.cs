namespace ServerManager.Lib.Reports.Summary
{
    partial class TemplateAssignmentCtrl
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
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.selectGroupsCtrl = new ServerManager.Lib.Groups.SelectGroupsCtrl();
            this.selectTemplatesCtrl = new ServerManager.Lib.Templates.SelectTemplatesCtrl();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.Controls.Add(this.selectGroupsCtrl, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.selectTemplatesCtrl, 1, 0);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 1;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(512, 248);
            this.tableLayoutPanel.TabIndex = 8;
            // 
            // selectGroupsCtrl
            // 
            this.selectGroupsCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.selectGroupsCtrl.Location = new System.Drawing.Point(3, 3);
            this.selectGroupsCtrl.Name = "selectGroupsCtrl";
            this.selectGroupsCtrl.Size = new System.Drawing.Size(250, 242);
            this.selectGroupsCtrl.TabIndex = 0;
            this.selectGroupsCtrl.Text = "Template Groups";
            // 
            // selectTemplatesCtrl
            // 
            this.selectTemplatesCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.selectTemplatesCtrl.Location = new System.Drawing.Point(259, 3);
            this.selectTemplatesCtrl.Name = "selectTemplatesCtrl";
            this.selectTemplatesCtrl.Size = new System.Drawing.Size(250, 242);
            this.selectTemplatesCtrl.TabIndex = 2;
            // 
            // TemplateAssignmentCtrl
            // 
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "TemplateAssignmentCtrl";
            this.Size = new System.Drawing.Size(512, 248);
            this.tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private Groups.SelectGroupsCtrl selectGroupsCtrl;
        private Templates.SelectTemplatesCtrl selectTemplatesCtrl;

        #endregion
    }
}
