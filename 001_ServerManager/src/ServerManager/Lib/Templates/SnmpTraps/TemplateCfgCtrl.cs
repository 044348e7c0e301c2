/*
 * Provides the editor panel for one or more SNMP trap templates at once. Setting Value or Values
 * stores the configs, picks out those whose type settings are SnmpTrapTemplateCfg, and fills the
 * controls from them. The fill happens while the initialized flag is down, so it does not echo
 * back as edits. After that, each change in a text box or check box is written to every selected
 * trap config and reported through OnValueChanged. ValidateConfiguration checks each config and
 * switches to the tab holding the failing setting before it throws.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;

using ServerManager.Lib.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Actions;

namespace ServerManager.Lib.Templates.SnmpTraps
{
	public class TemplateCfgCtrl : BaseTemplateCfgCtrl
	{
		/// <summary>
		/// False while PopulateControls writes into the controls. The change handlers return early
		/// in that state, so loading neither overwrites configs nor raises change events.
		/// </summary>
		bool initialized = false;

		#region Visual Component

		private System.ComponentModel.IContainer components;
		private Label lblOIDHdr;
		private CBTextBox txtOid;
		private Label lblOid;
		private Label lblName;
		private CBTextBox txtName;
		private TabControl tabCtrl;
		private TabPage tpGeneral;
		private TabPage tpFunction;
		private TabPage tpActions;
		private CheckBox chkOnlyFireWhenSiblingsAreOK;
		private ActionsCfgCtrl triggerActionsCtrl;
		private System.Windows.Forms.Label lblTriggerActions;
		private PictureBox pictureBox2;
		private PictureBox picError;
		private Label label1;
		private ActionsCfgCtrl errorActionsCtrl;
		private TabPage tpAdvanced;
		private AdvancedCtrl advancedCtrl;
		private GeneralRealTimeCtrl generalCtrl;
		private CheckBox chkRecurse;

		public TemplateCfgCtrl()
		{
			InitializeComponent();
		}

		#endregion /Constructor

		#region BaseCfg Methods

		/// <summary>
		/// Hands the same data set on to both action editors and to the advanced panel.
		/// </summary>
		public override void Initialize(Dats dats)
		{
			base.Initialize(dats);

			triggerActionsCtrl.Initialize(dats);
			errorActionsCtrl.Initialize(dats);
			advancedCtrl.Initialize(dats);
		}
		
		#endregion /BaseCfg Methods

		#region ISettings Members

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override List<TemplateCfg> Values
		{
			get
			{
				return cfgs;
			}
			set
			{
				base.Values = value;
				// The base class stores the list first. Initialize then rebuilds the trap list and
				// refreshes the controls from it.
				Initialize();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override TemplateCfg Value
		{
			set
			{
				base.Value = value;
				Initialize();
			}
		}
		
		#endregion /ISettings Members

		#region Properties

		List<SnmpTrapTemplateCfg> typeCfgs = new List<SnmpTrapTemplateCfg>();

		#endregion /Properties

		#region Initialize

		private void Initialize()
		{
			// Configs of other template types are skipped, so edits on the Monitor tab reach only
			// SNMP trap configs.
			var q = from i in cfgs where i.BaseCfg is SnmpTrapTemplateCfg select i.BaseCfg as SnmpTrapTemplateCfg;
			typeCfgs = q.ToList();

			initialized = false;

			PopulateControls();

			initialized = true;
		}
		
		#endregion /Initialize

		#region Events

		void OnValueChanged(object sender, EventArgs e)
		{
			OnValueChanged();
		}

		private void txtOid_TextChanged(object sender, EventArgs e)
		{
			if (!initialized)
			{
				return;
			}

			// Every selected config gets the same text, so with several templates open a single
			// edit sets them all.
			try
			{
				foreach (SnmpTrapTemplateCfg typeCfg in typeCfgs)
				{
					typeCfg.Oid = txtOid.Text;
				}

				OnValueChanged(this, e);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void txtName_TextChanged(object sender, EventArgs e)
		{
			if (!initialized)
			{
				return;
			}

			try
			{
				foreach (SnmpTrapTemplateCfg typeCfg in typeCfgs)
				{
					typeCfg.Name = txtName.Text;
				}

				OnValueChanged(this, e);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void chkOnlyFireWhenSiblingsAreOK_CheckStateChanged(object sender, EventArgs e)
		{
			if (!initialized)
			{
				return;
			}

			try
			{
				foreach (SnmpTrapTemplateCfg typeCfg in typeCfgs)
				{
					// Only Checked and Unchecked change the setting. Any other state, such as
					// Indeterminate, leaves each config as it was.
					switch (chkOnlyFireWhenSiblingsAreOK.CheckState)
					{
						case CheckState.Checked:
							typeCfg.OnlyFireWhenSiblingsAreOK = true;
							break;

						case CheckState.Unchecked:
							typeCfg.OnlyFireWhenSiblingsAreOK = false;
							break;
					}
				}

				OnValueChanged();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void chkRecurse_CheckStateChanged(object sender, EventArgs e)
		{
			if (!initialized)
			{
				return;
			}

			try
			{
				foreach (SnmpTrapTemplateCfg typeCfg in typeCfgs)
				{
					switch (chkRecurse.CheckState)
					{
						case CheckState.Checked:
							typeCfg.Recurse = true;
							break;
						
						case CheckState.Unchecked:
							typeCfg.Recurse = false;
							break;
					}
				}

				OnValueChanged();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		#endregion /Events

		#region Public Methods

		/// <summary>
		/// Stops at the first config that fails. General checks run before monitor checks, and the
		/// tab for the failing part is shown before the error is rethrown as a
		/// TemplateValidationException naming that config.
		/// </summary>
		public override void ValidateConfiguration()
		{
			foreach (TemplateCfg cfg in cfgs)
			{
				try
				{
					cfg.ValidateGeneral();
				}
				catch (Exception ex)
				{
					tabCtrl.SelectedTab = tpGeneral;
					throw new TemplateValidationException(cfg, ex.Message);
				}

				try
				{
					cfg.BaseCfg.ValidateMonitor();
				}
				catch (Exception ex)
				{
					tabCtrl.SelectedTab = tpFunction;
					throw new TemplateValidationException(cfg, ex.Message);
				}
			}
		}
		
		#endregion /Public Methods

		#region Private Methods

		private void PopulateControls()
		{
			// The general and advanced panels take the full config list, while the other controls
			// are filled from the trap configs only.
			generalCtrl.Values = cfgs;

			// SetTextBox and SetCheckBox receive one value for each selected trap config.
			CBControl.SetTextBox(typeCfgs.Select(i => i.Oid).ToList(), txtOid);
			CBControl.SetTextBox(typeCfgs.Select(i => i.Name).ToList(), txtName);
			
			CBControl.SetCheckBox(typeCfgs.Select(i => i.Recurse).ToList(), chkRecurse);

			var q1 = typeCfgs.Select(i => i.TriggerActionsCfg);
			triggerActionsCtrl.Values = q1.ToList();

			var q2 = typeCfgs.Select(i => i.ErrorActionsCfg);
			errorActionsCtrl.Values = q2.ToList();

			CBControl.SetCheckBox(typeCfgs.Select(i => i.OnlyFireWhenSiblingsAreOK).ToList(), chkOnlyFireWhenSiblingsAreOK);

			advancedCtrl.Values = base.Values;
		}
		
		#endregion /Private Methods

		#region Disposal

		protected override void Dispose(bool disposing)
		{
			// Frees the designer's component container before the base disposal runs.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#endregion /Disposal

		#region Component Designer generated code

		/// <summary>
		/// Designer layout: the text boxes and check boxes feed their own handlers, while the
		/// general panel and both action editors report through OnValueChanged. The advanced panel
		/// has no change handler wired here.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblOIDHdr = new System.Windows.Forms.Label();
			this.txtOid = new ServerManager.Lib.Forms.CBTextBox();
			this.lblOid = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new ServerManager.Lib.Forms.CBTextBox();
			this.tabCtrl = new System.Windows.Forms.TabControl();
			this.tpGeneral = new System.Windows.Forms.TabPage();
			this.generalCtrl = new ServerManager.Lib.Templates.GeneralRealTimeCtrl();
			this.tpFunction = new System.Windows.Forms.TabPage();
			this.chkRecurse = new System.Windows.Forms.CheckBox();
			this.tpActions = new System.Windows.Forms.TabPage();
			this.chkOnlyFireWhenSiblingsAreOK = new System.Windows.Forms.CheckBox();
			this.triggerActionsCtrl = new ServerManager.Lib.Actions.ActionsCfgCtrl();
			this.lblTriggerActions = new System.Windows.Forms.Label();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.picError = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.errorActionsCtrl = new ServerManager.Lib.Actions.ActionsCfgCtrl();
			this.tpAdvanced = new System.Windows.Forms.TabPage();
			this.advancedCtrl = new ServerManager.Lib.Templates.AdvancedCtrl();
			this.tabCtrl.SuspendLayout();
			this.tpGeneral.SuspendLayout();
			this.tpFunction.SuspendLayout();
			this.tpActions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picError)).BeginInit();
			this.tpAdvanced.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblOIDHdr
			// 
			this.lblOIDHdr.AutoSize = true;
			this.lblOIDHdr.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblOIDHdr.Location = new System.Drawing.Point(20, 16);
			this.lblOIDHdr.Name = "lblOIDHdr";
			this.lblOIDHdr.Size = new System.Drawing.Size(95, 14);
			this.lblOIDHdr.TabIndex = 0;
			this.lblOIDHdr.Text = "Object Identifier";
			// 
			// txtOid
			// 
			this.txtOid.Location = new System.Drawing.Point(116, 40);
			this.txtOid.Name = "txtOid";
			this.txtOid.Size = new System.Drawing.Size(348, 20);
			this.txtOid.TabIndex = 2;
			this.txtOid.TextChanged += new System.EventHandler(this.txtOid_TextChanged);
			// 
			// lblOid
			// 
			this.lblOid.AutoSize = true;
			this.lblOid.Location = new System.Drawing.Point(83, 43);
			this.lblOid.Name = "lblOid";
			this.lblOid.Size = new System.Drawing.Size(29, 13);
			this.lblOid.TabIndex = 1;
			this.lblOid.Text = "OID:";
			// 
			// lblName
			// 
			this.lblName.AutoSize = true;
			this.lblName.Location = new System.Drawing.Point(39, 67);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(73, 13);
			this.lblName.TabIndex = 3;
			this.lblName.Text = "Display name:";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(116, 64);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(348, 20);
			this.txtName.TabIndex = 4;
			this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
			// 
			// tabCtrl
			// 
			this.tabCtrl.Controls.Add(this.tpGeneral);
			this.tabCtrl.Controls.Add(this.tpFunction);
			this.tabCtrl.Controls.Add(this.tpActions);
			this.tabCtrl.Controls.Add(this.tpAdvanced);
			this.tabCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabCtrl.Location = new System.Drawing.Point(0, 0);
			this.tabCtrl.Name = "tabCtrl";
			this.tabCtrl.SelectedIndex = 0;
			this.tabCtrl.Size = new System.Drawing.Size(640, 480);
			this.tabCtrl.TabIndex = 7;
			// 
			// tpGeneral
			// 
			this.tpGeneral.Controls.Add(this.generalCtrl);
			this.tpGeneral.Location = new System.Drawing.Point(4, 22);
			this.tpGeneral.Name = "tpGeneral";
			this.tpGeneral.Padding = new System.Windows.Forms.Padding(3);
			this.tpGeneral.Size = new System.Drawing.Size(632, 454);
			this.tpGeneral.TabIndex = 0;
			this.tpGeneral.Text = "General";
			this.tpGeneral.UseVisualStyleBackColor = true;
			// 
			// generalCtrl
			// 
			this.generalCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.generalCtrl.Location = new System.Drawing.Point(16, 15);
			this.generalCtrl.Name = "generalCtrl";
			this.generalCtrl.Size = new System.Drawing.Size(600, 424);
			this.generalCtrl.TabIndex = 2;
			this.generalCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// tpFunction
			// 
			this.tpFunction.Controls.Add(this.chkRecurse);
			this.tpFunction.Controls.Add(this.txtName);
			this.tpFunction.Controls.Add(this.lblOIDHdr);
			this.tpFunction.Controls.Add(this.lblName);
			this.tpFunction.Controls.Add(this.txtOid);
			this.tpFunction.Controls.Add(this.lblOid);
			this.tpFunction.Location = new System.Drawing.Point(4, 22);
			this.tpFunction.Name = "tpFunction";
			this.tpFunction.Padding = new System.Windows.Forms.Padding(3);
			this.tpFunction.Size = new System.Drawing.Size(632, 454);
			this.tpFunction.TabIndex = 5;
			this.tpFunction.Text = "Monitor";
			this.tpFunction.UseVisualStyleBackColor = true;
			// 
			// chkRecurse
			// 
			this.chkRecurse.AutoSize = true;
			this.chkRecurse.Location = new System.Drawing.Point(120, 96);
			this.chkRecurse.Name = "chkRecurse";
			this.chkRecurse.Size = new System.Drawing.Size(132, 17);
			this.chkRecurse.TabIndex = 5;
			this.chkRecurse.Text = "Trigger child OID traps";
			this.chkRecurse.UseVisualStyleBackColor = true;
			this.chkRecurse.CheckStateChanged += new System.EventHandler(this.chkRecurse_CheckStateChanged);
			// 
			// tpActions
			// 
			this.tpActions.Controls.Add(this.chkOnlyFireWhenSiblingsAreOK);
			this.tpActions.Controls.Add(this.triggerActionsCtrl);
			this.tpActions.Controls.Add(this.lblTriggerActions);
			this.tpActions.Controls.Add(this.pictureBox2);
			this.tpActions.Controls.Add(this.picError);
			this.tpActions.Controls.Add(this.label1);
			this.tpActions.Controls.Add(this.errorActionsCtrl);
			this.tpActions.Location = new System.Drawing.Point(4, 22);
			this.tpActions.Name = "tpActions";
			this.tpActions.Padding = new System.Windows.Forms.Padding(3);
			this.tpActions.Size = new System.Drawing.Size(632, 454);
			this.tpActions.TabIndex = 7;
			this.tpActions.Text = "Actions";
			this.tpActions.UseVisualStyleBackColor = true;
			// 
			// chkOnlyFireWhenSiblingsAreOK
			// 
			this.chkOnlyFireWhenSiblingsAreOK.AutoSize = true;
			this.chkOnlyFireWhenSiblingsAreOK.Location = new System.Drawing.Point(16, 392);
			this.chkOnlyFireWhenSiblingsAreOK.Name = "chkOnlyFireWhenSiblingsAreOK";
			this.chkOnlyFireWhenSiblingsAreOK.Size = new System.Drawing.Size(264, 17);
			this.chkOnlyFireWhenSiblingsAreOK.TabIndex = 4;
			this.chkOnlyFireWhenSiblingsAreOK.Text = "&Only fire error actions when sibling monitors are OK";
			this.chkOnlyFireWhenSiblingsAreOK.UseVisualStyleBackColor = true;
			this.chkOnlyFireWhenSiblingsAreOK.CheckStateChanged += new System.EventHandler(this.chkOnlyFireWhenSiblingsAreOK_CheckStateChanged);
			// 
			// triggerActionsCtrl
			// 
			this.triggerActionsCtrl.Location = new System.Drawing.Point(16, 40);
			this.triggerActionsCtrl.Name = "triggerActionsCtrl";
			this.triggerActionsCtrl.Size = new System.Drawing.Size(264, 152);
			this.triggerActionsCtrl.TabIndex = 1;
			this.triggerActionsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// lblTriggerActions
			// 
			this.lblTriggerActions.AutoSize = true;
			this.lblTriggerActions.Location = new System.Drawing.Point(40, 19);
			this.lblTriggerActions.Name = "lblTriggerActions";
			this.lblTriggerActions.Size = new System.Drawing.Size(60, 13);
			this.lblTriggerActions.TabIndex = 0;
			this.lblTriggerActions.Text = "On Trigger:";
			// 
			// pictureBox2
			// 
			this.pictureBox2.Image = global::ServerManager.Lib.Properties.Resources.critical_alpha;
			this.pictureBox2.Location = new System.Drawing.Point(16, 16);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(16, 16);
			this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox2.TabIndex = 34;
			this.pictureBox2.TabStop = false;
			// 
			// picError
			// 
			this.picError.Image = global::ServerManager.Lib.Properties.Resources.error_alpha;
			this.picError.Location = new System.Drawing.Point(16, 216);
			this.picError.Name = "picError";
			this.picError.Size = new System.Drawing.Size(16, 16);
			this.picError.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picError.TabIndex = 30;
			this.picError.TabStop = false;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(40, 219);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(240, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "On Error:";
			// 
			// errorActionsCtrl
			// 
			this.errorActionsCtrl.Location = new System.Drawing.Point(16, 240);
			this.errorActionsCtrl.Name = "errorActionsCtrl";
			this.errorActionsCtrl.Size = new System.Drawing.Size(264, 152);
			this.errorActionsCtrl.TabIndex = 3;
			this.errorActionsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// tpAdvanced
			// 
			this.tpAdvanced.Controls.Add(this.advancedCtrl);
			this.tpAdvanced.Location = new System.Drawing.Point(4, 22);
			this.tpAdvanced.Name = "tpAdvanced";
			this.tpAdvanced.Padding = new System.Windows.Forms.Padding(3);
			this.tpAdvanced.Size = new System.Drawing.Size(632, 454);
			this.tpAdvanced.TabIndex = 9;
			this.tpAdvanced.Text = "Advanced";
			this.tpAdvanced.UseVisualStyleBackColor = true;
			// 
			// advancedCtrl
			// 
			this.advancedCtrl.Location = new System.Drawing.Point(16, 16);
			this.advancedCtrl.Name = "advancedCtrl";
			this.advancedCtrl.Size = new System.Drawing.Size(592, 208);
			this.advancedCtrl.TabIndex = 0;
			// 
			// TemplateCfgCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabCtrl);
			this.Name = "TemplateCfgCtrl";
			this.Size = new System.Drawing.Size(640, 480);
			this.tabCtrl.ResumeLayout(false);
			this.tpGeneral.ResumeLayout(false);
			this.tpFunction.ResumeLayout(false);
			this.tpFunction.PerformLayout();
			this.tpActions.ResumeLayout(false);
			this.tpActions.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picError)).EndInit();
			this.tpAdvanced.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion /Component Designer generated code
	}
}
