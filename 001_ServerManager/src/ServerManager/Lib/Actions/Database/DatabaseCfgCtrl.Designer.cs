namespace ServerManager.Lib.Actions.Database
{
	partial class DatabaseCfgCtrl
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
			this.txtTable = new ServerManager.Lib.Forms.CBTextBox();
			this.btnDefault = new System.Windows.Forms.Button();
			this.lblTable = new System.Windows.Forms.Label();
			this.btnTag = new System.Windows.Forms.Button();
			this.lblDataProviders = new System.Windows.Forms.Label();
			this.cbxDataProviders = new System.Windows.Forms.ComboBox();
			this.chkClear = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// txtTable
			// 
			this.txtTable.Location = new System.Drawing.Point(88, 32);
			this.txtTable.Name = "txtTable";
			this.txtTable.Size = new System.Drawing.Size(240, 20);
			this.txtTable.TabIndex = 3;
			this.txtTable.TextChanged += new System.EventHandler(this.txtTable_TextChanged);
			// 
			// btnDefault
			// 
			this.btnDefault.Location = new System.Drawing.Point(88, 80);
			this.btnDefault.Name = "btnDefault";
			this.btnDefault.Size = new System.Drawing.Size(64, 24);
			this.btnDefault.TabIndex = 6;
			this.btnDefault.Text = "&Default";
			this.btnDefault.UseVisualStyleBackColor = true;
			this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
			// 
			// lblTable
			// 
			this.lblTable.AutoEllipsis = true;
			this.lblTable.AutoSize = true;
			this.lblTable.BackColor = System.Drawing.Color.Transparent;
			this.lblTable.Location = new System.Drawing.Point(41, 35);
			this.lblTable.Name = "lblTable";
			this.lblTable.Size = new System.Drawing.Size(37, 13);
			this.lblTable.TabIndex = 2;
			this.lblTable.Text = "&Table:";
			// 
			// btnTag
			// 
			this.btnTag.Location = new System.Drawing.Point(336, 30);
			this.btnTag.Name = "btnTag";
			this.btnTag.Size = new System.Drawing.Size(48, 24);
			this.btnTag.TabIndex = 4;
			this.btnTag.Text = "<Var>";
			this.btnTag.UseVisualStyleBackColor = true;
			this.btnTag.Click += new System.EventHandler(this.btnTag_Click);
			// 
			// lblDataProviders
			// 
			this.lblDataProviders.AutoSize = true;
			this.lblDataProviders.Location = new System.Drawing.Point(22, 4);
			this.lblDataProviders.Name = "lblDataProviders";
			this.lblDataProviders.Size = new System.Drawing.Size(56, 13);
			this.lblDataProviders.TabIndex = 0;
			this.lblDataProviders.Text = "&Database:";
			// 
			// cbxDataProviders
			// 
			this.cbxDataProviders.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxDataProviders.FormattingEnabled = true;
			this.cbxDataProviders.Location = new System.Drawing.Point(88, 0);
			this.cbxDataProviders.Name = "cbxDataProviders";
			this.cbxDataProviders.Size = new System.Drawing.Size(296, 21);
			this.cbxDataProviders.TabIndex = 1;
			this.cbxDataProviders.SelectedIndexChanged += new System.EventHandler(this.cbxDataProviders_SelectedIndexChanged);
			// 
			// chkClear
			// 
			this.chkClear.AutoSize = true;
			this.chkClear.Location = new System.Drawing.Point(88, 56);
			this.chkClear.Name = "chkClear";
			this.chkClear.Size = new System.Drawing.Size(198, 17);
			this.chkClear.TabIndex = 5;
			this.chkClear.Text = "&Clear the table prior to adding entries";
			this.chkClear.UseVisualStyleBackColor = true;
			this.chkClear.CheckedChanged += new System.EventHandler(this.chkClear_CheckedChanged);
			// 
			// DatabaseCfgCtrl
			// 
			this.AutoScroll = true;
			this.Controls.Add(this.chkClear);
			this.Controls.Add(this.txtTable);
			this.Controls.Add(this.btnDefault);
			this.Controls.Add(this.btnTag);
			this.Controls.Add(this.cbxDataProviders);
			this.Controls.Add(this.lblTable);
			this.Controls.Add(this.lblDataProviders);
			this.Name = "DatabaseCfgCtrl";
			this.Size = new System.Drawing.Size(400, 104);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private ServerManager.Lib.Forms.CBTextBox txtTable;
		private System.Windows.Forms.Button btnDefault;
		private System.Windows.Forms.Label lblTable;
		private System.Windows.Forms.Button btnTag;
		private System.Windows.Forms.Label lblDataProviders;
		private System.Windows.Forms.ComboBox cbxDataProviders;
		private System.Windows.Forms.CheckBox chkClear;
	}
}
