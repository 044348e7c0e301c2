/*
 * Assigns a batch of templates to one template group or one host group, either by moving them
 * there or by linking them as well. The constructors copy the incoming templates and can preselect
 * a group type. PopulateControls refills the group combo box for the checked type when the form is
 * shown and when the type radio changes. On Assign, btnOK_Click calls MoveTemplates or
 * LinkTemplates. Both resolve the target through GetSelectedGroup, then edit a copied data set and
 * pass it on only if it became dirty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Groups
{
	public class AssignTemplatesToGroupForm : Form
	{
		private Dats dats;

		/// <summary>
		/// Holds copies made with the TemplateCfg copy constructor, not the caller's objects.
		/// </summary>
		List<TemplateCfg> targetTemplateCfgs = new List<TemplateCfg>();

		/// <summary>
		/// Optional preselected groups. PopulateControls selects whichever of these is set, once
		/// the combo box is filled for the matching type.
		/// </summary>
		private TemplateGroupCfg templateGroupCfg;
		private HostGroupCfg hostGroupCfg;

		private IContainer components;
		private Label lblGroup;
		private LineControl line;
		private Button btnCancel;
		private Button btnOK;
		private SelectGroupComboBoxCtrl cbxGroups;
		private RadioButton rdoTemplateGroup;
		private RadioButton rdoHostGroup;
		private GroupBox groupType;
		private RadioButton rdoMove;
		private RadioButton rdoLink;
		private GroupBox grpMoveLink;

		public AssignTemplatesToGroupForm(Dats dats, List<TemplateCfg> targetTemplateCfgs)
		{
			this.dats = dats;
			foreach (var tcfg in targetTemplateCfgs)
			{
				this.targetTemplateCfgs.Add(new TemplateCfg(dats, tcfg));
			}
			InitializeComponent();
		}

		public AssignTemplatesToGroupForm(Dats dats, List<TemplateCfg> targetTemplateCfgs, TemplateGroupCfg templateGroupCfg)
		{
			this.dats = dats;
			foreach (var tcfg in targetTemplateCfgs)
			{
				this.targetTemplateCfgs.Add(new TemplateCfg(dats, tcfg));
			}
			this.templateGroupCfg = templateGroupCfg;
			InitializeComponent();
			rdoTemplateGroup.Checked = true;
		}

		public AssignTemplatesToGroupForm(Dats dats, List<TemplateCfg> targetTemplateCfgs, HostGroupCfg hostGroupCfg)
		{
			this.dats = dats;
			foreach (var tcfg in targetTemplateCfgs)
			{
				this.targetTemplateCfgs.Add(new TemplateCfg(dats, tcfg));
			}
			this.hostGroupCfg = hostGroupCfg;
			InitializeComponent();
			// Checking the host-group radio changes the checked state of the type radios, which
			// fires GroupTypeChanged before the form is shown.
			rdoHostGroup.Checked = true;
		}

		private void AssignTemplatesToGroupForm_Shown(object sender, EventArgs e)
		{
			try
			{
				Cursor = Cursors.WaitCursor;
				Refresh();

				PopulateControls();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			Cursor = Cursors.Default;
		}

		private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			CBHelpNavigator.Show(HelpTopics.BATCH_ASSIGN_TEMPLATES_TO_A_GROUP);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				Cursor = Cursors.WaitCursor;
				Refresh();

				if (rdoMove.Checked)
				{
					MoveTemplates();
				}
				else if (rdoLink.Checked)
				{
					LinkTemplates();
				}

				// Reached only if the move or link did not throw, so a failure leaves the dialog
				// open with its choices intact.
				DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			Cursor = Cursors.Default;
		}

		private void GroupTypeChanged(object sender, EventArgs e)
		{
			PopulateControls();
		}

		private void MoveTemplates()
		{
			BaseGroupCfg gcfg = GetSelectedGroup();
			if (rdoTemplateGroup.Checked)
			{
				TemplatesDat tDat = new TemplatesDat(this.dats.TemplatesDat);
				foreach (TemplateCfg tcfg in targetTemplateCfgs)
				{
					TemplateCfg tempTCfg = new TemplateCfg(dats, tcfg);
					// Only templates for which MoveGroup returns true are put into tDat. If every
					// template already reports no change, IsDirty stays false and nothing is sent.
					if (tempTCfg.GroupAssignmentsCfg.MoveGroup(gcfg.Id))
					{
						tDat.SetItem(tempTCfg, false);
					}
				}
				if (tDat.IsDirty)
				{
					dats.IpcClient.SetDat(tDat);
				}
			}
			else if (rdoHostGroup.Checked)
			{
				//move
				HostGroupTemplateLinksDat htDat = new HostGroupTemplateLinksDat(dats.HostGroupTemplateLinksDat);
				foreach (TemplateCfg tcfg in targetTemplateCfgs)
				{
					// Each template goes to RemoveTemplate and then to AddItem with the selected
					// group, which is what makes this a move; the link branch below calls only
					// AddItem.
					htDat.RemoveTemplate(tcfg, false);
					htDat.AddItem((HostGroupCfg)gcfg, tcfg, false);	
				}
				if (htDat.IsDirty)
				{
					dats.IpcClient.SetDat(htDat);
				}
			}
		}

		private void LinkTemplates()
		{
			BaseGroupCfg gcfg = GetSelectedGroup();
			if (rdoTemplateGroup.Checked)
			{
				TemplatesDat tDat = new TemplatesDat(this.dats.TemplatesDat);
				foreach (TemplateCfg tcfg in targetTemplateCfgs)
				{
					TemplateCfg tempTCfg = new TemplateCfg(dats, tcfg);
					if (tempTCfg.GroupAssignmentsCfg.AddGroup(gcfg.Id))
					{
						tDat.SetItem(tempTCfg, false);
					}
				}
				if (tDat.IsDirty)
				{
					// This branch persists with tDat.Save, while the other three send their data
					// set through dats.IpcClient.SetDat.
					tDat.Save();
				}
			}
			else if (rdoHostGroup.Checked)
			{
				HostGroupTemplateLinksDat htDat = new HostGroupTemplateLinksDat(dats.HostGroupTemplateLinksDat);
				foreach (TemplateCfg tcfg in targetTemplateCfgs)
				{
					htDat.AddItem((HostGroupCfg)gcfg, tcfg, false);
				}
				if (htDat.IsDirty)
				{
					dats.IpcClient.SetDat(htDat);
				}
			}
		}

		/// <summary>
		/// Prefers the group object chosen in the combo box. Otherwise it trims the typed text and
		/// looks it up by name in the data set for the checked type. A name that is not found is
		/// created and added at once, so typing " Web " with no such group creates group "Web"
		/// before any template is touched. Empty text or no checked type throws, and btnOK_Click
		/// shows the error.
		/// </summary>
		private BaseGroupCfg GetSelectedGroup()
		{
			BaseGroupCfg gcfg = cbxGroups.Value as BaseGroupCfg;
			if (gcfg == null)
			{
				string groupName = cbxGroups.Text.Trim();
				if (string.IsNullOrEmpty(groupName))
				{
					throw new Exception("Please select or type the group name to assign the templates.");
				}
				else if (rdoTemplateGroup.Checked)
				{
					gcfg = dats.TemplateGroupsDat.GetItem(groupName);
					if (gcfg == null)
					{
						gcfg = new TemplateGroupCfg(dats, groupName);
						dats.TemplateGroupsDat.AddItem(gcfg, true);
					}
				}
				else if (rdoHostGroup.Checked)
				{
					gcfg = dats.HostGroupsDat.GetItem(groupName);
					if (gcfg == null)
					{
						gcfg = new HostGroupCfg(dats, groupName);
						dats.HostGroupsDat.AddItem(gcfg, true);
					}
				}
				else
				{
					throw new Exception("Please select the group type to assign the templates.");
				}
			}
			return gcfg;
		}

		/// <summary>
		/// Reinitializes the combo box on every call, so its list always matches the checked group
		/// type.
		/// </summary>
		private void PopulateControls()
		{
			if (rdoTemplateGroup.Checked)
			{
				cbxGroups.Initialize(dats, typeof(TemplateGroupCfg));
				if (templateGroupCfg != null)
				{
					cbxGroups.Value = templateGroupCfg;
				}
			}
			else if (rdoHostGroup.Checked)
			{
				cbxGroups.Initialize(dats, typeof(HostGroupCfg));
				if (hostGroupCfg != null)
				{
					cbxGroups.Value = hostGroupCfg;
				}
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
			ComponentResourceManager resources = new ComponentResourceManager(typeof(AssignTemplatesToGroupForm));
			this.lblGroup = new Label();
			this.btnCancel = new Button();
			this.btnOK = new Button();
			this.rdoTemplateGroup = new RadioButton();
			this.rdoHostGroup = new RadioButton();
			this.groupType = new GroupBox();
			this.rdoMove = new RadioButton();
			this.rdoLink = new RadioButton();
			this.grpMoveLink = new GroupBox();
			this.cbxGroups = new SelectGroupComboBoxCtrl();
			this.line = new LineControl();
			this.groupType.SuspendLayout();
			this.grpMoveLink.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblGroup
			// 
			this.lblGroup.AutoSize = true;
			this.lblGroup.Location = new Point(16, 184);
			this.lblGroup.Name = "lblGroup";
			this.lblGroup.Size = new Size(106, 13);
			this.lblGroup.TabIndex = 2;
			this.lblGroup.Text = "Select Target &Group:";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(201, 424);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(80, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Location = new Point(113, 424);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(80, 24);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "&Assign";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			// 
			// rdoTemplateGroup
			// 
			this.rdoTemplateGroup.AutoSize = true;
			this.rdoTemplateGroup.Checked = true;
			this.rdoTemplateGroup.Location = new Point(16, 16);
			this.rdoTemplateGroup.Name = "rdoTemplateGroup";
			this.rdoTemplateGroup.Size = new Size(189, 17);
			this.rdoTemplateGroup.TabIndex = 0;
			this.rdoTemplateGroup.TabStop = true;
			this.rdoTemplateGroup.Text = "Assign templates to &template group";
			this.rdoTemplateGroup.UseVisualStyleBackColor = true;
			this.rdoTemplateGroup.CheckedChanged += new EventHandler(this.GroupTypeChanged);
			// 
			// rdoHostGroup
			// 
			this.rdoHostGroup.AutoSize = true;
			this.rdoHostGroup.Location = new Point(16, 40);
			this.rdoHostGroup.Name = "rdoHostGroup";
			this.rdoHostGroup.Size = new Size(169, 17);
			this.rdoHostGroup.TabIndex = 1;
			this.rdoHostGroup.Text = "Assign templates to &host group";
			this.rdoHostGroup.UseVisualStyleBackColor = true;
			this.rdoHostGroup.CheckedChanged += new EventHandler(this.GroupTypeChanged);
			// 
			// groupType
			// 
			this.groupType.Controls.Add(this.rdoHostGroup);
			this.groupType.Controls.Add(this.rdoTemplateGroup);
			this.groupType.Location = new Point(16, 104);
			this.groupType.Name = "groupType";
			this.groupType.Size = new Size(224, 72);
			this.groupType.TabIndex = 1;
			this.groupType.TabStop = false;
			this.groupType.Text = "Group Type";
			// 
			// rdoMove
			// 
			this.rdoMove.AutoSize = true;
			this.rdoMove.Checked = true;
			this.rdoMove.Location = new Point(16, 24);
			this.rdoMove.Name = "rdoMove";
			this.rdoMove.Size = new Size(190, 17);
			this.rdoMove.TabIndex = 0;
			this.rdoMove.TabStop = true;
			this.rdoMove.Text = "&Move templates to the target group";
			this.rdoMove.UseVisualStyleBackColor = true;
			// 
			// rdoLink
			// 
			this.rdoLink.AutoSize = true;
			this.rdoLink.Location = new Point(16, 48);
			this.rdoLink.Name = "rdoLink";
			this.rdoLink.Size = new Size(183, 17);
			this.rdoLink.TabIndex = 1;
			this.rdoLink.Text = "&Link templates to the target group";
			this.rdoLink.UseVisualStyleBackColor = true;
			// 
			// grpMoveLink
			// 
			this.grpMoveLink.Controls.Add(this.rdoLink);
			this.grpMoveLink.Controls.Add(this.rdoMove);
			this.grpMoveLink.Location = new Point(16, 16);
			this.grpMoveLink.Name = "grpMoveLink";
			this.grpMoveLink.Size = new Size(224, 80);
			this.grpMoveLink.TabIndex = 0;
			this.grpMoveLink.TabStop = false;
			this.grpMoveLink.Text = "Assignment Options";
			// 
			// cbxGroups
			// 
			this.cbxGroups.Location = new Point(16, 200);
			this.cbxGroups.Name = "cbxGroups";
			this.cbxGroups.ReadOnly = false;
			this.cbxGroups.Size = new Size(360, 24);
			this.cbxGroups.TabIndex = 3;
			// 
			// line
			// 
			this.line.Location = new Point(8, 416);
			this.line.Name = "line";
			this.line.Size = new Size(376, 2);
			this.line.TabIndex = 26;
			// 
			// AssignTemplatesToGroupForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(394, 455);
			this.Controls.Add(this.grpMoveLink);
			this.Controls.Add(this.groupType);
			this.Controls.Add(this.cbxGroups);
			this.Controls.Add(this.lblGroup);
			this.Controls.Add(this.line);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AssignTemplatesToGroupForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Assign Multiple Templates to Group";
			this.Shown += new EventHandler(this.AssignTemplatesToGroupForm_Shown);
			this.HelpRequested += new HelpEventHandler(this.Form_HelpRequested);
			this.groupType.ResumeLayout(false);
			this.groupType.PerformLayout();
			this.grpMoveLink.ResumeLayout(false);
			this.grpMoveLink.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
