/*
 * Tab view model that keeps no selection state of its own: the item view model list and the
 * selected index both live in the wrapped BaseFileSystemMasksViewModel, so any tabs built over the
 * same instance show and change one shared selection. InitializationComplete forwards
 * initialization to the wrapped view model and to the current item, then raises change
 * notifications for every property derived from them. Setting SelectedIndex reinitializes the
 * newly selected item before telling bindings that DisplayView and SelectedItemVM changed.
 */
namespace ServerManagerLibrary {
	using System.Collections.ObjectModel;
	using XPlatformShared.Data;

	public abstract class BaseSelectFileSystemMasksViewModel<EM, M, VM>: TabItemViewModel, IHelpTopic where EM: BaseExecutableModel where M: NameItemModel where VM: ISelectedItemViewModel {
        public virtual string HelpTopic => "Template Target Files";

        protected BaseFileSystemMasksViewModel<EM, M, VM> SelectDirectoriesVM { get; private set; }

		/// <summary>
		/// Uses the directory-monitor filter title.
		/// </summary>
		public BaseSelectFileSystemMasksViewModel(PropertiesDocViewModel vm, BaseFileSystemMasksViewModel<EM, M, VM> selectDirectoriesVM) : this(Resources.TEMPLATE_DIRECTORY_MONITOR_FILTER_TITLE, vm, selectDirectoriesVM) {
        }

        public BaseSelectFileSystemMasksViewModel(string title, PropertiesDocViewModel vm, BaseFileSystemMasksViewModel<EM, M, VM> selectDirectoriesVM) : base(title, null) {
            this.SelectDirectoriesVM = selectDirectoriesVM;
        }

		public override void InitializationComplete() {
			base.InitializationComplete();
			this.SelectDirectoriesVM.InitializationComplete();
            this.SelectedItemVM?.InitializationComplete();
            this.NotifyPropertyChanged(nameof(this.SelectedLogVMs));
            this.NotifyPropertyChanged(nameof(this.SelectedIndex));
            this.NotifyPropertyChanged(nameof(this.DisplayView));
            this.NotifyPropertyChanged(nameof(this.SelectedItemVM));
        }

		public ObservableCollection<VM> SelectedLogVMs => this.SelectDirectoriesVM.SelectedLogVMs;

		public int SelectedIndex {
			get => this.SelectDirectoriesVM.SelectedIndex;
			set {
				this.SelectDirectoriesVM.SelectedIndex = value;
				// Runs on every index change, so the selected item rebuilds its sub view models
				// each time it is picked.
				this.SelectedItemVM?.InitializationComplete();
				this.NotifyPropertyChanged(nameof(this.DisplayView));
				this.NotifyPropertyChanged(nameof(this.SelectedItemVM));
			}
		}

		/// <summary>
		/// Guards both ends of the range: with three items, index -1 or 3 gives default(VM) instead
		/// of throwing.
		/// </summary>
		public VM SelectedItemVM => this.SelectedIndex >= 0 && this.SelectDirectoriesVM.SelectedLogVMs.Count > this.SelectedIndex ? this.SelectDirectoriesVM.SelectedLogVMs[this.SelectedIndex] : default(VM);

		/// <summary>
		/// False when nothing is in range, which lets the view hide the editor.
		/// </summary>
		public bool DisplayView => this.SelectedItemVM != null;
    }
}
