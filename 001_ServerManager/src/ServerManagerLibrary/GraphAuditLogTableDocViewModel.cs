/*
 * Drives a paged table view of graph audit log entries for one repository log. The constructor
 * sets paging and feature switches from the viewer options, then calls OnReconnected. That call
 * looks up a template id for the log without waiting, stores it with the host id in keyIds, and
 * then loads the first page. Download and Edit refuse to run until that pair holds a nonzero
 * template id. The three flag methods send the selected row ids with a flag type through
 * MainViewModel, then set the same flag on each selected row.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using XPlatformShared.Data;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary {
  public class GraphAuditLogTableDocViewModel : BaseGraphAuditLogTableDocViewModel, IKeyParameters, IFlagViewModel {
    private readonly LogRepositoryLogViewModel logVM;

    /// <summary>
    /// Holds {host id, template id} once the lookup finishes. It stays null while the lookup is
    /// pending or when the host id is not positive, so GetKeyParameters can return null.
    /// </summary>
    private uint[] keyIds = null;

    /// <summary>
    /// Each read of these command properties builds a new command object.
    /// </summary>
    public ICommand DownloadCommand {
      get {
        return new AsyncCommand(new Func<Task>(Download));
      }
    }

    public ICommand DataCommand { 
      get {
        return new Command(new Action<object>(DataProperties));
      }
    }

    public ICommand ExploreCommand {
      get {
        return new Command(new Action<object>(Explore));
      }
    }

    public ICommand EditCommand {
      get {
        return new Command(new Action<object>(Edit));
      }
    }

    public bool IsEditEnabled {
      get {
        return true;
      }
    }

    public GraphAuditLogTableDocViewModel(LogRepositoryLogViewModel logVM, LogViewerOptionsViewModel optionsVM) : base(optionsVM) {
      this.logVM = logVM;
      PageCollectionVM.Name = logVM.ToString();
      // The page size counts days or entries, depending on IsDaysPerPage.
      PageCollectionVM.PageSize = optionsVM.IsDaysPerPage ? optionsVM.DaysPerPage : optionsVM.EntriesPerPage;
      HostModel = logVM.HostModel;
      Title = string.Format("{0} - {1}", logVM, Resources.GRAPH_AUDIT_LOG_CONSOLIDATION_VIEWER);
      IsExploreable = true;
      IsEditable = true;
      IsDownloadEnabled = true;
      IsMessagePreviewSupported = false;
      IsHideDuplicatesSupported = false;
      // The key lookup starts without being awaited, so keyIds is still null when the constructor
      // returns.
      OnReconnected();
    }

    ~GraphAuditLogTableDocViewModel() {

    }

    public uint[] GetKeyParameters() {
      return keyIds;
    }

    public string DetailTitle {
      get {
        return Resources.GRAPH_AUDIT_LOG_CONSOLIDATION_VIEWER;
      }
    }

    public string DetailSubTitle {
      get {
        return logVM.ToString();
      }
    }

    public bool IsFor(LogRepositoryLogViewModel model) {
      return logVM.Equals(model);
    }

    public override void OnReconnected() {
      GetKeyIds().FireAndForget(null);
    }

    private async Task GetKeyIds() {
      // A call made while a lookup is pending returns here without loading a page.
      if (IsWaitingForResult) {
        return;
      }
      IsWaitingForResult = true;
      try {
        if (HostModel.Id > 0) {
          await GetTemplateIdFromLogName();
        }
      }
      finally {
        IsWaitingForResult = false;
      }
      // Runs after the wait flag is cleared, even when the host id was 0 and keyIds stayed null.
      await FirstPage();
    }

    protected override Task<TableReadResponse> ReadLogEntries(GraphAuditLogReaderParams readerParams) {
      return MainViewModel.Instance.GetGraphAuditLogTable(logVM.DataProviderModel, HostModel, logVM.Model.Log, readerParams, OnProgress);
    }

    private async Task Download() {
      if (keyIds == null || keyIds.Length != 2 || keyIds[1] == 0) {
        throw new Exception(Resources.LOG_CONSOLIDATION_TEMPLATE_NOT_FOUND);
      }
      try {
        // A second invocation during a download clears the flag and requests cancellation for this
        // document instead. The finally block resets the flag in both cases.
        if (!IsDownloading) {
          IsDownloading = true;
          await MainViewModel.Instance.DownloadLog(logVM, OnProgress);
          // Refreshes only if the download call returned without throwing.
          await RefreshAsync();
        }
        else {
          IsDownloading = false;
          await MainViewModel.Instance.Cancel(this);
        }
      }
      finally {
        IsDownloading = false;
      }
    }

    private void Edit(object sender) {
      if (keyIds == null || keyIds.Length != 2 || keyIds[1] == 0) {
        throw new Exception(Resources.LOG_CONSOLIDATION_TEMPLATE_NOT_FOUND);
      }
      if (keyIds.Length == 2) {
        uint templateId = keyIds[1];
        // If no template model matches the id, nothing is opened.
        var templateModel = MainViewModel.Instance.TemplateVMs.GetObjectModel(templateId);
        if (templateModel != null) {
          MainViewModel.Instance.ViewDoc(templateModel);
        }
      }
    }

    private void Explore(object sender) {
      ExploreAsync().FireAndForget(null);
    }

    private async Task ExploreAsync() {
      await MainViewModel.Instance.ViewHistory(logVM);
    }

    private void DataProperties(object sender) {
      MainViewModel.Instance.ViewDetail(logVM);
    }

    private async Task GetTemplateIdFromLogName() {
      var templateId = await MainViewModel.Instance.GetTemplatelId(logVM);
      // The host id goes first and the template id at index 1, which is the layout Download and
      // Edit check.
      keyIds = new uint[] { HostModel.Id, templateId };
    }

    public override async Task Flag() {
      await MainViewModel.Instance.Flag(logVM.Model, GetSelectedIds(), FlagTypes.Verified);
      // Rows change only after the Flag call completes. If it throws, the rows keep their old
      // flags.
      foreach (DataRowViewModel selected in SelectedItems) {
        selected.Flag = FlagTypes.Verified;
        DataTable.SetFlag<ILogDataRowViewModel>(ItemVMs, (ILogDataRowViewModel)selected);
      }
    }

    public override async Task FlagComplete() {
      await MainViewModel.Instance.Flag(logVM.Model, GetSelectedIds(), FlagTypes.Reviewed);
      foreach (DataRowViewModel selected in SelectedItems) {
        selected.Flag = FlagTypes.Reviewed;
        DataTable.SetFlag<ILogDataRowViewModel>(ItemVMs, (ILogDataRowViewModel)selected);
      }
    }

    public override async Task FlagClear() {
      await MainViewModel.Instance.Flag(logVM.Model, GetSelectedIds(), FlagTypes.None);
      foreach (DataRowViewModel selected in SelectedItems) {
        selected.Flag = FlagTypes.None;
        DataTable.SetFlag<ILogDataRowViewModel>(ItemVMs, (ILogDataRowViewModel)selected);
      }
    }
  }
}
