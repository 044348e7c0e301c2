/*
 * Edits the saved configurations of one report type in a dialog: the constructors fill cfgs (from
 * the stored reports of that type, a given list, or with an extra new report), and the Shown event
 * fills the combo box from that list. Picking an entry puts one report, or every report under
 * "(All)", into selectedCfgs, which is handed to reportCfgCtrl for editing. The initialized flag
 * and cfgToSelect are shared between PopulateReports and the selection handler so that rebuilding
 * the list selects one chosen entry. Save validates every report and sends them through
 * dats.IpcClient, and is reached from Apply, OK, or the prompt shown on closing with unsaved
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Reports
{
    public partial class ReportCfgForm : CBForm
    {
        #region variables

        /// <summary>
        /// Pseudo-entry added to the combo box only when there is more than one report; the
        /// selection handler recognises it by comparing the combo box text.
        /// </summary>
        private const string ALL = "(All)";
        /// <summary>
        /// False while PopulateReports refills the combo box, so the selection handler ignores the
        /// index changes caused by clearing and adding items; it is set to true just before the one
        /// intended selection.
        /// </summary>
        private bool initialized;
        /// <summary>
        /// Report entries shown in the combo box and saved together by Save; loaded entries are
        /// built with the three-argument ReportCfg constructor, new ones are added directly.
        /// </summary>
        private readonly List<ReportCfg> cfgs = new List<ReportCfg>();
        /// <summary>
        /// Either empty, one entry, or all of cfgs when "(All)" is chosen; exposed to callers
        /// through SelectedReports.
        /// </summary>
        private readonly List<ReportCfg> selectedCfgs = new List<ReportCfg>();
        /// <summary>
        /// Entry to reselect after the list is rebuilt, matched by Id; when null, the first new
        /// entry is preferred.
        /// </summary>
        private ReportCfg cfgToSelect;
        private ReportTypes reportType;
        private Dats dats;

        #endregion

        #region constructors

        /// <summary>
        /// reportCfgCtrl only exists after InitializeComponent, so it is initialized with dats
        /// afterwards.
        /// </summary>
        private ReportCfgForm(Dats dats)
        {
            this.dats = dats;
            InitializeComponent();
            this.reportCfgCtrl.Initialize(dats);
        }

        /// <summary>
        /// Loads the stored reports of this type into cfgs before the public constructors add to
        /// it.
        /// </summary>
        private ReportCfgForm(Dats dats, ReportTypes reportType)
            : this(dats)
        {
            this.reportType = reportType;

            this.LoadReports();
        }

        /// <summary>
        /// Adds a new report on top of the loaded ones; since cfgToSelect stays null and this entry
        /// is new, PopulateReports selects it. A group id of 0 leaves the group assignment as
        /// CreateBaseCfg set it.
        /// </summary>
        public ReportCfgForm(Dats dats, uint reportGroupId, ReportTypes reportType)
            : this(dats, reportType)
        {
            ReportCfg cfg = new ReportCfg(dats);
            ReportFactory.CreateBaseCfg(reportType, cfg);

            if (reportGroupId > 0) cfg.GroupAssignmentsCfg.MoveGroup(reportGroupId);

            this.cfgs.Add(cfg);
        }

        /// <summary>
        /// Only a new report is appended, because a saved one is already among the loaded entries;
        /// it is later selected by matching its Id.
        /// </summary>
        public ReportCfgForm(Dats dats, ReportCfg cfg)
            : this(dats, cfg.BaseCfg.Type)
        {
            if (cfg.IsNew)
            {
                this.cfgs.Add(cfg);
            }
            this.cfgToSelect = cfg;
        }

        /// <summary>
        /// Skips LoadReports, so only the passed reports are listed. All types are checked before
        /// any assignments are loaded, so an empty list or mixed types throw without touching the
        /// reports.
        /// </summary>
        public ReportCfgForm(Dats dats, List<ReportCfg> cfgs)
            : this(dats)
        {
            if (cfgs.Count == 0)
                throw new Exception("No reports selected.");

            ReportTypes reportType = cfgs[0].BaseCfg.Type;
            foreach (ReportCfg cfg in cfgs)
            {
                if (reportType != cfg.BaseCfg.Type)
                {
                    throw new Exception("Unable to configure multiple reports of different types.");
                }
            }

            this.reportType = reportType;
            foreach (ReportCfg cfg in cfgs)
            {
                cfg.LoadHostAssignments();
                cfg.LoadHostGroupAssignments();
                this.cfgs.Add(new ReportCfg(this.dats, cfg, false));
            }
        }

        #endregion

        #region public properties

        public List<ReportCfg> SelectedReports
        {
            get { return this.selectedCfgs; }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Host and host group assignments are loaded on each stored report before its list entry
        /// is built from it.
        /// </summary>
        private void LoadReports()
        {
            this.cfgs.Clear();
            this.selectedCfgs.Clear();
            foreach (ReportCfg cfg in this.dats.ReportsDat.GetItems(this.reportType))
            {
                cfg.LoadHostAssignments();
                cfg.LoadHostGroupAssignments();
                this.cfgs.Add(new ReportCfg(this.dats, cfg, false));
            }
        }

        /// <summary>
        /// Filling the combo box waits until the form is shown; Apply starts enabled only if some
        /// entry is already dirty.
        /// </summary>
        private void BaseReportForm_Shown(object sender, EventArgs e)
        {
            try
            {
                this.SetWaitCursor();

                this.PopulateReports();
                this.btnApply.Enabled = IsDirty;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

            SetDefaultCursor();
        }

        /// <summary>
        /// Only a user close or a close with no reason is checked, and a cancelled dialog discards
        /// edits. The prompt appears once, for the first entry with changes, and every answer ends
        /// the loop: Cancel keeps the form open, Yes keeps it open if Save fails, No turns the
        /// result into Cancel.
        /// </summary>
        private void BaseReportForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            //form must be closing
            if (e.CloseReason != CloseReason.UserClosing && e.CloseReason != CloseReason.None)
                return;

            //no changes if cancel
            if (this.DialogResult == DialogResult.Cancel)
                return;

            try
            {
                // check for uncommitted changes
                foreach (ReportCfg cfg in this.cfgs)
                {
                    if (cfg.IsDirty || cfg.AssignedHostsIsDirty || cfg.AssignedHostGroupsIsDirty)
                    {
                        DialogResult resp = CBMessageBox.AskYesQuestion(Resources.CONFIRM_SAVE_CHANGES);
                        switch (resp)
                        {
                            case DialogResult.Cancel:
                                e.Cancel = true;
                                return;
                            case DialogResult.Yes:
                                if (!Save())
                                {
                                    e.Cancel = true;
                                }
                                return;
                            case DialogResult.No:
                                this.DialogResult = DialogResult.Cancel;
                                return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The editor is enabled whenever the list has items, even during a rebuild; the rest runs
        /// only once the list is initialized. btnDelete_Click calls this with null arguments to
        /// refresh the editor.
        /// </summary>
        private void cbxReports_SelectedIndexChanged(object sender, EventArgs e)
        {
            reportCfgCtrl.Enabled = cbxReports.Items.Count > 0;

            if (!this.initialized)
                return;

            try
            {
                string selectedItem = this.cbxReports.Text;
                this.selectedCfgs.Clear();
                if (selectedItem == ALL)
                {
                    this.selectedCfgs.AddRange(this.cfgs);
                }
                else
                {
                    ReportCfg cfg = this.cbxReports.SelectedItem as ReportCfg;
                    if (cfg != null)
                    {
                        selectedCfgs.Add(cfg);
                    }
                }

                this.PopulateControls();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Only one unsaved report is allowed at a time: if one exists it is reset to defaults and
        /// selected instead of adding another.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                IEnumerable<ReportCfg> newCfgs = this.cfgs.Where(i => i.IsNew);
                if (newCfgs.Count() == 0)
                {
                    ReportCfg cfg = new ReportCfg(this.dats);
                    ReportFactory.CreateBaseCfg(this.reportType, cfg);

                    this.cfgs.Add(cfg);
                    this.cfgToSelect = cfg;
                    this.PopulateReports();
                }
                else
                {
                    ReportCfg cfg = newCfgs.First();
                    cfg.SetDefaultValues();

                    this.cbxReports.SelectedItem = cfg;
                }

                // Enabled unconditionally because the new or reset report has not been saved.
                this.btnApply.Enabled = true;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Save stores the current selection in cfgToSelect, so the rebuilt list keeps the same
        /// report selected.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.Save())
                {
                    this.btnApply.Enabled = false;
                    this.PopulateReports();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Deletion needs exactly one selected report; with "(All)" selected the exception is shown
        /// and the refresh call below is skipped.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                this.SetWaitCursor();

                if (this.selectedCfgs.Count == 1)
                {
                    ReportCfg cfg = this.selectedCfgs[0];

                    DeleteObjectHelper deleteHelper = new DeleteObjectHelper(this.dats);
                    if (deleteHelper.DeleteReport(null, cfg))
                    {
                        this.cfgs.Remove(cfg);
                        this.selectedCfgs.Remove(cfg);
                        // Cleared so the rebuilt list selects a new report if one exists,
                        // otherwise the first item.
                        this.cfgToSelect = null;
                        this.PopulateReports();
                    }
                }
                else
                {
                    throw new Exception("Unable to delete multiple reports.");
                }

                // Refreshes selectedCfgs and the editor from whatever is now selected, also when
                // deletion was declined.
                cbxReports_SelectedIndexChanged(null, null);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// The dialog result is set only after a successful save, so a failed save leaves the form
        /// open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.Save())
                {
                    this.DialogResult = DialogResult.OK;
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Raised by the editor control for any edit, making the unsaved change available to Apply.
        /// </summary>
        private void OnValueChanged(object sender, EventArgs e)
        {
            this.btnApply.Enabled = true;
        }

        private void ReportCfgForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ReportFactory.HelpRequested(this.reportType, this);
        }

        private void PopulateControls()
        {
            // Passes the list itself, not a copy, to the editor.
            this.reportCfgCtrl.Values = this.selectedCfgs;
        }

        /// <summary>
        /// Selection is tried in order: cfgToSelect by Id, else the first new entry, else index 0.
        /// For example, with three saved reports and no target, the items are "(All)" plus the
        /// three reports and index 0 selects "(All)", so all three are edited together.
        /// </summary>
        private void PopulateReports()
        {
            this.initialized = false;
            this.cbxReports.Items.Clear();

            if (this.cfgs.Count > 1)
            {
                this.cbxReports.Items.Add(ALL);
            }
            this.cbxReports.Items.AddRange(this.cfgs.ToArray());

            if (this.cfgToSelect == null)
            {
                foreach (object item in this.cbxReports.Items)
                {
                    ReportCfg configuration = item as ReportCfg;
                    if (configuration != null)
                    {
                        if (configuration.IsNew)
                        {
                            this.initialized = true;
                            this.cbxReports.SelectedItem = configuration;
                            break;
                        }
                    }
                }
            }
            else
            {
                foreach (object item in this.cbxReports.Items)
                {
                    ReportCfg configuration = item as ReportCfg;
                    if (configuration != null)
                    {
                        if (this.cfgToSelect.Id == configuration.Id)
                        {
                            this.initialized = true;
                            this.cbxReports.SelectedItem = configuration;
                            break;
                        }
                    }
                }
            }

            if (this.cbxReports.SelectedItem == null && this.cbxReports.Items.Count > 0)
            {
                this.initialized = true;
                this.cbxReports.SelectedIndex = 0;
            }

            // Also covers an empty list, where no selection was made.
            this.initialized = true;
        }

        private bool Save()
        {
            ReportCfg selectedReport = null;
            bool setSelection = false;
            try
            {
                // Null when "(All)" is selected; the editor's own validation runs only for a
                // single selected report.
                this.cfgToSelect = this.cbxReports.SelectedItem as ReportCfg;
                if (this.cfgToSelect != null)
                {
                    this.reportCfgCtrl.ValidateConfiguration();
                }

                foreach (ReportCfg cfg in this.cfgs)
                {
                    selectedReport = cfg;
                    try
                    {
                        cfg.ValidateConfiguration();

                        // Report types listed here skip the check for reports saved with no host
                        // or host group assignments.
                        switch (cfg.BaseCfg.Type)
                        {
                            case ReportTypes.Summary:
                            case ReportTypes.DuplicateFiles:
                            case ReportTypes.AccessPermissions:
                            case ReportTypes.LargestFiles:
                            case ReportTypes.RecentlyAccessedFiles:
                            case ReportTypes.LeastAccessedFiles:
                            case ReportTypes.TextLog:
                            case ReportTypes.AccountLockout2:
                                break;
                            default:
                                if (cfg.IsDirty && cfg.AssignedHostsCfgs.Count == 0 &&
                                    cfg.AssignedHostGroupsCfgs.Count == 0)
                                {
                                    if (DialogResult.Yes !=
                                        CBMessageBox.AskQuestion(
                                            string.Format("{0}{1}{1}Report: {2}",
                                                          Resources.CONFIRM_SAVE_REPORT_NO_ASSIGNMENTS,
                                                          Environment.NewLine, cfg.Name)))
                                    {
                                        // Returning here saves nothing more, but new reports
                                        // earlier in the loop have already been sent with
                                        // SetReport.
                                        return false;
                                    }
                                }
                                break;
                        }
                    }
                    catch (Exception e)
                    {
                        // When the failing report is not the one being edited, the outer handler
                        // switches the combo box to it so the error can be seen in context.
                        setSelection = !this.selectedCfgs.Contains(cfg);
                        throw new Exception(string.Format("{0}{1}{1}Report: {2}", e.Message, Environment.NewLine, cfg.Name));
                    }

                    // A new report is sent on its own first, then the whole list goes out in one
                    // SetReports call.
                    if (cfg.IsNew)
                    {
                        dats.IpcClient.SetReport(cfg);
                    }
                }

                this.dats.IpcClient.SetReports(cfgs);

                return true;
            }
            catch (Exception ex)
            {
                if (selectedReport != null && setSelection)
                    this.cbxReports.SelectedItem = selectedReport;
                CBMessageBox.Show(ex);
                return false;
            }
        }

        /// <summary>
        /// Checks only each entry's own dirty flag; assignment changes are not counted here, unlike
        /// the check made on closing.
        /// </summary>
        private bool IsDirty
        {
            get
            {
                foreach (ReportCfg cfg in this.cfgs)
                {
                    if (cfg.IsDirty)
                        return true;
                }
                return false;
            }
        }

        #endregion
    }
}
