/*
 * Groups the connection-time and command-time thresholds of one severity level across one or more
 * database threshold models. Both constructors reduce their input to a list, then build two
 * TimeSpanThresholdViewModels, each editing the matching sub-threshold of every model. ImageStyle
 * and Title depend only on the critical flag. Any property change on the command threshold is
 * re-raised as Enabled, which DatabaseMonitorTabViewModel listens for.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ServerManagerLibrary
{
    public class DatabaseThresholdViewModel : BaseViewModel
    {
        /// <summary>
        /// Shared with the child view models through their own lists of sub-thresholds. Every entry
        /// is expected to be non-null, because its sub-models are read.
        /// </summary>
        private List<DatabaseThresholdModel> models;
        private readonly bool isCritical;

        public TimeSpanThresholdViewModel ConnectionThresholdVM { get; private set; }

        public TimeSpanThresholdViewModel CommandThresholdVM { get; private set; }
        
        /// <summary>
        /// Both fields are set before InitializationComplete runs, because it reads them to build
        /// the children.
        /// </summary>
        public DatabaseThresholdViewModel(List<DatabaseThresholdModel> models, bool isCritical)
        {
            this.models = models;
            this.isCritical = isCritical;
            InitializationComplete();
        }

        /// <summary>
        /// Single-model form: wraps the model in a one-item list so the rest of the class handles
        /// one case only.
        /// </summary>
        public DatabaseThresholdViewModel(DatabaseThresholdModel model, bool isCritical)
        {
            this.models = new List<DatabaseThresholdModel>();
            this.models.Add(model);
            this.isCritical = isCritical;
            InitializationComplete();
        }

        public string ImageStyle
        {
            get
            {
                // The warning level uses the notice style.
                if (isCritical == false)
                {
                    return "LevelNoticeStyle";
                }
                return "LevelCriticalStyle";
            }
        }

        public string Title
        {
            get
            {
                if (isCritical == false)
                {
                    return Resources.TEMPLATE_TRIGGER_WARNING;
                }
                return Resources.TEMPLATE_TRIGGER_CRITICAL;
            }
        }

        public override void InitializationComplete()
        {
            base.InitializationComplete();
            // Each child is built only while it is still null, so repeated initialization keeps
            // the existing instances.
            if (ConnectionThresholdVM == null)
            {
                List<TimeSpanThresholdModel> models = new List<TimeSpanThresholdModel>();
                foreach (var model in this.models)
                {
                    models.Add(model.ConnectionThresholdModel);
                }
                ConnectionThresholdVM = new TimeSpanThresholdViewModel(models, isCritical);
                NotifyPropertyChanged("ConnectionThresholdVM");
            }
            if (CommandThresholdVM == null)
            {
                List<TimeSpanThresholdModel> models = new List<TimeSpanThresholdModel>();
                foreach (var model in this.models)
                {
                    models.Add(model.CommandThresholdModel);
                }
                CommandThresholdVM = new TimeSpanThresholdViewModel(models, isCritical);
                NotifyPropertyChanged("CommandThresholdVM");
                // Only the command threshold is watched. Changes to the connection threshold are
                // not forwarded.
                CommandThresholdVM.PropertyChanged += CommandThresholdVM_PropertyChanged;
            }
        }

        /// <summary>
        /// Every change is forwarded under the name Enabled, whatever property actually changed.
        /// </summary>
        private void CommandThresholdVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged("Enabled");
        }
    }
}
