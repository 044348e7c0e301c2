using System;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Forms;
using ServerManager.Lib.Data;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Licensing;

namespace ServerManager.Lib.Ipc
{
    /// <summary>
    /// The properties of a connected service: its IPC settings (Config.xml), its data providers and
    /// its licences. Apply sends the changed settings and the edited data provider to the service.
    /// </summary>
    public class IpcServerPropertiesDocumentViewCtrl : BasePropertiesDocumentViewCtrl
    {
        private readonly TabControl tab = new TabControl();
        private readonly TabPage tpSettings = new TabPage("Settings");
        private readonly TabPage tpDataProviders = new TabPage("Data Providers");
        private readonly TabPage tpLicenses = new TabPage("Licenses");
        private readonly ConfigXmlCfgCtrl configCtrl = new ConfigXmlCfgCtrl();
        private readonly ListBox lstDataProviders = new ListBox();
        private readonly DataProviderCfgCtrl dataProviderCtrl = new DataProviderCfgCtrl();
        private readonly ListView lvwLicenses = new ListView();
        private bool configDirty, dataProviderDirty, populating;

        public IpcServerPropertiesDocumentViewCtrl()
        {
            Title = "Server Properties";
            Detail = "Use the controls below to view and modify the properties of the service.";

            configCtrl.Dock = DockStyle.Fill;
            configCtrl.ValueChanged += delegate(object s, EventArgs e) { if (!populating) { configDirty = true; OnValueChanged(s, e); } };
            tpSettings.Controls.Add(configCtrl);

            lstDataProviders.Dock = DockStyle.Left;
            lstDataProviders.Width = 200;
            lstDataProviders.SelectedIndexChanged += lstDataProviders_SelectedIndexChanged;
            dataProviderCtrl.Dock = DockStyle.Fill;
            dataProviderCtrl.ValueChanged += delegate(object s, EventArgs e) { if (!populating) { dataProviderDirty = true; OnValueChanged(s, e); } };
            tpDataProviders.Controls.Add(dataProviderCtrl);
            tpDataProviders.Controls.Add(lstDataProviders);

            lvwLicenses.Dock = DockStyle.Fill;
            lvwLicenses.View = System.Windows.Forms.View.Details;
            lvwLicenses.FullRowSelect = true;
            foreach (string column in new[] { "Product", "Key", "Type", "Nodes", "Expires" })
            {
                lvwLicenses.Columns.Add(column, 120);
            }
            tpLicenses.Controls.Add(lvwLicenses);

            tab.TabPages.AddRange(new[] { tpSettings, tpDataProviders, tpLicenses });
            SetEditor(tab);
        }

        /// <summary>
        /// Shows the properties of the service behind cfg, in the open view if there is one.
        /// </summary>
        public static IpcServerPropertiesDocumentViewCtrl View(Dats dats, IpcServerCfg cfg)
        {
            string key = cfg.PropertiesDocumentViewKey;
            var view = MainFormHelper.IMainForm.GetDocumentView(key, true) as IpcServerPropertiesDocumentViewCtrl;
            if (view == null)
            {
                view = new IpcServerPropertiesDocumentViewCtrl();
                MainFormHelper.IMainForm.AddDocumentView(key, cfg.Name, Properties.Resources.server_manager_edit, view);
                view.Initialize(dats);
            }
            return view;
        }

        public override void Initialize(Dats dats)
        {
            this.dats = dats;
            dataProviderCtrl.Initialize(dats);
            Reload();
        }

        protected override bool IsDirty
        {
            get { return configDirty || dataProviderDirty; }
        }

        protected override void Store()
        {
            if (configDirty)
            {
                dats.IpcClient.SetConfigXmlCfg(configCtrl.Value);
            }
            if (dataProviderDirty && dataProviderCtrl.Value != null)
            {
                dataProviderCtrl.Value.ValidateConfiguration();
                dats.DataProvidersDat.SetItem(dataProviderCtrl.Value, true);
            }
        }

        protected override void Reload()
        {
            populating = true;
            try
            {
                configCtrl.Value = dats.IpcClient.GetConfigXmlCfg();
                object selected = lstDataProviders.SelectedItem;
                lstDataProviders.Items.Clear();
                lstDataProviders.Items.AddRange(dats.DataProvidersDat.Items.OrderBy(i => i.Name).Cast<object>().ToArray());
                if (selected != null)
                {
                    SelectDataProvider((DataProviderCfg)selected);
                }
                LoadLicenses();
                configDirty = dataProviderDirty = false;
            }
            finally
            {
                populating = false;
            }
        }

        /// <summary>
        /// Shows the data providers page with cfg selected for editing.
        /// </summary>
        public void SelectDataProvider(DataProviderCfg cfg)
        {
            tab.SelectedTab = tpDataProviders;
            if (cfg == null)
            {
                return;
            }
            foreach (DataProviderCfg item in lstDataProviders.Items)
            {
                if (item.Id == cfg.Id)
                {
                    lstDataProviders.SelectedItem = item;
                    return;
                }
            }
        }

        /// <summary>
        /// Reads the service's licences again into the licences page and shows it.
        /// </summary>
        public void ViewLicenses()
        {
            LoadLicenses();
            tab.SelectedTab = tpLicenses;
        }

        private void LoadLicenses()
        {
            lvwLicenses.Items.Clear();
            foreach (License license in dats.IpcClient.GetLicenses())
            {
                lvwLicenses.Items.Add(new ListViewItem(new[]
                {
                    license.ProductName,
                    license.Key,
                    license.Type.ToString(),
                    license.IsUnlimited ? "Unlimited" : license.MaxNodeCount.ToString(),
                    license.DateExpires.ToShortDateString()
                }));
            }
        }

        private void lstDataProviders_SelectedIndexChanged(object sender, EventArgs e)
        {
            var cfg = lstDataProviders.SelectedItem as DataProviderCfg;
            if (cfg == null)
            {
                return;
            }
            if (dataProviderDirty && DialogResult.Yes == Forms.CBMessageBox.AskQuestion(Properties.Resources.CONFIRM_SAVE_CHANGES))
            {
                Store();
            }
            bool wasPopulating = populating;
            populating = true;
            dataProviderCtrl.Value = new DataProviderCfg(dats, cfg, false);
            populating = wasPopulating;
            dataProviderDirty = false;
        }
    }
}
