/*
 * Shows a syslog report as a paged list of entries, read a whole number of days at a time from the
 * repository logs that the report configuration names. The public Initialize takes the
 * SyslogReportCfg out of a ReportCfg, restores saved layout and preferences, then SetReportCfg
 * fills the header and status strip and queues the first read through dats.IpcClient with this
 * control as observer. Results come back through OnStatusReceived, which moves them onto the UI
 * thread; ReadStatus and UpdateList then add the rows and take currentPage, totalPages and the
 * page's tick range from the server. While a read is pending, the loading circle's Active flag is
 * set, and the paging and filter commands either return early or warn until READ_COMPLETE or ERROR
 * clears it. Priority toggles, filter edits, page-size changes and refreshes all queue a new read
 * with the same set of report inputs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using ActiproSoftware.UIStudio.Bar;
using ActiproSoftware.UIStudio.Dock;

using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;

using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.Entries;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Reports.LogMonitors;
using ServerManager.Lib.Reports.LogMonitors.Syslogs.Standard;

namespace ServerManager.Lib.Views.Syslogs {
  /// <summary>
  /// Gets its report data through the reader and log-message observer callbacks, and rebinds itself
  /// when the shared filter or report collections change.
  /// </summary>
  public class SyslogReportCtrl : BaseSyslogViewCtrl, ISyslogReaderCtrl, IOnFiltersUpdated, ISyslogReaderObserver, ILogMessageObserver, IOnReportsUpdated {
    /// <summary>
    /// Also names the file that the list's column and sort state is saved to, through CtrlFileName.
    /// </summary>
    public const string KEY = "SyslogReportCtrl";

    /// <summary>
    /// Days per page. It is 1 after Initialize, and DaysPerPageChanged rejects 0 and anything that
    /// is not a number.
    /// </summary>
    private ushort pageSize = 1;

    /// <summary>
    /// Stays false until the private Initialize ends. Until then the priority setters skip
    /// RePopulate and SetSectionFactory skips Invalidate, so setting up the control starts no
    /// reads.
    /// </summary>
    private bool initialized = false;

    /// <summary>
    /// Page numbers start at 1. UpdateList overwrites them from each server response, and it
    /// changes totalPages only when the server reports a positive count.
    /// </summary>
    private int currentPage = 1;
    private int totalPages = 1;

    /// <summary>
    /// Picks the section factory the list draws rows with. Close saves it back to user preferences.
    /// </summary>
    private bool messagePreview;

    /// <summary>
    /// The active report settings. Log ids, filter items, day-time settings and the filter option
    /// for every read all come from here.
    /// </summary>
    private SyslogReportCfg typeCfg;

    /// <summary>
    /// The priority groups sent with each read. The setters keep at least one of them true.
    /// </summary>
    private bool showInfo,
      showWarning,
      showError;
    /// <summary>
    /// Passed to PageHelper.GetInitialPage for the first read only. Initialize sets it to
    /// DateTime.Now.
    /// </summary>
    private DateTime initialDate;

    /// <summary>
    /// Loaded from preferences. Advance replaces Ask with the user's answer for the rest of this
    /// control's life.
    /// </summary>
    private AutoAdvanceOptions autoAdvanceOption;

    /// <summary>
    /// Tick bounds of the page on screen, newest and oldest. When both are 0,
    /// DisplayCurrentPageInfo leaves the header alone, and when pageLatestDT is 0, next-page and
    /// last-page do nothing.
    /// </summary>
    private long pageLatestDT,
      pageOldestDT;

    /// <summary>
    /// Entry count reported by the server before filtering. It is compared with the list's item
    /// count to show how many entries passed the filter.
    /// </summary>
    private int totalEntryCount;

    /// <summary>
    /// Set by SetReportCfg and sent with every read. It also builds the host, log and merge-info
    /// texts.
    /// </summary>
    private List<RepositorySyslogId> repLogIds;

    private System.ComponentModel.IContainer components = null;

    private ActiproSoftware.UIStudio.Bar.BarManager ctrlBarManager;
    private ActiproSoftware.UIStudio.Bar.ToolBar toolbarPage;
    private System.Windows.Forms.Panel pnlHdr;
    private System.Windows.Forms.Label lblPage;

    private BinaryComponents.SuperList.ListControl lst;

    private DockManager dockManager;

    private CBTextBox txtMessage;
    private ToolWindow twMessage;

    private Panel pnlNotes;
    private ToolWindow twNotes;
    private ActiproSoftware.UIStudio.Bar.ToolBar toolbarNotes;
    private CBTextBox txtNotes;

    private BarDockArea barDockArea3;
    private BarDockArea barDockArea1;
    private BarDockArea barDockArea4;
    private BarDockArea barDockArea2;

    private StatusStrip statusStrip;
    private ToolStripStatusLabel tsReadStatus;
    private ToolStripStatusLabel tsEntryCount;

    private Panel pnlMergeInfo;
    private Splitter splitter;
    private CBTextBox txtMergeInfo;
    private ToolWindowContainer toolWindowContainer1;
    private ToolStripStatusLabel tsComputerCount;
    private ToolStripStatusLabel tsLogCount;
    private ActiproSoftware.UIStudio.Bar.ToolBar toolBar1;
    /// <summary>
    /// Its Active flag is the read-pending guard that every read path checks or sets.
    /// </summary>
    private LoadingCircle lc;
    /// <summary>
    /// Each column accessor casts the row item to MyListItem, so rows added to lst must be of that
    /// type. The columns are added in a different order from the one they are built in, and the
    /// order of the Add calls sets the order on screen.
    /// </summary>
    public SyslogReportCtrl() {
      InitializeComponent();

      ListControl = lst;

      var column1 = SyslogViewHelper.CreatePriorityIconColumn();
      var column2 = new Column(
        "pri",
        "Priority",
        100,
        delegate(object item) {
          return ((MyListItem)item).Entry.Priority;
        });
      var column3 = new Column(
        "host",
        "Host",
        100,
        delegate(object item) {
          return ((MyListItem)item).Entry.DisplayHost;
        });
      var column4 = new Column(
        "dateTime",
        "Date and Time",
        150,
        delegate(object item) {
          return ((MyListItem)item).Entry.DateTime;
        });
      // Grouping by date goes through GroupByTime, and dragging this column into the group area
      // moves it there.
      column4.GroupItemAccessor = GroupByTime;
      column4.MoveBehaviour = Column.MoveToGroupBehaviour.Move;
      var column5 = new Column
        (
         "fac",
         "Facility",
         100,
         delegate(object item) {
           return ((MyListItem)item).Entry.Facility;
         });
      var column6 = new Column(
        "flag",
        "Flag",
        20,
        delegate(object item) {
          return ((MyListItem)item).Entry.Flag;
        });
      // A fixed, icon-only column. Clicking one of its cells cycles that entry's flag in
      // lst_MouseClickedCell.
      column6.IsFixedWidth = true;
      column6.ShowHeaderSortArrow = false;
      column6.ShowHeaderText = false;
      column6.HeaderIcon = Resources.flag;

      var column7 = new Column(
        "mark",
        "Mark",
        20,
        delegate(object item) {
          return ((MyListItem)item).Mark;
        });
      column7.IsFixedWidth = true;
      column7.ShowHeaderSortArrow = false;
      column7.ShowHeaderText = false;
      column7.HeaderIcon = Resources.mark;

      // Display order: priority icon, priority, flag, mark, host, date and time, facility.
      lst.Columns.Add(column1);
      lst.Columns.Add(column2);
      lst.Columns.Add(column6);
      lst.Columns.Add(column7);
      lst.Columns.Add(column3);
      lst.Columns.Add(column4);
      lst.Columns.Add(column5);


    }
    /// <summary>
    /// Goes on only when cfg is a ReportCfg whose BaseCfg is a SyslogReportCfg. Otherwise typeCfg
    /// stays unset and no read is queued.
    /// </summary>
    public override void Initialize(
      Dats dats,
      BaseCfg cfg) {

      ReportCfg reportCfg = cfg as ReportCfg;
      if (reportCfg != null) {
        typeCfg = reportCfg.BaseCfg as SyslogReportCfg;
        if (typeCfg != null) {
          // Starts with all three priority groups shown and today as the initial date.
          Initialize(dats, true, true, true, DateTime.Now);
          SetReportCfg();
        }
      }
    }
    /// <summary>
    /// Any exception while restoring the saved state is swallowed, so a missing or unreadable
    /// layout or state file leaves the defaults. The setters for MessagePreview and the priority
    /// groups run before initialized becomes true, so none of them queues a read.
    /// </summary>
    private void Initialize(
      Dats dats,
      bool showInfo,
      bool showWarning,
      bool showError,
      DateTime initialDate) {

      this.dats = dats;

      try {
        // The dock layout is loaded only when the file exists and is not empty.
        FileInfo dmFileInfo = new FileInfo(DockManagerStateFileName);
        if (dmFileInfo.Exists && dmFileInfo.Length > 0)
          dockManager.LoadToolWindowLayoutFromFile(dmFileInfo.FullName);

        lst.DeSerializeState(CtrlFileName);

        Font font = UserPreferencesDat.SyslogFont;

        if (font != null) {
          lst.Font = font;
          txtMessage.Font = font;
        }

        autoAdvanceOption = UserPreferencesDat.AutoAdvanceOption;

        // The page size always starts at 1, whatever was chosen before, and the combo box is set
        // to match.
        pageSize = 1;
        ((ActiproSoftware.UIStudio.Bar.BarComboBoxCommand)ctrlBarManager.Commands["Page.DaysPerPage"]).ControlValue = pageSize.ToString();

      } catch (Exception) {
      }

      // Installs the section factory. initialized is still false here, so nothing is invalidated.
      MessagePreview = UserPreferencesDat.MessagePreview;

      ActiproSoftware.UIStudio.Bar.BarButtonCommand barBtnCmdMessage = (ActiproSoftware.UIStudio.Bar.BarButtonCommand)ctrlBarManager.Commands["View.Message"];
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barBtnCmdNotes = (ActiproSoftware.UIStudio.Bar.BarButtonCommand)ctrlBarManager.Commands["View.Notes"];

      // Makes the toggle buttons match whether each tool window is open.
      barBtnCmdMessage.Checked = twMessage.Active;
      barBtnCmdNotes.Checked = twNotes.Active;

      // The flags start false and the arguments are true, so each setter sees a change: it skips
      // validation, which runs only when a group is turned off, skips RePopulate because
      // initialized is false, and checks its button.
      ShowInfo = showInfo;
      ShowWarning = showWarning;
      ShowError = showError;

      this.initialDate = initialDate;
      initialized = true;
    }
    /// <summary>
    /// Applies typeCfg to the view. Initialize and SynchronizePointerObject call it, and each call
    /// resets paging and queues a new first-page read. It sets lc.Active without checking for a
    /// read already pending.
    /// </summary>
    private void SetReportCfg() {

      // The frequency column is removed or put in first place according to ShowFrequency. The
      // Contains checks keep a repeated call from adding it twice.
      if (!typeCfg.ShowFrequency) {
        if (lst.Columns.Contains(frequencyColumn)) {
          lst.Columns.Remove(frequencyColumn);
        }
      } else if (!lst.Columns.Contains(frequencyColumn)) {
        lst.Columns.VisibleItems.Insert(0, frequencyColumn);
      }

      repLogIds = typeCfg.GetRepLogIds();

      // Provider names without duplicates, joined with commas. For example, two logs on provider A
      // and one on provider B give "A,B".
      string[] dataProviderNames = repLogIds.Select(i => i.DataProviderCfg.Name).Distinct().ToArray();
      string strDataProviders = string.Join(",", dataProviderNames);

      Image = Resources.report;
      Title = string.Format(
        "{0} (Report/View)",
        typeCfg.ReportCfg.Name);

      Detail = string.Format(
        "Database:  {0}",
        strDataProviders);

      DisplayMergeInfo();

      // Paging is reset before the read, so the header shows page 1 of 1 for today until the first
      // results come in.
      ResetPaging();

      lc.Active = true;
      // Unlike later reads, the first one asks for the page that PageHelper works out from
      // initialDate, not for currentPage.
      dats.IpcClient.QueueGetSyslogEntries(
        repLogIds,
        new SyslogReportInputData(
          Cmds.READ,
          PageHelper.GetInitialPage(initialDate, pageSize),
          pageSize,
          true,
          showInfo,
          showWarning,
          showError,
          typeCfg.FilterItemCfgs,
          typeCfg.DayTimeXCfg,
          typeCfg.FilterOption),
        this);
    }
    /// <summary>
    /// Runs when the shared report collection changes.
    /// </summary>
    public void OnReportsDatUpdated() {
      SynchronizePointerObject();
    }
    /// <summary>
    /// Looks the report up again by id. If it is gone, nothing changes. A new name updates the
    /// window text, and a syslog configuration found there is reapplied, which resets paging and
    /// reads again.
    /// </summary>
    public override void SynchronizePointerObject() {
      ReportCfg cfg = dats.ReportsDat.GetItem(typeCfg.ReportCfg.Id);
      if (cfg != null) {
        if (this.dw.Text != cfg.Name) {
          this.dw.Text = cfg.Name;
        }
        SyslogReportCfg syslogReportCfg = cfg.BaseCfg as SyslogReportCfg;
        if (syslogReportCfg != null) {
          typeCfg = syslogReportCfg;
          SetReportCfg();
        }
      }
    }
    /// <summary>
    /// The dock layout is saved only when the control is not being disposed. List state and the
    /// message-preview setting are always attempted. A failure is shown to the user, and base.Close
    /// still runs.
    /// </summary>
    public override void Close(ActiproSoftware.UIStudio.Dock.TabbedMdiWindowClosingEventArgs e) {
      try {
        if (!base.isDisposing) {
          dockManager.SaveToolWindowLayoutToFile(DockManagerStateFileName);
        }

        lst.SerializeState(CtrlFileName);

        UserPreferencesDat.MessagePreview = messagePreview;
        UserPreferencesDat.Instance.Save();
      } catch (Exception x) {
        CBMessageBox.Show(x);
      }

      base.Close(e);
    }
    /// <summary>
    /// The base class gets the command first. Returning false lets the caller handle commands not
    /// listed here.
    /// </summary>
    public override bool MainBarManager_CommandClick(object sender, ActiproSoftware.UIStudio.Bar.BarCommandLinkEventArgs e) {
      if (base.MainBarManager_CommandClick(sender, e)) {
        return true;
      }

      switch (e.Command.FullName) {
        case "Edit.Find":
          Find();
          return true;
        case "Edit.FindNext":
          FindNext();
          return true;
        case "Edit.Copy":
          Copy();
          return true;
        case "View.Refresh":
          RefreshView(false);
          return true;

        default:
          return false;
      }
    }
    /// <summary>
    /// Exceptions thrown on purpose by the commands, such as an invalid page size or an empty
    /// selection, end here as message boxes. The cursor is reset on both paths.
    /// </summary>
    private void ctrlBarManager_CommandClick(object sender, ActiproSoftware.UIStudio.Bar.BarCommandLinkEventArgs e) {
      try {
        this.SetWaitCursor();

        switch (e.Command.FullName) {
          case "File.Email":
            Email();
            break;
          case "File.EmailSelectedEntries":
            EmailSelectedEntries();
            break;
          case "File.Export":
            Export();
            break;
          case "File.Print":
            Print();
            break;
          case "File.PrintSelectedEntries":
            PrintSelectedEntries();
            break;
          case "File.SaveNotes":
            SaveNotes();
            break;
          case "Filter.ConfigureFilters":
            ConfigureFilters();
            break;
          case "Filter.FilterSelectedEntry":
            FilterSelectedEntry();
            break;
          case "Filter.Information":
            ShowInfoChanged();
            break;
          case "Filter.Warning":
            ShowWarningChanged();
            break;
          case "Filter.Error":
            ShowErrorChanged();
            break;
          case "Edit.Find":
            Find();
            break;
          case "Edit.FindNext":
            FindNext();
            break;
          case "Edit.Copy":
            Copy();
            break;
          case "View.MessagePreview":
            MessagePreviewClicked();
            break;
          case "View.Message":
            ViewMessage();
            break;
          case "View.Notes":
            ViewNotes();
            break;
          case "Page.DaysPerPage":
            DaysPerPageChanged();
            break;
          case "Page.NextPage":
            ViewNextPage();
            break;
          case "Page.PreviousPage":
            ViewPreviousPage();
            break;
          case "Page.FirstPage":
            ViewFirstPage();
            break;
          case "Page.LastPage":
            ViewLastPage();
            break;
          case "Page.Goto":
            GotoPage();
            break;
          case "Flag.FollowUp":
            FollowUp();
            break;
          case "Flag.FlagComplete":
            FlagComplete();
            break;
          case "Flag.ClearFlag":
            ClearFlag();
            break;
        }
      } catch (Exception x) {
        CBMessageBox.Show(x);
      }
      this.SetDefaultCursor();
    }
    /// <summary>
    /// Shows the context menu at the mouse's screen position on a right button release.
    /// </summary>
    private void lst_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
      try {
        if (e.Button == MouseButtons.Right) {
          ctrlBarManager.PopupMenus["Popup"].Show(this, MousePosition, false);
        }
      } catch (Exception x) {
        CBMessageBox.Show(x);
      }
    }
    /// <summary>
    /// Only a plain, non-group row with at least one item fills the message and notes panes and
    /// updates the entry form. Focus on a group row, or no focus at all, empties both panes.
    /// </summary>
    private void lst_RowFocusChanged(object sender, BinaryComponents.SuperList.ListControl.RowFocusChangedEventArgs eventArgs) {
      try {
        if (eventArgs.NewFocus != null &&
          eventArgs.NewFocus is ListSection.NonGroupRow &&
          eventArgs.NewFocus.Items.Length > 0) {
          MyListItem item = eventArgs.NewFocus.Items[0] as MyListItem;

          txtMessage.Text = item.Entry.Message;
          if (txtMessage.Visible)
            txtMessage.Refresh();

          txtNotes.Text = item.Entry.Notes;
          if (txtNotes.Visible)
            txtNotes.Refresh();

          MainFormHelper.IMainForm.SyslogEntryForm.Update(item);
        } else {
          txtMessage.Text = string.Empty;
          txtNotes.Text = string.Empty;
        }
      } catch (Exception x) {
        CBMessageBox.Show(x);
      }
    }
    private void lst_RowDoubleClicked(object sender, System.EventArgs e) {
      try {
        RowSection rowSection = sender as RowSection;
        if (rowSection != null) {
          MyListItem item = rowSection.Item as MyListItem;
          if (item != null) {
            MainFormHelper.IMainForm.SyslogEntryForm.Show(item);
          }
        }
      } catch (Exception x) {
        CBMessageBox.Show(x);
      }
    }
    /// <summary>
    /// Cycles the clicked flag None, then Flag, then FlagComplete, then back to None. Any other
    /// value returns before anything is sent. The entry changes locally first, then goes to the
    /// server through SetEntryFlag, and the list is redrawn.
    /// </summary>
    private void lst_MouseClickedCell(object sender, BinaryComponents.SuperList.ListControl.CellEventArgs e) {
      try {
        if (e.Cell is FlagCellSection) {
          MyListItem item = (MyListItem)e.Cell.Item;

          switch (item.Entry.Flag) {
            case EntryFlags.None:
              item.Entry.Flag = EntryFlags.Flag;
              break;
            case EntryFlags.Flag:
              item.Entry.Flag = EntryFlags.FlagComplete;
              break;
            case EntryFlags.FlagComplete:
              item.Entry.Flag = EntryFlags.None;
              break;
            default:
              return;
          }

          this.SetWaitCursor();
          dats.IpcClient.SetEntryFlag(item.RepLogId, item.Entry);
          lst.Invalidate();
        }
      } catch (Exception x) {
        CBMessageBox.Show(x);
      } finally {
        this.SetDefaultCursor();
      }
    }
    /// <summary>
    /// Points each filter item with a positive id at the current FilterCfg from the shared filters.
    /// An item whose filter no longer resolves keeps its old reference. Nothing is reread here.
    /// </summary>
    public void OnFiltersDatUpdated() {
      foreach (ReportFilterItemCfg filterItemCfg in typeCfg.FilterItemCfgs) {
        if (filterItemCfg.FilterCfgId > 0) {
          FilterCfg filterCfg = dats.FiltersDat.GetItem(filterItemCfg.FilterCfgId);
          if (filterCfg != null) {
            filterItemCfg.filterCfg = filterCfg;
          }
        }
      }
    }
    /// <summary>
    /// Preselects the first filter item whose positive id resolves to a filter. Ids that resolve to
    /// nothing are skipped, and the loop stops at the first hit. After OK, filter references are
    /// rebound and the current page is read again.
    /// </summary>
    private void ConfigureFilters() {
      FilterCfg selectedFilterCfg = null;
      foreach (ReportFilterItemCfg filterItemCfg in typeCfg.FilterItemCfgs) {
        if (filterItemCfg.FilterCfgId > 0) {
          selectedFilterCfg = dats.FiltersDat.GetItem(filterItemCfg.FilterCfgId);
        }
        if (selectedFilterCfg != null)
          break;
      }

      ConfigureFiltersForm configureFiltersForm = new ConfigureFiltersForm(
        dats,
        FilterTypesHelper.SyslogFilterTypes,
        selectedFilterCfg);
      if (DialogResult.OK == configureFiltersForm.ShowDialog(this)) {
        OnFiltersDatUpdated();
        RefreshView(false);
      }
    }
    /// <summary>
    /// Throws when all three priority groups are off. The setters catch this and turn their own
    /// group back on.
    /// </summary>
    private void ValidatePriorityFilters() {
      if (!showInfo &&
        !showWarning &&
        !showError) {
        throw new Exception(Resources.STR_VIEW_PRIORITY_ERROR);
      }
    }
    private void ShowInfoChanged() {
      this.ShowInfo = ((ActiproSoftware.UIStudio.Bar.BarButtonCommand)ctrlBarManager.Commands["Filter.Information"]).Checked;
    }
    /// <summary>
    /// When turning a group off would leave none shown, it is switched back on and an error is
    /// shown. After startup, a change queues RePopulate; if a read is already pending, the change
    /// is undone. The button ends up matching the kept value. Example: Warning and Error are
    /// already off and Information is unchecked, so validation throws and Information is checked
    /// again.
    /// </summary>
    private bool ShowInfo {
      set {
        ActiproSoftware.UIStudio.Bar.BarButtonCommand barBtnCmd = (ActiproSoftware.UIStudio.Bar.BarButtonCommand)ctrlBarManager.Commands["Filter.Information"];

        if (value != showInfo) {
          showInfo = value;
          try {
            if (!showInfo)
              ValidatePriorityFilters();
          } catch (Exception x) {
            showInfo = true;
            barBtnCmd.Checked = true;
            CBMessageBox.Show(x);
            return;
          }

          if (initialized && !RePopulate()) {
            showInfo = !showInfo;
            barBtnCmd.Checked = showInfo;
            return;
          }
        }
        barBtnCmd.Checked = value;
      }
    }
    private void ShowWarningChanged() {
      this.ShowWarning = ((ActiproSoftware.UIStudio.Bar.BarButtonCommand)ctrlBarManager.Commands["Filter.Warning"]).Checked;
    }
    /// <summary>
    /// Same rules as ShowInfo, for the warning group.
    /// </summary>
    private bool ShowWarning {
      set {
        ActiproSoftware.UIStudio.Bar.BarButtonCommand barBtnCmd = (ActiproSoftware.UIStudio.Bar.BarButtonCommand)ctrlBarManager.Commands["Filter.Warning"];

        if (value != showWarning) {
          showWarning = value;
          try {
            if (!showWarning)
              ValidatePriorityFilters();
          } catch (Exception x) {
            showWarning = true;
            barBtnCmd.Checked = true;
            CBMessageBox.Show(x);
            return;
          }

          if (initialized && !RePopulate()) {
            showWarning = !showWarning;
            barBtnCmd.Checked = showWarning;
            return;
          }
        }
        barBtnCmd.Checked = value;
      }
    }
    private void ShowErrorChanged() {
      this.ShowError = ((ActiproSoftware.UIStudio.Bar.BarButtonCommand)ctrlBarManager.Commands["Filter.Error"]).Checked;
    }
    /// <summary>
    /// Same rules as ShowInfo, for the error group.
    /// </summary>
    private bool ShowError {
      set {
        ActiproSoftware.UIStudio.Bar.BarButtonCommand barBtnCmd = (ActiproSoftware.UIStudio.Bar.BarButtonCommand)ctrlBarManager.Commands["Filter.Error"];

        if (value != showError) {
          showError = value;
          try {
            if (!showError)
              ValidatePriorityFilters();
          } catch (Exception x) {
            showError = true;
            barBtnCmd.Checked = true;
            CBMessageBox.Show(x);

            return;
          }

          if (initialized && !RePopulate()) {
            showError = !showError;
            barBtnCmd.Checked = showError;
            return;
          }
        }
        barBtnCmd.Checked = value;
      }
    }
    private void MessagePreviewClicked() {
      this.MessagePreview = ((ActiproSoftware.UIStudio.Bar.BarButtonCommand)ctrlBarManager.Commands["View.MessagePreview"]).Checked;
    }
    /// <summary>
    /// Swaps the row renderer and keeps the toolbar button in step. It runs even when the value has
    /// not changed.
    /// </summary>
    private bool MessagePreview {
      set {
        messagePreview = value;
        SetSectionFactory();
        ((ActiproSoftware.UIStudio.Bar.BarButtonCommand)ctrlBarManager.Commands["View.MessagePreview"]).Checked = value;
      }
    }
    /// <summary>
    /// A new factory instance is made on each call.
    /// </summary>
    private void SetSectionFactory() {
      if (messagePreview) {
        lst.SectionFactory = new MyPreviewSectionFactory();
      } else {
        lst.SectionFactory = new MySectionFactory();
      }

      if (initialized)
        lst.Invalidate();
    }
    /// <summary>
    /// Unchecks the toggle when the window is closed by its own close button, so the next click
    /// reopens it.
    /// </summary>
    private void twMessage_Closed(object sender, TabbedMdiWindowEventArgs e) {
      try {
        ((ActiproSoftware.UIStudio.Bar.BarButtonCommand)ctrlBarManager.Commands["View.Message"]).Checked = false;
      } catch (Exception x) {
        CBMessageBox.Show(x);
      }
    }
    private void twNotes_Closed(object sender, TabbedMdiWindowEventArgs e) {
      try {
        ((ActiproSoftware.UIStudio.Bar.BarButtonCommand)ctrlBarManager.Commands["View.Notes"]).Checked = false;
      } catch (Exception x) {
        CBMessageBox.Show(x);
      }
    }
    /// <summary>
    /// By the time this runs, the click has already toggled the command's check state, so that
    /// state decides between opening and closing.
    /// </summary>
    private void ViewMessage() {
      if (((ActiproSoftware.UIStudio.Bar.BarButtonCommand)ctrlBarManager.Commands["View.Message"]).Checked) {
        twMessage.Activate(true);
      } else {
        twMessage.Close();
      }
    }
    private void ViewNotes() {
      if (((ActiproSoftware.UIStudio.Bar.BarButtonCommand)ctrlBarManager.Commands["View.Notes"]).Checked) {
        twNotes.Activate(true);
      } else {
        twNotes.Close();
      }
    }
    /// <summary>
    /// Writes the same notes text to every selected entry, with one IPC call per entry. With
    /// nothing selected, nothing is sent.
    /// </summary>
    private void SaveNotes() {
      foreach (RowIdentifier rowIdentifier in this.lst.SelectedItems) {
        if (rowIdentifier.Items.Length > 0) {
          MyListItem item = rowIdentifier.Items[0] as MyListItem;
          if (item != null) {
            item.Entry.Notes = this.txtNotes.Text;
            dats.IpcClient.SetEntryNotes(item.RepLogId, item.Entry);
          }
        }
      }
    }
    /// <summary>
    /// With no entries selected it throws, and the command handler shows the error. After OK, Apply
    /// reads the page again. Review instead opens the proposed filter for editing and reads again
    /// only if it is saved.
    /// </summary>
    private void FilterSelectedEntry() {
      List<SyslogEntry> syslogEntries = new List<SyslogEntry>();
      foreach (RowIdentifier rowIdentifier in this.lst.SelectedItems) {
        if (rowIdentifier.Items.Length > 0) {
          MyListItem item = rowIdentifier.Items[0] as MyListItem;
          if (item != null) {
            syslogEntries.Add(item.Entry);
          }
        }
      }
      if (syslogEntries.Count == 0)
        throw new Exception("Please select an entry.");

      FilterSelectedEntryForm filterSelectedEntryForm = new FilterSelectedEntryForm(
        dats,
        syslogEntries,
        null);
      if (DialogResult.OK == filterSelectedEntryForm.ShowDialog(this)) {
        OnFiltersDatUpdated();

        if (filterSelectedEntryForm.Apply) {
          RefreshView(false);
        } else if (filterSelectedEntryForm.Review) {
          FilterCfgForm filterCfgForm = new FilterCfgForm(
            dats,
            filterSelectedEntryForm.Filter);
          if (DialogResult.OK == filterCfgForm.ShowDialog(this) && filterCfgForm.Value != null) {
            OnFiltersDatUpdated();
            RefreshView(false);
          }
        }
      }
    }
    /// <summary>
    /// The file is named after KEY with an .xml extension and sits in the user's application-data
    /// folder.
    /// </summary>
    private string CtrlFileName {
      get {
        return string.Format(@"{0}\{1}.xml", FileSystemHelper.UserApplicationDataPath, KEY);
      }
    }
    /// <summary>
    /// Returns false with a warning when a read is already pending, so callers can roll back the
    /// state change that led them here. Otherwise it reads currentPage with the current settings.
    /// </summary>
    private bool RePopulate() {
      if (lc.Active) {
        CBMessageBox.ShowWarning(Resources.STR_READ_PENDING_ERROR);
        return false;
      }

      lc.Active = true;
      dats.IpcClient.QueueGetSyslogEntries(
        repLogIds,
        new SyslogReportInputData(
          Cmds.READ,
          this.currentPage,
          this.pageSize,
          true,
          showInfo,
          showWarning,
          showError,
          typeCfg.FilterItemCfgs,
          typeCfg.DayTimeXCfg,
          typeCfg.FilterOption),
        this);
      return true;
    }
    private void DaysPerPageChanged() {
      ActiproSoftware.UIStudio.Bar.BarComboBoxCommand barBtnCmd = (BarComboBoxCommand)ctrlBarManager.Commands["Page.DaysPerPage"];

      // Text that is not a number, a value above UInt16.MaxValue, a negative value or 0 all end as
      // the same positive-number error.
      ushort newPageSize;
      try {
        newPageSize = Convert.ToUInt16(barBtnCmd.ControlValue);
        if (newPageSize < 1)
          throw new FormatException();
      } catch (Exception) {
        throw new Exception(string.Format(Resources.STR_POSITIVE_NUMBER_ERROR, UInt16.MaxValue));
      }

      if (pageSize == newPageSize)
        return;

      // A new size goes back to page 1 before reading. If a read is pending, the old size is
      // restored and written back to the combo box text.
      ushort fromPageSize = pageSize;
      pageSize = newPageSize;

      currentPage = 1;
      if (!RePopulate()) {
        pageSize = fromPageSize;
        barBtnCmd.Text = pageSize.ToString();
        return;
      }
    }
    /// <summary>
    /// Ignored without a warning while a read is pending. Otherwise it always requests page 1, even
    /// when that is the page already shown.
    /// </summary>
    private void ViewFirstPage() {
      if (lc.Active)
        return;

      lc.Active = true;
      dats.IpcClient.QueueGetSyslogEntries(
        repLogIds,
        new SyslogReportInputData(
          Cmds.READ,
          1,
          this.pageSize,
          true,
          showInfo,
          showWarning,
          showError,
          typeCfg.FilterItemCfgs,
          typeCfg.DayTimeXCfg,
          typeCfg.FilterOption),
        this);
    }
    /// <summary>
    /// Also called by Advance to step past empty pages. It does nothing when no page range is known
    /// or the last page is already shown.
    /// </summary>
    private void ViewNextPage() {
      if (lc.Active)
        return;

      if (pageLatestDT == 0)
        return;

      if (currentPage == totalPages)
        return;

      lc.Active = true;
      dats.IpcClient.QueueGetSyslogEntries(
        repLogIds,
        new SyslogReportInputData(
          Cmds.READ,
          currentPage + 1,
          this.pageSize,
          true,
          showInfo,
          showWarning,
          showError,
          typeCfg.FilterItemCfgs,
          typeCfg.DayTimeXCfg,
          typeCfg.FilterOption),
        this);
    }
    /// <summary>
    /// Unlike the other reads, this one passes false as the fourth input argument.
    /// </summary>
    private void ViewPreviousPage() {
      if (lc.Active)
        return;

      if (currentPage == 1)
        return;

      lc.Active = true;
      dats.IpcClient.QueueGetSyslogEntries(
        repLogIds,
        new SyslogReportInputData(
          Cmds.READ,
          currentPage - 1,
          this.pageSize,
          false,
          showInfo,
          showWarning,
          showError,
          typeCfg.FilterItemCfgs,
          typeCfg.DayTimeXCfg,
          typeCfg.FilterOption),
        this);
    }
    /// <summary>
    /// Requests totalPages as last reported by the server.
    /// </summary>
    private void ViewLastPage() {
      if (lc.Active)
        return;

      if (pageLatestDT == 0)
        return;

      if (totalPages == currentPage)
        return;

      lc.Active = true;
      dats.IpcClient.QueueGetSyslogEntries(
        repLogIds,
        new SyslogReportInputData(
          Cmds.READ,
          totalPages,
          this.pageSize,
          true,
          showInfo,
          showWarning,
          showError,
          typeCfg.FilterItemCfgs,
          typeCfg.DayTimeXCfg,
          typeCfg.FilterOption),
        this);
    }
    /// <summary>
    /// The picker allows dates from the oldest day of the last page up to the end of today. For
    /// example, with totalPages 5 and pageSize 2, MinDate is midnight nine days before today.
    /// </summary>
    private void GotoPage() {
      if (lc.Active) {
        return;
      }

      DateTimePickerForm gotoPageForm = new DateTimePickerForm();

      DateTime now = DateTime.Now;
      now = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
      long lastTicks = now.Ticks + 24 * TimeSpan.TicksPerHour - 1;

      gotoPageForm.MaxDate = new DateTime(lastTicks);
      gotoPageForm.MinDate = new DateTime(now.Ticks + 24 * TimeSpan.TicksPerHour - 24 * TimeSpan.TicksPerHour * (totalPages * pageSize));
      if (DialogResult.OK != gotoPageForm.ShowDialog(this))
        return;
      int pageNum;

      // Counts the whole days between the end of today and the end of the picked day. If the
      // picked value is midnight three days ago, ts.Days is 3.
      TimeSpan ts = new TimeSpan(lastTicks - (gotoPageForm.DateTimeTicks + 24 * TimeSpan.TicksPerHour - 1));

      // Dates older than the last page are clamped to its last day, totalPages * pageSize - 1.
      int totalDays = ts.Days >= totalPages * pageSize ? totalPages * pageSize - 1 : ts.Days;

      // Page number is 1 plus the whole number of pages those days span. With pageSize 2, a date
      // three days back gives 1 + 3 / 2 = page 2, and today gives page 1.
      if (totalDays < pageSize) {
        pageNum = 1;
      } else {
        int remainder = 0;
        pageNum = 1 + Math.DivRem(totalDays, pageSize, out remainder);
      }

      lc.Active = true;
      dats.IpcClient.QueueGetSyslogEntries(
        repLogIds,
        new SyslogReportInputData(
          Cmds.READ,
          pageNum,
          this.pageSize,
          true,
          showInfo,
          showWarning,
          showError,
          typeCfg.FilterItemCfgs,
          typeCfg.DayTimeXCfg,
          typeCfg.FilterOption),
        this);
    }
    /// <summary>
    /// Automatic refreshes happen only on page 1, so an older page the user is reading is not
    /// reloaded on its own. A manual refresh reads currentPage again. Both are ignored while a read
    /// is pending.
    /// </summary>
    public override void RefreshView(bool autoRefresh) {
      if (autoRefresh && currentPage > 1) {
        return;
      }

      if (lc.Active) {
        return;
      }
      lc.Active = true;
      dats.IpcClient.QueueGetSyslogEntries(
        repLogIds,
        new SyslogReportInputData(
          Cmds.READ,
          currentPage,
          this.pageSize,
          true,
          showInfo,
          showWarning,
          showError,
          typeCfg.FilterItemCfgs,
          typeCfg.DayTimeXCfg,
          typeCfg.FilterOption),
        this);
    }

    /// <summary>
    /// ViewNextPage queues the next read, and its READ_COMPLETE can call back into Advance. Empty
    /// pages are therefore walked one by one until a page has entries or no more pages remain.
    /// </summary>
    private void Advance() {
      // The user's answer replaces Ask in the field, so later empty pages in this control
      // follow it without asking again. It is not written back to user preferences here.
      if (this.autoAdvanceOption == AutoAdvanceOptions.Ask) {
        AskAutoAdvanceForm yesNoCmndAutoAdvForm = new AskAutoAdvanceForm();
        if (!IsFilterApplied) {
          yesNoCmndAutoAdvForm.Message = "The first page does not contain any entries.  Would you like to continue searching older pages for entries?";
        } else {
          yesNoCmndAutoAdvForm.Message = "The first page does not contain any entries that match the current filter.  Would you like to continue searching older pages for entries?";
        }

        if (DialogResult.Yes == yesNoCmndAutoAdvForm.ShowDialog(this)) {
          autoAdvanceOption = AutoAdvanceOptions.Advance;
        } else {
          autoAdvanceOption = AutoAdvanceOptions.DoNotAdvance;
        }
      }

      if (autoAdvanceOption == AutoAdvanceOptions.Advance) {
        ViewNextPage();
      }
    }
    /// <summary>
    /// Enables the paging buttons from currentPage and totalPages. When both tick bounds are 0, it
    /// stops there and leaves the label and status counts as they were.
    /// </summary>
    private void DisplayCurrentPageInfo() {
      ((ActiproSoftware.UIStudio.Bar.BarButtonCommand)ctrlBarManager.Commands["Page.FirstPage"]).Enabled = (this.currentPage > 1);
      ((ActiproSoftware.UIStudio.Bar.BarButtonCommand)ctrlBarManager.Commands["Page.PreviousPage"]).Enabled = (this.currentPage > 1);
      ((ActiproSoftware.UIStudio.Bar.BarButtonCommand)ctrlBarManager.Commands["Page.NextPage"]).Enabled = (this.currentPage < this.totalPages);
      ((ActiproSoftware.UIStudio.Bar.BarButtonCommand)ctrlBarManager.Commands["Page.LastPage"]).Enabled = (this.currentPage < this.totalPages);
      ((ActiproSoftware.UIStudio.Bar.BarButtonCommand)ctrlBarManager.Commands["Page.Goto"]).Enabled = (this.totalPages > 1);

      if (this.pageOldestDT == 0 && this.pageLatestDT == 0)
        return;

      DateTime dt1 = new DateTime(this.pageLatestDT);
      DateTime dt2 = new DateTime(this.pageOldestDT);
      // A range shorter than one day shows one date. With pageSize 1 the range is one tick short
      // of a day, so one date is shown; with pageSize 2 both ends are shown.
      if (dt1.Ticks - dt2.Ticks < TimeSpan.TicksPerDay) {
        this.lblPage.Text = string.Format(
          "Page: {0} of {1}    Date: {2}    Entries: {3}",
          currentPage,
          totalPages,
          dt1.ToShortDateString(),
          this.lst.Items.Count);
      } else {
        this.lblPage.Text = string.Format(
          "Page: {0} of {1}    Date Range: {2} - {3}    Entries: {4}",
          currentPage,
          totalPages,
          dt1.ToShortDateString(),
          dt2.ToShortDateString(),
          this.lst.Items.Count);
      }

      this.lblPage.Refresh();

      // When the counts differ, both are shown. For example, 120 read and 45 shown gives "120
      // Total Entries, 45 Entries Passed Filter".
      if (this.lst.Items.Count == totalEntryCount)
        this.tsEntryCount.Text = string.Format("{0} Entries", this.lst.Items.Count);
      else
        this.tsEntryCount.Text = string.Format("{0} Total Entries, {1} Entries Passed Filter",
          this.totalEntryCount,
          this.lst.Items.Count);

      statusStrip.Refresh();
    }
    /// <summary>
    /// True when the report has any filter items or any priority group is hidden. It only chooses
    /// message wording.
    /// </summary>
    private bool IsFilterApplied {
      get {
        return typeCfg.FilterItemCfgs.Count > 0 ||
          !showInfo ||
          !showWarning ||
          !showError;
      }
    }
    /// <summary>
    /// Sets the range to the pageSize days ending at the last tick of today. With pageSize 3,
    /// pageLatestDT is 23:59:59.9999999 today and pageOldestDT is midnight two days ago.
    /// </summary>
    private void ResetPaging() {
      currentPage = 1;
      totalPages = 1;
      DateTime now = DateTime.Now;
      now = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);

      this.pageLatestDT = now.Ticks + 24 * TimeSpan.TicksPerHour - 1;
      this.pageOldestDT = this.pageLatestDT + 1 - this.pageSize * 24 * TimeSpan.TicksPerHour;

      totalEntryCount = 0;
      DisplayCurrentPageInfo();
    }
    private void FollowUp() {
      SetFlag(EntryFlags.Flag);
    }
    private void FlagComplete() {
      SetFlag(EntryFlags.FlagComplete);
    }
    private void ClearFlag() {
      SetFlag(EntryFlags.None);
    }
    /// <summary>
    /// Gives every selected entry the same flag, both locally and through SetEntryFlag, unlike the
    /// cell click, which cycles the flag. An error stops at the first failing entry and is shown,
    /// and the cursor is reset afterwards.
    /// </summary>
    private void SetFlag(EntryFlags flag) {
      try {
        this.Cursor = Cursors.WaitCursor;
        this.Refresh();

        foreach (RowIdentifier rowIdentifier in this.lst.SelectedItems) {
          if (rowIdentifier.Items.Length > 0) {
            MyListItem item = rowIdentifier.Items[0] as MyListItem;
            if (item != null) {
              item.Entry.Flag = flag;
              dats.IpcClient.SetEntryFlag(item.RepLogId, item.Entry);
            }
          }
        }
        this.lst.Invalidate();
      } catch (Exception x) {
        CBMessageBox.Show(x);
      }

      this.Cursor = Cursors.Default;
    }
    /// <summary>
    /// Hosts are sorted by host, prefixed with their provider name and a backslash when one is set,
    /// with duplicates removed.
    /// </summary>
    protected override string Hosts {
      get {
        var hosts = repLogIds.OrderBy(i => i.Host).Select(i => i.DataProviderName == null ? i.Host : i.DataProviderName + @"\" + i.Host).Distinct().ToList();
        return CBList.ToString(hosts);
      }
    }
    protected override string Logs {
      get {
        return "Syslog";
      }
    }
    /// <summary>
    /// One "host\Syslog" per log id, in repLogIds order and not deduplicated, joined with commas.
    /// </summary>
    protected override string FullName {
      get {
        StringBuilder sb = new StringBuilder();
        foreach (RepositorySyslogId repLogId in repLogIds) {
          if (sb.Length > 0) {
            sb.Append(", ");
          }
          sb.Append(string.Format(@"{0}\Syslog", repLogId.Host));
        }

        return sb.ToString();
      }
    }
    /// <summary>
    /// Distinct full names, sorted, one per CRLF line, plus a Filter or Filters line chosen by how
    /// many filter items there are. DisplayMergeInfo shows this text.
    /// </summary>
    protected override string DisplayString {
      get {
        string[] strings = repLogIds.OrderBy(i => i.FullName).Select(i => i.FullName).Distinct().ToArray();
        string str = string.Join("\r\n", strings);
        if (typeCfg != null) {
          switch (typeCfg.FilterItemCfgs.Count) {
            case 0: {
                // do nothing
                break;
              }
            case 1: {
                str += "\r\nFilter:  " + typeCfg.FilterName;
                break;
              }
            default: {
                str += "\r\nFilters:  " + typeCfg.FilterName;
                break;
              }
          }
        }
        return str;
      }
    }
    protected override string FilterName {
      get { return typeCfg.FilterName; }
    }
    /// <summary>
    /// These expose the bounds set by ResetPaging or by the last UpdateList.
    /// </summary>
    protected override long FromTicks {
      get {
        return this.pageOldestDT;
      }
    }
    protected override long ToTicks {
      get {
        return this.pageLatestDT;
      }
    }
    /// <summary>
    /// When called off the UI thread, it queues itself with BeginInvoke and returns at once. Once
    /// the handle is gone, results are dropped. Exceptions from ReadStatus, including the
    /// deliberate "No entries found", are shown here.
    /// </summary>
    public void OnStatusReceived(SyslogOutputData outputData) {
      if (this.InvokeRequired) {
        this.BeginInvoke(new OnStatusReceivedDelegate(OnStatusReceived), new object[] { outputData });
        return;
      }

      try {
        if (!this.IsHandleCreated) {
          return;
        }

        this.ReadStatus(outputData);
      } catch (Exception x) {
        CBMessageBox.Show(x);
      }
    }
    /// <summary>
    /// Marshalled the same way as OnStatusReceived. The message text goes into the read-status
    /// label.
    /// </summary>
    public void OnLogMessageReceived(FunctionLogMessage logMessage) {
      if (this.InvokeRequired) {
        this.BeginInvoke(new OnLogMessageReceivedDelegate(OnLogMessageReceived), new object[] { logMessage });
        return;
      }

      try {
        if (!this.IsHandleCreated) {
          return;
        }

        UpdateStatus(logMessage.Msg);
      } catch (Exception x) {
        CBMessageBox.Show(x);
      }
    }
    public void UpdateStatus(string msg) {
      this.tsReadStatus.Text = msg;
    }
    /// <summary>
    /// Not supported by this control; a call throws NotSupportedException.
    /// </summary>
    public void ReadStatus(SyslogOutputMaxRowData d) {
      // This view reads whole days, never max-row pages.
      throw new NotSupportedException();
    }
    /// <summary>
    /// READ_STATUS adds a partial batch. READ_COMPLETE adds the last batch and clears the pending
    /// flag, so paging works again after this.
    /// </summary>
    public void ReadStatus(SyslogOutputData d) {
      switch (d.CmdResponse) {
        case Cmds.READ_STATUS: {
            UpdateList(d);
            break;
          }
        case Cmds.READ_COMPLETE: {
            UpdateList(d);

            tsReadStatus.Text = string.Empty;
            lc.Active = false;

            // Advances when the completed page is empty, the server allowed auto-advance, and
            // older pages remain.
            if (currentPage <= d.CurrentPage &&
              lst.Items.Count == 0 && d.AutoAdvance &&
              d.TotalPages > d.CurrentPage) {

              Advance();
            }

            // An empty last page is reported by throwing, and OnStatusReceived shows the message.
            // If Advance queued another read, currentPage is still below totalPages and nothing is
            // thrown.
            if (currentPage == totalPages) {
              if (lst.Items.Count == 0) {
                if (IsFilterApplied) {
                  throw new Exception("No entries found that match the filter criteria.");
                } else {
                  throw new Exception("No entries found.");
                }
              }
            }

            break;
          }
        // Keeps whatever rows the response carries, puts the error text in the status bar, logs it
        // at Error priority and shows it.
        case Cmds.ERROR: {
            UpdateList(d);

            tsReadStatus.Text = d.Exception.Message;

            lc.Active = false;
            Status(Priority.Error, string.Format("Failed to read consolidated log.  {0}", d.Exception.Message));
            CBMessageBox.Show(d.Exception);
            break;
          }
      }
    }
    /// <summary>
    /// When Clear is set, the old rows are dropped first. This lets the first batch start a fresh
    /// page and later batches add to it.
    /// </summary>
    private void UpdateList(SyslogOutputData d) {
      if (d.Clear) {
        this.lst.ClearItems();
      }

      if (d.Items != null)
        this.lst.AddItems(d.Items, false);

      currentPage = d.CurrentPage;
      this.pageLatestDT = d.PageLatestDT;
      this.pageOldestDT = d.PageOldestDT;

      // A response with 0 pages keeps the previous total, so the paging buttons keep working.
      if (d.TotalPages > 0)
        this.totalPages = d.TotalPages;

      this.totalEntryCount = d.TotalEntryCount;
      DisplayCurrentPageInfo();
    }
    /// <summary>
    /// Device count comes from distinct hosts, log count from all log ids. For example, three logs
    /// on two hosts show "2 Devices" and "3 Logs". With one device, repLogIds[0].Host is named.
    /// </summary>
    private void DisplayMergeInfo() {
      splitter.Visible = true;
      pnlMergeInfo.Visible = true;
      txtMergeInfo.Text = this.DisplayString;

      var hosts = repLogIds.Select(i => i.Host).Distinct();
      var hostsCount = hosts.Count();

      switch (hostsCount) {
        case 0: {
            tsComputerCount.Text = string.Empty;
            break;
          }
        case 1: {
            tsComputerCount.Text = "Device: " + this.repLogIds[0].Host;
            break;
          }
        default: {
            tsComputerCount.Text = string.Format("{0} Devices", hosts.Count());
            break;
          }
      }

      switch (repLogIds.Count) {
        case 0: {
            tsLogCount.Text = string.Empty;
            break;
          }
        case 1: {
            tsLogCount.Text = "Log: Syslog";
            break;
          }
        default: {
            tsLogCount.Text = string.Format("{0} Logs", repLogIds.Count);
            break;
          }
      }
    }
    /// <summary>
    /// The components container owns the bar manager and dock manager, so disposing it releases
    /// them with the control.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #region Component Designer generated code
    /// <summary>
    /// Builds the commands, toolbars, dock windows and status strip. Each command is created from a
    /// category and a name, and the handlers look commands up by that "Category.Name" string, so
    /// renaming one here means changing those strings too. The initial checked states are
    /// overwritten by Initialize.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barFilterInformation = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "Information", "Information", -1);
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyslogReportCtrl));
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barFilterWarning = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "Warning", "Warning", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barFilterError = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "Error", "Error", -1);
      ActiproSoftware.UIStudio.Bar.BarLabelCommand barFilterLabel = new ActiproSoftware.UIStudio.Bar.BarLabelCommand("Filter", "Filter:", "Filter:", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barFilterConfigureFilters = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "ConfigureFilters", "Create, modify, and delete filters", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barFilterClear = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "ClearFilter", "", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barViewMessagePreview = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "MessagePreview", "Message preview", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barEditCopy = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "Copy", "Copy", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barEditFind = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "Find", "Find", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barEditFindNext = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "FindNext", "Find Next", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barPageFirstPage = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Page", "FirstPage", "First Page", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barPagePreviousPage = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Page", "PreviousPage", "Previous Page", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barPageNextPage = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Page", "NextPage", "Next Page", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barPageLastPage = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Page", "LastPage", "Last Page", -1);
      ActiproSoftware.UIStudio.Bar.BarLabelCommand barPageDaysPerPageLabel = new ActiproSoftware.UIStudio.Bar.BarLabelCommand("Page", "DaysPerPageLabel", "Days Per Page", -1);
      ActiproSoftware.UIStudio.Bar.BarComboBoxCommand barPageDaysPerPage = new ActiproSoftware.UIStudio.Bar.BarComboBoxCommand("Page", "DaysPerPage", "Days Per Page", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barPageGoto = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Page", "Goto", "Goto", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barViewMessage = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "Message", "Message", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barViewNotes = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "Notes", "Notes", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barFlagFollowUp = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Flag", "FollowUp", "Follow Up", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barFlagFlagComplete = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Flag", "FlagComplete", "Flag Complete", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barFlagClearFlag = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Flag", "ClearFlag", "Clear Flag", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barFilterFilterSelectedEntry = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "FilterSelectedEntry", "Filter Selected Entries...", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barFileSaveNotes = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "SaveNotes", "Save Notes", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barFileExport = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "Export", "Export", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barFilePrint = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "Print", "Print", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barFileEmail = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "Email", "Email...", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barFileEmailSelectedEntries = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "EmailSelectedEntries", "Email Selected Entries...", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barFilePrintSelectedEntries = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "PrintSelectedEntries", "Print Selected Entries", -1);
      ActiproSoftware.UIStudio.Bar.PopupMenu barPopup = new ActiproSoftware.UIStudio.Bar.PopupMenu("Popup");
      ActiproSoftware.UIStudio.Bar.BarButtonLink barFilterFilterSelectedEntryLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barFilterFilterSelectedEntry);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barFlagFollowUpLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barFlagFollowUp);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barFlagFlagCompleteLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barFlagFlagComplete);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barFlagClearFlagLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barFlagClearFlag);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barEditCopyLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barEditCopy);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barFileExportLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barFileExport);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barFilePrintLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barFilePrint);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barFilePrintSelectedEntriesLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barFilePrintSelectedEntries);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barFileEmailLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barFileEmail);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barFileEmailSelectedEntriesLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barFileEmailSelectedEntries);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barPageFirstPageLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barPageFirstPage);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barPagePreviousPageLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barPagePreviousPage);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barPageNextPageLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barPageNextPage);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barPageLastPageLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barPageLastPage);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barPageGotoLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barPageGoto);
      ActiproSoftware.UIStudio.Bar.BarLabelLink barPageDaysPerPageLabelLink = new ActiproSoftware.UIStudio.Bar.BarLabelLink(barPageDaysPerPageLabel);
      ActiproSoftware.UIStudio.Bar.BarComboBoxLink barPageDaysPerPageLink = new ActiproSoftware.UIStudio.Bar.BarComboBoxLink(barPageDaysPerPage);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barFileSaveNotesLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barFileSaveNotes);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barViewMessagePreviewLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barViewMessagePreview);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barViewMessageLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barViewMessage);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barViewNotesLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barViewNotes);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barEditFindLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barEditFind);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barEditFindNextLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barEditFindNext);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barEditCopyLink2 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barEditCopy);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barFilterInformationLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barFilterInformation);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barFilterWarningLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barFilterWarning);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barFilterErrorLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barFilterError);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barFilterConfigureFiltersLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barFilterConfigureFilters);
      ActiproSoftware.UIStudio.Bar.BarButtonLink toolBarFollowUpLink2 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barFlagFollowUp);
      ActiproSoftware.UIStudio.Bar.BarButtonLink toolBarFlagCompleteLink2 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barFlagFlagComplete);
      ActiproSoftware.UIStudio.Bar.BarButtonLink toolBarClearFlagLink2 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barFlagClearFlag);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barFileExportLink2 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barFileExport);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barFilePrintLink2 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barFilePrint);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barFileEmailLink2 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barFileEmail);
      this.ctrlBarManager = new ActiproSoftware.UIStudio.Bar.BarManager(this.components);
      this.toolbarPage = new ActiproSoftware.UIStudio.Bar.ToolBar();
      this.pnlHdr = new System.Windows.Forms.Panel();
      this.lblPage = new System.Windows.Forms.Label();
      this.lst = new BinaryComponents.SuperList.ListControl();
      this.dockManager = new ActiproSoftware.UIStudio.Dock.DockManager(this.components);
      this.twMessage = new ActiproSoftware.UIStudio.Dock.ToolWindow();
      this.txtMessage = new ServerManager.Lib.Forms.CBTextBox();
      this.twNotes = new ActiproSoftware.UIStudio.Dock.ToolWindow();
      this.pnlNotes = new System.Windows.Forms.Panel();
      this.txtNotes = new ServerManager.Lib.Forms.CBTextBox();
      this.toolbarNotes = new ActiproSoftware.UIStudio.Bar.ToolBar();
      this.barDockArea1 = new ActiproSoftware.UIStudio.Bar.BarDockArea();
      this.barDockArea2 = new ActiproSoftware.UIStudio.Bar.BarDockArea();
      this.barDockArea3 = new ActiproSoftware.UIStudio.Bar.BarDockArea();
      this.barDockArea4 = new ActiproSoftware.UIStudio.Bar.BarDockArea();
      this.statusStrip = new System.Windows.Forms.StatusStrip();
      this.tsReadStatus = new System.Windows.Forms.ToolStripStatusLabel();
      this.tsComputerCount = new System.Windows.Forms.ToolStripStatusLabel();
      this.tsLogCount = new System.Windows.Forms.ToolStripStatusLabel();
      this.tsEntryCount = new System.Windows.Forms.ToolStripStatusLabel();
      this.pnlMergeInfo = new System.Windows.Forms.Panel();
      this.txtMergeInfo = new ServerManager.Lib.Forms.CBTextBox();
      this.splitter = new System.Windows.Forms.Splitter();
      this.toolWindowContainer1 = new ActiproSoftware.UIStudio.Dock.ToolWindowContainer();
      this.toolBar1 = new ActiproSoftware.UIStudio.Bar.ToolBar();
      this.lc = new ServerManager.Lib.Forms.LoadingCircle();
      ((System.ComponentModel.ISupportInitialize)(this.ctrlBarManager)).BeginInit();
      this.pnlHdr.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();
      this.twMessage.SuspendLayout();
      this.twNotes.SuspendLayout();
      this.pnlNotes.SuspendLayout();
      this.statusStrip.SuspendLayout();
      this.pnlMergeInfo.SuspendLayout();
      this.SuspendLayout();
      // 
      // barFilterInformation
      // 
      barFilterInformation.Checkable = true;
      barFilterInformation.Checked = true;
      barFilterInformation.Image = ((System.Drawing.Image)(resources.GetObject("filterInformationBarButtonCommand.Image")));
      barFilterInformation.Text = "Information";
      barFilterInformation.ToolTipText = "Display debug and information entries";
      // 
      // barFilterWarning
      // 
      barFilterWarning.Checkable = true;
      barFilterWarning.Checked = true;
      barFilterWarning.Image = ((System.Drawing.Image)(resources.GetObject("filterWarningBarButtonCommand.Image")));
      barFilterWarning.Text = "Warning";
      barFilterWarning.ToolTipText = "Display notice and warning entries";
      // 
      // barFilterError
      // 
      barFilterError.Checkable = true;
      barFilterError.Checked = true;
      barFilterError.Image = ((System.Drawing.Image)(resources.GetObject("filterErrorBarButtonCommand.Image")));
      barFilterError.Text = "Error";
      barFilterError.ToolTipText = "Display error, critical, alert, and emergency entries";
      // 
      // barFilterLabel
      // 
      barFilterLabel.Text = "Filter:";
      // 
      // barFilterConfigureFilters
      // 
      barFilterConfigureFilters.Image = ((System.Drawing.Image)(resources.GetObject("filterConfigureFiltersBarButtonCommand.Image")));
      barFilterConfigureFilters.Text = "Create, modify, and delete filters";
      barFilterConfigureFilters.ToolTipText = "Add, modify, and remove filters";
      // 
      // barFilterClear
      // 
      barFilterClear.Image = ((System.Drawing.Image)(resources.GetObject("filterClearFilterBarButtonCommand.Image")));
      barFilterClear.Text = "";
      barFilterClear.ToolTipText = "Clear the currently selected filter";
      // 
      // barViewMessagePreview
      // 
      barViewMessagePreview.Checkable = true;
      barViewMessagePreview.Checked = true;
      barViewMessagePreview.Image = ((System.Drawing.Image)(resources.GetObject("viewMessagePreviewBarButtonCommand.Image")));
      barViewMessagePreview.Text = "Message preview";
      // 
      // barEditCopy
      // 
      barEditCopy.Image = ((System.Drawing.Image)(resources.GetObject("editCopyBarButtonCommand.Image")));
      barEditCopy.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)});
      barEditCopy.Text = "Copy";
      barEditCopy.ToolTipText = "Copy the selected entries to the clipboard";
      // 
      // barEditFind
      // 
      barEditFind.Image = ((System.Drawing.Image)(resources.GetObject("editFindBarButtonCommand.Image")));
      barEditFind.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)});
      barEditFind.Text = "Find";
      barEditFind.ToolTipText = "Search the view for specific entries";
      // 
      // barEditFindNext
      // 
      barEditFindNext.Image = ((System.Drawing.Image)(resources.GetObject("editFindNextBarButtonCommand.Image")));
      barEditFindNext.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.F3)});
      barEditFindNext.Text = "Find Next";
      barEditFindNext.ToolTipText = "Find the next entry that matches the search criteria";
      // 
      // barPageFirstPage
      // 
      barPageFirstPage.Image = ((System.Drawing.Image)(resources.GetObject("pageFirstPageBarButtonCommand.Image")));
      barPageFirstPage.Text = "First Page";
      barPageFirstPage.ToolTipText = "View the first page of entries";
      // 
      // barPagePreviousPage
      // 
      barPagePreviousPage.Image = ((System.Drawing.Image)(resources.GetObject("pagePreviousPageBarButtonCommand.Image")));
      barPagePreviousPage.Text = "Previous Page";
      barPagePreviousPage.ToolTipText = "View the previous page of entries";
      // 
      // barPageNextPage
      // 
      barPageNextPage.Image = ((System.Drawing.Image)(resources.GetObject("pageNextPageBarButtonCommand.Image")));
      barPageNextPage.Text = "Next Page";
      barPageNextPage.ToolTipText = "View the next page of entries";
      // 
      // barPageLastPage
      // 
      barPageLastPage.Image = ((System.Drawing.Image)(resources.GetObject("pageLastPageBarButtonCommand.Image")));
      barPageLastPage.Text = "Last Page";
      barPageLastPage.ToolTipText = "View the last page of entries";
      // 
      // barPageDaysPerPageLabel
      // 
      barPageDaysPerPageLabel.Text = "Days Per Page";
      // 
      // barPageDaysPerPage
      // 
      barPageDaysPerPage.DropDownWidth = 40;
      barPageDaysPerPage.Items.Add("1");
      barPageDaysPerPage.Items.Add("2");
      barPageDaysPerPage.Items.Add("3");
      barPageDaysPerPage.Items.Add("4");
      barPageDaysPerPage.Items.Add("5");
      barPageDaysPerPage.Items.Add("6");
      barPageDaysPerPage.Items.Add("7");
      barPageDaysPerPage.Items.Add("14");
      barPageDaysPerPage.Items.Add("30");
      barPageDaysPerPage.Items.Add("90");
      barPageDaysPerPage.Text = "Days Per Page";
      barPageDaysPerPage.ToolTipText = "Specifies the number of days to display on each page";
      barPageDaysPerPage.Width = 40;
      // 
      // barPageGoto
      // 
      barPageGoto.Image = ((System.Drawing.Image)(resources.GetObject("pageGotoBarButtonCommand.Image")));
      barPageGoto.Text = "Goto";
      barPageGoto.ToolTipText = "Goto page";
      // 
      // barViewMessage
      // 
      barViewMessage.Checkable = true;
      barViewMessage.Checked = true;
      barViewMessage.Image = ((System.Drawing.Image)(resources.GetObject("viewMessageBarButtonCommand.Image")));
      barViewMessage.Text = "Message";
      barViewMessage.ToolTipText = "View message";
      // 
      // barViewNotes
      // 
      barViewNotes.Checkable = true;
      barViewNotes.Checked = true;
      barViewNotes.Image = ((System.Drawing.Image)(resources.GetObject("viewNotesBarButtonCommand.Image")));
      barViewNotes.Text = "Notes";
      barViewNotes.ToolTipText = "View user notes";
      // 
      // barFlagFollowUp
      // 
      barFlagFollowUp.Image = ((System.Drawing.Image)(resources.GetObject("flagFollowUpBarButtonCommand.Image")));
      barFlagFollowUp.Text = "Follow Up";
      barFlagFollowUp.ToolTipText = "Flag the selected entry for follow up";
      // 
      // barFlagFlagComplete
      // 
      barFlagFlagComplete.Image = ((System.Drawing.Image)(resources.GetObject("flagFlagCompleteBarButtonCommand.Image")));
      barFlagFlagComplete.Text = "Flag Complete";
      barFlagFlagComplete.ToolTipText = "Flag the selected entry as complete";
      // 
      // barFlagClearFlag
      // 
      barFlagClearFlag.Image = ((System.Drawing.Image)(resources.GetObject("flagClearFlagBarButtonCommand.Image")));
      barFlagClearFlag.Text = "Clear Flag";
      barFlagClearFlag.ToolTipText = "Clear the flag on the selected entry";
      // 
      // barFilterFilterSelectedEntry
      // 
      barFilterFilterSelectedEntry.Text = "Filter Selected Entries...";
      // 
      // barFileSaveNotes
      // 
      barFileSaveNotes.Image = ((System.Drawing.Image)(resources.GetObject("fileSaveNotesBarButtonCommand.Image")));
      barFileSaveNotes.Text = "Save Notes";
      barFileSaveNotes.ToolTipText = "Save user notes";
      // 
      // barFileExport
      // 
      barFileExport.Image = ((System.Drawing.Image)(resources.GetObject("fileExportBarButtonCommand.Image")));
      barFileExport.Text = "Export";
      barFileExport.ToolTipText = "Export the current page";
      // 
      // barFilePrint
      // 
      barFilePrint.Image = ((System.Drawing.Image)(resources.GetObject("filePrintBarButtonCommand.Image")));
      barFilePrint.Text = "Print";
      barFilePrint.ToolTipText = "Print the current page";
      // 
      // barFileEmail
      // 
      barFileEmail.Image = ((System.Drawing.Image)(resources.GetObject("fileEmailBarButtonCommand.Image")));
      barFileEmail.Text = "Email...";
      barFileEmail.ToolTipText = "Email the current page";
      // 
      // barFileEmailSelectedEntries
      // 
      barFileEmailSelectedEntries.Text = "Email Selected Entries...";
      barFileEmailSelectedEntries.ToolTipText = "Email the selected entries ";
      // 
      // barFilePrintSelectedEntries
      // 
      barFilePrintSelectedEntries.Text = "Print Selected Entries";
      // 
      // ctrlBarManager
      // 
      this.ctrlBarManager.Commands.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommand[] {
            barFilterInformation,
            barFilterWarning,
            barFilterError,
            barFilterLabel,
            barFilterConfigureFilters,
            barFilterClear,
            barViewMessagePreview,
            barEditCopy,
            barEditFind,
            barEditFindNext,
            barPageFirstPage,
            barPagePreviousPage,
            barPageNextPage,
            barPageLastPage,
            barPageDaysPerPageLabel,
            barPageDaysPerPage,
            barPageGoto,
            barViewMessage,
            barViewNotes,
            barFlagFollowUp,
            barFlagFlagComplete,
            barFlagClearFlag,
            barFilterFilterSelectedEntry,
            barFileSaveNotes,
            barFileExport,
            barFilePrint,
            barFileEmail,
            barFileEmailSelectedEntries,
            barFilePrintSelectedEntries});
      this.ctrlBarManager.HostContainerControl = this;
      barFlagFollowUpLink.BeginAGroup = true;
      barEditCopyLink1.BeginAGroup = true;
      barFileExportLink.BeginAGroup = true;
      barPopup.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            barFilterFilterSelectedEntryLink,
            barFlagFollowUpLink,
            barFlagFlagCompleteLink,
            barFlagClearFlagLink,
            barEditCopyLink1,
            barFileExportLink,
            barFilePrintLink,
            barFilePrintSelectedEntriesLink,
            barFileEmailLink,
            barFileEmailSelectedEntriesLink});
      this.ctrlBarManager.PopupMenus.Add(barPopup);
      this.ctrlBarManager.CommandClick += new ActiproSoftware.UIStudio.Bar.BarCommandLinkEventHandler(this.ctrlBarManager_CommandClick);
      // 
      // toolbarPage
      // 
      this.toolbarPage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.toolbarPage.BarManager = this.ctrlBarManager;
      barPagePreviousPageLink.DisplayStyle = ActiproSoftware.UIStudio.Bar.BarCommandLinkDisplayStyle.ShowOnlyImage;
      barPageNextPageLink.DisplayStyle = ActiproSoftware.UIStudio.Bar.BarCommandLinkDisplayStyle.ShowOnlyImage;
      this.toolbarPage.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            barPageFirstPageLink,
            barPagePreviousPageLink,
            barPageNextPageLink,
            barPageLastPageLink,
            barPageGotoLink,
            barPageDaysPerPageLabelLink,
            barPageDaysPerPageLink});
      this.toolbarPage.Location = new System.Drawing.Point(438, 4);
      this.toolbarPage.Name = "toolbarPage";
      this.toolbarPage.Size = new System.Drawing.Size(357, 25);
      this.toolbarPage.TabIndex = 3;
      this.toolbarPage.Text = "Page";
      // 
      // pnlHdr
      // 
      this.pnlHdr.Controls.Add(this.lc);
      this.pnlHdr.Controls.Add(this.lblPage);
      this.pnlHdr.Controls.Add(this.toolbarPage);
      this.pnlHdr.Dock = System.Windows.Forms.DockStyle.Top;
      this.pnlHdr.Location = new System.Drawing.Point(0, 64);
      this.pnlHdr.Name = "pnlHdr";
      this.pnlHdr.Size = new System.Drawing.Size(800, 32);
      this.pnlHdr.TabIndex = 4;
      // 
      // lblPage
      // 
      this.lblPage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.lblPage.AutoEllipsis = true;
      this.lblPage.Location = new System.Drawing.Point(40, 8);
      this.lblPage.Name = "lblPage";
      this.lblPage.Size = new System.Drawing.Size(388, 13);
      this.lblPage.TabIndex = 2;
      // 
      // lst
      // 
      this.lst.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lst.IndentColor = System.Drawing.Color.Transparent;
      this.lst.Location = new System.Drawing.Point(0, 177);
      this.lst.Name = "lst";
      this.lst.SeparatorColor = System.Drawing.Color.Silver;
      this.lst.Size = new System.Drawing.Size(800, 155);
      this.lst.TabIndex = 0;
      this.lst.RowFocusChanged += new BinaryComponents.SuperList.ListControl.RowFocusChangedEventArgsHandler(this.lst_RowFocusChanged);
      this.lst.RowDoubleClicked += new System.EventHandler(this.lst_RowDoubleClicked);
      this.lst.MouseClickedCell += new BinaryComponents.SuperList.ListControl.CellMouseClickedEventArgsHandler(this.lst_MouseClickedCell);
      this.lst.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lst_MouseUp);
      // 
      // dockManager
      // 
      this.dockManager.HostContainerControl = this;
      // 
      // twMessage
      // 
      this.twMessage.Controls.Add(this.txtMessage);
      this.twMessage.Dock = System.Windows.Forms.DockStyle.Fill;
      this.twMessage.DockedSize = new System.Drawing.Size(218, 242);
      this.twMessage.DockManager = this.dockManager;
      this.twMessage.Image = global::ServerManager.Lib.Properties.Resources.message;
      this.twMessage.Key = "twMessage";
      this.twMessage.Location = new System.Drawing.Point(0, 0);
      this.twMessage.Name = "twMessage";
      this.twMessage.Size = new System.Drawing.Size(800, 200);
      this.twMessage.TabIndex = 1;
      this.twMessage.Text = "Message";
      this.twMessage.Closed += new ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventHandler(this.twMessage_Closed);
      // 
      // txtMessage
      // 
      this.txtMessage.BackColor = System.Drawing.SystemColors.Window;
      this.txtMessage.Dock = System.Windows.Forms.DockStyle.Fill;
      this.txtMessage.Location = new System.Drawing.Point(0, 0);
      this.txtMessage.Multiline = true;
      this.txtMessage.Name = "txtMessage";
      this.txtMessage.ReadOnly = true;
      this.txtMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.txtMessage.Size = new System.Drawing.Size(800, 200);
      this.txtMessage.TabIndex = 2;
      // 
      // twNotes
      // 
      this.twNotes.Controls.Add(this.pnlNotes);
      this.twNotes.Dock = System.Windows.Forms.DockStyle.Fill;
      this.twNotes.DockedSize = new System.Drawing.Size(218, 242);
      this.twNotes.DockManager = this.dockManager;
      this.twNotes.Image = global::ServerManager.Lib.Properties.Resources.notes;
      this.twNotes.Key = "twNotes";
      this.twNotes.Location = new System.Drawing.Point(0, 0);
      this.twNotes.Name = "twNotes";
      this.twNotes.Size = new System.Drawing.Size(800, 200);
      this.twNotes.TabIndex = 0;
      this.twNotes.Text = "Notes";
      this.twNotes.Closed += new ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventHandler(this.twNotes_Closed);
      // 
      // pnlNotes
      // 
      this.pnlNotes.Controls.Add(this.txtNotes);
      this.pnlNotes.Controls.Add(this.toolbarNotes);
      this.pnlNotes.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pnlNotes.Location = new System.Drawing.Point(0, 0);
      this.pnlNotes.Name = "pnlNotes";
      this.pnlNotes.Size = new System.Drawing.Size(800, 200);
      this.pnlNotes.TabIndex = 9;
      // 
      // txtNotes
      // 
      this.txtNotes.Dock = System.Windows.Forms.DockStyle.Fill;
      this.txtNotes.Location = new System.Drawing.Point(0, 25);
      this.txtNotes.Multiline = true;
      this.txtNotes.Name = "txtNotes";
      this.txtNotes.Size = new System.Drawing.Size(800, 175);
      this.txtNotes.TabIndex = 1;
      // 
      // toolbarNotes
      // 
      this.toolbarNotes.BarManager = this.ctrlBarManager;
      this.toolbarNotes.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            barFileSaveNotesLink});
      this.toolbarNotes.Dock = System.Windows.Forms.DockStyle.Top;
      this.toolbarNotes.Location = new System.Drawing.Point(0, 0);
      this.toolbarNotes.Name = "toolbarNotes";
      this.toolbarNotes.Size = new System.Drawing.Size(800, 25);
      this.toolbarNotes.TabIndex = 0;
      this.toolbarNotes.Text = "Notes";
      // 
      // barDockArea1
      // 
      this.barDockArea1.BarManager = this.ctrlBarManager;
      this.barDockArea1.Dock = System.Windows.Forms.DockStyle.Left;
      this.barDockArea1.Location = new System.Drawing.Point(0, 0);
      this.barDockArea1.Name = "barDockArea1";
      this.barDockArea1.Size = new System.Drawing.Size(0, 600);
      this.barDockArea1.TabIndex = 9;
      this.barDockArea1.TabStop = false;
      // 
      // barDockArea2
      // 
      this.barDockArea2.BarManager = this.ctrlBarManager;
      this.barDockArea2.Dock = System.Windows.Forms.DockStyle.Top;
      this.barDockArea2.Location = new System.Drawing.Point(0, 0);
      this.barDockArea2.Name = "barDockArea2";
      this.barDockArea2.Size = new System.Drawing.Size(800, 0);
      this.barDockArea2.TabIndex = 10;
      this.barDockArea2.TabStop = false;
      // 
      // barDockArea3
      // 
      this.barDockArea3.BarManager = this.ctrlBarManager;
      this.barDockArea3.Dock = System.Windows.Forms.DockStyle.Right;
      this.barDockArea3.Location = new System.Drawing.Point(800, 0);
      this.barDockArea3.Name = "barDockArea3";
      this.barDockArea3.Size = new System.Drawing.Size(0, 600);
      this.barDockArea3.TabIndex = 11;
      this.barDockArea3.TabStop = false;
      // 
      // barDockArea4
      // 
      this.barDockArea4.BarManager = this.ctrlBarManager;
      this.barDockArea4.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.barDockArea4.Location = new System.Drawing.Point(0, 600);
      this.barDockArea4.Name = "barDockArea4";
      this.barDockArea4.Size = new System.Drawing.Size(800, 0);
      this.barDockArea4.TabIndex = 12;
      this.barDockArea4.TabStop = false;
      // 
      // statusStrip
      // 
      this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsReadStatus,
            this.tsComputerCount,
            this.tsLogCount,
            this.tsEntryCount});
      this.statusStrip.Location = new System.Drawing.Point(0, 578);
      this.statusStrip.Name = "statusStrip";
      this.statusStrip.Size = new System.Drawing.Size(800, 22);
      this.statusStrip.TabIndex = 3;
      // 
      // tsReadStatus
      // 
      this.tsReadStatus.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
      this.tsReadStatus.Name = "tsReadStatus";
      this.tsReadStatus.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
      this.tsReadStatus.Size = new System.Drawing.Size(618, 17);
      this.tsReadStatus.Spring = true;
      this.tsReadStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // tsComputerCount
      // 
      this.tsComputerCount.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
      this.tsComputerCount.Name = "tsComputerCount";
      this.tsComputerCount.Size = new System.Drawing.Size(72, 17);
      this.tsComputerCount.Text = "0 Computers";
      // 
      // tsLogCount
      // 
      this.tsLogCount.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
      this.tsLogCount.Name = "tsLogCount";
      this.tsLogCount.Size = new System.Drawing.Size(42, 17);
      this.tsLogCount.Text = "0 Logs";
      // 
      // tsEntryCount
      // 
      this.tsEntryCount.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
      this.tsEntryCount.Name = "tsEntryCount";
      this.tsEntryCount.Size = new System.Drawing.Size(53, 17);
      this.tsEntryCount.Text = "0 Entries";
      // 
      // pnlMergeInfo
      // 
      this.pnlMergeInfo.Controls.Add(this.txtMergeInfo);
      this.pnlMergeInfo.Dock = System.Windows.Forms.DockStyle.Top;
      this.pnlMergeInfo.Location = new System.Drawing.Point(0, 96);
      this.pnlMergeInfo.Name = "pnlMergeInfo";
      this.pnlMergeInfo.Padding = new System.Windows.Forms.Padding(4);
      this.pnlMergeInfo.Size = new System.Drawing.Size(800, 48);
      this.pnlMergeInfo.TabIndex = 5;
      this.pnlMergeInfo.Visible = false;
      // 
      // txtMergeInfo
      // 
      this.txtMergeInfo.Dock = System.Windows.Forms.DockStyle.Fill;
      this.txtMergeInfo.Location = new System.Drawing.Point(4, 4);
      this.txtMergeInfo.Multiline = true;
      this.txtMergeInfo.Name = "txtMergeInfo";
      this.txtMergeInfo.ReadOnly = true;
      this.txtMergeInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.txtMergeInfo.Size = new System.Drawing.Size(792, 40);
      this.txtMergeInfo.TabIndex = 0;
      // 
      // splitter
      // 
      this.splitter.Dock = System.Windows.Forms.DockStyle.Top;
      this.splitter.Location = new System.Drawing.Point(0, 144);
      this.splitter.Name = "splitter";
      this.splitter.Size = new System.Drawing.Size(800, 8);
      this.splitter.TabIndex = 6;
      this.splitter.TabStop = false;
      this.splitter.Visible = false;
      // 
      // toolWindowContainer1
      // 
      this.toolWindowContainer1.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.toolWindowContainer1.DockManager = this.dockManager;
      this.toolWindowContainer1.Location = new System.Drawing.Point(0, 332);
      this.toolWindowContainer1.Name = "toolWindowContainer1";
      this.toolWindowContainer1.Size = new System.Drawing.Size(800, 246);
      this.toolWindowContainer1.TabIndex = 16;
      this.toolWindowContainer1.Controls.Add(this.twMessage);
      this.toolWindowContainer1.Controls.Add(this.twNotes);
      // 
      // toolBar1
      // 
      this.toolBar1.BarManager = this.ctrlBarManager;
      barEditFindLink.BeginAGroup = true;
      barFilterInformationLink.BeginAGroup = true;
      barFilterConfigureFiltersLink.BeginAGroup = true;
      toolBarFollowUpLink2.BeginAGroup = true;
      barFileExportLink2.BeginAGroup = true;
      this.toolBar1.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            barViewMessagePreviewLink,
            barViewMessageLink,
            barViewNotesLink,
            barEditFindLink,
            barEditFindNextLink,
            barEditCopyLink2,
            barFilterInformationLink,
            barFilterWarningLink,
            barFilterErrorLink,
            barFilterConfigureFiltersLink,
            toolBarFollowUpLink2,
            toolBarFlagCompleteLink2,
            toolBarClearFlagLink2,
            barFileExportLink2,
            barFilePrintLink2,
            barFileEmailLink2});
      this.toolBar1.Dock = System.Windows.Forms.DockStyle.Top;
      this.toolBar1.Location = new System.Drawing.Point(0, 152);
      this.toolBar1.Name = "toolBar1";
      this.toolBar1.Size = new System.Drawing.Size(800, 25);
      this.toolBar1.TabIndex = 7;
      this.toolBar1.Text = "toolBar1";
      // 
      // lc
      // 
      this.lc.Active = false;
      this.lc.ActiveColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
      this.lc.Color = System.Drawing.Color.DarkGray;
      this.lc.Dock = System.Windows.Forms.DockStyle.Left;
      this.lc.InnerCircleRadius = 5;
      this.lc.Location = new System.Drawing.Point(0, 0);
      this.lc.Name = "lc";
      this.lc.NumberSpoke = 12;
      this.lc.OuterCircleRadius = 11;
      this.lc.RotationSpeed = 100;
      this.lc.Size = new System.Drawing.Size(32, 32);
      this.lc.SpokeThickness = 2;
      this.lc.StylePreset = ServerManager.Lib.Forms.LoadingCircle.StylePresets.MacOSX;
      // 
      // SyslogReportCtrl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.lst);
      this.Controls.Add(this.toolBar1);
      this.Controls.Add(this.splitter);
      this.Controls.Add(this.pnlMergeInfo);
      this.Controls.Add(this.pnlHdr);
      this.Controls.Add(this.toolWindowContainer1);
      this.Controls.Add(this.statusStrip);
      this.Controls.Add(this.barDockArea3);
      this.Controls.Add(this.barDockArea1);
      this.Controls.Add(this.barDockArea4);
      this.Controls.Add(this.barDockArea2);
      this.Image = global::ServerManager.Lib.Properties.Resources.log_view;
      this.Name = "SyslogReportCtrl";
      this.Size = new System.Drawing.Size(800, 600);
      this.Title = "Consolidated Syslog";
      this.Controls.SetChildIndex(this.barDockArea2, 0);
      this.Controls.SetChildIndex(this.barDockArea4, 0);
      this.Controls.SetChildIndex(this.barDockArea1, 0);
      this.Controls.SetChildIndex(this.barDockArea3, 0);
      this.Controls.SetChildIndex(this.statusStrip, 0);
      this.Controls.SetChildIndex(this.toolWindowContainer1, 0);
      this.Controls.SetChildIndex(this.pnlHdr, 0);
      this.Controls.SetChildIndex(this.pnlMergeInfo, 0);
      this.Controls.SetChildIndex(this.splitter, 0);
      this.Controls.SetChildIndex(this.toolBar1, 0);
      this.Controls.SetChildIndex(this.lst, 0);
      ((System.ComponentModel.ISupportInitialize)(this.ctrlBarManager)).EndInit();
      this.pnlHdr.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.dockManager)).EndInit();
      this.twMessage.ResumeLayout(false);
      this.twMessage.PerformLayout();
      this.twNotes.ResumeLayout(false);
      this.pnlNotes.ResumeLayout(false);
      this.pnlNotes.PerformLayout();
      this.statusStrip.ResumeLayout(false);
      this.statusStrip.PerformLayout();
      this.pnlMergeInfo.ResumeLayout(false);
      this.pnlMergeInfo.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    /// <summary>
    /// Used with BeginInvoke to send the observer callbacks again on the UI thread.
    /// </summary>
    private delegate void OnStatusReceivedDelegate(SyslogOutputData outputData);
    private delegate void OnLogMessageReceivedDelegate(FunctionLogMessage logMessage);

  }
}
