using System;
using System.Windows.Forms;
using ServerManager.Forms;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Logs.Filters;

namespace ServerManager.Lib.Filters
{
    /// <summary>
    /// Document view that edits one filter: its name and the settings of its type.
    /// </summary>
    public class FilterPropertiesDocumentViewCtrl : BasePropertiesDocumentViewCtrl, IFilterCtrl
    {
        private readonly Panel pnl = new Panel();
        private readonly TextBox txtName = new TextBox();
        private BaseFilterCfgCtrl editor;
        private FilterCfg value;
        private bool populating;

        public FilterPropertiesDocumentViewCtrl()
        {
            Detail = "Use the controls below to modify the filter.";
            Image = Properties.Resources.filter;
            txtName.Dock = DockStyle.Top;
            txtName.TextChanged += delegate(object s, EventArgs e) { if (!populating) OnValueChanged(s, e); };
            pnl.Controls.Add(txtName);
            SetEditor(pnl);
        }

        public override void Initialize(Dats dats, BaseCfg baseCfg)
        {
            this.dats = dats;
            Bind(new FilterCfg(dats, (FilterCfg)baseCfg, false));
        }

        private void Bind(FilterCfg cfg)
        {
            populating = true;
            try
            {
                value = cfg;
                SetTitle(cfg);
                txtName.Text = cfg.Name;
                if (editor != null)
                {
                    pnl.Controls.Remove(editor);
                    editor.Dispose();
                }
                editor = CreateEditor(cfg.Type);
                if (editor != null)
                {
                    editor.Dock = DockStyle.Fill;
                    pnl.Controls.Add(editor);
                    editor.BringToFront();
                    editor.Value = cfg.BaseCfg;
                    editor.ValueChanged += OnValueChanged;
                }
            }
            finally
            {
                populating = false;
            }
        }

        /// <summary>The filter shown; setting it shows that filter with the editor of its kind.</summary>
        public FilterCfg Value
        {
            get { return this.value; }
            set { Bind(value); }
        }

        /// <summary>The control that edits the settings of a filter type; null for types without one.</summary>
        private static BaseFilterCfgCtrl CreateEditor(FilterTypes type)
        {
            switch (type)
            {
                case FilterTypes.ActiveDirectory:
                    return new DirectoryServices.Filters.FilterCfgCtrl();
                case FilterTypes.EventLogSimple:
                    return new Logs.EventLogs.Filters.SimpleFilterCfgCtrl();
                case FilterTypes.EventLogComplex:
                case FilterTypes.Syslog:
                case FilterTypes.TextLog:
                    return new ComplexFilterCfgCtrl();
                case FilterTypes.CSV:
                    return new Logs.TextLogs.Filters.TextLogComplexFilterCfgCtrl();
                case FilterTypes.EventLogSuccessLogon:
                    return new Logs.EventLogs.Filters.SuccessLogonFilterCfgCtrl();
                case FilterTypes.EventLogAccountManagementSecurityGroup:
                    return new Logs.EventLogs.Filters.AccountManagement.SecurityGroup.AccountManagementSecurityGroupFilterCfgCtrl();
                default:
                    return null;
            }
        }

        public void SetTitle(FilterCfg cfg)
        {
            SetTitle(cfg.Name, "Filter");
        }

        protected override bool IsDirty
        {
            get { return value.IsDirty || txtName.Text.Trim() != value.Name; }
        }

        protected override void Store()
        {
            value.Name = txtName.Text.Trim();
            if (editor != null)
            {
                editor.SaveSettings();
            }
            value.ValidateConfiguration();
            dats.FiltersDat.SetItem(value, true);
        }

        protected override void Reload()
        {
            Bind(new FilterCfg(dats, value, false));
        }
    }
}
