/*
 * A Windows Forms editor for one or more SNMP get monitor configurations. Assigning Values or
 * Value stores the configs and keeps aside those whose BaseCfg is a SnmpGetTemplateCfg. It then
 * refills the controls while initialized is false, so most change handlers skip writing back
 * during the load. After loading, each edit handler copies its control's value into every kept
 * SNMP config and raises OnValueChanged. The host selector's Test button fetches the OID's value
 * through the IPC client, moves the data-type combo to the returned type and reports the value
 * through OnTestComplete. The chosen data type decides which operands are offered, and the chosen
 * operand decides whether regular expressions can be used.
 */
#region Imported Types

using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

#endregion// Imported Types

namespace ServerManager.Lib.Templates.ServerMonitors.SnmpGet
{
    public class SnmpGetTemplateCfgCtrl : BaseServerMonitorTemplateCfgCtrl
    {
        #region SnmpGetTemplateCfgCtrl()...

        public SnmpGetTemplateCfgCtrl()
        {
            InitializeComponent();

            // These subscriptions must follow InitializeComponent, because selectHostCtrl is only
            // created there.
            this.selectHostCtrl.AssignClicked += new ServerManager.Lib.Hosts.SelectHostCtrl2.AssignClickedDelegate(this.AssignClicked);
            this.selectHostCtrl.ValueChanged += new ServerManager.Lib.Hosts.SelectHostCtrl2.ValueChangedDelegate(this.SelectedHostChanged);
        }// SnmpGetTemplateCfgCtrl()

        #endregion// SnmpGetTemplateCfgCtrl()...

        #region Public Methods...

        /// <summary>
        /// The same Dats instance is passed on to the host selector after the base class has taken
        /// it.
        /// </summary>
        public override void Initialize(Dats dats)
        {
            base.Initialize(dats);

            this.selectHostCtrl.Initialize(dats);
        }// Initialize()

        #endregion// Public Methods...

        #region Public Properties...

