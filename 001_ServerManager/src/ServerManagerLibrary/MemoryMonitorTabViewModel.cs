/*
 * Edits the memory monitor options of one or several templates. Initialization runs base setup
 * once and selects the first available host. It then builds the warning and critical percent
 * threshold editors, each over the matching threshold model of every selected template. Both
 * editors are created only while null, so a later InitializationComplete call keeps them. The
 * ShowDetail and ShowProcessDetail setters write only into models whose value differs.
 */
using System.Collections.Generic;
using XPlatformShared.Models;

namespace ServerManagerLibrary
{
    public class MemoryMonitorTabViewModel : BaseTemplateProperitesTabItemViewModel<MemoryMonitorModel>, ITemplateTestPropertiesViewModel
    {
        public override string HelpTopic => "Template Memory Monitor";

        public ThresholdPercentViewModel WarningThresholdVM { get; private set; }
        public ThresholdPercentViewModel CriticalThresholdVM { get; private set; }

        public MemoryMonitorTabViewModel(ITemplateViewModel parentVM, TemplateModel templateModel, MemoryMonitorModel model) : base(Resources.OPTIONS, parentVM, templateModel, model)
        {
            // Both constructors set UseSelectedHost, and DisplayHost below returns false.
            UseSelectedHost = true;
        }

        public MemoryMonitorTabViewModel(ITemplateViewModel parentVM, List<TemplateModel> templateModels, List<MemoryMonitorModel> models) : base(Resources.OPTIONS, parentVM, templateModels, models)
        {
            UseSelectedHost = true;
        }

        public override bool DisplayHost => false;

        public override void InitializationComplete()
        {
            // The Initialized guard stops base setup and the host default from running again,
            // while the threshold blocks below are checked on every call.
            if (Initialized == false)
            {
                base.InitializationComplete();

                // With no hosts listed, the selection is left unchanged; otherwise the first
                // entry's Id becomes the selected host.
                if (ISelectHostsVM.SelectHostsVM.ItemVMs.Count > 0)
                    SelectHostVM.SelectedId = ISelectHostsVM.SelectHostsVM.ItemVMs[0].Id;
            }

            if (WarningThresholdVM == null)
            {
                var warningModels = new List<ThresholdPercentModel>();

                // Collects the warning model of each selected template, one entry per template in
                // Models order.
                foreach (var model in Models)
                    warningModels.Add(model.WarningThresholdModel);

                WarningThresholdVM = new ThresholdPercentViewModel(warningModels, false);

                NotifyPropertyChanged(nameof(WarningThresholdVM));
            }

            if (CriticalThresholdVM == null)
            {
                var criticalModels = new List<ThresholdPercentModel>();

                foreach (var model in Models)
                    criticalModels.Add(model.CritcalThresholdModel);

                // Built the same way as the warning editor, from each template's
                // CritcalThresholdModel.
                CriticalThresholdVM = new ThresholdPercentViewModel(criticalModels, true);

                NotifyPropertyChanged(nameof(CriticalThresholdVM));
            }
        }

        /// <summary>
        /// Write-only multi-edit setter; a null (indeterminate) value is ignored and only models
        /// whose value differs are written.
        /// </summary>
        public bool? ShowDetail
        {
            set
            {
                if (!value.HasValue) return;

                foreach (var model in Models)
                {
                    if (model.ShowDetail != value)
                        model.ShowDetail = value.Value;
                }

                // Notification is raised even when no model needed a change.
                OnPropertyChanged(nameof(ShowDetail));
            }
        }
        public bool? ShowProcessDetail
        {
            set
            {
                if (!value.HasValue) return;

                foreach (var model in Models)
                {
                    if (model.ShowProcessDetail != value)
                        model.ShowProcessDetail = value.Value;
                }

                OnPropertyChanged(nameof(ShowProcessDetail));
            }
        }
    }
}
