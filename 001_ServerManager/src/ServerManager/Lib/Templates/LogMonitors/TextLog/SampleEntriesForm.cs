/*
 * Shows the file name in a read-only box and each sample entry, numbered from 1, as a wrapping row
 * in a one-column list whose width follows the list's client width minus a vertical scroll bar.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using BinaryComponents.SuperList;

using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates.LogMonitors.TextLog
{
    public partial class SampleEntriesForm : CBForm
    {
        class MyListItem : IComparable
        {
            public int Id;
            public string Value;

            public MyListItem(int id, string value)
            {
                this.Id = id;

                // remove crlf
                if (value.EndsWith("\r\n"))
                {
                    value = value.Remove(value.Length - 2);
                }

                this.Value = value;
            }

            public int CompareTo(object obj)
            {
                // Orders items by their 1-based position in the array.
                return this.Id - ((MyListItem)obj).Id;
            }
        }

        Column c;

        public SampleEntriesForm(string fileName, string[] entries)
        {
            InitializeComponent();

            // set filename
            this.txtFileName.Text = fileName;

            // add entries to list
            List<MyListItem> items = new List<MyListItem>();

            for (int i = 0; i < entries.Length; i++)
            {
                items.Add(new MyListItem(i + 1, entries[i]));
            }

            // The count is the number passed in, e.g. 20 entries gives "First 20 Entries".
            this.lblResults.Text = String.Format("Sample Results (First {0} Entries)", entries.Length);

            // define columns
            c = new Column("entry", "Entries", 100, delegate(object item)
            {
                return ((MyListItem)item).Value;
            });

            c.VerticalAlignment = VerticalAlignment.Top;
            c.WrapText = true;
            c.Width = this.lst.ClientSize.Width - SystemInformation.VerticalScrollBarWidth;

            this.lst.Columns.Add(c);

            // add items to list
            this.lst.Items.AddRange(items);
        }

        private void lst_Resize(object sender, EventArgs e)
        {
            try
            {
                // c is assigned only after InitializeComponent, which wires this handler, so a
                // Resize raised before then would find c null; the catch absorbs that.
                this.c.Width = this.lst.ClientSize.Width - SystemInformation.VerticalScrollBarWidth;
            }
            catch (Exception)
            {
                // Don't care..
            }
        }
    }
}
