/*
 * Edits one or more monitor template settings at once. When Values or Value is assigned, it keeps
 * the file-count settings found among the supplied configurations. PopulateControls then hands
 * each tab's sub-control a list taken from those settings, one entry per configuration. Edits from
 * the sub-controls and the two checkboxes are funnelled into OnValueChanged. ValidateConfiguration
 * checks each configuration and switches to the tab holding the first failing section before
 * rethrowing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Templates.DiskMonitors.Controls;

namespace ServerManager.Lib.Templates.DiskMonitors.FileCount
{
    public partial class TemplateCfgCtrl : BaseTemplateCfgCtrl
    {
        /// <summary>
        /// False while PopulateControls writes checkbox states, so the CheckStateChanged handlers
        /// do not copy those states back into the configurations.
        /// </summary>
        bool initialized;

        public TemplateCfgCtrl()
        {
            InitializeComponent();

            directoriesCfgCtrl.AssignHostClicked += new Hosts.SelectHostCtrl2.AssignClickedDelegate(AssignClicked);
        }

        /// <summary>
        /// Passes the data source to the sub-controls that take one; call this before assigning
        /// Values so those controls are ready when they are filled.
        /// </summary>
        public override void Initialize(Dats dats)
        {
            base.Initialize(dats);

            generalCtrl.Initialize(dats);
            directoriesCfgCtrl.Initialize(dats);
            warningActionsCtrl.Initialize(dats);
            criticalActionsCtrl.Initialize(dats);
            recoveryActionIdsCtrl.Initialize(dats);
            errorActionsCtrl.Initialize(dats);
            advancedCtrl.Initialize(dats);
        }

        #region Properties

        /// <summary>
        /// Starts empty, so validation or checkbox changes before any Values assignment loop over
        /// nothing.
        /// </summary>
        List<FileCountTemplateCfg> typeCfgs = new List<FileCountTemplateCfg>();

        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public override List<TemplateCfg> Values 
        {
            set
            {
                base.Values = value;

                // Only entries whose BaseCfg is a FileCountTemplateCfg are kept. For example, with
                // three configurations of which two are file-count, typeCfgs holds two while
                // generalCtrl still receives all three through cfgs.
                var typeCfgs = cfgs.Where(i => i.BaseCfg is FileCountTemplateCfg).Select(i => i.BaseCfg as FileCountTemplateCfg);
                this.typeCfgs = typeCfgs.ToList();

                // Cleared for the whole refill and set again only after PopulateControls returns.
                initialized = false;

                PopulateControls();

                initialized = true;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public override TemplateCfg Value
        {
            set
            {
                base.Value = value;

                var typeCfgs = cfgs.Where(i => i.BaseCfg is FileCountTemplateCfg).Select(i => i.BaseCfg as FileCountTemplateCfg);
                this.typeCfgs = typeCfgs.ToList();

                initialized = false;

                PopulateControls();

                initialized = true;
            }
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// General checks run for every configuration first, then the type checks in schedule,
        /// paths, monitor order; the first exception stops validation and propagates with its tab
        /// shown.
        /// </summary>
        public override void ValidateConfiguration()
        {
            foreach (TemplateCfg cfg in cfgs)
            {
                try { cfg.ValidateGeneral(); }
                catch (Exception) { tabCtrl.SelectedTab = tpGeneral; throw; }
            }

            foreach (FileCountTemplateCfg cfg in typeCfgs)
            {
                try { cfg.ValidateSchedule(); }
                catch (Exception) { tabCtrl.SelectedTab = tpGeneral; throw; }

                try { cfg.ValidatePaths(); }
                catch (Exception) { tabCtrl.SelectedTab = tpDirectories; throw; }

                try { cfg.ValidateMonitor(); }
                catch (Exception) { tabCtrl.SelectedTab = tpMonitor; throw; }
            }
        }

        #endregion
        #region EventHandlers

        private void OnValueChanged(object sender, EventArgs e)
        {
            OnValueChanged();
        }

        /// <summary>
        /// Writes the checkbox state to every selected file-count configuration, then reports a
        /// change.
        /// </summary>
        private void chkCalculateSizeOnDisk_CheckStateChanged(object sender, EventArgs e)
        {
            if (!initialized)
            { return;  }

            try
            {
                foreach (FileCountTemplateCfg cfg in typeCfgs)
                {
                    // Indeterminate matches no case, so each configuration keeps its own value.
                    switch (this.chkCalculateSizeOnDisk.CheckState)
                    {
                        case CheckState.Unchecked: cfg.CalculateSizeOnDisk = false; break;
                        case CheckState.Checked: cfg.CalculateSizeOnDisk = true; break;
                    }
                }

                OnValueChanged();
            }
            catch (Exception ex) { CBMessageBox.Show(ex); }
        }

        /// <summary>
        /// Same pattern as the size-on-disk handler: Checked or Unchecked is copied to every
        /// configuration, and Indeterminate leaves each one unchanged.
        /// </summary>
        private void chkOnlyFireWhenSiblingsAreOK_CheckStateChanged(object sender, EventArgs e)
        {
            if (!initialized)
            { return; }

            try
            {
                foreach (FileCountTemplateCfg cfg in typeCfgs)
                {
                    switch (chkOnlyFireWhenSiblingsAreOK.CheckState)
                    {
                        case CheckState.Unchecked: cfg.OnlyFireWhenSiblingsAreOK = false; break;
                        case CheckState.Checked: cfg.OnlyFireWhenSiblingsAreOK = true; break;
                    }
                }

                OnValueChanged();
            }
            catch (Exception ex) { CBMessageBox.Show(ex); }
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Each list is built in typeCfgs order, so index N in every sub-control refers to the same
        /// configuration.
        /// </summary>
        void PopulateControls()
        {
            generalCtrl.Values = cfgs;

            IEnumerable<DirectoriesCfg> directoriesCfgs = typeCfgs.Select(i => i.DirectoriesCfg);

            // Both controls get separate lists that hold the same DirectoriesCfg objects, so an
            // edit made on either tab changes the shared settings.
            directoriesCfgCtrl.Values = directoriesCfgs.ToList();
            exclusionsCtrl.Values = directoriesCfgs.ToList();

            IEnumerable<CountCfg> warningSize = typeCfgs.Select(i => i.WarningCountCfg);
            warningSizeCtrl.Values = warningSize.ToList();

            IEnumerable<CountCfg> criticalSize = typeCfgs.Select(i => i.CriticalCountCfg);
            criticalSizeCtrl.Values = criticalSize.ToList();

            IEnumerable<ActionsCfg> warningActionCfg = typeCfgs.Select(i => i.WarningActionsCfg);
            warningActionsCtrl.Values = warningActionCfg.ToList();

            IEnumerable<ActionsCfg> criticalActionCfg = typeCfgs.Select(i => i.CriticalActionsCfg);
            criticalActionsCtrl.Values = criticalActionCfg.ToList();

            IEnumerable<FkIdsCfg> recoveryActionIdsCfg = typeCfgs.Select(i => i.RecoveryActionIdsCfg);
            recoveryActionIdsCtrl.Values = recoveryActionIdsCfg.ToList();

            IEnumerable<ActionsCfg> errorActionCfg = typeCfgs.Select(i => i.ErrorActionsCfg);
            errorActionsCtrl.Values = errorActionCfg.ToList();


            IEnumerable<bool> onlyFireWhenSiblingsAreOK = typeCfgs.Select(i => i.OnlyFireWhenSiblingsAreOK);
            // One bool per configuration goes to CBControl.SetCheckBox, which decides the shown
            // state from the whole list.
            CBControl.SetCheckBox(onlyFireWhenSiblingsAreOK.ToList(), chkOnlyFireWhenSiblingsAreOK);

            IEnumerable<bool> calculateSizeOnDisk = typeCfgs.Select(i => i.CalculateSizeOnDisk);
            CBControl.SetCheckBox(calculateSizeOnDisk.ToList(), chkCalculateSizeOnDisk);

            // The advanced settings use the base list rather than the filtered file-count list.
            advancedCtrl.Values = base.Values;
        }

        #endregion
    }
}
