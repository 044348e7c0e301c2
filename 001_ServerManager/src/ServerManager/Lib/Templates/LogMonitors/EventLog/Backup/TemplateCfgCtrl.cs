using System.Linq;
using System.Windows.Forms;

namespace ServerManager.Lib.Templates.LogMonitors.EventLog.Backup
{
    /// <summary>
    /// Editor of event log backup templates: the logs backed up.
    /// </summary>
    public class TemplateCfgCtrl : TypeTemplateCfgCtrl<EventLogBackupTemplateCfg>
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