        [System.ComponentModel.Browsable(false), System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public override List<TemplateCfg> Values
        {
            get
            {
                return this.cfgs;
            }
            set
            {
                // A null assignment becomes an empty list, so typeCfgs and PopulateControls work
                // on an empty set rather than failing.
                if (value == null)
                    this.cfgs = new List<TemplateCfg>();
                else
                    this.cfgs = value;

                // The handlers edit only configs whose BaseCfg is an SnmpGetTemplateCfg; the rest
                // stay in cfgs and still reach the host selector. For example, three configs of
                // which two are SNMP get give a typeCfgs of two.
                var tmplt = from i in this.cfgs where i.BaseCfg is SnmpGetTemplateCfg select i.BaseCfg as SnmpGetTemplateCfg;
                this.typeCfgs = tmplt.ToList<SnmpGetTemplateCfg>();

                // Clearing initialized while the controls are filled makes the guarded handlers
                // return early, so loading neither writes partial values back nor raises
                // OnValueChanged.
                this.initialized = false;
                this.PopulateControls();
                this.initialized = true;
            }
        }// Values

        [System.ComponentModel.Browsable(false), System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public override TemplateCfg Value
        {
            get
            {
                // Returns the first held config, or null when the list is null or empty.
                if (this.cfgs != null && this.cfgs.Count > 0)
                    return this.cfgs[0];

                return null;
            }
            set
            {
                // Replaces the list with a one-item list, or an empty one for null, then rebuilds
                // typeCfgs and the controls exactly as Values does.
                this.cfgs = new List<TemplateCfg>();

                if (value != null)
                    this.cfgs.Add(value);

                var tmplt = from i in this.cfgs where i.BaseCfg is SnmpGetTemplateCfg select i.BaseCfg as SnmpGetTemplateCfg;
                this.typeCfgs = tmplt.ToList<SnmpGetTemplateCfg>();

                this.initialized = false;
                this.PopulateControls();
                this.initialized = true;
            }
        }// Value

        #endregion// Public Properties...

        #region Private Methods...

        /// <summary>
        /// Only typeCfgs[0] is tested, even when several configs are selected. With no SNMP config
        /// the indexer throws, and the catch shows that error.
        /// </summary>
        private void selectHostCtrl_TestClicked(object sender, HostCfg hostCfg)
        {
            try
            {
                this.SetWaitCursor();

                var oidCfg = typeCfgs[0];
                // If validation throws, the catch shows the message and no IPC request is sent.
                oidCfg.ValidateOid();

                var v = this.dats.IpcClient.GetSnmpValue(hostCfg, oidCfg.Oid);

                // The indexes 0 to 4 follow the combo's item order: Int32, UInt32, UInt64, String,
                // TimeSpan. Changing the index fires cbxDataType_SelectedIndexChanged, which
                // rewrites DataType on every SNMP config and resets the operand list. For example,
                // a UInt32 returned for an Int32 config selects index 1.
                if (v is int)
                {
                    if (oidCfg.DataType != DataTypes.Int32)
                        this.cbxDataType.SelectedIndex = 0;
                }
                else if (v is UInt32)
                {
                    if (oidCfg.DataType != DataTypes.UInt32)
                        this.cbxDataType.SelectedIndex = 1;
                }
                else if (v is UInt64)
                {
                    if (oidCfg.DataType != DataTypes.UInt64)
                        this.cbxDataType.SelectedIndex = 2;
                }
                else if (v is string)
                {
                    if (oidCfg.DataType != DataTypes.String)
                        this.cbxDataType.SelectedIndex = 3;
                }
                else if (v is TimeSpan)
                {
                    if (oidCfg.DataType != DataTypes.TimeSpan)
                        this.cbxDataType.SelectedIndex = 4;
                }
                else
                    throw new Exception(String.Format(Resources.STR_MONITOR_SNMP_GET_TEST_INVALID_DATA_TYPE, oidCfg.Oid, v.GetType(), v));

                // This point is reached only for the five handled types; any other type throws
                // with the OID, type and value, and no test result is reported.
                var monitorResult = new MonitorResult();

                monitorResult.Message = String.Format(Resources.STR_MONITOR_SNMP_GET_TEST_SUCCESS, oidCfg.Oid, v);
                // Success is reported with the tested config's TemplateCfg and the host the test
                // was run against.
                this.OnTestComplete(monitorResult, oidCfg.TemplateCfg, hostCfg);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            // The cursor is reset outside the try, so it is restored after success and after a
            // shown error alike.
            this.SetDefaultCursor();
        }// selectHostCtrl_TestClicked()

        private void btnEditSnmpClient_Click(object sender, EventArgs e)
        {
            try
            {
                // The host configuration dialog opens modally for the host currently chosen in the
                // selector.
                var hostsCfgForm = new HostsCfgForm(this.dats, this.selectHostCtrl.Value, 4);
                hostsCfgForm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }// btnEditSnmpClient_Click()

        private void txtOid_TextChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
                return;

            try
            {
                // Every SNMP config receives the same OID text, so editing several configs at once
                // makes their OIDs identical.
                foreach (var oidCfg in this.typeCfgs)
                    oidCfg.Oid = this.txtOid.Text;

                this.OnValueChanged(this, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }// txtOid_TextChanged()

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
                return;

            try
            {
                // As with the OID, one name is written to every selected SNMP config.
                foreach (var oidCfg in this.typeCfgs)
                    oidCfg.Name = this.txtName.Text;

                this.OnValueChanged(this, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }// txtName_TextChanged()

        private void cbxDataType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The operand list is cleared and match case disabled before the null check. With
                // no selection the operand list therefore stays empty and match case stays off.
                this.cbxOperand.Items.Clear();

                this.chkMatchCase.Enabled = false;

                if (this.cbxDataType.SelectedItem == null)
                    return;

                // The selected index is cast directly to DataTypes, so the designer's item order
                // must match the enum's values.
                var dataType = (DataTypes)this.cbxDataType.SelectedIndex;

                switch (dataType)
                {
                    // Only strings get the containment operators and the match-case option, with
                    // Contains preselected.
                    case DataTypes.String:
                        this.chkMatchCase.Enabled = true;

                        this.cbxOperand.Items.AddRange(new object[]
                        {
                            "=",
                            "!=",
                            "Contains",
                            "Does Not Contain",
                        });
                        this.cbxOperand.Text = "Contains";
                        break;
                    case DataTypes.Int32:
                    case DataTypes.TimeSpan:
                    case DataTypes.UInt32:
                    case DataTypes.UInt64:
                        this.cbxOperand.Items.AddRange(new object[]
                        {
                            "=",
                            "!=",
                            "<",
                            ">",
                            "<=",
                            ">=",
                        });
                        // Numeric and time types compare by order, with ">" preselected.
                        this.cbxOperand.Text = ">";
                        break;
                }

                // There is no initialized check here, so loading the controls also writes DataType
                // back into each config.
                foreach (var oidCfg in this.typeCfgs)
                    oidCfg.DataType = dataType;

                // This is called explicitly so regex availability and the stored Operand follow
                // the new default operand, even if setting Text fired no selection change.
                this.cbxOperand_SelectedIndexChanged(null, null);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }// cbxDataType_SelectedIndexChanged()

        private void cbxOperand_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Regular expressions are offered only for Contains and Does Not Contain. For any
                // other operand the box is unchecked and disabled before the initialized check, so
                // this holds during loading too. Unchecking fires chkUseRegEx_CheckStateChanged,
                // which clears UseRegEx once the control is initialized.
                if (this.cbxOperand.Text == "Contains" || this.cbxOperand.Text == "Does Not Contain")
                    this.chkUseRegEx.Enabled = true;
                else
                {
                    this.chkUseRegEx.Checked = false;
                    this.chkUseRegEx.Enabled = false;
                }

                if (!this.initialized)
                    return;

                foreach (var oidCfg in this.typeCfgs)
                    oidCfg.Operand = this.cbxOperand.Text;

                this.OnValueChanged(this, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }// cbxOperand_SelectedIndexChanged()

        private void txtValue_TextChanged(object sender, EventArgs e)
        {
            // Each config parses the text by its own DataType. A failed parse leaves the stored
            // value unchanged, but OnValueChanged still fires. For example, "-5" fails
            // uint.TryParse, so UInt32Value keeps its old value.
            if(!initialized)
                return;

            try
            {
                foreach (var oidCfg in this.typeCfgs)
                {
                    switch (oidCfg.DataType)
                    {
                        case DataTypes.Int32:
                            int i;
                            if (int.TryParse(txtValue.Text, out i))
                                oidCfg.Int32Value = i;
                            break;
                        case DataTypes.String:
                            // String configs store the text as typed, with no parsing.
                            oidCfg.StrValue = txtValue.Text;
                            break;
                        case DataTypes.TimeSpan:
                            TimeSpan ts;
                            // TimeSpan.TryParse accepts forms such as "1.02:03:04", meaning one
                            // day, two hours, three minutes and four seconds.
                            if (TimeSpan.TryParse(txtValue.Text, out ts))
                                oidCfg.TimeSpanValue = ts;
                            break;
                        case DataTypes.UInt32:
                            uint ui;
                            if (uint.TryParse(txtValue.Text, out ui))
                                oidCfg.UInt32Value = ui;
                            break;
                        case DataTypes.UInt64:
                            ulong ul;
                            if (ulong.TryParse(txtValue.Text, out ul))
                                oidCfg.UInt64Value = ul;
                            break;
                    }
                }

                this.OnValueChanged(this, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }// txtValue_TextChanged()

        private void chkMatchCase_CheckStateChanged(object sender, EventArgs e)
        {
            if(!this.initialized)
                return;

            try
            {
                foreach (var oidCfg in this.typeCfgs)
                {
                    // Only Checked and Unchecked map to a value. Indeterminate leaves each
                    // config's own MatchCase unchanged, so differing values survive.
                    switch(this.chkMatchCase.CheckState)
                    {
                        case CheckState.Unchecked:
                            oidCfg.MatchCase = false;
                            break;
                        case CheckState.Checked:
                            oidCfg.MatchCase = true;
                            break;
                    }
                }

                this.OnValueChanged(this, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }// chkMatchCase_CheckStateChanged()

        private void chkUseRegEx_CheckStateChanged(object sender, EventArgs e)
        {
            if(!this.initialized)
                return;

            try
            {
                foreach (var oidCfg in this.typeCfgs)
                {
                    // As with match case, Indeterminate leaves each config's UseRegEx as it was.
                    switch(this.chkUseRegEx.CheckState)
                    {
                        case CheckState.Unchecked:
                            oidCfg.UseRegEx = false;
                            break;
                        case CheckState.Checked:
                            oidCfg.UseRegEx = true;
                            break;
                    }
                }

                this.OnValueChanged(this, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }// chkUseRegEx_CheckStateChanged()

        private void chkTriggerEnabled_CheckStateChanged(object sender, EventArgs e)
        {
            // The panel is enabled for Checked and for Indeterminate. This runs before the
            // initialized check, so loading also sets the panel's state.
            this.pnlThreshold.Enabled = this.chkTrigger.CheckState != CheckState.Unchecked;

            if(!this.initialized)
                return;

            try
            {
                foreach (var oidCfg in this.typeCfgs)
                {
                    switch(this.chkTrigger.CheckState)
                    {
                        case CheckState.Unchecked:
                            oidCfg.Trigger = false;
                            break;
                        case CheckState.Checked:
                            oidCfg.Trigger = true;
                            break;
                    }
                }

                this.OnValueChanged(this, e);
            }
            catch(Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }// chkTriggerEnabled_CheckStateChanged()

        private void PopulateControls()
        {
            // Each setter gets one value per SNMP config, in typeCfgs order.
            CBControl.SetTextBox(this.typeCfgs.Select(i => i.Oid).ToList<string>(), this.txtOid);
            CBControl.SetTextBox(this.typeCfgs.Select(i => i.Name).ToList<string>(), this.txtName);

            // If any config is not new, the data type is locked. Otherwise it is enabled.
            this.cbxDataType.Enabled = true;
            // This loop checks cfgs rather than typeCfgs, so a non-SNMP config that is not new
            // also locks the combo.
            foreach (var oidCfg in this.cfgs)
                if (!oidCfg.IsNew)
                    this.cbxDataType.Enabled = false;

            // The data type is set before the operand, so cbxDataType_SelectedIndexChanged
            // rebuilds the operand list first and the stored Operand can then be selected from it.
            CBControl.SetComboBox(this.typeCfgs.Select(i => (int)i.DataType).ToList<int>(), this.cbxDataType);
            CBControl.SetCheckBox(this.typeCfgs.Select(i => i.Trigger).ToList<bool>(), this.chkTrigger);
            CBControl.SetComboBox(this.typeCfgs.Select(i => i.Operand).ToList<string>(), this.cbxOperand);
            // txtValue_TextChanged returns early while loading, so showing ValueString does not
            // re-parse it into the configs.
            CBControl.SetTextBox(this.typeCfgs.Select(i => i.ValueString).ToList<string>(), this.txtValue);
            CBControl.SetCheckBox(this.typeCfgs.Select(i => i.MatchCase).ToList<bool>(), this.chkMatchCase);
            CBControl.SetCheckBox(this.typeCfgs.Select(i => i.UseRegEx).ToList<bool>(), this.chkUseRegEx);

            // The host selector receives all cfgs, including those that are not SNMP get configs.
            this.selectHostCtrl.SetValue(this.cfgs);
        }// PopulateControls()

        #endregion// Private Methods...

        #region Component Designer generated code

        /// <summary>
        /// The designer container is disposed only when disposing is true, and the base class
        /// always runs afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// pnlThreshold groups the operand, value, match-case and regex controls and starts
        /// disabled until chkTrigger enables it. cbxDataType's items are listed in the order the
        /// handlers index them.
        /// </summary>
        private void InitializeComponent()
        {
            this.selectHostCtrl = new ServerManager.Lib.Hosts.SelectHostCtrl2();
            this.lblOIDHdr = new System.Windows.Forms.Label();
            this.txtOid = new ServerManager.Lib.Forms.CBTextBox();
            this.lblOid = new System.Windows.Forms.Label();
            this.lblDataType = new System.Windows.Forms.Label();
            this.cbxDataType = new System.Windows.Forms.ComboBox();
            this.chkUseRegEx = new System.Windows.Forms.CheckBox();
            this.cbxOperand = new System.Windows.Forms.ComboBox();
            this.chkMatchCase = new System.Windows.Forms.CheckBox();
            this.txtValue = new ServerManager.Lib.Forms.CBTextBox();
            this.lblOperand = new System.Windows.Forms.Label();
            this.btnEditSnmpClient = new System.Windows.Forms.Button();
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new ServerManager.Lib.Forms.CBTextBox();
            this.chkTrigger = new System.Windows.Forms.CheckBox();
            this.pnlThreshold = new System.Windows.Forms.Panel();
            this.pnlThreshold.SuspendLayout();
            this.SuspendLayout();
            // 
            // selectHostCtrl
            // 
            this.selectHostCtrl.Location = new System.Drawing.Point(8, 8);
            this.selectHostCtrl.Name = "selectHostCtrl";
            this.selectHostCtrl.Size = new System.Drawing.Size(448, 40);
            this.selectHostCtrl.TabIndex = 0;
            this.selectHostCtrl.TestClicked += new ServerManager.Lib.Hosts.SelectHostCtrl2.TestClickedDelegate(this.selectHostCtrl_TestClicked);
            // 
            // lblOIDHdr
            // 
            this.lblOIDHdr.AutoSize = true;
            this.lblOIDHdr.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOIDHdr.Location = new System.Drawing.Point(8, 104);
            this.lblOIDHdr.Name = "lblOIDHdr";
            this.lblOIDHdr.Size = new System.Drawing.Size(193, 14);
            this.lblOIDHdr.TabIndex = 2;
            this.lblOIDHdr.Text = "Object Identifier and Filter Criteria";
            // 
            // txtOid
            // 
            this.txtOid.Location = new System.Drawing.Point(104, 128);
            this.txtOid.Name = "txtOid";
            this.txtOid.Size = new System.Drawing.Size(352, 20);
            this.txtOid.TabIndex = 4;
            this.txtOid.TextChanged += new System.EventHandler(this.txtOid_TextChanged);
            // 
            // lblOid
            // 
            this.lblOid.AutoSize = true;
            this.lblOid.Location = new System.Drawing.Point(72, 131);
            this.lblOid.Name = "lblOid";
            this.lblOid.Size = new System.Drawing.Size(29, 13);
            this.lblOid.TabIndex = 3;
            this.lblOid.Text = "O&ID:";
            // 
            // lblDataType
            // 
            this.lblDataType.AutoSize = true;
            this.lblDataType.Location = new System.Drawing.Point(45, 179);
            this.lblDataType.Name = "lblDataType";
            this.lblDataType.Size = new System.Drawing.Size(56, 13);
            this.lblDataType.TabIndex = 7;
            this.lblDataType.Text = "&Data type:";
            // 
            // cbxDataType
            // 
            this.cbxDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDataType.FormattingEnabled = true;
            this.cbxDataType.Items.AddRange(new object[] {
            "Int32 (INTEGER, Integer32)",
            "UInt32 (Unsigned32, Gauge32, Counter32)",
            "UInt64 (Counter64)",
            "String (OctetString)",
            "TimeSpan (TimeTicks)"});
            this.cbxDataType.Location = new System.Drawing.Point(104, 176);
            this.cbxDataType.Name = "cbxDataType";
            this.cbxDataType.Size = new System.Drawing.Size(232, 21);
            this.cbxDataType.TabIndex = 8;
            this.cbxDataType.SelectedIndexChanged += new System.EventHandler(this.cbxDataType_SelectedIndexChanged);
            // 
            // chkUseRegEx
            // 
            this.chkUseRegEx.AutoSize = true;
            this.chkUseRegEx.Location = new System.Drawing.Point(56, 109);
            this.chkUseRegEx.Name = "chkUseRegEx";
            this.chkUseRegEx.Size = new System.Drawing.Size(138, 17);
            this.chkUseRegEx.TabIndex = 4;
            this.chkUseRegEx.Text = "Use &regular expressions";
            this.chkUseRegEx.UseVisualStyleBackColor = true;
            this.chkUseRegEx.CheckStateChanged += new System.EventHandler(this.chkUseRegEx_CheckStateChanged);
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
            this.cbxOperand.Location = new System.Drawing.Point(56, 0);
            this.cbxOperand.Name = "cbxOperand";
            this.cbxOperand.Size = new System.Drawing.Size(232, 21);
            this.cbxOperand.TabIndex = 1;
            this.cbxOperand.SelectedIndexChanged += new System.EventHandler(this.cbxOperand_SelectedIndexChanged);
            // 
            // chkMatchCase
            // 
            this.chkMatchCase.AutoSize = true;
            this.chkMatchCase.Location = new System.Drawing.Point(56, 93);
            this.chkMatchCase.Name = "chkMatchCase";
            this.chkMatchCase.Size = new System.Drawing.Size(82, 17);
            this.chkMatchCase.TabIndex = 3;
            this.chkMatchCase.Text = "&Match case";
            this.chkMatchCase.UseVisualStyleBackColor = true;
            this.chkMatchCase.CheckStateChanged += new System.EventHandler(this.chkMatchCase_CheckStateChanged);
            // 
            // txtValue
            // 
            this.txtValue.Location = new System.Drawing.Point(56, 24);
            this.txtValue.Multiline = true;
            this.txtValue.Name = "txtValue";
            this.txtValue.Size = new System.Drawing.Size(352, 64);
            this.txtValue.TabIndex = 2;
            this.txtValue.TextChanged += new System.EventHandler(this.txtValue_TextChanged);
            // 
            // lblOperand
            // 
            this.lblOperand.AutoSize = true;
            this.lblOperand.Location = new System.Drawing.Point(2, 3);
            this.lblOperand.Name = "lblOperand";
            this.lblOperand.Size = new System.Drawing.Size(51, 13);
            this.lblOperand.TabIndex = 0;
            this.lblOperand.Text = "&Operand:";
            // 
            // btnEditSnmpClient
            // 
            this.btnEditSnmpClient.Image = global::ServerManager.Lib.Properties.Resources.edit;
            this.btnEditSnmpClient.Location = new System.Drawing.Point(8, 56);
            this.btnEditSnmpClient.Name = "btnEditSnmpClient";
            this.btnEditSnmpClient.Size = new System.Drawing.Size(256, 24);
            this.btnEditSnmpClient.TabIndex = 1;
            this.btnEditSnmpClient.Text = "&Configure SNMP Server Connection";
            this.btnEditSnmpClient.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnEditSnmpClient.Click += new System.EventHandler(this.btnEditSnmpClient_Click);
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(28, 155);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(73, 13);
            this.lblName.TabIndex = 5;
            this.lblName.Text = "Display &name:";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(104, 152);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(232, 20);
            this.txtName.TabIndex = 6;
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // chkTrigger
            // 
            this.chkTrigger.AutoSize = true;
            this.chkTrigger.Location = new System.Drawing.Point(104, 208);
            this.chkTrigger.Name = "chkTrigger";
            this.chkTrigger.Size = new System.Drawing.Size(96, 17);
            this.chkTrigger.TabIndex = 9;
            this.chkTrigger.Text = "&Trigger actions";
            this.chkTrigger.UseVisualStyleBackColor = true;
            this.chkTrigger.CheckStateChanged += new System.EventHandler(this.chkTriggerEnabled_CheckStateChanged);
            // 
            // pnlThreshold
            // 
            this.pnlThreshold.Controls.Add(this.lblOperand);
            this.pnlThreshold.Controls.Add(this.txtValue);
            this.pnlThreshold.Controls.Add(this.chkUseRegEx);
            this.pnlThreshold.Controls.Add(this.cbxOperand);
            this.pnlThreshold.Controls.Add(this.chkMatchCase);
            this.pnlThreshold.Enabled = false;
            this.pnlThreshold.Location = new System.Drawing.Point(48, 232);
            this.pnlThreshold.Name = "pnlThreshold";
            this.pnlThreshold.Size = new System.Drawing.Size(408, 128);
            this.pnlThreshold.TabIndex = 10;
            // 
            // SnmpGetTemplateCfgCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlThreshold);
            this.Controls.Add(this.chkTrigger);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.btnEditSnmpClient);
            this.Controls.Add(this.cbxDataType);
            this.Controls.Add(this.lblDataType);
            this.Controls.Add(this.lblOid);
            this.Controls.Add(this.txtOid);
            this.Controls.Add(this.lblOIDHdr);
            this.Controls.Add(this.selectHostCtrl);
            this.Name = "SnmpGetTemplateCfgCtrl";
            this.Size = new System.Drawing.Size(640, 480);
            this.pnlThreshold.ResumeLayout(false);
            this.pnlThreshold.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Private Data Members...

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Starts empty so the handlers loop over nothing before Values or Value is set. Each
        /// assignment replaces the list rather than changing it.
        /// </summary>
        private List<SnmpGetTemplateCfg> typeCfgs = new List<SnmpGetTemplateCfg>();
        private SelectHostCtrl2 selectHostCtrl;
        private System.Windows.Forms.Label lblOIDHdr;

        private Forms.CBTextBox txtOid;
        private System.Windows.Forms.Label lblOid;
        private System.Windows.Forms.Label lblDataType;
        private System.Windows.Forms.ComboBox cbxDataType;
        private System.Windows.Forms.CheckBox chkUseRegEx;
        private System.Windows.Forms.ComboBox cbxOperand;
        private System.Windows.Forms.CheckBox chkMatchCase;
        private Forms.CBTextBox txtValue;
        private System.Windows.Forms.Label lblOperand;
        private System.Windows.Forms.Button btnEditSnmpClient;
        private System.Windows.Forms.Label lblName;
        private Forms.CBTextBox txtName;
        private System.Windows.Forms.CheckBox chkTrigger;
        private System.Windows.Forms.Panel pnlThreshold;

        #endregion// Private Data Members...
    }// SnmpGetTemplateCfgCtrl
}// ServerManager.Lib.Templates.ServerMonitors.SnmpGet
