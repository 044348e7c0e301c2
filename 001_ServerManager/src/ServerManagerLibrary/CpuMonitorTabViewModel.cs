/*
 * Options tab for one or more CPU monitor templates edited together. It wraps the warning and
 * critical threshold of every model in two ThresholdPercentViewModels. It also exposes write-only
 * flags that push one value into all models at once. Once base initialization has run, host
 * selection defaults to the first available host.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class CpuMonitorTabViewModel : BaseTemplateProperitesTabItemViewModel<CpuMonitorModel>, ITemplateTestPropertiesViewModel
    {
        public override string HelpTopic
        {
            get { return "Template CPU Monitor"; }
        }

        public ThresholdPercentViewModel WarningThresholdVM { get; private set; }

        public ThresholdPercentViewModel CriticalThresholdVM { get; private set; }

        public CpuMonitorTabViewModel(ITemplateViewModel parentVM, TemplateModel templateModel, CpuMonitorModel model) :
            base(Resources.OPTIONS, parentVM, templateModel, model)
        {
            // Both constructors set UseSelectedHost, so single-template and multi-template editing
            // share the same host behaviour.
            UseSelectedHost = true;
        }

        public CpuMonitorTabViewModel(ITemplateViewModel parentVM, List<TemplateModel> templateModels, List<CpuMonitorModel> models) :
            base(Resources.OPTIONS, parentVM, templateModels, models)
        {
            UseSelectedHost = true;
        }

        public override bool DisplayHost => false;

        /// <summary>
        /// Can be called more than once. Base initialization and host preselection run only while
        /// Initialized is false. Each threshold view model is built only while it is still null, so
        /// later calls keep the existing ones.
        /// </summary>
        public override void InitializationComplete()
        {
            if (!Initialized)
            {
                base.InitializationComplete();
                if (ISelectHostsVM.SelectHostsVM.ItemVMs.Count > 0)
                {
                    // Preselects the first host in the list. With no hosts, the selection is left
                    // unchanged.
                    SelectHostVM.SelectedId = ISelectHostsVM.SelectHostsVM.ItemVMs[0].Id;
                }
            }

            if (WarningThresholdVM == null)
            {
                // Collects the warning threshold of each model, in Models order, so that one view
                // model edits all of them together.
                List<ThresholdPercentModel> models = new List<ThresholdPercentModel>();
                foreach (var model in Models)
                {
                    models.Add(model.WarningThresholdModel);
                }
                WarningThresholdVM = new ThresholdPercentViewModel(models, false);
                NotifyPropertyChanged("WarningThresholdVM");
            }
            if (CriticalThresholdVM == null)
            {
                // Same gathering for the critical thresholds, passed with true where the warning
                // list got false.
                List<ThresholdPercentModel> models = new List<ThresholdPercentModel>();
                foreach (var model in Models)
                {
                    models.Add(model.CritcalThresholdModel);
                }
                CriticalThresholdVM = new ThresholdPercentViewModel(models, true);
                NotifyPropertyChanged("CriticalThresholdVM");
            }
        }


        /// <summary>
        /// Write-only: a null (indeterminate) value is ignored. For a non-null value, all models end
        /// up with the same setting.
        /// </summary>
        public bool? ShowDetail
        {
            set
            {
                // Null is the indeterminate value of a three-state control and changes nothing.
                if (!value.HasValue)
                {
                    return;
                }

                foreach (var model in Models)
                {
                    // Only models that differ are written. With models true and false and a value
                    // of true, only the second changes, yet the change notice is raised either
                    // way.
                    if (model.ShowDetail != value)
                    {
                        model.ShowDetail = value.Value;
                    }
                }
                OnPropertyChanged("ShowDetail");
            }
        }

        /// <summary>
        /// Same write-only pattern as ShowDetail: null is ignored, and any other value is applied
        /// to every model.
        /// </summary>
        public bool? ShowProcessDetail
        {
            set
            {
                if (!value.HasValue)
                {
                    return;
                }

                foreach (var model in Models)
                {
                    if (model.ShowProcessDetail != value)
                    {
                        model.ShowProcessDetail = value.Value;
                    }
                }
                OnPropertyChanged("ShowProcessDetail");
            }
        }
    }
}
