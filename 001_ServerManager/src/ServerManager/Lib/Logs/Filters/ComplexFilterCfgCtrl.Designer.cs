namespace ServerManager.Lib.Logs.Filters
{
	partial class ComplexFilterCfgCtrl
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
			if ( disposing && ( components != null ) )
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComplexFilterCfgCtrl));
			this.pnlItems = new System.Windows.Forms.Panel();
			this.lineControlTree = new ServerManager.Lib.Forms.LineControl();
			this.lblFilter = new System.Windows.Forms.Label();
			this.btnGroupCriteria = new System.Windows.Forms.Button();
			this.btnMoveDown = new System.Windows.Forms.Button();
			this.btnMoveUp = new System.Windows.Forms.Button();
			this.btnClear = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.tvwCriteria = new System.Windows.Forms.TreeView();
			this.btnNewGroup = new System.Windows.Forms.Button();
			this.chkNot = new System.Windows.Forms.CheckBox();
			this.pnlCriteria = new System.Windows.Forms.Panel();
			this.pnlCriteriaDetailFill = new System.Windows.Forms.Panel();
			this.pnlString = new System.Windows.Forms.Panel();
			this.chkMatchCase = new System.Windows.Forms.CheckBox();
			this.chkUseRegEx = new System.Windows.Forms.CheckBox();
			this.txtValue = new ServerManager.Lib.Forms.CBTextBox();
			this.lstEnums = new System.Windows.Forms.CheckedListBox();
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
			this.btnNew = new System.Windows.Forms.Button();
			this.cbxLogical = new System.Windows.Forms.ComboBox();
			this.btnCopyTo = new System.Windows.Forms.Button();
			this.hlpCopyTo = new EvriVio.Forms.CBPopupHelpCtrl();
			this.btnApplyGroup = new System.Windows.Forms.Button();
			this.pnlItems.SuspendLayout();
			this.pnlCriteria.SuspendLayout();
			this.pnlCriteriaDetailFill.SuspendLayout();
			this.pnlString.SuspendLayout();
			this.pnlCriteriaDetail.SuspendLayout();
			this.SuspendLayout();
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
			this.pnlItems.Location = new System.Drawing.Point(272, 32);
			this.pnlItems.Name = "pnlItems";
			this.pnlItems.Size = new System.Drawing.Size(272, 272);
			this.pnlItems.TabIndex = 7;
			// 
			// lineControlTree
			// 
			this.lineControlTree.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.lineControlTree.Location = new System.Drawing.Point(0, 16);
			this.lineControlTree.Name = "lineControlTree";
			this.lineControlTree.Size = new System.Drawing.Size(272, 2);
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
			this.btnGroupCriteria.Location = new System.Drawing.Point(176, 120);
			this.btnGroupCriteria.Name = "btnGroupCriteria";
			this.btnGroupCriteria.Size = new System.Drawing.Size(96, 24);
			this.btnGroupCriteria.TabIndex = 6;
			this.btnGroupCriteria.Text = "&Group Criteria";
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
			this.btnMoveDown.Location = new System.Drawing.Point(176, 96);
			this.btnMoveDown.Name = "btnMoveDown";
			this.btnMoveDown.Size = new System.Drawing.Size(96, 23);
			this.btnMoveDown.TabIndex = 5;
			this.btnMoveDown.Text = "Move &Down";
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
			this.btnMoveUp.Location = new System.Drawing.Point(176, 72);
			this.btnMoveUp.Name = "btnMoveUp";
			this.btnMoveUp.Size = new System.Drawing.Size(96, 23);
			this.btnMoveUp.TabIndex = 4;
			this.btnMoveUp.Text = "Move &Up";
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
			this.btnClear.Location = new System.Drawing.Point(176, 48);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(96, 23);
			this.btnClear.TabIndex = 3;
			this.btnClear.Text = "&Clear";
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
			this.btnDelete.Location = new System.Drawing.Point(176, 24);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(96, 23);
			this.btnDelete.TabIndex = 2;
			this.btnDelete.Text = "&Delete";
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
			this.tvwCriteria.Size = new System.Drawing.Size(169, 248);
			this.tvwCriteria.TabIndex = 1;
			this.tvwCriteria.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvwCriteria_AfterSelect);
			// 
			// btnNewGroup
			// 
			this.btnNewGroup.Image = global::ServerManager.Lib.Properties.Resources.add;
			this.btnNewGroup.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnNewGroup.Location = new System.Drawing.Point(288, 0);
			this.btnNewGroup.Name = "btnNewGroup";
			this.btnNewGroup.Size = new System.Drawing.Size(88, 23);
			this.btnNewGroup.TabIndex = 4;
			this.btnNewGroup.Text = "New &Group";
			this.btnNewGroup.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnNewGroup.UseVisualStyleBackColor = true;
			this.btnNewGroup.Click += new System.EventHandler(this.btnNewGroup_Click);
			// 
			// chkNot
			// 
			this.chkNot.AutoSize = true;
			this.chkNot.Location = new System.Drawing.Point(72, 3);
			this.chkNot.Name = "chkNot";
			this.chkNot.Size = new System.Drawing.Size(43, 17);
			this.chkNot.TabIndex = 1;
			this.chkNot.Text = "&Not";
			this.chkNot.UseVisualStyleBackColor = true;
			this.chkNot.CheckedChanged += new System.EventHandler(this.chkNot_CheckedChanged);
			// 
			// pnlCriteria
			// 
			this.pnlCriteria.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			            | System.Windows.Forms.AnchorStyles.Left)));
			this.pnlCriteria.Controls.Add(this.pnlCriteriaDetailFill);
			this.pnlCriteria.Controls.Add(this.pnlCriteriaDetail);
			this.pnlCriteria.Enabled = false;
			this.pnlCriteria.Location = new System.Drawing.Point(8, 32);
			this.pnlCriteria.Name = "pnlCriteria";
			this.pnlCriteria.Size = new System.Drawing.Size(248, 272);
			this.pnlCriteria.TabIndex = 6;
			// 
			// pnlCriteriaDetailFill
			// 
			this.pnlCriteriaDetailFill.Controls.Add(this.pnlString);
			this.pnlCriteriaDetailFill.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlCriteriaDetailFill.Location = new System.Drawing.Point(0, 104);
			this.pnlCriteriaDetailFill.Name = "pnlCriteriaDetailFill";
			this.pnlCriteriaDetailFill.Size = new System.Drawing.Size(248, 168);
			this.pnlCriteriaDetailFill.TabIndex = 4;
			// 
			// pnlString
			// 
			this.pnlString.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			            | System.Windows.Forms.AnchorStyles.Left)
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.pnlString.Controls.Add(this.chkMatchCase);
			this.pnlString.Controls.Add(this.chkUseRegEx);
			this.pnlString.Controls.Add(this.txtValue);
			this.pnlString.Controls.Add(this.lstEnums);
			this.pnlString.Location = new System.Drawing.Point(0, 0);
			this.pnlString.Name = "pnlString";
			this.pnlString.Size = new System.Drawing.Size(248, 168);
			this.pnlString.TabIndex = 2;
			// 
			// chkMatchCase
			// 
			this.chkMatchCase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkMatchCase.AutoSize = true;
			this.chkMatchCase.Location = new System.Drawing.Point(8, 136);
			this.chkMatchCase.Name = "chkMatchCase";
			this.chkMatchCase.Size = new System.Drawing.Size(82, 17);
			this.chkMatchCase.TabIndex = 2;
			this.chkMatchCase.Text = "&Match case";
			this.chkMatchCase.UseVisualStyleBackColor = true;
			this.chkMatchCase.Visible = false;
			// 
			// chkUseRegEx
			// 
			this.chkUseRegEx.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkUseRegEx.AutoSize = true;
			this.chkUseRegEx.Location = new System.Drawing.Point(8, 120);
			this.chkUseRegEx.Name = "chkUseRegEx";
			this.chkUseRegEx.Size = new System.Drawing.Size(138, 17);
			this.chkUseRegEx.TabIndex = 1;
			this.chkUseRegEx.Text = "Use &regular expressions";
			this.chkUseRegEx.UseVisualStyleBackColor = true;
			this.chkUseRegEx.Visible = false;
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
			this.txtValue.Size = new System.Drawing.Size(248, 110);
			this.txtValue.TabIndex = 0;
			this.txtValue.Visible = false;
			// 
			// lstEnums
			// 
			this.lstEnums.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			            | System.Windows.Forms.AnchorStyles.Left)
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.lstEnums.CheckOnClick = true;
			this.lstEnums.FormattingEnabled = true;
			this.lstEnums.Location = new System.Drawing.Point(0, 0);
			this.lstEnums.Name = "lstEnums";
			this.lstEnums.Size = new System.Drawing.Size(248, 124);
			this.lstEnums.TabIndex = 3;
			this.lstEnums.Visible = false;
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
			this.pnlCriteriaDetail.Size = new System.Drawing.Size(248, 104);
			this.pnlCriteriaDetail.TabIndex = 0;
			// 
			// btnApplyCriteria
			// 
			this.btnApplyCriteria.Image = global::ServerManager.Lib.Properties.Resources.save;
			this.btnApplyCriteria.Location = new System.Drawing.Point(184, 24);
			this.btnApplyCriteria.Name = "btnApplyCriteria";
			this.btnApplyCriteria.Size = new System.Drawing.Size(64, 23);
			this.btnApplyCriteria.TabIndex = 0;
			this.btnApplyCriteria.Text = "&Apply";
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
			this.lblValue.Text = "&Value:";
			// 
			// lblOperation
			// 
			this.lblOperation.AutoSize = true;
			this.lblOperation.Location = new System.Drawing.Point(0, 51);
			this.lblOperation.Name = "lblOperation";
			this.lblOperation.Size = new System.Drawing.Size(56, 13);
			this.lblOperation.TabIndex = 3;
			this.lblOperation.Text = "&Operation:";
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
			this.lblAttribute.Text = "&Attribute:";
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
			this.lineControlCriteria.Size = new System.Drawing.Size(248, 2);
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
			// btnNew
			// 
			this.btnNew.Image = global::ServerManager.Lib.Properties.Resources.add;
			this.btnNew.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnNew.Location = new System.Drawing.Point(192, 0);
			this.btnNew.Name = "btnNew";
			this.btnNew.Size = new System.Drawing.Size(88, 23);
			this.btnNew.TabIndex = 3;
			this.btnNew.Text = "New &Criteria";
			this.btnNew.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnNew.UseVisualStyleBackColor = true;
			this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
			// 
			// cbxLogical
			// 
			this.cbxLogical.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxLogical.Enabled = false;
			this.cbxLogical.FormattingEnabled = true;
			this.cbxLogical.Items.AddRange(new object[] {
			            "AND",
			            "OR"});
			this.cbxLogical.Location = new System.Drawing.Point(0, 0);
			this.cbxLogical.Name = "cbxLogical";
			this.cbxLogical.Size = new System.Drawing.Size(64, 21);
			this.cbxLogical.TabIndex = 0;
			this.cbxLogical.SelectedIndexChanged += new System.EventHandler(this.cbxLogical_SelectedIndexChanged);
			// 
			// btnCopyTo
			// 
			this.btnCopyTo.Image = global::ServerManager.Lib.Properties.Resources.copy;
			this.btnCopyTo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnCopyTo.Location = new System.Drawing.Point(384, 0);
			this.btnCopyTo.Name = "btnCopyTo";
			this.btnCopyTo.Size = new System.Drawing.Size(80, 23);
			this.btnCopyTo.TabIndex = 5;
			this.btnCopyTo.Text = "C&opy To...";
			this.btnCopyTo.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnCopyTo.UseVisualStyleBackColor = true;
			this.btnCopyTo.Click += new System.EventHandler(this.btnCopyTo_Click);
			// 
			// hlpCopyTo
			// 
			this.hlpCopyTo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("hlpCopyTo.BackgroundImage")));
			this.hlpCopyTo.F1HelpText = "";
			this.hlpCopyTo.Location = new System.Drawing.Point(472, 4);
			this.hlpCopyTo.MessageText = "Use this function to copy this filter\'s criteria to another filter of the same ty" +
			"pe.";
			this.hlpCopyTo.Name = "hlpCopyTo";
			this.hlpCopyTo.Size = new System.Drawing.Size(16, 16);
			this.hlpCopyTo.TitleText = "Copy Criteria To";
			// 
			// btnApplyGroup
			// 
			this.btnApplyGroup.Enabled = false;
			this.btnApplyGroup.Image = global::ServerManager.Lib.Properties.Resources.save;
			this.btnApplyGroup.Location = new System.Drawing.Point(120, 0);
			this.btnApplyGroup.Name = "btnApplyGroup";
			this.btnApplyGroup.Size = new System.Drawing.Size(64, 23);
			this.btnApplyGroup.TabIndex = 2;
			this.btnApplyGroup.Text = "&Apply";
			this.btnApplyGroup.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnApplyGroup.UseVisualStyleBackColor = true;
			this.btnApplyGroup.Click += new System.EventHandler(this.btnApplyCriteria_Click);
			// 
			// ComplexFilterCfgCtrl
			// 
			this.Controls.Add(this.btnApplyGroup);
			this.Controls.Add(this.hlpCopyTo);
			this.Controls.Add(this.btnCopyTo);
			this.Controls.Add(this.btnNewGroup);
			this.Controls.Add(this.chkNot);
			this.Controls.Add(this.cbxLogical);
			this.Controls.Add(this.pnlCriteria);
			this.Controls.Add(this.btnNew);
			this.Controls.Add(this.pnlItems);
			this.Name = "ComplexFilterCfgCtrl";
			this.Size = new System.Drawing.Size(544, 304);
			this.pnlItems.ResumeLayout(false);
			this.pnlItems.PerformLayout();
			this.pnlCriteria.ResumeLayout(false);
			this.pnlCriteriaDetailFill.ResumeLayout(false);
			this.pnlString.ResumeLayout(false);
			this.pnlString.PerformLayout();
			this.pnlCriteriaDetail.ResumeLayout(false);
			this.pnlCriteriaDetail.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Panel pnlItems;
		private System.Windows.Forms.Button btnMoveDown;
		private System.Windows.Forms.Button btnMoveUp;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.TreeView tvwCriteria;
		private System.Windows.Forms.Button btnNewGroup;
		private System.Windows.Forms.CheckBox chkNot;
		private System.Windows.Forms.Panel pnlCriteria;
		private System.Windows.Forms.DateTimePicker dtTimeOfDayValue;
		private System.Windows.Forms.ComboBox cbxOperand;
		private System.Windows.Forms.ComboBox cbxAttribute;
		private System.Windows.Forms.CheckedListBox lstEnums;
		private System.Windows.Forms.Button btnNew;
		private System.Windows.Forms.ComboBox cbxLogical;
		private System.Windows.Forms.ComboBox cbxFlag;
		private System.Windows.Forms.Button btnCopyTo;
		private EvriVio.Forms.CBPopupHelpCtrl hlpCopyTo;
		private System.Windows.Forms.Button btnGroupCriteria;
		private ServerManager.Lib.Forms.LineControl lineControlTree;
		private System.Windows.Forms.Label lblFilter;
		private ServerManager.Lib.Forms.LineControl lineControlCriteria;
		private System.Windows.Forms.Label lblCriteria;
		private System.Windows.Forms.Label lblAttribute;
		private System.Windows.Forms.Label lblOperation;
		private System.Windows.Forms.Label lblValue;
		private System.Windows.Forms.Panel pnlString;
		private System.Windows.Forms.CheckBox chkMatchCase;
		private System.Windows.Forms.CheckBox chkUseRegEx;
		private ServerManager.Lib.Forms.CBTextBox txtValue;
		private System.Windows.Forms.Panel pnlCriteriaDetail;
		private System.Windows.Forms.Button btnApplyCriteria;
		private System.Windows.Forms.Button btnApplyGroup;
		private System.Windows.Forms.Panel pnlCriteriaDetailFill;
	}
}
