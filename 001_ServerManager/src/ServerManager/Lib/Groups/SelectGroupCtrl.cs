/*
 * A group picker control that wraps a SelectGroupCtrlBase drop-down tree with buttons to add and
 * delete groups. Initialize must run first: it stores the Dats the buttons use and tells the inner
 * tree which group kind (host, template or report) to list. Value passes straight through to the
 * inner control, and its setter enables the delete button for a group and disables it for null.
 * The handlers forward a change as ValueChanged and show any exception in a message box instead of
 * throwing it.
 */
using System;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using System.ComponentModel;

namespace ServerManager.Lib.Groups
{
    public partial class SelectGroupCtrl : CBCtrl
    {
        #region Fields (1) 

        private Dats dats;

        #endregion Fields 

        public SelectGroupCtrl()
            : base()
        {
            InitializeComponent();
        }

        #region Properties (2) 

        /// <summary>
        /// Hidden from the property grid and not written into designer code, so this is set only at
        /// run time.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BaseGroupCfg Value
        {
            get
            {
                // Anything that is not a group, including null, reads as null.
                BaseGroupCfg groupCfg = cbx.Value as BaseGroupCfg;

                if (groupCfg != null)
                {
                    return groupCfg;
                }

                return null;
            }
            set
            {
                cbx.Value = value;

                if (value != null)
                {
                    this.btnDelete.Enabled = true;
                }
                else
                {
                    this.btnDelete.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Moves the inner control's left edge while keeping its right edge fixed. With Left 0 and
        /// Width 392, setting 64 gives changeX 64, Left 64 and Width 328, so the right edge stays
        /// at 392.
        /// </summary>
        [DefaultValue(64)]
        public int TextBoxLeft
        {
            get
            {
                return cbx.Left;
            }
            set
            {
                int changeX = value - cbx.Left;

                cbx.Left = value;
                cbx.Width -= changeX;
            }
        }
        #endregion Properties 

        #region Events (1) 

        // Occurs when value changed.
        public event EventHandler ValueChanged;

        #endregion Events 

        #region Methods (5) 

        // Public methods (2) 

        public void Initialize(Dats dats, Type valueType)
        {
            // btnAdd_Click and btnDelete_Click use the stored Dats, so they depend on this call
            // having run first.
            this.dats = dats;

            cbx.Initialize(dats, valueType);
        }


        /// <summary>
        /// Throws when there is no selection or the selection is not a group.
        /// </summary>
        public void ValidateConfiguration()
        {
            if (this.Value == null)
            {
                throw new Exception("Please select a group.");
            }
        }

        // Private methods (3) 

        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                AddGroupForm frmAdd = new AddGroupForm();

                if (DialogResult.OK == frmAdd.ShowDialog(this))
                {
                    // The group kind comes from the inner control's ValueType. If it matches none
                    // of the three kinds, newGroup stays null, the selection is cleared and
                    // ValueChanged still fires.
                    BaseGroupCfg newGroup = null;

                    if (cbx.ValueType == typeof(HostGroupCfg))
                    {
                        newGroup = new HostGroupCfg(this.dats, frmAdd.GroupName);
                        this.dats.HostGroupsDat.AddItem(newGroup, true);
                    }
                    else if (cbx.ValueType == typeof(TemplateGroupCfg))
                    {
                        newGroup = new TemplateGroupCfg(this.dats, frmAdd.GroupName);
                        this.dats.TemplateGroupsDat.AddItem(newGroup, true);
                    }
                    else if (cbx.ValueType == typeof(ReportGroupCfg))
                    {
                        newGroup = new ReportGroupCfg(this.dats, frmAdd.GroupName);
                        this.dats.ReportGroupsDat.AddItem(newGroup, true);
                    }

                    // Setting the property rather than cbx.Value also enables the delete button
                    // for the new group.
                    this.Value = newGroup;

                    if (ValueChanged != null)
                    {
                        this.ValueChanged(this, e);
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Tries each group kind in turn. After a confirmed delete, Value is null, so the later
        /// casts yield null and those branches do nothing. If DeleteGroup returns false, the
        /// selection is unchanged and no event is raised.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                HostGroupCfg hostGroupCfg = cbx.Value as HostGroupCfg;

                if (hostGroupCfg != null && new DeleteObjectHelper(this.dats).DeleteGroup(hostGroupCfg))
                {
                    this.Value = null;

                    if (ValueChanged != null)
                    {
                        this.ValueChanged(this, e);
                    }
                }

                TemplateGroupCfg templateGroupCfg = cbx.Value as TemplateGroupCfg;

                if (templateGroupCfg != null && new DeleteObjectHelper(this.dats).DeleteGroup(templateGroupCfg))
                {
                    this.Value = null;

                    if (ValueChanged != null)
                    {
                        this.ValueChanged(this, e);
                    }
                }

                ReportGroupCfg reportGroupCfg = cbx.Value as ReportGroupCfg;

                if (reportGroupCfg != null && new DeleteObjectHelper(this.dats).DeleteGroup(reportGroupCfg))
                {
                    this.Value = null;

                    if (ValueChanged != null)
                    {
                        this.ValueChanged(this, e);
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// A value that is not a group is cleared in the inner control and not forwarded. A group
        /// enables the delete button and is passed on as ValueChanged.
        /// </summary>
        private void cbx_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                BaseGroupCfg groupCfg = cbx.Value as BaseGroupCfg;

                if (groupCfg == null)
                {
                    cbx.Value = null;

                    return;
                }

                if (groupCfg != null)
                {
                    this.btnDelete.Enabled = true;
                }
                else
                {
                    this.btnDelete.Enabled = false;
                }

                if (ValueChanged != null)
                {
                    this.ValueChanged(this, e);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        #endregion Methods 
    }
}
