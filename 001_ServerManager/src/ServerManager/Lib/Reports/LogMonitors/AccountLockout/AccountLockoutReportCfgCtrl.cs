/*
 * A settings panel whose two check boxes choose, for every selected account lockout config,
 * between listing the accounts locked now and the full lockout history. Setting Values or Value
 * collects the AccountLockoutReportCfg objects behind the given report configs into typeCfgs. It
 * then fills the boxes while initialized is false, which keeps the handlers quiet. Ticking either
 * box writes ShowAll into each collected config, sets the other box to the opposite state and
 * raises OnValueChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;


namespace ServerManager.Lib.Reports.LogMonitors.AccountLockout
{
    public class AccountLockoutReportCfgCtrl : BaseReportTypeCfgCtrl
    {
        private IContainer components = null;
        /// <summary>
        /// Despite the prefix, both are check boxes that the handlers keep in opposite states, so
        /// together they act as a two-way choice.
        /// </summary>
        private CheckBox rdoShowLocked;
        private CheckBox rdoShowAll;

        /// <summary>
        /// The configs this panel edits. Configs of other types in cfgs are left out, so the list
        /// can be empty.
        /// </summary>
        private List<AccountLockoutReportCfg> typeCfgs = new List<AccountLockoutReportCfg>();

        public AccountLockoutReportCfgCtrl()
        {
            InitializeComponent();
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<ReportCfg> Values
        {
            set
            {
                base.Values = value;

                // Keeps only entries whose BaseCfg is an AccountLockoutReportCfg, so the as cast
                // in Select never yields null.
                IEnumerable<AccountLockoutReportCfg> linqCfgs = cfgs.Where(
                    delegate(ReportCfg i)
                    {
                        return i.BaseCfg is AccountLockoutReportCfg;
                    }).Select(
                    delegate(ReportCfg i)
                    {
                        return i.BaseCfg as AccountLockoutReportCfg;
                    });

                typeCfgs = linqCfgs.ToList();

                // Clearing initialized makes both CheckStateChanged handlers return early while
                // PopulateControls sets the boxes, so loading values does not write back into the
                // configs or raise OnValueChanged.
                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ReportCfg Value
        {
            set
            {
                base.Value = value;

                IEnumerable<AccountLockoutReportCfg> linqCfgs = cfgs.Where(
                    delegate(ReportCfg i)
                    {
                        return i.BaseCfg is AccountLockoutReportCfg;
                    }).Select(
                    delegate(ReportCfg i)
                    {
                        return i.BaseCfg as AccountLockoutReportCfg;
                    });

                typeCfgs = linqCfgs.ToList();

                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        private void rdoShowLocked_CheckStateChanged(object sender, EventArgs e)
        {
            if (initialized == false)
            {
                return;
            }

            try
            {                
                // With no configs in typeCfgs the loop body never runs, so the other box keeps its
                // state and only OnValueChanged is raised.
                foreach (AccountLockoutReportCfg typeCfg in typeCfgs)
                {
                    // Unchecking rdoShowLocked sets ShowAll true and checks rdoShowAll. That
                    // raises rdoShowAll_CheckStateChanged, which writes the same value again and
                    // raises OnValueChanged a second time. An Indeterminate state matches no case
                    // and leaves the configs unchanged.
                    switch (rdoShowLocked.CheckState)
                    {
                        case CheckState.Unchecked:
                            {
                                typeCfg.ShowAll = true;
                                rdoShowAll.CheckState = CheckState.Checked;
                            }
                            break;

                        case CheckState.Checked:
                            {
                                typeCfg.ShowAll = false;
                                rdoShowAll.CheckState = CheckState.Unchecked;
                            }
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

        private void rdoShowAll_CheckStateChanged(object sender, EventArgs e)
        {
            if (initialized == false)
            {
                return;
            }

            try
            {                
                foreach (AccountLockoutReportCfg typeCfg in typeCfgs)
                {
                    // Mirror of the locked box handler: ShowAll follows this box directly, and the
                    // locked box is set to the opposite.
                    switch (rdoShowAll.CheckState)
                    {
                        case CheckState.Unchecked:
                            {
                                typeCfg.ShowAll = false;
                                rdoShowLocked.CheckState = CheckState.Checked;
                            }
                            break;

                        case CheckState.Checked:
                            {
                                typeCfg.ShowAll = true;
                                rdoShowLocked.CheckState = CheckState.Unchecked;
                            }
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

        private void PopulateControls()
        {
            // The locked box is given the negated ShowAll flag of each config, and the history box
            // the flags as they are.
            CBControl.SetCheckBox(typeCfgs.Select(i => !i.ShowAll).ToList(), rdoShowLocked);
            CBControl.SetCheckBox(typeCfgs.Select(i => i.ShowAll).ToList(), rdoShowAll);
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
        /// Designer layout: places the two boxes and subscribes both CheckStateChanged handlers,
        /// which act only once initialized is true.
        /// </summary>
        private void InitializeComponent()
        {
            this.rdoShowLocked = new System.Windows.Forms.CheckBox();
            this.rdoShowAll = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // rdoShowLocked
            // 
            this.rdoShowLocked.AutoSize = true;
            this.rdoShowLocked.Location = new System.Drawing.Point(16, 16);
            this.rdoShowLocked.Name = "rdoShowLocked";
            this.rdoShowLocked.Size = new System.Drawing.Size(232, 17);
            this.rdoShowLocked.TabIndex = 0;
            this.rdoShowLocked.Text = "Show all currently locked out user accounts";
            this.rdoShowLocked.UseVisualStyleBackColor = true;
            this.rdoShowLocked.CheckStateChanged += new System.EventHandler(this.rdoShowLocked_CheckStateChanged);
            // 
            // rdoShowAll
            // 
            this.rdoShowAll.AutoSize = true;
            this.rdoShowAll.Location = new System.Drawing.Point(16, 40);
            this.rdoShowAll.Name = "rdoShowAll";
            this.rdoShowAll.Size = new System.Drawing.Size(124, 17);
            this.rdoShowAll.TabIndex = 1;
            this.rdoShowAll.Text = "Show lockout history";
            this.rdoShowAll.UseVisualStyleBackColor = true;
            this.rdoShowAll.CheckStateChanged += new System.EventHandler(this.rdoShowAll_CheckStateChanged);
            // 
            // AccountLockoutReportCfgCtrl
            // 
            this.Controls.Add(this.rdoShowAll);
            this.Controls.Add(this.rdoShowLocked);
            this.Name = "AccountLockoutReportCfgCtrl";
            this.Size = new System.Drawing.Size(640, 480);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
