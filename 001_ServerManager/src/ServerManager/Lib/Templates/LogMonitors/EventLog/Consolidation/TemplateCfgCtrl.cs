using System.Linq;
using System.Windows.Forms;

namespace ServerManager.Lib.Templates.LogMonitors.EventLog.Consolidation
{
    /// <summary>
    /// Editor of event log consolidation templates: the logs collected.
    /// </summary>
    public class TemplateCfgCtrl : TypeTemplateCfgCtrl<EventLogConsolidationTemplateCfg>
    {
        private readonly LogsCtrl logsCtrl = new LogsCtrl();

        public TemplateCfgCtrl()
            : base(false)
        {
            logsCtrl.ValueChanged += OnValueChanged;
            logsCtrl.AssignHostClicked += AssignClicked;
            AddTab("Logs", logsCtrl);
        }

        public override void Initialize(ServerManager.Lib.Dat.Dats dats)
        {
            base.Initialize(dats);
            logsCtrl.Initialize(dats);
        }

        protected override void PopulateTypeControls()
        {
            logsCtrl.Values = typeCfgs.Cast<ILogsCfg>().ToList();
        }

        protected override void OnTabSelected(TabPage tp)
        {
            if (tp != null && tp.Controls.Contains(logsCtrl))
                logsCtrl.SetTemplateValues(cfgs);
        }
    }
}
