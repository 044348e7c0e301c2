namespace ServerManager.Lib.Actions
{
    partial class SelectActionCtrl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnProperties = new System.Windows.Forms.Button();
			this.cbx = new ServerManager.Lib.Actions.SelectActionBaseCtrl();
			this.btnUnassign = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnDelete
			// 
			this.btnDelete.Dock = System.Windows.Forms.DockStyle.Right;
			this.btnDelete.Enabled = false;
			this.btnDelete.Image = global::ServerManager.Lib.Properties.Resources.delete;
			this.btnDelete.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnDelete.Location = new System.Drawing.Point(415, 0);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(24, 24);
			this.btnDelete.TabIndex = 5;
			this.btnDelete.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnDelete.UseVisualStyleBackColor = true;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.Dock = System.Windows.Forms.DockStyle.Right;
			this.btnAdd.Image = global::ServerManager.Lib.Properties.Resources.add;
			this.btnAdd.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnAdd.Location = new System.Drawing.Point(343, 0);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(24, 24);
			this.btnAdd.TabIndex = 2;
			this.btnAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnAdd.UseVisualStyleBackColor = true;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnProperties
			// 
			this.btnProperties.Dock = System.Windows.Forms.DockStyle.Right;
			this.btnProperties.Enabled = false;
			this.btnProperties.Image = global::ServerManager.Lib.Properties.Resources.edit;
			this.btnProperties.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnProperties.Location = new System.Drawing.Point(367, 0);
			this.btnProperties.Name = "btnProperties";
			this.btnProperties.Size = new System.Drawing.Size(24, 24);
			this.btnProperties.TabIndex = 3;
			this.btnProperties.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnProperties.UseVisualStyleBackColor = true;
			this.btnProperties.Click += new System.EventHandler(this.btnProperties_Click);
			// 
			// cbx
			// 
			this.cbx.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cbx.Location = new System.Drawing.Point(0, 0);
			this.cbx.Name = "cbx";
			this.cbx.Size = new System.Drawing.Size(343, 24);
			this.cbx.TabIndex = 1;
			this.cbx.ValueChanged += new System.EventHandler(this.cbx_ValueChanged);
			// 
			// btnUnassign
			// 
			this.btnUnassign.Dock = System.Windows.Forms.DockStyle.Right;
			this.btnUnassign.Enabled = false;
			this.btnUnassign.Image = global::ServerManager.Lib.Properties.Resources.unassign;
			this.btnUnassign.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnUnassign.Location = new System.Drawing.Point(391, 0);
			this.btnUnassign.Name = "btnUnassign";
			this.btnUnassign.Size = new System.Drawing.Size(24, 24);
			this.btnUnassign.TabIndex = 4;
			this.btnUnassign.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnUnassign.UseVisualStyleBackColor = true;
			this.btnUnassign.Click += new System.EventHandler(this.btnUnassign_Click);
			// 
			// SelectActionCtrl
			// 
			this.Controls.Add(this.cbx);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.btnProperties);
			this.Controls.Add(this.btnUnassign);
			this.Controls.Add(this.btnDelete);
			this.Name = "SelectActionCtrl";
			this.Size = new System.Drawing.Size(439, 24);
			this.ResumeLayout(false);

        }

        #endregion

        private SelectActionBaseCtrl cbx;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnProperties;
        private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnUnassign;
    }
}
