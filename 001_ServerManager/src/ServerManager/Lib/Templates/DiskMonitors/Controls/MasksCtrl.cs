/*
 * Edits the masks held by every configuration in Values at once. Typing a mask and pressing Add or
 * Enter, deleting selected rows, clearing, editing a row and ticking a check box all change each
 * configuration in turn, then rebuild or adjust the list. IsExclusionView decides whether those
 * calls go to the normal mask methods or the exclusion mask methods. The list shows the union of
 * masks across all configurations, and each row's check state says whether all, none or some of
 * them hold that mask. Because only the Values setter fills the list, IsExclusionView should be
 * set before Values is assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using ServerManager.Lib;
using ServerManager.Lib.Forms;
using static BinaryComponents.SuperList.ListControl;

namespace ServerManager.Lib.Templates.DiskMonitors.Controls
{
    public class MasksCtrl : CBCtrl
    {
        #region Private Fields

        /// <summary>
        /// The setter stores the caller's list itself, so every edit made here lands in the
        /// caller's configuration objects.
        /// </summary>
        private List<IFileSystemMaskCfg> cfgs = new List<IFileSystemMaskCfg>();
        /// <summary>
        /// Read by every handler at the time it runs, so it picks between the mask and exclusion
        /// mask calls per action.
        /// </summary>
        private bool isExclusionView;

        private IContainer components;
        private Button btnClear;
        private Button btnEdit;
        private CBListBoxCtrl lst;
        private Button btnDelete;
        private Button btnAdd;
        private CBTextBox txtMask;

        #endregion

        #region Public Events

        /// <summary>
        /// This event occurs when the mask list changes
        /// </summary>
        public event EventHandler ValueChanged;

        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes a new <see cref="MasksCtrl"/> object
        /// </summary>
        public MasksCtrl()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns / sets the members of this control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<IFileSystemMaskCfg> Values
        {
            get
            {
                return cfgs;
            }
            // A null value becomes an empty list, so the handlers can loop without null checks.
            set 
            {
                if (value == null)
                {
                    cfgs = new List<IFileSystemMaskCfg>();
                }
                else
                {
                    cfgs = value;
                }

                // Check boxes appear only for more than one configuration; with a single one every
                // listed mask comes from it, so its box would always be Checked.
                lst.ShowCheckBoxes = cfgs.Count > 1;
                PopulateControls();
            }
        }

        /// <summary>
        /// Returns / sets whether this control is in exclusion view
        /// </summary>
        [DefaultValue(false)]
        public bool IsExclusionView
        {
            get
            {
                return isExclusionView;
            }
            // Only stores the flag and does not rebuild the list; the next PopulateControls call
            // reflects it.
            set
            {
                isExclusionView = value;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Adds the typed text to each configuration in turn; an exception from any of them stops
        /// the loop, is shown in a message box, and leaves the text box unchanged.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (IFileSystemMaskCfg cfg in cfgs)
                {
                    if (!isExclusionView)
                    {
                        cfg.AddMask(txtMask.Text);
                    }
                    else
                    {
                        cfg.AddExclusionMask(txtMask.Text);
                    }
                }
                PopulateControls();
                // Emptying the text also disables btnAdd through txtMask_TextChanged.
                txtMask.Text = String.Empty;
                txtMask.Focus();

                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            ViewProperties();
        }

        /// <summary>
        /// Removes each selected mask from every configuration and collects the rows. The rows are
        /// taken out of the list only after the loop, so SelectedItems is not changed while it is
        /// being enumerated.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                List<MyListItem> items = new List<MyListItem>();

                foreach (BinaryComponents.SuperList.RowIdentifier rowIdentifier in lst.SelectedItems)
                {
                    MyListItem item = (MyListItem)rowIdentifier.Items[0];
                    foreach (IFileSystemMaskCfg cfg in cfgs)
                    {
                        if (!isExclusionView)
                        {
                            cfg.RemoveMask(item.Mask);
                        }
                        else
                        {
                            cfg.RemoveExclusionMask(item.Mask);
                        }
                    }
                    items.Add(item);
                }
                lst.Items.RemoveRange(items);
                lst.Items.SynchroniseWithUINow();
                lst.Focus();
                // Clear stays enabled only while rows remain.
                btnClear.Enabled = lst.Items.Count > 0;

                OnValueChanged();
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
                foreach (IFileSystemMaskCfg cfg in cfgs)
                {
                    if (!isExclusionView)
                    {
                        cfg.ClearMasks();
                    }
                    else
                    {
                        cfg.ClearExclusionMasks();
                    }
                }
                lst.Items.Clear();
                btnClear.Enabled = false;

                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void lst_RowDoubleClicked(object sender, EventArgs e)
        {
            ViewProperties();
        }

        private void lstMasks_RowFocusChanged(object sender, RowFocusChangedEventArgs eventArgs)
        {
            // Edit, Delete and Clear are all enabled only while some row has focus.
            btnEdit.Enabled = btnDelete.Enabled = btnClear.Enabled = eventArgs.NewFocus != null;
        }

        private void txtMask_TextChanged(object sender, EventArgs e)
        {
            btnAdd.Enabled = !String.IsNullOrEmpty(txtMask.Text);
        }

        private void txtMask_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter adds the mask only when Add is enabled, that is when the text is not empty;
            // the handler ignores its null arguments.
            if (e.KeyChar == '\r' && btnAdd.Enabled)
            {
                btnAdd_Click(null, null);
            }
        }

        /// <summary>
        /// A checked mask is removed from every configuration. An unchecked or indeterminate one is
        /// added to every configuration, so a mixed mask becomes checked. The row stays in the list
        /// either way, so it can be ticked again.
        /// </summary>
        private void lst_MouseClickedCell(object sender, BinaryComponents.SuperList.ListControl.CellEventArgs eventArgs)
        {
            try
            {
                if (eventArgs.Cell is CheckCellSection)
                {
                    MyListItem item = (MyListItem)eventArgs.Cell.Item;
                    CheckState state = item.CheckState;
                    if (state == CheckState.Checked)
                    {
                        foreach (IFileSystemMaskCfg cfg in cfgs)
                        {
                            if (!isExclusionView)
                            {
                                cfg.RemoveMask(item.Mask);
                            }
                            else
                            {
                                cfg.RemoveExclusionMask(item.Mask);
                            }
                        }
                        item.CheckState = CheckState.Unchecked;
                    }
                    else
                    {
                        foreach (IFileSystemMaskCfg cfg in cfgs)
                        {
                            if (!isExclusionView)
                            {
                                cfg.AddMask(item.Mask);
                            }
                            else
                            {
                                cfg.AddExclusionMask(item.Mask);
                            }
                        }
                        item.CheckState = CheckState.Checked;
                    }
                    lst.Invalidate();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Builds rows from the union of all configurations' masks, sorted by text. Example: A
        /// holds *.exe and *.dll and B holds *.exe, giving *.dll as Indeterminate and then *.exe as
        /// Checked.
        /// </summary>
        private List<MyListItem> GetMaskCfgItems()
        {
            var query = from i in cfgs
                        from n in i.Masks
                        orderby n
                        select n;

            List<MyListItem> items = new List<MyListItem>();

            List<string> masksAdded = new List<string>();
            // Distinct already drops duplicates; masksAdded repeats that check.
            foreach (string mask in query.Distinct())
            {
                if (!(masksAdded.Contains(mask)))
                {
                    masksAdded.Add(mask);

                    items.Add(new MyListItem(mask, GetMaskCheckState(mask)));
                }
            }
            return items;
        }

        /// <summary>
        /// The state follows the last configuration seen until both a holder and a non-holder have
        /// been met, then it is Indeterminate and the loop stops. Tracing *.dll with A holding it
        /// and B not gives Checked, then Unchecked, then Indeterminate. With no configurations it
        /// returns Unchecked.
        /// </summary>
        private CheckState GetMaskCheckState(string mask)
        {
            bool containsAtLeastOne = false;
            bool containsNone = false;
            CheckState state = CheckState.Unchecked;
            foreach (IFileSystemMaskCfg cfg in cfgs)
            {
                if (cfg.ContainsMask(mask))
                {
                    containsAtLeastOne = true;
                    state = CheckState.Checked;
                }
                else
                {
                    containsNone = true;
                    state = CheckState.Unchecked;
                }

                if (containsAtLeastOne && containsNone)
                {
                    state = CheckState.Indeterminate;
                    break;
                }
            }
            return state;
        }

        /// <summary>
        /// Same as GetMaskCfgItems but for exclusion masks; these rows are not sorted and keep the
        /// order the configurations yield them.
        /// </summary>
        private List<MyListItem> GetExclusionMaskCfgItems()
        {
            var query = from i in cfgs
                        from n in i.ExclusionMasks
                        select n;

            List<MyListItem> items = new List<MyListItem>();

            List<string> masksAdded = new List<string>();
            foreach (string mask in query.Distinct())
            {
                if (!(masksAdded.Contains(mask)))
                {
                    masksAdded.Add(mask);

                    items.Add(new MyListItem(mask, GetExclusionMaskCheckState(mask)));
                }
            }
            return items;
        }

        /// <summary>
        /// Mirrors GetMaskCheckState using ContainsExclusionMask.
        /// </summary>
        private CheckState GetExclusionMaskCheckState(string mask)
        {
            bool containsAtLeastOne = false;
            bool containsNone = false;
            CheckState state = CheckState.Unchecked;
            foreach (IFileSystemMaskCfg cfg in cfgs)
            {
                if (cfg.ContainsExclusionMask(mask))
                {
                    containsAtLeastOne = true;
                    state = CheckState.Checked;
                }
                else
                {
                    containsNone = true;
                    state = CheckState.Unchecked;
                }

                if (containsAtLeastOne && containsNone)
                {
                    state = CheckState.Indeterminate;
                    break;
                }
            }
            return state;
        }

        /// <summary>
        /// Rebuilds the rows from the current configurations, so it must run after any change that
        /// alters the set of masks, and it re-enables Clear only when rows exist.
        /// </summary>
        private void PopulateControls()
        {
            if (!isExclusionView)
            {
                lst.AddItems(GetMaskCfgItems(), true);
            }
            else
            {
                lst.AddItems(GetExclusionMaskCfgItems(), true);
            }
            btnClear.Enabled = lst.Items.Count > 0;
        }

        /// <summary>
        /// Only the first selected row is edited. On OK each configuration replaces the old mask
        /// text with the dialog's value, and then the list is rebuilt so merged or renamed masks
        /// show correctly.
        /// </summary>
        private void ViewProperties()
        {
            try
            {
                if (lst.SelectedItems.Count > 0)
                {
                    Object[] items = lst.SelectedItems[0].Items;

                    if (items.Length > 0)
                    {
                        MyListItem item = items[0] as MyListItem;
                        if (item != null)
                        {
                            EditMaskForm form = new EditMaskForm(item.Mask);
                            if (DialogResult.OK == form.ShowDialog(this))
                            {
                                foreach (IFileSystemMaskCfg cfg in cfgs)
                                {
                                    if (!isExclusionView)
                                    {
                                        cfg.SetMask(item.Mask, form.Value);
                                    }
                                    else
                                    {
                                        cfg.SetExclusionMask(item.Mask, form.Value);
                                    }
                                }
                                PopulateControls();

                                OnValueChanged();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Raised after add, delete, clear and edit.
        /// </summary>
        private void OnValueChanged()
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, new EventArgs());
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnClear = new Button();
            this.btnEdit = new Button();
            this.btnDelete = new Button();
            this.btnAdd = new Button();
            this.lst = new CBListBoxCtrl();
            this.txtMask = new CBTextBox();
            this.SuspendLayout();
            // 
            // btnClear
            // 
            this.btnClear.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnClear.Enabled = false;
            this.btnClear.Image = Properties.Resources.clear;
            this.btnClear.Location = new Point(160, 72);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new Size(32, 24);
            this.btnClear.TabIndex = 5;
            this.btnClear.Click += new EventHandler(this.btnClear_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnEdit.Enabled = false;
            this.btnEdit.Image = Properties.Resources.edit;
            this.btnEdit.Location = new Point(160, 24);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new Size(32, 24);
            this.btnEdit.TabIndex = 3;
            this.btnEdit.Click += new EventHandler(this.btnEdit_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnDelete.Enabled = false;
            this.btnDelete.Image = Properties.Resources.delete;
            this.btnDelete.Location = new Point(160, 48);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(32, 24);
            this.btnDelete.TabIndex = 4;
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnAdd.Enabled = false;
            this.btnAdd.Image = Properties.Resources.add;
            this.btnAdd.Location = new Point(160, 0);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(32, 24);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // lst
            // 
            this.lst.AllowSorting = false;
            this.lst.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lst.BorderStyle = BorderStyle.Fixed3D;
            this.lst.Location = new Point(0, 24);
            this.lst.Name = "lst";
            this.lst.ShowCustomizeSection = false;
            this.lst.ShowHeaderSection = false;
            this.lst.Size = new Size(152, 72);
            this.lst.TabIndex = 2;
            this.lst.RowDoubleClicked += new EventHandler(this.lst_RowDoubleClicked);
            this.lst.MouseClickedCell += new CellMouseClickedEventArgsHandler(this.lst_MouseClickedCell);
            this.lst.RowFocusChanged += new RowFocusChangedEventArgsHandler(this.lstMasks_RowFocusChanged);
            // 
            // txtMask
            // 
            this.txtMask.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtMask.Location = new Point(0, 0);
            this.txtMask.Name = "txtMask";
            this.txtMask.Size = new Size(152, 20);
            this.txtMask.TabIndex = 0;
            this.txtMask.TextChanged += new EventHandler(this.txtMask_TextChanged);
            this.txtMask.KeyPress += new KeyPressEventHandler(this.txtMask_KeyPress);
            // 
            // MasksCtrl
            // 
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.lst);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.txtMask);
            this.Name = "MasksCtrl";
            this.Size = new Size(192, 96);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region MyListItem Class

        /// <summary>
        /// One list row, holding the mask text shown by Text and the check state drawn in the row's
        /// check box.
        /// </summary>
        private class MyListItem : ICheckBoxItem, ITextBoxItem
        {
            public string Mask;
            CheckState checkState;

            public MyListItem(string mask, CheckState checkState)
            {
                Mask = mask;
                this.checkState = checkState;
            }

            public string Text
            {
                get
                {
                    return Mask;
                }
            }

            public CheckState CheckState
            {
                get
                {
                    return checkState;
                }
                set
                {
                    checkState = value;
                }
            }
        }

        #endregion
    }
}
