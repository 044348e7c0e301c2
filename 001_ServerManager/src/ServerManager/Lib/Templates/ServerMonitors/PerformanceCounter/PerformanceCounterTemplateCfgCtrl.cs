/*
 * Editor control for one or more performance-counter monitor templates at once. Values or Value
 * stores the TemplateCfg list in cfgs, extracts the PerformanceCounterTemplateCfg settings into
 * typeCfgs, and fills the controls while initialized is false so the handlers ignore the load.
 * After that, each edit writes the new value into every entry of typeCfgs and raises
 * OnValueChanged. Category, instance and counter lists come from the selected host through
 * dats.IpcClient in a cascade: a category change clears and refetches instances and counters, an
 * instance change refetches counters, and a counter choice fetches the live reading into the value
 * box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.PerformanceCounter;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Templates.ServerMonitors.PerformanceCounter
{
	public class PerformanceCounterTemplateCfgCtrl : BaseServerMonitorTemplateCfgCtrl
	{
		private System.ComponentModel.IContainer components = null;
		private SelectHostCtrl2 selectHostCtrl;
		private System.Windows.Forms.ComboBox cbxOperand;
		private CBTextBox txtValue;
		private System.Windows.Forms.Label lblOperand;
		private System.Windows.Forms.CheckBox chkTrigger;
		private System.Windows.Forms.Panel pnlThreshold;
		private System.Windows.Forms.ComboBox cbxCategory;
		private System.Windows.Forms.Label lblCategory;
		private System.Windows.Forms.Label lblCounter;
		private System.Windows.Forms.ComboBox cbxCounter;
		private System.Windows.Forms.Label lblInstance;
		private System.Windows.Forms.ComboBox cbxInstance;
		private System.Windows.Forms.Label lblValue;

		/// <summary>
		/// The type-specific settings for every edited template; handlers write to all of them, so
		/// a multi-selection receives the same value.
		/// </summary>
		private List<PerformanceCounterTemplateCfg> typeCfgs = new List<PerformanceCounterTemplateCfg>();

		public PerformanceCounterTemplateCfgCtrl()
		{
			InitializeComponent();

			selectHostCtrl.AssignClicked += AssignClicked;
			selectHostCtrl.ValueChanged += SelectedHostChanged;
		}

		public override void Initialize(Dat.Dats dats)
		{
			base.Initialize(dats);
			// Initialize must run before any Populate method, since those reach the host through
			// dats.IpcClient.
			selectHostCtrl.Initialize(dats);
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override List<TemplateCfg> Values
		{
			get { return cfgs; }
			set
			{
				if (value == null)
				{
					cfgs = new List<TemplateCfg>();
				}
				else
				{
					cfgs = value;
				}

				// Entries whose BaseCfg is another monitor type stay in cfgs but are left out of
				// typeCfgs, so edits never reach them.
				IEnumerable<PerformanceCounterTemplateCfg> performanceCfgs = cfgs.Where(i => i.BaseCfg is PerformanceCounterTemplateCfg).Select(i => i.BaseCfg as PerformanceCounterTemplateCfg);
				typeCfgs = performanceCfgs.ToList();

				// Handlers that check initialized (category, instance, counter, operand, trigger,
				// value) skip the writes that loading the controls would otherwise cause.
				initialized = false;
				PopulateControls();
				initialized = true;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override TemplateCfg Value
		{
			get { return cfgs != null && cfgs.Count > 0 ? cfgs[0] : null; }
			set
			{
				cfgs = new List<TemplateCfg>();

				if (value != null)
				{
					cfgs.Add(value);
				}

				IEnumerable<PerformanceCounterTemplateCfg> performanceCfgs = cfgs.Where(i => i.BaseCfg is PerformanceCounterTemplateCfg).Select(i => i.BaseCfg as PerformanceCounterTemplateCfg);
				typeCfgs = performanceCfgs.ToList();

				initialized = false;
				PopulateControls();
				initialized = true;
			}
		}

		private void selectHostCtrl_ValueChanged(object sender, HostCfg hostCfg)
		{
			try
			{
				SetWaitCursor();
				// Only the category list is refreshed here; instance and counter lists change when
				// a category is chosen.
				PopulateCategories();
			}
			catch (Exception ee)
			{
				CBMessageBox.Show(ee);
			}
			SetDefaultCursor();
		}

		private void selectHostCtrl_TestClicked(object sender, HostCfg hostCfg)
		{
			try
			{
				// Testing runs one real monitor with cfgs[0], so it refuses a multi-template
				// selection instead of testing only the first.
				if (typeCfgs.Count > 1)
				{
					throw new Exception(Properties.Resources.STR_SELECT_SINGLE_TEMPLATE);
				}

				SetWaitCursor();
				TemplateCfg templateCfg = cfgs[0];
				PerformanceCounterMonitor monitor = new PerformanceCounterMonitor(hostCfg, templateCfg, DateTime.Now, null);
				// The monitor runs with no observer; only an OK result goes to OnTestComplete, and
				// any other state becomes an alert status line.
				MonitorResult result = monitor.Execute(false, false, false);

				if (result.MonitorState == MonitorStates.OK)
				{
					OnTestComplete(result, templateCfg, hostCfg);
				}
				else
				{
					Status(Priority.Alert, result.Message);
				}
			}
			catch (Exception ee)
			{
				CBMessageBox.Show(ee);
			}
			SetDefaultCursor();
		}

		private void cbxCategory_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// Returning before SetWaitCursor means the cursor restore below has nothing to
				// undo.
				if (!initialized) return;

				SetWaitCursor();
				foreach (PerformanceCounterTemplateCfg typeCfg in typeCfgs)
				{
					typeCfg.Category = cbxCategory.Text;
					// Instance and counter belong to the old category, so they are cleared in each
					// config and in the boxes before the new lists are fetched.
					typeCfg.Instance = null;
					typeCfg.Counter = null;
				}
				cbxInstance.Text = null;
				cbxInstance.Items.Clear();
				cbxCounter.Text = null;
				cbxCounter.Items.Clear();
				PopulateInstances();
				PopulateCounters();
				OnValueChanged(sender, e);
			}
			catch (Exception ee)
			{
				CBMessageBox.Show(ee);
			}
			SetDefaultCursor();
		}

		private void cbxInstance_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (!initialized) return;

				SetWaitCursor();
				foreach (PerformanceCounterTemplateCfg typeCfg in typeCfgs)
				{
					typeCfg.Instance = cbxInstance.Text;
					// The counter list is fetched per instance, so the counter is cleared and
					// refetched.
					typeCfg.Counter = null;
				}
				cbxCounter.Text = null;
				cbxCounter.Items.Clear();
				PopulateCounters();
				OnValueChanged(sender, e);
			}
			catch (Exception ee)
			{
				CBMessageBox.Show(ee);
			}
			SetDefaultCursor();
		}

		private void cbxCounter_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (!initialized) return;

				SetWaitCursor();
				foreach (PerformanceCounterTemplateCfg typeCfg in typeCfgs)
				{
					typeCfg.Counter = cbxCounter.Text;
				}
				OnValueChanged(sender, e);
				// The current reading is fetched after OnValueChanged; setting txtValue.Text then
				// runs txtValue_TextChanged, which, because initialized is true, stores a parsable
				// reading as every config's Value.
				PopulateCounterValue();
			}
			catch (Exception ee)
			{
				CBMessageBox.Show(ee);
			}
			SetDefaultCursor();
		}

		private void cbxOperand_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (!initialized) return;

				foreach (PerformanceCounterTemplateCfg typeCfg in typeCfgs)
				{
					typeCfg.Operand = cbxOperand.Text;
				}
				OnValueChanged(this, e);
			}
			catch (Exception ee)
			{
				CBMessageBox.Show(ee);
			}
		}

		private void chkTriggerEnabled_CheckStateChanged(object sender, EventArgs e)
		{
			// The panel's enabled state follows the box even during loading, so a loaded template
			// that triggers shows its threshold fields active.
			pnlThreshold.Enabled = chkTrigger.CheckState != CheckState.Unchecked;

			if (!initialized) return;

			try
			{
				foreach (PerformanceCounterTemplateCfg typeCfg in typeCfgs)
				{
					// An indeterminate state matches neither case and leaves each config's Trigger
					// as it is.
					switch (chkTrigger.CheckState)
					{
						case CheckState.Unchecked:
							typeCfg.Trigger = false;
							break;
						case CheckState.Checked:
							typeCfg.Trigger = true;
							break;
					}
				}
				OnValueChanged(this, e);
			}
			catch (Exception ee)
			{
				CBMessageBox.Show(ee);
			}
		}

		private void txtValue_TextChanged(object sender, EventArgs e)
		{
			try
			{
				if (!initialized) return;

				float f;
				// Text that does not parse as a float, such as an empty box or a partly typed
				// "1e", is ignored, so the configs keep their last parsed value and no change is
				// raised.
				if (float.TryParse(txtValue.Text, out f))
				{
					foreach (PerformanceCounterTemplateCfg typeCfg in typeCfgs)
					{
						typeCfg.Value = f;
					}
					OnValueChanged(this, e);
				}
			}
			catch(Exception ee)
			{
				CBMessageBox.Show(ee);
			}
		}

		/// <summary>
		/// Order matters: the boxes get their texts first, then the host selector its value, then
		/// the lists, because PopulateInstances and PopulateCounters read cbxCategory.Text and
		/// cbxInstance.Text.
		/// </summary>
		private void PopulateControls()
		{
			CBControl.SetComboBox(typeCfgs.Select(i => i.Category).ToList(), cbxCategory);
			CBControl.SetComboBox(typeCfgs.Select(i => i.Instance).ToList(), cbxInstance);
			CBControl.SetComboBox(typeCfgs.Select(i => i.Counter).ToList(), cbxCounter);
			CBControl.SetComboBox(typeCfgs.Select(i => i.Operand).ToList(), cbxOperand);
			CBControl.SetCheckBox(typeCfgs.Select(i => i.Trigger).ToList(), chkTrigger);
			CBControl.SetTextBox(typeCfgs.Select(i => i.Value.ToString()).ToList(), txtValue);
			selectHostCtrl.SetValue(cfgs);
			PopulateCategories();
			PopulateInstances();
			PopulateCounters();
		}

		private void PopulateCategories()
		{
			// A host selector that throws or has no host leaves the list as it is, and no error
			// reaches the user.
			HostCfg hostCfg;
			try
			{
				hostCfg = selectHostCtrl.Value;
			}
			catch (Exception)
			{
				return;
			}

			if (hostCfg == null) return;

			cbxCategory.Items.Clear();

			string[] categories = dats.IpcClient.GetPerformanceCounterCategories(hostCfg);

			cbxCategory.Items.AddRange(categories);
		}

		private void PopulateInstances()
		{
			// Unlike PopulateCategories, this clears first, so a missing host or an empty category
			// still leaves an empty list.
			cbxInstance.Items.Clear();

			HostCfg hostCfg;
			try
			{
				hostCfg = selectHostCtrl.Value;
			}
			catch (Exception)
			{
				return;
			}

			if (hostCfg == null) return;

			string category = cbxCategory.Text;
			if (string.IsNullOrEmpty(category)) return;

			string[] instances = dats.IpcClient.GetPerformanceCounterInstances(hostCfg, category);

			if (instances.Length == 0) return;

			cbxInstance.Items.AddRange(instances);
		}

		private void PopulateCounters()
		{
			cbxCounter.Items.Clear();

			HostCfg hostCfg;
			try
			{
				hostCfg = selectHostCtrl.Value;
			}
			catch (Exception)
			{
				return;
			}

			if (hostCfg == null) return;

			string category = cbxCategory.Text;
			if (string.IsNullOrEmpty(category)) return;

			string[] counters = dats.IpcClient.GetPerformanceCounters(hostCfg, category, cbxInstance.Text);

			cbxCounter.Items.AddRange(counters);
		}

		/// <summary>
		/// Unlike the other Populate methods, this throws when category or counter is empty; the
		/// message reaches the user through the counter handler's catch.
		/// </summary>
		private void PopulateCounterValue()
		{
			HostCfg hostCfg;
			try
			{
				hostCfg = selectHostCtrl.Value;
			}
			catch (Exception)
			{
				return;
			}

			if (hostCfg == null) return;

			string category = cbxCategory.Text;
			if (string.IsNullOrEmpty(category))
			{
				throw new Exception("Please select a category.");
			}

			string instance = cbxInstance.Text;

			string counter = cbxCounter.Text;
			if (string.IsNullOrEmpty(counter))
			{
				throw new Exception("Please select a counter.");
			}

			float value = dats.IpcClient.GetPerformanceCounterValue(hostCfg, category, instance, counter);
			txtValue.Text = value.ToString();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: the threshold panel starts disabled, the operand list is a fixed
		/// drop-down of six comparison strings, and the event handlers are wired here.
		/// </summary>
		private void InitializeComponent()
		{
			this.selectHostCtrl = new SelectHostCtrl2();
			this.cbxOperand = new System.Windows.Forms.ComboBox();
			this.txtValue = new CBTextBox();
			this.lblOperand = new System.Windows.Forms.Label();
			this.chkTrigger = new System.Windows.Forms.CheckBox();
			this.pnlThreshold = new System.Windows.Forms.Panel();
			this.lblValue = new System.Windows.Forms.Label();
			this.cbxCategory = new System.Windows.Forms.ComboBox();
			this.lblCategory = new System.Windows.Forms.Label();
			this.lblCounter = new System.Windows.Forms.Label();
			this.cbxCounter = new System.Windows.Forms.ComboBox();
			this.lblInstance = new System.Windows.Forms.Label();
			this.cbxInstance = new System.Windows.Forms.ComboBox();
			this.pnlThreshold.SuspendLayout();
			this.SuspendLayout();
			// 
			// selectHostCtrl
			// 
			this.selectHostCtrl.Location = new System.Drawing.Point(8, 8);
			this.selectHostCtrl.Name = "selectHostCtrl";
			this.selectHostCtrl.Size = new System.Drawing.Size(448, 40);
			this.selectHostCtrl.TabIndex = 0;
			this.selectHostCtrl.ValueChanged += new SelectHostCtrl2.ValueChangedDelegate(this.selectHostCtrl_ValueChanged);
			this.selectHostCtrl.TestClicked += new SelectHostCtrl2.TestClickedDelegate(this.selectHostCtrl_TestClicked);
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
			this.cbxOperand.Location = new System.Drawing.Point(88, 0);
			this.cbxOperand.Name = "cbxOperand";
			this.cbxOperand.Size = new System.Drawing.Size(232, 21);
			this.cbxOperand.TabIndex = 1;
			this.cbxOperand.SelectedIndexChanged += new System.EventHandler(this.cbxOperand_SelectedIndexChanged);
			// 
			// txtValue
			// 
			this.txtValue.Location = new System.Drawing.Point(88, 24);
			this.txtValue.Multiline = true;
			this.txtValue.Name = "txtValue";
			this.txtValue.Size = new System.Drawing.Size(232, 24);
			this.txtValue.TabIndex = 2;
			this.txtValue.TextChanged += new System.EventHandler(this.txtValue_TextChanged);
			// 
			// lblOperand
			// 
			this.lblOperand.AutoSize = true;
			this.lblOperand.Location = new System.Drawing.Point(32, 3);
			this.lblOperand.Name = "lblOperand";
			this.lblOperand.Size = new System.Drawing.Size(51, 13);
			this.lblOperand.TabIndex = 0;
			this.lblOperand.Text = "Operand:";
			// 
			// chkTrigger
			// 
			this.chkTrigger.AutoSize = true;
			this.chkTrigger.Location = new System.Drawing.Point(88, 152);
			this.chkTrigger.Name = "chkTrigger";
			this.chkTrigger.Size = new System.Drawing.Size(96, 17);
			this.chkTrigger.TabIndex = 7;
			this.chkTrigger.Text = "Trigger actions";
			this.chkTrigger.UseVisualStyleBackColor = true;
			this.chkTrigger.CheckStateChanged += new System.EventHandler(this.chkTriggerEnabled_CheckStateChanged);
			// 
			// pnlThreshold
			// 
			this.pnlThreshold.Controls.Add(this.lblValue);
			this.pnlThreshold.Controls.Add(this.lblOperand);
			this.pnlThreshold.Controls.Add(this.txtValue);
			this.pnlThreshold.Controls.Add(this.cbxOperand);
			this.pnlThreshold.Enabled = false;
			this.pnlThreshold.Location = new System.Drawing.Point(0, 176);
			this.pnlThreshold.Name = "pnlThreshold";
			this.pnlThreshold.Size = new System.Drawing.Size(440, 48);
			this.pnlThreshold.TabIndex = 8;
			// 
			// lblValue
			// 
			this.lblValue.AutoSize = true;
			this.lblValue.Location = new System.Drawing.Point(46, 27);
			this.lblValue.Name = "lblValue";
			this.lblValue.Size = new System.Drawing.Size(37, 13);
			this.lblValue.TabIndex = 3;
			this.lblValue.Text = "Value:";
			// 
			// cbxCategory
			// 
			this.cbxCategory.FormattingEnabled = true;
			this.cbxCategory.Location = new System.Drawing.Point(88, 72);
			this.cbxCategory.Name = "cbxCategory";
			this.cbxCategory.Size = new System.Drawing.Size(232, 21);
			this.cbxCategory.TabIndex = 2;
			this.cbxCategory.SelectedIndexChanged += new System.EventHandler(this.cbxCategory_SelectedIndexChanged);
			// 
			// lblCategory
			// 
			this.lblCategory.AutoSize = true;
			this.lblCategory.Location = new System.Drawing.Point(31, 75);
			this.lblCategory.Name = "lblCategory";
			this.lblCategory.Size = new System.Drawing.Size(52, 13);
			this.lblCategory.TabIndex = 1;
			this.lblCategory.Text = "Category:";
			// 
			// lblCounter
			// 
			this.lblCounter.AutoSize = true;
			this.lblCounter.Location = new System.Drawing.Point(31, 123);
			this.lblCounter.Name = "lblCounter";
			this.lblCounter.Size = new System.Drawing.Size(47, 13);
			this.lblCounter.TabIndex = 5;
			this.lblCounter.Text = "Counter:";
			// 
			// cbxCounter
			// 
			this.cbxCounter.FormattingEnabled = true;
			this.cbxCounter.Location = new System.Drawing.Point(88, 120);
			this.cbxCounter.Name = "cbxCounter";
			this.cbxCounter.Size = new System.Drawing.Size(232, 21);
			this.cbxCounter.TabIndex = 6;
			this.cbxCounter.SelectedIndexChanged += new System.EventHandler(this.cbxCounter_SelectedIndexChanged);
			// 
			// lblInstance
			// 
			this.lblInstance.AutoSize = true;
			this.lblInstance.Location = new System.Drawing.Point(32, 99);
			this.lblInstance.Name = "lblInstance";
			this.lblInstance.Size = new System.Drawing.Size(51, 13);
			this.lblInstance.TabIndex = 3;
			this.lblInstance.Text = "Instance:";
			// 
			// cbxInstance
			// 
			this.cbxInstance.FormattingEnabled = true;
			this.cbxInstance.Location = new System.Drawing.Point(88, 96);
			this.cbxInstance.Name = "cbxInstance";
			this.cbxInstance.Size = new System.Drawing.Size(232, 21);
			this.cbxInstance.TabIndex = 4;
			this.cbxInstance.SelectedIndexChanged += new System.EventHandler(this.cbxInstance_SelectedIndexChanged);
			// 
			// PerformanceCounterTemplateCfgCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cbxInstance);
			this.Controls.Add(this.lblInstance);
			this.Controls.Add(this.cbxCounter);
			this.Controls.Add(this.lblCounter);
			this.Controls.Add(this.lblCategory);
			this.Controls.Add(this.cbxCategory);
			this.Controls.Add(this.pnlThreshold);
			this.Controls.Add(this.chkTrigger);
			this.Controls.Add(this.selectHostCtrl);
			this.Name = "PerformanceCounterTemplateCfgCtrl";
			this.Size = new System.Drawing.Size(640, 480);
			this.pnlThreshold.ResumeLayout(false);
			this.pnlThreshold.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
