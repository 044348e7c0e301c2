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
    public class FilterPropertiesDocumentViewCtrl : BasePropertiesDocumentViewCtrl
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
                editor = FilterCfgForm.CreateEditor(cfg.Type);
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
