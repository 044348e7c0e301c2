namespace ServerManager.Lib.Reports {
  partial class SelectReportsCtrl {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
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
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      this.btnClear = new System.Windows.Forms.Button();
      this.btnUnAssign = new System.Windows.Forms.Button();
      this.btnAssign = new System.Windows.Forms.Button();
      this.btnProperties = new System.Windows.Forms.Button();
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.lst = new ServerManager.Lib.Forms.CBListBoxCtrl();
      this.selectReportCtrl = new ServerManager.Lib.Reports.SelectReportCtrl();
      this.SuspendLayout();
      // 
      // btnClear
      // 
      this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnClear.Image = global::ServerManager.Lib.Properties.Resources.clear;
      this.btnClear.Location = new System.Drawing.Point(208, 72);
      this.btnClear.Name = "btnClear";
      this.btnClear.Size = new System.Drawing.Size(32, 24);
      this.btnClear.TabIndex = 5;
      this.btnClear.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.toolTip.SetToolTip(this.btnClear, "Unassign all templates");
      this.btnClear.UseVisualStyleBackColor = true;
      this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
      // 
      // btnUnAssign
      // 
      this.btnUnAssign.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnUnAssign.Enabled = false;
      this.btnUnAssign.Image = global::ServerManager.Lib.Properties.Resources.unassign;
      this.btnUnAssign.Location = new System.Drawing.Point(208, 48);
      this.btnUnAssign.Name = "btnUnAssign";
      this.btnUnAssign.Size = new System.Drawing.Size(32, 24);
      this.btnUnAssign.TabIndex = 4;
      this.btnUnAssign.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.toolTip.SetToolTip(this.btnUnAssign, "Unassign the selected templates");
      this.btnUnAssign.UseVisualStyleBackColor = true;
      this.btnUnAssign.Click += new System.EventHandler(this.btnUnAssign_Click);
      // 
      // btnAssign
      // 
      this.btnAssign.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnAssign.Image = global::ServerManager.Lib.Properties.Resources.add_report;
      this.btnAssign.Location = new System.Drawing.Point(208, 0);
      this.btnAssign.Name = "btnAssign";
      this.btnAssign.Size = new System.Drawing.Size(32, 24);
      this.btnAssign.TabIndex = 2;
      this.btnAssign.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.toolTip.SetToolTip(this.btnAssign, "Add a new template");
      this.btnAssign.UseVisualStyleBackColor = true;
      this.btnAssign.Click += new System.EventHandler(this.btnAssign_Click);
      // 
      // btnProperties
      // 
      this.btnProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnProperties.Enabled = false;
      this.btnProperties.Image = global::ServerManager.Lib.Properties.Resources.edit_report;
      this.btnProperties.Location = new System.Drawing.Point(208, 24);
      this.btnProperties.Name = "btnProperties";
      this.btnProperties.Size = new System.Drawing.Size(32, 24);
      this.btnProperties.TabIndex = 3;
      this.btnProperties.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.toolTip.SetToolTip(this.btnProperties, "View and edit the selected template\'s properties");
      this.btnProperties.UseVisualStyleBackColor = true;
      this.btnProperties.Click += new System.EventHandler(this.btnProperties_Click);
      // 
      // lst
      // 
      this.lst.AllowSorting = false;
      this.lst.AlternatingRowColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(248)))), ((int)(((byte)(248)))));
      this.lst.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.lst.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.lst.Location = new System.Drawing.Point(0, 24);
      this.lst.Name = "lst";
      this.lst.ShowCustomizeSection = false;
      this.lst.ShowHeaderSection = false;
      this.lst.Size = new System.Drawing.Size(200, 176);
      this.lst.TabIndex = 6;
      this.lst.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lst_MouseDoubleClick);
      this.lst.MouseClickedCell += new BinaryComponents.SuperList.ListControl.CellMouseClickedEventArgsHandler(this.lst_MouseClickedCell);
      this.lst.RowFocusChanged += new BinaryComponents.SuperList.ListControl.RowFocusChangedEventArgsHandler(this.lst_RowFocusChanged);
      // 
      // selectReportCtrl
      // 
      this.selectReportCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.selectReportCtrl.DisplaySelection = false;
      this.selectReportCtrl.Location = new System.Drawing.Point(0, 0);
      this.selectReportCtrl.Name = "selectReportCtrl";
      this.selectReportCtrl.Size = new System.Drawing.Size(200, 24);
      this.selectReportCtrl.TabIndex = 0;
      this.selectReportCtrl.Text = "Reports";
      this.selectReportCtrl.ValueChanged += new System.EventHandler(this.selectReportCtrl_ValueChanged);
      // 
      // SelectReportsCtrl
      // 
      this.Controls.Add(this.lst);
      this.Controls.Add(this.btnProperties);
      this.Controls.Add(this.btnClear);
      this.Controls.Add(this.btnUnAssign);
      this.Controls.Add(this.btnAssign);
      this.Controls.Add(this.selectReportCtrl);
      this.Name = "SelectReportsCtrl";
      this.Size = new System.Drawing.Size(240, 200);
      this.ResumeLayout(false);

    }

    #endregion

    private SelectReportCtrl selectReportCtrl;
    private System.Windows.Forms.Button btnClear;
    private System.Windows.Forms.Button btnUnAssign;
    private System.Windows.Forms.Button btnAssign;
    private System.Windows.Forms.ToolTip toolTip;
    private System.Windows.Forms.Button btnProperties;
    private ServerManager.Lib.Forms.CBListBoxCtrl lst;
  }
}
