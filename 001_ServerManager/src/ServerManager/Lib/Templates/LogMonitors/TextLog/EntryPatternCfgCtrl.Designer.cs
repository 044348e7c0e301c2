namespace ServerManager.Lib.Templates.LogMonitors.TextLog
{
	partial class EntryPatternCfgCtrl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EntryPatternCfgCtrl));
            this.hlpDelimiter = new EvriVio.Forms.CBPopupHelpCtrl();
            this.pnlDelimiter = new System.Windows.Forms.Panel();
            this.txtDelimiter = new ServerManager.Lib.Forms.CBTextBox();
            this.chkUseRegEx = new System.Windows.Forms.CheckBox();
            this.cbxPatternType = new System.Windows.Forms.ComboBox();
            this.chkDelimiter = new System.Windows.Forms.CheckBox();
            this.lblStartWith2 = new System.Windows.Forms.Label();
            this.selectHostCtrl = new ServerManager.Lib.Hosts.SelectHostCtrl2();
            this.pnlDelimiter.SuspendLayout();
            this.SuspendLayout();
            // 
            // hlpDelimiter
            // 
            this.hlpDelimiter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("hlpDelimiter.BackgroundImage")));
            this.hlpDelimiter.Location = new System.Drawing.Point(192, 40);
            this.hlpDelimiter.Name = "hlpDelimiter";
            this.hlpDelimiter.Size = new System.Drawing.Size(16, 16);
            this.hlpDelimiter.TabIndex = 115;
            // 
            // pnlDelimiter
            // 
            this.pnlDelimiter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlDelimiter.BackColor = System.Drawing.Color.Transparent;
            this.pnlDelimiter.Controls.Add(this.txtDelimiter);
            this.pnlDelimiter.Controls.Add(this.chkUseRegEx);
            this.pnlDelimiter.Controls.Add(this.cbxPatternType);
            this.pnlDelimiter.Enabled = false;
            this.pnlDelimiter.Location = new System.Drawing.Point(24, 64);
            this.pnlDelimiter.Name = "pnlDelimiter";
            this.pnlDelimiter.Size = new System.Drawing.Size(472, 72);
            this.pnlDelimiter.TabIndex = 113;
            // 
            // txtDelimiter
            // 
            this.txtDelimiter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDelimiter.Location = new System.Drawing.Point(0, 24);
            this.txtDelimiter.Name = "txtDelimiter";
            this.txtDelimiter.Size = new System.Drawing.Size(472, 20);
            this.txtDelimiter.TabIndex = 1;
            this.txtDelimiter.TextChanged += new System.EventHandler(this.txtDelimiter_TextChanged);
            // 
            // chkUseRegEx
            // 
            this.chkUseRegEx.AutoSize = true;
            this.chkUseRegEx.BackColor = System.Drawing.Color.Transparent;
            this.chkUseRegEx.Location = new System.Drawing.Point(0, 48);
            this.chkUseRegEx.Name = "chkUseRegEx";
            this.chkUseRegEx.Size = new System.Drawing.Size(138, 17);
            this.chkUseRegEx.TabIndex = 2;
            this.chkUseRegEx.Text = "Use &regular expressions";
            this.chkUseRegEx.UseVisualStyleBackColor = false;
            this.chkUseRegEx.CheckStateChanged += new System.EventHandler(this.chkUseRegEx_CheckStateChanged);
            // 
            // cbxPatternType
            // 
            this.cbxPatternType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxPatternType.FormattingEnabled = true;
            this.cbxPatternType.Location = new System.Drawing.Point(0, 0);
            this.cbxPatternType.Name = "cbxPatternType";
            this.cbxPatternType.Size = new System.Drawing.Size(288, 21);
            this.cbxPatternType.TabIndex = 0;
            this.cbxPatternType.SelectedIndexChanged += new System.EventHandler(this.cbxPatternType_SelectedIndexChanged);
            // 
            // chkDelimiter
            // 
            this.chkDelimiter.AutoSize = true;
            this.chkDelimiter.BackColor = System.Drawing.Color.Transparent;
            this.chkDelimiter.Location = new System.Drawing.Point(8, 40);
            this.chkDelimiter.Name = "chkDelimiter";
            this.chkDelimiter.Size = new System.Drawing.Size(176, 17);
            this.chkDelimiter.TabIndex = 112;
            this.chkDelimiter.Text = "&Enable entry pattern recognition";
            this.chkDelimiter.UseVisualStyleBackColor = false;
            this.chkDelimiter.CheckStateChanged += new System.EventHandler(this.chkDelimiter_CheckStateChanged);
            // 
            // lblStartWith2
            // 
            this.lblStartWith2.BackColor = System.Drawing.Color.Transparent;
            this.lblStartWith2.Location = new System.Drawing.Point(0, 0);
            this.lblStartWith2.Name = "lblStartWith2";
            this.lblStartWith2.Size = new System.Drawing.Size(400, 32);
            this.lblStartWith2.TabIndex = 111;
            this.lblStartWith2.Text = "By default each line read is handled as a single log entry.  If your log file con" +
                "tains entries that span multiple lines, enable and configure entry pattern recog" +
                "nition rules.";
            // 
            // selectHostCtrl
            // 
            this.selectHostCtrl.Location = new System.Drawing.Point(8, 152);
            this.selectHostCtrl.Name = "selectHostCtrl";
            this.selectHostCtrl.ShowTest = true;
            this.selectHostCtrl.Size = new System.Drawing.Size(400, 40);
            this.selectHostCtrl.TabIndex = 116;
            this.selectHostCtrl.Text = "&Test Server/Workstation:";
            this.selectHostCtrl.TestClicked += new ServerManager.Lib.Hosts.SelectHostCtrl2.TestClickedDelegate(this.selectHostCtrl_TestClicked);
            // 
            // EntryPatternCfgCtrl
            // 
            this.Controls.Add(this.selectHostCtrl);
            this.Controls.Add(this.hlpDelimiter);
            this.Controls.Add(this.pnlDelimiter);
            this.Controls.Add(this.chkDelimiter);
            this.Controls.Add(this.lblStartWith2);
            this.Name = "EntryPatternCfgCtrl";
            this.Size = new System.Drawing.Size(496, 252);
            this.pnlDelimiter.ResumeLayout(false);
            this.pnlDelimiter.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

        private EvriVio.Forms.CBPopupHelpCtrl hlpDelimiter;
        private System.Windows.Forms.Panel pnlDelimiter;
        private System.Windows.Forms.CheckBox chkUseRegEx;
        private System.Windows.Forms.ComboBox cbxPatternType;
        private System.Windows.Forms.CheckBox chkDelimiter;
        private System.Windows.Forms.Label lblStartWith2;
        private ServerManager.Lib.Forms.CBTextBox txtDelimiter;
        private ServerManager.Lib.Hosts.SelectHostCtrl2 selectHostCtrl;
    }

    public class DelimiterTypeItem
    {
        public DelimiterTypes DelimiterType;

        const string STARTS_WITH = "Entries start with";
        const string ENDS_WITH = "Entries end with";
        const string ENDS_WITH_NO_CRLF = "Entries end with (No CR, LF, or CRLF)";

        public DelimiterTypeItem(DelimiterTypes delimiterType)
        {
            this.DelimiterType = delimiterType;
        }

        public static string ToString(DelimiterTypes delimiterType)
        {
            switch (delimiterType)
            {
                case (DelimiterTypes.ENDS_WITH):
                    return ENDS_WITH;
                case (DelimiterTypes.ENDS_WITH_NO_CRLF):
                    return ENDS_WITH_NO_CRLF;
                default:
                    return STARTS_WITH;
            }
        }

        public override string ToString()
        {
            return ToString(this.DelimiterType);
        }
    }
}
