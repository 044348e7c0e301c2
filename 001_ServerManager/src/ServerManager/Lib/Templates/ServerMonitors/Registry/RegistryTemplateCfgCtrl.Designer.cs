using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Templates.ServerMonitors.Registry
{
	partial class RegistryTemplateCfgCtrl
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
			this.selectHostCtrl = new ServerManager.Lib.Hosts.SelectHostCtrl2();
			this.lblRegAttr = new System.Windows.Forms.Label();
			this.lblDataType = new System.Windows.Forms.Label();
			this.chkTrigger = new System.Windows.Forms.CheckBox();
			this.lblKey = new System.Windows.Forms.Label();
			this.txtKey = new ServerManager.Lib.Forms.CBTextBox();
			this.pnlThreshold = new System.Windows.Forms.Panel();
			this.lblOperand = new System.Windows.Forms.Label();
			this.txtValue = new ServerManager.Lib.Forms.CBTextBox();
			this.chkUseRegEx = new System.Windows.Forms.CheckBox();
			this.cbxOperand = new System.Windows.Forms.ComboBox();
			this.chkMatchCase = new System.Windows.Forms.CheckBox();
			this.cbxAttribute = new System.Windows.Forms.ComboBox();
			this.txtDataType = new ServerManager.Lib.Forms.CBTextBox();
			this.pnlValue = new System.Windows.Forms.Panel();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.pnlThreshold.SuspendLayout();
			this.pnlValue.SuspendLayout();
			this.SuspendLayout();
			// 
			// selectHostCtrl
			// 
			this.selectHostCtrl.Location = new System.Drawing.Point(8, 8);
			this.selectHostCtrl.Name = "selectHostCtrl";
			this.selectHostCtrl.Size = new System.Drawing.Size(448, 40);
			this.selectHostCtrl.TabIndex = 7;
			this.selectHostCtrl.Text = "Windows &server/workstation:";
			this.selectHostCtrl.TestClicked += new ServerManager.Lib.Hosts.SelectHostCtrl2.TestClickedDelegate(this.selectHostCtrl_TestClicked);
			// 
			// lblRegAttr
			// 
			this.lblRegAttr.AutoSize = true;
			this.lblRegAttr.Location = new System.Drawing.Point(22, 91);
			this.lblRegAttr.Name = "lblRegAttr";
			this.lblRegAttr.Size = new System.Drawing.Size(46, 13);
			this.lblRegAttr.TabIndex = 4;
			this.lblRegAttr.Text = "&Attribute";
			// 
			// lblDataType
			// 
			this.lblDataType.AutoSize = true;
			this.lblDataType.Location = new System.Drawing.Point(12, 3);
			this.lblDataType.Name = "lblDataType";
			this.lblDataType.Size = new System.Drawing.Size(56, 13);
			this.lblDataType.TabIndex = 5;
			this.lblDataType.Text = "&Data type:";
			// 
			// chkTrigger
			// 
			this.chkTrigger.AutoSize = true;
			this.chkTrigger.Location = new System.Drawing.Point(72, 32);
			this.chkTrigger.Name = "chkTrigger";
			this.chkTrigger.Size = new System.Drawing.Size(96, 17);
			this.chkTrigger.TabIndex = 7;
			this.chkTrigger.Text = "&Trigger actions";
			this.chkTrigger.UseVisualStyleBackColor = true;
			this.chkTrigger.CheckStateChanged += new System.EventHandler(this.chkTriggerEnabled_CheckStateChanged);
			// 
			// lblKey
			// 
			this.lblKey.AutoSize = true;
			this.lblKey.Location = new System.Drawing.Point(40, 67);
			this.lblKey.Name = "lblKey";
			this.lblKey.Size = new System.Drawing.Size(28, 13);
			this.lblKey.TabIndex = 0;
			this.lblKey.Text = "&Key:";
			// 
			// txtKey
			// 
			this.txtKey.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
			this.txtKey.Location = new System.Drawing.Point(72, 64);
			this.txtKey.Name = "txtKey";
			this.txtKey.Size = new System.Drawing.Size(528, 20);
			this.txtKey.TabIndex = 1;
			this.txtKey.TextChanged += new System.EventHandler(this.txtKey_TextChanged);
			// 
			// pnlThreshold
			// 
			this.pnlThreshold.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
			this.pnlThreshold.Controls.Add(this.lblOperand);
			this.pnlThreshold.Controls.Add(this.txtValue);
			this.pnlThreshold.Controls.Add(this.chkUseRegEx);
			this.pnlThreshold.Controls.Add(this.cbxOperand);
			this.pnlThreshold.Controls.Add(this.chkMatchCase);
			this.pnlThreshold.Enabled = false;
			this.pnlThreshold.Location = new System.Drawing.Point(16, 56);
			this.pnlThreshold.Name = "pnlThreshold";
			this.pnlThreshold.Size = new System.Drawing.Size(616, 304);
			this.pnlThreshold.TabIndex = 8;
			// 
			// lblOperand
			// 
			this.lblOperand.AutoSize = true;
			this.lblOperand.Location = new System.Drawing.Point(2, 3);
			this.lblOperand.Name = "lblOperand";
			this.lblOperand.Size = new System.Drawing.Size(51, 13);
			this.lblOperand.TabIndex = 0;
			this.lblOperand.Text = "&Operand:";
			// 
			// txtValue
			// 
			this.txtValue.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
			this.txtValue.Location = new System.Drawing.Point(56, 24);
			this.txtValue.Multiline = true;
			this.txtValue.Name = "txtValue";
			this.txtValue.Size = new System.Drawing.Size(560, 232);
			this.txtValue.TabIndex = 2;
			this.txtValue.TextChanged += new System.EventHandler(this.txtValue_TextChanged);
			// 
			// chkUseRegEx
			// 
			this.chkUseRegEx.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.chkUseRegEx.AutoSize = true;
			this.chkUseRegEx.Location = new System.Drawing.Point(56, 280);
			this.chkUseRegEx.Name = "chkUseRegEx";
			this.chkUseRegEx.Size = new System.Drawing.Size(138, 17);
			this.chkUseRegEx.TabIndex = 4;
			this.chkUseRegEx.Text = "Use &regular expressions";
			this.chkUseRegEx.UseVisualStyleBackColor = true;
			this.chkUseRegEx.CheckStateChanged += new System.EventHandler(this.chkUseRegEx_CheckStateChanged);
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
			this.cbxOperand.Location = new System.Drawing.Point(56, 0);
			this.cbxOperand.Name = "cbxOperand";
			this.cbxOperand.Size = new System.Drawing.Size(232, 21);
			this.cbxOperand.TabIndex = 1;
			this.cbxOperand.SelectedIndexChanged += new System.EventHandler(this.cbxOperand_SelectedIndexChanged);
			// 
			// chkMatchCase
			// 
			this.chkMatchCase.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.chkMatchCase.AutoSize = true;
			this.chkMatchCase.Location = new System.Drawing.Point(56, 264);
			this.chkMatchCase.Name = "chkMatchCase";
			this.chkMatchCase.Size = new System.Drawing.Size(82, 17);
			this.chkMatchCase.TabIndex = 3;
			this.chkMatchCase.Text = "&Match case";
			this.chkMatchCase.UseVisualStyleBackColor = true;
			this.chkMatchCase.CheckStateChanged += new System.EventHandler(this.chkMatchCase_CheckStateChanged);
			// 
			// cbxAttribute
			// 
			this.cbxAttribute.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxAttribute.FormattingEnabled = true;
			this.cbxAttribute.Items.AddRange(new object[] {
            "!=",
            "<",
            "<=",
            "=",
            ">",
            ">="});
			this.cbxAttribute.Location = new System.Drawing.Point(72, 88);
			this.cbxAttribute.Name = "cbxAttribute";
			this.cbxAttribute.Size = new System.Drawing.Size(232, 21);
			this.cbxAttribute.Sorted = true;
			this.cbxAttribute.TabIndex = 5;
			this.cbxAttribute.DropDown += new System.EventHandler(this.cbxAttribute_DropDown);
			this.cbxAttribute.SelectedIndexChanged += new System.EventHandler(this.cbxAttribute_SelectedIndexChanged);
			// 
			// txtDataType
			// 
			this.txtDataType.Location = new System.Drawing.Point(72, 0);
			this.txtDataType.Name = "txtDataType";
			this.txtDataType.ReadOnly = true;
			this.txtDataType.Size = new System.Drawing.Size(232, 20);
			this.txtDataType.TabIndex = 10;
			// 
			// pnlValue
			// 
			this.pnlValue.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
			this.pnlValue.Controls.Add(this.txtDataType);
			this.pnlValue.Controls.Add(this.pnlThreshold);
			this.pnlValue.Controls.Add(this.chkTrigger);
			this.pnlValue.Controls.Add(this.lblDataType);
			this.pnlValue.Enabled = false;
			this.pnlValue.Location = new System.Drawing.Point(0, 112);
			this.pnlValue.Name = "pnlValue";
			this.pnlValue.Size = new System.Drawing.Size(632, 360);
			this.pnlValue.TabIndex = 6;
			// 
			// btnBrowse
			// 
			this.btnBrowse.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.btnBrowse.Location = new System.Drawing.Point(608, 62);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(24, 24);
			this.btnBrowse.TabIndex = 2;
			this.btnBrowse.Text = "...";
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// RegistryTemplateCfgCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnBrowse);
			this.Controls.Add(this.pnlValue);
			this.Controls.Add(this.cbxAttribute);
			this.Controls.Add(this.lblKey);
			this.Controls.Add(this.txtKey);
			this.Controls.Add(this.lblRegAttr);
			this.Controls.Add(this.selectHostCtrl);
			this.Name = "RegistryTemplateCfgCtrl";
			this.Size = new System.Drawing.Size(640, 480);
			this.pnlThreshold.ResumeLayout(false);
			this.pnlThreshold.PerformLayout();
			this.pnlValue.ResumeLayout(false);
			this.pnlValue.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private SelectHostCtrl2 selectHostCtrl;
		private Label lblRegAttr;
		private Label lblDataType;
		private CheckBox chkTrigger;
		private Label lblKey;
		private CBTextBox txtKey;
		private Panel pnlThreshold;
		private Label lblOperand;
		private CBTextBox txtValue;
		private CheckBox chkUseRegEx;
		private ComboBox cbxOperand;
		private CheckBox chkMatchCase;
		private ComboBox cbxAttribute;
		private CBTextBox txtDataType;
		private Panel pnlValue;
		private Button btnBrowse;
	}
}
