using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Groups
{
    /// <summary>
    /// Lists the groups (of one kind) assigned to the edited configurations and lets the user add
    /// a group from the list of all groups of that kind, remove the selected ones or clear them.
    /// Every change goes to the owner (IGroupsCfgImpl), which applies it to its configurations.
    /// With check boxes shown, a group assigned to only some of them is indeterminate; checking
    /// it assigns it to all, unchecking removes it from all.
    /// </summary>
    public class SelectGroupsCtrl : UserControl
    {
        private readonly GroupBox grp = new GroupBox();
        private readonly ListView lvw = new ListView();
        private readonly ComboBox cbx = new ComboBox();
        private readonly Button btnAdd = new Button();
        private readonly Button btnRemove = new Button();
        private readonly Button btnClear = new Button();
        private Dats dats;
        private Type groupType;
        private IGroupsCfgImpl impl;
        private bool populating;
        private bool showCheckBoxes;

        public SelectGroupsCtrl()
        {
            lvw.Dock = DockStyle.Fill;
            lvw.View = View.List;
            lvw.HideSelection = false;
            lvw.ItemCheck += lvw_ItemCheck;
            cbx.DropDownStyle = ComboBoxStyle.DropDownList;
            cbx.Dock = DockStyle.Fill;
            btnAdd.Text = "&Add";
            btnRemove.Text = "&Remove";
            btnClear.Text = "&Clear";
            btnAdd.Click += btnAdd_Click;
            btnRemove.Click += btnRemove_Click;
            btnClear.Click += btnClear_Click;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.AddRange(new Control[] { btnAdd, btnRemove, btnClear });
            var top = new Panel { Dock = DockStyle.Top, Height = 24 };
            top.Controls.Add(cbx);
            grp.Dock = DockStyle.Fill;
            grp.Controls.Add(lvw);
            grp.Controls.Add(top);
            grp.Controls.Add(buttons);
            Controls.Add(grp);
        }

        /// <summary>The caption of the box, e.g. "Host Groups".</summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return grp.Text; }
            set { grp.Text = value; }
        }

        public bool ShowCheckBoxes
        {
            get { return showCheckBoxes; }
            set
            {
                showCheckBoxes = value;
                lvw.CheckBoxes = value;
            }
        }

        /// <summary>
        /// groupType names the kind of group: HostGroupCfg, TemplateGroupCfg or ReportGroupCfg.
        /// </summary>
        public void Initialize(Dats dats, Type groupType, IGroupsCfgImpl impl)
        {
            this.dats = dats;
            this.groupType = groupType;
            this.impl = impl;
            cbx.Items.Clear();
            BaseGroupsDat dat = GroupsDat;
            if (dat != null)
            {
                // Group 0 is the root; only the root Hosts group is offered (hosts may sit at the root).
                cbx.Items.AddRange(dat.Items.Where(g => g.Id != 0).OrderBy(g => g.Name).Cast<object>().ToArray());
                if (groupType == typeof(HostGroupCfg)) cbx.Items.Insert(0, dat.GetItem(0));
            }
        }

        private BaseGroupsDat GroupsDat
        {
            get
            {
                if (groupType == typeof(HostGroupCfg)) return dats.HostGroupsDat;
                if (groupType == typeof(TemplateGroupCfg)) return dats.TemplateGroupsDat;
                if (groupType == typeof(ReportGroupCfg)) return dats.ReportGroupsDat;
                return null;
            }
        }

        /// <summary>The assigned groups and their check states.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<GroupCfgItem> Value
        {
            get { return lvw.Items.Cast<ListViewItem>().Select(i => (GroupCfgItem)i.Tag).ToList(); }
            set
            {
                populating = true;
                try
                {
                    lvw.Items.Clear();
                    foreach (GroupCfgItem item in (value ?? new List<GroupCfgItem>()).OrderBy(i => i.Text))
                    {
                        var li = new ListViewItem(item.Text) { Tag = item };
                        if (item.CheckState == CheckState.Indeterminate)
                        {
                            li.ForeColor = System.Drawing.SystemColors.GrayText;
                        }
                        li.Checked = item.CheckState == CheckState.Checked;
                        lvw.Items.Add(li);
                    }
                }
                finally
                {
                    populating = false;
                }
            }
        }

        private void Refill()
        {
            Value = impl.GetGroupCfgItems(this);
        }

        private void lvw_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (populating || !showCheckBoxes)
            {
                return;
            }
            var item = (GroupCfgItem)lvw.Items[e.Index].Tag;
            try
            {
                if (e.NewValue == CheckState.Checked)
                {
                    impl.AddGroup(this, item.GroupCfg);
                }
                else
                {
                    impl.RemoveGroup(this, item.GroupCfg);
                }
                BeginInvokeRefill();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void BeginInvokeRefill()
        {
            // The list cannot be rebuilt inside its own ItemCheck event.
            if (IsHandleCreated)
            {
                BeginInvoke(new MethodInvoker(Refill));
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                var groupCfg = cbx.SelectedItem as BaseGroupCfg;
                if (groupCfg == null)
                {
                    throw new Exception("Please select a group.");
                }
                impl.AddGroup(this, groupCfg);
                Refill();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (ListViewItem li in lvw.SelectedItems)
                {
                    impl.RemoveGroup(this, ((GroupCfgItem)li.Tag).GroupCfg);
                }
                Refill();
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
                impl.ClearGroups(this);
                Refill();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
    }
}
