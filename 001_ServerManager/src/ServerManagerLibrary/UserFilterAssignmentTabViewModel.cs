/*
 * Edits the include and exclude user lists of one or several user filter models through two list
 * editors that share one suggestion list. The suggestions are loaded lazily. The first query
 * starts a background load that shows two built-in group names at once. It then appends the Active
 * Directory users from MainViewModel.Instance.GetActiveDirectoryUsers when they arrive.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ServerManagerLibrary;
using ServerManagerLibrary;
using ServerManagerLibrary;

namespace ServerManagerLibrary
{
    public class UserFilterAssignmentTabViewModel : TabItemViewModel, IHelpTopic
    {
        #region Fields/Properties

        /// <summary>
        /// The single-model constructor wraps its model in a one-item list, so all the code below
        /// works on a list.
        /// </summary>
        private System.Collections.Generic.List<UserFiltersModel> models;

        /// <summary>
        /// Stays null until the first query, and that query is what starts the load.
        /// </summary>
        private ObservableCollection<string> availableUsersAndGroups = null;

        #endregion // Fields/Properties

        #region IHelpTopic

        public string HelpTopic => "User Group Filters";

        #endregion // IHelpTopic

        #region Public Properties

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

        #endregion // Public Properties

        #region Constructors/Destructors

        public UserFilterAssignmentTabViewModel(UserFiltersModel model)
            : base(Resources.TAB_USER_FILTER)
        {
            models = new System.Collections.Generic.List<UserFiltersModel>();
            models.Add(model);
        }

        public UserFilterAssignmentTabViewModel(System.Collections.Generic.List<UserFiltersModel> models)
            : base(Resources.TAB_USER_FILTER)
        {
            this.models = models;
        }

        #endregion // Constructors/Destructors

        #region TabItemViewModel Overrides

        public override void InitializationComplete()
        {
            base.InitializationComplete();

            var includeUsers = new System.Collections.Generic.List<StringListModel>();
            var excludeUsers = new System.Collections.Generic.List<StringListModel>();

            // Collects each model's lists, so each editor is given the lists of all the selected
            // models.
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
            // Raised because the property is assigned here, after construction.
            NotifyPropertyChanged("IncludeUsersVM");

            ExcludeUsersVM = new SelectStringListModelViewModel2(excludeUsers)
            {
                LabelContent = Resources.EVT_EXCLUDE_USERS_FILTER,
                QueryAvailableItems = this.AvailableItems
            };
            NotifyPropertyChanged("ExcludeUsersVM");
        }

        #endregion // TabItemViewModel Overrides

        #region Helper Functions

        /// <summary>
        /// Returns the current collection; both editors must already exist, because the load
        /// notifies them both.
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
            // Replaces the field before the first await, so the AvailableItems call that started
            // this load returns this filled collection rather than the empty one it created.
            availableUsersAndGroups = new ObservableCollection<string>
            {
                ///////////
                // Users //
                /////////
                I18NResources.AD_DOMAIN_ADMINS,
                I18NResources.AD_DOMAIN_USERS
            };

            IncludeUsersVM.NotifyPropertyChanged("AvailableItems");
            ExcludeUsersVM.NotifyPropertyChanged("AvailableItems");

            try
            {
                // Appends to the collection the editors already hold and tells both of them to
                // refresh.
                availableUsersAndGroups.AddRange(await MainViewModel.Instance.GetActiveDirectoryUsers());

                IncludeUsersVM.NotifyPropertyChanged("AvailableItems");
                ExcludeUsersVM.NotifyPropertyChanged("AvailableItems");
            }
            catch (Exception)
            {
                // A failed directory query is swallowed, and the built-in entries remain.
                ;
            }
        }
        #endregion // Helper Functions
    }
}
