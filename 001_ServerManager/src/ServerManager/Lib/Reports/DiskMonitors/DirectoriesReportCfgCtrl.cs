using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Templates.DiskMonitors;
using ServerManager.Lib.Templates.DiskMonitors.Controls;

namespace ServerManager.Lib.Reports.DiskMonitors
{
    /// <summary>
    /// Settings of the directory reports (duplicate, largest, accessed files, extensions,
    /// permissions): general, the directories to scan, the report type's own options, actions
    /// and history.
    /// </summary>
    public class DirectoriesReportCfgCtrl : BaseReportCfgCtrl
    {
        private readonly AssignDirectoriesCtrl directoriesCtrl = new AssignDirectoriesCtrl();
        private BaseReportTypeCfgCtrl optionsCtrl;
        private List<BaseDirectoriesReportCfg> typeCfgs = new List<BaseDirectoriesReportCfg>();

        public DirectoriesReportCfgCtrl()
        {
            AddGeneralTab();
            this.directoriesCtrl.Size = new Size(600, 424);
            // A report has no host of its own: its directories are kept as entered, not as the
            // templates' generic \\HOSTNAME paths (GetConfiguredDirectories uses them as they are).
            this.directoriesCtrl.MaskPath = false;
            this.directoriesCtrl.ValueChanged += new EventHandler(this.OnChildValueChanged);
            AddTab("Directories", this.directoriesCtrl);
            AddActionsTab();
            AddHistoryTab();
        }

        public override void Initialize(Dats dats)
        {
            base.Initialize(dats);
            this.directoriesCtrl.Initialize(dats);
            if (this.optionsCtrl != null)
            {
                this.optionsCtrl.Initialize(dats);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<ReportCfg> Values
        {
            set
            {
                base.Values = value;
                this.typeCfgs = cfgs.Where(i => i.BaseCfg is BaseDirectoriesReportCfg).Select(i => (BaseDirectoriesReportCfg)i.BaseCfg).ToList();
                initialized = false;
                if (this.optionsCtrl == null && cfgs.Count > 0)
                {
                    // File extension reports have no options of their own.
                    this.optionsCtrl = ReportFactory.CreateReportTypeCfgCtrl(cfgs[0].BaseCfg.Type);
                    if (this.optionsCtrl != null)
                    {
                        this.optionsCtrl.Initialize(dats);
                        this.optionsCtrl.ValueChanged += new EventHandler(this.OnChildValueChanged);
                        TabPage page = AddTab("Options", this.optionsCtrl);
                        TabCtrl.TabPages.Remove(page);
                        TabCtrl.TabPages.Insert(2, page);
                    }
                }
                PopulateStandardTabs();
                this.directoriesCtrl.Values = this.typeCfgs.Select(i => i.DirectoriesCfg).ToList();
                if (this.optionsCtrl != null)
                {
                    this.optionsCtrl.Values = cfgs;
                }
                initialized = true;
            }
        }

        public override void ValidateConfiguration()
        {
            base.ValidateConfiguration();
            foreach (BaseDirectoriesReportCfg cfg in this.typeCfgs)
            {
                cfg.ValidateConfiguration();
            }
            ValidateActions();
        }

        private void OnChildValueChanged(object sender, EventArgs e)
        {
            if (initialized)
            {
                OnValueChanged(sender, e);
            }
        }
    }
}
