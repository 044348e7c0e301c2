/*
 * Collects the assignment settings for a disk import: which host groups the imported computers
 * join, which template type is created, which template group receives the templates, and whether
 * one template is made per computer or per disk/share. Initialize must run first, because it
 * supplies the data store and fills the template-type list. The Cfg setter must also run before
 * the handlers and PopulateControls, because they all work through diskImporterCfg. The page also
 * acts as the group callback for the host-group selector: AddGroup, RemoveGroup and ClearGroups
 * edit the config's id list, and GetGroupCfgItems turns those ids back into display items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.DiskMonitors.Defrag;
using ServerManager.Lib.Templates.DiskMonitors.DiskSpace;
using ServerManager.Lib.Templates.DiskMonitors.Smart;

namespace ServerManager.Lib.SvImporter.DiskImporter
{
	public class TemplateWizardPageCtrl : BaseSvImporterWizardPageCtrl, IGroupsCfgImpl
	{
		#region Var

		/// <summary>
		/// Data store used to resolve host-group ids into group objects in GetGroupCfgItems.
		/// </summary>
		private Dats dats;
		/// <summary>
		/// Typed view of the same object that the base class holds as cfg; it is set only through
		/// the Cfg setter.
		/// </summary>
		private DiskImporterCfg diskImporterCfg;

		private System.ComponentModel.IContainer components;

		private SelectGroupsCtrl selectHostGroupsCtrl;
		private SelectGroupCtrl selectTemplateGroupCtrl;

		private System.Windows.Forms.Label lblHostGroups;
		private System.Windows.Forms.Label lblTemplateGroup;
		private System.Windows.Forms.Label lblTemplateType;
		private System.Windows.Forms.ComboBox cbxTemplateTypes;
		private System.Windows.Forms.RadioButton rdoSingle;
		private System.Windows.Forms.RadioButton rdoMultiple;
		#endregion

		#region Constructors and Destructors

		public TemplateWizardPageCtrl()
		{
			InitializeComponent();
		}

		#endregion

		#region Public Methods

		public void Initialize(Dats dats)
		{
			this.dats = dats;
			// Passing this makes the page the selector's group callback, so the selector's edits
			// land in diskImporterCfg.HostGroupsCfg.
			selectHostGroupsCtrl.Initialize(dats, typeof(HostGroupCfg), this);
			selectTemplateGroupCtrl.Initialize(dats, typeof(TemplateGroupCfg));

			// Each call adds the three definitions again, so Initialize is meant to run once per
			// page.
			this.cbxTemplateTypes.Items.AddRange(new object[] {
				new DefragDefinition(),
				new DiskSpaceDefinition(),
				new SmartDefinition(),
			});
		}
		#endregion

		#region Public Properties
		public override BaseImporterCfg Cfg
		{
			set
			{
				// The cast throws for any config that is not a DiskImporterCfg, before the base
				// class stores it.
				this.diskImporterCfg = (DiskImporterCfg)value;
				base.Cfg = value;
			}
		}
		#endregion

		#region Private Methods

		private void cbxTemplateTypes_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!initialized)
			{
				return;
			}

			try
			{
				// Only one of the three type tests can match the selected item; if none matches,
				// TemplateType keeps its earlier value.
				if (cbxTemplateTypes.SelectedItem as DefragDefinition != null)
				{
					diskImporterCfg.TemplateType = TemplateTypes.Defrag;
				}

				if (cbxTemplateTypes.SelectedItem as DiskSpaceDefinition != null)
				{
					diskImporterCfg.TemplateType = TemplateTypes.DiskSpace;
				}

				if (cbxTemplateTypes.SelectedItem as SmartDefinition != null)
				{
					diskImporterCfg.TemplateType = TemplateTypes.Smart;
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void selectTemplateGroupCtrl_ValueChanged(object sender, EventArgs e)
		{
			if (!this.initialized)
			{
				return;
			}

			try
			{
				diskImporterCfg.TemplateGroupCfg = selectTemplateGroupCtrl.Value as TemplateGroupCfg;
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void rdoMultiple_CheckedChanged(object sender, EventArgs e)
		{
			if (!initialized)
			{
				return;
			}

			// The two radio handlers both set the same flag, and each one agrees with the other,
			// whichever button raises the event.
			if (rdoMultiple.Checked)
			{
				diskImporterCfg.CreateSingleTemplatePerHost = false;
			}
			else
			{
				diskImporterCfg.CreateSingleTemplatePerHost = true;
			}
		}

		private void rdoSingle_CheckedChanged(object sender, EventArgs e)
		{
			if (!initialized)
			{
				return;
			}

			if (rdoSingle.Checked)
			{
				diskImporterCfg.CreateSingleTemplatePerHost = true;
			}
			else
			{
				diskImporterCfg.CreateSingleTemplatePerHost = false;
			}
		}
		#endregion

		#region Public Methods

		public override void ValidateConfiguration()
		{
			cfg.ValidateConfiguration();
		}

		#endregion

		#region Protected Methods

		protected override void PopulateControls()
		{
			// The selector shows the groups already stored in the config, loaded through this
			// page's own callback.
			this.selectHostGroupsCtrl.Value = this.GetGroupCfgItems(this);

			switch (this.diskImporterCfg.TemplateType)
			{
				case TemplateTypes.Defrag:
					// The combo is selected through its Text, which picks an item only when that
					// item's displayed text equals the definition's Name.
					this.cbxTemplateTypes.Text = new DefragDefinition().Name;
					break;
				case TemplateTypes.DiskSpace:
					this.cbxTemplateTypes.Text = new DiskSpaceDefinition().Name;
					break;
				case TemplateTypes.Smart:
					this.cbxTemplateTypes.Text = new SmartDefinition().Name;
					break;

				default:
					this.cbxTemplateTypes.SelectedItem = null;
					break;
			}

			this.selectTemplateGroupCtrl.Value = this.diskImporterCfg.TemplateGroupCfg;

			// Checking one radio button clears the other, which keeps the pair in step with the
			// stored flag.
			if (this.diskImporterCfg.CreateSingleTemplatePerHost)
			{
				this.rdoSingle.Checked = true;
			}
			else
			{
				this.rdoMultiple.Checked = true;
			}
		}

		#endregion

		#region Implementation of IGroupsCfgImpl

		public void AddGroup(object sender, BaseGroupCfg groupCfg)
		{
			diskImporterCfg.HostGroupsCfg.AddId(groupCfg.Id);
		}

		public void RemoveGroup(object sender, BaseGroupCfg groupCfg)
		{
			diskImporterCfg.HostGroupsCfg.RemoveId(groupCfg.Id);
		}

		public void ClearGroups(object sender)
		{
			diskImporterCfg.HostGroupsCfg.Clear();
		}

		public List<GroupCfgItem> GetGroupCfgItems(object sender)
		{
			List<GroupCfgItem> groupCfgItems = new List<GroupCfgItem>();
			// Only ids found in HostGroupsDat are returned; every item is shown as checked, and
			// the list is ordered by group name.
			foreach (HostGroupCfg hostGroupCfg in dats.HostGroupsDat.GetItems(diskImporterCfg.HostGroupsCfg.Ids))
			{
				groupCfgItems.Add(new GroupCfgItem(hostGroupCfg, System.Windows.Forms.CheckState.Checked));
			}

			// Sort by name.
			return (from i in groupCfgItems orderby i.GroupCfg.Name select i).ToList();
		}


		#endregion

		#region Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.selectHostGroupsCtrl = new ServerManager.Lib.Groups.SelectGroupsCtrl();
			this.selectTemplateGroupCtrl = new ServerManager.Lib.Groups.SelectGroupCtrl();
			this.lblHostGroups = new System.Windows.Forms.Label();
			this.lblTemplateGroup = new System.Windows.Forms.Label();
			this.lblTemplateType = new System.Windows.Forms.Label();
			this.cbxTemplateTypes = new System.Windows.Forms.ComboBox();
			this.rdoSingle = new System.Windows.Forms.RadioButton();
			this.rdoMultiple = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// selectHostGroupsCtrl
			// 
			this.selectHostGroupsCtrl.Location = new System.Drawing.Point(32, 104);
			this.selectHostGroupsCtrl.Name = "selectHostGroupsCtrl";
			this.selectHostGroupsCtrl.ShowCheckBoxes = false;
			this.selectHostGroupsCtrl.Size = new System.Drawing.Size(272, 128);
			this.selectHostGroupsCtrl.TabIndex = 1;
			this.selectHostGroupsCtrl.Text = "Host Groups";
			// 
			// selectTemplateGroupCtrl
			// 
			this.selectTemplateGroupCtrl.Location = new System.Drawing.Point(32, 320);
			this.selectTemplateGroupCtrl.Name = "selectTemplateGroupCtrl";
			this.selectTemplateGroupCtrl.Size = new System.Drawing.Size(296, 24);
			this.selectTemplateGroupCtrl.TabIndex = 5;
			this.selectTemplateGroupCtrl.TextBoxLeft = 0;
			this.selectTemplateGroupCtrl.ValueChanged += new System.EventHandler(this.selectTemplateGroupCtrl_ValueChanged);
			// 
			// lblHostGroups
			// 
			this.lblHostGroups.AutoSize = true;
			this.lblHostGroups.Location = new System.Drawing.Point(32, 80);
			this.lblHostGroups.Name = "lblHostGroups";
			this.lblHostGroups.Size = new System.Drawing.Size(278, 13);
			this.lblHostGroups.TabIndex = 0;
			this.lblHostGroups.Text = "Assign imported computers to the following Host Group(s):";
			// 
			// lblTemplateGroup
			// 
			this.lblTemplateGroup.AutoSize = true;
			this.lblTemplateGroup.Location = new System.Drawing.Point(32, 304);
			this.lblTemplateGroup.Name = "lblTemplateGroup";
			this.lblTemplateGroup.Size = new System.Drawing.Size(265, 13);
			this.lblTemplateGroup.TabIndex = 4;
			this.lblTemplateGroup.Text = "Assign new templates to the following Template Group:";
			// 
			// lblTemplateType
			// 
			this.lblTemplateType.AutoSize = true;
			this.lblTemplateType.Location = new System.Drawing.Point(32, 248);
			this.lblTemplateType.Name = "lblTemplateType";
			this.lblTemplateType.Size = new System.Drawing.Size(122, 13);
			this.lblTemplateType.TabIndex = 2;
			this.lblTemplateType.Text = "Template type to create:";
			// 
			// cbxTemplateTypes
			// 
			this.cbxTemplateTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxTemplateTypes.FormattingEnabled = true;
			this.cbxTemplateTypes.Location = new System.Drawing.Point(32, 264);
			this.cbxTemplateTypes.Name = "cbxTemplateTypes";
			this.cbxTemplateTypes.Size = new System.Drawing.Size(248, 21);
			this.cbxTemplateTypes.TabIndex = 3;
			this.cbxTemplateTypes.SelectedIndexChanged += new System.EventHandler(this.cbxTemplateTypes_SelectedIndexChanged);
			// 
			// rdoSingle
			// 
			this.rdoSingle.AutoSize = true;
			this.rdoSingle.Location = new System.Drawing.Point(32, 360);
			this.rdoSingle.Name = "rdoSingle";
			this.rdoSingle.Size = new System.Drawing.Size(227, 17);
			this.rdoSingle.TabIndex = 6;
			this.rdoSingle.TabStop = true;
			this.rdoSingle.Text = "Create a single template for each computer";
			this.rdoSingle.UseVisualStyleBackColor = true;
			this.rdoSingle.CheckedChanged += new System.EventHandler(this.rdoSingle_CheckedChanged);
			// 
			// rdoMultiple
			// 
			this.rdoMultiple.AutoSize = true;
			this.rdoMultiple.Location = new System.Drawing.Point(32, 384);
			this.rdoMultiple.Name = "rdoMultiple";
			this.rdoMultiple.Size = new System.Drawing.Size(203, 17);
			this.rdoMultiple.TabIndex = 7;
			this.rdoMultiple.TabStop = true;
			this.rdoMultiple.Text = "Create a template for each disk/share";
			this.rdoMultiple.UseVisualStyleBackColor = true;
			this.rdoMultiple.CheckedChanged += new System.EventHandler(this.rdoMultiple_CheckedChanged);
			// 
			// TemplateWizardPageCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.rdoMultiple);
			this.Controls.Add(this.rdoSingle);
			this.Controls.Add(this.selectHostGroupsCtrl);
			this.Controls.Add(this.cbxTemplateTypes);
			this.Controls.Add(this.lblTemplateType);
			this.Controls.Add(this.lblTemplateGroup);
			this.Controls.Add(this.lblHostGroups);
			this.Controls.Add(this.selectTemplateGroupCtrl);
			this.Description = "Use the controls below to configure the host groups to assign to the imported comp" +
"uters, the template type to create (e.g. Disk Space) and the template group to as" +
"sign the new templates.";
			this.Name = "TemplateWizardPageCtrl";
			this.Title = "Object Assignments";
			this.Controls.SetChildIndex(this.selectTemplateGroupCtrl, 0);
			this.Controls.SetChildIndex(this.lblHostGroups, 0);
			this.Controls.SetChildIndex(this.lblTemplateGroup, 0);
			this.Controls.SetChildIndex(this.lblTemplateType, 0);
			this.Controls.SetChildIndex(this.cbxTemplateTypes, 0);
			this.Controls.SetChildIndex(this.selectHostGroupsCtrl, 0);
			this.Controls.SetChildIndex(this.rdoSingle, 0);
			this.Controls.SetChildIndex(this.rdoMultiple, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
