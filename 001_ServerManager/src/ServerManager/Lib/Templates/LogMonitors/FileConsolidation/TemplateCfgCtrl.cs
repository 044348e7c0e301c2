using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Templates.DiskMonitors.Controls;

namespace ServerManager.Lib.Templates.LogMonitors.FileConsolidation
{
    /// <summary>
    /// Editor of file consolidation templates: the directories collected and those left out.
    /// </summary>
    public class TemplateCfgCtrl : TypeTemplateCfgCtrl<FileConsolidationTemplateCfg>
    {
        private readonly AssignDirectoriesCtrl directoriesCtrl = new AssignDirectoriesCtrl();
        private readonly ExclusionsCtrl exclusionsCtrl = new ExclusionsCtrl();

        public TemplateCfgCtrl()
            : base(false)
        {
            directoriesCtrl.View = ServerManager.Lib.Templates.DiskMonitors.Controls.Views.Template;
            directoriesCtrl.ValueChanged += OnValueChanged;
            directoriesCtrl.AssignHostClicked += AssignClicked;
            exclusionsCtrl.ValueChanged += OnValueChanged;
            AddTab("Directories", directoriesCtrl);
            AddTab("Exclusions", exclusionsCtrl);
        }

        public override void Initialize(ServerManager.Lib.Dat.Dats dats)
        {
            base.Initialize(dats);
            directoriesCtrl.Initialize(dats);
        }

        protected override void PopulateTypeControls()
        {
            directoriesCtrl.Values = typeCfgs.Select(i => i.DirectoriesCfg).ToList();
            exclusionsCtrl.Values = typeCfgs.Select(i => i.DirectoriesCfg).ToList();
        }

        protected override void OnTabSelected(TabPage tp)
        {
            if (tp != null && tp.Controls.Contains(directoriesCtrl))
                directoriesCtrl.SetTemplateValues(cfgs);
        }
    }
}
