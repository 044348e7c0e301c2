using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates.LogMonitors.EventLog.Monitor {
    partial class MonitorActionsCtrl {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent() {
            this.btnClear = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnProperties = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lst = new BinaryComponents.SuperList.ListControl();
            this.btnSortBottom = new System.Windows.Forms.Button();
            this.btnSortDown = new System.Windows.Forms.Button();
            this.btnSortUp = new System.Windows.Forms.Button();
            this.btnSortTop = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnClear
            // 
            this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClear.Enabled = false;
            this.btnClear.Image = global::ServerManager.Lib.Properties.Resources.clear;
            this.btnClear.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnClear.Location = new System.Drawing.Point(312, 72);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(88, 24);
            this.btnClear.TabIndex = 3;
            this.btnClear.Text = "Clear";
            this.btnClear.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.Enabled = false;
            this.btnDelete.Image = global::ServerManager.Lib.Properties.Resources.unassign;
            this.btnDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDelete.Location = new System.Drawing.Point(312, 48);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(88, 24);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.Text = "Unassign";
            this.btnDelete.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnProperties
            // 
            this.btnProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnProperties.Enabled = false;
            this.btnProperties.Image = global::ServerManager.Lib.Properties.Resources.edit;
            this.btnProperties.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnProperties.Location = new System.Drawing.Point(312, 24);
            this.btnProperties.Name = "btnProperties";
            this.btnProperties.Size = new System.Drawing.Size(88, 24);
            this.btnProperties.TabIndex = 1;
            this.btnProperties.Text = "Properties...";
            this.btnProperties.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnProperties.UseVisualStyleBackColor = true;
            this.btnProperties.Click += new System.EventHandler(this.btnProperties_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.Image = global::ServerManager.Lib.Properties.Resources.add;
            this.btnAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAdd.Location = new System.Drawing.Point(312, 0);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(88, 24);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "Add...";
            this.btnAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // lst
            // 
            this.lst.AllowSorting = false;
            this.lst.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lst.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lst.IndentColor = System.Drawing.SystemColors.Window;
            this.lst.Location = new System.Drawing.Point(0, 0);
            this.lst.Name = "lst";
            this.lst.SeparatorColor = System.Drawing.Color.Silver;
            this.lst.ShowCustomizeSection = false;
            this.lst.Size = new System.Drawing.Size(304, 192);
            this.lst.TabIndex = 8;
            this.lst.RowFocusChanged += new BinaryComponents.SuperList.ListControl.RowFocusChangedEventArgsHandler(this.lst_RowFocusChanged);
            this.lst.MouseClickedCell += new BinaryComponents.SuperList.ListControl.CellMouseClickedEventArgsHandler(this.lst_MouseClickedCell);
            this.lst.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lst_MouseDoubleClick);
            this.lst.Resize += new System.EventHandler(this.lst_Resize);
            // 
            // btnSortBottom
            // 
            this.btnSortBottom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSortBottom.Enabled = false;
            this.btnSortBottom.Image = global::ServerManager.Lib.Properties.Resources.sort_bottom;
            this.btnSortBottom.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSortBottom.Location = new System.Drawing.Point(312, 168);
            this.btnSortBottom.Name = "btnSortBottom";
            this.btnSortBottom.Size = new System.Drawing.Size(88, 24);
            this.btnSortBottom.TabIndex = 7;
            this.btnSortBottom.Text = "Bottom";
            this.btnSortBottom.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSortBottom.UseVisualStyleBackColor = true;
            this.btnSortBottom.Click += new System.EventHandler(this.btnSortBottom_Click);
            // 
            // btnSortDown
            // 
            this.btnSortDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSortDown.Enabled = false;
            this.btnSortDown.Image = global::ServerManager.Lib.Properties.Resources.sort_down;
            this.btnSortDown.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSortDown.Location = new System.Drawing.Point(312, 144);
            this.btnSortDown.Name = "btnSortDown";
            this.btnSortDown.Size = new System.Drawing.Size(88, 24);
            this.btnSortDown.TabIndex = 6;
            this.btnSortDown.Text = "Down";
            this.btnSortDown.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSortDown.UseVisualStyleBackColor = true;
            this.btnSortDown.Click += new System.EventHandler(this.btnSortDown_Click);
            // 
            // btnSortUp
            // 
            this.btnSortUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSortUp.Enabled = false;
            this.btnSortUp.Image = global::ServerManager.Lib.Properties.Resources.sort_up;
            this.btnSortUp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSortUp.Location = new System.Drawing.Point(312, 120);
            this.btnSortUp.Name = "btnSortUp";
            this.btnSortUp.Size = new System.Drawing.Size(88, 24);
            this.btnSortUp.TabIndex = 5;
            this.btnSortUp.Text = "Up";
            this.btnSortUp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSortUp.UseVisualStyleBackColor = true;
            this.btnSortUp.Click += new System.EventHandler(this.btnSortUp_Click);
            // 
            // btnSortTop
            // 
            this.btnSortTop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSortTop.Enabled = false;
            this.btnSortTop.Image = global::ServerManager.Lib.Properties.Resources.sort_top;
            this.btnSortTop.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSortTop.Location = new System.Drawing.Point(312, 96);
            this.btnSortTop.Name = "btnSortTop";
            this.btnSortTop.Size = new System.Drawing.Size(88, 24);
            this.btnSortTop.TabIndex = 4;
            this.btnSortTop.Text = "Top";
            this.btnSortTop.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSortTop.UseVisualStyleBackColor = true;
            this.btnSortTop.Click += new System.EventHandler(this.btnSortTop_Click);
            // 
            // MonitorActionsCtrl
            // 
            this.Controls.Add(this.btnSortBottom);
            this.Controls.Add(this.btnSortDown);
            this.Controls.Add(this.btnSortUp);
            this.Controls.Add(this.btnSortTop);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnProperties);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lst);
            this.Name = "MonitorActionsCtrl";
            this.Size = new System.Drawing.Size(400, 192);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnProperties;
        private System.Windows.Forms.Button btnAdd;
        private BinaryComponents.SuperList.ListControl lst;
        private System.Windows.Forms.Button btnSortBottom;
        private System.Windows.Forms.Button btnSortDown;
        private System.Windows.Forms.Button btnSortUp;
        private System.Windows.Forms.Button btnSortTop;
    }
}
