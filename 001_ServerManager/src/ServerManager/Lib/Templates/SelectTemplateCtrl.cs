/*
 * Lets the user pick one template from a drop-down tree and add, edit, unassign or delete it with
 * the buttons beside it. Initialize must be given dats before the drop-down or the add, properties
 * and delete buttons use it. The Value setter and the selection handler enable the properties,
 * unassign and delete buttons when a TemplateCfg is selected. Each completed action raises
 * ValueChanged for the host form. Errors from any handler are shown in a message box.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Dat;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Templates
{
    [DefaultEvent("ValueChanged")]
    public partial class SelectTemplateCtrl : CBCtrl
    {
        public event EventHandler ValueChanged;

        /// <summary>
        /// Backs ShowUnassign; it is true by default, matching the designer, where the button is
        /// visible.
        /// </summary>
        private bool showUnassign = true;

        public SelectTemplateCtrl()
        {
            InitializeComponent();
            cbx.ValueType = typeof(TemplateCfg);
        }

        private Dats dats;

        public void Initialize(Dats dats)
        {
            this.dats = dats;
            // The drop-down needs dats to build its tree, so both are set here.
            cbx.Initialize(dats);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TemplateCfg Value
        {
            get
            {
                // The as cast makes any selected value that is not a TemplateCfg read as null.
                TemplateCfg selectedCfg = cbx.Value as TemplateCfg;

                if (selectedCfg != null)
                {
                    return selectedCfg;
                }

                return null;
            }

            set
            {
                cbx.Value = value;

                // The three item buttons share one state; the add button is never touched and
                // stays enabled.
                if (value != null)
                {                    
                    btnProperties.Enabled = true;
                    btnUnassign.Enabled = true;
                    btnDelete.Enabled = true;
                }
                else
                {
                    btnProperties.Enabled = false;
                    btnUnassign.Enabled = false;
                    btnDelete.Enabled = false;
                }
            }
        }

        [DefaultValue(64)]
        public int TextBoxLeft
        {
            get
            {
                return cbx.Left;
            }

            // Keeps the right edge fixed: moving Left from 0 to 64 also shrinks Width by 64, for
            // example from 343 to 279.
            set
            {
                int offset = value - cbx.Left;
                cbx.Left = value;
                cbx.Width -= offset;
            }
        }

        [DefaultValue(true)]
        public bool ShowUnassign
        {
            get
            {
                return showUnassign;
            }

            set
            {
                showUnassign = value;
                btnUnassign.Visible = showUnassign;
            }
        }

        /// <summary>
        /// Forwarded to the drop-down, where it chooses which templates are listed, and passed to
        /// the form opened by the add button.
        /// </summary>
        public TemplateTypes TemplateType
        {
            get
            {
                return cbx.TemplateType;
            }

            set
            {
                cbx.TemplateType = value;
            }
        }

        #region Methods

        /// <summary>
        /// Throws when nothing is selected, or when the selected value is not a TemplateCfg.
        /// </summary>
        public void ValidateConfiguration()
        {
            if (Value == null)
            {
                throw new Exception("Please select a template.");
            }
        }

        private void cbx_ValueChanged(object sender, EventArgs e)
        {
            try
            {       
                TemplateCfg selectedCfg = cbx.Value as TemplateCfg;

                // A non-template selection is cleared, and the handler returns without raising
                // ValueChanged or changing the buttons.
                if (selectedCfg == null)
                {
                    cbx.Value = null;
                    
                    return;
                }

                if (selectedCfg != null)
                {                    
                    btnProperties.Enabled = true;
                    btnUnassign.Enabled = true;
                    btnDelete.Enabled = true;
                }
                else
                {
                    btnProperties.Enabled = false;
                    btnUnassign.Enabled = false;
                    btnDelete.Enabled = false;
                }

                if (ValueChanged != null)
                {
                    ValueChanged(this, e);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }            
        }

        #endregion

        #region Button Events

        #region add

        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {                
                TemplateCfgForm tcf = new TemplateCfgForm(dats, null, null, cbx.TemplateType);

                if (DialogResult.OK == tcf.ShowDialog(this))
                {
                    // On OK, the first template chosen in the form becomes the value; ValueChanged
                    // is raised even when the form returns none.
                    if (tcf.SelectedTemplates.Count > 0)
                    {
                        Value = tcf.SelectedTemplates[0];
                    }

                    if (ValueChanged != null)
                    {
                        ValueChanged(this, e);
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        #endregion

        #region properties

        private void btnProperties_Click(object sender, EventArgs e)
        {
            try
            {
                TemplateCfg cfg = cbx.Value as TemplateCfg;

                if (cfg == null)
                {
                    throw new Exception("Please select the template to view.");
                }

                TemplateCfgForm form = new TemplateCfgForm(dats, cfg);

                if (DialogResult.OK == form.ShowDialog(this))
                {
                    // Re-reads the template by Id from TemplatesDat, so Value holds the instance
                    // the store has after the edit rather than the one passed to the form.
                    Value = dats.TemplatesDat.GetItem(cfg.Id);

                    if (ValueChanged != null)
                    {
                        ValueChanged(this, e);
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        #endregion

        private void btnUnassign_Click(object sender, EventArgs e)
        {
            try
            {                
                // Only clears this control's selection; this handler does not touch dats.
                Value = null;

                if (ValueChanged != null)
                {
                    ValueChanged(this, e);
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
                TemplateCfg cfg = cbx.Value as TemplateCfg;

                if (cfg == null)
                {
                    throw new Exception("Please select the template to delete.");
                }

                DeleteObjectHelper doh = new DeleteObjectHelper(dats);

                // The selection is cleared and ValueChanged raised only when DeleteTemplate
                // reports true; otherwise the template stays selected.
                if (doh.DeleteTemplate(null, cfg))
                {
                    Value = null;

                    if (ValueChanged != null)
                    {
                        ValueChanged(this, e);
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        #endregion
    }
}
