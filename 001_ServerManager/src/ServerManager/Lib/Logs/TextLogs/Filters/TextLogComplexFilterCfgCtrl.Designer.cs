namespace ServerManager.Lib.Logs.TextLogs.Filters
{
	partial class TextLogComplexFilterCfgCtrl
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
			this.chkNot = new System.Windows.Forms.CheckBox();
			this.pnlCriteria = new System.Windows.Forms.Panel();
			this.pnlString = new System.Windows.Forms.Panel();
			this.chkMatchCase = new System.Windows.Forms.CheckBox();
			this.chkUseRegEx = new System.Windows.Forms.CheckBox();
			this.txtValue = new ServerManager.Lib.Forms.CBTextBox();
			this.pnlCriteriaDetail = new System.Windows.Forms.Panel();
			this.btnApplyCriteria = new System.Windows.Forms.Button();
			this.lblCriteria = new System.Windows.Forms.Label();
			this.cbxFlag = new System.Windows.Forms.ComboBox();
			this.lblValue = new System.Windows.Forms.Label();
			this.lblOperation = new System.Windows.Forms.Label();
			this.dtTimeOfDayValue = new System.Windows.Forms.DateTimePicker();
			this.lblAttribute = new System.Windows.Forms.Label();
			this.cbxAttribute = new System.Windows.Forms.ComboBox();
			this.lineControlCriteria = new ServerManager.Lib.Forms.LineControl();
			this.cbxOperand = new System.Windows.Forms.ComboBox();
			this.cbxLogical = new System.Windows.Forms.ComboBox();
			this.lblDelimiter = new System.Windows.Forms.Label();
			this.cbxDelimiter = new System.Windows.Forms.ComboBox();
			this.btnAddColumn = new System.Windows.Forms.Button();
			this.btnDeleteColumn = new System.Windows.Forms.Button();
			this.lineControl1 = new ServerManager.Lib.Forms.LineControl();
			this.btnTest = new System.Windows.Forms.Button();
			this.btnNewGroup = new System.Windows.Forms.Button();
			this.btnNew = new System.Windows.Forms.Button();
			this.pnlItems = new System.Windows.Forms.Panel();
			this.lineControlTree = new ServerManager.Lib.Forms.LineControl();
			this.lblFilter = new System.Windows.Forms.Label();
			this.btnGroupCriteria = new System.Windows.Forms.Button();
			this.btnMoveDown = new System.Windows.Forms.Button();
			this.btnMoveUp = new System.Windows.Forms.Button();
			this.btnClear = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.tvwCriteria = new System.Windows.Forms.TreeView();
			this.btnApplyGroup = new System.Windows.Forms.Button();
			this.lblColumns = new System.Windows.Forms.Label();
			this.btnLoad = new System.Windows.Forms.Button();
			this.lblReadFromLine = new System.Windows.Forms.Label();
			this.txtFirstRecordIndex = new System.Windows.Forms.TextBox();
			this.btnClearColumns = new System.Windows.Forms.Button();
			this.lst = new BinaryComponents.SuperList.ListControl();
			this.pnlCriteria.SuspendLayout();
			this.pnlString.SuspendLayout();
			this.pnlCriteriaDetail.SuspendLayout();
			this.pnlItems.SuspendLayout();
			this.SuspendLayout();
			// 
			// chkNot
			// 
			this.chkNot.AutoSize = true;
			this.chkNot.Location = new System.Drawing.Point(72, 163);
			this.chkNot.Name = "chkNot";
			this.chkNot.Size = new System.Drawing.Size(43, 17);
			this.chkNot.TabIndex = 12;
			this.chkNot.Text = "Not";
			this.chkNot.UseVisualStyleBackColor = true;
			this.chkNot.CheckedChanged += new System.EventHandler(this.chkNot_CheckedChanged);
			// 
			// pnlCriteria
			// 
			this.pnlCriteria.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.pnlCriteria.Controls.Add(this.pnlString);
			this.pnlCriteria.Controls.Add(this.pnlCriteriaDetail);
			this.pnlCriteria.Enabled = false;
			this.pnlCriteria.Location = new System.Drawing.Point(8, 192);
			this.pnlCriteria.Name = "pnlCriteria";
			this.pnlCriteria.Size = new System.Drawing.Size(248, 208);
			this.pnlCriteria.TabIndex = 16;
			// 
			// pnlString
			// 
			this.pnlString.Controls.Add(this.chkMatchCase);
			this.pnlString.Controls.Add(this.chkUseRegEx);
			this.pnlString.Controls.Add(this.txtValue);
			this.pnlString.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlString.Location = new System.Drawing.Point(0, 96);
			this.pnlString.Name = "pnlString";
			this.pnlString.Size = new System.Drawing.Size(248, 112);
			this.pnlString.TabIndex = 1;
			// 
			// chkMatchCase
			// 
			this.chkMatchCase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkMatchCase.AutoSize = true;
			this.chkMatchCase.Location = new System.Drawing.Point(8, 88);
			this.chkMatchCase.Name = "chkMatchCase";
			this.chkMatchCase.Size = new System.Drawing.Size(82, 17);
			this.chkMatchCase.TabIndex = 1;
			this.chkMatchCase.Text = "Match case";
			this.chkMatchCase.UseVisualStyleBackColor = true;
			// 
			// chkUseRegEx
			// 
			this.chkUseRegEx.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkUseRegEx.AutoSize = true;
			this.chkUseRegEx.Location = new System.Drawing.Point(96, 88);
			this.chkUseRegEx.Name = "chkUseRegEx";
			this.chkUseRegEx.Size = new System.Drawing.Size(138, 17);
			this.chkUseRegEx.TabIndex = 2;
			this.chkUseRegEx.Text = "Use regular expressions";
			this.chkUseRegEx.UseVisualStyleBackColor = true;
			// 
			// txtValue
			// 
			this.txtValue.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtValue.Location = new System.Drawing.Point(0, 0);
			this.txtValue.Multiline = true;
			this.txtValue.Name = "txtValue";
			this.txtValue.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtValue.Size = new System.Drawing.Size(248, 80);
			this.txtValue.TabIndex = 0;
			// 
			// pnlCriteriaDetail
			// 
			this.pnlCriteriaDetail.Controls.Add(this.btnApplyCriteria);
			this.pnlCriteriaDetail.Controls.Add(this.lblCriteria);
			this.pnlCriteriaDetail.Controls.Add(this.cbxFlag);
			this.pnlCriteriaDetail.Controls.Add(this.lblValue);
			this.pnlCriteriaDetail.Controls.Add(this.lblOperation);
			this.pnlCriteriaDetail.Controls.Add(this.dtTimeOfDayValue);
			this.pnlCriteriaDetail.Controls.Add(this.lblAttribute);
			this.pnlCriteriaDetail.Controls.Add(this.cbxAttribute);
			this.pnlCriteriaDetail.Controls.Add(this.lineControlCriteria);
			this.pnlCriteriaDetail.Controls.Add(this.cbxOperand);
			this.pnlCriteriaDetail.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlCriteriaDetail.Location = new System.Drawing.Point(0, 0);
			this.pnlCriteriaDetail.Name = "pnlCriteriaDetail";
			this.pnlCriteriaDetail.Size = new System.Drawing.Size(248, 96);
			this.pnlCriteriaDetail.TabIndex = 0;
			// 
			// btnApplyCriteria
			// 
			this.btnApplyCriteria.Image = global::ServerManager.Lib.Properties.Resources.save;
			this.btnApplyCriteria.Location = new System.Drawing.Point(184, 24);
			this.btnApplyCriteria.Name = "btnApplyCriteria";
			this.btnApplyCriteria.Size = new System.Drawing.Size(64, 23);
			this.btnApplyCriteria.TabIndex = 0;
			this.btnApplyCriteria.Text = "Apply";
			this.btnApplyCriteria.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnApplyCriteria.UseVisualStyleBackColor = true;
			this.btnApplyCriteria.Click += new System.EventHandler(this.btnApplyCriteria_Click);
			// 
			// lblCriteria
			// 
			this.lblCriteria.AutoSize = true;
			this.lblCriteria.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCriteria.Location = new System.Drawing.Point(0, 0);
			this.lblCriteria.Name = "lblCriteria";
			this.lblCriteria.Size = new System.Drawing.Size(48, 14);
			this.lblCriteria.TabIndex = 0;
			this.lblCriteria.Text = "Criteria";
			// 
			// cbxFlag
			// 
			this.cbxFlag.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxFlag.Items.AddRange(new object[] {
            "Flagged",
            "Flag Complete",
            "Not Flagged"});
			this.cbxFlag.Location = new System.Drawing.Point(56, 72);
			this.cbxFlag.Name = "cbxFlag";
			this.cbxFlag.Size = new System.Drawing.Size(192, 21);
			this.cbxFlag.TabIndex = 6;
			// 
			// lblValue
			// 
			this.lblValue.AutoSize = true;
			this.lblValue.Location = new System.Drawing.Point(0, 75);
			this.lblValue.Name = "lblValue";
			this.lblValue.Size = new System.Drawing.Size(37, 13);
			this.lblValue.TabIndex = 5;
			this.lblValue.Text = "Value:";
			// 
			// lblOperation
			// 
			this.lblOperation.AutoSize = true;
			this.lblOperation.Location = new System.Drawing.Point(0, 51);
			this.lblOperation.Name = "lblOperation";
			this.lblOperation.Size = new System.Drawing.Size(56, 13);
			this.lblOperation.TabIndex = 3;
			this.lblOperation.Text = "Operation:";
			// 
			// dtTimeOfDayValue
			// 
			this.dtTimeOfDayValue.CustomFormat = "hh:mm:ss tt";
			this.dtTimeOfDayValue.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtTimeOfDayValue.Location = new System.Drawing.Point(56, 72);
			this.dtTimeOfDayValue.Name = "dtTimeOfDayValue";
			this.dtTimeOfDayValue.ShowUpDown = true;
			this.dtTimeOfDayValue.Size = new System.Drawing.Size(88, 20);
			this.dtTimeOfDayValue.TabIndex = 6;
			// 
			// lblAttribute
			// 
			this.lblAttribute.AutoSize = true;
			this.lblAttribute.Location = new System.Drawing.Point(0, 27);
			this.lblAttribute.Name = "lblAttribute";
			this.lblAttribute.Size = new System.Drawing.Size(49, 13);
			this.lblAttribute.TabIndex = 1;
			this.lblAttribute.Text = "Attribute:";
			// 
			// cbxAttribute
			// 
			this.cbxAttribute.DropDownHeight = 120;
			this.cbxAttribute.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxAttribute.FormattingEnabled = true;
			this.cbxAttribute.IntegralHeight = false;
			this.cbxAttribute.Location = new System.Drawing.Point(56, 24);
			this.cbxAttribute.Name = "cbxAttribute";
			this.cbxAttribute.Size = new System.Drawing.Size(112, 21);
			this.cbxAttribute.Sorted = true;
			this.cbxAttribute.TabIndex = 2;
			this.cbxAttribute.SelectedIndexChanged += new System.EventHandler(this.cbxAttribute_SelectedIndexChanged);
			// 
			// lineControlCriteria
			// 
			this.lineControlCriteria.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lineControlCriteria.Location = new System.Drawing.Point(0, 16);
			this.lineControlCriteria.Name = "lineControlCriteria";
			this.lineControlCriteria.Size = new System.Drawing.Size(544, 2);
			this.lineControlCriteria.TabIndex = 23;
			// 
			// cbxOperand
			// 
			this.cbxOperand.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxOperand.FormattingEnabled = true;
			this.cbxOperand.Items.AddRange(new object[] {
            "=",
            "!=",
            "<",
            ">",
            "<=",
            ">="});
			this.cbxOperand.Location = new System.Drawing.Point(56, 48);
			this.cbxOperand.Name = "cbxOperand";
			this.cbxOperand.Size = new System.Drawing.Size(112, 21);
			this.cbxOperand.TabIndex = 4;
			this.cbxOperand.SelectedIndexChanged += new System.EventHandler(this.cbxOperand_SelectedIndexChanged);
			// 
			// cbxLogical
			// 
			this.cbxLogical.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxLogical.Enabled = false;
			this.cbxLogical.FormattingEnabled = true;
			this.cbxLogical.Items.AddRange(new object[] {
            "AND",
            "OR"});
			this.cbxLogical.Location = new System.Drawing.Point(0, 160);
			this.cbxLogical.Name = "cbxLogical";
			this.cbxLogical.Size = new System.Drawing.Size(64, 21);
			this.cbxLogical.TabIndex = 11;
			this.cbxLogical.SelectedIndexChanged += new System.EventHandler(this.cbxLogical_SelectedIndexChanged);
			// 
			// lblDelimiter
			// 
			this.lblDelimiter.AutoSize = true;
			this.lblDelimiter.Location = new System.Drawing.Point(14, 3);
			this.lblDelimiter.Name = "lblDelimiter";
			this.lblDelimiter.Size = new System.Drawing.Size(86, 13);
			this.lblDelimiter.TabIndex = 0;
			this.lblDelimiter.Text = "Column delimiter:";
			// 
			// cbxDelimiter
			// 
			this.cbxDelimiter.FormattingEnabled = true;
			this.cbxDelimiter.Items.AddRange(new object[] {
            "COMMA",
            "SEMICOLON",
            "SPACE",
            "TAB"});
			this.cbxDelimiter.Location = new System.Drawing.Point(104, 0);
			this.cbxDelimiter.Name = "cbxDelimiter";
			this.cbxDelimiter.Size = new System.Drawing.Size(104, 21);
			this.cbxDelimiter.TabIndex = 1;
			this.cbxDelimiter.TextChanged += new System.EventHandler(this.cbxDelimiter_TextChanged);
			// 
			// btnAddColumn
			// 
			this.btnAddColumn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAddColumn.Image = global::ServerManager.Lib.Properties.Resources.add;
			this.btnAddColumn.Location = new System.Drawing.Point(480, 48);
			this.btnAddColumn.Name = "btnAddColumn";
			this.btnAddColumn.Size = new System.Drawing.Size(64, 24);
			this.btnAddColumn.TabIndex = 5;
			this.btnAddColumn.Text = "New...";
			this.btnAddColumn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnAddColumn.UseVisualStyleBackColor = true;
			this.btnAddColumn.Click += new System.EventHandler(this.btnAddColumn_Click);
			// 
			// btnDeleteColumn
			// 
			this.btnDeleteColumn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDeleteColumn.Enabled = false;
			this.btnDeleteColumn.Image = global::ServerManager.Lib.Properties.Resources.delete;
			this.btnDeleteColumn.Location = new System.Drawing.Point(480, 72);
			this.btnDeleteColumn.Name = "btnDeleteColumn";
			this.btnDeleteColumn.Size = new System.Drawing.Size(64, 24);
			this.btnDeleteColumn.TabIndex = 6;
			this.btnDeleteColumn.Text = "Delete";
			this.btnDeleteColumn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnDeleteColumn.UseVisualStyleBackColor = true;
			this.btnDeleteColumn.Click += new System.EventHandler(this.btnDeleteColumn_Click);
			// 
			// lineControl1
			// 
			this.lineControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lineControl1.Location = new System.Drawing.Point(0, 152);
			this.lineControl1.Name = "lineControl1";
			this.lineControl1.Size = new System.Drawing.Size(544, 2);
			this.lineControl1.TabIndex = 25;
			// 
			// btnTest
			// 
			this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnTest.Image = global::ServerManager.Lib.Properties.Resources.test;
			this.btnTest.Location = new System.Drawing.Point(480, 120);
			this.btnTest.Name = "btnTest";
			this.btnTest.Size = new System.Drawing.Size(64, 24);
			this.btnTest.TabIndex = 8;
			this.btnTest.Text = "Test...";
			this.btnTest.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnTest.UseVisualStyleBackColor = true;
			this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
			// 
			// btnNewGroup
			// 
			this.btnNewGroup.Image = global::ServerManager.Lib.Properties.Resources.add;
			this.btnNewGroup.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnNewGroup.Location = new System.Drawing.Point(288, 160);
			this.btnNewGroup.Name = "btnNewGroup";
			this.btnNewGroup.Size = new System.Drawing.Size(88, 23);
			this.btnNewGroup.TabIndex = 15;
			this.btnNewGroup.Text = "New Group";
			this.btnNewGroup.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnNewGroup.UseVisualStyleBackColor = true;
			this.btnNewGroup.Click += new System.EventHandler(this.btnNewGroup_Click);
			// 
			// btnNew
			// 
			this.btnNew.Image = global::ServerManager.Lib.Properties.Resources.add;
			this.btnNew.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnNew.Location = new System.Drawing.Point(192, 160);
			this.btnNew.Name = "btnNew";
			this.btnNew.Size = new System.Drawing.Size(88, 23);
			this.btnNew.TabIndex = 14;
			this.btnNew.Text = "New Criteria";
			this.btnNew.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnNew.UseVisualStyleBackColor = true;
			this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
			// 
			// pnlItems
			// 
			this.pnlItems.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pnlItems.Controls.Add(this.lineControlTree);
			this.pnlItems.Controls.Add(this.lblFilter);
			this.pnlItems.Controls.Add(this.btnGroupCriteria);
			this.pnlItems.Controls.Add(this.btnMoveDown);
			this.pnlItems.Controls.Add(this.btnMoveUp);
			this.pnlItems.Controls.Add(this.btnClear);
			this.pnlItems.Controls.Add(this.btnDelete);
			this.pnlItems.Controls.Add(this.tvwCriteria);
			this.pnlItems.Location = new System.Drawing.Point(272, 192);
			this.pnlItems.Name = "pnlItems";
			this.pnlItems.Size = new System.Drawing.Size(271, 208);
			this.pnlItems.TabIndex = 17;
			// 
			// lineControlTree
			// 
			this.lineControlTree.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lineControlTree.Location = new System.Drawing.Point(0, 16);
			this.lineControlTree.Name = "lineControlTree";
			this.lineControlTree.Size = new System.Drawing.Size(271, 2);
			this.lineControlTree.TabIndex = 22;
			// 
			// lblFilter
			// 
			this.lblFilter.AutoSize = true;
			this.lblFilter.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblFilter.Location = new System.Drawing.Point(0, 0);
			this.lblFilter.Name = "lblFilter";
			this.lblFilter.Size = new System.Drawing.Size(136, 14);
			this.lblFilter.TabIndex = 0;
			this.lblFilter.Text = "Group and Criteria Tree";
			// 
			// btnGroupCriteria
			// 
			this.btnGroupCriteria.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnGroupCriteria.Enabled = false;
			this.btnGroupCriteria.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnGroupCriteria.Location = new System.Drawing.Point(175, 120);
			this.btnGroupCriteria.Name = "btnGroupCriteria";
			this.btnGroupCriteria.Size = new System.Drawing.Size(96, 24);
			this.btnGroupCriteria.TabIndex = 6;
			this.btnGroupCriteria.Text = "Group Criteria";
			this.btnGroupCriteria.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnGroupCriteria.UseVisualStyleBackColor = true;
			this.btnGroupCriteria.Click += new System.EventHandler(this.btnGroupCriteria_Click);
			// 
			// btnMoveDown
			// 
			this.btnMoveDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnMoveDown.Enabled = false;
			this.btnMoveDown.Image = global::ServerManager.Lib.Properties.Resources.arrow_down;
			this.btnMoveDown.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnMoveDown.Location = new System.Drawing.Point(175, 96);
			this.btnMoveDown.Name = "btnMoveDown";
			this.btnMoveDown.Size = new System.Drawing.Size(96, 24);
			this.btnMoveDown.TabIndex = 5;
			this.btnMoveDown.Text = "Move Down";
			this.btnMoveDown.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnMoveDown.UseVisualStyleBackColor = true;
			this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
			// 
			// btnMoveUp
			// 
			this.btnMoveUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnMoveUp.Enabled = false;
			this.btnMoveUp.Image = global::ServerManager.Lib.Properties.Resources.arrow_up;
			this.btnMoveUp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnMoveUp.Location = new System.Drawing.Point(175, 72);
			this.btnMoveUp.Name = "btnMoveUp";
			this.btnMoveUp.Size = new System.Drawing.Size(96, 24);
			this.btnMoveUp.TabIndex = 4;
			this.btnMoveUp.Text = "Move Up";
			this.btnMoveUp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnMoveUp.UseVisualStyleBackColor = true;
			this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
			// 
			// btnClear
			// 
			this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClear.Enabled = false;
			this.btnClear.Image = global::ServerManager.Lib.Properties.Resources.clear;
			this.btnClear.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnClear.Location = new System.Drawing.Point(175, 48);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(96, 24);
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
			this.btnDelete.Image = global::ServerManager.Lib.Properties.Resources.delete;
			this.btnDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnDelete.Location = new System.Drawing.Point(175, 24);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(96, 24);
			this.btnDelete.TabIndex = 2;
			this.btnDelete.Text = "Delete";
			this.btnDelete.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnDelete.UseVisualStyleBackColor = true;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// tvwCriteria
			// 
			this.tvwCriteria.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tvwCriteria.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tvwCriteria.HideSelection = false;
			this.tvwCriteria.Location = new System.Drawing.Point(0, 24);
			this.tvwCriteria.Name = "tvwCriteria";
			this.tvwCriteria.ShowLines = false;
			this.tvwCriteria.ShowPlusMinus = false;
			this.tvwCriteria.ShowRootLines = false;
			this.tvwCriteria.Size = new System.Drawing.Size(168, 184);
			this.tvwCriteria.TabIndex = 1;
			this.tvwCriteria.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvwCriteria_AfterSelect);
			// 
			// btnApplyGroup
			// 
			this.btnApplyGroup.Enabled = false;
			this.btnApplyGroup.Image = global::ServerManager.Lib.Properties.Resources.save;
			this.btnApplyGroup.Location = new System.Drawing.Point(120, 160);
			this.btnApplyGroup.Name = "btnApplyGroup";
			this.btnApplyGroup.Size = new System.Drawing.Size(64, 23);
			this.btnApplyGroup.TabIndex = 13;
			this.btnApplyGroup.Text = "Apply";
			this.btnApplyGroup.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnApplyGroup.UseVisualStyleBackColor = true;
			this.btnApplyGroup.Click += new System.EventHandler(this.btnApplyCriteria_Click);
			// 
			// lblColumns
			// 
			this.lblColumns.AutoSize = true;
			this.lblColumns.Location = new System.Drawing.Point(5, 24);
			this.lblColumns.Name = "lblColumns";
			this.lblColumns.Size = new System.Drawing.Size(95, 13);
			this.lblColumns.TabIndex = 2;
			this.lblColumns.Text = "Column definitions:";
			// 
			// btnLoad
			// 
			this.btnLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnLoad.Image = global::ServerManager.Lib.Properties.Resources.open;
			this.btnLoad.Location = new System.Drawing.Point(480, 24);
			this.btnLoad.Name = "btnLoad";
			this.btnLoad.Size = new System.Drawing.Size(64, 24);
			this.btnLoad.TabIndex = 4;
			this.btnLoad.Text = "Load...";
			this.btnLoad.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnLoad.UseVisualStyleBackColor = true;
			this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
			// 
			// lblReadFromLine
			// 
			this.lblReadFromLine.AutoSize = true;
			this.lblReadFromLine.Location = new System.Drawing.Point(10, 131);
			this.lblReadFromLine.Name = "lblReadFromLine";
			this.lblReadFromLine.Size = new System.Drawing.Size(90, 13);
			this.lblReadFromLine.TabIndex = 9;
			this.lblReadFromLine.Text = "First record index:";
			// 
			// txtFirstRecordIndex
			// 
			this.txtFirstRecordIndex.Location = new System.Drawing.Point(104, 128);
			this.txtFirstRecordIndex.Name = "txtFirstRecordIndex";
			this.txtFirstRecordIndex.Size = new System.Drawing.Size(88, 20);
			this.txtFirstRecordIndex.TabIndex = 10;
			this.txtFirstRecordIndex.TextChanged += new System.EventHandler(this.txtFirstRecordIndex_TextChanged);
			// 
			// btnClearColumns
			// 
			this.btnClearColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClearColumns.Enabled = false;
			this.btnClearColumns.Image = global::ServerManager.Lib.Properties.Resources.clear;
			this.btnClearColumns.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnClearColumns.Location = new System.Drawing.Point(480, 96);
			this.btnClearColumns.Name = "btnClearColumns";
			this.btnClearColumns.Size = new System.Drawing.Size(64, 24);
			this.btnClearColumns.TabIndex = 7;
			this.btnClearColumns.Text = "Clear";
			this.btnClearColumns.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnClearColumns.UseVisualStyleBackColor = true;
			this.btnClearColumns.Click += new System.EventHandler(this.btnClearColumns_Click);
			// 
			// lst
			// 
			this.lst.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lst.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lst.Location = new System.Drawing.Point(104, 24);
			this.lst.Name = "lst";
			this.lst.SeparatorColor = System.Drawing.Color.Silver;
			this.lst.ShowCustomizeSection = false;
			this.lst.Size = new System.Drawing.Size(368, 96);
			this.lst.TabIndex = 3;
			this.lst.RowFocusChanged += new BinaryComponents.SuperList.ListControl.RowFocusChangedEventArgsHandler(this.lst_RowFocusChanged);
			this.lst.RowDoubleClicked += new System.EventHandler(this.lst_RowDoubleClicked);
			// 
			// TextLogComplexFilterCfgCtrl
			// 
			this.Controls.Add(this.lst);
			this.Controls.Add(this.btnClearColumns);
			this.Controls.Add(this.txtFirstRecordIndex);
			this.Controls.Add(this.lblReadFromLine);
			this.Controls.Add(this.btnLoad);
			this.Controls.Add(this.lblColumns);
			this.Controls.Add(this.btnApplyGroup);
			this.Controls.Add(this.pnlItems);
			this.Controls.Add(this.btnNewGroup);
			this.Controls.Add(this.btnNew);
			this.Controls.Add(this.btnTest);
			this.Controls.Add(this.lineControl1);
			this.Controls.Add(this.btnDeleteColumn);
			this.Controls.Add(this.btnAddColumn);
			this.Controls.Add(this.cbxDelimiter);
			this.Controls.Add(this.lblDelimiter);
			this.Controls.Add(this.chkNot);
			this.Controls.Add(this.cbxLogical);
			this.Controls.Add(this.pnlCriteria);
			this.Name = "TextLogComplexFilterCfgCtrl";
			this.Size = new System.Drawing.Size(544, 400);
			this.pnlCriteria.ResumeLayout(false);
			this.pnlString.ResumeLayout(false);
			this.pnlString.PerformLayout();
			this.pnlCriteriaDetail.ResumeLayout(false);
			this.pnlCriteriaDetail.PerformLayout();
			this.pnlItems.ResumeLayout(false);
			this.pnlItems.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.CheckBox chkNot;
		private System.Windows.Forms.Panel pnlCriteria;
		private System.Windows.Forms.ComboBox cbxLogical;
		private System.Windows.Forms.Label lblDelimiter;
		private System.Windows.Forms.ComboBox cbxDelimiter;
		private System.Windows.Forms.Button btnAddColumn;
		private System.Windows.Forms.Button btnDeleteColumn;
		private ServerManager.Lib.Forms.LineControl lineControl1;
		private System.Windows.Forms.Button btnTest;
		private System.Windows.Forms.Button btnNewGroup;
		private System.Windows.Forms.Button btnNew;
		private System.Windows.Forms.Panel pnlItems;
		private ServerManager.Lib.Forms.LineControl lineControlTree;
		private System.Windows.Forms.Label lblFilter;
		private System.Windows.Forms.Button btnGroupCriteria;
		private System.Windows.Forms.Button btnMoveDown;
		private System.Windows.Forms.Button btnMoveUp;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.TreeView tvwCriteria;
		private System.Windows.Forms.Button btnApplyGroup;
		private System.Windows.Forms.Panel pnlCriteriaDetail;
		private System.Windows.Forms.Label lblCriteria;
		private System.Windows.Forms.ComboBox cbxFlag;
		private System.Windows.Forms.Label lblValue;
		private System.Windows.Forms.Label lblOperation;
		private System.Windows.Forms.DateTimePicker dtTimeOfDayValue;
		private System.Windows.Forms.Label lblAttribute;
		private System.Windows.Forms.ComboBox cbxAttribute;
		private ServerManager.Lib.Forms.LineControl lineControlCriteria;
		private System.Windows.Forms.ComboBox cbxOperand;
		private System.Windows.Forms.Panel pnlString;
		private System.Windows.Forms.CheckBox chkMatchCase;
		private System.Windows.Forms.CheckBox chkUseRegEx;
		private ServerManager.Lib.Forms.CBTextBox txtValue;
		private System.Windows.Forms.Button btnApplyCriteria;
		private System.Windows.Forms.Label lblColumns;
		private System.Windows.Forms.Button btnLoad;
		private System.Windows.Forms.Label lblReadFromLine;
		private System.Windows.Forms.TextBox txtFirstRecordIndex;
		private System.Windows.Forms.Button btnClearColumns;
		private BinaryComponents.SuperList.ListControl lst;
	}
}
