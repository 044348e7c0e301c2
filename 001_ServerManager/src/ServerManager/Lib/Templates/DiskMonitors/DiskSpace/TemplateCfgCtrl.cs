using System.Linq;
using System.Windows.Forms;

namespace ServerManager.Lib.Templates.DiskMonitors.DiskSpace
{
    /// <summary>
    /// Editor of disk space templates: the disks and shares checked and those left out.
    /// </summary>
    public class TemplateCfgCtrl : TypeTemplateCfgCtrl<DiskSpaceTemplateCfg>
    {
        private readonly AssignNetNamesCtrl netNamesCtrl = new AssignNetNamesCtrl();
        private readonly NetNameExclusionsCtrl exclusionsCtrl = new NetNameExclusionsCtrl();

        public TemplateCfgCtrl()
            : base(false)
        {
            netNamesCtrl.ValueChanged += OnValueChanged;
            netNamesCtrl.AssignHostClicked += AssignClicked;
            exclusionsCtrl.ValueChanged += OnValueChanged;
            AddTab("Disks", netNamesCtrl);
            AddTab("Exclusions", exclusionsCtrl);
        }

        public override void Initialize(ServerManager.Lib.Dat.Dats dats)
        {
            base.Initialize(dats);
            netNamesCtrl.Initialize(dats);
        }

        protected override void PopulateTypeControls()
        {
            netNamesCtrl.Values = typeCfgs.Cast<INetNamesCfg>().ToList();
            exclusionsCtrl.Values = typeCfgs.Cast<INetNamesCfg>().ToList();
        }

        protected override void OnTabSelected(TabPage tp)
        {
            if (tp != null && tp.Controls.Contains(netNamesCtrl))
                netNamesCtrl.SetTemplateValues(cfgs);
        }
    }
}
