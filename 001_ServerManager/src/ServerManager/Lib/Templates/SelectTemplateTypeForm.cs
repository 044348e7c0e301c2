using System;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates
{
    /// <summary>
    /// Picks the type of a new template from every template definition of the library, sorted by
    /// name. Types the licence does not cover are grey and refused on OK.
    /// </summary>
    public class SelectTemplateTypeForm : CBForm
    {
        private readonly Dats dats;

        /// <summary>
        /// Set only when a licensed type is confirmed; otherwise null.
        /// </summary>
        public ITemplateDefinition Def;

        public SelectTemplateTypeForm(Dats dats)
        {
            this.dats = dats;
            InitializeComponent();
        }

        private void SelectTemplateTypeForm_Shown(object sender, EventArgs e)
        {
            try
            {
                var defs = typeof(ITemplateDefinition).Assembly.GetTypes()
                    .Where(t => !t.IsAbstract && typeof(ITemplateDefinition).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                    .Select(t => (ITemplateDefinition)Activator.CreateInstance(t))
                    .GroupBy(d => d.Type).Select(g => g.First())
                    .OrderBy(d => d.Name);
                foreach (ITemplateDefinition def in defs)
                {
                    var li = new ListViewItem(def.Name) { Tag = def };
                    if (!dats.IsTemplateLicensed(def.Type))
                    {
                        li.ForeColor = System.Drawing.Color.Gray;
                    }
                    lvw.Items.Add(li);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private ITemplateDefinition SelectedDef
        {
            get { return lvw.SelectedItems.Count == 1 ? (ITemplateDefinition)lvw.SelectedItems[0].Tag : null; }
        }

        private void lvw_SelectedIndexChanged(object sender, EventArgs e)
        {
            ITemplateDefinition def = SelectedDef;
            txtHelp.Text = def == null ? string.Empty : def.Description;
            btnOK.Enabled = def != null;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                ITemplateDefinition def = SelectedDef;
                if (def == null)
                {
                    return;
                }
                if (!dats.IsTemplateLicensed(def.Type))
                {
                    throw new Exception("Sorry this template is not available with your current licensing.");
                }
                Def = def;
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
            this.lvw = new System.Windows.Forms.ListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.txtHelp = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lvw
            // 
            this.lvw.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lvw.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.colName });
            this.lvw.FullRowSelect = true;
            this.lvw.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvw.HideSelection = false;
            this.lvw.Location = new System.Drawing.Point(8, 8);
            this.lvw.MultiSelect = false;
            this.lvw.Name = "lvw";
            this.lvw.Size = new System.Drawing.Size(376, 320);
            this.lvw.TabIndex = 0;
            this.lvw.View = System.Windows.Forms.View.Details;
            this.lvw.SelectedIndexChanged += new System.EventHandler(this.lvw_SelectedIndexChanged);
            this.lvw.DoubleClick += new System.EventHandler(this.btnOK_Click);
            this.colName.Width = 350;
            // 
            // txtHelp
            // 
            this.txtHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtHelp.Location = new System.Drawing.Point(8, 336);
            this.txtHelp.Multiline = true;
            this.txtHelp.Name = "txtHelp";
            this.txtHelp.ReadOnly = true;
            this.txtHelp.Size = new System.Drawing.Size(376, 72);
            this.txtHelp.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Enabled = false;
            this.btnOK.Location = new System.Drawing.Point(216, 416);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 24);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "Select";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(304, 416);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            // 
            // SelectTemplateTypeForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(392, 448);
            this.Controls.Add(this.lvw);
            this.Controls.Add(this.txtHelp);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectTemplateTypeForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Template Type";
            this.Shown += new System.EventHandler(this.SelectTemplateTypeForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private ListView lvw;
        private ColumnHeader colName;
        private TextBox txtHelp;
        private Button btnOK;
        private Button btnCancel;

        #endregion
    }
}
