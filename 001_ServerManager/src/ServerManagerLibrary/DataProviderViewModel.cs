/*
 * Represents one data provider both as a tree node and as the editable object behind its
 * properties document. The provider's type selects a type-specific child view model, TypeVM, that
 * holds the per-type settings. The provider's role decides the node's opacity, its extra Audit
 * menu entries and whether log-repository child nodes are built under it. Save and Test both
 * validate into a verbose log view model, pass OnProgress to MainViewModel, and use the shared
 * IIsWaitingForResultVM flag to refuse a second call while one is running. OnProgress posts each
 * message to MainViewModel's synchronization context before adding it to the log.
 */
using System;
using System.Windows;
using XPlatformShared.Interface;
using XPlatformShared.Protocols;
using System.Threading.Tasks;
using System.Collections.ObjectModel;


namespace ServerManagerLibrary
{
    public class DataProviderViewModel : BaseObjectViewModel<DataProviderModel>
    {
        /// <summary>
        /// Optional log type filter handed to the log-repository child nodes. It stays null when
        /// the first constructor is used, and a three-argument call binds to that one.
        /// </summary>
        private readonly LogTypes? LogType;
        private LogRepositoryAllHostsGroupViewModel AllHostsGroupVM;
        private LogRepositoryHostsViewModel HostsVM;

        public DataProviderViewModel(TreeNodeViewModel parent, DataProviderModel model, bool isLastNode = true)
            : base(parent, model, isLastNode)
        {
            ImageStyle = "DataProviderTreeNodeStyle";
        }

        public DataProviderViewModel(TreeNodeViewModel parent, DataProviderModel model, bool isLastNode, LogTypes? logtype = null)
            : base(parent, model, isLastNode)
        {
            LogType = logtype;
            ImageStyle = "DataProviderTreeNodeStyle";
        }

        protected override void CreateTypeViewModel()
        {
            // Types without a case here, CosmosDb among them, get a null TypeVM; the notification
            // lets bindings pick up the new or cleared value.
            switch(Type)
            {
                case DataProviderTypes.FileSystem:
                    TypeVM = new FileSystemDataProviderViewModel(this);
                    break;

                case DataProviderTypes.SqlServer:
                    TypeVM = new SqlServerDataProviderViewModel(this);
                    break;

                case DataProviderTypes.MySql:
                    TypeVM = new MySqlDataProviderViewModel(this);
                    break;

                case DataProviderTypes.ElasticSearch:
                    TypeVM = new ElasticSearchDataProviderViewModel(this);
                    break;

                case DataProviderTypes.Sqlite:
                    TypeVM = new SqliteDataProviderViewModel(this);
                    break;

                default:
                    TypeVM = null;
                    break;
            }

            NotifyPropertyChanged("TypeVM");
        }

        public override void InitializationComplete()
        {
            base.InitializationComplete();
            // The verbose log view model is set up only after the base class has finished its own
            // initialisation.
            InitializeVerboseVM();
        }

        public override double Opacity
        {
            get
            {
                // History, None and Audit providers are drawn dimmed at 0.76; every other role,
                // such as Primary, Archive or Aux, is fully opaque.
                switch (Model.TypeModel.Role)
                {
                    case DataProviderRoleTypes.History:
                    case DataProviderRoleTypes.None:
                    case DataProviderRoleTypes.Audit:
                        return 0.76;

                    default:
                        return 1;
                }
            }
        }

        public DataProviderTypes Type
        {
            get
            {
                return Model.Type;
            }
        }


        public override int TypeId
        {
            get
            {
                return Model.TypeId;
            }
            set
            {
                // The new type id is stored before the type view model is rebuilt; after that,
                // defaults for the new type are applied and the name is regenerated from the
                // updated model.
                Model.TypeId = value;
                CreateTypeViewModel();

                Model.SetDefaultValues();
                AutoGenerateNameVM.AutoGenerateName(this);
            }
        }

        public string DisplayType
        {
            get
            {
                DataProviderTypesHelper helper = new DataProviderTypesHelper();

                try
                {
                    // TypeId is used directly as an index into the helper's array; an id outside
                    // the array, or any other failure, yields an empty string rather than an
                    // exception.
                    PolymorphicType<DataProviderTypes> type = helper.AvailableTypes[Model.TypeId];
                    return type.Name;
                }
                catch (Exception)
                {
                    return String.Empty;
                }
            }
        }

        public override String Text
        {
            get
            {
                if (Model.IsNew)
                {
                    return Resources.NEW_DATA_PROVIDER;
                }

                return Model.Name;
            }
        }


        public String PropertiesTitle
        {
            get
            {
                // A positive Id marks a stored provider; Id 0 gets the title for a newable object.
                if(Id > 0)
                {
                    return Resources.PROPERTIES_DATA_PROVIDER;
                }

                return Resources.NEWABLE_OBJECT_DATA_PROVIDER_NAME;
            }
        }

        public bool DisplayTest
        {
            get
            {
                return true;
            }
        }


