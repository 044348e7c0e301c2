/*
 * Assigns a list of hosts to one host group or template group, either by moving them or by linking
 * them. The constructors store the hosts and an optional group to preselect. The Shown event and
 * the group-type radio buttons both call PopulateControls, which points the group picker at the
 * checked group kind. On Assign, btnOK_Click hands off to MoveHosts or LinkHosts. Each resolves
 * the target through GetSelectedGroup, edits a new data table built from the shared Dats, and
 * writes that table back only when it is dirty. Any exception is shown in a message box and the
 * dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Groups
{
    public partial class AssignHostsToGroupForm : Form
    {
        /// <summary>
        /// Shared data context: it builds the per-host objects, looks up and creates groups, and
        /// supplies the IPC client that receives changed tables.
        /// </summary>
        private Dats dats;
        /// <summary>
        /// Filled only by the constructors, with a new HostCfg built from each host passed in, so
        /// adding to or removing from the caller's list later has no effect here.
        /// </summary>
        private List<HostCfg> targetHostCfgs = new List<HostCfg>();
        /// <summary>
        /// Optional group to preselect in the picker; each constructor sets at most one of these
        /// two.
        /// </summary>
        private HostGroupCfg hostGroupCfg;
        private TemplateGroupCfg templateGroupCfg;

        public AssignHostsToGroupForm(Dats dats, List<HostCfg> targetHostCfgs)
        {
            this.dats = dats;

            foreach (HostCfg hostCfg in targetHostCfgs)
            {
                this.targetHostCfgs.Add(new HostCfg(this.dats, hostCfg));
            }

            InitializeComponent();
        }

        public AssignHostsToGroupForm(Dats dats, List<HostCfg> targetHostCfgs, HostGroupCfg hostGroupCfg)
        {
            this.dats = dats;

            foreach (HostCfg hostCfg in targetHostCfgs)
            {
                this.targetHostCfgs.Add(new HostCfg(this.dats, hostCfg));
            }

            this.hostGroupCfg = hostGroupCfg;

            InitializeComponent();

            // The designer has already checked rdoHostGroup, so this assignment changes nothing
            // and raises no CheckedChanged; the picker is filled on Shown.
            this.rdoHostGroup.Checked = true;
        }

        public AssignHostsToGroupForm(Dats dats, List<HostCfg> targetHostCfgs, TemplateGroupCfg templateGroupCfg)
        {
            this.dats = dats;

            foreach (HostCfg hostCfg in targetHostCfgs)
            {
                this.targetHostCfgs.Add(new HostCfg(this.dats, hostCfg));
            }

            this.templateGroupCfg = templateGroupCfg;

            InitializeComponent();

            // Checking this unchecks rdoHostGroup in the same group box and raises
            // GroupTypeChanged, so the picker is set up for template groups here and again on
            // Shown.
            this.rdoTemplateGroup.Checked = true;
        }

        #region Event Handling
        #region Form Events (2)

        private void AssignGroupForm_Shown(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.Refresh();

                PopulateControls();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

            // Reset outside the try, so the cursor is restored even when PopulateControls throws.
            this.Cursor = Cursors.Default;
        }

        private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CBHelpNavigator.Show(CBHelpNavigator.HelpTopic.AssigngMultipleHostsToGroup);
        }

        #endregion

        #region Control Events (2)

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.Refresh();

                if (this.rdoMove.Checked)
                {
                    MoveHosts();
                }
                else if (this.rdoLink.Checked)
                {
                    LinkHosts();
                }

                // Setting DialogResult closes the modal dialog. An exception skips this line, so
                // the user can correct the input and press Assign again.
                this.DialogResult = DialogResult.OK;
            }
            catch (System.Exception ex)
            {
                CBMessageBox.Show(ex);
            }

            this.Cursor = Cursors.Default;
        }
        #endregion

        /// <summary>
        /// Both radio buttons share this handler, so one switch can call PopulateControls twice;
        /// each call reads the current Checked states.
        /// </summary>
        private void GroupTypeChanged(object sender, EventArgs e)
        {
            this.PopulateControls();
        }
        #endregion

        /// <summary>
        /// The target is resolved first, so typed text can create a new group before any host is
        /// changed.
        /// </summary>
        private void MoveHosts()
        {
            BaseGroupCfg targetGroup = GetSelectedGroup();

            if (this.rdoHostGroup.Checked)
            {
                // Changes go into a new HostsDat built from the shared one. SetItem with false
                // defers persistence, so the whole table is sent once after the loop, and only
                // hosts for which MoveGroup returns true are written.
                HostsDat newHostsDat = new HostsDat(this.dats.HostsDat);

                foreach (HostCfg hostCfg in targetHostCfgs)
                {
                    HostCfg newHostCfg = new HostCfg(this.dats, hostCfg);

                    if (newHostCfg.GroupAssignmentsCfg.MoveGroup(targetGroup.Id))
                    {
                        //Don't save just yet...
                        newHostsDat.SetItem(newHostCfg, false);
                    }
                }

                if (newHostsDat.IsDirty)
                {
                    this.dats.IpcClient.SetDat(newHostsDat);
                }
            }
            else if (this.rdoTemplateGroup.Checked)
            {
                HostTemplateGroupLinksDat oldLinksDat = new HostTemplateGroupLinksDat(this.dats.HostTemplateGroupLinksDat);

                foreach (HostCfg hostCfg in targetHostCfgs)
                {
                    // RemoveHost runs before AddItem, so each host is taken out of the copied link
                    // table before it is linked to the target. The cast expects the picker to hold
                    // a template group; any other group type throws InvalidCastException, which
                    // btnOK_Click shows.
                    oldLinksDat.RemoveHost(hostCfg, false);
                    //Don't save just yet...
                    oldLinksDat.AddItem(hostCfg, (TemplateGroupCfg)targetGroup, false);
                }

                if (oldLinksDat.IsDirty)
                {
                    this.dats.IpcClient.SetDat(oldLinksDat);
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as MoveHosts, but uses AddGroup for host groups, and AddItem
        /// without RemoveHost for template groups.
        /// </summary>
        private void LinkHosts()
        {
            BaseGroupCfg targetGroup = GetSelectedGroup();

            if (this.rdoHostGroup.Checked)
            {
                HostsDat newHostsDat = new HostsDat(this.dats.HostsDat);

                foreach (HostCfg hostCfg in targetHostCfgs)
                {
                    HostCfg newHostCfg = new HostCfg(this.dats, hostCfg);

                    if (newHostCfg.GroupAssignmentsCfg.AddGroup(targetGroup.Id))
                    {
                        newHostsDat.SetItem(newHostCfg, false);
                    }
                }

                if (newHostsDat.IsDirty)
                {
                    // This branch persists the table through its own Save, while the other writes
                    // in this form go through IpcClient.SetDat.
                    newHostsDat.Save();
                }
            }
            else if (this.rdoTemplateGroup.Checked)
            {
                HostTemplateGroupLinksDat newLinksDat = new HostTemplateGroupLinksDat(this.dats.HostTemplateGroupLinksDat);

                foreach (HostCfg hostCfg in targetHostCfgs)
                {
                    newLinksDat.AddItem(hostCfg, (TemplateGroupCfg)targetGroup, false);
                }

                if (newLinksDat.IsDirty)
                {
                    this.dats.IpcClient.SetDat(newLinksDat);
                }
            }
        }

        /// <summary>
        /// Returns the picked group, or else falls back to the typed text. Empty text throws; a
        /// name found in the data for the checked kind is reused; an unknown name creates and adds
        /// a new group. Example: typing " Web " with host groups checked and no group named Web
        /// creates HostGroupCfg "Web" in HostGroupsDat.
        /// </summary>
        private BaseGroupCfg GetSelectedGroup()
        {
            BaseGroupCfg group = this.cbxGroups.Value as BaseGroupCfg;

            if (group == null)
            {
                string groupName = this.cbxGroups.Text.Trim();

                if (string.IsNullOrEmpty(groupName))
                {
                    throw new Exception("Please select or type the group name to assign the hosts.");
                }


                if (this.rdoHostGroup.Checked)
                {
                    group = this.dats.HostGroupsDat.GetItem(groupName);

                    if (group == null)
                    {
                        group = new HostGroupCfg(this.dats, groupName);
                        this.dats.HostGroupsDat.AddItem(group, true);
                    }
                }
                else if (this.rdoTemplateGroup.Checked)
                {
                    group = this.dats.TemplateGroupsDat.GetItem(groupName);

                    if (group == null)
                    {
                        group = new TemplateGroupCfg(this.dats, groupName);
                        this.dats.TemplateGroupsDat.AddItem(group, true);
                    }
                }
                else
                {
                    throw new Exception("Please select the group type to assign the hosts.");
                }
            }

            return group;
        }

        /// <summary>
        /// Re-initializes the picker for the checked kind and preselects the constructor's group of
        /// that kind, so switching kinds and back restores the preselection.
        /// </summary>
        private void PopulateControls()
        {
            if (rdoHostGroup.Checked)
            {
                cbxGroups.Initialize(this.dats, typeof(HostGroupCfg));

                if (this.hostGroupCfg != null)
                {
                    cbxGroups.Value = this.hostGroupCfg;
                }
            }
            else if (rdoTemplateGroup.Checked)
            {
                cbxGroups.Initialize(this.dats, typeof(TemplateGroupCfg));

                if (this.templateGroupCfg != null)
                {
                    cbxGroups.Value = this.templateGroupCfg;
                }
            }
        }
    }
}
