/*
 * Shows one monitor (a host paired with a template) as a document view whose title, window text,
 * image and status detail follow that monitor's state. Initialize must run first: it stores the
 * container and the shared dats, and pulls the saved state through the IPC client. Later state and
 * running-state events pass through the same disabled check and then SetMonitorState, which picks
 * the 48-pixel image for the state and writes the detail line.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ServerManager.Lib.Dat;
using ServerManager.Lib.History;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Monitors
{
    public class BaseMonitorDocumentViewCtrl :
        Forms.BaseDocumentViewCtrl
    {
        /// <summary>
        /// Host/template pair for this view; set by Initialize and replaced by the overload of
        /// SynchronizePointerObject that takes a container. Every handler below dereferences it, so
        /// none may run before Initialize.
        /// </summary>
        protected HostTemplateContainer container;
        protected BaseMonitorStateDat state;

        public BaseMonitorDocumentViewCtrl()
            : base()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            // 
            // BaseMonitorDocumentViewCtrl
            // 
            this.Name = "BaseMonitorDocumentViewCtrl";
            this.TitleCtrlAlignTexts = true;
            this.ResumeLayout(false);
        }        

        public override void Initialize(HostTemplateContainer container)
        {
            dats = container.Dats;            

            this.container = container;
            Title = container.ToString();
            state = dats.IpcClient.GetMonitorStateDat(container.HostCfg, container.TemplateCfg);
            // A template that is not enabled, or is flagged disabled, shows Disabled whatever the
            // stored state says; both update handlers repeat the same test.
            if (!container.TemplateCfg.EnableDisableCfg.Enabled ||
                container.TemplateCfg.EnableDisableCfg.Disabled)
                SetMonitorState(
                    container.TemplateCfg.EnableDisableCfg.DisabledTime,
                    MonitorStates.Disabled,
                    MonitorStates.Disabled.ToString());
            else
                SetMonitorState(
                    state.Result.StartTime,
                    state.MonitorState,
                    state.Message);
        }

        /// <summary>
        /// Refreshes the container's configs from the dats first, so the window text and title are
        /// built from the latest names; the text is assigned only when it differs.
        /// </summary>
        public override void SynchronizePointerObject()
        {
            container.SynchronizePointerObject();
            if (this.DocumentWindow.Text != container.DocumentViewText)
                this.DocumentWindow.Text = container.DocumentViewText;

            Title = container.ToString();
        }

        /// <summary>
        /// Unlike the parameterless overload, this neither reloads configs nor updates Title; only
        /// the window text follows the new container.
        /// </summary>
        public override void SynchronizePointerObject(HostTemplateContainer container)
        {
            this.container = container;
            if (this.DocumentWindow.Text != container.DocumentViewText)
                this.DocumentWindow.Text = container.DocumentViewText;
        }

        public virtual void OnMonitorStateUpdated(MonitorStateUpdateData e)
        {
            if (!container.TemplateCfg.EnableDisableCfg.Enabled ||
                 container.TemplateCfg.EnableDisableCfg.Disabled)
                SetMonitorState(
                    container.TemplateCfg.EnableDisableCfg.DisabledTime,
                    MonitorStates.Disabled,
                    MonitorStates.Disabled.ToString());
            else
                SetMonitorState(
                    DateTime.Now,
                    e.MonitorState,
                    e.Message);
        }

        /// <summary>
        /// While running, the executing image and detail replace the state display; once it stops,
        /// the state is shown again with the current time and an empty message.
        /// </summary>
        public virtual void OnIsRunningUpdated(MonitorStates monitorState, bool isRunning)
        {
            if (isRunning)
            {
                Image = Resources.running_48;
                Detail = "Status: Executing...";
            }
            else
            {
                if (!container.TemplateCfg.EnableDisableCfg.Enabled ||
                    container.TemplateCfg.EnableDisableCfg.Disabled)
                    SetMonitorState(
                        container.TemplateCfg.EnableDisableCfg.DisabledTime,
                        MonitorStates.Disabled,
                        MonitorStates.Disabled.ToString());
                else
                    SetMonitorState(
                        DateTime.Now,
                        monitorState,
                        string.Empty);
            }
        }        

        private void SetMonitorState(
            DateTime dt, 
            MonitorStates state, 
            string message)
        {
            // States not listed here leave the previous image in place, but Detail is still
            // rewritten, e.g. Warning gives "Status: Warning".
            switch (state)
            {
                case MonitorStates.Disabled:
                    Image = Resources.disabled_48;
                    break;

                case MonitorStates.Initialized:
                    Image = Resources.initialized_48;
                    break;

                case MonitorStates.OK:
                    Image = Resources.ok_48;
                    break;                

                case MonitorStates.Clear:                
                    Image = Resources.state_clear_48;
                    break;

                case MonitorStates.Warning:
                    Image = Resources.warning_48;
                    break;

                case MonitorStates.Critical:
                    Image = Resources.critical_48;
                    break;

                case MonitorStates.Error:
                    Image = Resources.error_48;
                    break;
            }

            Detail = string.Format("Status: {0}", state);            
        }
    }
}
