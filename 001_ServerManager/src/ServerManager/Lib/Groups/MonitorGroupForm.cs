/*
 * Dialog that creates a monitor group under an optional parent, or edits an existing group's name
 * and its two action-suppression flags. Both constructors fill the controls before raising the
 * initialized flag. That way the change handlers ignore the setup, and only user edits update the
 * working MonitorGroupCfg and enable Apply. Apply and OK store the group through Save. A user
 * close while the group is dirty asks whether to save first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ServerManager.Lib.Dat;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Groups
{
	/// <summary>
	/// Create a new MonitorGroup or edit an existing group name.
	/// </summary>
	public class MonitorGroupForm : Form
	{
		/// <summary>
		/// Stays false while a constructor fills the controls; the change handlers return early
		/// until it is set.
		/// </summary>
		private bool initialized;

		private Dats dats;
		private MonitorGroupCfg cfg;

		private IContainer components;
		private CheckBox chkDropTriggerActions;
		private CheckBox chkDropRecoveryActions;
		private Button btnApply;
		private Button btnCancel;
		private Button btnOK;
		private CBTextBox txtName;
		private Label lbl;
		private TitleCtrl hdr;

		public MonitorGroupForm(Dats dats, 
			MonitorGroupTreeNode parentTN)
		{
			this.dats = dats;

			InitializeComponent();
			hdr.HelpTopic = HelpTopics.MONITOR_HIERARCHY;
			
			this.cfg = new MonitorGroupCfg(dats, string.Empty);
			this.Text = "Create New Monitor Group";

			if (parentTN != null)
			{
				this.cfg.ParentId = parentTN.GroupId;
			}

			this.chkDropTriggerActions.Checked = this.cfg.DropTriggerActions;
			this.chkDropRecoveryActions.Checked = this.cfg.DropRecoveryActions;

			initialized = true;

			// Set after initialized, so TextChanged copies "New Group" into the new cfg and
			// enables Apply.
			txtName.Text = "New Group";
			txtName.SelectAll();
		}

		public MonitorGroupForm(Dats dats, MonitorGroupCfg cfg)
		{
			this.dats = dats;

			InitializeComponent();
			hdr.HelpTopic = HelpTopics.MONITOR_HIERARCHY;

			this.cfg = new MonitorGroupCfg(dats, cfg, false);
			this.Text = string.Format("Monitor Group Properties - [{0}]", this.cfg.Name);

			// A group with id 0 keeps its name fixed; only its flags can be edited.
			if (cfg.Id == 0)
			{
				txtName.ReadOnly = true;
			}
			txtName.Text = cfg.Name;
			this.chkDropTriggerActions.Checked = this.cfg.DropTriggerActions;
			this.chkDropRecoveryActions.Checked = this.cfg.DropRecoveryActions;

			initialized = true;
		}

		private void MonitorGroupForm_Shown(object sender, EventArgs e)
		{
			try
			{
				if (!cfg.IsNew)
				{
					chkDropTriggerActions.Focus();
				}
			}
			catch (Exception)
			{
			}
		}

		private void btnApply_Click(object sender, EventArgs e)
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;
				this.Refresh();

				// Save shows its own error and returns false rather than throwing.
				Save(); // no dialog result
				btnApply.Enabled = false;
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			this.Cursor = Cursors.Default;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				if (Save())
				{
					this.DialogResult = DialogResult.OK;
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void txtName_TextChanged(object sender, EventArgs e)
		{
			if (!initialized) return;

			try
			{
				this.cfg.Name = txtName.Text;
				btnApply.Enabled = true;
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void chkDropTriggerActions_CheckStateChanged(object sender, EventArgs e)
		{
			if (!initialized) return;

			try
			{
				// Only Checked and Unchecked change the flag; an indeterminate state leaves it as
				// it was.
				switch (this.chkDropTriggerActions.CheckState)
				{
					case CheckState.Unchecked:
						this.cfg.DropTriggerActions = false;
						break;
					case CheckState.Checked:
						this.cfg.DropTriggerActions = true;
						break;
				}
				btnApply.Enabled = true;
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void chkDropRecoveryActions_CheckStateChanged(object sender, EventArgs e)
		{
			if (!initialized) return;

			try
			{
				switch (this.chkDropRecoveryActions.CheckState)
				{
					case CheckState.Unchecked:
						this.cfg.DropRecoveryActions = false;
						break;
					case CheckState.Checked:
						this.cfg.DropRecoveryActions = true;
						break;
				}
				btnApply.Enabled = true;
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void MonitorGroupForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closes for reasons other than a user or unspecified close pass straight through, as
			// does a Cancel result. So the Cancel button discards edits without a prompt.
			if ((e.CloseReason != CloseReason.None
				&& e.CloseReason != CloseReason.UserClosing)
				|| (this.DialogResult == DialogResult.Cancel))
			{
				return;
			}
			try
			{
				if (this.cfg.IsDirty)
				{
					switch (CBMessageBox.AskYesQuestion(Resources.CONFIRM_SAVE_CHANGES))
					{
						case DialogResult.Cancel:
							e.Cancel = true;
							break;
						case DialogResult.Yes:
							if (!Save())
							{
								e.Cancel = true;
							}
							break;
						case DialogResult.No:
							// The dialog closes with Cancel as its result and the edits are not
							// saved.
							this.DialogResult = DialogResult.Cancel;
							break;
					}
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
				e.Cancel = true;
			}
		}

		private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			CBHelpNavigator.Show(HelpTopics.MONITOR_HIERARCHY);
		}

		/// <summary>
		/// Rejects an empty name, then stores the working cfg through MonitorGroupsDat.SetItem. Any
		/// exception is shown here and turned into false, which btnOK_Click and FormClosing use to
		/// keep the form open.
		/// </summary>
		private bool Save()
		{
			try
			{
				if (txtName.Text.Length == 0)
				{
					throw new Exception(Resources.STR_SPECIFY_NAME);
				}

				dats.MonitorGroupsDat.SetItem(this.cfg, true);
				
				return true;
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
				return false;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(MonitorGroupForm));
			this.chkDropTriggerActions = new CheckBox();
			this.chkDropRecoveryActions = new CheckBox();
			this.btnApply = new Button();
			this.btnCancel = new Button();
			this.btnOK = new Button();
			this.txtName = new CBTextBox();
			this.lbl = new Label();
			this.hdr = new TitleCtrl();
			this.SuspendLayout();
			// 
			// chkDropTriggerActions
			// 
			this.chkDropTriggerActions.CheckAlign = ContentAlignment.TopLeft;
			this.chkDropTriggerActions.Location = new Point(54, 144);
			this.chkDropTriggerActions.Name = "chkDropTriggerActions";
			this.chkDropTriggerActions.Size = new Size(346, 48);
			this.chkDropTriggerActions.TabIndex = 2;
			this.chkDropTriggerActions.Text = "Suppress child group monitor &trigger actions when all directly assigned monitors have triggered.  If any directly assigned monitors have not tiggered, child monitors will continue to trigger.";
			this.chkDropTriggerActions.UseVisualStyleBackColor = true;
			this.chkDropTriggerActions.CheckStateChanged += new EventHandler(this.chkDropTriggerActions_CheckStateChanged);
			// 
			// chkDropRecoveryActions
			// 
			this.chkDropRecoveryActions.CheckAlign = ContentAlignment.TopLeft;
			this.chkDropRecoveryActions.Location = new Point(54, 200);
			this.chkDropRecoveryActions.Name = "chkDropRecoveryActions";
			this.chkDropRecoveryActions.Size = new Size(346, 32);
			this.chkDropRecoveryActions.TabIndex = 3;
			this.chkDropRecoveryActions.Text = "Suppress child group monitor &recovery actions immediately preceding the recovery of any directly assigned monitors";
			this.chkDropRecoveryActions.UseVisualStyleBackColor = true;
			this.chkDropRecoveryActions.CheckStateChanged += new EventHandler(this.chkDropRecoveryActions_CheckStateChanged);
			// 
			// btnApply
			// 
			this.btnApply.Enabled = false;
			this.btnApply.Image = Resources.save;
			this.btnApply.Location = new Point(77, 256);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new Size(80, 24);
			this.btnApply.TabIndex = 4;
			this.btnApply.Text = "Apply";
			this.btnApply.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.btnApply.UseVisualStyleBackColor = true;
			this.btnApply.Click += new EventHandler(this.btnApply_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(253, 256);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(80, 24);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			// 
			// btnOK
			// 
			this.btnOK.Location = new Point(165, 256);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(80, 24);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			// 
			// txtName
			// 
			this.txtName.Location = new Point(54, 112);
			this.txtName.Name = "txtName";
			this.txtName.Size = new Size(264, 20);
			this.txtName.TabIndex = 1;
			this.txtName.TextChanged += new EventHandler(this.txtName_TextChanged);
			// 
			// lbl
			// 
			this.lbl.AutoSize = true;
			this.lbl.Location = new Point(54, 96);
			this.lbl.Name = "lbl";
			this.lbl.Size = new Size(38, 13);
			this.lbl.TabIndex = 0;
			this.lbl.Text = "&Name:";
			// 
			// hdr
			// 
			this.hdr.DetailImage = Resources.information_alpha;
			this.hdr.DetailText = resources.GetString("hdr.DetailText");
			this.hdr.Dock = DockStyle.Top;
			this.hdr.Location = new Point(0, 0);
			this.hdr.Margin = new Padding(8);
			this.hdr.Name = "hdr";
			this.hdr.Size = new Size(434, 80);
			this.hdr.TabStop = true;
			this.hdr.Text = "Use the controls below to configure the monitor group";
			this.hdr.TitleFont = new Font("Arial", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.hdr.WrapText = true;
			// 
			// MonitorGroupForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.ClientSize = new Size(434, 294);
			this.Controls.Add(this.hdr);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lbl);
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.chkDropRecoveryActions);
			this.Controls.Add(this.chkDropTriggerActions);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MonitorGroupForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Monitor Group Properties";
			this.FormClosing += new FormClosingEventHandler(this.MonitorGroupForm_FormClosing);
			this.Shown += new EventHandler(this.MonitorGroupForm_Shown);
			this.HelpRequested += new HelpEventHandler(this.Form_HelpRequested);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
