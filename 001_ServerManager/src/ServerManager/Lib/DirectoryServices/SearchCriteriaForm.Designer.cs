namespace ServerManager.Lib.DirectoryServices
{
	partial class SearchCriteriaForm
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchCriteriaForm));
			this.lbl = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.chkRegEx = new System.Windows.Forms.CheckBox();
			this.cbxType = new System.Windows.Forms.ComboBox();
			this.lblType = new System.Windows.Forms.Label();
			this.lblFilter = new System.Windows.Forms.Label();
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblStatus = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnSearch = new System.Windows.Forms.Button();
			this.btnClear = new System.Windows.Forms.Button();
			this.chkRecursive = new System.Windows.Forms.CheckBox();
			this.btnClearResults = new System.Windows.Forms.Button();
			this.lstErrors = new ServerManager.Lib.Logging.StatusCtrl();
			this.txtSearch = new ServerManager.Lib.Forms.CBTextBox();
			this.cbxFilters = new ServerManager.Lib.Filters.SelectFilterCtrl();
			this.txt = new ServerManager.Lib.Forms.CBTextBox();
			this.lstHosts = new System.Windows.Forms.ListView();
			this.clm = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// lbl
			// 
			this.lbl.AutoSize = true;
			this.lbl.Location = new System.Drawing.Point(20, 67);
			this.lbl.Name = "lbl";
			this.lbl.Size = new System.Drawing.Size(233, 13);
			this.lbl.TabIndex = 18;
			this.lbl.Text = "&Select computers that contain the following text:";
			// 
			// btnOK
			// 
			this.btnOK.Image = ServerManager.Lib.Properties.Resources.test;
			this.btnOK.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.btnOK.Location = new System.Drawing.Point(688, 232);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(88, 40);
			this.btnOK.TabIndex = 12;
			this.btnOK.Text = "Select Computers";
			this.btnOK.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// chkRegEx
			// 
			this.chkRegEx.AutoSize = true;
			this.chkRegEx.Location = new System.Drawing.Point(504, 66);
			this.chkRegEx.Name = "chkRegEx";
			this.chkRegEx.Size = new System.Drawing.Size(138, 17);
			this.chkRegEx.TabIndex = 1;
			this.chkRegEx.Text = "&Use regular expressions";
			this.chkRegEx.UseVisualStyleBackColor = true;
			// 
			// cbxType
			// 
			this.cbxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxType.FormattingEnabled = true;
			this.cbxType.Items.AddRange(new object[] {
			"Any",
			"Servers",
			"Domain Controllers",
			"SQL Servers",
			"Workstations"});
			this.cbxType.Location = new System.Drawing.Point(256, 120);
			this.cbxType.Name = "cbxType";
			this.cbxType.Size = new System.Drawing.Size(240, 21);
			this.cbxType.TabIndex = 5;
			// 
			// lblType
			// 
			this.lblType.AutoSize = true;
			this.lblType.Location = new System.Drawing.Point(175, 123);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(78, 13);
			this.lblType.TabIndex = 4;
			this.lblType.Text = "&Computer type:";
			// 
			// lblFilter
			// 
			this.lblFilter.AutoSize = true;
			this.lblFilter.BackColor = System.Drawing.Color.Transparent;
			this.lblFilter.Location = new System.Drawing.Point(58, 96);
			this.lblFilter.Name = "lblFilter";
			this.lblFilter.Size = new System.Drawing.Size(195, 13);
			this.lblFilter.TabIndex = 2;
			this.lblFilter.Text = "&Active Directory computer property filter:";
			// 
			// lblTitle
			// 
			this.lblTitle.AutoSize = true;
			this.lblTitle.Location = new System.Drawing.Point(16, 16);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(122, 13);
			this.lblTitle.TabIndex = 16;
			this.lblTitle.Text = "Search for computers in:";
			// 
			// lblStatus
			// 
			this.lblStatus.AutoEllipsis = true;
			this.lblStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblStatus.Location = new System.Drawing.Point(16, 179);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(760, 24);
			this.lblStatus.TabIndex = 9;
			this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(16, 216);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(198, 13);
			this.label2.TabIndex = 10;
			this.label2.Text = "Computers matching your search criteria:";
			// 
			// btnRemove
			// 
			this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnRemove.Enabled = false;
			this.btnRemove.Image = ServerManager.Lib.Properties.Resources.delete;
			this.btnRemove.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.btnRemove.Location = new System.Drawing.Point(688, 280);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(88, 48);
			this.btnRemove.TabIndex = 13;
			this.btnRemove.Text = "Remove Highlighted Items";
			this.btnRemove.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnRemove.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnRemove.UseVisualStyleBackColor = true;
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnSearch
			// 
			this.btnSearch.Image = ServerManager.Lib.Properties.Resources.search;
			this.btnSearch.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnSearch.Location = new System.Drawing.Point(704, 64);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new System.Drawing.Size(80, 24);
			this.btnSearch.TabIndex = 7;
			this.btnSearch.Text = "Search";
			this.btnSearch.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnSearch.UseVisualStyleBackColor = true;
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			// 
			// btnClear
			// 
			this.btnClear.Image = ServerManager.Lib.Properties.Resources.clear;
			this.btnClear.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnClear.Location = new System.Drawing.Point(704, 96);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(80, 24);
			this.btnClear.TabIndex = 8;
			this.btnClear.Text = "Clear";
			this.btnClear.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnClear.UseVisualStyleBackColor = true;
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// chkRecursive
			// 
			this.chkRecursive.AutoSize = true;
			this.chkRecursive.Location = new System.Drawing.Point(256, 152);
			this.chkRecursive.Name = "chkRecursive";
			this.chkRecursive.Size = new System.Drawing.Size(125, 17);
			this.chkRecursive.TabIndex = 6;
			this.chkRecursive.Text = "&Search in sub-folders";
			this.chkRecursive.UseVisualStyleBackColor = true;
			// 
			// btnClearResults
			// 
			this.btnClearResults.Image = ServerManager.Lib.Properties.Resources.clear;
			this.btnClearResults.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.btnClearResults.Location = new System.Drawing.Point(688, 336);
			this.btnClearResults.Name = "btnClearResults";
			this.btnClearResults.Size = new System.Drawing.Size(88, 24);
			this.btnClearResults.TabIndex = 14;
			this.btnClearResults.Text = "Clear";
			this.btnClearResults.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnClearResults.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnClearResults.UseVisualStyleBackColor = true;
			this.btnClearResults.Click += new System.EventHandler(this.btnClearResults_Click);
			// 
			// lstErrors
			// 
			this.lstErrors.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lstErrors.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lstErrors.Location = new System.Drawing.Point(8, 464);
			this.lstErrors.MessageColumnCaption = "Errors";
			this.lstErrors.Name = "lstErrors";
			this.lstErrors.SeparatorColor = System.Drawing.Color.Silver;
			this.lstErrors.ShowCustomizeSection = false;
			this.lstErrors.ShowTime = false;
			this.lstErrors.Size = new System.Drawing.Size(776, 104);
			this.lstErrors.TabIndex = 15;
			// 
			// txtSearch
			// 
			this.txtSearch.Location = new System.Drawing.Point(16, 32);
			this.txtSearch.Name = "txtSearch";
			this.txtSearch.ReadOnly = true;
			this.txtSearch.Size = new System.Drawing.Size(768, 20);
			this.txtSearch.TabIndex = 17;
			// 
			// cbxFilters
			// 
			this.cbxFilters.Location = new System.Drawing.Point(256, 88);
			this.cbxFilters.Name = "cbxFilters";
			this.cbxFilters.Size = new System.Drawing.Size(331, 24);
			this.cbxFilters.TabIndex = 3;
			this.cbxFilters.TextBoxLeft = 0;
			// 
			// txt
			// 
			this.txt.Location = new System.Drawing.Point(256, 64);
			this.txt.Name = "txt";
			this.txt.Size = new System.Drawing.Size(240, 20);
			this.txt.TabIndex = 0;
			// 
			// lstHosts
			// 
			this.lstHosts.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lstHosts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.clm});
			this.lstHosts.FullRowSelect = true;
			this.lstHosts.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lstHosts.Location = new System.Drawing.Point(16, 232);
			this.lstHosts.Name = "lstHosts";
			this.lstHosts.Size = new System.Drawing.Size(664, 224);
			this.lstHosts.TabIndex = 11;
			this.lstHosts.UseCompatibleStateImageBehavior = false;
			this.lstHosts.View = System.Windows.Forms.View.SmallIcon;
			this.lstHosts.SelectedIndexChanged += new System.EventHandler(this.lstHosts_SelectedIndexChanged);
			// 
			// clm
			// 
			this.clm.Text = "Selected Computers";
			this.clm.Width = 300;
			// 
			// SearchCriteriaForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(794, 575);
			this.Controls.Add(this.lstHosts);
			this.Controls.Add(this.btnClearResults);
			this.Controls.Add(this.chkRecursive);
			this.Controls.Add(this.btnClear);
			this.Controls.Add(this.btnSearch);
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.lstErrors);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.txtSearch);
			this.Controls.Add(this.cbxFilters);
			this.Controls.Add(this.lblFilter);
			this.Controls.Add(this.lblType);
			this.Controls.Add(this.cbxType);
			this.Controls.Add(this.chkRegEx);
			this.Controls.Add(this.txt);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lbl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SearchCriteriaForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Search for Computers in Active Directory";
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label lbl;
		private ServerManager.Lib.Forms.CBTextBox txt;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.CheckBox chkRegEx;
		private System.Windows.Forms.ComboBox cbxType;
		private System.Windows.Forms.Label lblType;
		private ServerManager.Lib.Filters.SelectFilterCtrl cbxFilters;
		private System.Windows.Forms.Label lblFilter;
		private ServerManager.Lib.Forms.CBTextBox txtSearch;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Label label2;
		private ServerManager.Lib.Logging.StatusCtrl lstErrors;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnSearch;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.CheckBox chkRecursive;
		private System.Windows.Forms.Button btnClearResults;
		private System.Windows.Forms.ListView lstHosts;
		private System.Windows.Forms.ColumnHeader clm;
	}
}
