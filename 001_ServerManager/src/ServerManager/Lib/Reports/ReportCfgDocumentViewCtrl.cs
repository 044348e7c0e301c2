using System.Collections.Generic;
using ServerManager.Forms;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.Reports
{
    /// <summary>
    /// Document view that edits one report. A new report is sent to the service as a new one, an
    /// existing one as an update.
    /// </summary>
    public class ReportCfgDocumentViewCtrl : BasePropertiesDocumentViewCtrl
    {
        private readonly ReportCfgCtrl ctrl = new ReportCfgCtrl();
        private ReportCfg value;

        public ReportCfgDocumentViewCtrl()
        {
            Detail = "Use the controls below to modify the report.";
            Image = Properties.Resources.report;
            ctrl.ValueChanged += OnValueChanged;
            SetEditor(ctrl);
        }

        public override void Initialize(Dats dats, BaseCfg baseCfg)
        {
            this.dats = dats;
            ctrl.Initialize(dats);
            Bind(new ReportCfg(dats, (ReportCfg)baseCfg, false));
            if (value.IsNew)
            {
                OnValueChanged(this, System.EventArgs.Empty);
            }
        }

        private void Bind(ReportCfg cfg)
        {
            value = cfg;
            SetTitle(cfg);
            ctrl.Value = cfg;
        }

        public void SetTitle(ReportCfg cfg)
        {
            SetTitle(cfg.Name, "Report");
        }

        protected override bool IsDirty
        {
            get { return ctrl.IsDirty; }
        }

        protected override void Store()
        {
            ctrl.ValidateConfiguration();
            value.ValidateConfiguration();
            if (value.IsNew)
            {
                dats.IpcClient.SetReport(value);
            }
            else
            {
                dats.IpcClient.SetReports(new List<ReportCfg> { value });
            }
        }

        protected override void Reload()
        {
            Bind(new ReportCfg(dats, value, false));
        }
    }
}
