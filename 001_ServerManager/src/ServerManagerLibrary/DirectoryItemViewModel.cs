/*
 * Edits the directory filter settings of one or more DirectoryItemModel instances at once.
 * InitializationComplete builds three string-list editors, each over the matching StringListModel
 * from every wrapped model, and gives each a callback that lazily supplies suggestions.
 * Suggestions come from the host selected in the mask view model, only when exactly one model is
 * wrapped, and are filled in the background, so the first query gets an empty collection that
 * fills later and then tells the editor to reread. The tri-state properties report the value all
 * models share, or null when they differ, and a null write changes nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using XPlatformShared.Data;

namespace ServerManagerLibrary {
	public class DirectoryItemViewModel<T>: BaseViewModelCollection<T>, ISelectedItemViewModel where T: DirectoryItemModel {
		public SelectStringListModelViewModel2 ExcludeSubDirectoriesVM { get; private set; }

		public SelectStringListModelViewModel2 IncludeFilesVM { get; private set; }

		public SelectStringListModelViewModel2 ExcludeFilesVM { get; private set; }

        private readonly ISelectedMaskViewModel maskVM;
		/// <summary>
		/// Suggestion caches: null until first queried, then kept for the life of this instance, so
		/// they are fetched at most once.
		/// </summary>
		private ObservableCollection<string> availableDirectories;
		private ObservableCollection<string> availableFiles;

		public DirectoryItemViewModel(ISelectedMaskViewModel maskVM, List<T> models) : base(models) {
			this.maskVM = maskVM;
		}

		public DirectoryItemViewModel(ISelectedMaskViewModel maskVM, T model) : base(model) {
			this.maskVM = maskVM;
		}

		/// <summary>
		/// Each call replaces all three editors, and it must run before any suggestion callback can
		/// be used, because the loaders notify these editors.
		/// </summary>
		public override void InitializationComplete() {
			base.InitializationComplete();
            List<StringListModel> excludeDirectories = new List<StringListModel>();
            foreach (T iModel in this.Models) {
                excludeDirectories.Add(iModel.ExcludeSubDirectories);
            }
            // The method is passed as a delegate and is not called here; the editor calls it when
            // it needs suggestions.
            this.ExcludeSubDirectoriesVM = new SelectStringListModelViewModel2(excludeDirectories) {
                LabelContent = Resources.TEMPLATE_DIRECTORY_MONITOR_EXCLUDE_SUB_DIRECTORIES, 
                QueryAvailableItems = this.AvailableDirectories
			};
            this.NotifyPropertyChanged(nameof(this.ExcludeSubDirectoriesVM));
            List<StringListModel> includeFiles = new List<StringListModel>();
            foreach (T iModel in this.Models) {
                includeFiles.Add(iModel.IncludeFiles);
            }
			this.IncludeFilesVM = new SelectStringListModelViewModel2(includeFiles) {
				LabelContent = Resources.TEMPLATE_DIRECTORY_MONITOR_INCLUDE_FILES, 
				QueryAvailableItems = this.AvailableFiles
			};
			this.NotifyPropertyChanged(nameof(this.IncludeFilesVM));
            List<StringListModel> excludeFiles = new List<StringListModel>();
            foreach (T iModel in this.Models) {
                excludeFiles.Add(iModel.ExcludeFiles);
            }
			this.ExcludeFilesVM = new SelectStringListModelViewModel2(excludeFiles) {
				LabelContent = Resources.TEMPLATE_DIRECTORY_MONITOR_EXCLUDE_FILES, 
				QueryAvailableItems = this.AvailableFiles
			};
			this.NotifyPropertyChanged(nameof(this.ExcludeFilesVM));
			// Lets bindings reread the shared values, which may have changed with the models.
			this.NotifyPropertyChanged(nameof(this.MonitorSubDirectories));
			this.NotifyPropertyChanged(nameof(this.Recurse));
		}

		/// <summary>
		/// With several models wrapped, no fetch starts and the result stays null.
		/// </summary>
		private ObservableCollection<string> AvailableDirectories() {
			if (this.availableDirectories == null) {
				if (this.Models.Count == 1) {
					// The async method assigns the field before its first await, so the return
					// below already sees the new, still empty collection.
					this.AvailableItemsAsync().FireAndForget();
				}
			}
			return this.availableDirectories;
		}

		private async Task AvailableItemsAsync() {
			this.availableDirectories = new ObservableCollection<string>();
			if (this.maskVM.SelectHostVM.SelectedModel != null) {
				// The boolean differs from the file query below, which also keeps only entries of
				// type File.
				IEnumerable<FileSystemItemModel> models = await MainViewModel.Instance.GetFileSystemModels(this.maskVM.SelectHostVM.SelectedModel, this.Name, false);
				foreach (FileSystemItemModel fim in models) {
					this.availableDirectories.Add(fim.Name);
				}
			}
			// Raised even when no host is selected, in which case the list stays empty.
			this.ExcludeSubDirectoriesVM.NotifyPropertyChanged(nameof(this.ExcludeSubDirectoriesVM.AvailableItems));
		}

		private ObservableCollection<string> AvailableFiles() {
			if (this.availableFiles == null) {
				if (this.Models.Count == 1) {
					this.AvailableFilesAsync().FireAndForget();
				}
			}
			return this.availableFiles;
		}

		private async Task AvailableFilesAsync() {
			this.availableFiles = new ObservableCollection<string>();
			if (this.maskVM.SelectHostVM.SelectedModel != null) {
				IEnumerable<FileSystemItemModel> models = await MainViewModel.Instance.GetFileSystemModels(this.maskVM.SelectHostVM.SelectedModel, this.Name, true);
				foreach (FileSystemItemModel fim in models) {
					// Directories and other entry types are left out of file suggestions.
					if (fim.Type == FileSystemItemTypes.File) {
						this.availableFiles.Add(fim.Name);
					}
				}
			}
			this.IncludeFilesVM.NotifyPropertyChanged(nameof(this.IncludeFilesVM.AvailableItems));
			this.ExcludeFilesVM.NotifyPropertyChanged(nameof(this.ExcludeFilesVM.AvailableItems));
		}
		/// <summary>
		/// Example: values true, true give true; true, false give null at the second model; no
		/// models give null. A null from the selector also propagates as null.
		/// </summary>
		protected bool? CommonValue(Func<T, bool?> selector) {
			bool? result = null;
			bool first = true;
			foreach (T iModel in this.Models) {
				bool? value = selector(iModel);
				if (!first && result != value) {
					return null;
				}
				result = value;
				first = false;
			}
			return result;
		}

		/// <summary>
		/// The setter also refreshes DisplaySubDirectoryOptions, which depends on this value.
		/// </summary>
		public bool? MonitorSubDirectories {
			get { return this.CommonValue(m => m.MonitorSubDirectories); }
			set {
				foreach (T iModel in this.Models) {
					if ((iModel.MonitorSubDirectories != value) && value.HasValue) {
						iModel.MonitorSubDirectories = value.Value;
					}
				}
				this.OnPropertyChanged(nameof(this.MonitorSubDirectories));
                this.NotifyPropertyChanged(nameof(this.DisplaySubDirectoryOptions));
            }
		}

		/// <summary>
		/// Same common-value reading and null-skipping write as MonitorSubDirectories.
		/// </summary>
		public bool? Recurse {
			get { return this.CommonValue(m => m.Recurse); }
			set {
				foreach (T iModel in this.Models) {
					if ((iModel.Recurse != value) && value.HasValue) {
						iModel.Recurse = value.Value;
					}
				}
				this.OnPropertyChanged(nameof(this.Recurse));
                this.NotifyPropertyChanged(nameof(this.DisplaySubDirectoryOptions));
            }
		}

		/// <summary>
		/// False only when both values are shared and false; with Recurse false and
		/// MonitorSubDirectories mixed (null) it is true.
		/// </summary>
		public bool DisplaySubDirectoryOptions {
			get {
				bool? recurse = this.Recurse;
				bool? monitorSubDirectories = this.MonitorSubDirectories;
				return !recurse.HasValue || recurse.Value || !monitorSubDirectories.HasValue || monitorSubDirectories.Value;
			}
		}
	}
}
