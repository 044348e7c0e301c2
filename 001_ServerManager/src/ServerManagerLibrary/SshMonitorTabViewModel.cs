/*
 * Template tab that edits the SSH monitor settings of one model or of several at once, copying
 * each value set on it to every entry in Models. InitializationComplete selects the first listed
 * host on its first run and, on every run, builds a fresh CommandsVM over the Commands list of
 * each model. Test checks that a host is selected and that the settings validate. It then hands
 * that host, the first template model and a new cancellation source to the TestScript delegate
 * supplied from outside. Dispose cancels that source and drops the delegate.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ServerManagerLibrary {
    public class SshMonitorTabViewModel : BaseTemplateProperitesTabItemViewModel<SshMonitorModel> {
        #region Variables
        /// <summary>
        /// Created anew for each Test run and kept in this field so Dispose can reach the source of
        /// the latest run.
        /// </summary>
        private CancellationTokenSource cts;
        #endregion Variables

        #region Properties

        public override string HelpTopic { get { return "Template Ssh Monitor"; } }
        public SshCommandCollectionViewModel CommandsVM { get; private set; }
        /// <summary>
        /// Assigned by the owner of the tab; it receives the chosen host, one template and the
        /// cancellation source that Dispose cancels.
        /// </summary>
        public Func<HostModel, TemplateModel, CancellationTokenSource, Task> TestScript { get; set; }
        #endregion Properties

        #region Constructors and Destructors

        public SshMonitorTabViewModel(ITemplateViewModel parentVM, TemplateModel templateModel,
            SshMonitorModel model) : base(Resources.OPTIONS, parentVM, templateModel, model) {
            UseSelectedHost = true;
        }
        public SshMonitorTabViewModel(ITemplateViewModel parentVM, List<TemplateModel> templateModels, List<SshMonitorModel> models)
             : base(Resources.OPTIONS, parentVM, templateModels, models) {
            UseSelectedHost = true;
        }

        public override void Dispose() {
            // Cancelling before the field is cleared lets an awaited TestScript observe its token
            // and stop.
            cts?.Cancel();
            cts = null;
            TestScript = null;
            CommandsVM?.Dispose();
            base.Dispose();
        }

        #endregion Constructors and Destructors

        #region Methods

        public override void InitializationComplete() {
            // Host preselection happens only once, but the command list below is rebuilt on every
            // call.
            if (!Initialized) {
                base.InitializationComplete();

                // Defaults to the first listed host: with hosts A and B, A is selected, and with
                // no hosts SelectedId is left as it was.
                if (ISelectHostsVM.SelectHostsVM.ItemVMs.Count > 0) {
                    SelectHostVM.SelectedId = ISelectHostsVM.SelectHostsVM.ItemVMs[0].Id;
                }
            }
            // Gathers one Commands list per edited model, in Models order, so a single collection
            // view model edits them together.
            var commandModels = new List<ListModel<SshCommandModel>>();
            foreach (var model in Models) {
                commandModels.Add(model.Commands);
            }
            CommandsVM = new SshCommandCollectionViewModel(commandModels);
            NotifyPropertyChanged("CommandsVM");
        }
        /// <summary>
        /// Write-only: a null value is ignored, and any other value is copied to every model before
        /// the change is raised.
        /// </summary>
        public string TerminalName {
            set {
                if (value != null) {
                    foreach (var model in Models) {
                        model.TerminalName = value;
                    }
                    OnPropertyChanged("TerminalName");
                }
            }
        }
        /// <summary>
        /// A null from the view leaves every model untouched; a value such as 80 is unwrapped and
        /// written to each model's Columns.
        /// </summary>
        public uint? Columns {
            set {
                if (value.HasValue) {
                    foreach (var model in Models) {
                        model.Columns = (uint)value;
                    }
                    OnPropertyChanged("Columns");
                }
            }
        }
        public uint? Rows {
            set {
                if (value.HasValue) {
                    foreach (var model in Models) {
                        model.Rows = (uint)value;
                    }
                    OnPropertyChanged("Rows");
                }
            }
        }
        public uint? Width {
            set {
                if (value.HasValue) {
                    foreach (var model in Models) {
                        model.Width = (uint)value;
                    }
                    OnPropertyChanged("Width");
                }
            }
        }
        public uint? Height {
            set {
                if (value.HasValue) {
                    foreach (var model in Models) {
                        model.Height = (uint)value;
                    }
                    OnPropertyChanged("Height");
                }
            }
        }
        /// <summary>
        /// Same pattern as above, but BufferSize and Timeout are stored on every model as plain
        /// int.
        /// </summary>
        public int? BufferSize {
            set {
                if (value.HasValue) {
                    foreach (var model in Models) {
                        model.BufferSize = (int)value;
                    }
                    OnPropertyChanged("BufferSize");
                }
            }
        }
        public int? Timeout {
            set {
                if (value.HasValue) {
                    foreach (var model in Models) {
                        model.Timeout = (int)value;
                    }
                    OnPropertyChanged("Timeout");
                }
            }
        }

        public async override Task Test() {
            // Returns at once while a test is already running, so repeated requests do not start
            // overlapping runs.
            if (IsWaitingForResult)
                return;
            try {
                var selectedHost = SelectHostVM.SelectedModel;
                // Both checks report failure by throwing to the caller, and the finally block
                // still clears the waiting flag.
                if (selectedHost == null)
                    throw new Exception(Resources.VALIDATION_ERROR_HOST);
                if (!Validate())
                    throw new Exception(Resources.VALIDATION_ERRORS);
                IsWaitingForResult = true;
                cts = new CancellationTokenSource();
                // Only the first template model is tested, because the break ends the loop after
                // one awaited call; an empty list tests nothing.
                foreach (var model in TemplateModels) {
                    await TestScript?.Invoke(selectedHost, model, cts);
                    break;
                }
            }
            finally {
                // Runs on success and on every exception alike, so Test can be started again.
                IsWaitingForResult = false;
            }
        }
        #endregion Methods
    }
}
