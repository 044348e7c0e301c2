/*
 * Base editor control for server monitor templates. It holds the list of template configurations
 * being edited and lets the user tie hosts to them. Host assignment starts from a finished test
 * (OnTestComplete), a host selection (SelectedHostChanged) or an explicit assign action
 * (AssignClicked), and each path that assigns raises ValueChanged and
 * HostTemplateAssignmentsChanged so the hosting editor can refresh. Initialize must be called with
 * the shared Dats before a test path reaches AssignHost, because new hosts are written into
 * dats.HostsDat. Status messages raised through IStatus are shown as message boxes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ServerManager.Lib;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Templates.ServerMonitors
{
    public class BaseServerMonitorTemplateCfgCtrl : CBCtrl, IStatus
    {
        #region Data Members

        protected bool initialized;
        /// <summary>
        /// Shared data set supplied by Initialize; AssignHost replaces its HostsDat when it saves a
        /// new host.
        /// </summary>
        protected Dats dats;
        /// <summary>
        /// Templates being edited; the Values and Value setters never leave this null, because they
        /// swap a null for an empty list.
        /// </summary>
        protected List<TemplateCfg> cfgs = new List<TemplateCfg>();

        #endregion

        #region Event Handlers

        public event EventHandler ValueChanged;
        public event EventHandler HostTemplateAssignmentsChanged;

        #endregion

        public BaseServerMonitorTemplateCfgCtrl()
        {
            InitializeComponent();
        }

        #region Initialization

        public virtual void Initialize(Dats dats)
        {
            this.dats = dats;
        }

        #endregion

        #region Properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual List<TemplateCfg> Values
        {
            get
            {
                return cfgs;
            }

            set
            {
                // A null list is replaced by an empty one, so the loops in AssignClicked and
                // SelectedHostChanged never see null. A non-null list is kept by reference, so
                // later edits by the caller show up here.
                if (value == null)
                {
                    cfgs = new List<TemplateCfg>();
                    return;
                }
                cfgs = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual TemplateCfg Value
        {
            get
            {
                // Single-template view of the list: the first entry, or null when the list is
                // empty.
                if (cfgs != null && cfgs.Count > 0)
                {
                    return cfgs[0];
                }
                return null;
            }

            set
            {
                // Setting Value discards any multi-selection: the list becomes empty for a null
                // value, or else holds just this one template.
                cfgs = new List<TemplateCfg>();
                if (value != null)
                {
                    cfgs.Add(value);
                }
            }
        }

        #endregion

        #region IStatus members

        public virtual void Status(Priority pri, string msg)
        {
            // Info and Error priorities are shown as information boxes; every other priority falls
            // to the default branch and is shown as a warning.
            switch (pri)
            {
                default:
                    CBMessageBox.ShowWarning(msg);
                    break;
                case Priority.Info:
                case Priority.Error:
                    CBMessageBox.ShowInformation(msg);
                    break;
            }
        }

        #endregion

        #region Delegates

        protected void OnTestComplete(MonitorResult result, TemplateCfg cfg, HostCfg hostCfg)
        {
            // Reports the test outcome first, then offers to assign the tested host.
            Status(Priority.Info, result.Message);
            OnTestComplete(cfg, hostCfg);
        }

        protected void OnTestComplete(TemplateCfg cfg, HostCfg hostCfg)
        {
            // Only prompts when the host is not already assigned somewhere in the template's tree;
            // a declined prompt leaves everything unchanged.
            if (!cfg.IsHostAssignedToTree(hostCfg))
            {
                DialogResult dr = CBMessageBox.AskYesQuestion(string.Format(Resources.CONFIRM_ASSIGN_HOST_TO_TEMPLATE, hostCfg));
                if (dr == DialogResult.Yes)
                {
                    SetWaitCursor();
                    AssignHost(cfg, hostCfg);
                }
            }
        }

        protected void AssignClicked(object sender, HostCfg hostCfg)
        {
            try
            {
                // A null host does nothing, and no events are raised.
                if (hostCfg != null)
                {
                    SetWaitCursor();
                    // Every edited template gets the host, and both events fire afterwards
                    // whatever each AssignHost call returned.
                    foreach (var cfg in cfgs)
                    {
                        cfg.AssignHost(hostCfg);
                    }

                    OnValueChanged(this, new EventArgs());
                    OnHostTemplateAssignmentsChanged(this, new EventArgs());
                }
            }
            catch (System.Exception exc)
            {
                CBMessageBox.Show(exc);
            }
            // Runs after success or after a shown exception, so the wait cursor set above is
            // cleared either way.
            SetDefaultCursor();
        }

        protected void SelectedHostChanged(object sender, HostCfg hostCfg)
        {
            try
            {
                // If any one of the selected templates already has the host, the user is not asked
                // at all, even when the others lack it.
                foreach (var cfg in cfgs)
                {
                    // if it's already assigned, leave
                    if (cfg.IsHostAssignedToTree(hostCfg))
                    {
                        return;
                    }
                }

                DialogResult dr = CBMessageBox.AskYesQuestion(string.Format("Would you like to assign '{0}' to this template?", hostCfg));
                if (dr == DialogResult.Yes)
                {
                    // Assigns to every template in the list, not just those lacking the host.
                    AssignClicked(this, hostCfg);
                }
            }
            catch (System.Exception exc)
            {
                CBMessageBox.Show(exc);
            }
            SetDefaultCursor();
        }

        #endregion

        #region Methods

        private void AssignHost(TemplateCfg cfg, HostCfg hostCfg)
        {
            // A host not yet saved is first added to a new HostsDat built from the current one,
            // which then replaces dats.HostsDat; this needs Initialize to have set dats.
            if (hostCfg.IsNew)
            {
                HostsDat hg = new HostsDat(dats.HostsDat);
                hg.SetItem(hostCfg, true);
                dats.HostsDat = hg;
            }

            // Events fire only when the template reports that the assignment took effect.
            if (cfg.AssignHost(hostCfg))
            {
                OnValueChanged(this, new EventArgs());
                OnHostTemplateAssignmentsChanged(this, new EventArgs());
            }
        }

        protected void OnHostTemplateAssignmentsChanged(object sender, EventArgs e)
        {
            // The null check covers the case with no subscribers, where the event delegate is
            // null.
            if (HostTemplateAssignmentsChanged != null)
            {
                HostTemplateAssignmentsChanged.Invoke(sender, e);
            }
        } 

        protected void OnValueChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged.Invoke(sender, e);
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion

        private System.ComponentModel.IContainer components = null;
    }
}
