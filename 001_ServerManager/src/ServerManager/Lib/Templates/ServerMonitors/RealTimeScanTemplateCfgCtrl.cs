/*
 * Tabbed editor for one or more real-time scan templates at once, with General, Monitor, Actions
 * and Advanced pages. Setting Values or Value stores the templates, keeps the subset whose BaseCfg
 * is a server monitor template, and calls PopulateControls, which feeds each page and builds the
 * editor for the Monitor page. That editor comes from the first template's own factory and is
 * placed only when all selected templates share one type. Edits on any page are forwarded as the
 * base control's value-changed notification. ValidateConfiguration moves to the tab holding the
 * failing check before rethrowing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.Templates.ServerMonitors
{
    public class RealTimeScanTemplateCfgCtrl : BaseTemplateCfgCtrl
    {
        #region Data Members

        /// <summary>
        /// Per-type monitor editor currently on the Monitor tab, or null when the selected
        /// templates differ in type.
        /// </summary>
        private BaseServerMonitorTemplateCfgCtrl ctrl;
        /// <summary>
        /// Templates whose BaseCfg is a BaseServerMonitorTemplateCfg, rebuilt on every Values or
        /// Value set.
        /// </summary>
        protected List<BaseServerMonitorTemplateCfg> smCfgs = new List<BaseServerMonitorTemplateCfg>();

        #endregion

        #region Constructors and Initialization

        public RealTimeScanTemplateCfgCtrl()
        {
            InitializeComponent();
        }

        public override void Initialize(Dats dats)
        {
            base.Initialize(dats);
            // Child editors get the same Dats; the Monitor editor is initialized later, when
            // PopulateControls creates it.
            generalCtrl.Initialize(dats);
            failureRecoveryActionsCtrl.Initialize(dats);
        }

        #endregion

        #region Properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<TemplateCfg> Values
        {
            set
            {
                base.Values = value;
                // Entries of other kinds are dropped by the cast-and-filter, so smCfgs can be
                // shorter than cfgs.
                var smCfgs2 = cfgs.Where(i => (i.BaseCfg as BaseServerMonitorTemplateCfg) != null).Select(i => i.BaseCfg as BaseServerMonitorTemplateCfg);
                smCfgs = smCfgs2.ToList();
                PopulateControls();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override TemplateCfg Value
        {
            set
            {
                base.Value = value;
                var smCfgs2 = cfgs.Where(i => (i.BaseCfg as BaseServerMonitorTemplateCfg) != null).Select(i => i.BaseCfg as BaseServerMonitorTemplateCfg);
                smCfgs = smCfgs2.ToList();
                PopulateControls();
            }
        }

        #endregion

        #region BaseTemplateCfgCtrl members

        public override void ValidateConfiguration()
        {
            foreach (var cfg in cfgs)
            {
                // Each template's general settings and schedule are checked first. On failure the
                // General tab is shown and the exception is rethrown unchanged, so the caller
                // still receives it.
                try
                {
                    cfg.ValidateGeneral();
                    ((BaseServerMonitorTemplateCfg)cfg.BaseCfg).ValidateSchedule();
                }
                catch (System.Exception)
                {
                    tabCtrl.SelectedTab = tpGeneral;
                    throw;
                }
            }

            foreach (var smCfg in smCfgs)
            {
                try
                {
                    smCfg.ValidateSchedule();
                }
                catch (System.Exception)
                {
                    tabCtrl.SelectedTab = tpGeneral;
                    throw;
                }

                // Monitor settings are checked per template after its schedule; a failure selects
                // the Monitor tab.
                try
                {
                    smCfg.ValidateMonitor();
                }
                catch (System.Exception)
                {
                    tabCtrl.SelectedTab = tpMonitor;
                    throw;
                }
            }
        }

        #endregion

        #region Event Handlers

        private void OnValueChanged(object sender, EventArgs e)
        {
            // Every child editor's change funnels into the base control's parameterless notifier.
            OnValueChanged();
        }

        #endregion

        #region Methods

        private void PopulateControls()
        {
            // The General page always gets the full list, whatever the types.
            generalCtrl.Values = cfgs;
            TemplateTypes types = TemplateTypes.Ping;
            bool equalTypes = true;
            // Compares each template's type with the first; one mismatch stops the loop and leaves
            // the Monitor tab empty.
            for (int i = 0; i < cfgs.Count; ++i)
            {
                if (i == 0)
                {
                    types = cfgs[i].BaseCfg.Type;
                }
                else if (cfgs[i].BaseCfg.Type != types)
                {
                    equalTypes = false;
                    break;
                }
            }

            if (ctrl != null)
            {
                // The previous editor is taken off the tab, so only one is shown and none stays
                // bound to templates no longer selected.
                tpMonitor.Controls.Remove(ctrl);
                ctrl = null;
            }

            if (equalTypes)
            {
                // Events are wired before Values is set, and only then is the editor added to the
                // Monitor tab.
                ctrl = (cfgs[0].BaseCfg as BaseServerMonitorTemplateCfg).CreateServerMonitorTemplateCfgCtrl();
                ctrl.SetDpi();
                ctrl.Initialize(dats);
                ctrl.HostTemplateAssignmentsChanged += OnHostTemplateAssignmentsChanged;
                ctrl.ValueChanged += OnValueChanged;
                ctrl.Values = cfgs;
                tpMonitor.Controls.Add(ctrl);
            }

            // The Actions page gets each template's BaseCfg, and the Advanced page gets the base
            // class's list.
            var bases = cfgs.Select(i => i.BaseCfg);
            failureRecoveryActionsCtrl.Values = bases.ToList();
            advancedCtrl.Values = base.Values;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabCtrl = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.generalCtrl = new ServerManager.Lib.Templates.GeneralRealTimeScanCtrl();
            this.tpMonitor = new System.Windows.Forms.TabPage();
            this.tpActions = new System.Windows.Forms.TabPage();
            this.failureRecoveryActionsCtrl = new ServerManager.Lib.Templates.ServerMonitors.ErrorRecoveryActionsCtrl();
            this.tpAdvanced = new System.Windows.Forms.TabPage();
            this.advancedCtrl = new ServerManager.Lib.Templates.AdvancedCtrl();
            this.tabCtrl.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.tpActions.SuspendLayout();
            this.tpAdvanced.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabCtrl
            // 
            this.tabCtrl.Controls.Add(this.tpGeneral);
            this.tabCtrl.Controls.Add(this.tpMonitor);
            this.tabCtrl.Controls.Add(this.tpActions);
            this.tabCtrl.Controls.Add(this.tpAdvanced);
            this.tabCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabCtrl.Location = new System.Drawing.Point(0, 0);
            this.tabCtrl.Name = "tabCtrl";
            this.tabCtrl.SelectedIndex = 0;
            this.tabCtrl.Size = new System.Drawing.Size(640, 480);
            this.tabCtrl.TabIndex = 0;
            // 
            // tpGeneral
            // 
            this.tpGeneral.Controls.Add( this.generalCtrl );
            this.tpGeneral.Location = new System.Drawing.Point( 4, 22 );
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.Padding = new System.Windows.Forms.Padding( 3 );
            this.tpGeneral.Size = new System.Drawing.Size( 632, 454 );
            this.tpGeneral.TabIndex = 0;
            this.tpGeneral.Text = "General";
            this.tpGeneral.UseVisualStyleBackColor = true;
            // 
            // generalCtrl
            // 
            this.generalCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.generalCtrl.Location = new System.Drawing.Point( 16, 16 );
            this.generalCtrl.Name = "generalCtrl";
            this.generalCtrl.Size = new System.Drawing.Size( 600, 424 );
            this.generalCtrl.TabIndex = 0;
            this.generalCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // tpMonitor
            // 
            this.tpMonitor.Location = new System.Drawing.Point( 4, 22 );
            this.tpMonitor.Name = "tpMonitor";
            this.tpMonitor.Padding = new System.Windows.Forms.Padding( 3 );
            this.tpMonitor.Size = new System.Drawing.Size( 632, 454 );
            this.tpMonitor.TabIndex = 5;
            this.tpMonitor.Text = "Monitor";
            this.tpMonitor.UseVisualStyleBackColor = true;
            // 
            // tpActions
            // 
            this.tpActions.Controls.Add( this.failureRecoveryActionsCtrl );
            this.tpActions.Location = new System.Drawing.Point( 4, 22 );
            this.tpActions.Name = "tpActions";
            this.tpActions.Padding = new System.Windows.Forms.Padding( 3 );
            this.tpActions.Size = new System.Drawing.Size( 632, 454 );
            this.tpActions.TabIndex = 2;
            this.tpActions.Text = "Actions";
            this.tpActions.UseVisualStyleBackColor = true;
            // 
            // failureRecoveryActionsCtrl
            // 
            this.failureRecoveryActionsCtrl.Location = new System.Drawing.Point( 16, 16 );
            this.failureRecoveryActionsCtrl.Name = "failureRecoveryActionsCtrl";
            this.failureRecoveryActionsCtrl.Size = new System.Drawing.Size( 424, 344 );
            this.failureRecoveryActionsCtrl.TabIndex = 0;
            this.failureRecoveryActionsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // tpAdvanced
            // 
            this.tpAdvanced.Controls.Add( this.advancedCtrl );
            this.tpAdvanced.Location = new System.Drawing.Point( 4, 22 );
            this.tpAdvanced.Name = "tpAdvanced";
            this.tpAdvanced.Padding = new System.Windows.Forms.Padding( 3 );
            this.tpAdvanced.Size = new System.Drawing.Size( 632, 454 );
            this.tpAdvanced.TabIndex = 10;
            this.tpAdvanced.Text = "Advanced";
            this.tpAdvanced.UseVisualStyleBackColor = true;
            // 
            // advancedCtrl
            // 
            this.advancedCtrl.Location = new System.Drawing.Point( 16, 16 );
            this.advancedCtrl.Name = "advancedCtrl";
            this.advancedCtrl.Size = new System.Drawing.Size( 592, 208 );
            this.advancedCtrl.TabIndex = 0;
            this.advancedCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // RealTimeScanTemplateCfgCtrl
            // 
            this.Controls.Add(this.tabCtrl);
            this.Name = "RealTimeScanTemplateCfgCtrl";
            this.Size = new System.Drawing.Size(640, 480);
            this.tabCtrl.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpActions.ResumeLayout(false);
            this.tpAdvanced.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TabControl tabCtrl;
        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.TabPage tpActions;
        private GeneralRealTimeScanCtrl generalCtrl;
        private ErrorRecoveryActionsCtrl failureRecoveryActionsCtrl;
        private System.Windows.Forms.TabPage tpMonitor;
        private System.Windows.Forms.TabPage tpAdvanced;
        private AdvancedCtrl advancedCtrl;
    }
}
