using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.Hosts
{
    /// <summary>
    /// Edits what new hosts are given by an auto configurator or an import: the host groups they
    /// join, and the template groups and templates assigned to them. Each list shows every item
    /// of its kind; an item is checked when all edited containers hold it and indeterminate when
    /// only some do. Checking or unchecking applies to all containers.
    /// </summary>
    public class HostAssignmentCtrl : UserControl
    {
        private readonly TableLayoutPanel tbl = new TableLayoutPanel();
        private readonly CheckedListBox lstHostGroups = new CheckedListBox();
        private readonly CheckedListBox lstTemplateGroups = new CheckedListBox();
        private readonly CheckedListBox lstTemplates = new CheckedListBox();
        private Dats dats;
        private List<IHostAssignmentContainer> containers = new List<IHostAssignmentContainer>();
        private bool populating;

        public event EventHandler ValueChanged;

        public HostAssignmentCtrl()
        {
            tbl.Dock = DockStyle.Fill;
            tbl.ColumnCount = 3;
            tbl.RowCount = 2;
            for (int i = 0; i < 3; i++)
            {
                tbl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.3f));
            }
            tbl.RowStyles.Add(new RowStyle(SizeType.Absolute, 20));
            tbl.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            int column = 0;
            foreach (var pair in new[] { Tuple.Create("Host Groups", lstHostGroups), Tuple.Create("Template Groups", lstTemplateGroups), Tuple.Create("Templates", lstTemplates) })
            {
                tbl.Controls.Add(new Label { Text = pair.Item1, AutoSize = true }, column, 0);
                pair.Item2.Dock = DockStyle.Fill;
                pair.Item2.CheckOnClick = true;
                pair.Item2.IntegralHeight = false;
                pair.Item2.ItemCheck += lst_ItemCheck;
                tbl.Controls.Add(pair.Item2, column, 1);
                column++;
            }
            Controls.Add(tbl);
        }

        public void Initialize(Dats dats)
        {
            this.dats = dats;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<IHostAssignmentContainer> Values
        {
            get { return containers; }
            set
            {
                containers = value ?? new List<IHostAssignmentContainer>();
                PopulateControls();
            }
        }

        private void PopulateControls()
        {
            populating = true;
            try
            {
                Fill(lstHostGroups, dats.HostGroupsDat.Items.Prepend(dats.HostGroupsDat.GetItem(0)).Select(g => new Item(g.Id, g.Name)), c => c.HostGroupsCfg);
                Fill(lstTemplateGroups, dats.TemplateGroupsDat.Items.Where(g => g.Id != 0).Select(g => new Item(g.Id, g.Name)), c => c.TemplateGroupsCfg);
                Fill(lstTemplates, dats.TemplatesDat.Items.Select(t => new Item(t.Id, t.Name)), c => c.TemplatesCfg);
            }
            finally
            {
                populating = false;
            }
        }

        private void Fill(CheckedListBox lst, IEnumerable<Item> items, Func<IHostAssignmentContainer, FkIdsCfg> ids)
        {
            lst.Tag = ids;
            lst.BeginUpdate();
            lst.Items.Clear();
            foreach (Item item in items.OrderBy(i => i.Name))
            {
                int count = containers.Count(c => ids(c).ContainsId(item.Id));
                CheckState state = count == 0 ? CheckState.Unchecked
                    : count == containers.Count ? CheckState.Checked : CheckState.Indeterminate;
                lst.Items.Add(item, state);
            }
            lst.EndUpdate();
        }

        private void lst_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (populating)
            {
                return;
            }
            var lst = (CheckedListBox)sender;
            var ids = (Func<IHostAssignmentContainer, FkIdsCfg>)lst.Tag;
            var item = (Item)lst.Items[e.Index];
            foreach (IHostAssignmentContainer container in containers)
            {
                if (e.NewValue == CheckState.Checked)
                {
                    if (!ids(container).ContainsId(item.Id))
                    {
                        ids(container).AddId(item.Id);
                    }
                }
                else
                {
                    ids(container).RemoveId(item.Id);
                }
            }
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }

        private class Item
        {
            public readonly uint Id;
            public readonly string Name;

            public Item(uint id, string name)
            {
                Id = id;
                Name = name;
            }

            public override string ToString()
            {
                return Name;
            }
        }
    }
}
