/*
 * Edits the include and exclude user lists of one or several user filter models, with an optional
 * tab title, and sets ValidateADUsers on all of them. The two list editors share one suggestion
 * list that is filled on first demand. It gets built-in account names first, then directory users
 * from MainViewModel.Instance.GetActiveDirectoryUsers. Validate commits any non-empty item still
 * held by either editor before reporting success.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ServerManagerLibrary;
using ServerManagerLibrary;
using ServerManagerLibrary;

namespace ServerManagerLibrary
{
    public class UserFilterOptionsTabViewModel : TabItemViewModel, IHelpTopic
    {
        /// <summary>
        /// Constructors that take one model wrap it in a one-item list.
        /// </summary>
        private List<UserFiltersModel> models;

        /// <summary>
        /// Null until first queried; the null test in AvailableItems starts the load once.
        /// </summary>
        private ObservableCollection<string> availableUsersAndGroups = null;

        public virtual string HelpTopic => "User Group Filters";

        public SelectStringListModelViewModel2 IncludeUsersVM 
        { 
            get; 
            private set;
        }

        public SelectStringListModelViewModel2 ExcludeUsersVM 
        { 
            get; 
            private set; 
        }

        public UserFilterOptionsTabViewModel(UserFiltersModel model) : base(Resources.LOG_MONITOR_USER_FILTERS_TAB_NAME)
        {
            models = new List<UserFiltersModel> {model};                   
        }

        public UserFilterOptionsTabViewModel(string title, UserFiltersModel model) : base(title)
        {
            models = new List<UserFiltersModel> { model };
        }

        public UserFilterOptionsTabViewModel(List<UserFiltersModel> models)
            : base(Resources.LOG_MONITOR_USER_FILTERS_TAB_NAME)
        {
            this.models = models;
        }

        public UserFilterOptionsTabViewModel(string title, List<UserFiltersModel> models)
            : base(title)
        {
            this.models = models;
        }

        public override void InitializationComplete()
        {
            base.InitializationComplete();

            var includeUsers = new List<StringListModel>();
            var excludeUsers = new List<StringListModel>();

            // Gathers each model's include and exclude lists, so each editor receives the lists of
            // all models.
            foreach (var model in models)
            {
                includeUsers.Add(model.IncludeUsers);
                excludeUsers.Add(model.ExcludeUsers);
            }



            IncludeUsersVM = new SelectStringListModelViewModel2(includeUsers)
            {
                LabelContent = Resources.EVT_INCLUDE_USERS_FILTER,
                QueryAvailableItems = this.AvailableItems
            };
            NotifyPropertyChanged("IncludeUsersVM");

            ExcludeUsersVM = new SelectStringListModelViewModel2(excludeUsers)
            {
                LabelContent = Resources.EVT_EXCLUDE_USERS_FILTER,
                QueryAvailableItems = this.AvailableItems
            };
            NotifyPropertyChanged("ExcludeUsersVM");
        }

        /// <summary>
        /// Both editors must exist before this is first called, because the load notifies each of
        /// them.
        /// </summary>
        private ObservableCollection<string> AvailableItems()
        {
            if (availableUsersAndGroups == null)
            {
                availableUsersAndGroups = new ObservableCollection<string>();

                GetAvailableItemsAsync().FireAndForget();
            }

            return availableUsersAndGroups;
        }

        private async Task GetAvailableItemsAsync()
        {
            // Assigned before the first await, so the caller that triggered the load already gets
            // this collection with the built-in names.
            availableUsersAndGroups = new ObservableCollection<string>
            {
                ///////////
                // Users //
                /////////
                I18NResources.AD_DOMAIN_ADMINS,
                I18NResources.AD_DOMAIN_USERS,
                "NT AUTHORITY\\SYSTEM",
                @"NT SERVICE\TrustedInstaller",
                "ANONYMOUS LOGON",

                /////////////////////////
                // Event log instances //
                ///////////////////////
                "SYSTEM"
            };

            IncludeUsersVM.NotifyPropertyChanged("AvailableItems");
            ExcludeUsersVM.NotifyPropertyChanged("AvailableItems");

            try
            {
                // Directory users are appended after the built-in names, and then both editors are
                // told to refresh.
                availableUsersAndGroups.AddRange(await MainViewModel.Instance.GetActiveDirectoryUsers());

                IncludeUsersVM.NotifyPropertyChanged("AvailableItems");
                ExcludeUsersVM.NotifyPropertyChanged("AvailableItems");
            }
            catch (Exception)
            {
                // Any failure from the directory query is swallowed, and the built-in names stay.
                ;
            }
        }

        #region Public Properties

        /// <summary>
        /// Write-only. A null from an indeterminate checkbox leaves the models and notifications
        /// untouched; otherwise the value goes to every model.
        /// </summary>
        public bool? ValidateADUsers 
        {
            set
            {
                if (value == null)
                {
                    return;
                }

                foreach (var item in models)
                {
                    item.ValidateADUsers = (bool)value;
                }
                OnPropertyChanged("ValidateADUsers");
            }
        }

        #endregion // Public Properties

        #region Public Functions

        public override bool Validate()
        {
            // When an editor still holds a non-empty Item, Add is called for it before success is
            // reported.
            if (IncludeUsersVM != null && !string.IsNullOrEmpty(IncludeUsersVM.Item))
            {
                IncludeUsersVM.Add();
            }
            if (ExcludeUsersVM != null && !string.IsNullOrEmpty(ExcludeUsersVM.Item))
            {
                ExcludeUsersVM.Add();
            }
            // Validation itself never fails.
            return true;
        }

        #endregion // Public Functions
    }
}
