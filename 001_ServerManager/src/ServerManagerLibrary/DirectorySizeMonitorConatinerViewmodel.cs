/*
 * Holds two view models. BatchDirectorySizeMonitorViewModel groups directory-size item models into
 * item view models the same way as the cleaner and watcher variants and hides files.
 * CountMonitorViewModel edits count thresholds for one or more CountMonitorModel instances: its
 * write-only setters push a value into each model, a null value leaves them untouched, and the
 * isCritical flag picks its icon style and title.
 */
namespace ServerManagerLibrary {
	public class BatchDirectorySizeMonitorViewModel : BaseFileSystemMasksViewModel<TemplateModel, DirectorySizeMonitorItemModel, DirectorySizeMonitorItemViewModel> {
		public BatchDirectorySizeMonitorViewModel(TemplatePropertiesDocViewModel vm, System.Collections.Generic.List<IFileSystemBaseModel<DirectorySizeMonitorItemModel>> models) : base(vm, models) {
			
		}

		/// <summary>
		/// Gathers the item models of every entry in Models into one view model, so a single edit
		/// reaches all of them.
		/// </summary>
		protected override DirectorySizeMonitorItemViewModel CreateAllSelectedItemViewmodel() {
			System.Collections.Generic.List<DirectorySizeMonitorItemModel> itemModels = new System.Collections.Generic.List<DirectorySizeMonitorItemModel>();
			foreach (IFileSystemBaseModel<DirectorySizeMonitorItemModel> dm in this.Models) {
				itemModels.AddRange(dm.ItemModels);
			}
			return new DirectorySizeMonitorItemViewModel(this, itemModels);
		}

		/// <summary>
		/// Wraps the items GetItems returns for this item's name, so entries sharing that name are
		/// edited together.
		/// </summary>
		protected override DirectorySizeMonitorItemViewModel CreateItemViewModel(BaseViewModel sender, DirectorySizeMonitorItemModel itemModel) => new DirectorySizeMonitorItemViewModel(this, this.GetItems(itemModel.Name));

		protected override bool ShowFiles => false;
	}

    public class CountMonitorViewModel : BaseViewModel {
        private readonly System.Collections.Generic.List<CountMonitorModel> itemModels;
        private readonly bool isCritical;

        /// <summary>
        /// Only integer operand types are offered, since counts are whole numbers.
        /// </summary>
        public PolymorphicType<OperandTypes>[] AvailableOperandTypes => OperandHelper.IntegerTypes;

        public CountMonitorViewModel(System.Collections.Generic.List<CountMonitorModel> itemModels, bool isCritical) {
            this.itemModels = itemModels;
            this.isCritical = isCritical;
            // Both constructors finish initialization themselves, so callers get a ready view
            // model.
            this.InitializationComplete();
        }

        public CountMonitorViewModel(CountMonitorModel sizeModel, bool isCritical) {
            // A single model goes into a one-element list so the setters can use the same loop.
            this.itemModels = new System.Collections.Generic.List<CountMonitorModel>(new CountMonitorModel[] { sizeModel});
            this.isCritical = isCritical;
            this.InitializationComplete();
        }

        /// <summary>
        /// Example: isCritical true gives "LevelCriticalStyle", false gives "LevelNoticeStyle".
        /// </summary>
        public string ImageStyle => this.isCritical? "LevelCriticalStyle": "LevelNoticeStyle";

        public string Title => this.isCritical ? Resources.TEMPLATE_TRIGGER_CRITICAL : Resources.TEMPLATE_TRIGGER_WARNING;
        
        public bool? Enabled {
            set {
                foreach (CountMonitorModel iModel in this.itemModels) {
                    if ((iModel.Enabled != value) && value.HasValue) {
                        iModel.Enabled = value.Value;
                    }
                }
                this.OnPropertyChanged(nameof(this.Enabled));
            }
        }
        
        /// <summary>
        /// Only models whose count differs are written; the notification is raised either way.
        /// </summary>
        public ulong? Count {
            set {
                foreach (CountMonitorModel iModel in this.itemModels) {
                    if ((iModel.Count != value) && value.HasValue) {
                        iModel.Count = value.Value;
                    }
                }
                this.OnPropertyChanged(nameof(this.Count));
            }
        }

        public int? OperandTypeId {
            set {
                foreach (CountMonitorModel iModel in this.itemModels) {
                    // Both the id and the current operand type are compared as bytes, and the id
                    // is stored through a byte cast, so only ids from 0 to 255 map one to one.
                    if (value.HasValue && (byte)value.Value != (byte)iModel.OperandType) {
                        iModel.OperandType = (OperandTypes)(byte)value.Value;
                    }
                }
                this.OnPropertyChanged(nameof(this.OperandTypeId));
            }
        }
    }
}
