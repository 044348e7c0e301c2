namespace ServerManager.Lib.LogRepository
{
    partial class SearchTextLogCriteriaForm
    {
        private System.Windows.Forms.Label lbl;
        private ServerManager.Lib.Forms.CBTextBox txt;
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
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ListView lstResults;
        private System.Windows.Forms.ColumnHeader clm;
        private System.Windows.Forms.Button btnRemoveLog;
        private System.Windows.Forms.ListBox lstTextLogs;
        private System.Windows.Forms.Label lblLogs;
        private System.Windows.Forms.ComboBox cbxLogs;
        private System.Windows.Forms.Button btnClearLogs;
        private System.Windows.Forms.Button btnAddLog;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchTextLogCriteriaForm));
            this.lbl = new System.Windows.Forms.Label();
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
            this.btnOK = new System.Windows.Forms.Button();
            this.lstResults = new System.Windows.Forms.ListView();
            this.clm = new System.Windows.Forms.ColumnHeader();
            this.btnRemoveLog = new System.Windows.Forms.Button();
            this.lstTextLogs = new System.Windows.Forms.ListBox();
            this.lblLogs = new System.Windows.Forms.Label();
            this.cbxLogs = new System.Windows.Forms.ComboBox();
            this.btnClearLogs = new System.Windows.Forms.Button();
            this.btnAddLog = new System.Windows.Forms.Button();
            this.lstErrors = new ServerManager.Lib.Logging.StatusCtrl();
            this.txtSearch = new ServerManager.Lib.Forms.CBTextBox();
            this.cbxFilters = new ServerManager.Lib.Filters.SelectFilterCtrl();
            this.txt = new ServerManager.Lib.Forms.CBTextBox();
            this.SuspendLayout();
            // 
            // lbl
            // 
            this.lbl.AutoSize = true;
            this.lbl.Location = new System.Drawing.Point(20, 67);
            this.lbl.Name = "lbl";
            this.lbl.Size = new System.Drawing.Size(233, 13);
            this.lbl.TabIndex = 24;
            this.lbl.Text = "&Select computers that contain the following text:";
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
            this.lblTitle.TabIndex = 22;
            this.lblTitle.Text = "Search for computers in:";
            // 
            // lblStatus
            // 
            this.lblStatus.AutoEllipsis = true;
            this.lblStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblStatus.Location = new System.Drawing.Point(16, 291);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(760, 24);
            this.lblStatus.TabIndex = 15;
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 328);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(171, 13);
            this.label2.TabIndex = 16;
            this.label2.Text = "Logs matching your search criteria:";
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRemove.Enabled = false;
            this.btnRemove.Image = global::ServerManager.Lib.Properties.Resources.delete;
            this.btnRemove.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnRemove.Location = new System.Drawing.Point(688, 376);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(88, 48);
            this.btnRemove.TabIndex = 19;
            this.btnRemove.Text = "Remove Highlighted Items";
            this.btnRemove.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRemove.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnSearch
            // 
            this.btnSearch.Image = global::ServerManager.Lib.Properties.Resources.search;
            this.btnSearch.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSearch.Location = new System.Drawing.Point(704, 64);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(80, 24);
            this.btnSearch.TabIndex = 13;
            this.btnSearch.Text = "Search";
            this.btnSearch.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // btnClear
            // 
            this.btnClear.Image = global::ServerManager.Lib.Properties.Resources.clear;
            this.btnClear.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnClear.Location = new System.Drawing.Point(704, 96);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(80, 24);
            this.btnClear.TabIndex = 14;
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
            this.btnClearResults.Image = global::ServerManager.Lib.Properties.Resources.clear;
            this.btnClearResults.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnClearResults.Location = new System.Drawing.Point(688, 432);
            this.btnClearResults.Name = "btnClearResults";
            this.btnClearResults.Size = new System.Drawing.Size(88, 24);
            this.btnClearResults.TabIndex = 20;
            this.btnClearResults.Text = "Clear";
            this.btnClearResults.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnClearResults.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnClearResults.UseVisualStyleBackColor = true;
            this.btnClearResults.Click += new System.EventHandler(this.btnClearResults_Click);
            // 
            // btnOK
            // 
            this.btnOK.Image = global::ServerManager.Lib.Properties.Resources.test;
            this.btnOK.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnOK.Location = new System.Drawing.Point(688, 344);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 24);
            this.btnOK.TabIndex = 18;
            this.btnOK.Text = "Select Logs";
            this.btnOK.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // lstResults
            // 
            this.lstResults.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lstResults.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clm});
            this.lstResults.FullRowSelect = true;
            this.lstResults.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lstResults.Location = new System.Drawing.Point(16, 344);
            this.lstResults.Name = "lstResults";
            this.lstResults.Size = new System.Drawing.Size(664, 112);
            this.lstResults.TabIndex = 17;
            this.lstResults.UseCompatibleStateImageBehavior = false;
            this.lstResults.View = System.Windows.Forms.View.SmallIcon;
            this.lstResults.SelectedIndexChanged += new System.EventHandler(this.lstResults_SelectedIndexChanged);
            // 
            // clm
            // 
            this.clm.Text = "Selected Computers";
            this.clm.Width = 300;
            // 
            // btnRemoveLog
            // 
            this.btnRemoveLog.Enabled = false;
            this.btnRemoveLog.Image = global::ServerManager.Lib.Properties.Resources.unassign;
            this.btnRemoveLog.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
            this.btnRemoveLog.Location = new System.Drawing.Point(760, 224);
            this.btnRemoveLog.Name = "btnRemoveLog";
            this.btnRemoveLog.Size = new System.Drawing.Size(24, 24);
            this.btnRemoveLog.TabIndex = 11;
            this.btnRemoveLog.Click += new System.EventHandler(this.btnRemoveLog_Click);
            // 
            // lstTextLogs
            // 
            this.lstTextLogs.FormattingEnabled = true;
            this.lstTextLogs.Location = new System.Drawing.Point(16, 224);
            this.lstTextLogs.Name = "lstTextLogs";
            this.lstTextLogs.Size = new System.Drawing.Size(736, 56);
            this.lstTextLogs.TabIndex = 10;
            this.lstTextLogs.SelectedValueChanged += new System.EventHandler(this.lstTextLogs_SelectedValueChanged);
            // 
            // lblLogs
            // 
            this.lblLogs.AutoSize = true;
            this.lblLogs.Location = new System.Drawing.Point(16, 179);
            this.lblLogs.Name = "lblLogs";
            this.lblLogs.Size = new System.Drawing.Size(124, 13);
            this.lblLogs.TabIndex = 7;
            this.lblLogs.Text = "Select the following &logs:";
            // 
            // cbxLogs
            // 
            this.cbxLogs.FormattingEnabled = true;
            this.cbxLogs.Items.AddRange(new object[] {
            "Any",
            "Servers",
            "Domain Controllers",
            "SQL Servers",
            "Workstations"});
            this.cbxLogs.Location = new System.Drawing.Point(16, 200);
            this.cbxLogs.Name = "cbxLogs";
            this.cbxLogs.Size = new System.Drawing.Size(736, 21);
            this.cbxLogs.TabIndex = 8;
            this.cbxLogs.SelectedIndexChanged += new System.EventHandler(this.cbxLogs_SelectedIndexChanged);
            this.cbxLogs.TextChanged += new System.EventHandler(this.cbxLogs_TextChanged);
            this.cbxLogs.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cbxLogs_KeyPress);
            // 
            // btnClearLogs
            // 
            this.btnClearLogs.Enabled = false;
            this.btnClearLogs.Image = global::ServerManager.Lib.Properties.Resources.clear;
            this.btnClearLogs.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
            this.btnClearLogs.Location = new System.Drawing.Point(760, 248);
            this.btnClearLogs.Name = "btnClearLogs";
            this.btnClearLogs.Size = new System.Drawing.Size(24, 24);
            this.btnClearLogs.TabIndex = 12;
            this.btnClearLogs.Click += new System.EventHandler(this.btnClearLogs_Click);
            // 
            // btnAddLog
            // 
            this.btnAddLog.Enabled = false;
            this.btnAddLog.Image = global::ServerManager.Lib.Properties.Resources.add;
            this.btnAddLog.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
            this.btnAddLog.Location = new System.Drawing.Point(760, 200);
            this.btnAddLog.Name = "btnAddLog";
            this.btnAddLog.Size = new System.Drawing.Size(24, 24);
            this.btnAddLog.TabIndex = 9;
            this.btnAddLog.Click += new System.EventHandler(this.btnAddLog_Click);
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
            this.lstErrors.TabIndex = 21;
            // 
            // txtSearch
            // 
            this.txtSearch.Location = new System.Drawing.Point(16, 32);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.ReadOnly = true;
            this.txtSearch.Size = new System.Drawing.Size(768, 20);
            this.txtSearch.TabIndex = 23;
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
            // SearchTextLogCriteriaForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(794, 575);
            this.Controls.Add(this.btnClearLogs);
            this.Controls.Add(this.cbxLogs);
            this.Controls.Add(this.lblLogs);
            this.Controls.Add(this.btnRemoveLog);
            this.Controls.Add(this.lstResults);
            this.Controls.Add(this.lstTextLogs);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnAddLog);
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
            this.Controls.Add(this.lbl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SearchTextLogCriteriaForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Search for Consolidated Text Logs";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
