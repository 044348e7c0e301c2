/*
 * Lets one or several transfer-rate monitor models be edited together, with every edited value
 * written into each model in Models. InitializationComplete runs once, guarded by Initialized. It
 * selects the first listed host, builds local pickers for the upload source and download
 * destination, and wraps each model's warning and critical thresholds in threshold view models.
 * The upload-destination and download-source pickers take the selected host model, so they are
 * rebuilt or cleared whenever SelectedId changes. Path changes in any picker flow through the
 * setter-only properties into all models, and Test checks the input, runs the test against the
 * selected host and may offer to add that host to the selected hosts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public class TRMonitorTabViewModel : BaseTemplateProperitesTabItemViewModel<TRMonitorModel>, ITemplateTestPropertiesViewModel
    {
        #region Properties
        public override string HelpTopic { get => "Template Network Speed Monitor"; }
        /// <summary>
        /// A new four-entry array is built on every read, pairing each encryption mode with its
        /// display text; None uses the general Resources.NONE text.
        /// </summary>
        public PolymorphicType<TREncryptionMode>[] EncryptionModeTypes { get => new PolymorphicType<TREncryptionMode>[]
        {
            new PolymorphicType<TREncryptionMode>(TREncryptionMode.Auto, Resources.TEMPLATE_TR_MONITOR_ENCRYPTION_MODE_AUTO),
            new PolymorphicType<TREncryptionMode>(TREncryptionMode.Explicit, Resources.TEMPLATE_TR_MONITOR_ENCRYPTION_MODE_EXPLICIT),
            new PolymorphicType<TREncryptionMode>(TREncryptionMode.Implicit, Resources.TEMPLATE_TR_MONITOR_ENCRYPTION_MODE_IMPLICIT),
            new PolymorphicType<TREncryptionMode>(TREncryptionMode.None, Resources.NONE),
        }; }
        /// <summary>
        /// SelectUploadFileVM and SelectDownloadDirectoryVM are created with a null host in
        /// InitializationComplete, while SelectUploadDirectoryVM and SelectDownloadFileVM follow
        /// the selected host, so any of the four can be null.
        /// </summary>
        public SelectFileViewModel SelectUploadFileVM { get; private set; }
        public SelectFileViewModel SelectUploadDirectoryVM { get; private set; }
        public SelectFileViewModel SelectDownloadFileVM { get; private set; }
        public SelectFileViewModel SelectDownloadDirectoryVM { get; private set; }
        /// <summary>
        /// Both threshold view models stay null until InitializationComplete fills them from the
        /// models' threshold objects.
        /// </summary>
        public TRThresholdViewModel WarningThresholdVM { get; private set; }
        public TRThresholdViewModel CriticalThresholdVM { get; private set; }
        #endregion
        public TRMonitorTabViewModel(ITemplateViewModel parentVM, TemplateModel templateModel, TRMonitorModel model) : base(Resources.OPTIONS, parentVM, templateModel, model)
        {
        }
        public TRMonitorTabViewModel(ITemplateViewModel parentVM, List<TemplateModel> templateModels, List<TRMonitorModel> models) : base(Resources.OPTIONS, parentVM, templateModels, models)
        {
        }
        #region Destructor
        ~TRMonitorTabViewModel()
        {
        }
        #endregion
        #region Functions
        /// <summary>
        /// The null-conditional calls are needed because each picker may never have been built, or
        /// may have been cleared when the host selection became null.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            SelectUploadFileVM?.Dispose();
            SelectUploadDirectoryVM?.Dispose();
            SelectDownloadFileVM?.Dispose();
            SelectDownloadDirectoryVM?.Dispose();
        }
        public override bool DisplayHost
        {
            get => false;
        }
        public override void InitializationComplete()
        {
            if (!Initialized)
            {
                base.InitializationComplete();
                // Preselects the first listed host when the list is not empty;
                // OnSelectHostVMPropertyChanged reacts to a SelectedId change by building the
                // host-bound pickers.
                if (ISelectHostsVM.SelectHostsVM.ItemVMs.Count > 0)
                { SelectHostVM.SelectedId = ISelectHostsVM.SelectHostsVM.ItemVMs[0].Id; }
                // The starting path comes from Models[0] only, so this needs at least one model;
                // when several models differ, the first model's value is shown.
                SelectUploadFileVM = new SelectFileViewModel(null) { FileSelectionMode = FileSelectionModeTypes.File, Title=Resources.TEMPLATE_TR_MONITOR_SELECT_FILE_TO_UPLOAD, Path = Models[0].UploadSourceFilePath };
                // Only "Path" changes are copied, and they go through UploadSourceFilePath, which
                // writes the path into every model and ignores null.
                SelectUploadFileVM.PropertyChanged += delegate (object sender, PropertyChangedEventArgs args) { if (args.PropertyName == "Path") { UploadSourceFilePath = SelectUploadFileVM.Path; } };
                NotifyPropertyChanged(nameof(SelectUploadFileVM));
                SelectDownloadDirectoryVM = new SelectFileViewModel(null) { FileSelectionMode = FileSelectionModeTypes.All, Title = Resources.TEMPLATE_TR_MONITOR_SELECT_PATH_TO_DOWNLOAD, Path = Models[0].DestinationDownloadPath };
                SelectDownloadDirectoryVM.PropertyChanged += delegate (object sender, PropertyChangedEventArgs args) { if (args.PropertyName == "Path") { DestinationDownloadPath = SelectDownloadDirectoryVM.Path; } };
                NotifyPropertyChanged(nameof(SelectDownloadDirectoryVM));
                // One threshold is taken from each model, in the order of Models, so a single view
                // model edits the same threshold across all of them; the second constructor
                // argument is false here and true for the critical one.
                var thresholds = new List<TransferRateThresholdModel>();
                foreach (var model in Models)
                { thresholds.Add(model.WarningThresholdModel); }
                WarningThresholdVM = new TRThresholdViewModel(thresholds, false);
                NotifyPropertyChanged(nameof(WarningThresholdVM));
                thresholds = new List<TransferRateThresholdModel>();
                foreach (var model in Models)
                { thresholds.Add(model.CriticalThresholdModel); }
                CriticalThresholdVM = new TRThresholdViewModel(thresholds, true);
                NotifyPropertyChanged(nameof(CriticalThresholdVM));
            }
        }
        /// <summary>
        /// Base handling runs first, and only a SelectedId change rebuilds the pickers.
        /// </summary>
        public override void OnSelectHostVMPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnSelectHostVMPropertyChanged(sender, e);
            if (e.PropertyName == "SelectedId")
            {
                var hostModel = SelectHostVM.SelectedModel;
                if (hostModel != null)
                {
                    // This guard protects the Models[0] reads below, which seed the new pickers'
                    // paths.
                    if (Models.Count > 0)
                    {
                        // The previous picker is disposed before being replaced so that a picker
                        // tied to the old host does not stay alive next to the new one.
                        SelectUploadDirectoryVM?.Dispose();
                        SelectUploadDirectoryVM = new SelectFileViewModel(hostModel) { FileSelectionMode = FileSelectionModeTypes.All, Title=Resources.TEMPLATE_TR_MONITOR_SELECT_PATH_TO_UPLOAD, Path = Models[0].DestinationUploadPath };
                        SelectUploadDirectoryVM.PropertyChanged += delegate (object _sender, PropertyChangedEventArgs args) { if (args.PropertyName == "Path") { DestinationUploadPath = SelectUploadDirectoryVM.Path; } };
                        NotifyPropertyChanged(nameof(SelectUploadDirectoryVM));
                        SelectDownloadFileVM?.Dispose();
                        SelectDownloadFileVM = new SelectFileViewModel(hostModel) { FileSelectionMode = FileSelectionModeTypes.File , Title = Resources.TEMPLATE_TR_MONITOR_SELECT_FILE_TO_DOWNLOAD, Path = Models[0].DownloadSourceFilePath };
                        SelectDownloadFileVM.PropertyChanged += delegate (object _sender, PropertyChangedEventArgs args) { if (args.PropertyName == "Path") { DownloadSourceFilePath = SelectDownloadFileVM.Path; } };
                        NotifyPropertyChanged(nameof(SelectDownloadFileVM));
                    }
                }
                else
                {
                    // With no host selected, the host-bound pickers are disposed, set to null and
                    // announced so bindings drop them.
                    SelectUploadDirectoryVM?.Dispose();
                    SelectUploadDirectoryVM = null;
                    NotifyPropertyChanged(nameof(SelectUploadDirectoryVM));
                    SelectDownloadFileVM?.Dispose();
                    SelectDownloadFileVM = null;
                    NotifyPropertyChanged(nameof(SelectDownloadFileVM));
                }
            }
        }
        #endregion
        #region Function Properties
        /// <summary>
        /// Write-only and tri-state: null is ignored. Otherwise only models whose value differs are
        /// assigned, yet the change notice is raised every time. Example: with two models holding
        /// true and false, setting true writes only the second model.
        /// </summary>
        public bool? IsUpload
        {
            set
            {
                if (value == null)
                { return; }
                foreach (var model in Models)
                {
                    if (model.IsUpload != value)
                    { model.IsUpload = value.Value; }
                }
                OnPropertyChanged(nameof(IsUpload));
            }
        }
        /// <summary>
        /// Same pattern for a string: null is skipped, but an empty string is not null and is
        /// written to every model that holds a different value.
        /// </summary>
        public string UploadSourceFilePath
        {
            set
            {
                if (value == null)
                { return; }
                foreach (var model in Models)
                {
                    if (model.UploadSourceFilePath != value)
                    { model.UploadSourceFilePath = value; }
                }
                OnPropertyChanged(nameof(UploadSourceFilePath));
            }
        }
        /// <summary>
        /// Fed by the SelectUploadDirectoryVM Path handler whenever that host-bound picker's path
        /// changes.
        /// </summary>
        public string DestinationUploadPath
        {
            set
            {
                if (value == null)
                { return; }
                foreach (var model in Models)
                {
                    if (model.DestinationUploadPath != value)
                    { model.DestinationUploadPath = value; }
                }
                OnPropertyChanged(nameof(DestinationUploadPath));
            }
        }
        public bool? IsDeleteUploadedFile
        {
            set
            {
                if (value == null)
                { return; }
                foreach (var model in Models)
                {
                    if (model.IsDeleteUploadedFile != value)
                    { model.IsDeleteUploadedFile = value.Value; }
                }
                OnPropertyChanged(nameof(IsDeleteUploadedFile));
            }
        }
        public bool? IsDownload
        {
            set
            {
                if (value == null)
                { return; }
                foreach (var model in Models)
                {
                    if (model.IsDownload != value)
                    { model.IsDownload = value.Value; }
                }
                OnPropertyChanged(nameof(IsDownload));
            }
        }
        /// <summary>
        /// Fed by the SelectDownloadFileVM Path handler, so it only receives values while a host is
        /// selected.
        /// </summary>
        public string DownloadSourceFilePath
        {
            set
            {
                if (value == null)
                { return; }
                foreach (var model in Models)
                {
                    if (model.DownloadSourceFilePath != value)
                    { model.DownloadSourceFilePath = value; }
                }
                OnPropertyChanged(nameof(DownloadSourceFilePath));
            }
        }
        /// <summary>
        /// Fed by the local SelectDownloadDirectoryVM picker, which exists whether or not a host is
        /// selected.
        /// </summary>
        public string DestinationDownloadPath
        {
            set
            {
                if (value == null)
                { return; }
                foreach (var model in Models)
                {
                    if (model.DestinationDownloadPath != value)
                    { model.DestinationDownloadPath = value; }
                }
                OnPropertyChanged(nameof(DestinationDownloadPath));
            }
        }
        public bool? IsDeleteDownloadedFile
        {
            set
            {
                if (value == null)
                { return; }
                foreach (var model in Models)
                {
                    if (model.IsDeleteDownloadedFile != value)
                    { model.IsDeleteDownloadedFile = value.Value; }
                }
                OnPropertyChanged(nameof(IsDeleteDownloadedFile));
            }
        }
        /// <summary>
        /// Errors, including the validation exceptions thrown below, are caught by the outer
        /// handler and shown through Commands.DisplayException rather than passed to the caller.
        /// </summary>
        public override async Task Test()
        {
            try
            {
                // A test already in progress makes this call return at once with no message, so
                // tests never overlap.
                if (IParentVM.IIsWaitingForResultVM.IsWaitingForResult)
                { return; }
                if (!Validate())
                { throw new Exception(Resources.VALIDATION_ERRORS); }
                //Validate Input
                var i_host = SelectHostVM.SelectedModel;
                // Raising errors for "SelectHostVM" flags the host selector before the exception
                // is shown.
                if (i_host is null)
                {
                    RaiseErrorsChanged(this, "SelectHostVM");
                    throw new Exception(Resources.VALIDATION_ERROR_HOST);
                }
                //Perform Test
                IParentVM.IIsWaitingForResultVM.IsWaitingForResult = true;
                // The waiting flag is set only after validation passes, and this finally clears it
                // even when the test throws, so a failed run cannot leave the tab stuck in a
                // waiting state.
                try
                {
                    // The prompt is offered only after a successful test, only when the
                    // selected-hosts model exists and does not already hold this host's Id.
                    if (await Test(i_host))
                    {
                        //Ask user if they want to assign host to selected hosts if not already in list
                        if (ISelectHostsVM.SelectHostsVM.Model != null && !ISelectHostsVM.SelectHostsVM.Model.ContainsId(i_host.Id))
                        {
                            // The host is passed as a key-value pair for display in the question,
                            // and the reply comes back as a bool.
                            var results = Commands.AskQuestionWithKvps(Resources.PROMPT_ASSIGN_HOST_TO_TEMPLATE, new Dictionary<string, object>(){ { Resources.HOST, i_host } });
                            if (results)
                            {
                                // On a yes, the tested host is wrapped in a new HostViewModel and
                                // added to the selected hosts list.
                                var vm = new HostViewModel(null, i_host, false);
                                ISelectHostsVM.SelectHostsVM.Add(vm);
                            }
                        }
                    }
                }
                finally { IParentVM.IIsWaitingForResultVM.IsWaitingForResult = false; }
            }
            catch (Exception e)
            { Commands.DisplayException((e)); }
        }
        #endregion
    }
}
