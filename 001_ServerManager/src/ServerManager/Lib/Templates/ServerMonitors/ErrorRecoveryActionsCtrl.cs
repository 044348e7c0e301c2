/*
 * Edits the failure-action and recovery-action settings of a list of template configurations at
 * once, through two child editors and one checkbox. Assigning Values splits each configuration
 * into its ErrorActionsCfg and RecoveryActionIdsCfg, hands those lists to the child editors and
 * sets the checkbox from every configuration's OnlyFireWhenSiblingsAreOK. Checkbox edits are
 * written straight back into every configuration. Changes from the checkbox or either child are
 * raised as this control's ValueChanged. Any exception in a handler is shown with CBMessageBox
 * instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using ServerManager.Lib.Forms;
using ServerManager.Lib;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Actions;

namespace ServerManager.Lib.Templates.ServerMonitors
{
    public class ErrorRecoveryActionsCtrl : CBCtrl
    {
        /// <summary>
        /// One ErrorActionsCfg per entry in cfgs, in the same order, given to failureActionsCtrl as
        /// its Values.
        /// </summary>
        private List<ActionsCfg> failureActionsCfgs;
        /// <summary>
        /// One RecoveryActionIdsCfg per entry in cfgs, in the same order, given to
        /// recoveryActionIdsCtrl as its Values.
        /// </summary>
        private List<FkIdsCfg> recoveryActionIdsCfgs;
        private List<BaseTemplateTypeCfg> cfgs;
        /// <summary>
        /// False until the first Values assignment completes, and false again while controls are
        /// being filled. Every handler returns at once while it is false, so cfgs, which is null
        /// before Values is set, is never iterated then.
        /// </summary>
        private bool initialized;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox chkOnlyFireWhenSiblingsAreOK;
        private RecoveryActionIdsCtrl recoveryActionIdsCtrl;
        private ServerManager.Lib.Actions.ActionsCfgCtrl failureActionsCtrl;
        private System.Windows.Forms.Label lblCriticalActions;
        private System.Windows.Forms.PictureBox picCriticalActions;

        public event EventHandler ValueChanged;


        // Methods
        public ErrorRecoveryActionsCtrl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Only forwards dats to the two child editors; this control keeps no reference to it.
        /// </summary>
        public void Initialize(Dats dats)
        {
            this.failureActionsCtrl.Initialize(dats);
            this.recoveryActionIdsCtrl.Initialize(dats);
        }

        private void chkOnlyFireWhenSiblingsAreOK_CheckStateChanged(object sender, EventArgs e)
        {
            if (!initialized)
            {
                return;
            }

            try
            {
                foreach (BaseTemplateTypeCfg cfg in cfgs)
                {
                    // The Indeterminate state has no case, so the configurations keep their
                    // current values and ValueChanged is still raised.
                    switch (chkOnlyFireWhenSiblingsAreOK.CheckState)
                    {
                        case CheckState.Unchecked:
                            cfg.OnlyFireWhenSiblingsAreOK = false;
                            break;

                        case CheckState.Checked:
                            cfg.OnlyFireWhenSiblingsAreOK = true;
                            break;
                    }
                }

                if (ValueChanged != null)
                {
                    ValueChanged(this, e);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Shared handler for both child editors: it re-raises their change with this control as
        /// the sender.
        /// </summary>
        private void OnValueChanged(object sender, EventArgs e)
        {
            if (!initialized)
            {
                return;
            }

            try
            {
                if (ValueChanged != null)
                {
                    ValueChanged(this, e);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void PopulateControls()
        {
            this.failureActionsCtrl.Values = failureActionsCfgs;

            // Passes one flag per configuration, in cfgs order.
            CBControl.SetCheckBox(cfgs.Select(i => i.OnlyFireWhenSiblingsAreOK).ToList(), this.chkOnlyFireWhenSiblingsAreOK);

            this.recoveryActionIdsCtrl.Values = recoveryActionIdsCfgs;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.chkOnlyFireWhenSiblingsAreOK = new System.Windows.Forms.CheckBox();
            this.recoveryActionIdsCtrl = new ServerManager.Lib.Templates.RecoveryActionIdsCtrl();
            this.failureActionsCtrl = new ServerManager.Lib.Actions.ActionsCfgCtrl();
            this.lblCriticalActions = new System.Windows.Forms.Label();
            this.picCriticalActions = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picCriticalActions)).BeginInit();
            this.SuspendLayout();
            // 
            // chkOnlyFireWhenSiblingsAreOK
            // 
            this.chkOnlyFireWhenSiblingsAreOK.AutoSize = true;
            this.chkOnlyFireWhenSiblingsAreOK.Location = new System.Drawing.Point(0, 176);
            this.chkOnlyFireWhenSiblingsAreOK.Name = "chkOnlyFireWhenSiblingsAreOK";
            this.chkOnlyFireWhenSiblingsAreOK.Size = new System.Drawing.Size(166, 17);
            this.chkOnlyFireWhenSiblingsAreOK.TabIndex = 3;
            this.chkOnlyFireWhenSiblingsAreOK.Text = "&Only fire when siblings are OK";
            this.chkOnlyFireWhenSiblingsAreOK.UseVisualStyleBackColor = true;
            this.chkOnlyFireWhenSiblingsAreOK.CheckStateChanged += new System.EventHandler(this.chkOnlyFireWhenSiblingsAreOK_CheckStateChanged);
            // 
            // recoveryActionIdsCtrl
            // 
            this.recoveryActionIdsCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.recoveryActionIdsCtrl.Location = new System.Drawing.Point(0, 208);
            this.recoveryActionIdsCtrl.Name = "recoveryActionIdsCtrl";
            this.recoveryActionIdsCtrl.Size = new System.Drawing.Size(264, 120);
            this.recoveryActionIdsCtrl.TabIndex = 4;
            this.recoveryActionIdsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // failureActionsCtrl
            // 
            this.failureActionsCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.failureActionsCtrl.Location = new System.Drawing.Point(0, 24);
            this.failureActionsCtrl.Name = "failureActionsCtrl";
            this.failureActionsCtrl.Size = new System.Drawing.Size(264, 152);
            this.failureActionsCtrl.TabIndex = 2;
            this.failureActionsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // lblCriticalActions
            // 
            this.lblCriticalActions.AutoSize = true;
            this.lblCriticalActions.Location = new System.Drawing.Point(24, 3);
            this.lblCriticalActions.Name = "lblCriticalActions";
            this.lblCriticalActions.Size = new System.Drawing.Size(215, 13);
            this.lblCriticalActions.TabIndex = 1;
            this.lblCriticalActions.Text = "&Fire these actions when this monitor triggers:";
            // 
            // picCriticalActions
            // 
            this.picCriticalActions.Image = global::ServerManager.Lib.Properties.Resources.critical_alpha;
            this.picCriticalActions.Location = new System.Drawing.Point(0, 0);
            this.picCriticalActions.Name = "picCriticalActions";
            this.picCriticalActions.Size = new System.Drawing.Size(16, 16);
            this.picCriticalActions.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picCriticalActions.TabIndex = 37;
            this.picCriticalActions.TabStop = false;
            // 
            // ErrorRecoveryActionsCtrl
            // 
            this.Controls.Add(this.chkOnlyFireWhenSiblingsAreOK);
            this.Controls.Add(this.failureActionsCtrl);
            this.Controls.Add(this.lblCriticalActions);
            this.Controls.Add(this.picCriticalActions);
            this.Controls.Add(this.recoveryActionIdsCtrl);
            this.Name = "ErrorRecoveryActionsCtrl";
            this.Size = new System.Drawing.Size(264, 328);
            ((System.ComponentModel.ISupportInitialize)(this.picCriticalActions)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<BaseTemplateTypeCfg> Values
        {
            set
            {
                // A null list becomes three empty lists, so populating and later handlers iterate
                // over nothing.
                if (value == null)
                {
                    this.cfgs = new List<BaseTemplateTypeCfg>();
                    this.failureActionsCfgs = new List<ActionsCfg>();
                    this.recoveryActionIdsCfgs = new List<FkIdsCfg>();
                }
                else
                {
                    this.cfgs = value;

                    // Both projections run over value position by position, so index n in each
                    // list belongs to value[n].
                    IEnumerable<ActionsCfg> actionsCfgsEnumerable = from i in value select i.ErrorActionsCfg;
                    IEnumerable<FkIdsCfg> FkIdsCfgEnumerable = from i in value select i.RecoveryActionIdsCfg;

                    this.failureActionsCfgs = actionsCfgsEnumerable.ToList();
                    this.recoveryActionIdsCfgs = FkIdsCfgEnumerable.ToList();
                }

                this.initialized = false;

                PopulateControls();

                // This is set only after PopulateControls, so filling the controls on any
                // assignment raises no ValueChanged and writes nothing back.
                this.initialized = true;
            }
        }
    }

}
