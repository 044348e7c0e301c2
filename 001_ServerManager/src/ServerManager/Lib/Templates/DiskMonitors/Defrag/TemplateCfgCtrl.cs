/*
 * Provides a tabbed WinForms editor that edits one or more defrag template configurations at the
 * same time. Setting Values or Value stores the template configs in the base class and keeps the
 * ones whose BaseCfg is a DefragTemplateCfg in typeCfgs. It then fills every child editor with
 * initialized set to false, so checkbox events raised while loading write nothing back. After
 * loading, checkbox changes are written to every selected config and reported through
 * OnValueChanged. ValidateConfiguration switches to the tab of the first failing check before
 * rethrowing the error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates.DiskMonitors.Defrag
{
    public class TemplateCfgCtrl : BaseTemplateCfgCtrl
    {
        /// <summary>
        /// Holds only the defrag-specific part of each template in cfgs, in the same order;
        /// templates whose BaseCfg is another type are left out, so this list can be shorter than
        /// cfgs.
        /// </summary>
        private List<DefragTemplateCfg> typeCfgs = new List<DefragTemplateCfg>();

        /// <summary>
        /// Stays false while PopulateControls runs, so that setting the checkboxes from the data
        /// does not write the combined state back into each config.
        /// </summary>
        private bool initialized;

        public TemplateCfgCtrl()
        {
            InitializeComponent();
            // Sends the host picker's assign click to AssignClicked.
            this.assignNetNamesCtrl.AssignHostClicked += new Hosts.SelectHostCtrl2.AssignClickedDelegate(this.AssignClicked);
        }

        /// <summary>
        /// Passes the same dats to the base and to each child editor that takes it.
        /// </summary>
        public override void Initialize(ServerManager.Lib.Dat.Dats dats)
        {
            base.Initialize(dats);
            this.generalCtrl.Initialize(dats);
            this.assignNetNamesCtrl.Initialize(dats);
            this.completeActionIdsCtrl.Initialize(dats);
            this.errorActionsCtrl.Initialize(dats);
            this.advancedCtrl.Initialize(dats);
        }

        /// <summary>
        /// Routes the ValueChanged event of each child editor into the parameterless
        /// OnValueChanged, so all child edits produce one kind of notification.
        /// </summary>
        private void OnValueChanged(object sender, EventArgs e)
        {
            this.OnValueChanged();
        }

        /// <summary>
        /// Applies the checkbox state to every selected config. Indeterminate writes nothing, so
        /// mixed values survive. For example, with two configs holding true and false, the box
        /// shows Indeterminate and both keep their values; clicking it to Checked sets both to
        /// true.
        /// </summary>
        private void chkOnlyFireWhenSiblingsAreOK_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }
            try
            {
                foreach (DefragTemplateCfg typeCfg in this.typeCfgs)
                {
                    switch (this.chkOnlyFireWhenSiblingsAreOK.CheckState)
                    {
                        case CheckState.Indeterminate:
                        {
                            break;
                        }
                        case CheckState.Checked:
                        {
                            typeCfg.OnlyFireWhenSiblingsAreOK = true;
                            break;
                        }
                        default:
                        {
                            typeCfg.OnlyFireWhenSiblingsAreOK = false;
                            break;
                        }
                    }
                }
                this.OnValueChanged();
            }
            catch (Exception exception)
            {
                CBMessageBox.Show(exception);
            }
        }

        private void chkScanAllDiskShares_CheckStateChanged(object sender, EventArgs e)
        {
            // Toggles visibility before the initialized guard, so the layout also follows changes
            // made while loading. Indeterminate hides both editors, because neither comparison
            // matches.
            this.exclusionsCtrl.Visible = this.chkScanAllDiskShares.CheckState == CheckState.Checked;
            this.assignNetNamesCtrl.Visible = this.chkScanAllDiskShares.CheckState == CheckState.Unchecked;
            if (!this.initialized)
            {
                return;
            }
            try
            {
                foreach (DefragTemplateCfg typeCfg in this.typeCfgs)
                {
                    switch (this.chkScanAllDiskShares.CheckState)
                    {
                        case CheckState.Indeterminate:
                        {
                            break;
                        }
                        case CheckState.Checked:
                        {
                            typeCfg.ScanAllDiskShares = true;
                            break;
                        }
                        default:
                        {
                            typeCfg.ScanAllDiskShares = false;
                            break;
                        }
                    }
                }
                // Reloads both net name editors so they show the configs after the new
                // ScanAllDiskShares value has been written.
                this.PopulateNetNameControls();
                this.OnValueChanged();
            }
            catch (Exception exception)
            {
                CBMessageBox.Show(exception);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out four tabs. The exclusions editor and the assign editor sit at almost the same
        /// spot on the Disks tab, and the code only ever shows one of them. Every child editor's
        /// ValueChanged is wired to OnValueChanged.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemplateCfgCtrl));
            this.tabCtrl = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.generalCtrl = new GeneralFunctionCtrl();
            this.tpNetNames = new System.Windows.Forms.TabPage();
            this.exclusionsCtrl = new NetNameExclusionsCtrl();
            this.chkScanAllDiskShares = new System.Windows.Forms.CheckBox();
            this.assignNetNamesCtrl = new AssignNetNamesCtrl();
            this.lblNetNames = new System.Windows.Forms.Label();
            this.tpActions = new System.Windows.Forms.TabPage();
            this.completeActionIdsCtrl = new Lib.Actions.CompleteActionIdsCtrl();
            this.chkOnlyFireWhenSiblingsAreOK = new System.Windows.Forms.CheckBox();
            this.picError = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.errorActionsCtrl = new Lib.Actions.ActionsCfgCtrl();
            this.tpAdvanced = new System.Windows.Forms.TabPage();
            this.advancedCtrl = new AdvancedCtrl();
            this.tabCtrl.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.tpNetNames.SuspendLayout();
            this.tpActions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picError)).BeginInit();
            this.tpAdvanced.SuspendLayout();
            this.SuspendLayout();

            this.tabCtrl.Controls.Add(this.tpGeneral);
            this.tabCtrl.Controls.Add(this.tpNetNames);
            this.tabCtrl.Controls.Add(this.tpActions);
            this.tabCtrl.Controls.Add(this.tpAdvanced);
            this.tabCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabCtrl.Location = new System.Drawing.Point(0, 0);
            this.tabCtrl.Name = "tabCtrl";
            this.tabCtrl.SelectedIndex = 0;
            this.tabCtrl.Size = new System.Drawing.Size(640, 480);
            this.tabCtrl.TabIndex = 0;
            this.tabCtrl.SelectedIndexChanged += new EventHandler(this.tabCtrl_SelectedIndexChanged);

            this.tpGeneral.Controls.Add(this.generalCtrl);
            this.tpGeneral.Location = new System.Drawing.Point(4, 22);
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tpGeneral.Size = new System.Drawing.Size(632, 454);
            this.tpGeneral.TabIndex = 0;
            this.tpGeneral.Text = "General";
            this.tpGeneral.UseVisualStyleBackColor = true;

            this.generalCtrl.Location = new System.Drawing.Point(16, 16);
            this.generalCtrl.Name = "generalCtrl";
            this.generalCtrl.Size = new System.Drawing.Size(408, 312);
            this.generalCtrl.TabIndex = 1;
            this.generalCtrl.ValueChanged += new EventHandler(this.OnValueChanged);

            this.tpNetNames.Controls.Add(this.exclusionsCtrl);
            this.tpNetNames.Controls.Add(this.chkScanAllDiskShares);
            this.tpNetNames.Controls.Add(this.assignNetNamesCtrl);
            this.tpNetNames.Controls.Add(this.lblNetNames);
            this.tpNetNames.Location = new System.Drawing.Point(4, 22);
            this.tpNetNames.Name = "tpNetNames";
            this.tpNetNames.Padding = new System.Windows.Forms.Padding(3);
            this.tpNetNames.Size = new System.Drawing.Size(632, 454);
            this.tpNetNames.TabIndex = 8;
            this.tpNetNames.Text = "Disks";
            this.tpNetNames.UseVisualStyleBackColor = true;

            this.exclusionsCtrl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.exclusionsCtrl.Location = new System.Drawing.Point(16, 120);
            this.exclusionsCtrl.Name = "exclusionsCtrl";
            this.exclusionsCtrl.Size = new System.Drawing.Size(416, 320);
            this.exclusionsCtrl.TabIndex = 6;
            this.exclusionsCtrl.ValueChanged += new EventHandler(this.OnValueChanged);

            this.chkScanAllDiskShares.AutoSize = true;
            this.chkScanAllDiskShares.Location = new System.Drawing.Point(16, 95);
            this.chkScanAllDiskShares.Name = "chkScanAllDiskShares";
            this.chkScanAllDiskShares.Size = new System.Drawing.Size(228, 17);
            this.chkScanAllDiskShares.TabIndex = 4;
            this.chkScanAllDiskShares.Text = "&Defragment all disk shares (e.g. c$, d$, e$)";
            this.chkScanAllDiskShares.UseVisualStyleBackColor = true;
            this.chkScanAllDiskShares.CheckStateChanged += new EventHandler(this.chkScanAllDiskShares_CheckStateChanged);

            this.assignNetNamesCtrl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.assignNetNamesCtrl.Location = new System.Drawing.Point(16, 119);
            this.assignNetNamesCtrl.Name = "assignNetNamesCtrl";
            this.assignNetNamesCtrl.Size = new System.Drawing.Size(600, 321);
            this.assignNetNamesCtrl.TabIndex = 5;
            this.assignNetNamesCtrl.Visible = false;
            this.assignNetNamesCtrl.ValueChanged += new EventHandler(this.OnValueChanged);

            this.lblNetNames.Location = new System.Drawing.Point(16, 15);
            this.lblNetNames.Name = "lblNetNames";
            this.lblNetNames.Size = new System.Drawing.Size(424, 72);
            this.lblNetNames.TabIndex = 3;
            this.lblNetNames.Text = resources.GetString("lblNetNames.Text");

            this.tpActions.Controls.Add(this.completeActionIdsCtrl);
            this.tpActions.Controls.Add(this.chkOnlyFireWhenSiblingsAreOK);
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

            this.completeActionIdsCtrl.Location = new System.Drawing.Point(16, 16);
            this.completeActionIdsCtrl.Name = "completeActionIdsCtrl";
            this.completeActionIdsCtrl.Size = new System.Drawing.Size(400, 120);
            this.completeActionIdsCtrl.TabIndex = 0;
            this.completeActionIdsCtrl.ValueChanged += new EventHandler(this.OnValueChanged);

            this.chkOnlyFireWhenSiblingsAreOK.AutoSize = true;
            this.chkOnlyFireWhenSiblingsAreOK.Location = new System.Drawing.Point(16, 336);
            this.chkOnlyFireWhenSiblingsAreOK.Name = "chkOnlyFireWhenSiblingsAreOK";
            this.chkOnlyFireWhenSiblingsAreOK.Size = new System.Drawing.Size(264, 17);
            this.chkOnlyFireWhenSiblingsAreOK.TabIndex = 3;
            this.chkOnlyFireWhenSiblingsAreOK.Text = "&Only fire error actions when sibling monitors are OK";
            this.chkOnlyFireWhenSiblingsAreOK.UseVisualStyleBackColor = true;
            this.chkOnlyFireWhenSiblingsAreOK.CheckStateChanged += new EventHandler(this.chkOnlyFireWhenSiblingsAreOK_CheckStateChanged);

            this.picError.Image = global::ServerManager.Lib.Properties.Resources.error_alpha;
            this.picError.Location = new System.Drawing.Point(16, 152);
            this.picError.Name = "picError";
            this.picError.Size = new System.Drawing.Size(16, 16);
            this.picError.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picError.TabIndex = 30;
            this.picError.TabStop = false;

            this.label1.Location = new System.Drawing.Point(40, 152);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(208, 32);
            this.label1.TabIndex = 1;
            this.label1.Text = "Fire a error alert when service is unable to execute this function or save the results:";

            this.errorActionsCtrl.Location = new System.Drawing.Point(16, 184);
            this.errorActionsCtrl.Name = "errorActionsCtrl";
            this.errorActionsCtrl.Size = new System.Drawing.Size(400, 152);
            this.errorActionsCtrl.TabIndex = 2;
            this.errorActionsCtrl.ValueChanged += new EventHandler(this.OnValueChanged);

            this.tpAdvanced.Controls.Add(this.advancedCtrl);
            this.tpAdvanced.Location = new System.Drawing.Point(4, 22);
            this.tpAdvanced.Name = "tpAdvanced";
            this.tpAdvanced.Padding = new System.Windows.Forms.Padding(3);
            this.tpAdvanced.Size = new System.Drawing.Size(632, 454);
            this.tpAdvanced.TabIndex = 9;
            this.tpAdvanced.Text = "Advanced";
            this.tpAdvanced.UseVisualStyleBackColor = true;

            this.advancedCtrl.Location = new System.Drawing.Point(16, 16);
            this.advancedCtrl.Name = "advancedCtrl";
            this.advancedCtrl.Size = new System.Drawing.Size(592, 208);
            this.advancedCtrl.TabIndex = 0;
            this.advancedCtrl.ValueChanged += new EventHandler(this.OnValueChanged);

            this.Controls.Add(this.tabCtrl);
            this.Name = "TemplateCfgCtrl";
            this.Size = new System.Drawing.Size(640, 480);
            this.tabCtrl.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpNetNames.ResumeLayout(false);
            this.tpNetNames.PerformLayout();
            this.tpActions.ResumeLayout(false);
            this.tpActions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picError)).EndInit();
            this.tpAdvanced.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void PopulateControls()
        {
            // The general editor gets the full template configs; the other editors get only the
            // defrag parts in typeCfgs.
            this.generalCtrl.Values = this.cfgs;
            CBControl.SetCheckBox((new List<bool>(
                from i in this.typeCfgs
                select i.ScanAllDiskShares)), this.chkScanAllDiskShares);
            // Matches the visibility rule in chkScanAllDiskShares_CheckStateChanged: unchecked
            // shows the assign list, checked shows exclusions, and a mixed state hides both.
            switch (this.chkScanAllDiskShares.CheckState)
            {
                case CheckState.Unchecked:
                {
                    this.assignNetNamesCtrl.Visible = true;
                    this.exclusionsCtrl.Visible = false;
                    break;
                }
                case CheckState.Checked:
                {
                    this.assignNetNamesCtrl.Visible = false;
                    this.exclusionsCtrl.Visible = true;
                    break;
                }
                default:
                {
                    this.assignNetNamesCtrl.Visible = false;
                    this.exclusionsCtrl.Visible = false;
                    break;
                }
            }
            this.PopulateNetNameControls();
            IEnumerable<ServerManager.Lib.Cfgs.FkIdsCfg> fkIdsCfgs =
				from i in this.typeCfgs
				select i.CompleteActionIdsCfg;
            this.completeActionIdsCtrl.Values = fkIdsCfgs.ToList<ServerManager.Lib.Cfgs.FkIdsCfg>();
            IEnumerable<ServerManager.Lib.Actions.ActionsCfg> errorActionsCfgs =
				from i in this.typeCfgs
				select i.ErrorActionsCfg;
            this.errorActionsCtrl.Values = errorActionsCfgs.ToList<ServerManager.Lib.Actions.ActionsCfg>();
            CBControl.SetCheckBox((new List<bool>(
				from i in this.typeCfgs
				select i.OnlyFireWhenSiblingsAreOK)), this.chkOnlyFireWhenSiblingsAreOK);
            // The advanced editor gets the base class's values rather than typeCfgs.
            this.advancedCtrl.Values = base.Values;
        }

        private void PopulateNetNameControls()
        {
            // Each editor gets its own list, but both lists hold the same config objects, so an
            // edit made in either editor reaches the same config.
            IEnumerable<INetNamesCfg> netNamesCfgs =
				from i in this.typeCfgs
				select (INetNamesCfg)i;
            this.assignNetNamesCtrl.Values = netNamesCfgs.ToList<INetNamesCfg>();
            this.exclusionsCtrl.Values = netNamesCfgs.ToList<INetNamesCfg>();
        }

        private void tabCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Every time the Disks tab is opened, the current template configs are pushed to
                // the assign editor again.
                if (this.tabCtrl.SelectedTab == this.tpNetNames)
                {
                    this.assignNetNamesCtrl.SetTemplateValues(this.cfgs);
                }
            }
            catch (Exception exception)
            {
                CBMessageBox.Show(exception);
            }
        }

        /// <summary>
        /// Runs the general check for every template first, then the schedule and path checks for
        /// each defrag config in turn. The first failure selects the tab that holds the bad field,
        /// and throw; rethrows it with its original stack. A schedule error therefore opens
        /// General, and a path error opens Disks.
        /// </summary>
        public override void ValidateConfiguration()
        {
            foreach (TemplateCfg cfg in this.cfgs)
            {
                try
                {
                    cfg.ValidateGeneral();
                }
                catch (Exception)
                {
                    this.tabCtrl.SelectedTab = this.tpGeneral;
                    throw;
                }
            }
            foreach (DefragTemplateCfg typeCfg in this.typeCfgs)
            {
                try
                {
                    typeCfg.ValidateSchedule();
                }
                catch (Exception)
                {
                    this.tabCtrl.SelectedTab = this.tpGeneral;
                    throw;
                }
                try
                {
                    typeCfg.ValidatePaths();
                }
                catch (Exception)
                {
                    this.tabCtrl.SelectedTab = this.tpNetNames;
                    throw;
                }
            }
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabCtrl;
        private System.Windows.Forms.TabPage tpGeneral;
        private GeneralFunctionCtrl generalCtrl;
        private System.Windows.Forms.TabPage tpActions;
        private System.Windows.Forms.PictureBox picError;
        private System.Windows.Forms.Label label1;
        private Lib.Actions.ActionsCfgCtrl errorActionsCtrl;
        private System.Windows.Forms.CheckBox chkOnlyFireWhenSiblingsAreOK;
        private Lib.Actions.CompleteActionIdsCtrl completeActionIdsCtrl;
        private System.Windows.Forms.TabPage tpNetNames;
        private System.Windows.Forms.CheckBox chkScanAllDiskShares;
        private AssignNetNamesCtrl assignNetNamesCtrl;
        private System.Windows.Forms.Label lblNetNames;
        private System.Windows.Forms.TabPage tpAdvanced;
        private AdvancedCtrl advancedCtrl;
        private NetNameExclusionsCtrl exclusionsCtrl;

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public override List<TemplateCfg> Values
        {
            set
            {
                // The base setter runs first because the query below reads this.cfgs.
                base.Values = value;
                IEnumerable<DefragTemplateCfg> typeCfgs =
					from i in this.cfgs
					where i.BaseCfg is DefragTemplateCfg
					select i.BaseCfg as DefragTemplateCfg;
                this.typeCfgs = typeCfgs.ToList<DefragTemplateCfg>();
                // Loading happens with initialized off, and it is switched back on only after
                // PopulateControls returns.
                this.initialized = false;
                this.PopulateControls();
                this.initialized = true;
            }
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public override TemplateCfg Value
        {
            set
            {
                // Same steps as the Values setter, for a single template; the query reads
                // this.cfgs after base.Value has been assigned.
                base.Value = value;
                IEnumerable<DefragTemplateCfg> typeCfgs =
					from i in this.cfgs
					where i.BaseCfg is DefragTemplateCfg
					select i.BaseCfg as DefragTemplateCfg;
                this.typeCfgs = typeCfgs.ToList<DefragTemplateCfg>();
                this.initialized = false;
                this.PopulateControls();
                this.initialized = true;
            }
        }
    }
}
