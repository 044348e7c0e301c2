using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Filters
{
    /// <summary>
    /// Dialog of a log view that creates, modifies and deletes the filters of the view's kinds.
    /// OK picks the selected filter; Value is then that filter.
    /// </summary>
    public class ConfigureFiltersForm : CBForm
    {
        private readonly Dats dats;
        private readonly FilterTypes[] filterTypes;

        public ConfigureFiltersForm(Dats dats, FilterTypes[] filterTypes, FilterCfg selectedFilterCfg)
        {
            this.dats = dats;
            this.filterTypes = filterTypes;
            InitializeComponent();
            PopulateList(selectedFilterCfg == null ? 0 : selectedFilterCfg.Id);
        }

        /// <summary>The filter selected when OK was pressed.</summary>
        public FilterCfg Value { get; private set; }

        private FilterCfg SelectedFilter
        {
            get { return lstFilters.SelectedItem as FilterCfg; }
        }

        /// <summary>
        /// Lists the stored filters of the view's kinds by name and selects the one with the given
        /// id.
        /// </summary>
        private void PopulateList(uint selectedId)
        {
            List<FilterCfg> filters = filterTypes.SelectMany(t => dats.FiltersDat.GetItems(t))
                .OrderBy(f => f.Name, StringComparer.CurrentCultureIgnoreCase).ToList();
            lstFilters.BeginUpdate();
            lstFilters.Items.Clear();
            foreach (FilterCfg filter in filters)
            {
                lstFilters.Items.Add(filter);
                if (filter.Id == selectedId)
                {
                    lstFilters.SelectedItem = filter;
                }
            }
            lstFilters.EndUpdate();
            EnableButtons();
        }

        private void EnableButtons()
        {
            bool selected = SelectedFilter != null;
            btnProperties.Enabled = selected;
            btnDelete.Enabled = selected;
            btnOK.Enabled = selected;
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            try
            {
                FilterCfgForm form = new FilterCfgForm(dats, filterTypes, 0);
                if (DialogResult.OK == form.ShowDialog(this) && form.Value != null)
                {
                    PopulateList(form.Value.Id);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnProperties_Click(object sender, EventArgs e)
        {
            try
            {
                FilterCfg filter = SelectedFilter;
                if (filter == null)
                {
                    return;
                }
                FilterCfgForm form = new FilterCfgForm(dats, filter);
                if (DialogResult.OK == form.ShowDialog(this) && form.Value != null)
                {
                    PopulateList(form.Value.Id);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                FilterCfg filter = SelectedFilter;
                if (filter == null)
                {
                    return;
                }
                if (DialogResult.Yes != CBMessageBox.AskQuestion(String.Format("Are you sure you want to delete the '{0}' filter?", filter.Name)))
                {
                    return;
                }
                dats.FiltersDat.DeleteItem(filter.Id, true);
                PopulateList(0);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Value = SelectedFilter;
            if (Value == null)
            {
                CBMessageBox.Show("Please select a filter.");
                return;
            }
            DialogResult = DialogResult.OK;
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lstFilters = new System.Windows.Forms.ListBox();
            this.btnNew = new System.Windows.Forms.Button();
            this.btnProperties = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lstFilters
            // 
            this.lstFilters.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lstFilters.IntegralHeight = false;
            this.lstFilters.Location = new System.Drawing.Point(8, 8);
            this.lstFilters.Name = "lstFilters";
            this.lstFilters.Size = new System.Drawing.Size(320, 312);
            this.lstFilters.TabIndex = 0;
            this.lstFilters.SelectedIndexChanged += delegate(object s, EventArgs e) { EnableButtons(); };
            this.lstFilters.DoubleClick += new System.EventHandler(this.btnProperties_Click);
            // 
            // btnNew
            // 
            this.btnNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNew.Location = new System.Drawing.Point(336, 8);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(88, 24);
            this.btnNew.TabIndex = 1;
            this.btnNew.Text = "New...";
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // btnProperties
            // 
            this.btnProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnProperties.Location = new System.Drawing.Point(336, 40);
            this.btnProperties.Name = "btnProperties";
            this.btnProperties.Size = new System.Drawing.Size(88, 24);
            this.btnProperties.TabIndex = 2;
            this.btnProperties.Text = "Properties...";
            this.btnProperties.Click += new System.EventHandler(this.btnProperties_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.Location = new System.Drawing.Point(336, 72);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(88, 24);
            this.btnDelete.TabIndex = 3;
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(336, 264);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 24);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(336, 296);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 24);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            // 
            // ConfigureFiltersForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(432, 328);
            this.Controls.Add(this.lstFilters);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.btnProperties);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.Name = "ConfigureFiltersForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Configure Filters";
            this.ResumeLayout(false);
        }

        private ListBox lstFilters;
        private Button btnNew;
        private Button btnProperties;
        private Button btnDelete;
        private Button btnOK;
        private Button btnCancel;

        #endregion
    }
}
