using System.Collections.Generic;
using ServerManager.Forms;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.Templates
{
    /// <summary>
    /// Document view that edits one template. A new template is sent to the service as a new one,
    /// an existing one as an update.
    /// </summary>
    public class TemplateCfgDocumentViewCtrl : BasePropertiesDocumentViewCtrl
    {
        private readonly TemplateCfgCtrl ctrl = new TemplateCfgCtrl();
        private TemplateCfg value;

        public TemplateCfgDocumentViewCtrl()
        {
            Detail = "Use the controls below to modify the template.";
            Image = Properties.Resources.template;
            ctrl.ValueChanged += OnValueChanged;
            SetEditor(ctrl);
        }

        public override void Initialize(Dats dats, BaseCfg baseCfg)
        {
            this.dats = dats;
            ctrl.Initialize(dats);
            Bind(new TemplateCfg(dats, (TemplateCfg)baseCfg, false));
            // A new template can be saved before any edit.
            if (value.IsNew)
            {
                OnValueChanged(this, System.EventArgs.Empty);
            }
        }

        private void Bind(TemplateCfg cfg)
        {
            value = cfg;
            SetTitle(cfg);
            ctrl.Values = new List<TemplateCfg> { cfg };
        }

        public void SetTitle(TemplateCfg cfg)
        {
            SetTitle(cfg.Name, "Template");
        }

        protected override bool IsDirty
        {
            get { return value.IsDirty; }
        }

        protected override void Store()
        {
            ctrl.ValidateConfiguration();
            value.ValidateConfiguration();
            if (value.IsNew)
            {
                dats.IpcClient.SetTemplate(value);
            }
            else
            {
                // Assignments made elsewhere since the tab opened are kept unless this tab changed them.
                if (!value.AssignedHostsIsDirty) value.LoadHostAssignments();
                if (!value.AssignedHostGroupsIsDirty) value.LoadHostGroupAssignments();
                dats.IpcClient.SetTemplates(new List<TemplateCfg> { value });
            }
        }

        protected override void Reload()
        {
            Bind(new TemplateCfg(dats, value, false));
        }
    }
}
