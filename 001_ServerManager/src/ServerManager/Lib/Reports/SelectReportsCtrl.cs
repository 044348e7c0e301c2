/*
 * Lets the user edit a set of reports held by reportsCfgImpl. A drop-down adds single reports or
 * whole groups, buttons create, edit, remove or clear entries, and a check-box click toggles
 * membership. Each change goes to reportsCfgImpl first, and the list is then reloaded from it or
 * trimmed to match. Initialize must supply the stores and the implementation before any handler
 * runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;

namespace ServerManager.Lib.Reports {
  public partial class SelectReportsCtrl : CBCtrl {
    private IReportsCfgImpl reportsCfgImpl;
    private Dats dats;
    #region Constructors
    public SelectReportsCtrl() {
      InitializeComponent();
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Also passes the stores to the drop-down so it can build its tree.
    /// </summary>
    public void Initialize(Dats dats, IReportsCfgImpl reportsCfgImpl) {
      this.dats = dats;
      this.reportsCfgImpl = reportsCfgImpl;
      selectReportCtrl.Initialize(dats);
    }
    #endregion

    #region Properties
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public List<ReportCfgItem> Values {
      // Set-only: null clears the list; otherwise the items are handed to the list control.
      set {
        if (value == null) {
          lst.ClearItems();
        } else {
          lst.AddItems(value, true);
        }
      }
    }

    [DefaultValue(true)]
    public bool ShowCheckBoxes {
      get { return lst.ShowCheckBoxes; }
      set { lst.ShowCheckBoxes = value; }
    }

    #endregion

    #region Event Handlers
    /// <summary>
    /// Shows two dialogs in order: pick a report type, then configure a new report of that type
    /// with id 0. Only after both are accepted are the chosen reports added and the list reloaded.
    /// </summary>
    private void btnAssign_Click(object sender, EventArgs e) {
      try {
        SelectReportTypeForm form = new SelectReportTypeForm(dats);

        if (DialogResult.OK == form.ShowDialog()) {
          ReportCfgForm rump = new ReportCfgForm(dats, 0, form.Def.Type);

          if (DialogResult.OK == rump.ShowDialog(this)) {
            reportsCfgImpl.AddReports(this, rump.SelectedReports);
            PopulateReports();
          }
        }
      }
      catch (Exception ex) {
        CBMessageBox.Show(ex);
      }
    }

    private void btnProperties_Click(object sender, EventArgs e) {
      ViewProperties();
    }

    private void btnUnAssign_Click(object sender, EventArgs e) {
      try {
        // Items to drop are collected first and removed after the loop, so the selection is not
        // changed while it is being read.
        List<ReportCfgItem> toRemoveItems = new List<ReportCfgItem>();

        foreach (RowIdentifier row in lst.SelectedItems) {
          if (row.Items.Length > 0) {
            ReportCfgItem id = row.Items[0] as ReportCfgItem;

            if (id != null) {
              reportsCfgImpl.RemoveReport(this, id.ReportCfg.Id);
              toRemoveItems.Add(id);
            }
          }
        }

        lst.Items.RemoveRange(toRemoveItems);
        lst.Focus();
        // Clear stays enabled only while entries remain.
        btnClear.Enabled = (lst.Items.Count > 0);
      }
      catch (Exception ex) {
        CBMessageBox.Show(ex);
      }
    }

    private void btnClear_Click(object sender, EventArgs e) {
      try {
        // ToArray takes a snapshot, so removal from reportsCfgImpl does not disturb the loop; the
        // list itself is then cleared in one step.
        foreach (ReportCfgItem id in lst.Items.ToArray()) {
          reportsCfgImpl.RemoveReport(this, id.ReportCfg.Id);
        }

        lst.Items.Clear();
        btnClear.Enabled = false;
      }
      catch (Exception ex) {
        CBMessageBox.Show(ex);
      }
    }

    private void lst_MouseClickedCell(object sender, ListControl.CellEventArgs eventArgs) {
      try {
        // Only clicks on the check-box cell act. A checked item is removed from the set and
        // unchecked, and an unchecked one is added and checked; Invalidate redraws the new state.
        CheckCellSection cell = eventArgs.Cell as CheckCellSection;

        if (cell != null) {
          ReportCfgItem item = (ReportCfgItem)cell.Item;
          ReportCfg reportCfg = item.ReportCfg;
          CheckState checkState = item.CheckState;

          if (checkState == CheckState.Checked) {
            reportsCfgImpl.RemoveReport(this, reportCfg.Id);
            item.CheckState = CheckState.Unchecked;
          }
          else {
            reportsCfgImpl.AddReport(this, reportCfg.Id);
            item.CheckState = CheckState.Checked;
          }

          lst.Invalidate();
        }
      }
      catch (Exception ex) {
        CBMessageBox.Show(ex);
      }
    }

    private void lst_MouseDoubleClick(object sender, MouseEventArgs e) {
      ViewProperties();
    }

    private void lst_RowFocusChanged(object sender, ListControl.RowFocusChangedEventArgs eventArgs) {
      // Properties and Unassign need a focused row, so their enabled state follows focus.
      btnProperties.Enabled = btnUnAssign.Enabled = (eventArgs.NewFocus != null);
    }

    private void selectReportCtrl_ValueChanged(object sender, EventArgs e) {
      try {
        // A group adds every report in its assigned tree; otherwise the value is taken as a single
        // report.
        ReportGroupCfg group = selectReportCtrl.Value as ReportGroupCfg;

        if (group != null) {
          foreach (ReportCfg reportCfg in group.GetAssignedReportTree()) {
            reportsCfgImpl.AddReport(this, reportCfg.Id);
          }
        }
        else {
          ReportCfg reportCfg = selectReportCtrl.Value as ReportCfg;

          reportsCfgImpl.AddReport(this, reportCfg.Id);
        }

        // The drop-down is reset so it shows no selection, then the list is rebuilt from
        // reportsCfgImpl.
        selectReportCtrl.Value = null;
        PopulateReports();
      }
      catch (Exception ex) {
        CBMessageBox.Show(ex);
      }
    }
    #endregion

    #region Private Methods
    private void PopulateReports() {
      lst.AddItems(reportsCfgImpl.GetReportCfgItems(this), true);
    }

    /// <summary>
    /// Opens properties for the first selected row's item. On OK the list is reloaded, and focus
    /// returns to the list either way.
    /// </summary>
    private void ViewProperties() {
      try {
        if (lst.SelectedItems.Count > 0 && lst.SelectedItems[0].Items.Length > 0) {
          ReportCfgItem reportCfgItem = lst.SelectedItems[0].Items[0] as ReportCfgItem;

          if (reportCfgItem != null) {
            ReportCfgForm rump = new ReportCfgForm(dats, reportCfgItem.ReportCfg);

            if (DialogResult.OK == rump.ShowDialog(this)) {
              PopulateReports();
            }

            lst.Focus();
          }
        }
      }
      catch (Exception ex) {
        CBMessageBox.Show(ex);
      }
    }
    #endregion
  }
}
