/*
 * Dialog view model for choosing a file path on a host. Path, Filter, IsRequired and
 * FileSelectionMode are set first. InitializationComplete then falls back to the service host if
 * none was given and creates the FileSystemBrowserViewModel seeded with those values. After the
 * user browses, UpdateFileName or Validate copies the browser's FileName into Path. The
 * IDataErrorInfo indexer reports a missing Path only when IsRequired is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ServerManagerLibrary
{
    public class SelectFileViewModel : BaseViewModel, ISelectFileViewModel, IDataErrorInfo
    {
        #region Fields

        private string fileName;
        private bool isRequired;
        private string selectedFilter;

        #endregion Fields

        #region Properties

        public string HelpTopic
        {
            get { return "Select Path"; }
        }

        public FileSystemBrowserViewModel BrowserVM { get; private set; }

        public HostModel HostModel { get; private set; }

        public string Title { get; set; }

        public bool DisplayFilter
        {
            get
            {
                return true;
            }
        }

        public virtual bool DisplayViewInExplorer
        {
            get
            {
                return true;
            }
        }

        public FileSelectionModeTypes FileSelectionMode { get; set; } = FileSelectionModeTypes.File;

        /// <summary>
        /// Starts with a single all-files entry, which SelectedFilter falls back to when nothing
        /// has been chosen.
        /// </summary>
        public ObservableCollection<string> AvailableFilters { get; set; } = new ObservableCollection<string> { I18NResources.SELECT_FILENAME_FILTER_ALL };

        public SelectFileViewModel(HostModel hostModel = null)
        {
            HostModel = hostModel;
        }

        public override void Dispose()
        {
            base.Dispose();

            BrowserVM?.Dispose();
        }

        public override void InitializationComplete()
        {
            base.InitializationComplete();

            if (HostModel == null)
                HostModel = MainViewModel.Instance.ServiceHost;

            // Created here rather than in the constructor so that values set after construction
            // reach the browser; until then BrowserVM is null, and members that use it throw
            // NullReferenceException.
            BrowserVM = new FileSystemBrowserViewModel(HostModel, FileSelectionMode, fileName) { Filter = SelectedFilter };
            NotifyPropertyChanged("BrowserVM");
        }

        public string Path
        {
            get { return fileName; }
            set
            {
                if (fileName != value)
                {
                    fileName = value;
                    OnPropertyChanged("Path");
                    NotifyPropertyChanged("Path");
                }
            }
        }

        public string SelectedFilter
        {
            get
            {
                // Lazily picks the first available filter, so this getter can change the field
                // without raising a notification.
                if (selectedFilter == null && AvailableFilters.Count > 0)
                    selectedFilter = AvailableFilters[0];

                return selectedFilter;
            }
            set
            {
                selectedFilter = value;
                OnPropertyChanged("SelectedFilter");

                if (BrowserVM != null)
                {
                    // The selected node is refreshed in the background so its listing follows the
                    // new filter; the task is not awaited.
                    BrowserVM.Filter = selectedFilter;
                    (BrowserVM.SelectedItem as FileSystemItemViewModel)?.RefreshAsync().FireAndForget();
                }
            }
        }

        public string Filter
        {
            get { return selectedFilter; }
            set
            {
                // An unknown filter is inserted at the front: with the list [All], setting "*.txt"
                // gives ["*.txt", All] and selects it, while a known filter is only selected.
                if (!AvailableFilters.Contains(value))
                    AvailableFilters.Insert(0, value);

                SelectedFilter = value;
            }
        }

        public bool IsRequired
        {
            get { return isRequired; }
            set
            {
                if (isRequired != value)
                {
                    isRequired = value;
                    OnPropertyChanged("IsRequired");
                    // Path's validation depends on IsRequired, so the Path error is queried again.
                    NotifyPropertyChanged("Path");
                }
            }
        }

        #endregion Properties

        public void UpdateFileName()
        {
            // A name ending in the separator is a folder, and any "{...}" tail of the previous
            // Path is carried over: with separator "/", previous Path "/data/{x}" and browser
            // FileName "/logs/", Path becomes "/logs/{x}".
            if (BrowserVM.FileName.EndsWith(HostModel.Separator))
            {
                string filter = null;

                if (!string.IsNullOrEmpty(fileName))
                {
                    int index = fileName.IndexOf('{');
                    if (index > -1)
                        filter = fileName.Substring(index, fileName.Length - index);
                }

                Path = BrowserVM.FileName;

                if (!string.IsNullOrWhiteSpace(Path) && !string.IsNullOrEmpty(filter))
                {
                    if (Path.EndsWith(HostModel.Separator))
                        Path += filter;
                    else
                        Path += (HostModel.Separator + filter);
                }
            }
            else
            {
                Path = BrowserVM.FileName;
            }

            // Throws with the validation message when Path ends up empty.
            if (!IsFileNameValid)
                throw new Exception(ValidateFileName());
        }

        public string this[string columnName]
        {
            get
            {
                if (columnName == "Path")
                    return ValidateFileName();

                return null;
            }
        }

        public override IEnumerable GetErrors(string propertyName)
        {
            return new List<string>() { this[propertyName] };
        }

        public override bool Validate()
        {
            // Path is overwritten with the browser's current FileName before the check, and the
            // result ignores IsRequired.
            Path = BrowserVM.FileName;

            if (String.IsNullOrEmpty(Path))
                return false;

            return true;
        }

        public bool IsFileNameValid
        {
            get { return !String.IsNullOrEmpty(Path); }
        }

        public string ValidateFileName()
        {
            if (!IsRequired || IsFileNameValid)
                return null;

            return Resources.VALIDATION_ERROR_FILE;
        }

        public string CurrentPath
        {
            // Needs a created browser with a selected item.
            get { return BrowserVM.SelectedItem.GetPath(); }
        }

        public void OnDirectoryCreated(FileSystemItemModel model)
        {
            BrowserVM.OnDirectoryCreated(model);
        }
    }
}
