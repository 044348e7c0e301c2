/*
 * Wraps one transfer-rate threshold, either warning or critical. The isCritical flag picks the
 * style name and title. Both constructors call InitializationComplete, which creates a single
 * TransferRateThresholdViewModel over a copy of the model list. The copy is a new list holding the
 * same model objects, so edits made through ThresholdVM change these models.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class TRThresholdViewModel : BaseViewModel
    {
        readonly List<TransferRateThresholdModel> models;
        readonly bool isCritical;
        public TransferRateThresholdViewModel ThresholdVM { get; private set; }

        public TRThresholdViewModel(List<TransferRateThresholdModel> models, bool isCritical)
        {
            this.models = models;
            this.isCritical = isCritical;
            InitializationComplete();
        }

        public TRThresholdViewModel(TransferRateThresholdModel model, bool isCritical)
        {
            this.models = new List<TransferRateThresholdModel>() { model };
            this.isCritical = isCritical;
            InitializationComplete();
        }

        public string ImageStyle
        {
            get { return !isCritical ? "LevelNoticeStyle" : "LevelCriticalStyle"; }
        }

        public string Title
        {
            get { return !isCritical ? Resources.TEMPLATE_TRIGGER_WARNING : Resources.TEMPLATE_TRIGGER_CRITICAL; }
        }

        public override void InitializationComplete()
        {
            base.InitializationComplete();

            // The null check keeps a second InitializationComplete call from replacing
            // ThresholdVM.
            if (ThresholdVM == null)
            {
                var transferRateThresholdModels = new List<TransferRateThresholdModel>();

                foreach (var model in models)
                {
                    transferRateThresholdModels.Add(model);
                }

                ThresholdVM = new TransferRateThresholdViewModel(transferRateThresholdModels, isCritical);
                NotifyPropertyChanged("ThresholdVM");
            }
        }
    }
}
