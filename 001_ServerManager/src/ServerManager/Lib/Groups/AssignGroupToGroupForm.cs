/*
 * A modal dialog that attaches a chosen host or template group to the group given to the
 * constructor. When the chosen group has the same type, it becomes a child group, and that parent
 * change is sent through the IPC client. Otherwise a host-template link is added or moved. The
 * group typed in the combo box is created if it does not exist. Errors are shown in a message box
 * and keep the dialog open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ServerManager.Lib;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Groups {
	public class AssignGroupToGroupForm : Form {
		private IContainer components;
		private Label lblGroup;
		private LineControl line;
		private Button btnCancel;
		private Button btnOK;

		private Dats dats;
		/// <summary>
		/// Exactly one of these two fields is set, depending on the constructor. Which one is set
		/// decides every branch below.
		/// </summary>
		private TemplateGroupCfg templateGroupCfg;
		private HostGroupCfg hostGroupCfg;
		private SelectGroupComboBoxCtrl cbxGroups;
		private RadioButton rdoTemplateGroup;
		private RadioButton rdoHostGroup;
		private GroupBox groupType;
		private RadioButton rdoMove;
		private RadioButton rdoLink;
		private GroupBox grpMoveLink;

		public AssignGroupToGroupForm(Dats dats,TemplateGroupCfg templateGroupCfg) {
			this.dats = dats;
			// Keeps its own instance of the group made through the base copy constructor, which
			// copies Name and ParentId. The title uses the passed group's name.
			this.templateGroupCfg = new TemplateGroupCfg(dats, templateGroupCfg, false);
			InitializeComponent();
			this.Text = String.Format("Assign Group to {0} Group", templateGroupCfg);
			// The designer code checks rdoHostGroup first, so this change raises CheckedChanged
			// and runs PopulateControls already in the constructor.
			rdoTemplateGroup.Checked = true;
		}

		public AssignGroupToGroupForm(Dats dats, HostGroupCfg hostGroupCfg) {
			this.dats = dats;
			this.hostGroupCfg = new HostGroupCfg(dats, hostGroupCfg, false);
			InitializeComponent();
			this.Text = String.Format("Assign Group to {0} Group",hostGroupCfg);
			// This button is already checked by the designer code, so no event fires; the Shown
			// handler fills the controls.
			rdoHostGroup.Checked = true;
		}

		private void AssignGroupToGroupForm_Shown(object sender, EventArgs e) {
			try {
				this.Cursor = Cursors.WaitCursor;
				this.Refresh();
				// The combo box is filled here, after the form is visible, while the wait cursor
				// is showing.
				PopulateControls();
			}
			catch(Exception ex) {
				CBMessageBox.Show(ex);
			}
			this.Cursor = Cursors.Default;
		}

		private void Form_HelpRequested(object sender, HelpEventArgs hlpevent) {
			CBHelpNavigator.Show(75);
		}

		private void btnOK_Click(object sender, EventArgs e) {
			try {
				this.Cursor = Cursors.WaitCursor;
				this.Refresh();

				if(rdoMove.Checked) {
					MoveGroup();
				}
				else if(rdoLink.Checked) {
					LinkGroup();
				}

				// Reached only when no exception was thrown, so a failed assignment leaves the
				// dialog open with its message.
				DialogResult = DialogResult.OK;
			}
			catch(Exception ex) {
				CBMessageBox.Show(ex);
			}
			this.Cursor = Cursors.Default;
		}

		private void GroupTypeChanged(object sender, EventArgs e) {
			PopulateControls();
		}

		private void MoveGroup() {
			// The result is thrown away. The call checks the input before any branch, and each
			// helper calls it again.
			GetSelectedGroup();
			if(this.hostGroupCfg != null) {
				if(rdoHostGroup.Checked) {
					SetHostGroupParent();
				}
				else if(rdoTemplateGroup.Checked) {
					AssignTemplateGroupToHostGroup(true);
				}
			}
			else if(this.templateGroupCfg != null) {
				if(rdoTemplateGroup.Checked) {
					SetTemplateGroupParent();
				}
				else if(rdoHostGroup.Checked) {
					AssignHostGroupToTemplateGroup(true);
				}
			}
		}

		private void LinkGroup() {
			GetSelectedGroup();
			if(this.hostGroupCfg != null) {
				if(rdoHostGroup.Checked) {
					SetHostGroupParent();
				}
				else if(rdoTemplateGroup.Checked) {
					AssignTemplateGroupToHostGroup(false);
				}
			}
			else if(this.templateGroupCfg != null) {
				if(rdoTemplateGroup.Checked) {
					SetTemplateGroupParent();
				}
				else if(rdoHostGroup.Checked) {
					AssignHostGroupToTemplateGroup(false);
				}
			}
		}

		private void AssignTemplateGroupToHostGroup(bool move) {
			BaseGroupCfg tmpCfg = GetSelectedGroup();
			// Works on a new links dat built from the shared one.
			HostGroupTemplateGroupLinksDat linkDat = new HostGroupTemplateGroupLinksDat(dats.HostGroupTemplateGroupLinksDat);
			// This local hides the field, so hostGroupCfg below is the form's target group.
			TemplateGroupCfg templateGroupCfg = (TemplateGroupCfg)tmpCfg;
			if(move) {
				linkDat.MoveTemplateGroup(hostGroupCfg, templateGroupCfg);
			}
			else {
				linkDat.AddItem(hostGroupCfg, templateGroupCfg, true);
			}
		}

		private void AssignHostGroupToTemplateGroup(bool move) {
			BaseGroupCfg tmpCfg = GetSelectedGroup();
			HostGroupTemplateGroupLinksDat linkDat = new HostGroupTemplateGroupLinksDat(dats.HostGroupTemplateGroupLinksDat);
			// This local hides the field, so templateGroupCfg below is the form's target group.
			HostGroupCfg hostGroupCfg = (HostGroupCfg)tmpCfg;
			if(move) {
				linkDat.MoveHostGroup(templateGroupCfg, hostGroupCfg);
			}
			else {
				linkDat.AddItem(hostGroupCfg, templateGroupCfg, true);
			}
		}

		private void SetHostGroupParent() {
			BaseGroupCfg tmpCfg = GetSelectedGroup();
			HostGroupsDat hostGroupsDat = new HostGroupsDat(dats.HostGroupsDat);
			// The selected group is found by Id in a fresh HostGroupsDat. If it is missing,
			// nothing happens.
			HostGroupCfg hostGroupCfg = (HostGroupCfg)hostGroupsDat.GetItem(tmpCfg.Id);
			if(hostGroupCfg != null) {
				hostGroupCfg.ParentId = this.hostGroupCfg.Id;
				// The ParentId setter marks the group dirty only on a real change. A group already
				// under this parent is therefore not sent again.
				if(hostGroupCfg.IsDirty) {
					dats.IpcClient.SetDat(hostGroupsDat);
				}
			}
		}

		private void SetTemplateGroupParent() {
			BaseGroupCfg tmpCfg = GetSelectedGroup();
			TemplateGroupsDat templateGroupsDat = new TemplateGroupsDat(dats.TemplateGroupsDat);
			TemplateGroupCfg templateGroupCfg = (TemplateGroupCfg)templateGroupsDat.GetItem(tmpCfg.Id);
			if(templateGroupCfg != null) {
				templateGroupCfg.ParentId = this.templateGroupCfg.Id;
				if(templateGroupCfg.IsDirty) {
					dats.IpcClient.SetDat(templateGroupsDat);
				}
			}
		}

		private BaseGroupCfg GetSelectedGroup() {
			// A group picked from the list is used as it is. Typed text is looked up by name in
			// the dat of the checked group type.
			BaseGroupCfg bgCfg = cbxGroups.Value as BaseGroupCfg;
			if(bgCfg == null)
			{
				String name = cbxGroups.Text.Trim();
				if(String.IsNullOrEmpty(name)) {
					throw new Exception("Please select or type the group name to assign.");
				}

				if(rdoTemplateGroup.Checked) {
					bgCfg = dats.TemplateGroupsDat.GetItem(name);
					if(bgCfg == null) {
						bgCfg = new TemplateGroupCfg(dats, name);
						// A name that does not exist yet creates a new group of that type. It is
						// added to the shared dat before the assignment goes on.
						dats.TemplateGroupsDat.AddItem(bgCfg, true);
					}
				}
				else if(rdoHostGroup.Checked) {
					bgCfg = dats.HostGroupsDat.GetItem(name);
					if(bgCfg == null) {
						bgCfg = new HostGroupCfg(dats, name);
						dats.HostGroupsDat.AddItem(bgCfg, true);
					}
				}
				else {
					throw new Exception("Please select the group type to assign.");
				}
			}
			return bgCfg;
		}

		private void PopulateControls() {
			if(this.hostGroupCfg != null) {
				if(rdoHostGroup.Checked) {
					// For groups of the same type, Move and Link both just set the parent, so the
					// choice is turned off.
					grpMoveLink.Enabled = false;
				}
				else if(rdoTemplateGroup.Checked) {
					grpMoveLink.Enabled = true;
				}
			}
			else if(this.templateGroupCfg != null) {
				if(rdoTemplateGroup.Checked) {
					grpMoveLink.Enabled = false;
				}
				else if(rdoHostGroup.Checked) {
					grpMoveLink.Enabled = true;
				}
			}

			if(rdoHostGroup.Checked) {
				lblGroup.Text = "Select Host &Group:";
				// The combo box is filled again on each type change, so it only offers groups of
				// the checked type.
				cbxGroups.Initialize(dats, typeof(HostGroupCfg));
			}
			else if(rdoTemplateGroup.Checked) {
				lblGroup.Text = "Select Template &Group:";
				cbxGroups.Initialize(dats, typeof(TemplateGroupCfg));
			}
		}

		#region GENERATED FORM CODE
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AssignGroupToGroupForm));
			this.lblGroup = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.rdoTemplateGroup = new System.Windows.Forms.RadioButton();
			this.rdoHostGroup = new System.Windows.Forms.RadioButton();
			this.groupType = new System.Windows.Forms.GroupBox();
			this.rdoMove = new System.Windows.Forms.RadioButton();
			this.rdoLink = new System.Windows.Forms.RadioButton();
			this.grpMoveLink = new System.Windows.Forms.GroupBox();
			this.cbxGroups = new ServerManager.Lib.Groups.SelectGroupComboBoxCtrl();
			this.line = new ServerManager.Lib.Forms.LineControl();
			this.groupType.SuspendLayout();
			this.grpMoveLink.SuspendLayout();
			this.SuspendLayout();
			//
			// lblGroup
			//
			this.lblGroup.AutoSize = true;
			this.lblGroup.Location = new System.Drawing.Point(16, 192);
			this.lblGroup.Name = "lblGroup";
			this.lblGroup.Size = new System.Drawing.Size(97, 13);
			this.lblGroup.TabIndex = 2;
			this.lblGroup.Text = "Select Host &Group:";
			//
			// btnCancel
			//
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(201, 424);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			//
			// btnOK
			//
			this.btnOK.Location = new System.Drawing.Point(113, 424);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "&Assign";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			//
			// rdoTemplateGroup
			//
			this.rdoTemplateGroup.AutoSize = true;
			this.rdoTemplateGroup.Location = new System.Drawing.Point(16, 48);
			this.rdoTemplateGroup.Name = "rdoTemplateGroup";
			this.rdoTemplateGroup.Size = new System.Drawing.Size(69, 17);
			this.rdoTemplateGroup.TabIndex = 1;
			this.rdoTemplateGroup.Text = "&Template";
			this.rdoTemplateGroup.UseVisualStyleBackColor = true;
			this.rdoTemplateGroup.CheckedChanged += new System.EventHandler(this.GroupTypeChanged);
			//
			// rdoHostGroup
			//
			this.rdoHostGroup.AutoSize = true;
			this.rdoHostGroup.Checked = true;
			this.rdoHostGroup.Location = new System.Drawing.Point(16, 24);
			this.rdoHostGroup.Name = "rdoHostGroup";
			this.rdoHostGroup.Size = new System.Drawing.Size(47, 17);
			this.rdoHostGroup.TabIndex = 0;
			this.rdoHostGroup.TabStop = true;
			this.rdoHostGroup.Text = "&Host";
			this.rdoHostGroup.UseVisualStyleBackColor = true;
			this.rdoHostGroup.CheckedChanged += new System.EventHandler(this.GroupTypeChanged);
			//
			// groupType
			//
			this.groupType.Controls.Add(this.rdoHostGroup);
			this.groupType.Controls.Add(this.rdoTemplateGroup);
			this.groupType.Location = new System.Drawing.Point(16, 16);
			this.groupType.Name = "groupType";
			this.groupType.Size = new System.Drawing.Size(128, 80);
			this.groupType.TabIndex = 0;
			this.groupType.TabStop = false;
			this.groupType.Text = "Group Type";
			//
			// rdoMove
			//
			this.rdoMove.AutoSize = true;
			this.rdoMove.Location = new System.Drawing.Point(16, 48);
			this.rdoMove.Name = "rdoMove";
			this.rdoMove.Size = new System.Drawing.Size(52, 17);
			this.rdoMove.TabIndex = 1;
			this.rdoMove.Text = "&Move";
			this.rdoMove.UseVisualStyleBackColor = true;
			//
			// rdoLink
			//
			this.rdoLink.AutoSize = true;
			this.rdoLink.Checked = true;
			this.rdoLink.Location = new System.Drawing.Point(16, 24);
			this.rdoLink.Name = "rdoLink";
			this.rdoLink.Size = new System.Drawing.Size(45, 17);
			this.rdoLink.TabIndex = 0;
			this.rdoLink.TabStop = true;
			this.rdoLink.Text = "&Link";
			this.rdoLink.UseVisualStyleBackColor = true;
			//
			// grpMoveLink
			//
			this.grpMoveLink.Controls.Add(this.rdoLink);
			this.grpMoveLink.Controls.Add(this.rdoMove);
			this.grpMoveLink.Location = new System.Drawing.Point(16, 104);
			this.grpMoveLink.Name = "grpMoveLink";
			this.grpMoveLink.Size = new System.Drawing.Size(128, 80);
			this.grpMoveLink.TabIndex = 1;
			this.grpMoveLink.TabStop = false;
			this.grpMoveLink.Text = "Assignment Options";
			//
			// cbxGroups
			//
			this.cbxGroups.Location = new System.Drawing.Point(16, 208);
			this.cbxGroups.Name = "cbxGroups";
			this.cbxGroups.ReadOnly = false;
			this.cbxGroups.Size = new System.Drawing.Size(360, 24);
			this.cbxGroups.TabIndex = 3;
			//
			// line
			//
			this.line.Location = new System.Drawing.Point(8, 416);
			this.line.Name = "line";
			this.line.Size = new System.Drawing.Size(376, 2);
			this.line.TabIndex = 26;
			//
			// AssignGroupToGroupForm
			//
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(394, 455);
			this.Controls.Add(this.grpMoveLink);
			this.Controls.Add(this.groupType);
			this.Controls.Add(this.cbxGroups);
			this.Controls.Add(this.lblGroup);
			this.Controls.Add(this.line);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AssignGroupToGroupForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Assign Group to Group";
			this.Shown += new System.EventHandler(this.AssignGroupToGroupForm_Shown);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
			this.groupType.ResumeLayout(false);
			this.groupType.PerformLayout();
			this.grpMoveLink.ResumeLayout(false);
			this.grpMoveLink.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
