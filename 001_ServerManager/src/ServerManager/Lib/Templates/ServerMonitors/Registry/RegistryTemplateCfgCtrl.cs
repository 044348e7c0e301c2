/*
 * Edits one or more registry monitor templates at once: the host selector, key box and attribute
 * list choose what to read, and the value panel sets the operand, expected value and match
 * options. Setting Values or Value keeps only the RegistryTemplateCfg parts and fills the controls
 * with the write-back handlers muted. After that, each edit is written to every such template and
 * OnValueChanged is raised. Attributes are fetched from the host through dats.IpcClient when the
 * list drops down, and choosing one reads the current registry value, whose data type decides
 * which operands and options the value panel offers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Registry;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Registry;
using ServerManager.Lib.Registry.Explorer;

namespace ServerManager.Lib.Templates.ServerMonitors.Registry
{
	public partial class RegistryTemplateCfgCtrl : BaseServerMonitorTemplateCfgCtrl
	{
		#region Member Variables
		/// <summary>
		/// False while PopulateAttributeValueControls fills the value panel, so the panel's
		/// handlers do not write partial state back into the templates.
		/// </summary>
		private bool valueInitialized;
		/// <summary>
		/// Caches the attribute list for the current key; txtKey_TextChanged clears it so the next
		/// drop-down fetches again.
		/// </summary>
		private bool attributesPopulated;
		/// <summary>
		/// Set while the drop-down refills the list, so clearing and re-adding items does not
		/// re-read the registry value.
		/// </summary>
		private bool ignore_cbxAttribute_SelectedIndexChanged;
		/// <summary>
		/// Registry-specific views of the entries in cfgs, rebuilt whenever Values or Value is set;
		/// every edit is applied to each entry.
		/// </summary>
		private List<RegistryTemplateCfg> typeCfgs = new List<RegistryTemplateCfg>();
		#endregion

		#region RegistryTemplate

		public RegistryTemplateCfgCtrl()
		{
			InitializeComponent();

			selectHostCtrl.AssignClicked += new SelectHostCtrl2.AssignClickedDelegate(AssignClicked);
			selectHostCtrl.ValueChanged += new SelectHostCtrl2.ValueChangedDelegate(SelectedHostChanged);
		}

		/// <summary>
		/// Must run before any host lookup, because the fallback HostCfg and the IPC calls below
		/// use dats.
		/// </summary>
		public override void Initialize(Dats dats)
		{
			base.Initialize(dats);

			selectHostCtrl.Initialize(dats);
		}

		#endregion

		#region Properties

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override List<TemplateCfg> Values
		{
			get { return cfgs; }
			set
			{
				// A null list is replaced by an empty one, so later Count checks and queries never
				// see null.
				if (value == null)
					cfgs = new List<TemplateCfg>();
				else
					cfgs = value;

				IEnumerable<RegistryTemplateCfg> cfgQuery = from i in cfgs where i.BaseCfg is RegistryTemplateCfg select i.BaseCfg as RegistryTemplateCfg;
				typeCfgs = cfgQuery.ToList();

				// Filling the controls raises their change events; with initialized false, those
				// events leave the templates untouched.
				initialized = false;
				PopulateControls();
				initialized = true;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override TemplateCfg Value
		{
			// Only the first template is exposed; an empty list gives null.
			get
			{
				if (cfgs != null && cfgs.Count > 0)
					return cfgs[0];

				return null;
			}
			set
			{
				// Replaces the whole selection with at most one template, so a null value leaves
				// the control editing nothing.
				cfgs = new List<TemplateCfg>();
				if (value != null)
					cfgs.Add(value);

				IEnumerable<RegistryTemplateCfg> cfgQuery = from i in cfgs where i.BaseCfg is RegistryTemplateCfg select i.BaseCfg as RegistryTemplateCfg;
				typeCfgs = cfgQuery.ToList();

				initialized = false;
				PopulateControls();
				initialized = true;
			}
		}

		#endregion

		#region UI Event Handlers

		private void btnBrowse_Click(object sender, EventArgs e)
		{
			try
			{
				HostCfg hostCfg = selectHostCtrl.GetSelectedHostCfg();
				if (hostCfg == null)
					throw new Exception(ServerManager.Lib.Properties.Resources.STR_HOST_INVALID_BROWSE);

				// The explorer opens at the key already typed; accepting it sets txtKey, which in
				// turn writes the key into every template.
				ExplorerForm form = new ExplorerForm(hostCfg, txtKey.Text);
				if (System.Windows.Forms.DialogResult.OK == form.ShowDialog(this))
					txtKey.Text = form.Value;
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void selectHostCtrl_TestClicked(object sender, HostCfg hostCfg)
		{
			try
			{
				// A test runs against a single template. With none selected, cfgs[0] throws and
				// the message box reports it.
				if (typeCfgs.Count > 1)
					throw new Exception(Resources.STR_SELECT_SINGLE_TEMPLATE);

				SetWaitCursor();
				TemplateCfg cfg = cfgs[0];
				MonitorResult monitorResult = new RegistryMonitor(hostCfg, cfg, DateTime.Now, null).Execute(false, false, false);
				// Only an OK result is handed to OnTestComplete; any other state is reported as an
				// alert carrying the monitor's message.
				if (monitorResult.MonitorState == MonitorStates.OK)
					OnTestComplete(monitorResult, cfg, hostCfg);
				else
					Status(Priority.Alert, monitorResult.Message);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			SetDefaultCursor();
		}

		private void txtKey_TextChanged(object sender, EventArgs e)
		{
			if (!initialized)
				return;

			try
			{
				foreach (RegistryTemplateCfg cfg in typeCfgs)
					cfg.Key = txtKey.Text;

				OnValueChanged(this, e);

				// The cached attributes belonged to the old key, so the list is emptied and
				// refetched on the next drop-down.
				attributesPopulated = false;
				cbxAttribute.Items.Clear();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void cbxAttribute_DropDown(object sender, EventArgs e)
		{
			ignore_cbxAttribute_SelectedIndexChanged = true;
			bool wasEmpty = cbxAttribute.Items.Count == 0;
			PopulateAttributes();
			ignore_cbxAttribute_SelectedIndexChanged = false;
			// Mono raises DropDown for an empty box without opening its list, so it is opened on the values just fetched.
			if (wasEmpty && cbxAttribute.Items.Count > 0)
				cbxAttribute.DroppedDown = true;
		}

		private void cbxAttribute_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (ignore_cbxAttribute_SelectedIndexChanged)
				return;

			try
			{
				RegistryAttribute attribute = cbxAttribute.SelectedItem as RegistryAttribute;
				if (attribute == null)
				{
					pnlValue.Enabled = false;
					return;
				}

				pnlValue.Enabled = true;

				// While the controls are being populated, the stored value is kept. Only a user's
				// choice reads the live value from the host, falling back to the local machine
				// when the host selector cannot give one.
				if (initialized)
				{
					HostCfg hostCfg;
					try
					{
						hostCfg = selectHostCtrl.Value;
					}
					catch (Exception)
					{
						hostCfg = new HostCfg(dats, Environment.MachineName);
					}

					SetWaitCursor();
					RegistryAttributeValue value = dats.IpcClient.GetRegistryValue(hostCfg, txtKey.Text, attribute);
					// The fetched value is wrapped in a new RegistryAttributeValue, and that
					// single instance is assigned to every template.
					value = new RegistryAttributeValue(value);
					foreach (RegistryTemplateCfg cfg in typeCfgs)
						cfg.Value = value;

					OnValueChanged(this, e);
				}

				PopulateAttributeValueControls();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			SetDefaultCursor();
		}

		private void chkTriggerEnabled_CheckStateChanged(object sender, EventArgs e)
		{
			try
			{
				// Checked and Indeterminate both enable the threshold panel; only Unchecked
				// disables it.
				pnlThreshold.Enabled = (chkTrigger.CheckState != CheckState.Unchecked);

				if (!valueInitialized)
					return;

				foreach (RegistryTemplateCfg cfg in typeCfgs)
				{
					// Indeterminate, shown when templates differ, leaves each template's Trigger
					// as it was.
					switch (chkTrigger.CheckState)
					{
						case CheckState.Unchecked:
							cfg.Trigger = false;
							break;
						case CheckState.Checked:
							cfg.Trigger = true;
							break;
					}
				}

				OnValueChanged(this, e);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void cbxOperand_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// Regular expressions apply only to the substring operands. Choosing any other
				// operand unchecks the box, which writes UseRegEx = false to the templates once
				// the value panel is initialized.
				if (cbxOperand.Text == "Contains" || cbxOperand.Text == "Does Not Contain")
				{
					chkUseRegEx.Enabled = true;
				}
				else
				{
					chkUseRegEx.Checked = false;
					chkUseRegEx.Enabled = false;
				}

				if (!valueInitialized)
					return;

				foreach (RegistryTemplateCfg cfg in typeCfgs)
					cfg.Operand = cbxOperand.Text;

				OnValueChanged(this, e);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void txtValue_TextChanged(object sender, EventArgs e)
		{
			if (!valueInitialized)
				return;

			try
			{
				foreach (RegistryTemplateCfg cfg in typeCfgs)
				{
					// Each template is parsed by its own attribute's data type. For example,
					// MultiString "a\r\nb" becomes {"a", "b"}.
					switch (cfg.Value.Attribute.DataType)
					{
						case RegistryValueKind.String:
						case RegistryValueKind.ExpandString:
							cfg.Value.StrValue = txtValue.Text;
							break;
						case RegistryValueKind.MultiString:
							cfg.Value.StrValues = txtValue.Text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
							break;
						case RegistryValueKind.DWord:
							uint dwordValue;
							// Text that does not parse, such as "12x" or a negative number, leaves
							// the previous DWord or QWord value in place instead of failing.
							if (uint.TryParse(txtValue.Text.Trim(), out dwordValue))
								cfg.Value.UInt32Value = dwordValue;
							break;
						case RegistryValueKind.QWord:
							ulong qwordValue;
							if (ulong.TryParse(txtValue.Text.Trim(), out qwordValue))
								cfg.Value.UInt64Value = qwordValue;
							break;
						case RegistryValueKind.Binary:
							cfg.Value.BinaryValue = ByteHelper.HexStringToBytes(txtValue.Text.Trim());
							break;
						default:
							// Any other registry kind raises NotSupportedException, which is shown
							// in a message box.
							throw new NotSupportedException();
					}
				}

				OnValueChanged(sender, e);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void chkMatchCase_CheckStateChanged(object sender, EventArgs e)
		{
			if (!valueInitialized)
				return;

			try
			{
				foreach (RegistryTemplateCfg cfg in typeCfgs)
				{
					// As with Trigger, the Indeterminate state changes no template.
					switch (chkMatchCase.CheckState)
					{
						case CheckState.Unchecked:
							cfg.MatchCase = false;
							break;
						case CheckState.Checked:
							cfg.MatchCase = true;
							break;
					}
				}

				OnValueChanged(sender, e);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void chkUseRegEx_CheckStateChanged(object sender, EventArgs e)
		{
			if (!valueInitialized)
				return;

			try
			{
				foreach (RegistryTemplateCfg cfg in typeCfgs)
				{
					switch (chkUseRegEx.CheckState)
					{
						case CheckState.Unchecked:
							cfg.UseRegEx = false;
							break;
						case CheckState.Checked:
							cfg.UseRegEx = true;
							break;
					}
				}

				OnValueChanged(sender, e);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		#endregion

		private void PopulateControls()
		{
			// Key first, then the attribute, then the host. Selecting the attribute can fill the
			// value panel, which reads each template's Value.
			CBControl.SetTextBox(typeCfgs.Select(i => i.Key).ToList(), txtKey);
			PopulateAttribute();
			selectHostCtrl.SetValue(cfgs);
		}

		private void PopulateAttribute()
		{
			cbxAttribute.Items.Clear();

			List<RegistryAttribute> attributes = new List<RegistryAttribute>();
			// Duplicates are dropped by Contains. For example, two templates naming the same
			// attribute give a list of one, which is shown and selected; templates naming
			// different attributes leave the box empty.
			foreach (RegistryTemplateCfg cfg in typeCfgs)
			{
				if (cfg.Attribute != null && !attributes.Contains(cfg.Attribute))
					attributes.Add(cfg.Attribute);
			}

			if (attributes.Count == 1)
			{
				cbxAttribute.Items.Add(attributes[0]);
				cbxAttribute.SelectedIndex = 0;
			}
		}

		private void PopulateAttributes()
		{
			try
			{
				if (attributesPopulated)
					return;

				HostCfg hostCfg;
				try
				{
					hostCfg = selectHostCtrl.Value;
				}
				catch (Exception)
				{
					// The host selector throws when it cannot give a host, so the local machine
					// name is used instead.
					hostCfg = new HostCfg(dats, Environment.MachineName);
				}

				try
				{
					SetWaitCursor();
					// The current choice is remembered and restored after the list is replaced
					// with the attributes read from the host.
					RegistryAttribute selected = cbxAttribute.SelectedItem as RegistryAttribute;
					cbxAttribute.Items.Clear();
					cbxAttribute.Items.AddRange(dats.IpcClient.GetRegistryKeyAttributes(hostCfg, txtKey.Text));
					attributesPopulated = true;
					if (selected != null)
						cbxAttribute.SelectedItem = selected;
				}
				catch (Exception ex)
				{
					// OK from the security prompt retries the whole fetch and No rethrows it to
					// the outer message box. Any other answer drops the error and leaves the list
					// unpopulated.
					DialogResult result = hostCfg.HandleSecurityException(ex);
					if (result == DialogResult.OK)
						PopulateAttributes();
					else if (result == DialogResult.No)
						throw;
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			finally
			{
				SetDefaultCursor();
			}
		}

		private void PopulateAttributeValueControls()
		{
			valueInitialized = false;
			try
			{
				// The data-type box is filled from every template; when it ends up empty, the
				// threshold panel is disabled below.
				CBControl.SetTextBox(typeCfgs.Select(i => i.Value.Attribute.DataType.ToString()).ToList(), txtDataType);
				CBControl.SetCheckBox(typeCfgs.Select(i => i.Trigger).ToList(), chkTrigger);

				cbxOperand.Items.Clear();
				txtValue.Text = string.Empty;
				chkMatchCase.Enabled = false;
				chkUseRegEx.Enabled = false;

				if (string.IsNullOrEmpty(txtDataType.Text))
				{
					pnlThreshold.Enabled = false;
				}
				else
				{
					pnlThreshold.Enabled = true;

					if (typeCfgs.Count > 0)
					{
						// Only the first template's data type chooses the operand list. String
						// types also allow Match case; numbers get ordered comparisons; Binary and
						// MultiString allow only equality.
						switch (typeCfgs[0].Value.Attribute.DataType)
						{
							case RegistryValueKind.String:
							case RegistryValueKind.ExpandString:
								chkMatchCase.Enabled = true;
								cbxOperand.Items.AddRange(new string[] { "=", "!=", "Contains", "Does Not Contain" });
								break;
							case RegistryValueKind.DWord:
							case RegistryValueKind.QWord:
								cbxOperand.Items.AddRange(new string[] { "=", "!=", "<", ">", "<=", ">=" });
								break;
							case RegistryValueKind.Binary:
							case RegistryValueKind.MultiString:
								cbxOperand.Items.AddRange(new string[] { "=", "!=" });
								break;
							default:
								throw new NotSupportedException();
						}
					}

					CBControl.SetComboBox(typeCfgs.Select(i => i.Operand).ToList(), cbxOperand);
					CBControl.SetTextBox(typeCfgs.Select(i => i.Value.ToString()).ToList(), txtValue);
					CBControl.SetCheckBox(typeCfgs.Select(i => i.MatchCase).ToList(), chkMatchCase);
					CBControl.SetCheckBox(typeCfgs.Select(i => i.UseRegEx).ToList(), chkUseRegEx);
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			finally
			{
				// Reset in finally, so the value handlers work again even if filling failed.
				valueInitialized = true;
			}
		}
	}
}
