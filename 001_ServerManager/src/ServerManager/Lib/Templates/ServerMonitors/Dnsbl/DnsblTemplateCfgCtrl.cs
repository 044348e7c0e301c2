/*
 * Edits the DNS blocklist zones of one or more selected DNSBL templates at once. Setting Value or
 * Values narrows the templates to their DnsblTemplateCfg parts in typeCfgs. It then rebuilds the
 * list while initialized is false, so the combo box handler adds nothing during the fill. Add,
 * remove, clear and checkbox clicks apply each change to every template in typeCfgs, update the
 * list, then call OnValueChanged. The list shows each zone found in any template, checked,
 * unchecked or mixed by how many templates hold it. The test button runs a DnsblMonitor against
 * the chosen host, but only for a single template.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors.ServerMonitors.Ping;
using ServerManager.Lib.Properties;
using BinaryComponents.SuperList;
using static BinaryComponents.SuperList.ListControl;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Monitors.ServerMonitors.Dnsbl;

namespace ServerManager.Lib.Templates.ServerMonitors.Dnsbl
{
	public class DnsblTemplateCfgCtrl : BaseServerMonitorTemplateCfgCtrl
	{
        /// <summary>
        /// One list row: a zone name with the check state shown in the row's checkbox; Text and
        /// ToString both return the zone name.
        /// </summary>
        private class MyListItem : ICheckBoxItem, ITextBoxItem
        {
            public string DnsZone;

            private CheckState checkState;

            public MyListItem(string dnsZone)
            {
                this.DnsZone = dnsZone;
            }

            public MyListItem(string dnsZone, CheckState checkState)
            {
                this.DnsZone = dnsZone;
                this.checkState = checkState;
            }

            #region ICheckBoxItem Members

            public CheckState CheckState
            {
                get
                {
                    return checkState;
                }
                set
                {
                    checkState = value;
                }
            }

            public string Text
            {
                get { return DnsZone; }
            }

            #endregion

            public override string ToString()
            {
                return DnsZone;
            }
        }

        private IContainer components;
        /// <summary>
        /// The DnsblTemplateCfg parts of the templates being edited; every edit in this control is
        /// applied to each of them.
        /// </summary>
        private List<DnsblTemplateCfg> typeCfgs = new List<DnsblTemplateCfg>();
        private ComboBox cbxDnsZones;
        private Label lblDnsZones;
        private SelectHostCtrl2 selectHostCtrl;
        private CBListBoxCtrl lst;
        private Button btnClear;
        private Button btnUnAssign;
        private Button btnAdd;

        public DnsblTemplateCfgCtrl()
		{
			InitializeComponent();

            selectHostCtrl.AssignClicked += new SelectHostCtrl2.AssignClickedDelegate(AssignClicked);
            selectHostCtrl.ValueChanged += new SelectHostCtrl2.ValueChangedDelegate(SelectedHostChanged);

            // The combo box offers the known zones, but any typed name can be added too.
            cbxDnsZones.Items.AddRange(DnsblTemplateCfg.AVAILABLE_DNSZONES);
		}

        public override void Initialize(Dats dats)
        {
            base.Initialize(dats);

            selectHostCtrl.Initialize(dats);
        }

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<TemplateCfg> Values
        {
            set
            {
                base.Values = value;

                // Templates whose BaseCfg is another type are left out, so edits here never reach
                // them.
                typeCfgs = cfgs.Where(i => i.BaseCfg is DnsblTemplateCfg).Select(i => i.BaseCfg as DnsblTemplateCfg).ToList();

                // Cleared while populating so cbxDnsZones_SelectedIndexChanged ignores selection
                // changes caused by the fill, then set again afterwards.
                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override TemplateCfg Value
        {
            set
            {
                base.Value = value;

                typeCfgs = cfgs.Where(i => i.BaseCfg is DnsblTemplateCfg).Select(i => i.BaseCfg as DnsblTemplateCfg).ToList();

                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        private void selectHostCtrl_TestClicked(object sender, HostCfg hostCfg)
        {
            try
            {
                // Testing with several templates is refused because only cfgs[0] would be run.
                if (typeCfgs.Count > 1)
                    throw new Exception(Resources.STR_SELECT_SINGLE_TEMPLATE);

                SetWaitCursor();

                TemplateCfg templateCfg = this.cfgs[0];
                
                // Runs in the click handler with no observer; the wait cursor stays until Execute
                // returns.
                DnsblMonitor dnsblMonitor = new DnsblMonitor(hostCfg, templateCfg, DateTime.Now, null);

                MonitorResult monitorResult;
                monitorResult = dnsblMonitor.Execute(false, false, false);

                // An OK result goes to OnTestComplete; any other state is shown as an alert status
                // with the monitor's message.
                if (monitorResult.MonitorState == MonitorStates.OK)
                    OnTestComplete(monitorResult, templateCfg, hostCfg);
                else
                    Status(ServerManager.Lib.Logging.Priority.Alert, monitorResult.Message);
            }
            catch ( Exception ex )
            {
                CBMessageBox.Show( ex );
            }

            // Placed outside the try, so the cursor is restored after a failure too.
            SetDefaultCursor();
        }

        private void cbxDnsZones_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Picking an item from the drop-down adds it at once, except while the control is
            // being filled.
            if (!initialized)
                return;

            this.btnAdd_Click(sender, e);
        }

        private void cbxDnsZones_KeyPress(object sender, KeyPressEventArgs e)
        {
            // 13 is the Enter key, so typing a name and pressing Enter acts like the add button.
            if (e.KeyChar == 13)
            {
                this.btnAdd_Click(sender, e);
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // Blank or whitespace-only text adds nothing, but the box is still cleared and
                // OnValueChanged still raised.
                string dnsZone = cbxDnsZones.Text.Trim();

                if (!string.IsNullOrEmpty(dnsZone))
                {
                    // AddDnsZone throws when a template already holds 255 zones; the catch then
                    // shows the message and the remaining steps are skipped.
                    foreach (DnsblTemplateCfg dnsblTemplateCfg in typeCfgs)
                        dnsblTemplateCfg.AddDnsZone(dnsZone);

                    // The new row starts checked, since the zone is now in every edited template.
                    lst.Items.Add(new MyListItem(dnsZone, CheckState.Checked));
                    btnClear.Enabled = true;
                }

                // The box is emptied and refocused so the next name can be typed straight away.
                cbxDnsZones.SelectedItem = null;
                this.cbxDnsZones.Text = string.Empty;
                this.cbxDnsZones.Focus();

                OnValueChanged(this, e);
            }
            catch ( Exception ex )
            {
                CBMessageBox.Show( ex );
            }
        }

        private void btnUnAssign_Click(object sender, EventArgs e)
        {
            try
            {
                if (lst.SelectedItems.Count == 0)
                    throw new Exception( "Please select the block lists to remove." );

                // Rows are gathered first and removed after the loop, so the selection is not
                // changed while it is being enumerated.
                List<MyListItem> remove = new List<MyListItem>();

                foreach (RowIdentifier rowIdentifier in lst.SelectedItems)
                {
                    // The first item of each selected row is the MyListItem placed there by
                    // AddItems or Add.
                    MyListItem myListItem = (MyListItem)rowIdentifier.Items[0];

                    foreach (DnsblTemplateCfg dnsblTemplateCfg in typeCfgs)
                        dnsblTemplateCfg.RemoveDnsZone(myListItem.DnsZone);

                    remove.Add(myListItem);
                }

                lst.Items.RemoveRange( remove );
                // Applies the removal to the display at once, before focus and button state are
                // updated.
                lst.Items.SynchroniseWithUINow();
                lst.Focus();
                btnClear.Enabled = lst.Items.Count > 0;

                OnValueChanged(this, e);
            }
            catch ( Exception ex )
            {
                CBMessageBox.Show( ex );
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (DnsblTemplateCfg dnsblTemplateCfg in typeCfgs)
                    dnsblTemplateCfg.ClearDnsZones();

                lst.Items.Clear();
                btnClear.Enabled = false;

                OnValueChanged(this, e);
            }
			catch ( Exception ex )
			{
				CBMessageBox.Show( ex );
			}
		}

        private void lst_MouseClickedCell(object sender, CellEventArgs eventArgs)
        {
            try
            {
                if (eventArgs.Cell is ServerManager.Lib.Forms.CheckCellSection)
                {
                    MyListItem myListItem = (MyListItem)((ServerManager.Lib.Forms.CheckCellSection)eventArgs.Cell).Item;

                    // A mixed (Indeterminate) state falls to the else branch, so the zone is added
                    // to every template and the row becomes checked. Example: a zone held by 2 of
                    // 3 templates shows mixed; one click adds it to the third and shows checked,
                    // and a second click removes it from all three.
                    CheckState checkState = myListItem.CheckState;

                    if (checkState == CheckState.Checked)
                    {
                        foreach (DnsblTemplateCfg dnsblTemplateCfg in typeCfgs)
                            dnsblTemplateCfg.RemoveDnsZone(myListItem.DnsZone);

                        myListItem.CheckState = CheckState.Unchecked;
                    }
                    else
                    {
                        foreach (DnsblTemplateCfg dnsblTemplateCfg in typeCfgs)
                            dnsblTemplateCfg.AddDnsZone(myListItem.DnsZone);

                        myListItem.CheckState = CheckState.Checked;
                    }

                    // Redraws the list so the changed checkbox appears.
                    lst.Invalidate();

                    OnValueChanged(this, new EventArgs());
                }
            }
			catch ( Exception ex )
			{
				CBMessageBox.Show( ex );
			}
		}

		private void lst_RowFocusChanged(object sender, RowFocusChangedEventArgs eventArgs)
		{
			// Remove is enabled only while a row has focus; the click handler still checks the
			// selection itself.
			btnUnAssign.Enabled = eventArgs.NewFocus != null;
		}

		#region Methods

		private void PopulateControls()
		{
			selectHostCtrl.SetValue( cfgs );

			// With one template every listed zone belongs to it, so check boxes only matter when
			// several are edited.
			lst.ShowCheckBoxes = cfgs.Count > 1;
			lst.AddItems(GetDnsZoneItems(), true);
			btnClear.Enabled = lst.Items.Count > 0;
        }

        private List<MyListItem> GetDnsZoneItems()
		{
            // Union of all edited templates' zones; Distinct compares exactly, so names differing
            // only in case become separate rows.
            IEnumerable<string> dnsZones = typeCfgs.SelectMany( i => i.DnsZones ).Distinct();

            List<MyListItem> items = new List<MyListItem>();
            foreach (string dnsZone in dnsZones)
                items.Add(new MyListItem(dnsZone, GetCheckState(dnsZone)));

            // Rows are sorted by zone name, whatever order the templates store them in.
            return items.OrderBy( i => i.DnsZone ).ToList();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Scans the templates until both a holder and a non-holder are found. Example: A holds the
        /// zone and B does not; after A the state is Checked, after B both flags are set and the
        /// result is Indeterminate. With no templates the result is Unchecked.
        /// </summary>
        private CheckState GetCheckState(string val)
        {
            bool unchecked1 = false;
            bool checked1 = false;
            CheckState checkState = CheckState.Unchecked;

            foreach (DnsblTemplateCfg dnsblTemplateCfg in typeCfgs)
            {
                if (dnsblTemplateCfg.DnsZones.Contains(val))
                {
                    checked1 = true;
                    checkState = CheckState.Checked;
                }
                else
                {
                    unchecked1 = true;
                    checkState = CheckState.Unchecked;
                }

                if (checked1 && unchecked1)
                {
                    checkState = CheckState.Indeterminate;
                    break;
                }
            }

            return checkState;
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the child controls and wires the combo box, button, list and host selector events
        /// to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbxDnsZones = new System.Windows.Forms.ComboBox();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnUnAssign = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lst = new ServerManager.Lib.Forms.CBListBoxCtrl();
            this.selectHostCtrl = new ServerManager.Lib.Hosts.SelectHostCtrl2();
            this.lblDnsZones = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cbxDnsZones
            // 
            this.cbxDnsZones.FormattingEnabled = true;
            this.cbxDnsZones.Location = new System.Drawing.Point(8, 80);
            this.cbxDnsZones.Name = "cbxDnsZones";
            this.cbxDnsZones.Size = new System.Drawing.Size(408, 21);
            this.cbxDnsZones.TabIndex = 2;
            this.cbxDnsZones.SelectedIndexChanged += new System.EventHandler(this.cbxDnsZones_SelectedIndexChanged);
            this.cbxDnsZones.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cbxDnsZones_KeyPress);
            // 
            // btnClear
            // 
            this.btnClear.Enabled = false;
            this.btnClear.Image = global::ServerManager.Lib.Properties.Resources.clear;
            this.btnClear.Location = new System.Drawing.Point(424, 128);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(32, 24);
            this.btnClear.TabIndex = 6;
            this.btnClear.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnUnAssign
            // 
            this.btnUnAssign.Enabled = false;
            this.btnUnAssign.Image = global::ServerManager.Lib.Properties.Resources.unassign;
            this.btnUnAssign.Location = new System.Drawing.Point(424, 104);
            this.btnUnAssign.Name = "btnUnAssign";
            this.btnUnAssign.Size = new System.Drawing.Size(32, 24);
            this.btnUnAssign.TabIndex = 5;
            this.btnUnAssign.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnUnAssign.UseVisualStyleBackColor = true;
            this.btnUnAssign.Click += new System.EventHandler(this.btnUnAssign_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Image = global::ServerManager.Lib.Properties.Resources.add;
            this.btnAdd.Location = new System.Drawing.Point(424, 80);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(32, 24);
            this.btnAdd.TabIndex = 3;
            this.btnAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // lst
            // 
            this.lst.AllowSorting = false;
            this.lst.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lst.Location = new System.Drawing.Point(8, 104);
            this.lst.Name = "lst";
            this.lst.ShowCustomizeSection = false;
            this.lst.ShowHeaderSection = false;
            this.lst.Size = new System.Drawing.Size(408, 121);
            this.lst.TabIndex = 4;
            this.lst.MouseClickedCell += new BinaryComponents.SuperList.ListControl.CellMouseClickedEventArgsHandler(this.lst_MouseClickedCell);
            this.lst.RowFocusChanged += new BinaryComponents.SuperList.ListControl.RowFocusChangedEventArgsHandler(this.lst_RowFocusChanged);
            // 
            // selectHostCtrl
            // 
            this.selectHostCtrl.Location = new System.Drawing.Point(8, 8);
            this.selectHostCtrl.Name = "selectHostCtrl";
            this.selectHostCtrl.Size = new System.Drawing.Size(448, 40);
            this.selectHostCtrl.TabIndex = 0;
            this.selectHostCtrl.Text = "Email server: (e.g. mail.yourcompany.example)";
            this.selectHostCtrl.TestClicked += new ServerManager.Lib.Hosts.SelectHostCtrl2.TestClickedDelegate(this.selectHostCtrl_TestClicked);
            // 
            // lblDnsZones
            // 
            this.lblDnsZones.AutoSize = true;
            this.lblDnsZones.Location = new System.Drawing.Point(8, 64);
            this.lblDnsZones.Name = "lblDnsZones";
            this.lblDnsZones.Size = new System.Drawing.Size(306, 13);
            this.lblDnsZones.TabIndex = 1;
            this.lblDnsZones.Text = "Check the existence of a DNS record in the following blacklists:";
            // 
            // DnsblTemplateCfgCtrl
            // 
            this.Controls.Add(this.cbxDnsZones);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.selectHostCtrl);
            this.Controls.Add(this.btnUnAssign);
            this.Controls.Add(this.lblDnsZones);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lst);
            this.Name = "DnsblTemplateCfgCtrl";
            this.Size = new System.Drawing.Size(640, 480);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
