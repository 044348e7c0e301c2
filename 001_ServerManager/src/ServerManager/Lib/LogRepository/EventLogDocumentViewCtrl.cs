/*
 * Shows one repository event log as a document with three tabs: the consolidated log, top events,
 * and the event log file's properties. Initialize picks the icon from the data provider's role,
 * sets the title and detail text, and prepares only the consolidated log control. The other two
 * tab controls are prepared the first time their tab is selected, and a flag for each records that
 * this has happened. The Refresh command goes to whichever of the first two tabs is showing, and
 * closing saves the top-events settings only if that control was ever prepared.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using ActiproSoftware.UIStudio.Dock;

using ServerManager.Lib;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;
using ServerManager.Lib.TreeNodes;
using ActiproSoftware.UIStudio.Bar;
using ServerManager.Lib.Logs.EventLogs;

namespace ServerManager.Lib.LogRepository
{
    public class EventLogDocumentViewCtrl : BaseDocumentViewCtrl
    {
        RepositoryEventLogId repLogId;
        /// <summary>
        /// Set once the Top Events control has been initialized; Close reads it so SaveSettings
        /// never runs on a control that never received Initialize.
        /// </summary>
        bool topEventsInitialized;
        bool evtPropsCtrlInitialized;

        private System.ComponentModel.IContainer components = null;
        private TabControl tabCtrl;
        private TabPage tpEvtx;
        private TabPage tpConsoliatedLog;
        private TabPage tpTopEvents;
        private EventLogPropertiesCtrl evtPropsCtrl;
        private EventLogEntrySummaryCtrl topEventsCtrl;
        private EventLogConsolidatedLogCtrl eventLogConsolidatedLogCtrl;

        public EventLogDocumentViewCtrl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Must run before any tab switch, because the lazy tab setup reads the repository log id
        /// stored here.
        /// </summary>
        public void Initialize(Dats dats, RepositoryEventLogId repLog)
        {
            base.Initialize(dats);

            this.repLogId = repLog;

            // Archive and auxiliary repositories get their own icons, and every other role falls
            // back to the plain repository icon.
            switch (repLog.DataProviderCfg.Role)
            {
                case DataProviderRoles.ArchiveLogRepository:
                    this.Image = Resources.log_repository_archive_alpha_32;
                    break;

                case DataProviderRoles.AuxilaryLogRepository:
                    this.Image = Resources.log_repository_aux_alpha_32;
                    break;

                default:
                    this.Image = Resources.log_repository_alpha_32;
                    break;
            }

            // The doubled backslash is a C# escape for one backslash, so host SRV1 and log
            // Application give "SRV1\Application (Consolidated Log)".
            this.Title = String.Format("{0}\\{1} (Consolidated Log)", repLog.Host, repLog.Log);
            this.Detail = String.Format("Database: {0}", repLog.DataProviderCfg.Name);

            // Only this control is prepared eagerly: its tab is the selected one at start, and no
            // SelectedIndexChanged arrives for a tab that is already selected.
            this.eventLogConsolidatedLogCtrl.Initialize(dats, repLog);
        }

        public override void Close(TabbedMdiWindowClosingEventArgs e)
        {
            if (this.topEventsInitialized)
            {
                this.topEventsCtrl.SaveSettings();
            }

            base.Close(e);
        }
    
        /// <summary>
        /// Reports "View.Refresh" as handled even when the file-properties tab is showing and
        /// nothing runs; returns false for any other command.
        /// </summary>
        public override bool MainBarManager_CommandClick(object sender, BarCommandLinkEventArgs e)
        {
            switch (e.Command.FullName)
            {
                case "View.Refresh":
                    if (this.tabCtrl.SelectedTab == this.tpConsoliatedLog)
                    {
                        this.eventLogConsolidatedLogCtrl.CommandClick(e);
                    }
                    if (this.tabCtrl.SelectedTab == this.tpTopEvents)
                    {
                        this.topEventsCtrl.Execute();
                    }

                    return true;
            }
            return false;
        }


        /// <summary>
        /// Each flag is set only after Initialize returns, so if Initialize throws, the error is
        /// shown and the next visit to that tab tries again.
        /// </summary>
        private void tabCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.tabCtrl.SelectedTab == this.tpTopEvents)
                {
                    if (!topEventsInitialized)
                    {
                        this.topEventsCtrl.Initialize(this.dats, this.repLogId);
                        this.topEventsInitialized = true;
                    }
                }
                else if (this.tabCtrl.SelectedTab == this.tpEvtx)
                {
                    if (!this.evtPropsCtrlInitialized)
                    {
                        this.evtPropsCtrl.Initialize(dats, this.repLogId.Host, this.repLogId.Log);
                        this.evtPropsCtrlInitialized = true;
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// SelectedIndex is set to 0 before the SelectedIndexChanged handler is attached, so
        /// building the form does not trigger any lazy setup.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabCtrl = new TabControl();
            this.tpConsoliatedLog = new TabPage();
            this.eventLogConsolidatedLogCtrl = new EventLogConsolidatedLogCtrl();
            this.tpTopEvents = new TabPage();
            this.topEventsCtrl = new EventLogEntrySummaryCtrl();
            this.tpEvtx = new TabPage();
            this.evtPropsCtrl = new EventLogPropertiesCtrl();
            this.tabCtrl.SuspendLayout();
            this.tpConsoliatedLog.SuspendLayout();
            this.tpTopEvents.SuspendLayout();
            this.tpEvtx.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabCtrl
            // 
            this.tabCtrl.Controls.Add(this.tpConsoliatedLog);
            this.tabCtrl.Controls.Add(this.tpTopEvents);
            this.tabCtrl.Controls.Add(this.tpEvtx);
            this.tabCtrl.Dock = DockStyle.Fill;
            this.tabCtrl.Location = new Point(0, 64);
            this.tabCtrl.Name = "tabCtrl";
            this.tabCtrl.SelectedIndex = 0;
            this.tabCtrl.Size = new Size(640, 416);
            this.tabCtrl.TabIndex = 0;
            this.tabCtrl.SelectedIndexChanged += new EventHandler(this.tabCtrl_SelectedIndexChanged);
            // 
            // tpConsoliatedLog
            // 
            this.tpConsoliatedLog.Controls.Add(this.eventLogConsolidatedLogCtrl);
            this.tpConsoliatedLog.Location = new Point(4, 22);
            this.tpConsoliatedLog.Name = "tpConsoliatedLog";
            this.tpConsoliatedLog.Padding = new Padding(3);
            this.tpConsoliatedLog.Size = new Size(632, 390);
            this.tpConsoliatedLog.TabIndex = 1;
            this.tpConsoliatedLog.Text = "Consolidated Log";
            this.tpConsoliatedLog.UseVisualStyleBackColor = true;
            // 
            // eventLogConsolidatedLogCtrl
            // 
            this.eventLogConsolidatedLogCtrl.Dock = DockStyle.Fill;
            this.eventLogConsolidatedLogCtrl.Location = new Point(3, 3);
            this.eventLogConsolidatedLogCtrl.Name = "eventLogConsolidatedLogCtrl";
            this.eventLogConsolidatedLogCtrl.Size = new Size(626, 384);
            this.eventLogConsolidatedLogCtrl.TabIndex = 6;
            // 
            // tpTopEvents
            // 
            this.tpTopEvents.Controls.Add(this.topEventsCtrl);
            this.tpTopEvents.Location = new Point(4, 22);
            this.tpTopEvents.Name = "tpTopEvents";
            this.tpTopEvents.Size = new Size(632, 390);
            this.tpTopEvents.TabIndex = 2;
            this.tpTopEvents.Text = "Top Events";
            this.tpTopEvents.UseVisualStyleBackColor = true;
            // 
            // topEventsCtrl
            // 
            this.topEventsCtrl.Dock = DockStyle.Fill;
            this.topEventsCtrl.Location = new Point(0, 0);
            this.topEventsCtrl.Name = "topEventsCtrl";
            this.topEventsCtrl.Size = new Size(632, 390);
            this.topEventsCtrl.TabIndex = 0;
            // 
            // tpEvtx
            // 
            this.tpEvtx.Controls.Add(this.evtPropsCtrl);
            this.tpEvtx.Location = new Point(4, 22);
            this.tpEvtx.Name = "tpEvtx";
            this.tpEvtx.Padding = new Padding(3);
            this.tpEvtx.Size = new Size(632, 390);
            this.tpEvtx.TabIndex = 0;
            this.tpEvtx.Text = "Event Log File (.evtx/.evt)";
            this.tpEvtx.UseVisualStyleBackColor = true;
            // 
            // evtPropsCtrl
            // 
            this.evtPropsCtrl.Dock = DockStyle.Fill;
            this.evtPropsCtrl.Location = new Point(3, 3);
            this.evtPropsCtrl.Name = "evtPropsCtrl";
            this.evtPropsCtrl.Size = new Size(626, 384);
            this.evtPropsCtrl.TabIndex = 0;
            // 
            // EventLogDocumentViewCtrl
            // 
            this.Controls.Add(this.tabCtrl);
            this.Name = "EventLogDocumentViewCtrl";
            this.TitleCtrlAlignTexts = true;
            this.Controls.SetChildIndex(this.tabCtrl, 0);
            this.tabCtrl.ResumeLayout(false);
            this.tpConsoliatedLog.ResumeLayout(false);
            this.tpTopEvents.ResumeLayout(false);
            this.tpEvtx.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
