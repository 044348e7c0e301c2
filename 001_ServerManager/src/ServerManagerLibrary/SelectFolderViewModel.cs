/*
 * Dialog view model for choosing a folder on a host. It works like the file picker but fixes the
 * browser to directory selection with no filter list, and marks itself dirty whenever Path
 * changes. InitializationComplete defaults the host to the service host and creates the browser
 * seeded with the current Path. UpdateFileName and Validate later copy the browser's FileName back
 * into Path. An empty Path is always reported as an error, because there is no IsRequired switch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace ServerManagerLibrary
{
    public class SelectFolderViewModel : BaseViewModel, ISelectFileViewModel, IDataErrorInfo
    {
        #region Fields

        private string directoryName;

        #endregion Fields

        #region Properties

        public string HelpTopic
        {
            get { return "Select Path"; }
        }

        public FileSystemBrowserViewModel BrowserVM { get; private set; }

        public HostModel HostModel { get; private set; }

        public string Title
        {
            get
            {
                return Resources.SELECT_FOLDER_TITLE;
            }
        }

        public bool DisplayFilter
        {
            get
            {
                return false;
            }
        }

        public bool DisplayViewInExplorer
        {
            get
            {
                return true;
            }
        }

        public SelectFolderViewModel(HostModel hostModel = null)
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

            // Until this runs, BrowserVM is null, so UpdateFileName, Validate, CurrentPath and
            // OnDirectoryCreated must not be called before it.
            BrowserVM = new FileSystemBrowserViewModel(HostModel, FileSelectionModeTypes.Directory, directoryName);
            NotifyPropertyChanged("BrowserVM");
        }

        public string Path
        {
            get { return directoryName; }
            set
            {
                if (directoryName != value)
                {
                    directoryName = value;
                    // Every real change marks the view model dirty, including the changes made by
                    // UpdateFileName and Validate.
                    IsDirty = true;
                    OnPropertyChanged("Path");
                    NotifyPropertyChanged("Path");
                }
            }
        }

        #endregion Properties

        public void UpdateFileName()
        {
            string filter = null;

            // Any "{...}" tail of the previous Path is kept and appended to the browser's
            // FileName: with separator "/", previous Path "/data/{x}" and FileName "/logs", Path
            // becomes "/logs/{x}".
            if (!string.IsNullOrEmpty(directoryName))
            {
                int index = directoryName.IndexOf('{');
                if (index > -1)
                    filter = directoryName.Substring(index, directoryName.Length - index);
            }

            Path = BrowserVM.FileName;

            if (!string.IsNullOrWhiteSpace(Path) && !string.IsNullOrEmpty(filter))
            {
                if (Path.EndsWith(HostModel.Separator))
                    Path += filter;
                else
                    Path += (HostModel.Separator + filter);
            }

            // Throws with VALIDATION_ERROR_PATH when Path ends up empty.
            if (!IsDirectoryNameValid)
                throw new Exception(ValidateDirectoryName());
        }

        public string this[string columnName]
        {
            get
            {
                if (columnName == "Path")
                    return ValidateDirectoryName();

                return null;
            }
        }

        public override IEnumerable GetErrors(string propertyName)
        {
            return new List<string>() { this[propertyName] };
        }

        public override bool Validate()
        {
            // Path is refreshed from the browser first, so calling Validate can change Path and
            // IsDirty.
            Path = BrowserVM.FileName;

            if (String.IsNullOrEmpty(Path))
                return false;

            return true;
        }

        public bool IsDirectoryNameValid
        {
            get { return !String.IsNullOrEmpty(Path); }
        }

        public string ValidateDirectoryName()
        {
            if (IsDirectoryNameValid)
                return null;

            return Resources.VALIDATION_ERROR_PATH;
        }

        public string CurrentPath
        {
            // Needs a selected item in the browser.
            get { return BrowserVM.SelectedItem.GetPath(); }
        }

        public void OnDirectoryCreated(FileSystemItemModel model)
        {
            BrowserVM.OnDirectoryCreated(model);
        }
    }
}
