/*
 * Actions tab shared by one or several executable models. The first InitializationComplete builds
 * one SelectActionsViewModel for each event: start, complete, error, trigger, critical, recover
 * and trigger-recover. Each is fed the matching action id model from every selected model, and an
 * ActionRulesViewModel is built over all their rule models. Later calls only re-run
 * InitializationComplete on the seven selectors. The display flags are read during that first
 * call, so they must be set before it.
 */
using System.Collections.Generic;
using System.Linq;

namespace ServerManagerLibrary {
    public class ActionsTabViewModel : TabItemViewModel {
        /// <summary>
        /// The list constructor keeps the caller's list as is.
        /// </summary>
        public List<BaseExecutableModel> Models { get; private set; }

        public SelectActionsViewModel OnStartVM { get; set; }
        public SelectActionsViewModel OnCompleteVM { get; set; }
        public SelectActionsViewModel OnErrorVM { get; set; }
        public SelectActionsViewModel OnTriggerVM { get; set; }
        public SelectActionsViewModel OnCriticalVM { get; set; }
        public SelectActionsViewModel OnRecoverVM { get; set; }
        public SelectActionsViewModel OnTriggerRecoverVM { get; set; }
        public ActionRulesViewModel ActionRulesVM { get; set; }

        public ActionsTabViewModel(BaseExecutableModel model) : base(Resources.ACTIONS, null) {
            Models = new List<BaseExecutableModel> { model };
        }

        public ActionsTabViewModel(List<BaseExecutableModel> models) : base(Resources.ACTIONS, null) {
            Models = models;
        }

        /// <summary>
        /// Null-conditional calls cover a tab disposed before its first InitializationComplete,
        /// when no child exists; children are released before the base.
        /// </summary>
        public override void Dispose() {
            OnStartVM?.Dispose();
            OnCompleteVM?.Dispose();
            OnErrorVM?.Dispose();
            OnTriggerVM?.Dispose();
            OnCriticalVM?.Dispose();
            OnRecoverVM?.Dispose();
            OnTriggerRecoverVM?.Dispose();
            ActionRulesVM?.Dispose();
            base.Dispose();
        }

        public override void InitializationComplete() {
            // When not yet initialized, the base runs first and each child is created and
            // announced in turn. Otherwise the existing selectors are re-initialized.
            if(!Initialized) {
                base.InitializationComplete();

                var onStartIds = Models.Select(i => i.OnStartActionIdsModel).ToList();
                OnStartVM = new SelectActionsViewModel(onStartIds, "InfoImageLabelStyle", Resources.ACTIONS_ON_START);
                NotifyPropertyChanged("OnStartVM");

                var onCompleteIds = Models.Select(i => i.OnCompleteActionIdsModel).ToList();
                OnCompleteVM = new SelectActionsViewModel(onCompleteIds, "InfoImageLabelStyle", Resources.ACTIONS_ON_COMPLETE);
                NotifyPropertyChanged("OnCompleteVM");

                var onErrorIds = Models.Select(i => i.OnErrorActionIdsModel).ToList();
                OnErrorVM = new SelectActionsViewModel(onErrorIds, "ErrorImageLabelStyle", Resources.ACTIONS_ON_ERROR);
                NotifyPropertyChanged("OnErrorVM");

                var onTriggerIds = Models.Select(i => i.OnTriggerActionIdsModel).ToList();
                // Enabled state comes only from Models[0], so with a mixed selection the first
                // model decides; Models must hold at least one entry.
                OnTriggerVM = new SelectActionsViewModel(onTriggerIds, "NoticeImageLabelStyle", Resources.ACTIONS_ON_TRIGGER) { IsEnabled = Models[0].SupportsWarningTrigger };
                NotifyPropertyChanged("OnTriggerVM");

                var onCriticalIds = Models.Select(i => i.OnCriticalActionIdsModel).ToList();
                OnCriticalVM = new SelectActionsViewModel(onCriticalIds, "CriticalImageLabelStyle", Resources.ACTIONS_ON_CRITICAL) { IsEnabled = Models[0].SupportsCriticalTrigger };
                NotifyPropertyChanged("OnCriticalVM");

                var onRecoverIds = Models.Select(i => i.OnRecoverActionIdsModel).ToList();
                OnRecoverVM = new SelectActionsViewModel(onRecoverIds, "InfoImageLabelStyle", Resources.ACTIONS_ON_RECOVER);
                NotifyPropertyChanged("OnRecoverVM");

                var onTriggerRecoverIds = Models.Select(i => i.OnTriggerRecoverActionIdsModel).ToList();
                OnTriggerRecoverVM = new SelectActionsViewModel(onTriggerRecoverIds, "InfoImageLabelStyle", Resources.ACTIONS_ON_TRIGGER_RECOVER) { IsEnabled = Models[0].SupportsRecoveryTrigger };
                NotifyPropertyChanged("OnTriggerRecoverVM");

                var actionRulesModels = Models.Select(i => i.ActionRulesModel).ToList();
                // The flag is copied once here; changing this tab's flag afterwards does not reach
                // ActionRulesVM.
                ActionRulesVM = new ActionRulesViewModel(actionRulesModels) { DisplayOnlyFireWhenSiblingsAreOK = DisplayOnlyFireWhenSiblingsAreOK };
                NotifyPropertyChanged("ActionRulesVM");
            } else {
                // ActionRulesVM is not re-initialized on this path.
                OnStartVM.InitializationComplete();
                OnCompleteVM.InitializationComplete();
                OnErrorVM.InitializationComplete();
                OnTriggerVM.InitializationComplete();
                OnCriticalVM.InitializationComplete();
                OnRecoverVM.InitializationComplete();
                OnTriggerRecoverVM.InitializationComplete();
            }
        }

        public bool DisplayOnlyFireWhenSiblingsAreOK { get; set; }
        public bool DisplayDropEmptyReports { get; set; }
        /// <summary>
        /// Only the models that are ReportModel are changed; e.g. with three models of which one is
        /// a report, only that one is updated, yet the notification is still raised. Null is
        /// ignored.
        /// </summary>
        public bool? DropEmptyReports {
            set {
                if(!value.HasValue) {
                    return;
                }
                foreach(var model in Models) {
                    var reportModel = model as ReportModel;
                    if(reportModel != null) {
                        reportModel.DropEmptyReports = value.Value;
                    }
                }
                OnPropertyChanged("DropEmptyReports");
            }
        }
    }
}
