/*
 * Edits an action that writes output to a file, wrapping a FileActionModel.
 * InitializationComplete, guarded so it runs once, creates one picker for the output file and one
 * for an HTML template, and their Path changes flow back into FileName and HtmlTemplate. The
 * output file's extension decides which options apply. Names ending in .csv or .txt allow
 * appending and enable the text options, while .html, .htm and .pdf enable the HTML options.
 * Append, Backup and Overwrite are three views of one SaveOptions value and behave like radio
 * buttons.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    public class FileActionViewModel : BaseActionViewModel<FileActionModel>
    {
        #region Constructors

        public FileActionViewModel(ActionModel actionModel, FileActionModel model)
            : base(actionModel, model)
        {
        }

        #endregion // Constructors

        public override string HelpTopic
        {
            get { return "Action File Properties"; }
        }

        public SelectFileViewModel SelectHtmlTemplateVM { get; private set; }

        public SelectFileViewModel SelectFileVM { get; private set; }

        #region Overridden Methods

        public override void InitializationComplete()
        {
            // The Initialized guard turns repeat calls into no-ops. The FileName and
            // IsHtmlTemplateEnabled setters use SelectHtmlTemplateVM, so they need this method to
            // have run first.
            if (Initialized)
                return;
            base.InitializationComplete();
            SelectFileVM = new SelectFileViewModel {Title = Resources.SELECT_FILENAME_TITLE, Filter = I18NResources.SELECT_FILENAME_FILTER_HTML, Path = Model.FileName, IsRequired = true};
            SelectFileVM.PropertyChanged += SelectFileVM_PropertyChanged;
            NotifyPropertyChanged("SelectFileVM");
            // The template is required only when the file has an HTML-capable extension and the
            // template option is on; the FileName and IsHtmlTemplateEnabled setters recompute this
            // flag.
            SelectHtmlTemplateVM = new SelectFileViewModel {Title = Resources.SELECT_FILENAME_TITLE, Filter = I18NResources.SELECT_FILENAME_FILTER_HTML, Path = Model.HtmlTemplate, IsRequired = (IsHtmlEnabled && IsHtmlTemplateEnabled)};
            SelectHtmlTemplateVM.PropertyChanged += SelectHtmlTemplateVM_PropertyChanged;
            NotifyPropertyChanged("SelectHtmlTemplateVM");
        }

        /// <summary>
        /// Routing through FileName means a picked path also re-evaluates every extension-dependent
        /// option.
        /// </summary>
        void SelectFileVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "Path")
                FileName = SelectFileVM.Path;
        }

        void SelectHtmlTemplateVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Path")
                HtmlTemplate = SelectHtmlTemplateVM.Path;
        }

        public string FileName
        {
            get { return Model.FileName; }

            set
            {
                if (Model.FileName == value)
                    return;

                Model.FileName = value;
                NotifyPropertyChanged("FileName");

                // If the Append option is already set and the extension isn't CSV|TXT then default to Backup option
                if (Append && !IsAppendAvailable)
                    Backup = true;

                // These flags derive from the extension, so they are re-raised after every name
                // change. Example: changing report.txt to report.html while Append is set switches
                // to Backup, turns IsAppendAvailable and IsTextOrCsvEnabled false, and turns
                // IsHtmlEnabled true.
                NotifyPropertyChanged("IsAppendAvailable");
                NotifyPropertyChanged("IsHtmlEnabled");
                NotifyPropertyChanged("IsTextOrCsvEnabled");
                SelectHtmlTemplateVM.IsRequired = (IsHtmlEnabled && IsHtmlTemplateEnabled);
            }
        }

        public bool Append
        {
            get
            {
                return Model.SaveOptions == SaveOptions.Append;
            }
            // Assigning false is ignored; only true changes SaveOptions, and all three option
            // names are raised so the other two options update.
            set
            {
                if (!value)
                    return;
                Model.SaveOptions = SaveOptions.Append;
                NotifyPropertyChanged("Append");
                NotifyPropertyChanged("Backup");
                NotifyPropertyChanged("Overwrite");
            }
        }

        public bool IsAppendAvailable
        {
            // FileInfo.Extension includes the dot and the match ignores case, so data.CSV
            // qualifies; a null or empty name gives false.
            get
            {
                // Append is only available with TXT or CSV
                if (!string.IsNullOrEmpty(Model.FileName))
                {
                    var fileInfo = new FileInfo(Model.FileName);
                    if (fileInfo.Extension.Equals(".csv", StringComparison.InvariantCultureIgnoreCase) || fileInfo.Extension.Equals(".txt", StringComparison.InvariantCultureIgnoreCase))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool Backup
        {
            get
            {
                return Model.SaveOptions == SaveOptions.Backup;
            }
            set
            {
                if (!value)
                    return;
                Model.SaveOptions = SaveOptions.Backup;
                NotifyPropertyChanged("Append");
                NotifyPropertyChanged("Backup");
                NotifyPropertyChanged("Overwrite");
            }
        }

        public bool Overwrite
        {
            get
            {
                return Model.SaveOptions == SaveOptions.Overwrite;
            }
            set
            {
                if (!value)
                    return;
                Model.SaveOptions = SaveOptions.Overwrite;
                NotifyPropertyChanged("Append");
                NotifyPropertyChanged("Backup");
                NotifyPropertyChanged("Overwrite");
            }
        }

        public bool IsHtmlEnabled
        {
            // Same extension test as IsAppendAvailable, but read through FileName and accepting
            // .html, .htm or .pdf; a name with no extension has an empty Extension and gives
            // false.
            get
            {
                if (String.IsNullOrEmpty(FileName))
                    return false;

                var fileInfo = new FileInfo(FileName);
                if (fileInfo.Extension.Equals(".html", StringComparison.InvariantCultureIgnoreCase) || fileInfo.Extension.Equals(".htm", StringComparison.InvariantCultureIgnoreCase) || fileInfo.Extension.Equals(".pdf", StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
                return false;
            }
        }

        public bool IsHtmlTemplateEnabled
        {
            get
            {
                return Model.IsHtmlTemplateEnabled;
            }

            set
            {
                if (Model.IsHtmlTemplateEnabled == value)
                    return;

                // HtmlTemplate is raised as well so its binding re-reads, and the template
                // picker's required flag follows the new setting.
                Model.IsHtmlTemplateEnabled = value;
                OnPropertyChanged("IsHtmlTemplateEnabled");
                NotifyPropertyChanged("HtmlTemplate");
                SelectHtmlTemplateVM.IsRequired = (IsHtmlEnabled && IsHtmlTemplateEnabled);
            }
        }

        public string HtmlTemplate
        {
            get
            {
                return Model.HtmlTemplate;
            }

            set
            {
                if (Model.HtmlTemplate == value)
                    return;

                Model.HtmlTemplate = value;
                OnPropertyChanged("HtmlTemplate");
            }
        }

        public bool IsTextOrCsvEnabled
        {
            // Matches the same extensions as IsAppendAvailable, read through FileName.
            get
            {
                if (String.IsNullOrEmpty(FileName))
                    return false;

                var fileInfo = new FileInfo(FileName);
                if (fileInfo.Extension.Equals(".txt", StringComparison.InvariantCultureIgnoreCase) || fileInfo.Extension.Equals(".csv", StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
                return false;
            }
        }

        public bool IsMetaDataEnabled
        {
            get { return Model.IsMetaDataEnabled; }
            set
            {
                if (Model.IsMetaDataEnabled != value)
                {
                    Model.IsMetaDataEnabled = value;
                    OnPropertyChanged("IsMetaDataEnabled");
                }
            }
        }

        public override bool Validate()
        {
            // Fails on the file name first, then on the HTML template rule.
            if (!Model.IsFileNameValid()) 
                return false;

            if (!Model.IsHtmlTemplateValid())
                return false;

            return true;
        }

        #endregion // Overridden Methods

        #region Menu Items

        /// <summary>
        /// Get the list of menu items for this view
        /// </summary>
        public override ObservableCollection<MenuItemModel> MenuItemVMs
        {
            get
            {
                // Only the open-folder item is offered, and it is rebuilt on every read.
                return new ObservableCollection<MenuItemModel>
                {
                    new MenuItemModel(Resources.COMMAND_VIEW_IN_EXPLORER, "VectorFolderOpenMenuItemStyle", ShowInExplorerCommand),
                };
            }
        }

        /// <summary>
        /// Gets the command used to view the folder containing the current file location in explorer
        /// </summary>
        public ICommand ShowInExplorerCommand
        {
            get { return new Command(ShowInExplorer); }
        }

        private void ShowInExplorer(object sender)
        {
            Commands.ShowInExplorer((object)Model.FileName);
        }

        #endregion // Menu Items
    }
}
