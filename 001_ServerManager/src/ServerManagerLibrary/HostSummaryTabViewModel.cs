/*
 * Shows a per-host summary grid with one row per template attached to the host, each row built
 * from that template's monitor status. The constructor creates a host view model, registers it
 * with the main view model, and subscribes to monitor state updates and to the host's child add,
 * child delete and property change events; Dispose removes those same subscriptions. RefreshAsync,
 * started from InitializationComplete, clears the rows, requests every template's status at once
 * and applies each result as it arrives. Refresh both forwards a status to existing rows and adds
 * a row for a template that has a result but no row yet. SaveAs fills the shared DataTable with
 * the current rows only for the duration of the write.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using LogViewer;
using XPlatformShared.Data;
using XPlatformShared.Docs;
using XPlatformShared.Parsing;
using XPlatformShared.Protocols;
using XPlatformShared.Tree;
using static LogViewer.Commands;

namespace ServerManagerLibrary;

public class HostSummaryTabViewModel : BaseSummaryTabViewModel, ISaveAs
{
    HostViewModel VM { get; set; }

    public ICommand PropertiesCommand => new Command(Edit);

    public HostSummaryTabViewModel(HostModel model)
        : base(Resources.SUMMARY)
    {

        VM = new HostViewModel(null, model, false);
        MainViewModel.Instance.HostVMs.AddObjectViewModel(VM);

        IsMessagePreviewSupported = true;
        IsMessagePreviewEnabled = true;
        IsMessagePreviewOverridden = true;

        GroupByTitle = Resources.TEMPLATE_SUMMARY_REPORT ?? "";
        DataTable = model.GetDataTable();

        MainViewModel.Instance.MonitorStateUpdatedEvent += Instance_MonitorStateUpdatedEvent;
        VM.PropertyChanged += HostVM_PropertyChanged;
        VM.OnChildAdded += HostVM_OnChildCreated;
        VM.OnChildDeleted += HostVM_OnChildDeleted;
    }

    public override void InitializationComplete()
    {
        if (!Initialized)
        {
            base.InitializationComplete();
            // Not awaited, so initialization returns before any status arrives and rows appear
            // later; FireAndForget is given a null argument.
            RefreshAsync().FireAndForget(null);
        }
    }

    /// <summary>
    /// MainViewModel.Instance holds a reference to this tab through its event, so without this
    /// unsubscribe the tab would stay reachable and keep reacting to updates after disposal.
    /// </summary>
    public override void Dispose()
    {
        MainViewModel.Instance.MonitorStateUpdatedEvent -= Instance_MonitorStateUpdatedEvent;

        VM.PropertyChanged -= HostVM_PropertyChanged;
        VM.OnChildAdded -= HostVM_OnChildCreated;
        VM.OnChildDeleted -= HostVM_OnChildDeleted;

        base.Dispose();
    }

    public override string ImageLargeStyle => "HostDocumentStyle";

    public override void SaveAs(object sender)
    {
        Commands.SaveAs.Invoke(this);
    }

    /// <summary>
    /// The table is emptied before it is filled from ItemVMs and emptied again after the write, so
    /// it holds rows only during this call; the result is whatever MainViewModel.SaveAs returns.
    /// </summary>
    public async Task<int> SaveAs(string fileName)
    {
        DataTableEx dt = DataTable;

        dt.SetExtendedProperty("SummaryReportGroupByTypes", (byte)0);
        dt.Rows.Clear();

        foreach (MonitorDataRowViewModel vm in ItemVMs)
            dt.AddRow(vm.Row);

        PageCollectionModel pageCollectionModel = new()
        {
            Name = VM.Name,
            PageType = LogViewerPageTypes.None,
            TotalEntryCount = dt.Rows.Count
        };

        int ret = await MainViewModel.Instance.SaveAs(dt, pageCollectionModel, fileName);
        dt.Rows.Clear();

        return ret;
    }

    public string DetailTitle => $"{VM.Model.LongDisplay} {Resources.HOST_SUMMARY_TITLE}";

    public string DetailSubTitle => null;

    /// <summary>
    /// Only keys of exactly two ids, host then template, are handled; for example keys {5, 12} with
    /// VM.Id 5 refresh template 12, while keys for any other host are ignored. Refresh is called
    /// once, for the first matching row.
    /// </summary>
    private void Instance_MonitorStateUpdatedEvent(uint[] keyIds, MonitorStatusModel status)
    {
        if (keyIds == null || keyIds.Length != 2)
            return;

        uint hostId = keyIds[0];
        uint templateId = keyIds[1];

        if (hostId != VM.Id)
            return;

        foreach (MonitorDataRowViewModel rowVM in ItemVMs)
        {
            if (rowVM.TemplateVM.Id == templateId)
            {
                Refresh(rowVM.TemplateVM, status);
                break;
            }
        }
    }

    private void HostVM_OnChildCreated(TemplateViewModel templateVM)
    {
        GetStatus(templateVM).FireAndForget(null);
    }

    /// <summary>
    /// Matching rows are collected first and removed afterwards, because removing from ItemVMs
    /// inside its own foreach would break the enumeration; every row for the deleted template is
    /// removed.
    /// </summary>
    private void HostVM_OnChildDeleted(TemplateViewModel templateVM)
    {
        if (ItemVMs == null)
            return;

        List<MonitorDataRowViewModel> removeVMs = new();

        foreach (MonitorDataRowViewModel rowVM in ItemVMs)
        {
            if (rowVM.TemplateVM.Id == templateVM.Id)
                removeVMs.Add(rowVM);
        }

        ItemVMs.RemoveRange(removeVMs);
    }

    private void HostVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // DetailTitle is built from the host's LongDisplay, so a change to the host's Text raises
        // a change for the title.
        if (e.PropertyName == "Text")
            NotifyPropertyChanged(nameof(DetailTitle));
    }

    protected override async Task RefreshAsync()
    {
        // A call made while a refresh is already running returns at once rather than queueing a
        // second refresh.
        if (IsWaitingForResult)
            return;

        IsWaitingForResult = true;

        try
        {
            ItemVMs.Clear();

            // Maps each status task back to its template, because Task.WhenAny returns only the
            // task that finished.
            Dictionary<Task<MonitorStatusModel>, TemplateViewModel> taskDictionary = new();
            List<Task<MonitorStatusModel>> taskList = new();

            foreach (NodeModel node in await MainViewModel.Instance.GetModels(VM.Model))
            {
                if (node.Type == NodeTypes.template)
                {
                    TemplateViewModel templateVM = MainViewModel.Instance.TemplateVMs.GetObjectViewModel(node.Id);

                    if (templateVM != null)
                    {
                        // Each template is given a MonitorModel pairing this host with it before
                        // its status is requested.
                        templateVM.MonitorModel = new MonitorModel(VM.Model, templateVM.Model);
                        taskDictionary.Add(MainViewModel.Instance.GetStatus(templateVM), templateVM);
                    }
                }
            }

            taskList.AddRange(taskDictionary.Keys);

            // Statuses are applied in completion order, so quick templates show up before slow
            // ones. Each pass removes one finished task, so the loop runs once per template.
            // Awaiting a faulted task throws out of the method, skipping OnComplete, while the
            // finally block still clears IsWaitingForResult.
            while (taskList.Count > 0)
            {
                Task<MonitorStatusModel> task = await Task.WhenAny(taskList);
                taskList.Remove(task);

                MonitorStatusModel status = await task;
                TemplateViewModel templateVM = taskDictionary[task];

                if (status != null)
                    Refresh(templateVM, status);
            }

            OnComplete?.Invoke();
        }
        finally
        {
            IsWaitingForResult = false;
        }
    }

    private void Edit(object sender)
    {
        MainViewModel.Instance.ViewDoc(VM);
    }

    /// <summary>
    /// Uses the status already cached on the template if there is one, and only otherwise asks the
    /// main view model for it.
    /// </summary>
    private async Task GetStatus(TemplateViewModel templateVM)
    {
        MonitorStatusModel status;

        if (templateVM.Status != null)
            status = templateVM.Status;
        else
            status = await MainViewModel.Instance.GetStatus(templateVM);

        Refresh(templateVM, status);
    }

    /// <summary>
    /// A null status is ignored. Every row is given the host id, the template id and the status. A
    /// new row is added only when the status carries a ResultModel and no row exists yet for that
    /// template, so a status without a result updates existing rows but never adds one.
    /// SResultModel is dereferenced without a check.
    /// </summary>
    private void Refresh(TemplateViewModel templateVM, MonitorStatusModel status)
    {
        if (status == null)
            return;

        foreach (MonitorDataRowViewModel rowVM in ItemVMs)
            rowVM.OnMonitorStateUpdated(VM.Id, templateVM.Id, status);

        List<MonitorDataRowViewModel> vms = null;

        if (status.SResultModel.ResultModel != null)
        {
            MonitorDataRowViewModel childVM = GetChild(templateVM);

            if (childVM == null)
            {
                vms ??= new List<MonitorDataRowViewModel>();

                vms.Add(MonitorDataRowViewModel.Create(
                    this,
                    DataTable,
                    VM,
                    templateVM,
                    status,
                    status.SResultModel.ResultModel,
                    SummaryReportGroupByTypes.None));
            }
        }

        if (vms != null)
            ItemVMs?.AddRange(vms);

    }

    /// <summary>
    /// Returns the first row whose template id matches, or null if there is none.
    /// </summary>
    private MonitorDataRowViewModel GetChild(TemplateViewModel templateVM)
    {
        foreach (MonitorDataRowViewModel rowVM in ItemVMs)
        {
            if (rowVM.TemplateVM.Id == templateVM.Id)
                return rowVM;
        }

        return null;
    }
}
