/*
 * Hosts the tabbed editor for one or more selected server-monitor templates. Setting Values or
 * Value stores the selection in the base class, keeps the server-monitor subset in smCfgs, and
 * rebuilds the tabs through PopulateControls. The Monitor tab gets a type-specific editor only
 * when every selected template has the same type. Change events from the child editors are
 * forwarded through OnValueChanged, and ValidateConfiguration switches to the tab holding the
 * first failing setting before rethrowing.
 */
namespace ServerManager.Lib.Templates.ServerMonitors
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;
    using ServerManager.Lib.Dat;

    public partial class TemplateCfgCtrl : BaseTemplateCfgCtrl
    {
        /// <summary>
        /// The type-specific editor currently on the Monitor tab, or null when none is shown.
        /// </summary>
        BaseServerMonitorTemplateCfgCtrl ctrl;

        /// <summary>
        /// Rebuilt from cfgs on every Values or Value assignment; templates whose BaseCfg is not a
        /// server monitor are left out.
        /// </summary>
        protected List<BaseServerMonitorTemplateCfg> smCfgs = new List<BaseServerMonitorTemplateCfg>();

        public TemplateCfgCtrl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Passes the data set to the three fixed child editors; PopulateControls initializes the
        /// Monitor tab editor separately when it creates one.
        /// </summary>
        public override void Initialize(Dats dats)
        {
            base.Initialize(dats);

            this.generalCtrl.Initialize(dats);
            this.failureRecoveryActionsCtrl.Initialize(dats);
            this.advancedCtrl.Initialize(dats);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<TemplateCfg> Values
        {
            set
            {
                base.Values = value;

                var enumerable = this.cfgs.Where(i => i.BaseCfg is BaseServerMonitorTemplateCfg)
                                          .Select(i => i.BaseCfg as BaseServerMonitorTemplateCfg);
                this.smCfgs = enumerable.ToList();

                this.PopulateControls();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override TemplateCfg Value
        {
            set
            {
                base.Value = value;

                var enumerable = this.cfgs.Where(i => i.BaseCfg is BaseServerMonitorTemplateCfg)
                                          .Select(i => i.BaseCfg as BaseServerMonitorTemplateCfg);
                this.smCfgs = enumerable.ToList();

                this.PopulateControls();
            }
        }

        public override void ValidateConfiguration()
        {
            // General checks run for every template before any schedule or monitor check, and the
            // first exception stops validation.
            foreach (var cfg in this.cfgs)
            {
                try
                {
                    cfg.ValidateGeneral();
                }
                catch (System.Exception)
                {
                    this.tabCtrl.SelectedTab = this.tpGeneral;
                    throw;
                }
            }

            foreach (var cfg in this.smCfgs)
            {
                try
                {
                    cfg.ValidateSchedule();
                }
                catch (System.Exception)
                {
                    // Schedule failures select the General tab, and the bare throw keeps the
                    // original exception and its stack trace for the caller.
                    this.tabCtrl.SelectedTab = this.tpGeneral;
                    throw;
                }

                try
                {
                    cfg.ValidateMonitor();
                }
                catch (System.Exception)
                {
                    this.tabCtrl.SelectedTab = this.tpMonitor;
                    throw;
                }
            }
        }

        void OnValueChanged(object sender, System.EventArgs e)
        {
            this.OnValueChanged();
        }

        void PopulateControls()
        {
            this.generalCtrl.Values = this.cfgs;

            var ttc = TemplateTypes.Ping;
            // Starts false for an empty selection, so no Monitor editor is created; for example
            // WindowsService, WindowsService stays true, while WindowsService, Ping ends false and
            // leaves the Monitor tab empty.
            var onlyIdenticalTemplates = this.cfgs.Count > 0;
            for (int i = 0; i < this.cfgs.Count; i++)
            {
                if (i == 0)
                {
                    // The first template's type is the one the rest are compared to, so the
                    // initial value of ttc is never used in a comparison.
                    ttc = this.cfgs[i].BaseCfg.Type;
                }
                else
                {
                    if (this.cfgs[i].BaseCfg.Type != ttc)
                    {
                        onlyIdenticalTemplates = false;
                        break;
                    }
                }
            }

            // The old editor is removed first so the Monitor tab never hosts two editors, nor one
            // bound to templates no longer selected.
            if (this.ctrl != null)
            {
                this.tpMonitor.Controls.Remove(this.ctrl);
                this.ctrl = null;
            }

            if (onlyIdenticalTemplates)
            {
                // The cast throws if the first template is not a server monitor template.
                this.ctrl = ((BaseServerMonitorTemplateCfg)this.cfgs[0].BaseCfg).CreateServerMonitorTemplateCfgCtrl();
                this.ctrl.SetDpi();
                this.ctrl.Initialize(dats);
                this.ctrl.HostTemplateAssignmentsChanged += new System.EventHandler(this.OnHostTemplateAssignmentsChanged);
                this.ctrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
                this.ctrl.Values = this.cfgs;

                this.tpMonitor.Controls.Add(this.ctrl);
            }

            //setup the actions
            var templatesCfgs = cfgs.Select(i => i.BaseCfg);
            // Unlike smCfgs, the actions editor gets the base config of every selected template.
            this.failureRecoveryActionsCtrl.Values = templatesCfgs.ToList();

            //setup the advanced tab
            this.advancedCtrl.Values = this.Values;
        }
    }
}
