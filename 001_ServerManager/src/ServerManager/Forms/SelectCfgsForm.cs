using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;

namespace ServerManager.Forms
{
    /// <summary>
    /// Picks several configurations of one kind from a checked list, sorted by name and filtered by
    /// the text typed above it. OK takes every checked item, or the selected item when none is
    /// checked; a double click takes the clicked item alone. Ctrl+A checks all shown items.
    /// </summary>
    public abstract class SelectCfgsForm<T> : CBForm where T : BasePkIdCfg
    {
        protected readonly Dats dats;
        private readonly string itemName;
        private readonly List<T> values = new List<T>();

        protected SelectCfgsForm(Dats dats, string itemName)
        {
            this.dats = dats;
            this.itemName = itemName;
            InitializeComponent();
            Text = "Select " + itemName + "s";
        }

        /// <summary>
        /// The picked items, sorted by name.
        /// </summary>
        public List<T> Values
        {
            get { return values.OrderBy(i => i.ToString()).ToList(); }
        }

        /// <summary>
        /// All items of the kind.
        /// </summary>
        protected abstract IEnumerable<T> GetItems();

        /// <summary>
        /// Throws when the picked items don't go together.
        /// </summary>
        protected virtual void ValidateSelection(List<T> selection)
        {
        }

        private void Populate()
        {
            string filter = txtFilter.Text.Trim();
            lst.BeginUpdate();
            try
            {
                lst.Items.Clear();
                foreach (T cfg in GetItems().OrderBy(i => i.ToString(), StringComparer.CurrentCultureIgnoreCase))
                {
                    if (filter.Length == 0 || cfg.ToString().IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {
                        lst.Items.Add(cfg, values.Contains(cfg));
                    }
                }
            }
            finally
            {
                lst.EndUpdate();
            }
        }

        private void PickValues()
        {
            var selection = new List<T>();
            T selected = lst.SelectedItem as T;
            if (selected != null && lst.CheckedItems.Count == 0)
            {
                selection.Add(selected);
            }
            else
            {
                selection.AddRange(lst.CheckedItems.Cast<T>());
            }
            if (selection.Count == 0)
            {
                throw new Exception(string.Format("Please select at least one {0}.", itemName.ToLower()));
            }
            ValidateSelection(selection);
            values.Clear();
            values.AddRange(selection);
        }

        private void SelectCfgsForm_Shown(object sender, EventArgs e)
        {
            try
            {
                SetWaitCursor();
                Populate();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            SetDefaultCursor();
        }

        private void txtFilter_TextChanged(object sender, EventArgs e)
        {
            Populate();
        }

        private void lst_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == (Keys.A | Keys.Control))
            {
                for (int i = 0; i < lst.Items.Count; i++)
                {
                    lst.SetItemChecked(i, true);
                }
                e.Handled = true;
            }
        }

        private void lst_DoubleClick(object sender, EventArgs e)
        {
            T cfg = lst.SelectedItem as T;
            if (cfg != null)
            {
                values.Clear();
                values.Add(cfg);
                DialogResult = DialogResult.OK;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                PickValues();
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblFilter = new System.Windows.Forms.Label();
            this.txtFilter = new System.Windows.Forms.TextBox();
            this.lst = new System.Windows.Forms.CheckedListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblFilter
            // 
            this.lblFilter.AutoSize = true;
            this.lblFilter.Location = new System.Drawing.Point(8, 11);
            this.lblFilter.Name = "lblFilter";
            this.lblFilter.Text = "Filter:";
            // 
            // txtFilter
            // 
            this.txtFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFilter.Location = new System.Drawing.Point(56, 8);
            this.txtFilter.Name = "txtFilter";
            this.txtFilter.Size = new System.Drawing.Size(328, 20);
            this.txtFilter.TabIndex = 0;
            this.txtFilter.TextChanged += new System.EventHandler(this.txtFilter_TextChanged);
            // 
            // lst
            // 
            this.lst.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lst.CheckOnClick = false;
            this.lst.IntegralHeight = false;
            this.lst.Location = new System.Drawing.Point(8, 36);
            this.lst.Name = "lst";
            this.lst.Size = new System.Drawing.Size(376, 396);
            this.lst.TabIndex = 1;
            this.lst.DoubleClick += new System.EventHandler(this.lst_DoubleClick);
            this.lst.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lst_KeyDown);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(216, 440);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 24);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(304, 440);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            // 
            // SelectCfgsForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(392, 472);
            this.Controls.Add(this.lblFilter);
            this.Controls.Add(this.txtFilter);
            this.Controls.Add(this.lst);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(320, 320);
            this.Name = "SelectCfgsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Shown += new System.EventHandler(this.SelectCfgsForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Label lblFilter;
        private TextBox txtFilter;
        private CheckedListBox lst;
        private Button btnOK;
        private Button btnCancel;

        #endregion
    }
}
