/*
 * A modal dialog edits an EntryPatternCfg that says how multi-line log entries are recognised.
 * Each control's change handler writes straight into Value, so Value tracks the controls as the
 * user edits them. Test sends the mask and Value through dats.IpcClient and shows the sample lines
 * that come back. OK closes with DialogResult.OK only after Value validates. Every handler catches
 * its own exceptions and shows them through CBMessageBox.
 */
using System;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Resources;
using ServerManager.Lib;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Templates.LogMonitors.TextLog;

namespace ServerManager.Lib.Views.TextLogs {
	public class SelectEntryPatternCfgForm : Form {
		/// <summary>
		/// Used both to build Value and to reach the IPC client for the Test button.
		/// </summary>
		private Dat.Dats dats;
		/// <summary>
		/// Passed unchanged to the test call and used nowhere else.
		/// </summary>
		private string mask;

		private System.ComponentModel.IContainer components;

		#region Constructors
		public SelectEntryPatternCfgForm(Dat.Dats dats, string mask) {
			this.dats = dats;
			this.mask = mask;
			// Value must exist before SelectedIndex is set below, because that assignment runs
			// cbxPatternType_SelectedIndexChanged, which writes into it.
			this.Value = new EntryPatternCfg(dats);

			InitializeComponent();

			this.hlpDelimiter.TitleText = Properties.Resources.TT_TEXT_LOG_DELIMITER_TITLE;
			this.hlpDelimiter.MessageText = Properties.Resources.TT_TEXT_LOG_DELIMITER;

			this.cbxPatternType.Items.Add(new DelimiterTypeItem(DelimiterTypes.STARTS_WITH));
			this.cbxPatternType.Items.Add(new DelimiterTypeItem(DelimiterTypes.ENDS_WITH));
			this.cbxPatternType.Items.Add(new DelimiterTypeItem(DelimiterTypes.ENDS_WITH_NO_CRLF));
			// Selecting index 0 (STARTS_WITH) fires the selection handler, which copies
			// Value.Delimiter into txtDelimiter.
			this.cbxPatternType.SelectedIndex = 0;
		}
		#endregion

		#region Events