        public async override Task Save(bool validate = true)
        {
            // The shared busy flag blocks re-entry, so a second Save while one is running returns
            // without doing anything. Without an IIsWaitingForResultVM there is no guard at all.
            if (IIsWaitingForResultVM != null)
            {
                if (IIsWaitingForResultVM.IsWaitingForResult)
                {
                    return;
                }

                IIsWaitingForResultVM.IsWaitingForResult = true;
            }

           

            try
            {
                if (validate)
                {

                    if (VerboseVM == null)
                    {
                        VerboseVM = new BaseVerboseViewModel();
                        NotifyPropertyChanged("VerboseVM");
                    }

                    // Clears the previous messages before validating so only this run's output is
                    // shown.
                    VerboseVM.Clear(this);

                    if (!Validate())
                    {
                        // Validation failures propagate to the caller as an exception; the finally
                        // block still clears the busy flag.
                        throw new Exception(Resources.VALIDATION_ERRORS);
                    }

                    // Initialize runs only on the validating path; with validate false the model
                    // goes straight to UpdateModel.
                    await MainViewModel.Instance.Initialize(
                        Model,
                        new OnProgressDelegate(OnProgress));
                }

                await MainViewModel.Instance.UpdateModel(Model);
            }
            finally
            {
                if (IIsWaitingForResultVM != null)
                {
                    IIsWaitingForResultVM.IsWaitingForResult = false;
                }
            }
        }

        public override void ViewDetail()
        {
            MainViewModel.Instance.ViewDoc(this);
        }

        public async Task Test()
        {
            // Unlike Save, Test does not run at all without a busy-flag holder, since its finally
            // block resets the flag unconditionally.
            if (IIsWaitingForResultVM == null) { return; }

            if (IIsWaitingForResultVM.IsWaitingForResult) { return; }
            IIsWaitingForResultVM.IsWaitingForResult = true;

            try
            {
                if (VerboseVM == null)
                {
                    VerboseVM = new BaseVerboseViewModel();
                    NotifyPropertyChanged("VerboseVM");
                }

                VerboseVM.Clear(this);

                // On a failed validation the error flags on this view model and its type view
                // model are reset before throwing; the catch below shows the exception to the
                // user.
                if (!Validate())
                {
                    HasErrors = false;

                    if (TypeVM != null)
                    {
                        TypeVM.HasErrors = false;
                    }

                    throw new Exception(Resources.VALIDATION_ERRORS);
                }

                await MainViewModel.Instance.Test(Model, new OnProgressDelegate(OnProgress));

                // Reached only if the test call completes without throwing.
                Commands.DisplaySuccess(Resources.TEST_SUCCESS);
            }
            catch(Exception exc)
            {
                Commands.DisplayException(exc);
            }
            finally
            {
                IIsWaitingForResultVM.IsWaitingForResult = false;
            }
        }

        private void OnProgress(int commandId, XPlatformShared.Level level, String message, int progress)
        {
            // Post queues the add on MainViewModel's synchronization context instead of changing
            // VerboseVM on the reporting thread. VerboseVM is read when the callback runs, not
            // when it is queued.
            MainViewModel.Instance.Context.Post(new System.Threading.SendOrPostCallback(x =>
            {
                VerboseVM.Add(new ServerLogEntryViewModel(level, message));
            }), null);
        }

        public override ObservableCollection<MenuItemModel> MenuItemVMs
        {
            get
            {
                // Audit providers get a View entry at index 0, followed by a null entry at index
                // 1, ahead of the base items; View opens the audit document.
                if(Model.TypeModel.Role == DataProviderRoleTypes.Audit)
                {
                    ObservableCollection<MenuItemModel> menuItems = base.MenuItemVMs;

                    menuItems.Insert(0, new MenuItemModel(Resources.MENU_ITEM_VIEW, "AuditMenuStyle", new Command(View)));
                    menuItems.Insert(1, null);

                    return menuItems;
                }

                return base.MenuItemVMs;
            }
        }
        public void View(object sender)
        {
            MainViewModel.Instance.ViewDoc(MainViewModel.Instance.AuditVM);
        }


        public override void Properties(object sender)
        {
            try
            {
                MainViewModel.Instance.ViewDoc(this);
            }
            catch(Exception exc)
            {
                Commands.DisplayException(exc);
            }
        }

        protected override DataProviderModel CopyModel()
        {
            // Copies through the model's copy constructor.
            return new DataProviderModel(Model);
        }
        protected override Task LoadChildren()
        {
            // When children are hidden, only the loading placeholder is removed.
            if (!DisplayChildren)
            {
                RemoveLoadingViewModel();
                return Task.CompletedTask;
            }

            try
            {
                AddLoadingNode();

                // Only Primary, Archive and Aux providers get host child nodes; other roles add
                // nothing besides the placeholder, which is removed below.
                switch (Model.TypeModel.Role)
                {
                    case DataProviderRoleTypes.Primary:
                    case DataProviderRoleTypes.Archive:
                    case DataProviderRoleTypes.Aux:
                       
                            // Each child node is created once and cached in its field, so repeated
                            // loads do not add duplicates.
                            if (AllHostsGroupVM == null)
                            {
                                AllHostsGroupVM = new LogRepositoryAllHostsGroupViewModel(this, LogType);
                                AddChild(AllHostsGroupVM, false);
                            }
                            if (HostsVM == null)
                            {
                                HostsVM = new LogRepositoryHostsViewModel(this, LogType);
                                AddChild(HostsVM, false);
                            }
                        break;
                }

                RemoveLoadingViewModel();

                // Once the nodes are in place, each child sorts its own children.
                foreach (TreeNodeViewModel vm in Children)
                {
                    vm.SortChildren();
                }
            }
            catch (Exception exc)
            {
                // A failure still removes the loading placeholder, and the error is shown instead
                // of faulting the returned task.
                RemoveLoadingViewModel();
                Commands.DisplayException(exc);
            }

            // All the work is synchronous, so the task is already completed when returned.
            return Task.CompletedTask;

        }
    }
}
