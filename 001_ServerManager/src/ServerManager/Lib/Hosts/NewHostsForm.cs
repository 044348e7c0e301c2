/*
 * Collects a list of hosts for the caller, either typed into the combo box or chosen through one
 * of four combo entries: browse the network, browse the directory, map a single host through its
 * properties dialog, or add the local machine's name. The `items` dictionary and the list view
 * rows are kept in step, and a non-null target host group is moved into each added host's group
 * assignments. On OK, changed host configs are written into a working hosts store. Links to the
 * target template and template group are added when those are given. Each changed store is saved
 * and swapped into `dats`, then `items` is rebuilt from the saved configs so `Values` returns what
 * was stored.
 */
using Renci.SshNet;
using Renci.SshNet.Common;
using ServerManager.Lib.DirectoryServices;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Hosts; 
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ServerManager.Lib.Hosts
{
    public class NewHostsForm : CBForm
    {
        /// <summary>
        /// Keyed by the upper-cased host name, so "mail" and "MAIL" count as one entry; each value
        /// also has a row in `lvw`.
        /// </summary>
        Dictionary<string, HostCfg> items = new Dictionary<string, HostCfg>();

        /// <summary>
        /// Any of the three targets may be null; each null target simply skips its step in AddItem
        /// or btnOK_Click.
        /// </summary>
        HostGroupCfg targetHostGroupCfg;
        TemplateGroupCfg targetTemplateGroupCfg;
        TemplateCfg targetTemplateCfg;

        Dats dats;
        HostTemplateLinksDat hostTemplateLinksDat;
        HostTemplateGroupLinksDat hostTemplateGroupLinksDat;

        private IContainer components;
        private Button btnClear;
        private Button btnRemove;
        private ListView lvw;
        private ColumnHeader clm;
        private Button btnOK;
        private Button btnCancel;
        private Button btnAdd;
        private ComboBox cbx;
        private LineControl line;
        private Label label1;
        private Button btnProperties;

        public NewHostsForm(Dats dats, HostGroupCfg targetHostGroupCfg, TemplateGroupCfg targetTemplateGroupCfg, TemplateCfg targetTemplateCfg)
        {
            this.dats = dats;
            this.targetHostGroupCfg = targetHostGroupCfg;
            this.targetTemplateGroupCfg = targetTemplateGroupCfg;
            this.targetTemplateCfg = targetTemplateCfg;

            // Working link stores are built from the current ones here, and they replace the ones
            // in `dats` only after a successful Save in btnOK_Click.
            hostTemplateLinksDat = new HostTemplateLinksDat(dats.HostTemplateLinksDat);
            hostTemplateGroupLinksDat = new HostTemplateGroupLinksDat(dats.HostTemplateGroupLinksDat);

            InitializeComponent();

            // Set after InitializeComponent because `lvw` is only created there; with Sorting
            // ascending the sorter below orders every added row.
            this.lvw.SmallImageList = MainFormHelper.IMainForm.TreeViewImageList;
            this.lvw.ListViewItemSorter = new HostListViewItemSorter();
            this.lvw.Sorting = SortOrder.Ascending;
        }

        /// <summary>
        /// Orders rows by their display text with string.CompareTo, which is a culture-sensitive
        /// comparison.
        /// </summary>
        private class HostListViewItemSorter : IComparer
        {
            public int Compare(object x, object y)
            {
                ListViewItem itemX = (ListViewItem)x;
                ListViewItem itemY = (ListViewItem)y;
                return itemX.Text.CompareTo(itemY.Text);
            }
        }

        /// <summary>
        /// Each row carries its HostCfg so the remove and properties handlers can map selected rows
        /// back to configs; image 10 is taken from the main form's tree image list.
        /// </summary>
        private class HostListViewItem : ListViewItem
        {
            public HostListViewItem(HostCfg hostCfg)
            {
                this.HostCfg = hostCfg;
                this.Text = hostCfg.LongDisplay;
                this.ImageIndex = 10;
            }

            public HostCfg HostCfg { get; set; }
        }

        /// <summary>
        /// Returns a new list on each call; after a successful OK it holds the configs reloaded
        /// from the saved hosts store.
        /// </summary>
        public List<HostCfg> Values
        {
            get { return items.Values.ToList(); }
        }

        private void cbx_TextChanged(object sender, EventArgs e)
        {
            // Whitespace-only text still enables Add, but btnAdd_Click trims it and then does
            // nothing.
            btnAdd.Enabled = !string.IsNullOrEmpty(cbx.Text);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                string hostname = cbx.Text.Trim();
                if (!string.IsNullOrEmpty(hostname))
                {
                    // The wait cursor is reset after the try/catch, so it is also cleared when
                    // AddItem throws.
                    SetWaitCursor();

                    AddItem(hostname);
                    cbx.Text = string.Empty;
                    cbx.Focus();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            SetDefaultCursor();
        }

        private void cbx_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                
                // The indices follow the order of the four entries added to `cbx` in
                // InitializeComponent; typed text gives -1 and matches no case. This handler is
                // also wired to cbx.Click.
                switch (cbx.SelectedIndex)
                {
                    case 0:
                        {
                            BrowseComputersForm f = new BrowseComputersForm(dats, MainFormHelper.IMainForm.TreeViewImageList);
                            if (System.Windows.Forms.DialogResult.OK == f.ShowDialog(this))
                            {
                                SetWaitCursor();
                                foreach (HostCfg hostCfg in f.Values)
                                {
                                    AddItem(hostCfg);
                                }
                            }
                        }
                        break;

                    case 1:
                        {
                            BrowseDirectoryServicesForm f = new BrowseDirectoryServicesForm(dats);
                            if (System.Windows.Forms.DialogResult.OK == f.ShowDialog(this))
                            {
                                SetWaitCursor();
                                foreach (string s in f.Values)
                                {
                                    AddItem(s);
                                }
                            }
                        }
                        break;

                    case 2:
                        {
                            SelectHostForm f = new SelectHostForm(dats, targetHostGroupCfg);
                            if (DialogResult.OK == f.ShowDialog())
                            {
                                // The picked host is listed first; if its properties dialog
                                // returns OK, that entry is replaced by the dialog's edited
                                // config, otherwise the unedited one stays.
                                AddItem(f.HostCfg);

                                HostsCfgForm dialog = new HostsCfgForm(f.HostCfg);
                                if (DialogResult.OK == dialog.ShowDialog(this))
                                {
                                    RemoveItem(f.HostCfg);
                                    AddItem(dialog.HostCfg);
                                }
                            }
                        }
                        break;

                    case 3:
                        // Goes through the string overload, so a stored config for the local
                        // machine name is reused when the hosts store has one.
                        AddItem(Dns.GetHostName());
                        break;

                }
                // Resetting the selection to -1 means choosing the same entry again raises
                // SelectedIndexChanged again, and a later Click finds index -1 and does nothing.
                cbx.SelectedItem = null;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            SetDefaultCursor();
        }

        private void cbx_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter (character 13) acts like the Add button; btnAdd_Click does not use its
            // arguments, so passing null is harmless.
            if (e.KeyChar == 13)
            {
                btnAdd_Click(null, null);
            }
        }

        /// <summary>
        /// Skips a name already listed, ignoring case. Otherwise it looks the name up in the hosts
        /// store as typed and wraps either the stored config or a fresh one in a new HostCfg, so
        /// edits never touch the stored instance directly.
        /// </summary>
        private void AddItem(string host)
        {
            string hname = host.ToUpper();
            if (!items.ContainsKey(hname))
            {
                HostCfg hostCfg = dats.HostsDat.GetItem(host);
                if (hostCfg == null)
                {
                    hostCfg = new HostCfg(dats, host);
                }
                else
                {
                    hostCfg = new HostCfg(dats, hostCfg);
                }

                if (targetHostGroupCfg != null)
                {
                    hostCfg.GroupAssignmentsCfg.MoveGroup(targetHostGroupCfg.Id);
                }

                items.Add(hname, hostCfg);
                lvw.Items.Add(new HostListViewItem(hostCfg));
            }
        }

        /// <summary>
        /// Adds the given instance itself, without a store lookup; a host whose upper-cased Host is
        /// already listed is ignored.
        /// </summary>
        private void AddItem(HostCfg hostCfg)
        {
            string hname = hostCfg.Host.ToUpper();
            if (!items.ContainsKey(hname))
            {
                if (targetHostGroupCfg != null)
                {
                    hostCfg.GroupAssignmentsCfg.MoveGroup(targetHostGroupCfg.Id);
                }
                items.Add(hname, hostCfg);
                lvw.Items.Add(new HostListViewItem(hostCfg));
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            try
            {
                SetWaitCursor();
                List<ListViewItem> l = new List<ListViewItem>();
                // Selected rows are only collected here and removed in a second loop, because
                // removing a row while enumerating SelectedItems would change that collection.
                foreach (HostListViewItem li in lvw.SelectedItems)
                {
                    items.Remove(li.HostCfg.Host.ToUpper());
                    l.Add(li);
                }
                foreach (ListViewItem li in l)
                {
                    li.Remove();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            SetDefaultCursor();
        }

        /// <summary>
        /// Matches by reference, removes the first matching row together with its dictionary entry,
        /// and stops.
        /// </summary>
        private void RemoveItem(HostCfg hostCfg)
        {
            foreach (HostListViewItem li in lvw.Items)
            {
                if (li.HostCfg == hostCfg)
                {
                    items.Remove(li.HostCfg.Host.ToUpper());
                    lvw.Items.Remove(li);
                    return;
                }
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            try
            {
                SetWaitCursor();
                items.Clear();
                lvw.Items.Clear();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            SetDefaultCursor();
        }

        private void btnProperties_Click(object sender, EventArgs e)
        {
            try
            {
                List<HostCfg> hostCfgs = new List<HostCfg>();
                foreach (HostListViewItem li in this.lvw.SelectedItems)
                {
                    hostCfgs.Add(li.HostCfg);
                }

                HostsCfgForm dialog = new HostsCfgForm(this.dats, hostCfgs);
                if (DialogResult.OK == dialog.ShowDialog())
                {
                    // A copy of the selection is taken because RemoveItem changes `lvw.Items`
                    // inside the loop below.
                    List<HostListViewItem> l = new List<HostListViewItem>();
                    foreach (HostListViewItem li in this.lvw.SelectedItems)
                    {
                        l.Add(li);
                    }

                    foreach (HostListViewItem li in l)
                    {
                        // Each edited row is reloaded from the hosts store by Id. A config that
                        // the store does not hold under that Id leaves the list.
                        this.RemoveItem(li.HostCfg);
                        
                        HostCfg hwnew = this.dats.HostsDat.GetItem(li.HostCfg.Id);
                        if (hwnew != null)
                        {
                            this.AddItem(hwnew);
                        }
                    }
                    
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                SetWaitCursor();

                // With an empty list, pending combo text is added so typing a name and pressing OK
                // works. With no text either, the exception is shown by the catch and the dialog
                // stays open.
                if (items.Count == 0)
                {
                    if (!string.IsNullOrEmpty(cbx.Text.Trim()))
                    {
                        AddItem(cbx.Text.Trim());
                    }
                    else
                    {
                        throw new System.Exception("Please select at least one computer, device or host.");
                    }
                }
                // Only configs flagged dirty are written into this working copy, so hosts that
                // were picked unchanged cause no write.
                HostsDat working = new HostsDat(dats.HostsDat);
                foreach (HostCfg hcfg in items.Values)
                {
                    if (hcfg.IsDirty)
                    {
                        working.SetItem(hcfg, false);
                    }
                    if (targetTemplateCfg != null)
                    {
                        hostTemplateLinksDat.AddItem(hcfg, targetTemplateCfg, false);
                    }
                }

                // Runs as its own loop after the host loop, so every listed host also gets a link
                // to the target template group.
                if (targetTemplateGroupCfg != null)
                {
                    foreach (HostCfg hcfg in items.Values)
                    {
                        hostTemplateGroupLinksDat.AddItem(hcfg, targetTemplateGroupCfg, false);
                    }
                }

                // Each store is saved and assigned back to `dats` only when it changed, so
                // unchanged stores keep their existing instance.
                if (working.IsDirty)
                {
                    working.Save();
                    dats.HostsDat = working;
                }

                if (hostTemplateLinksDat.IsDirty)
                {
                    hostTemplateLinksDat.Save();
                    dats.HostTemplateLinksDat = hostTemplateLinksDat;
                }

                if (hostTemplateGroupLinksDat.IsDirty)
                {
                    hostTemplateGroupLinksDat.Save();
                    dats.HostTemplateGroupLinksDat = hostTemplateGroupLinksDat;
                }

                // Rebuilds the result from the store just saved, looked up by Name and keyed by
                // Name, so `Values` returns the stored configs; hosts the store does not return
                // are dropped.
                Dictionary<string, HostCfg> savingHosts = new Dictionary<string, HostCfg>();
                foreach (HostCfg hcfg in this.items.Values)
                {
                    HostCfg hcfgSaved = dats.HostsDat.GetItem(hcfg.Name);
                    if (hcfgSaved != null) savingHosts.Add(hcfgSaved.Name, hcfgSaved);                   
                }
                this.items = savingHosts;
                // Set only after every save succeeded; any exception above leaves the dialog open
                // with DialogResult unset.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            SetDefaultCursor();
        }

        private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CBHelpNavigator.Show(35);
        }

        public void TestConnection(string host, string user, string pswd, string domain)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. `btnCancel` is the form's CancelButton with a Cancel result, and `cbx`
        /// routes both SelectedIndexChanged and Click to cbx_SelectedIndexChanged.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(NewHostsForm));
            this.btnClear = new Button();
            this.btnRemove = new Button();
            this.lvw = new ListView();
            this.clm = new ColumnHeader();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.btnAdd = new Button();
            this.cbx = new ComboBox();
            this.line = new LineControl();
            this.label1 = new Label();
            this.btnProperties = new Button();
            this.SuspendLayout();
            // 
            // btnClear
            // 
            this.btnClear.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnClear.Image = Resources.clear;
            this.btnClear.Location = new Point(176, 426);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new Size(72, 24);
            this.btnClear.TabIndex = 6;
            this.btnClear.Text = "&Clear";
            this.btnClear.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new EventHandler(this.btnClear_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnRemove.Image = Resources.delete;
            this.btnRemove.Location = new Point(8, 426);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new Size(160, 24);
            this.btnRemove.TabIndex = 5;
            this.btnRemove.Text = "&Remove Highlighted Hosts";
            this.btnRemove.TextAlign = ContentAlignment.MiddleLeft;
            this.btnRemove.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            // 
            // lvw
            // 
            this.lvw.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lvw.Columns.AddRange(new ColumnHeader[] { this.clm });
            this.lvw.FullRowSelect = true;
            this.lvw.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lvw.Location = new Point(8, 72);
            this.lvw.Name = "lvw";
            this.lvw.Size = new Size(618, 338);
            this.lvw.TabIndex = 2;
            this.lvw.UseCompatibleStateImageBehavior = false;
            this.lvw.View = View.SmallIcon;
            // 
            // clm
            // 
            this.clm.Text = "Selected Computers";
            this.clm.Width = 300;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new Point(474, 426);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(72, 24);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(554, 426);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(72, 24);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnAdd
            // 
            this.btnAdd.Enabled = false;
            this.btnAdd.Image = Resources.add_computer;
            this.btnAdd.Location = new Point(264, 38);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(64, 24);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Text = "&Add";
            this.btnAdd.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // cbx
            // 
            this.cbx.FormattingEnabled = true;
            this.cbx.Items.AddRange(new object[] {
                "Browse Network",
                "Browse Active Directory",
                "Map Computer, Device, or Host",
                "Select Localhost"});
            this.cbx.Location = new Point(16, 40);
            this.cbx.Name = "cbx";
            this.cbx.Size = new Size(240, 21);
            this.cbx.TabIndex = 0;
            this.cbx.SelectedIndexChanged += new EventHandler(this.cbx_SelectedIndexChanged);
            this.cbx.TextChanged += new EventHandler(this.cbx_TextChanged);
            this.cbx.Click += new EventHandler(this.cbx_SelectedIndexChanged);
            this.cbx.KeyPress += new KeyPressEventHandler(this.cbx_KeyPress);
            // 
            // line
            // 
            this.line.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.line.Location = new Point(8, 418);
            this.line.Name = "line";
            this.line.Size = new Size(618, 2);
            this.line.TabIndex = 9;
            // 
            // label1
            // 
            this.label1.AutoSize = false;
            this.label1.Location = new Point(16, 8);
            this.label1.Name = "label1";
            this.label1.Size = new Size(602, 30);
            this.label1.TabIndex = 8;
            this.label1.Text = "Choose a method to select multiple hosts or type the identifier (e.g. 10.1.0.100 or mail.company.example) then click Add";
            // 
            // btnProperties
            // 
            this.btnProperties.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnProperties.Image = Resources.edit_host;
            this.btnProperties.Location = new Point(256, 426);
            this.btnProperties.Name = "btnProperties";
            this.btnProperties.Size = new Size(96, 24);
            this.btnProperties.TabIndex = 7;
            this.btnProperties.Text = "Properties...";
            this.btnProperties.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnProperties.UseVisualStyleBackColor = true;
            this.btnProperties.Click += new EventHandler(this.btnProperties_Click);
            // 
            // NewHostsForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(634, 455);
            this.Controls.Add(this.btnProperties);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.line);
            this.Controls.Add(this.cbx);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.lvw);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewHostsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Add Computers, Devices and Hosts";
            this.HelpRequested += new HelpEventHandler(this.Form_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
