using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Hosts
{
    /// <summary>
    /// Lists the hosts assigned to the edited configurations and lets the user add a host from the
    /// list of all hosts, remove the selected ones or clear them. Every change goes to the owner
    /// (IHostsCfgImpl), which applies it to its configurations. With check boxes shown, a host
    /// assigned to only some of them is indeterminate; checking it assigns it to all, unchecking
    /// removes it from all.
    /// </summary>
    public class SelectHostsCtrl : UserControl
    {
        private readonly GroupBox grp = new GroupBox();
        private readonly ListView lvw = new ListView();
        private readonly ComboBox cbx = new ComboBox();
        private readonly Button btnAdd = new Button();
        private readonly Button btnRemove = new Button();
        private readonly Button btnClear = new Button();
        private IHostsCfgImpl impl;
        private bool populating;
        private bool showCheckBoxes;

        public SelectHostsCtrl()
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
            grp.Text = "Hosts";
            grp.Dock = DockStyle.Fill;
            grp.Controls.Add(lvw);
            grp.Controls.Add(top);
            grp.Controls.Add(buttons);
            Controls.Add(grp);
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

        public void Initialize(Dats dats, IHostsCfgImpl impl)
        {
            this.impl = impl;
            cbx.Items.Clear();
            cbx.Items.AddRange(dats.HostsDat.Items.OrderBy(h => h.ShortDisplay).Cast<object>().ToArray());
        }

        /// <summary>The assigned hosts and their check states.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<HostCfgItem> Values
        {
            get { return lvw.Items.Cast<ListViewItem>().Select(i => (HostCfgItem)i.Tag).ToList(); }
            set
            {
                populating = true;
                try
                {
                    lvw.Items.Clear();
                    foreach (HostCfgItem item in value ?? new List<HostCfgItem>())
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
            Values = impl.GetHostCfgItems(this);
        }

        private void lvw_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (populating || !showCheckBoxes)
            {
                return;
            }
            var item = (HostCfgItem)lvw.Items[e.Index].Tag;
            try
            {
                if (e.NewValue == CheckState.Checked)
                {
                    impl.AddHost(this, item.HostCfg);
                }
                else
                {
                    impl.RemoveHost(this, item.HostCfg);
                }
                // The list cannot be rebuilt inside its own ItemCheck event.
                if (IsHandleCreated)
                {
                    BeginInvoke(new MethodInvoker(Refill));
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                var hostCfg = cbx.SelectedItem as HostCfg;
                if (hostCfg == null)
                {
                    throw new Exception("Please select a host.");
                }
                impl.AddHost(this, hostCfg);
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
                    impl.RemoveHost(this, ((HostCfgItem)li.Tag).HostCfg);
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
                impl.ClearHosts(this);
                Refill();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
    }
}
