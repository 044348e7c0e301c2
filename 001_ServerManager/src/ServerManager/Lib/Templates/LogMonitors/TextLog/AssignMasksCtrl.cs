/*
 * Lets the user assign file masks to one or more IMasksCfg configurations at once. The user picks
 * a host, and DiscoverShares shows either the Windows or the SFTP mask picker depending on whether
 * that host's SFTP client is enabled. Each mask a picker reports through MaskAdded is written to
 * every configuration in cfgs. The list then shows the sorted union of all masks, with a tri-state
 * check for how many configurations hold each one. Callers run Initialize before use and then
 * assign Values; every edit raises ValueChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Properties;
using Delimon.Win32.IO;

namespace ServerManager.Lib.Templates.LogMonitors.TextLog
{
    public class AssignMasksCtrl : CBCtrl
    {
        /// <summary>
        /// Raised after any mask or ignore-errors change has been written into the configurations.
        /// </summary>
        public event EventHandler ValueChanged;
        public event SelectHostCtrl2.AssignClickedDelegate AssignHostClicked;

        Dats dats;

        /// <summary>
        /// Configurations edited together; every add, remove or clear is applied to each of them.
        /// </summary>
        List<IMasksCfg> cfgs = new List<IMasksCfg>();
        /// <summary>
        /// Stays false until Values is first assigned, so the checkbox handler ignores the state
        /// set by that first PopulateControls.
        /// </summary>
        private bool initialized = false;
        /// <summary>
        /// True for Windows hosts, whose masks are stored through FileSystemHelper.GetGenericUncPath. False
        /// for SFTP hosts, whose masks are stored as given. Set by DiscoverShares.
        /// </summary>
        private bool maskPath = true;

        #region Constructors

        public AssignMasksCtrl()
        {
            InitializeComponent();
        }

        #endregion

        #region Public

        /// <summary>
        /// Passes the same Dats to the host selector and both mask pickers; call this before the
        /// control is used.
        /// </summary>
        public void Initialize(Dats dats)
        {
            this.dats = dats;
            selectHostCtrl.Initialize(dats);
            selectWindowsMasks.Initialize(dats);
            selectSftpMasks.Initialize(dats);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<IMasksCfg> Values
        {
            set
            {
                // A null value becomes an empty list, so the loops over cfgs are skipped rather
                // than throwing.
                if (value == null)
                {
                    cfgs = new List<IMasksCfg>();
                }
                else
                {
                    cfgs = value;
                }

                // Per-row check boxes appear only when more than one configuration is edited,
                // since only then can a mask be partial.
                lst.ShowCheckBoxes = cfgs.Count > 1;
                PopulateControls();

                initialized = true;
            }
        }

        [DefaultValue(true)]
        public bool ShowAssignHost
        {
            get { return selectHostCtrl.ShowAssign; }
            set { selectHostCtrl.ShowAssign = value; }
        }

        [Browsable(false)]
        public HostCfg SelectedHostCfg
        {
            get { return selectHostCtrl.Value; }
        }

        public void SetTemplateValues(List<TemplateCfg> templateCfgs)
        {
            SetWaitCursor();
            try
            {
                selectHostCtrl.SetValue(templateCfgs);
                // Shows the picker that matches the host the selector now holds, or hides both if
                // none is selected.
                DiscoverShares(selectHostCtrl.GetSelectedHostCfg());
            }
            finally
            {
                SetDefaultCursor();
            }
        }

        #endregion

        #region Event Handlers

        private void selectHostCtrl_AssignClicked(object sender, HostCfg hostCfg)
        {
            try
            {
                if (AssignHostClicked != null)
                {
                    AssignHostClicked(this, hostCfg);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void selectHostCtrl_ValueChanged(object sender, HostCfg hostCfg)
        {
            try
            {
                SetWaitCursor();
                try
                {
                    DiscoverShares(hostCfg);

                    // A newly chosen host is forwarded through AssignHostClicked, the same path as
                    // pressing the assign button.
                    if (hostCfg != null)
                    {
                        selectHostCtrl_AssignClicked(this, hostCfg);
                    }
                }
                finally
                {
                    SetDefaultCursor();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void OnMaskAdded(object sender, string mask)
        {
            AddItem(mask);
        }

        private void btnUnAssign_Click(object sender, EventArgs e)
        {
            try
            {
                List<MaskCfgItem> itemsRemove = new List<MaskCfgItem>();
                foreach (RowIdentifier identifier in lst.SelectedItems)
                {
                    MaskCfgItem item = (MaskCfgItem)identifier.Items[0];
                    foreach (IMasksCfg cfg in cfgs)
                    {
                        // Uses the same path form that AddItem stored for the current host kind,
                        // so the stored mask can be matched.
                        cfg.RemoveMask((maskPath == true ? FileSystemHelper.GetGenericUncPath(item.Mask) : item.Mask));
                    }
                    itemsRemove.Add(item);
                }

                lst.RemoveItems(itemsRemove);
                lst.Focus();
                // The list may now be empty, in which case Clear is disabled.
                btnClear.Enabled = lst.Items.Count > 0;
                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (IMasksCfg cfg in cfgs)
                {
                    cfg.ClearMasks();
                }
                lst.ClearItems();

                btnClear.Enabled = false;
                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void lst_MouseClickedCell(object sender, ListControl.CellEventArgs eventArgs)
        {
            try
            {
                CheckCellSection cell = eventArgs.Cell as CheckCellSection;
                if (cell != null)
                {
                    MaskCfgItem item = (MaskCfgItem)cell.Item;
                    CheckState state = item.CheckState;
                    // A checked row is removed from all configurations. An unchecked or
                    // indeterminate row is added to all of them, so one click on a partial row
                    // makes it fully checked.
                    if (state == CheckState.Checked)
                    {
                        foreach (IMasksCfg cfg in cfgs)
                        {
                            cfg.RemoveMask(item.Mask);
                        }
                        item.CheckState = CheckState.Unchecked;
                    }
                    else
                    {
                        foreach (IMasksCfg cfg in cfgs)
                        {
                            cfg.AddMask(item.Mask);
                        }
                        item.CheckState = CheckState.Checked;
                    }

                    lst.Invalidate();

                    OnValueChanged();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void lst_RowFocusChanged(object sender, ListControl.RowFocusChangedEventArgs eventArgs)
        {
            btnUnAssign.Enabled = eventArgs.NewFocus != null;
        }

        private void chkIgnoreFileNotFoundErrors_CheckStateChanged(object sender, EventArgs e)
        {
            if (initialized == false)
            {
                return;
            }

            try
            {
                foreach (IMasksCfg cfg in cfgs)
                {
                    // The Indeterminate state matches no case, so the configurations keep their
                    // differing values.
                    switch (chkIgnoreFileNotFoundErrors.CheckState)
                    {
                        case CheckState.Unchecked:
                            cfg.IgnoreFileNotFoundErrors = false;
                            break;
                        case CheckState.Checked:
                            cfg.IgnoreFileNotFoundErrors = true;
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

        #endregion

        #region Private

        /// <summary>
        /// Normalises the mask for Windows hosts, adds it to every configuration, and then rebuilds
        /// the whole list.
        /// </summary>
        private void AddItem(string mask)
        {
            if (maskPath == true)
            {
                string m = FileSystemHelper.GetGenericUncPath(mask);
                foreach (IMasksCfg cfg in cfgs)
                {
                    cfg.AddMask(m);
                }
            }
            else
            {
                foreach (IMasksCfg cfg in cfgs)
                {
                    cfg.AddMask(mask);
                }
            }

            PopulateControls();
            OnValueChanged();
        }

        /// <summary>
        /// A non-null host sets maskPath and shows one picker. A null host hides both pickers and
        /// leaves maskPath as it was.
        /// </summary>
        private void DiscoverShares(HostCfg hostCfg)
        {
            if (hostCfg != null)
            {
                if (hostCfg.SftpClientCfg.Enabled == true)
                {
                    maskPath = false;

                    selectWindowsMasks.Visible = false;
                    selectSftpMasks.Visible = true;

                    selectSftpMasks.DiscoverShares(hostCfg);
                    return;
                }
                else
                {
                    maskPath = true;

                    selectSftpMasks.Visible = false;
                    selectWindowsMasks.Visible = true;

                    selectWindowsMasks.DiscoverShares(hostCfg);
                    return;
                }
            }

            selectWindowsMasks.Visible = false;
            selectSftpMasks.Visible = false;
        }

        private void PopulateControls()
        {
            // Rebuilds the rows from the configurations. The checkbox shows the shared
            // IgnoreFileNotFoundErrors value of all of them.
            lst.AddItems(GetMaskCfgItems(), true);
            btnClear.Enabled = lst.Items.Count > 0;

            CBControl.SetCheckBox(cfgs.Select(i => i.IgnoreFileNotFoundErrors).ToList(), chkIgnoreFileNotFoundErrors);
        }

        /// <summary>
        /// Builds one row per distinct mask name, ordered by name, across all configurations. For
        /// example, configurations holding {b, a} and {a} give rows a and b.
        /// </summary>
        private List<MaskCfgItem> GetMaskCfgItems()
        {
            IEnumerable<string> masks = cfgs.SelectMany(i => i.IMaskCfgs, (i, n) => new { i, n })
                .OrderBy(a => a.n.Name)
                .Select(a => a.n.Name).Distinct();

            List<MaskCfgItem> maskCfgItems = new List<MaskCfgItem>();

            List<string> foundMasks = new List<string>();
            foreach (string mask in masks)
            {
                if (foundMasks.Contains(mask) == false)
                {
                    foundMasks.Add(mask);
                    maskCfgItems.Add(new MaskCfgItem(mask, GetMaskCheckState(mask)));
                }
            }

            return maskCfgItems;
        }

        private CheckState GetMaskCheckState(string mask)
        {
            // The two flags record whether any configuration so far holds the mask and whether any
            // lacks it.
            bool clear = false;
            bool check = false;

            CheckState cs = CheckState.Unchecked;
            foreach (IMasksCfg cfg in cfgs)
            {
                if (cfg.ContainsMask(mask) == true)
                {
                    check = true;
                    cs = CheckState.Checked;
                }
                else
                {
                    clear = true;
                    cs = CheckState.Unchecked;
                }

                // Once both flags are set, the result is Indeterminate and the loop stops. For
                // three configurations where the first holds the mask and the second does not, the
                // loop stops after the second one.
                if (check == true & clear == true)
                {
                    cs = CheckState.Indeterminate;
                    break;
                }
            }

            // If every configuration holds the mask the result is Checked. If none does, or cfgs
            // is empty, it is Unchecked.
            return cs;
        }

        private void OnValueChanged()
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, new EventArgs());
            }
        }

        #endregion

        #region Dispose and Auto Sizer Generated Code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both mask pickers share one location and start hidden; DiscoverShares decides which one
        /// is visible. The MaskAdded events of both pickers feed OnMaskAdded.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnUnAssign = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlRight = new System.Windows.Forms.Panel();
            this.chkIgnoreFileNotFoundErrors = new System.Windows.Forms.CheckBox();
            this.lst = new ServerManager.Lib.Forms.CBListBoxCtrl();
            this.selectHostCtrl = new ServerManager.Lib.Hosts.SelectHostCtrl2();
            this.selectWindowsMasks = new ServerManager.Lib.Templates.LogMonitors.TextLog.SelectWindowsMasksCtrl();
            this.selectSftpMasks = new ServerManager.Lib.Templates.LogMonitors.TextLog.SelectSftpMasksCtrl();
            this.pnlRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnUnAssign
            // 
            this.btnUnAssign.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUnAssign.Enabled = false;
            this.btnUnAssign.Image = global::ServerManager.Lib.Properties.Resources.unassign_directory;
            this.btnUnAssign.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnUnAssign.Location = new System.Drawing.Point(632, 0);
            this.btnUnAssign.Name = "btnUnAssign";
            this.btnUnAssign.Size = new System.Drawing.Size(88, 24);
            this.btnUnAssign.TabIndex = 1;
            this.btnUnAssign.Text = "&Unassign";
            this.btnUnAssign.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip.SetToolTip(this.btnUnAssign, "Unassign the selected disks and shares");
            this.btnUnAssign.UseVisualStyleBackColor = true;
            this.btnUnAssign.Click += new System.EventHandler(this.btnUnAssign_Click);
            // 
            // btnClear
            // 
            this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClear.Image = global::ServerManager.Lib.Properties.Resources.clear;
            this.btnClear.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnClear.Location = new System.Drawing.Point(632, 24);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(88, 24);
            this.btnClear.TabIndex = 2;
            this.btnClear.Text = "&Clear";
            this.btnClear.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip.SetToolTip(this.btnClear, "Unassign all disks and shares");
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // toolTip
            // 
            this.toolTip.UseFading = false;
            // 
            // pnlRight
            // 
            this.pnlRight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlRight.Controls.Add(this.chkIgnoreFileNotFoundErrors);
            this.pnlRight.Controls.Add(this.lst);
            this.pnlRight.Controls.Add(this.btnUnAssign);
            this.pnlRight.Controls.Add(this.btnClear);
            this.pnlRight.Location = new System.Drawing.Point(0, 360);
            this.pnlRight.Name = "pnlRight";
            this.pnlRight.Size = new System.Drawing.Size(720, 104);
            this.pnlRight.TabIndex = 3;
            // 
            // chkIgnoreFileNotFoundErrors
            // 
            this.chkIgnoreFileNotFoundErrors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkIgnoreFileNotFoundErrors.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkIgnoreFileNotFoundErrors.Location = new System.Drawing.Point(632, 56);
            this.chkIgnoreFileNotFoundErrors.Name = "chkIgnoreFileNotFoundErrors";
            this.chkIgnoreFileNotFoundErrors.Size = new System.Drawing.Size(88, 48);
            this.chkIgnoreFileNotFoundErrors.TabIndex = 3;
            this.chkIgnoreFileNotFoundErrors.Text = "Ignore &file not found errors";
            this.chkIgnoreFileNotFoundErrors.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkIgnoreFileNotFoundErrors.UseVisualStyleBackColor = true;
            this.chkIgnoreFileNotFoundErrors.CheckStateChanged += new System.EventHandler(this.chkIgnoreFileNotFoundErrors_CheckStateChanged);
            // 
            // lst
            // 
            this.lst.AllowSorting = false;
            this.lst.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lst.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lst.HeaderText = "Assigned Files";
            this.lst.Location = new System.Drawing.Point(0, 0);
            this.lst.Name = "lst";
            this.lst.SeparatorColor = System.Drawing.Color.Silver;
            this.lst.ShowCustomizeSection = false;
            this.lst.ShowHeaderSection = true;
            this.lst.Size = new System.Drawing.Size(624, 104);
            this.lst.TabIndex = 0;
            this.lst.RowFocusChanged += new BinaryComponents.SuperList.ListControl.RowFocusChangedEventArgsHandler(this.lst_RowFocusChanged);
            this.lst.MouseClickedCell += new BinaryComponents.SuperList.ListControl.CellMouseClickedEventArgsHandler(this.lst_MouseClickedCell);
            // 
            // selectHostCtrl
            // 
            this.selectHostCtrl.Location = new System.Drawing.Point(0, 0);
            this.selectHostCtrl.Name = "selectHostCtrl";
            this.selectHostCtrl.Size = new System.Drawing.Size(400, 40);
            this.selectHostCtrl.TabIndex = 0;
            this.selectHostCtrl.Text = "&Servers/Workstations:";
            this.selectHostCtrl.ValueChanged += new ServerManager.Lib.Hosts.SelectHostCtrl2.ValueChangedDelegate(this.selectHostCtrl_ValueChanged);
            this.selectHostCtrl.AssignClicked += new ServerManager.Lib.Hosts.SelectHostCtrl2.AssignClickedDelegate(this.selectHostCtrl_AssignClicked);
            // 
            // selectWindowsMasks
            // 
            this.selectWindowsMasks.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.selectWindowsMasks.Location = new System.Drawing.Point(8, 48);
            this.selectWindowsMasks.Name = "selectWindowsMasks";
            this.selectWindowsMasks.Size = new System.Drawing.Size(712, 304);
            this.selectWindowsMasks.TabIndex = 4;
            this.selectWindowsMasks.Visible = false;
            this.selectWindowsMasks.MaskAdded += new ServerManager.Lib.Templates.LogMonitors.TextLog.SelectWindowsMasksCtrl.MaskAddedDelegate(this.OnMaskAdded);
            // 
            // selectSftpMasks
            // 
            this.selectSftpMasks.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.selectSftpMasks.Location = new System.Drawing.Point(8, 48);
            this.selectSftpMasks.Name = "selectSftpMasks";
            this.selectSftpMasks.Size = new System.Drawing.Size(712, 304);
            this.selectSftpMasks.TabIndex = 5;
            this.selectSftpMasks.Visible = false;
            this.selectSftpMasks.MaskAdded += new ServerManager.Lib.Templates.LogMonitors.TextLog.SelectSftpMasksCtrl.MaskAddedDelegate(this.OnMaskAdded);
            // 
            // AssignMasksCtrl
            // 
            this.Controls.Add(this.selectWindowsMasks);
            this.Controls.Add(this.selectHostCtrl);
            this.Controls.Add(this.pnlRight);
            this.Controls.Add(this.selectSftpMasks);
            this.Name = "AssignMasksCtrl";
            this.Size = new System.Drawing.Size(720, 464);
            this.pnlRight.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnUnAssign;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel pnlRight;
        private ServerManager.Lib.Forms.CBListBoxCtrl lst;
        private System.Windows.Forms.CheckBox chkIgnoreFileNotFoundErrors;
        private ServerManager.Lib.Hosts.SelectHostCtrl2 selectHostCtrl;
        /// <summary>
        /// Shown for hosts without SFTP. Its masks pass through FileSystemHelper.GetGenericUncPath
        /// before they are stored.
        /// </summary>
        private SelectWindowsMasksCtrl selectWindowsMasks;
        /// <summary>
        /// Shown for hosts with SFTP enabled. Its masks are stored as given.
        /// </summary>
        private SelectSftpMasksCtrl selectSftpMasks;

        #endregion

    }
}
