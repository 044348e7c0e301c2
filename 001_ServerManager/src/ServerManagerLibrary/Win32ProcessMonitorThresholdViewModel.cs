/*
 * Edits either the warning or the critical threshold of one or several process monitor models, as
 * chosen by isCritical. The filter editor is built from the first model's matching trigger filter,
 * and only when that filter wraps a GenericFilterModel holding a GenericComplexFilterModel. The
 * enable switch writes to every model, while ImageStyle and Title pick the matching style key and
 * caption.
 */
using System.Collections.Generic;
using ServerManagerLibrary;

namespace ServerManagerLibrary
{
    public class Win32ProcessMonitorThresholdViewModel<T> : BaseViewModel where T : Win32ProcessMonitorModel
    {
        #region Fields

        private readonly List<T> models;
        /// <summary>
        /// The first model, or null for an empty or missing list.
        /// </summary>
        private T Model
        {
            get
            {
                if (models != null && models.Count > 0)
                {
                    return models[0];
                }

                return default(T);
            }
        }

        private readonly bool isCritical;
        /// <summary>
        /// Taken from the first model only, and FilterVM is built over that model's filter.
        /// </summary>
        private readonly FilterModel filterModel;

        #endregion // Fields

        #region Public Properties

        public GenericComplexFilterViewModel FilterVM { get; private set; }

        #endregion // Public Properties

        #region Constructors/Destructors

        public Win32ProcessMonitorThresholdViewModel(T model, bool isCritical)
        {
            models = new List<T> { model };
            this.isCritical = isCritical;
            filterModel = (isCritical) ? model.CriticalTriggerFilterModel : model.TriggerFilterModel;

            // If either unwrapping step fails, FilterVM stays null; Dispose and
            // InitializationComplete allow for that.
            var triggerModel = filterModel.TypeModel as GenericFilterModel;
            if (triggerModel != null)
            {
                var genericComplexFilter = triggerModel.TypeModel as GenericComplexFilterModel;
                if (genericComplexFilter != null)
                {
                    FilterVM = new GenericComplexFilterViewModel(genericComplexFilter);
                }
            }
        }

        public Win32ProcessMonitorThresholdViewModel(List<T> serviceMonitorModels, bool isCritical)
        {
            models = serviceMonitorModels;
            this.isCritical = isCritical;
            // Model is null for an empty list, so the list must hold at least one model or this
            // line throws NullReferenceException.
            filterModel = (isCritical) ? Model.CriticalTriggerFilterModel : Model.TriggerFilterModel;

            var triggerModel = filterModel.TypeModel as GenericFilterModel;
            if (triggerModel != null)
            {
                var genericComplexFilter = triggerModel.TypeModel as GenericComplexFilterModel;
                if (genericComplexFilter != null)
                {
                    FilterVM = new GenericComplexFilterViewModel(genericComplexFilter);
                }
            }
        }

        #endregion // Constructors/Destructors

        #region Base Overrides

        public override void Dispose()
        {
            // The filter editor is disposed before the base class.
            FilterVM?.Dispose();

            base.Dispose();
        }

        public override void InitializationComplete()
        {
            base.InitializationComplete();

            // Passes completion on to the filter editor, if one was built.
            FilterVM?.InitializationComplete();
        }

        #endregion // Base Overrides

        #region Public Properties

        public string ImageStyle
        {
            get
            {
                // Warning thresholds use the notice style, and critical ones use the critical
                // style.
                if (!isCritical)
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
                if (!isCritical)
                {
                    return Resources.TEMPLATE_TRIGGER_WARNING;
                }
                return Resources.TEMPLATE_TRIGGER_CRITICAL;
            }
        }

        /// <summary>
        /// Useful in binding MuliselectBox 'IsChecked' which needs Nullable
        /// </summary>
        public bool? IsEnabled
        {
            set
            {
                // Write-only. isCritical chooses which flag is set, and a null value from an
                // indeterminate checkbox changes no model but still raises the notification.
                if (isCritical)
                {
                    foreach (var serviceMonitorModel in models)
                    {
                        // Only models whose flag differs are written.
                        if (value != null && (bool)value != serviceMonitorModel.IsCriticalTriggerEnabled)
                        {
                            serviceMonitorModel.IsCriticalTriggerEnabled = (bool)value;
                        }
                    }
                }
                else
                {
                    foreach (var serviceMonitorModel in models)
                    {
                        if (value != null && (bool)value != serviceMonitorModel.IsTriggerEnabled)
                        {
                            serviceMonitorModel.IsTriggerEnabled = (bool)value;
                        }
                    }
                }

                OnPropertyChanged("IsEnabled");
            }
        }

        #endregion // Public Properties
    }
}
