using System.Linq;
using System.Windows.Forms;

namespace ServerManager.Lib.Templates.LogMonitors.TextLog.Consolidation
{
    /// <summary>
    /// Editor of text log consolidation templates: the files collected.
    /// </summary>
    public class TemplateCfgCtrl : TypeTemplateCfgCtrl<TextLogConsolidationTemplateCfg>
    {
        private readonly AssignMasksCtrl masksCtrl = new AssignMasksCtrl();

        public TemplateCfgCtrl()
            : base(false)
        {
            masksCtrl.ValueChanged += OnValueChanged;
            masksCtrl.AssignHostClicked += AssignClicked;
            AddTab("Files", masksCtrl);
        }

        public override void Initialize(ServerManager.Lib.Dat.Dats dats)
        {
            base.Initialize(dats);
            masksCtrl.Initialize(dats);
        }

        protected override void PopulateTypeControls()
        {
            masksCtrl.Values = typeCfgs.Cast<IMasksCfg>().ToList();
        }

        protected override void OnTabSelected(TabPage tp)
        {
            if (tp != null && tp.Controls.Contains(masksCtrl))
                masksCtrl.SetTemplateValues(cfgs);
        }
    }
}
