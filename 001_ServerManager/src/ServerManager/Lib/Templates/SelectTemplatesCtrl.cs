using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates
{
    /// <summary>
    /// Assigns templates to the configurations an ITemplatesCfgImpl edits: a template picked above
    /// the list is assigned, Unassign and Clear take templates away, and clicking a row's check box
    /// assigns or unassigns that template in all of them.
    /// </summary>
    public class SelectTemplatesCtrl : CBCtrl
    {
        private ITemplatesCfgImpl templatesCfgImpl;
        private SelectTemplateCtrl selectTemplateCtrl;
        private CBListBoxCtrl lst;
        private Button btnProperties;
        private Button btnUnAssign;
        private Button btnClear;

        public SelectTemplatesCtrl()
        {
            InitializeComponent();
        }

        public void Initialize(Dats dats, ITemplatesCfgImpl templatesCfgImpl)
        {
            this.templatesCfgImpl = templatesCfgImpl;
            selectTemplateCtrl.Initialize(dats);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<TemplateCfgItem> Values
        {
            set
            {
                if (value == null)
                    lst.ClearItems();
                else
                    lst.AddItems(value, true);
                btnClear.Enabled = lst.Items.Count > 0;
            }
        }

        [DefaultValue(true)]
        public bool ShowCheckBoxes
        {
            get { return lst.ShowCheckBoxes; }
            set { lst.ShowCheckBoxes = value; }
        }

        private void selectTemplateCtrl_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                TemplateCfg templateCfg = selectTemplateCtrl.Value;
                if (templateCfg == null)
                    return;

                templatesCfgImpl.AddTemplate(this, templateCfg.Id);
                // The picker is reset after each pick so it does not keep showing the last choice.
                selectTemplateCtrl.Value = null;
                PopulateTemplates();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnUnAssign_Click(object sender, EventArgs e)
        {
            try
            {
                List<TemplateCfgItem> toRemove = new List<TemplateCfgItem>();
                foreach (RowIdentifier row in lst.SelectedItems)
                {
                    TemplateCfgItem item = row.Items.Length > 0 ? row.Items[0] as TemplateCfgItem : null;
                    if (item != null)
                    {
                        templatesCfgImpl.RemoveTemplate(this, item.TemplateCfg.Id);
                        toRemove.Add(item);
                    }
                }
                lst.Items.RemoveRange(toRemove);
                btnClear.Enabled = lst.Items.Count > 0;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            try
            {
                templatesCfgImpl.ClearTemplates(this);
                lst.Items.Clear();
                btnClear.Enabled = false;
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
                if (lst.SelectedItems.Count > 0 && lst.SelectedItems[0].Items.Length > 0)
                {
                    TemplateCfgItem item = lst.SelectedItems[0].Items[0] as TemplateCfgItem;
                    if (item != null)
                        item.TemplateCfg.ViewProperties();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void lst_MouseClickedCell(object sender, ListControl.CellEventArgs eventArgs)
        {
            try
            {
                CheckCellSection cell = eventArgs.Cell as CheckCellSection;
                if (cell == null)
                    return;

                // Any state other than Checked, including Indeterminate, assigns the template.
                TemplateCfgItem item = (TemplateCfgItem)cell.Item;
                if (item.CheckState == CheckState.Checked)
                {
                    templatesCfgImpl.RemoveTemplate(this, item.TemplateCfg.Id);
                    item.CheckState = CheckState.Unchecked;
                }
                else
                {
                    templatesCfgImpl.AddTemplate(this, item.TemplateCfg.Id);
                    item.CheckState = CheckState.Checked;
                }
                lst.Invalidate();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void PopulateTemplates()
        {
            lst.AddItems(templatesCfgImpl.GetTemplateCfgItems(this), true);
            btnClear.Enabled = lst.Items.Count > 0;
        }

        private void InitializeComponent()
        {
            selectTemplateCtrl = new SelectTemplateCtrl();
            lst = new CBListBoxCtrl();
            btnProperties = new Button();
            btnUnAssign = new Button();
            btnClear = new Button();
            SuspendLayout();
            selectTemplateCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            selectTemplateCtrl.Location = new System.Drawing.Point(0, 0);
            selectTemplateCtrl.Size = new System.Drawing.Size(250, 24);
            selectTemplateCtrl.ValueChanged += selectTemplateCtrl_ValueChanged;
            lst.AllowSorting = false;
            lst.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lst.BorderStyle = BorderStyle.Fixed3D;
            lst.Location = new System.Drawing.Point(0, 28);
            lst.ShowCustomizeSection = false;
            lst.ShowHeaderSection = false;
            lst.Size = new System.Drawing.Size(250, 180);
            lst.MouseClickedCell += lst_MouseClickedCell;
            lst.RowFocusChanged += (s, e) => btnProperties.Enabled = btnUnAssign.Enabled = (e.NewFocus != null);
            btnProperties.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnProperties.Enabled = false;
            btnProperties.Location = new System.Drawing.Point(0, 214);
            btnProperties.Size = new System.Drawing.Size(80, 24);
            btnProperties.Text = "Properties";
            btnProperties.Click += btnProperties_Click;
            btnUnAssign.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnUnAssign.Enabled = false;
            btnUnAssign.Location = new System.Drawing.Point(84, 214);
            btnUnAssign.Size = new System.Drawing.Size(80, 24);
            btnUnAssign.Text = "Unassign";
            btnUnAssign.Click += btnUnAssign_Click;
            btnClear.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnClear.Enabled = false;
            btnClear.Location = new System.Drawing.Point(168, 214);
            btnClear.Size = new System.Drawing.Size(80, 24);
            btnClear.Text = "Clear";
            btnClear.Click += btnClear_Click;
            Controls.Add(selectTemplateCtrl);
            Controls.Add(lst);
            Controls.Add(btnProperties);
            Controls.Add(btnUnAssign);
            Controls.Add(btnClear);
            Name = "SelectTemplatesCtrl";
            Size = new System.Drawing.Size(250, 242);
            ResumeLayout(false);
        }
    }
}
