/*
 * Backs a properties document that edits a directory service through a DirectoryServiceModel built
 * from the one passed in. The wrapper properties write to that model and raise change
 * notifications for the bound fields. Test sends the model to MainViewModel.Instance.Test and adds
 * each progress message to VerboseVM on MainViewModel's context. Save runs Validate, then hands
 * the model to MainViewModel.Instance.UpdateModel, and then refreshes the title, the detail title
 * and the delete button. The IDataErrorInfo indexer passes per-field errors through to the model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using XPlatformShared;

namespace ServerManagerLibrary
{
    public class DirectoryServicePropertiesDocViewModel : PropertiesDocViewModel, IHelpTopic, IDataErrorInfo
    {
        public override string HelpTopic { get { return "Directory Services"; } }

        public DirectoryServiceModel Model { get; private set; }

        /// <summary>
        /// Each read of this property (and of the other command properties) creates a new
        /// AsyncCommand object.
        /// </summary>
        public override ICommand TestCommand => new AsyncCommand(Test);
        public override ICommand SaveCommand { get { return new AsyncCommand(Save); } }

        /// <summary>
        /// Delete is offered only when the model's Id is nonzero.
        /// </summary>
        public override bool DisplayDelete { get { return Model.Id != 0; } }
        public override ICommand DeleteCommand { get { return new AsyncCommand(DeletePrompt); } }

        public string ImageLargeStyle { get { return "DSDocumentStyle"; } }
        public AutoGenerateNameViewModel AutoGenerateNameVM { get; private set; }

        public BaseVerboseViewModel VerboseVM { get; set; }

        public DirectoryServicePropertiesDocViewModel(DirectoryServiceModel model)
        {
            // The view model keeps its own DirectoryServiceModel built from the argument, so the
            // setters below change that instance rather than the object the caller passed.
            Model = new DirectoryServiceModel(model);

            if (Model.IsNew)
            {
                Title = Resources.NEW_DIRECTORY_SERVICE_EX;
            }
            else
            {
                // Existing services get the same "<model> - Properties" form that Save sets after
                // an update.
                Title = String.Format("{0} - {1}", Model, Resources.PROPERTIES);
            }

            AutoGenerateNameVM = new AutoGenerateNameViewModel(Model);
            VerboseVM = new BaseVerboseViewModel();
        }

        public override void Dispose()
        {
            // Null-conditional because VerboseVM has a public setter and may have been replaced
            // with null.
            VerboseVM?.Dispose();
            base.Dispose();
        }

        public override uint Id { get { return Model.Id; } }
        public override bool IsDirty { get { return Model.IsDirty; } }

        public string DetailTitle
        {
            get
            {
                // The detail title depends on IsNew, so Save raises a change for it once the model
                // has been stored.
                if (!Model.IsNew)
                    return String.Format("{0} - {1}", Model, Resources.DIRECTORY_SERVICE_DETAIL_TITLE_EX);
                return Resources.NEW_DIRECTORY_SERVICE_EX;
            }
        }

        public string DetailSubTitle { get { return Resources.DIRECTORY_SERVICE_DETAIL_SUB_TITLE; } }

        public bool IsLogonAsEnabled
        {
            get { return Model.Authenticate; }
            set
            {
                if (Model.Authenticate != value)
                {
                    Model.Authenticate = value;  OnPropertyChanged("IsLogonAsEnabled");
                }
            }
        }

        public string Host
        {
            get { return Model.Host; }
            set
            {
                if (Model.Host != value)
                {
                    Model.Host = value;
                    OnPropertyChanged("Host");
                    // ConnectionString is read straight from the model, so it is raised as changed
                    // here to make its bindings refresh after a Host edit; Path does the same.
                    NotifyPropertyChanged("ConnectionString");
                }
            }
        }

        public string Path
        {
            get { return Model.Path; }
            set
            {
                if (Model.Path != value)
                {
                    Model.Path = value;
                    OnPropertyChanged("Path");
                    NotifyPropertyChanged("ConnectionString");
                }
            }
        }

        public bool Encrypt
        {
            get { return Model.Encrypt; }
            set
            {
                if (Model.Encrypt != value)
                {
                    Model.Encrypt = value;
                    OnPropertyChanged("Encrypt");
                }
            }
        }

        public string ConnectionString { get { return Model.ConnectionString; } }

        public string UserName
        {
            get { return Model.UserName; }
            set
            {
                if (Model.UserName != value)
                {
                    Model.UserName = value;
                    OnPropertyChanged("UserName");
                }
            }
        }

        public string Pswd
        {
            get { return Model.Pswd; }
            set
            {
                if (Model.Pswd != value)
                {
                    Model.Pswd = value;
                    OnPropertyChanged("Pswd");
                }
            }
        }

        public string Domain
        {
            get { return Model.Domain; }
            set
            {
                if (Model.Domain != value)
                {
                    Model.Domain = value;
                    OnPropertyChanged("Domain");
                }
            }
        }

        /// <summary>
        /// Returns DomainUtil.Items itself, not a separate list.
        /// </summary>
        public List<string> AvailableDomains { get { return DomainUtil.Items; } }

        public async Task Test()
        {
            try
            {
                // A call made while a test is already awaiting its result returns without starting
                // a second test.
                if (IsWaitingForResult)
                    return;

                IsWaitingForResult = true;
                await MainViewModel.Instance.Test(Model, OnProgress);
            }
            catch (Exception ex)
            {
                // Test errors are shown to the user and not rethrown, so the command caller never
                // sees them.
                Commands.DisplayException.Invoke(ex);
            }
            finally
            {
                // Cleared whether the test finished or threw, so the next call can run.
                IsWaitingForResult = false;
            }
        }

        public override async Task Save()
        {
            // Unlike Test, Save throws on validation failure and leaves the handling to its
            // caller.
            if (!Validate())
                throw (new Exception(Resources.VALIDATION_ERRORS));

            await MainViewModel.Instance.UpdateModel(Model);
            Title = String.Format("{0} - {1}", Model, Resources.PROPERTIES);
            // Refreshes the texts and the Delete button, which depend on IsNew and Id and may have
            // changed during the update.
            NotifyPropertiesChanged();
        }

        public async Task DeletePrompt()
        {
            await MainViewModel.Instance.DeletePrompt(new DirectoryServiceViewModel(null, Model, true));
        }

        void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged("DetailTitle");
            NotifyPropertyChanged("DetailSubTitle");
            NotifyPropertyChanged("DisplayDelete");
        }

        #region IDataErrorInfo Interface
        public string this[string columnName]
        {
            get
            {
                // A binding on AutoGenerateNameVM reports the model's "Name" errors, so the name
                // editor shows name validation messages; every other column name goes to the model
                // unchanged.
                if (columnName == "AutoGenerateNameVM")
                    return Model["Name"];

                return Model[columnName];
            }
        }
        #endregion

        public override bool Validate()
        {
            if (!Model.IsNameValid())
                return false;

            if (AutoGenerateNameVM != null && !AutoGenerateNameVM.Validate())
                return false;

            if (!Model.IsPathValid())
                return false;
            if (!Model.IsUserValid())
                return false;
            if (!Model.IsPswdValid())
                return false;

            return true;
        }

        void OnProgress(int commandId, XPlatformShared.Level level, string message, int progress)
        {
            // Progress may be reported while the test is still awaiting, so the log entry is
            // posted to MainViewModel's Context and VerboseVM is changed on that context rather
            // than on the caller's thread.
            MainViewModel.Instance.Context.Post(x =>
            {
                VerboseVM.Add(new ServerLogEntryViewModel(level, message));
            }, null);
        }
    }
}
