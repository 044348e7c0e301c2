/*
 * Presents one or more IdleRulesModel instances as a single editable set, labelled critical or
 * warning by a flag fixed at construction. Reads go through Model, which returns only the first
 * model in the list. The write-only Enabled, FrequencyValue and FrequencyTypeId properties push a
 * value to every model in the list and ignore a null. The choice of frequency units comes from one
 * static array shared by all instances.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    /// <summary>
    /// This class represents both the critical and warning rules for the IdleRulesTemplate
    /// </summary>
    public class IdleRulesViewModel : BaseViewModel
    {
        #region Constructors

        /// <summary>
        /// Wraps a single model in a new one-item list; both constructors call
        /// InitializationComplete before returning.
        /// </summary>
        public IdleRulesViewModel(IdleRulesModel model, bool isCritical)
        {
            Models = new List<IdleRulesModel> {model};
            this.isCritical = isCritical;
            InitializationComplete();
        }

        public IdleRulesViewModel(List<IdleRulesModel> models, bool isCritical)
        {
            // The list reference is stored as given, so items added to or removed from it later
            // are also affected by the setters.
            Models = models;
            this.isCritical = isCritical;
            InitializationComplete();
        }

        #endregion // Constructor

        #region Public Members

        /// <summary>
        /// Gets the model that all actions are executed on
        /// </summary>
        public List<IdleRulesModel> Models { get; private set; }

        /// <summary>
        /// Null when the list is null or empty; otherwise the first model, for example the first of
        /// three selected rules.
        /// </summary>
        public IdleRulesModel Model
        {
            get
            {
                if (null != Models &&  Models.Count > 0)
                    return Models[0];
                return null;
            }
        }

        public string ImageStyle
        {
            get { return isCritical ? "LevelCriticalStyle" : "LevelNoticeStyle"; }
        }

        public string Title
        {
            get { return isCritical ? Resources.TEMPLATE_TRIGGER_CRITICAL : Resources.TEMPLATE_TRIGGER_WARNING; }
        }

        public bool? Enabled
        {
            // Only models whose Enabled differs are written, yet the notification is raised even
            // when none changed.
            set
            {
                if(null == value)
                    return;

                foreach (IdleRulesModel rule in Models)
                {
                    if (rule.Enabled != value)
                        rule.Enabled = (bool) value;
                }
                OnPropertyChanged("Enabled");
            }
        }

        public ushort? FrequencyValue
        {
            set
            {
                if(null == value)
                    return;

                foreach (IdleRulesModel rule in Models)
                {
                    if (rule.FrequencyValue != value)
                        rule.FrequencyValue = (ushort) value;
                }
                OnPropertyChanged("FrequencyValue");
            }
        }

        public int? FrequencyTypeId
        {
            // The int is narrowed to a byte before comparing and storing, matching the byte values
            // listed in AvailableFrequencyTypes.
            set
            {
                if (null == value)
                    return;

                foreach (IdleRulesModel rule in Models)
                {
                    if ((byte)rule.Units != (byte)value)
                        rule.Units = (ClearFrequencyUnits)((byte)value);
                }
                OnPropertyChanged("FrequencyTypeId");
            }
        }

        #endregion // Public Members

        #region Collections

        /// <summary>
        /// Each entry pairs a ClearFrequencyUnits byte value with its display text.
        /// </summary>
        private static readonly PolymorphicType<ClearFrequencyUnits>[] types = new [] 
        {
            new PolymorphicType<ClearFrequencyUnits>((byte)ClearFrequencyUnits.Minutes, Resources.MINUTES), 
            new PolymorphicType<ClearFrequencyUnits>((byte)ClearFrequencyUnits.Hours, Resources.HOURS), 
            new PolymorphicType<ClearFrequencyUnits>((byte)ClearFrequencyUnits.Days, Resources.DAYS), 
            new PolymorphicType<ClearFrequencyUnits> ((byte)ClearFrequencyUnits.Weeks, Resources.WEEKS)
        };

        public PolymorphicType<ClearFrequencyUnits>[] AvailableFrequencyTypes
        {
            get { return types; }
        }

        #endregion // Collections

        private readonly bool isCritical;
    }
}
