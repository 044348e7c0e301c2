/*
 * A WinForms control that shows one event log's file details and edits its maximum size and
 * overwrite policy, with buttons to back up or clear the log. Initialize fills the controls from
 * an EventLogProperties and only then sets initialized, so change events raised while filling are
 * ignored. Each edit pushes its value into the properties object at once and enables Apply, and
 * Apply calls Save and disables the button again. Backup and clear use file names chosen through
 * CBFile and run through RemoteEventLogManager's WMI helpers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Wmi;
using ServerManager.Lib.Formatting;
using ServerManager.Lib;

namespace ServerManager.Lib.Logs.EventLogs
{
	public class EventLogProperties2003Ctrl : CBCtrl
	{
		EventLogProperties props;
		/// <summary>
		/// Guards the change handlers so that values loaded by Initialize are not treated as user
		/// edits.
		/// </summary>
		private bool initialized;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnBackup;
		private System.Windows.Forms.GroupBox gbx;
		private System.Windows.Forms.Label lblOlderThan;
		private System.Windows.Forms.RadioButton rdoDoNotOverwrite;
		private System.Windows.Forms.RadioButton rdoOlderThan;
		private System.Windows.Forms.RadioButton rdoOverwrite;
		private System.Windows.Forms.Label lblMaxSizeAction;
		private System.Windows.Forms.Label lblKB;
		private System.Windows.Forms.NumericUpDown numMaxLogSize;
		private System.Windows.Forms.Label lblMaxLogSize;
		private System.Windows.Forms.Label lblAccessedVal;
		private System.Windows.Forms.Label lblModifiedVal;
		private System.Windows.Forms.Label lblCreatedVal;
		private System.Windows.Forms.Label lblSizeVal;
		private System.Windows.Forms.Label lblAccessed;
		private System.Windows.Forms.Label lblModified;
		private System.Windows.Forms.Label lblCreated;
		private System.Windows.Forms.Label lblSize;
		private CBTextBox txtFileName;
		private CBTextBox txtName;
		private System.Windows.Forms.Button btnClearLog;
		private System.Windows.Forms.Label lblLogName;
		private System.Windows.Forms.Label lblDisplayName;
		private CBTextBox txtMaxDays;
		private Button btnApply;

		public EventLogProperties2003Ctrl()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Must be called before any button is used, because every handler dereferences props.
		/// </summary>
		public void Initialize(EventLogProperties props)
		{
			this.props = props;

			this.txtName.Text = props.Log;
			this.txtFileName.Text = props.LogFilePath;
			this.lblSizeVal.Text = BinarySize.Format((UInt64) props.FileSize);
			this.lblCreatedVal.Text = props.CreationTime.ToString ("F");
			this.lblModifiedVal.Text = props.LastWriteTime.ToString ("F");
			this.lblAccessedVal.Text = props.LastAccessTime.ToString ("F");

			// NumericUpDown throws if the kilobyte value falls outside the designer range of 64 to
			// 4,194,240.
			this.numMaxLogSize.Value = props.MaximumKilobytes;
			// Any policy other than WhenNeeded or Never selects the older-than option.
			switch(props.OverflowAction)
			{
				case OverwritePolicy.WhenNeeded:
					this.rdoOverwrite.Checked = true;
					break;
				case OverwritePolicy.Never:
					this.rdoDoNotOverwrite.Checked = true;
					break;
				default:
					this.rdoOlderThan.Checked = true;
					break;
			}
			var days = props.MaxRetentionDays;
			// A value of 0 or UInt32.MaxValue shows 7 instead; for example, a Never log saved with
			// MaxValue displays 7.
			this.txtMaxDays.Text = (days> 0 && days < UInt32.MaxValue) ? days.ToString (): "7";
			this.initialized = true;
		}

		/// <summary>
		/// KeyPress is raised before the keystroke reaches the control, so this may push the
		/// previous value; ValueChanged pushes the settled one.
		/// </summary>
		private void numMaxLogSize_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			MaxSizeChanged();			
		}

		private void numMaxLogSize_ValueChanged(object sender, System.EventArgs e)
		{
			MaxSizeChanged();
		}

		private void MaxSizeChanged()
		{
			if (!this.initialized) return;

			try
			{
				// The control's range keeps the value inside UInt32, and the cast drops any
				// fraction.
				props.MaximumKilobytes = (UInt32) this.numMaxLogSize.Value;
				btnApply.Enabled = true;
			}
			catch(Exception ex)
			{
				CBMessageBox.Show(ex);
			}		
		}

		/// <summary>
		/// Wired to the CheckedChanged event of all three radio buttons, so it inspects which one
		/// is checked instead of using sender.
		/// </summary>
		private void OverwriteActionChanged(object sender, System.EventArgs e)
		{
			if (!this.initialized) return;
			
			try
			{
				if(rdoDoNotOverwrite.Checked)
				{
					props.OverflowAction = OverwritePolicy.Never;
				}
				else if(rdoOlderThan.Checked)
				{
					props.OverflowAction = OverwritePolicy.OutDated;
					// OverflowAction is already set when a non-numeric days text throws here, but
					// Apply is not enabled by that failure.
					props.MaxRetentionDays = Convert.ToUInt32 (txtMaxDays.Text);
				}
				else
				{
					props.OverflowAction = OverwritePolicy.WhenNeeded;
				}

				btnApply.Enabled = true;
			}
			catch(Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		
		}

		private void txtMaxDays_TextChanged(object sender, System.EventArgs e)
		{
			if (!this.initialized) return;
			
			try
			{
				// Each keystroke is parsed, so empty or non-numeric text shows an error. The
				// stored days change even when older-than is not selected, although Save uses them
				// only for OutDated.
				props.MaxRetentionDays = Convert.ToUInt32 (txtMaxDays.Text);
				btnApply.Enabled = true;
			}
			catch(Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void btnClearLog_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The host fills {0} and the log name fills {1}.
				if (DialogResult.Yes == CBMessageBox.AskQuestion(String.Format("Are you sure you want to permanently clear the '{1}' log file on '{0}'?", 
					props.HostCfg, props.Log)))
				{
					string evtFile = null;
					// Cancel aborts. Yes asks for a backup file and aborts if none is chosen. No
					// clears the log with evtFile left null.
					switch (CBMessageBox.AskQuestion("Do you want to save the log before clearing it?"))
					{
						case DialogResult.Cancel:
							return;
						case DialogResult.Yes:
							SetWaitCursor();
							evtFile = CBFile.GetEventLogBackupFilename(
								props.HostCfg.Host, props.Log, txtFileName.Text, UserPreferencesDat.EvtPath, this);
							if (string.IsNullOrEmpty (evtFile)) return;
							break;
					}
					SetWaitCursor();
					RemoteEventLogManager.ClearViaWmi(WmiHelper.GetManagementScope(props.HostCfg), props.HostCfg, props.Log, evtFile);
				}
			}
			catch(Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			finally
			{
				// Also runs on the early returns above, so the cursor is always restored.
				SetDefaultCursor();
			}

		}

		private void btnBackup_Click(object sender, System.EventArgs e)
		{
			try
			{
				string evtFile = CBFile.GetEventLogBackupFilename(
					props.HostCfg.Host, props.Log, txtFileName.Text, UserPreferencesDat.EvtPath, this);
				if (!string.IsNullOrEmpty(evtFile))
				{
					SetWaitCursor();
					RemoteEventLogManager.BackUpViaWmi(WmiHelper.GetManagementScope(props.HostCfg), props.HostCfg, props.Log, evtFile);
				}
			}
			catch(Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			// Sits outside a finally block but after the catch, so it runs after both success and
			// a shown error.
			SetDefaultCursor();
		}

		private void btnApply_Click(object sender, EventArgs e)
		{
			try
			{
				SetWaitCursor();
				props.Save();
				// Skipped when Save throws, so Apply stays enabled for a retry.
				btnApply.Enabled = false;
			}
			catch(Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			SetDefaultCursor();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary>
		/// numMaxLogSize steps by 64 KB between 64 and 4,194,240 KB with a default of 512, and
		/// btnApply starts disabled until an edit enables it.
		/// </summary>
		private void InitializeComponent()
		{
			btnBackup = new System.Windows.Forms.Button ();
			gbx = new System.Windows.Forms.GroupBox ();
			txtMaxDays = new ServerManager.Lib.Forms.CBTextBox ();
			lblOlderThan = new System.Windows.Forms.Label ();
			rdoDoNotOverwrite = new System.Windows.Forms.RadioButton ();
			rdoOlderThan = new System.Windows.Forms.RadioButton ();
			rdoOverwrite = new System.Windows.Forms.RadioButton ();
			lblMaxSizeAction = new System.Windows.Forms.Label ();
			lblKB = new System.Windows.Forms.Label ();
			numMaxLogSize = new System.Windows.Forms.NumericUpDown ();
			lblMaxLogSize = new System.Windows.Forms.Label ();
			lblAccessedVal = new System.Windows.Forms.Label ();
			lblModifiedVal = new System.Windows.Forms.Label ();
			lblCreatedVal = new System.Windows.Forms.Label ();
			lblSizeVal = new System.Windows.Forms.Label ();
			lblAccessed = new System.Windows.Forms.Label ();
			lblModified = new System.Windows.Forms.Label ();
			lblCreated = new System.Windows.Forms.Label ();
			lblSize = new System.Windows.Forms.Label ();
			txtFileName = new ServerManager.Lib.Forms.CBTextBox ();
			txtName = new ServerManager.Lib.Forms.CBTextBox ();
			btnClearLog = new System.Windows.Forms.Button ();
			lblLogName = new System.Windows.Forms.Label ();
			lblDisplayName = new System.Windows.Forms.Label ();
			btnApply = new Button ();
			this.gbx.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)(this.numMaxLogSize)).BeginInit ();
			this.SuspendLayout ();
			// 
			// btnBackup
			// 
			this.btnBackup.Location = new System.Drawing.Point (184, 336);
			this.btnBackup.Name = "btnBackup";
			this.btnBackup.Size = new System.Drawing.Size (80, 24);
			this.btnBackup.TabIndex = 14;
			this.btnBackup.Text = "&Backup Log";
			this.btnBackup.UseVisualStyleBackColor = true;
			this.btnBackup.Click += new System.EventHandler (this.btnBackup_Click);
			// 
			// gbx
			// 
			this.gbx.Controls.Add (this.txtMaxDays);
			this.gbx.Controls.Add (this.lblOlderThan);
			this.gbx.Controls.Add (this.rdoDoNotOverwrite);
			this.gbx.Controls.Add (this.rdoOlderThan);
			this.gbx.Controls.Add (this.rdoOverwrite);
			this.gbx.Controls.Add (this.lblMaxSizeAction);
			this.gbx.Controls.Add (this.lblKB);
			this.gbx.Controls.Add (this.numMaxLogSize);
			this.gbx.Controls.Add (this.lblMaxLogSize);
			this.gbx.Location = new System.Drawing.Point (8, 176);
			this.gbx.Name = "gbx";
			this.gbx.Size = new System.Drawing.Size (344, 152);
			this.gbx.TabIndex = 12;
			this.gbx.TabStop = false;
			this.gbx.Text = "Log Size";
			// 
			// txtMaxDays
			// 
			this.txtMaxDays.Location = new System.Drawing.Point (184, 103);
			this.txtMaxDays.Name = "txtMaxDays";
			this.txtMaxDays.Size = new System.Drawing.Size (40, 20);
			this.txtMaxDays.TabIndex = 6;
			this.txtMaxDays.TextChanged += new System.EventHandler (this.txtMaxDays_TextChanged);
			// 
			// lblOlderThan
			// 
			this.lblOlderThan.AutoSize = true;
			this.lblOlderThan.Location = new System.Drawing.Point (232, 106);
			this.lblOlderThan.Name = "lblOlderThan";
			this.lblOlderThan.Size = new System.Drawing.Size (29, 13);
			this.lblOlderThan.TabIndex = 7;
			this.lblOlderThan.Text = "days";
			// 
			// rdoDoNotOverwrite
			// 
			this.rdoDoNotOverwrite.AutoSize = true;
			this.rdoDoNotOverwrite.Location = new System.Drawing.Point (21, 128);
			this.rdoDoNotOverwrite.Name = "rdoDoNotOverwrite";
			this.rdoDoNotOverwrite.Size = new System.Drawing.Size (231, 17);
			this.rdoDoNotOverwrite.TabIndex = 8;
			this.rdoDoNotOverwrite.TabStop = true;
			this.rdoDoNotOverwrite.Text = "Do &not overwrite events (clear log manually)";
			this.rdoDoNotOverwrite.UseVisualStyleBackColor = true;
			this.rdoDoNotOverwrite.CheckedChanged += new System.EventHandler (this.OverwriteActionChanged);
			// 
			// rdoOlderThan
			// 
			this.rdoOlderThan.AutoSize = true;
			this.rdoOlderThan.Location = new System.Drawing.Point (21, 104);
			this.rdoOlderThan.Name = "rdoOlderThan";
			this.rdoOlderThan.Size = new System.Drawing.Size (155, 17);
			this.rdoOlderThan.TabIndex = 5;
			this.rdoOlderThan.TabStop = true;
			this.rdoOlderThan.Text = "O&verwrite events older than";
			this.rdoOlderThan.UseVisualStyleBackColor = true;
			this.rdoOlderThan.CheckedChanged += new System.EventHandler (this.OverwriteActionChanged);
			// 
			// rdoOverwrite
			// 
			this.rdoOverwrite.AutoSize = true;
			this.rdoOverwrite.Location = new System.Drawing.Point (21, 80);
			this.rdoOverwrite.Name = "rdoOverwrite";
			this.rdoOverwrite.Size = new System.Drawing.Size (249, 17);
			this.rdoOverwrite.TabIndex = 4;
			this.rdoOverwrite.TabStop = true;
			this.rdoOverwrite.Text = "Over&write events as needed (oldest events first)";
			this.rdoOverwrite.UseVisualStyleBackColor = true;
			this.rdoOverwrite.CheckedChanged += new System.EventHandler (this.OverwriteActionChanged);
			// 
			// lblMaxSizeAction
			// 
			this.lblMaxSizeAction.AutoSize = true;
			this.lblMaxSizeAction.Location = new System.Drawing.Point (16, 56);
			this.lblMaxSizeAction.Name = "lblMaxSizeAction";
			this.lblMaxSizeAction.Size = new System.Drawing.Size (205, 13);
			this.lblMaxSizeAction.TabIndex = 3;
			this.lblMaxSizeAction.Text = "When maximum event log size is reached:";
			// 
			// lblKB
			// 
			this.lblKB.AutoSize = true;
			this.lblKB.Location = new System.Drawing.Point (200, 27);
			this.lblKB.Name = "lblKB";
			this.lblKB.Size = new System.Drawing.Size (21, 13);
			this.lblKB.TabIndex = 2;
			this.lblKB.Text = "KB";
			// 
			// numMaxLogSize
			// 
			this.numMaxLogSize.Increment = new decimal (new int[] {
            64,
            0,
            0,
            0});
			this.numMaxLogSize.Location = new System.Drawing.Point (120, 23);
			this.numMaxLogSize.Maximum = new decimal (new int[] {
            4194240,
            0,
            0,
            0});
			this.numMaxLogSize.Minimum = new decimal (new int[] {
            64,
            0,
            0,
            0});
			this.numMaxLogSize.Name = "numMaxLogSize";
			this.numMaxLogSize.Size = new System.Drawing.Size (72, 20);
			this.numMaxLogSize.TabIndex = 1;
			this.numMaxLogSize.Value = new decimal (new int[] {
            512,
            0,
            0,
            0});
			this.numMaxLogSize.ValueChanged += new System.EventHandler (this.numMaxLogSize_ValueChanged);
			this.numMaxLogSize.KeyPress += new System.Windows.Forms.KeyPressEventHandler (this.numMaxLogSize_KeyPress);
			// 
			// lblMaxLogSize
			// 
			this.lblMaxLogSize.AutoSize = true;
			this.lblMaxLogSize.Location = new System.Drawing.Point (16, 27);
			this.lblMaxLogSize.Name = "lblMaxLogSize";
			this.lblMaxLogSize.Size = new System.Drawing.Size (92, 13);
			this.lblMaxLogSize.TabIndex = 0;
			this.lblMaxLogSize.Text = "Maximum log size:";
			// 
			// lblAccessedVal
			// 
			this.lblAccessedVal.AutoSize = true;
			this.lblAccessedVal.Location = new System.Drawing.Point (96, 131);
			this.lblAccessedVal.Name = "lblAccessedVal";
			this.lblAccessedVal.Size = new System.Drawing.Size (0, 13);
			this.lblAccessedVal.TabIndex = 11;
			// 
			// lblModifiedVal
			// 
			this.lblModifiedVal.AutoSize = true;
			this.lblModifiedVal.Location = new System.Drawing.Point (96, 107);
			this.lblModifiedVal.Name = "lblModifiedVal";
			this.lblModifiedVal.Size = new System.Drawing.Size (0, 13);
			this.lblModifiedVal.TabIndex = 9;
			// 
			// lblCreatedVal
			// 
			this.lblCreatedVal.AutoSize = true;
			this.lblCreatedVal.Location = new System.Drawing.Point (96, 83);
			this.lblCreatedVal.Name = "lblCreatedVal";
			this.lblCreatedVal.Size = new System.Drawing.Size (0, 13);
			this.lblCreatedVal.TabIndex = 7;
			// 
			// lblSizeVal
			// 
			this.lblSizeVal.AutoSize = true;
			this.lblSizeVal.Location = new System.Drawing.Point (96, 59);
			this.lblSizeVal.Name = "lblSizeVal";
			this.lblSizeVal.Size = new System.Drawing.Size (0, 13);
			this.lblSizeVal.TabIndex = 5;
			// 
			// lblAccessed
			// 
			this.lblAccessed.AutoSize = true;
			this.lblAccessed.Location = new System.Drawing.Point (8, 131);
			this.lblAccessed.Name = "lblAccessed";
			this.lblAccessed.Size = new System.Drawing.Size (57, 13);
			this.lblAccessed.TabIndex = 10;
			this.lblAccessed.Text = "Accessed:";
			// 
			// lblModified
			// 
			this.lblModified.AutoSize = true;
			this.lblModified.Location = new System.Drawing.Point (8, 107);
			this.lblModified.Name = "lblModified";
			this.lblModified.Size = new System.Drawing.Size (50, 13);
			this.lblModified.TabIndex = 8;
			this.lblModified.Text = "Modified:";
			// 
			// lblCreated
			// 
			this.lblCreated.AutoSize = true;
			this.lblCreated.Location = new System.Drawing.Point (8, 83);
			this.lblCreated.Name = "lblCreated";
			this.lblCreated.Size = new System.Drawing.Size (47, 13);
			this.lblCreated.TabIndex = 6;
			this.lblCreated.Text = "Created:";
			// 
			// lblSize
			// 
			this.lblSize.AutoSize = true;
			this.lblSize.Location = new System.Drawing.Point (8, 59);
			this.lblSize.Name = "lblSize";
			this.lblSize.Size = new System.Drawing.Size (30, 13);
			this.lblSize.TabIndex = 4;
			this.lblSize.Text = "Size:";
			// 
			// txtFileName
			// 
			this.txtFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtFileName.BackColor = System.Drawing.SystemColors.Window;
			this.txtFileName.Location = new System.Drawing.Point (96, 32);
			this.txtFileName.Name = "txtFileName";
			this.txtFileName.ReadOnly = true;
			this.txtFileName.Size = new System.Drawing.Size (256, 20);
			this.txtFileName.TabIndex = 3;
			// 
			// txtName
			// 
			this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtName.BackColor = System.Drawing.SystemColors.Window;
			this.txtName.Location = new System.Drawing.Point (96, 8);
			this.txtName.Name = "txtName";
			this.txtName.ReadOnly = true;
			this.txtName.Size = new System.Drawing.Size (256, 20);
			this.txtName.TabIndex = 1;
			// 
			// btnClearLog
			// 
			this.btnClearLog.Location = new System.Drawing.Point (96, 336);
			this.btnClearLog.Name = "btnClearLog";
			this.btnClearLog.Size = new System.Drawing.Size (80, 24);
			this.btnClearLog.TabIndex = 13;
			this.btnClearLog.Text = "&Clear Log";
			this.btnClearLog.UseVisualStyleBackColor = true;
			this.btnClearLog.Click += new System.EventHandler (this.btnClearLog_Click);
			// 
			// lblLogName
			// 
			this.lblLogName.AutoSize = true;
			this.lblLogName.Location = new System.Drawing.Point (8, 35);
			this.lblLogName.Name = "lblLogName";
			this.lblLogName.Size = new System.Drawing.Size (32, 13);
			this.lblLogName.TabIndex = 2;
			this.lblLogName.Text = "Path:";
			// 
			// lblDisplayName
			// 
			this.lblDisplayName.AutoSize = true;
			this.lblDisplayName.Location = new System.Drawing.Point (8, 11);
			this.lblDisplayName.Name = "lblDisplayName";
			this.lblDisplayName.Size = new System.Drawing.Size (38, 13);
			this.lblDisplayName.TabIndex = 0;
			this.lblDisplayName.Text = "Name:";
			// 
			// btnApply
			// 
			this.btnApply.Enabled = false;
			this.btnApply.Image = global::ServerManager.Lib.Properties.Resources.save;
			this.btnApply.Location = new System.Drawing.Point (272, 336);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size (80, 24);
			this.btnApply.TabIndex = 15;
			this.btnApply.Text = "&Apply";
			this.btnApply.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnApply.UseVisualStyleBackColor = true;
			this.btnApply.Click += new System.EventHandler (this.btnApply_Click);
			// 
			// EventLogProperties2003Ctrl
			// 
			this.Controls.Add (this.btnApply);
			this.Controls.Add (this.btnBackup);
			this.Controls.Add (this.gbx);
			this.Controls.Add (this.lblAccessedVal);
			this.Controls.Add (this.lblModifiedVal);
			this.Controls.Add (this.lblCreatedVal);
			this.Controls.Add (this.lblSizeVal);
			this.Controls.Add (this.lblAccessed);
			this.Controls.Add (this.lblModified);
			this.Controls.Add (this.lblCreated);
			this.Controls.Add (this.lblSize);
			this.Controls.Add (this.txtFileName);
			this.Controls.Add (this.txtName);
			this.Controls.Add (this.btnClearLog);
			this.Controls.Add (this.lblLogName);
			this.Controls.Add (this.lblDisplayName);
			this.Name = "EventLogProperties2003Ctrl";
			this.Size = new System.Drawing.Size (360, 368);
			this.gbx.ResumeLayout (false);
			this.gbx.PerformLayout ();
			((System.ComponentModel.ISupportInitialize)(this.numMaxLogSize)).EndInit ();
			this.ResumeLayout (false);
			this.PerformLayout ();

		}
		#endregion
	}
}