		private void chkDelimiter_CheckStateChanged(object sender, System.EventArgs e) {
			// The designer starts pnlDelimiter disabled. An indeterminate state disables it too
			// but leaves DelimitLines unchanged.
			this.pnlDelimiter.Enabled = (this.chkDelimiter.CheckState == CheckState.Checked);
			try {
				switch (this.chkDelimiter.CheckState) {
					case CheckState.Unchecked:
						this.Value.DelimitLines = false;
						break;
					case CheckState.Checked:
						this.Value.DelimitLines = true;
						break;
				}
			} catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		private void cbxPatternType_SelectedIndexChanged(object sender, System.EventArgs e) {
			try {
				DelimiterTypeItem item = this.cbxPatternType.SelectedItem as DelimiterTypeItem;
				if (item != null) {
					this.chkUseRegEx.Enabled = true;
					this.txtDelimiter.Enabled = true;
					switch (item.DelimiterType) {
						case DelimiterTypes.STARTS_WITH:
							this.chkUseRegEx.Visible = true;
							break;
						case DelimiterTypes.ENDS_WITH:
							this.chkUseRegEx.Visible = true;
							break;
						case DelimiterTypes.ENDS_WITH_NO_CRLF:
							// Only visibility changes here; Value.UseRegEx keeps its last setting.
							this.chkUseRegEx.Visible = false;
							break;
					}
					// The type is stored before the text box is refilled. Setting Text fires
					// txtDelimiter_TextChanged, which stores the text according to the selected
					// item. Both ENDS_WITH types share EndDelimiter, so moving between them keeps
					// the text.
					this.Value.DelimiterType = item.DelimiterType;
					switch (item.DelimiterType) {
						case DelimiterTypes.STARTS_WITH:
							this.txtDelimiter.Text = this.Value.Delimiter;
							break;
						case DelimiterTypes.ENDS_WITH:
							this.txtDelimiter.Text = this.Value.EndDelimiter;
							break;
						case DelimiterTypes.ENDS_WITH_NO_CRLF:
							this.txtDelimiter.Text = this.Value.EndDelimiter;
							break;
					}
				} else {
					// With no item selected, edits can't be routed to either delimiter field.
					this.chkUseRegEx.Enabled = false;
					this.txtDelimiter.Enabled = false;
				}
			} catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		private void txtDelimiter_TextChanged(object sender, System.EventArgs e) {
			try {
				DelimiterTypeItem item = this.cbxPatternType.SelectedItem as DelimiterTypeItem;
				if (item != null) {
					switch (item.DelimiterType) {
						case DelimiterTypes.STARTS_WITH:
							this.Value.Delimiter = this.txtDelimiter.Text;
							break;
						case DelimiterTypes.ENDS_WITH:
						case DelimiterTypes.ENDS_WITH_NO_CRLF:
							this.Value.EndDelimiter = this.txtDelimiter.Text;
							break;
					}
				}
			} catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		private void chkUseRegEx_CheckStateChanged(object sender, System.EventArgs e) {
			try {
				switch (chkUseRegEx.CheckState) {
					case CheckState.Unchecked:
						this.Value.UseRegEx = false;
						break;
					case CheckState.Checked:
						// An empty delimiter becomes "^" before regex mode turns on. Setting Text
						// also stores it through txtDelimiter_TextChanged.
						if (String.IsNullOrEmpty(this.txtDelimiter.Text)) {
							this.txtDelimiter.Text = "^";
						}
						this.Value.UseRegEx = true;
						break;
				} 
			} catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		private void btnTest_Click(object sender, System.EventArgs e) {
			try {
				string fullName;
				// fullName comes back from the call and becomes the title data for
				// SampleEntriesForm.
				string[] lines = this.dats.IpcClient.TestTextLogEntryPatternCfg(this.mask, this.Value, out fullName);
				// Null and empty results become an exception, so the no-entries message reaches
				// the user through the same catch.
				if (lines == null || lines.Length == 0) {
					throw new Exception(Properties.Resources.STR_NO_ENTRIES_FOUND);
				}
				SampleEntriesForm frm = new SampleEntriesForm(fullName, lines);
				frm.ShowDialog(this);
			} catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e) {
			try {
				// If validation throws, Close is never reached and the dialog stays open showing
				// the error.
				this.Value.ValidateConfiguration();
				this.DialogResult = DialogResult.OK;
				this.Close();
			} catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		#endregion

		#region Dispose
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectEntryPatternCfgForm));
			this.hlpDelimiter = new EvriVio.Forms.CBPopupHelpCtrl();
			this.pnlDelimiter = new System.Windows.Forms.Panel();
			this.txtDelimiter = new ServerManager.Lib.Forms.CBTextBox();
			this.chkUseRegEx = new System.Windows.Forms.CheckBox();
			this.cbxPatternType = new System.Windows.Forms.ComboBox();
			this.chkDelimiter = new System.Windows.Forms.CheckBox();
			this.lblStartWith2 = new System.Windows.Forms.Label();
			this.btnTest = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.lin = new ServerManager.Lib.Forms.LineControl();
			this.pnlDelimiter.SuspendLayout();
			this.SuspendLayout();
			//
			// hlpDelimiter
			//
			this.hlpDelimiter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("hlpDelimiter.BackgroundImage")));
			this.hlpDelimiter.Location = new System.Drawing.Point(208, 56);
			this.hlpDelimiter.Name = "hlpDelimiter";
			this.hlpDelimiter.Size = new System.Drawing.Size(16, 16);
			this.hlpDelimiter.TabIndex = 119;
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
			this.pnlDelimiter.Location = new System.Drawing.Point(40, 80);
			this.pnlDelimiter.Name = "pnlDelimiter";
			this.pnlDelimiter.Size = new System.Drawing.Size(411, 72);
			this.pnlDelimiter.TabIndex = 118;
			//
			// txtDelimiter
			//
			this.txtDelimiter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtDelimiter.Location = new System.Drawing.Point(0, 24);
			this.txtDelimiter.Name = "txtDelimiter";
			this.txtDelimiter.Size = new System.Drawing.Size(411, 20);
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
			this.chkDelimiter.Location = new System.Drawing.Point(24, 56);
			this.chkDelimiter.Name = "chkDelimiter";
			this.chkDelimiter.Size = new System.Drawing.Size(176, 17);
			this.chkDelimiter.TabIndex = 1;
			this.chkDelimiter.Text = "&Enable entry pattern recognition";
			this.chkDelimiter.UseVisualStyleBackColor = false;
			this.chkDelimiter.CheckStateChanged += new System.EventHandler(this.chkDelimiter_CheckStateChanged);
			//
			// lblStartWith2
			//
			this.lblStartWith2.BackColor = System.Drawing.Color.Transparent;
			this.lblStartWith2.Location = new System.Drawing.Point(16, 16);
			this.lblStartWith2.Name = "lblStartWith2";
			this.lblStartWith2.Size = new System.Drawing.Size(400, 32);
			this.lblStartWith2.TabIndex = 0;
			this.lblStartWith2.Text = "By default each line read is handled as a single log entry.  If your log file con" +
				"tains entries that span multiple lines, enable and configure entry pattern recog" +
				"nition rules.";
			//
			// btnTest
			//
			this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnTest.Image = Properties.Resources.test;
			this.btnTest.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnTest.Location = new System.Drawing.Point(379, 56);
			this.btnTest.Name = "btnTest";
			this.btnTest.Size = new System.Drawing.Size(72, 24);
			this.btnTest.TabIndex = 2;
			this.btnTest.Text = "Test";
			this.btnTest.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnTest.UseVisualStyleBackColor = true;
			this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
			//
			// btnCancel
			//
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(245, 200);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(72, 24);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			//
			// btnOK
			//
			this.btnOK.Location = new System.Drawing.Point(165, 200);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(72, 24);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			//
			// lin
			//
			this.lin.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.lin.Location = new System.Drawing.Point(8, 192);
			this.lin.Name = "lin";
			this.lin.Size = new System.Drawing.Size(464, 2);
			this.lin.TabIndex = 123;
			//
			// SelectEntryPatternCfgForm
			//
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(482, 231);
			this.Controls.Add(this.lin);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnTest);
			this.Controls.Add(this.hlpDelimiter);
			this.Controls.Add(this.pnlDelimiter);
			this.Controls.Add(this.chkDelimiter);
			this.Controls.Add(this.lblStartWith2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SelectEntryPatternCfgForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Specify Log Entry Pattern";
			this.pnlDelimiter.ResumeLayout(false);
			this.pnlDelimiter.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		private EvriVio.Forms.CBPopupHelpCtrl hlpDelimiter;
		private System.Windows.Forms.Panel pnlDelimiter;
		private ServerManager.Lib.Forms.CBTextBox txtDelimiter;
		private System.Windows.Forms.CheckBox chkUseRegEx;
		private System.Windows.Forms.ComboBox cbxPatternType;
		private System.Windows.Forms.CheckBox chkDelimiter;
		private System.Windows.Forms.Label lblStartWith2;
		private System.Windows.Forms.Button btnTest;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private LineControl lin;
		/// <summary>
		/// Callers read this after the dialog returns OK. Cancel leaves whatever edits were made.
		/// </summary>
		public EntryPatternCfg Value;
		#endregion

	}
}
