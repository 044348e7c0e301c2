using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Templates
{
    /// <summary>
    /// Base of the per-type template editors. An editor shows one template (Value) or several at
    /// once (Values); each change is written to every template in cfgs and raises ValueChanged.
    /// </summary>
    public class BaseTemplateCfgCtrl : CBCtrl, IStatus
    {
        protected Dats dats;
        protected List<TemplateCfg> cfgs = new List<TemplateCfg>();
        /// <summary>
        /// False while the controls are being filled, so their handlers write nothing back.
        /// </summary>
        protected bool initialized;

        public event EventHandler ValueChanged;
        public event EventHandler HostTemplateAssignmentsChanged;

        public virtual void Initialize(Dats dats)
        {
            this.dats = dats;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual List<TemplateCfg> Values
        {
            get { return cfgs; }
            set { cfgs = value ?? new List<TemplateCfg>(); }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual TemplateCfg Value
        {
            get { return cfgs.Count > 0 ? cfgs[0] : null; }
            set
            {
                cfgs = new List<TemplateCfg>();
                if (value != null)
                    cfgs.Add(value);
            }
        }

        /// <summary>
        /// Throws when a template's settings cannot be used.
        /// </summary>
        public virtual void ValidateConfiguration()
        {
            foreach (TemplateCfg cfg in cfgs)
                cfg.ValidateConfiguration();
        }

        protected void OnValueChanged()
        {
            OnValueChanged(this, EventArgs.Empty);
        }

        protected void OnValueChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(sender, e);
        }

        /// <summary>
        /// Warnings and alerts are shown as warnings, information and errors as information.
        /// </summary>
        public virtual void Status(Priority pri, string msg)
        {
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

        /// <summary>
        /// After a successful test against a host, offers to assign that host to the template.
        /// </summary>
        protected void OnTestComplete(MonitorResult result, TemplateCfg cfg, HostCfg hostCfg)
        {
            Status(Priority.Info, result.Message);
            if (!cfg.IsHostAssignedToTree(hostCfg)
                && CBMessageBox.AskYesQuestion(string.Format(Resources.CONFIRM_ASSIGN_HOST_TO_TEMPLATE, hostCfg)) == DialogResult.Yes)
            {
                AssignClicked(this, hostCfg);
            }
        }

        /// <summary>
        /// Assigns the host to every template being edited; a new host is stored first.
        /// </summary>
        protected void AssignClicked(object sender, HostCfg hostCfg)
        {
            try
            {
                if (hostCfg != null)
                {
                    SetWaitCursor();
                    if (hostCfg.IsNew)
                    {
                        HostsDat hostsDat = new HostsDat(dats.HostsDat);
                        hostsDat.SetItem(hostCfg, true);
                        dats.HostsDat = hostsDat;
                    }

                    foreach (TemplateCfg cfg in cfgs)
                        cfg.AssignHost(hostCfg);

                    OnValueChanged();
                    OnHostTemplateAssignmentsChanged();
                }
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }
            SetDefaultCursor();
        }

        /// <summary>
        /// Offers to assign a host picked for testing unless a template already holds it.
        /// </summary>
        protected void SelectedHostChanged(object sender, HostCfg hostCfg)
        {
            try
            {
                foreach (TemplateCfg cfg in cfgs)
                {
                    if (cfg.IsHostAssignedToTree(hostCfg))
                        return;
                }

                if (CBMessageBox.AskYesQuestion(string.Format(Resources.CONFIRM_ASSIGN_HOST_TO_TEMPLATE, hostCfg)) == DialogResult.Yes)
                    AssignClicked(this, hostCfg);
            }
            catch (Exception exc)
            {
                CBMessageBox.Show(exc);
            }
        }

        protected void OnHostTemplateAssignmentsChanged()
        {
            OnHostTemplateAssignmentsChanged(this, EventArgs.Empty);
        }

        protected void OnHostTemplateAssignmentsChanged(object sender, EventArgs e)
        {
            if (HostTemplateAssignmentsChanged != null)
                HostTemplateAssignmentsChanged(sender, e);
        }
    }
}
