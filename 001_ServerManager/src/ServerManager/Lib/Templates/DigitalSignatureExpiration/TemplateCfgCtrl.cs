/*
 * Edits one or more digital signature expiration template cfgs at once through tabbed child
 * controls. Setting Value or Values hands the cfgs to the base class and keeps the
 * DigitalSignatureExpirationTemplateCfg ones in typeCfgs. It then fills every control from them
 * while the initialized flag is cleared. After that, edits in the days box and the sibling
 * checkbox are written to each cfg in typeCfgs. Child controls report their own edits through the
 * shared OnValueChanged handler. Initialize passes the same Dats to the base class and to every
 * child control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DigitalSignatureExpiration;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Templates.LogMonitors.TextLog;

namespace ServerManager.Lib.Templates.DigitalSignatureExpiration
{
    public partial class TemplateCfgCtrl : BaseTemplateCfgCtrl
    {
        /// <summary>
        /// This flag is false while PopulateControls runs, so the days and checkbox handlers ignore
        /// the events that filling raises instead of writing the displayed values back.
        /// </summary>
        private bool initialized;
        /// <summary>
        /// Typed view of the base class's cfgs, rebuilt each time Value or Values is set.
        /// </summary>
        private List<DigitalSignatureExpirationTemplateCfg> typeCfgs = new List<DigitalSignatureExpirationTemplateCfg>();

        public TemplateCfgCtrl()
        {
            InitializeComponent();
        }

        public override void Initialize(Dats dats)
        {
            base.Initialize(dats);

            generalCtrl.Initialize(dats);
            filesCfgCtrl.Initialize(dats);
            warningActionsCtrl.Initialize(dats);
            criticalActionsCtrl.Initialize(dats);
            recoveryActionIdsCtrl.Initialize(dats);
            errorActionsCtrl.Initialize(dats);
            advancedCtrl.Initialize(dats);
        }

        /// <summary>
        /// Applies the template cfg to the UI.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<TemplateCfg> Values
        {
            set
            {
                base.Values = value;

                // Cfgs whose BaseCfg has another type are dropped, so days, mask and action edits
                // reach only matching cfgs.
                typeCfgs = cfgs.Where(i => i.BaseCfg is DigitalSignatureExpirationTemplateCfg)
                    .Select(i => i.BaseCfg as DigitalSignatureExpirationTemplateCfg)
                    .ToList();

                initialized = false;

                PopulateControls();

                initialized = true;
            }
        }

        /// <summary>
        /// Applies the template cfg to the UI.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override TemplateCfg Value
        {
            set
            {
                base.Value = value;

                typeCfgs = cfgs.Where(i => i.BaseCfg is DigitalSignatureExpirationTemplateCfg)
                    .Select(i => i.BaseCfg as DigitalSignatureExpirationTemplateCfg)
                    .ToList();

                initialized = false;

                PopulateControls();

                initialized = true;
            }
        }

        /// <summary>
        /// Validation runs in three passes: general settings of every cfg, then schedules, then
        /// masks. The first failure selects the tab holding the bad setting and is rethrown as a
        /// TemplateValidationException naming that template, so no later check runs.
        /// </summary>
        public override void ValidateConfiguration()
        {
            foreach (TemplateCfg templateCfg in cfgs)
            {
                try
                {
                    templateCfg.ValidateGeneral();
                }
                catch (Exception e)
                {
                    tabCtrl.SelectedTab = tpGeneral;
                    throw new TemplateValidationException(templateCfg, e.Message);
                }
            }

            foreach (DigitalSignatureExpirationTemplateCfg typeCfg in typeCfgs)
            {
                try
                {
                    typeCfg.ValidateSchedule();

                }
                catch (Exception e)
                {
                    // Schedule errors also select the General tab.
                    tabCtrl.SelectedTab = tpGeneral;
                    throw new TemplateValidationException(typeCfg.TemplateCfg, e.Message);
                }
            }

            foreach (DigitalSignatureExpirationTemplateCfg cfg in typeCfgs)
            {
                try
                {
                    cfg.ValidateMasks();
                }
                catch (Exception e)
                {
                    tabCtrl.SelectedTab = tpFiles;
                    throw new TemplateValidationException(cfg.TemplateCfg, e.Message);
                }
            }
        }

        private void OnValueChanged(object sender, EventArgs e)
        {
            OnValueChanged();
        }

        /// <summary>
        /// Forwards the files tab's host assignment to AssignClicked, with this control as the
        /// sender.
        /// </summary>
        private void filesCfgCtrl_AssignHostClicked(object sender, HostCfg hostCfg)
        {
            AssignClicked(this, hostCfg);
        }

        private void chkOnlyFireWhenSiblingsAreOK_CheckStateChanged(object sender, EventArgs e)
        {
            if (!initialized) return;

            try
            {
                foreach (DigitalSignatureExpirationTemplateCfg typeCfg in typeCfgs)
                {
                    // Indeterminate leaves each cfg's setting as it was; only Checked or Unchecked
                    // overwrite the value on every cfg in typeCfgs.
                    switch (chkOnlyFireWhenSiblingsAreOK.CheckState)
                    {
                        case CheckState.Indeterminate:
                            break;
                        case CheckState.Unchecked:
                            typeCfg.OnlyFireWhenSiblingsAreOK = false;
                            break;
                        case CheckState.Checked:
                            typeCfg.OnlyFireWhenSiblingsAreOK = true;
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

        /// <summary>
        /// Runs the monitor once against the chosen host using the first cfg, and refuses when more
        /// than one typed cfg is selected. Only an OK result reaches OnTestComplete; any other
        /// state is shown as an alert status.
        /// </summary>
        private void selectHostCtrl_TestClicked(object sender, HostCfg hostCfg)
        {
            try
            {
                if (typeCfgs.Count > 1) throw new Exception(Resources.STR_SELECT_SINGLE_TEMPLATE);

                SetWaitCursor();

                TemplateCfg templateCfg = cfgs[0];

                DigitalSignatureExpirationMonitor monitor = new DigitalSignatureExpirationMonitor(hostCfg, templateCfg, DateTime.Now, null);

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
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

            // This line is reached after success or after a caught error, so the wait cursor is
            // reset in both cases.
            SetDefaultCursor();
        }

        private void tabCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The files tab is refreshed from the current cfgs each time it is selected, not
                // only when values are set.
                if (tabCtrl.SelectedTab == tpFiles)
                {
                    filesCfgCtrl.SetTemplateValues(cfgs);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

        }

        private void txtDays_TextChanged(object sender, EventArgs e)
        {
            if (!initialized) return;

            try
            {
                ushort days;
                // Text that is not a whole number from 0 to 65535 is ignored without touching any
                // cfg, for example empty text, "-1" or "70000". Typing "30" sets Days to 30 on
                // every cfg.
                if (UInt16.TryParse(txtDays.Text, out days))
                {
                    foreach (DigitalSignatureExpirationTemplateCfg typeCfg in typeCfgs)
                    {
                        typeCfg.Days = days;
                    }

                    OnValueChanged();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Fills each child control from the current cfgs. The days box and checkbox get one value
        /// per typed cfg through the CBControl helpers. Both setters call this with initialized
        /// false.
        /// </summary>
        private void PopulateControls()
        {
            generalCtrl.Values = cfgs;
            filesCfgCtrl.Values = typeCfgs.Select(i => i as IMasksCfg).ToList();
            CBControl.SetTextBox(typeCfgs.Select(i => i.Days.ToString()).ToList(), txtDays);
            warningActionsCtrl.Values = typeCfgs.Select(i => i.WarningActionsCfg).ToList();
            criticalActionsCtrl.Values = typeCfgs.Select(i => i.CriticalActionsCfg).ToList();
            recoveryActionIdsCtrl.Values = typeCfgs.Select(i => i.RecoveryActionIdsCfg).ToList();
            errorActionsCtrl.Values = typeCfgs.Select(i => i.ErrorActionsCfg).ToList();
            CBControl.SetCheckBox(typeCfgs.Select(i => i.OnlyFireWhenSiblingsAreOK).ToList(), chkOnlyFireWhenSiblingsAreOK);

            // The advanced control gets the list from the Values getter rather than the filtered
            // typeCfgs.
            advancedCtrl.Values = Values;
        }
    }
}
