/*
 * Builds and opens the view-model trees and property documents for filters, actions, schedules,
 * key values, data providers, directory services and auto-config items, and sends log-repository
 * work to the server. Each Get...ViewModels or Get...Tree method creates a new root, links it to
 * the matching shared root (FilterVMs, ActionVMs and so on) with ReferenceModels, and wraps each
 * top-level child's model in a new node parented to that root; the original nodes are never added
 * to it. Create... methods choose a parent from the sender, build a new model and pass it to a
 * ViewDoc overload, which either shows an open document or adds one with AddDocView. Server calls
 * go through InvokeMethodAsync with an object id from cd, the method name as a string, and this as
 * the first argument.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Newtonsoft.Json.Linq;
using XPlatformShared.Protocols;

#endregion

namespace ServerManagerLibrary
{
    public partial class MainViewModel : BaseViewModel
    {
        /// <summary>
        /// Builds a flat filter tree for one log type. Groups are copied whatever the log type,
        /// except the group whose Id is 0. Filters are copied only when their type matches logType,
        /// or when logType is All, or when their type has no case below. For example, with logType
        /// Syslog, an EventLog filter is skipped, a Syslog filter is added, and a filter of a type
        /// without a case is added.
        /// </summary>
        public FiltersViewModel GetFilterViewModels(LogTypes logType)
        {
            FiltersViewModel vm = new FiltersViewModel(logType);
            vm.ReferenceModels(FilterVMs);

            foreach (TreeNodeViewModel tvm in FilterVMs.Children)
            {
                if (tvm is FilterGroupViewModel groupVM)
                {
                    if (groupVM.Id != 0)
                    {
                        vm.AddChild(new FilterGroupViewModel(vm, groupVM.Model, false));
                    }
                }
                else if (tvm is FilterViewModel filterVM)
                {
                    if (logType == LogTypes.All)
                    {
                        vm.AddChild(new FilterViewModel(vm, filterVM.Model, true));
                    }
                    else
                    {
                        // Each continue inside this switch applies to the enclosing foreach, not
                        // the switch. It moves on to the next child without calling AddChild.
                        switch (filterVM.Model.Type)
                        {
                            case FilterTypes.EventLog:
                                if (logType != LogTypes.EventLog)
                                {
                                    continue;
                                }
                                vm.AddChild(new FilterViewModel(vm, filterVM.Model, true));
                                break;

                            case FilterTypes.Syslog:
                                if (logType != LogTypes.Syslog)
                                {
                                    continue;
                                }
                                vm.AddChild(new FilterViewModel(vm, filterVM.Model, true));
                                break;

                            case FilterTypes.TextLog:
                                if (logType != LogTypes.TextLog)
                                {
                                    continue;
                                }
                                vm.AddChild(new FilterViewModel(vm, filterVM.Model, true));
                                break;

                            case FilterTypes.GraphAuditLog:
                                if (logType != LogTypes.GraphAuditLog)
                                {
                                    continue;
                                }
                                vm.AddChild(new FilterViewModel(vm, filterVM.Model, true));
                                break;

                            case FilterTypes.SnmpTrap:
                                if (logType != LogTypes.SnmpTrap)
                                {
                                    continue;
                                }
                                vm.AddChild(new FilterViewModel(vm, filterVM.Model, true));
                                break;

                            case FilterTypes.DirectoryService:
                                if (logType != LogTypes.DirectoryService)
                                {
                                    continue;
                                }
                                vm.AddChild(new FilterViewModel(vm, filterVM.Model, true));
                                break;

                            // Filter types with no case here get no log-type check, so they appear
                            // for every logType.
                            default:
                                vm.AddChild(new FilterViewModel(vm, filterVM.Model, true));
                                break;
                        }
                    }
                }
            }
            vm.IsExpanded = true;
            return vm;
        }

        /// <summary>
        /// Builds a filter tree for selection lists, with separate check-box settings for groups
        /// and objects. A null logType is passed straight to the root. Unlike GetFilterViewModels,
        /// each group loads its whole subtree at once, and the root's FilterOutModel decides which
        /// top-level filters are left out.
        /// </summary>
        public FiltersViewModel GetFilterTree(bool displayGroupCheckBox, bool displayObjectCheckBox, LogTypes? logType)
        {
            FiltersViewModel vm = new FiltersViewModel(logType)
            {
                DisplayChildren = false,
                DisplayCheckBox = displayGroupCheckBox,
                DisplayObjectCheckBoxes = displayObjectCheckBox
            };
            vm.ReferenceModels(FilterVMs);

            foreach (TreeNodeViewModel tnvm in FilterVMs.Children)
            {
                if (tnvm is FilterGroupViewModel groupVM)
                {
                    // The group with Id 0 is left out of this tree. Every other group gets the
                    // same display settings as the root.
                    if (tnvm.Id != 0)
                    {
                        FilterGroupViewModel childVM = new FilterGroupViewModel(vm, groupVM.Model, false)
                        {
                            DisplayChildren = false,
                            DisplayCheckBox = displayGroupCheckBox,
                            DisplayObjectCheckBoxes = displayObjectCheckBox
                        };
                        vm.AddChild(childVM);
                        // The group is attached to the root first, and only then are its nested
                        // groups and objects loaded.
                        childVM.LoadAllGroupAndObjectChildren();
                    }
                }
                else if (tnvm is FilterViewModel filterVM)
                {
                    if (!vm.FilterOutModel(filterVM.Model))
                    {
                        FilterViewModel fvm = new FilterViewModel(vm, filterVM.Model, true)
                        {
                            DisplayCheckBox = displayObjectCheckBox
                        };
                        vm.AddChild(fvm);
                    }
                }
            }
            vm.IsExpanded = true;
            return vm;
        }

        /// <summary>
        /// Starts a new email action. If the sender is not an ActionGroupViewModel, including when
        /// it is null, the new action goes under the root ActionVMs. Any exception is shown through
        /// Commands instead of being thrown.
        /// </summary>
        public void CreateAction(object sender)
        {
            try
            {
                TreeNodeViewModel parentVM = sender as ActionGroupViewModel;
                if (parentVM == null)
                {
                    parentVM = ActionVMs;
                }
                ViewDoc(new ActionViewModel(parentVM, new ActionModel(ActionTypes.Email), true));
            }
            catch (Exception e)
            {
                Commands.DisplayException(e);
            }
        }

        /// <summary>
        /// New models always get a new document, which is also returned. For an existing model, a
        /// document is added only when ViewDetail returns false. When ViewDetail returns true, the
        /// result is null, so callers must handle null.
        /// </summary>
        public ActionPropertiesDocViewModel ViewDoc(ActionViewModel vm)
        {
            ActionPropertiesDocViewModel resultVM = null;
            if (vm.Model.IsNew)
            {
                resultVM = new ActionPropertiesDocViewModel(vm.Model);
                AddDocView(resultVM);
                return resultVM;
            }
            else
            {
                if (!ViewDetail<ActionPropertiesDocViewModel>(vm))
                {
                    resultVM = new ActionPropertiesDocViewModel(vm.Model);
                    AddDocView(resultVM);
                }
            }
            return resultVM;
        }

        public async Task Test(ActionModel model, OnProgressDelegate progressCallback)
        {
            // The third argument is true only when a progress callback is given. The data-provider
            // and directory-service Test overloads always pass true. When cd is null, the ?.
            // operator passes a null object id.
            await InvokeMethodAsync(cd?.ActionsOid, "Test", new object[] { this, model, progressCallback != null }, progressCallback);
        }

        /// <summary>
        /// Wraps every top-level action group and action under a new root. Unlike the tree
        /// builders, groups are not expanded and the group with Id 0 is kept.
        /// </summary>
        public ActionsViewModel GetActionsViewModels()
        {
            ActionsViewModel vm = new ActionsViewModel();
            vm.ReferenceModels(ActionVMs);

            foreach (TreeNodeViewModel tvm in ActionVMs.Children)
            {
                if (tvm is ActionGroupViewModel groupVM)
                {
                    vm.AddChild(new ActionGroupViewModel(vm, groupVM.Model, false));
                }
                else if (tvm is ActionViewModel actionVM)
                {
                    vm.AddChild(new ActionViewModel(vm, actionVM.Model, true));
                }
            }
            vm.IsExpanded = true;
            return vm;
        }

        /// <summary>
        /// Follows the same pattern as GetFilterTree, but every top-level action is added without a
        /// log-type check.
        /// </summary>
        public ActionsViewModel GetActionTree(bool displayGroupCheckBox, bool displayObjectCheckBox)
        {
            ActionsViewModel vm = new ActionsViewModel()
            {
                DisplayChildren = false,
                DisplayCheckBox = displayGroupCheckBox,
                DisplayObjectCheckBoxes = displayObjectCheckBox
            };
            vm.ReferenceModels(ActionVMs);

            foreach (TreeNodeViewModel tnvm in ActionVMs.Children)
            {
                if (tnvm is ActionGroupViewModel groupVM)
                {
                    if (tnvm.Id != 0)
                    {
                        ActionGroupViewModel childVM = new ActionGroupViewModel(vm, groupVM.Model, false)
                        {
                            DisplayChildren = false,
                            DisplayCheckBox = displayGroupCheckBox,
                            DisplayObjectCheckBoxes = displayObjectCheckBox
                        };
                        vm.AddChild(childVM);
                        childVM.LoadAllGroupAndObjectChildren();
                    }
                }
                else if (tnvm is ActionViewModel actionVM)
                {
                    ActionViewModel fvm = new ActionViewModel(vm, actionVM.Model, true)
                    {
                        DisplayCheckBox = displayObjectCheckBox
                    };
                    vm.AddChild(fvm);
                }
            }
            vm.IsExpanded = true;
            return vm;
        }

        /// <summary>
        /// If the sender is not a ScheduleGroupViewModel, the new schedule goes under ScheduleVMs.
        /// Any exception is shown through Commands.
        /// </summary>
        public void CreateSchedule(object sender)
        {
            try
            {
                TreeNodeViewModel parentVM = sender as ScheduleGroupViewModel;
                if (parentVM == null)
                {
                    parentVM = ScheduleVMs;
                }
                ViewDoc(new ScheduleViewModel(parentVM, new ScheduleModel(), true));
            }
            catch (Exception e)
            {
                Commands.DisplayException(e);
            }
        }

        /// <summary>
        /// New schedules always open a new document. Existing ones get a new document only when
        /// ViewDetail returns false. Nothing is returned.
        /// </summary>
        public void ViewDoc(ScheduleViewModel vm)
        {
            if (vm.Model.IsNew)
            {
                AddDocView(new SchedulePropertiesDocViewModel(vm.Model));
            }
            else
            {
                if (!ViewDetail<SchedulePropertiesDocViewModel>(vm))
                {
                    AddDocView(new SchedulePropertiesDocViewModel(vm.Model));
                }
            }
        }

        /// <summary>
        /// Copies top-level schedule groups and schedules one level deep. The group with Id 0 is
        /// kept.
        /// </summary>
        public SchedulesViewModel GetScheduleViewModels()
        {
            SchedulesViewModel vm = new SchedulesViewModel();
            vm.ReferenceModels(ScheduleVMs);

            foreach (TreeNodeViewModel tvm in ScheduleVMs.Children)
            {
                if (tvm is ScheduleGroupViewModel groupVM)
                {
                    vm.AddChild(new ScheduleGroupViewModel(vm, groupVM.Model, false));
                }
                else if (tvm is ScheduleViewModel scheduleVM)
                {
                    vm.AddChild(new ScheduleViewModel(vm, scheduleVM.Model, true));
                }
            }
            vm.IsExpanded = true;
            return vm;
        }

        /// <summary>
        /// Groups with a non-zero Id load their full subtree. Top-level schedules get only the
        /// object check-box setting.
        /// </summary>
        public SchedulesViewModel GetScheduleTree(bool displayGroupCheckBox, bool displayObjectCheckBox)
        {
            SchedulesViewModel vm = new SchedulesViewModel()
            {
                DisplayChildren = false,
                DisplayCheckBox = displayGroupCheckBox,
                DisplayObjectCheckBoxes = displayObjectCheckBox
            };
            vm.ReferenceModels(ScheduleVMs);

            foreach (TreeNodeViewModel tnvm in ScheduleVMs.Children)
            {
                if (tnvm is ScheduleGroupViewModel groupVM)
                {
                    if (tnvm.Id != 0)
                    {
                        ScheduleGroupViewModel childVM = new ScheduleGroupViewModel(vm, groupVM.Model, false)
                        {
                            DisplayChildren = false,
                            DisplayCheckBox = displayGroupCheckBox,
                            DisplayObjectCheckBoxes = displayObjectCheckBox
                        };
                        vm.AddChild(childVM);
                        childVM.LoadAllGroupAndObjectChildren();
                    }
                }
                else if (tnvm is ScheduleViewModel scheduleVM)
                {
                    ScheduleViewModel fvm = new ScheduleViewModel(vm, scheduleVM.Model, true)
                    {
                        DisplayCheckBox = displayObjectCheckBox
                    };
                    vm.AddChild(fvm);
                }
            }
            vm.IsExpanded = true;
            return vm;
        }

        /// <summary>
        /// If the sender is not a KeyValueGroupViewModel, the new item goes under KeyValueVMs. Any
        /// exception is shown through Commands.
        /// </summary>
        public void CreateKeyValue(object sender)
        {
            try
            {
                TreeNodeViewModel parentVM = sender as KeyValueGroupViewModel;
                if (parentVM == null)
                {
                    parentVM = KeyValueVMs;
                }
                ViewDoc(new KeyValueTreeViewModel(parentVM, new KeyValueModel(), true));
            }
            catch (Exception e)
            {
                Commands.DisplayException(e);
            }
        }

        /// <summary>
        /// Uses the same IsNew and ViewDetail pattern as the schedule ViewDoc.
        /// </summary>
        public void ViewDoc(KeyValueTreeViewModel vm)
        {
            if (vm.Model.IsNew)
            {
                AddDocView(new KeyValuePropertiesDocViewModel(vm.Model));
            }
            else
            {
                if (!ViewDetail<KeyValuePropertiesDocViewModel>(vm))
                {
                    AddDocView(new KeyValuePropertiesDocViewModel(vm.Model));
                }
            }
        }

        /// <summary>
        /// Copies top-level key-value groups and items one level deep. The group with Id 0 is kept.
        /// </summary>
        public KeyValuesViewModel GetKeyValueViewModels()
        {
            KeyValuesViewModel vm = new KeyValuesViewModel();
            vm.ReferenceModels(KeyValueVMs);

            foreach (TreeNodeViewModel tvm in KeyValueVMs.Children)
            {
                if (tvm is KeyValueGroupViewModel groupVM)
                {
                    vm.AddChild(new KeyValueGroupViewModel(vm, groupVM.Model, false));
                }
                else if (tvm is KeyValueTreeViewModel keyValueVM)
                {
                    vm.AddChild(new KeyValueTreeViewModel(vm, keyValueVM.Model, true));
                }
            }
            vm.IsExpanded = true;
            return vm;
        }

        /// <summary>
        /// Groups with a non-zero Id load their full subtree. Top-level items get only the object
        /// check-box setting.
        /// </summary>
        public KeyValuesViewModel GetKeyValueTree(bool displayGroupCheckBox, bool displayObjectCheckBox)
        {
            KeyValuesViewModel vm = new KeyValuesViewModel()
            {
                DisplayChildren = false,
                DisplayCheckBox = displayGroupCheckBox,
                DisplayObjectCheckBoxes = displayObjectCheckBox
            };
            vm.ReferenceModels(KeyValueVMs);

            foreach (TreeNodeViewModel tnvm in KeyValueVMs.Children)
            {
                if (tnvm is KeyValueGroupViewModel groupVM)
                {
                    if (tnvm.Id != 0)
                    {
                        KeyValueGroupViewModel childVM = new KeyValueGroupViewModel(vm, groupVM.Model, false)
                        {
                            DisplayChildren = false,
                            DisplayCheckBox = displayGroupCheckBox,
                            DisplayObjectCheckBoxes = displayObjectCheckBox
                        };
                        vm.AddChild(childVM);
                        childVM.LoadAllGroupAndObjectChildren();
                    }
                }
                else if (tnvm is KeyValueTreeViewModel keyValueVM)
                {
                    KeyValueTreeViewModel fvm = new KeyValueTreeViewModel(vm, keyValueVM.Model, true)
                    {
                        DisplayCheckBox = displayObjectCheckBox
                    };
                    vm.AddChild(fvm);
                }
            }
            vm.IsExpanded = true;
            return vm;
        }

        /// <summary>
        /// If the sender is not a DataProviderGroupViewModel, the new provider goes under
        /// DataProviderVMs. Any exception is shown through Commands.
        /// </summary>
        public void CreateDataProvider(object sender)
        {
            try
            {
                TreeNodeViewModel parentVM = sender as DataProviderGroupViewModel;
                if (parentVM == null)
                {
                    parentVM = DataProviderVMs;
                }
                ViewDoc(new DataProviderViewModel(parentVM, new DataProviderModel(), true));
            }
            catch (Exception e)
            {
                Commands.DisplayException(e);
            }
        }

        /// <summary>
        /// There is no IsNew branch, so new and existing providers both go through ViewDetail
        /// first. When a document is needed, it is built on a new DataProviderModel made from
        /// vm.Model, wrapped in a new view model under vm.Parent, not on vm itself.
        /// </summary>
        public void ViewDoc(DataProviderViewModel vm)
        {
            if (!ViewDetail<DataProviderPropertiesDocViewModel>(vm))
            {
                DataProviderModel model = new DataProviderModel(vm.Model);
                DataProviderPropertiesDocViewModel dvm = new DataProviderPropertiesDocViewModel(new DataProviderViewModel(vm.Parent, model, true));
                AddDocView(dvm);
            }
        }

        public async Task Test(DataProviderModel model, OnProgressDelegate progressCallback)
        {
            await InvokeMethodAsync(cd?.DataProvidersOid, "Test", new object[] { this, model, true }, progressCallback);
        }

        /// <summary>
        /// IsDirty is cleared only after the remote Initialize finishes. If the call throws, the
        /// model stays dirty.
        /// </summary>
        public async Task Initialize(DataProviderModel model, OnProgressDelegate progressCallback)
        {
            await InvokeMethodAsync(cd?.DataProvidersOid, "Initialize", new object[] { this, model, true }, progressCallback);
            model.IsDirty = false;
        }

        /// <summary>
        /// Read from DataProviderVMs each time. It may be null, and GetDataProviderMetaDataModel
        /// checks for that.
        /// </summary>
        public DataProviderModel LogRepositoryDataProviderModel
        {
            get { return DataProviderVMs.PrimaryLogRepositoryModel; }
        }

        public DataProviderModel ArchiveLogRepositoryDataProviderModel
        {
            get { return DataProviderVMs.AchiveLogRepositoryModel; }
        }

        /// <summary>
        /// Throws NullReferenceException when the sender is null or is not an
        /// ExplicitLogsViewModel. Otherwise it takes the log type from the sender.
        /// </summary>
        public DataProvidersViewModel GetDataProviderViewModels(object sender)
        {
            ExplicitLogsViewModel explicitVM = sender as ExplicitLogsViewModel;
            if (explicitVM == null)
            {
                throw new NullReferenceException();
            }
            return GetDataProviderViewModels(explicitVM.LogType);
        }

        /// <summary>
        /// The root and its groups are built with CheckChildren and a true flag, and each provider
        /// is given logType. Nothing below the top level is expanded here.
        /// </summary>
        public DataProvidersViewModel GetDataProviderViewModels(LogTypes logType)
        {
            DataProvidersViewModel vm = new DataProvidersViewModel(logType) { CheckChildren = true };
            vm.ReferenceModels(DataProviderVMs);

            foreach (TreeNodeViewModel tvm in DataProviderVMs.Children)
            {
                if (tvm is DataProviderGroupViewModel groupVM)
                {
                    vm.AddChild(new DataProviderGroupViewModel(vm, groupVM.Model, true));
                }
                else if (tvm is DataProviderViewModel dataProviderVM)
                {
                    vm.AddChild(new DataProviderViewModel(vm, dataProviderVM.Model, false, logType));
                }
            }
            vm.IsExpanded = true;
            return vm;
        }

        /// <summary>
        /// Builds the same tree as GetDataProviderViewModels. When recurse is true, it also expands
        /// every group and provider, one after another, before returning. The loop variables are
        /// reassigned to the new nodes, so the recursion works on the new tree and not on the
        /// shared one.
        /// </summary>
        public async Task<DataProvidersViewModel> GetDataProviderViewModelsAsync(LogTypes logType, bool recurse)
        {
            DataProvidersViewModel rootVM = new DataProvidersViewModel(logType) { CheckChildren = true };
            rootVM.ReferenceModels(DataProviderVMs);

            foreach (TreeNodeViewModel tvm in DataProviderVMs.Children)
            {
                if (tvm is DataProviderGroupViewModel groupVM)
                {
                    groupVM = new DataProviderGroupViewModel(rootVM, groupVM.Model, true);
                    rootVM.AddChild(groupVM);
                    if (recurse)
                    {
                        await RecurseDataProviderGroupViewModels(groupVM);
                    }
                }
                else if (tvm is DataProviderViewModel dataProviderVM)
                {
                    dataProviderVM = new DataProviderViewModel(rootVM, dataProviderVM.Model, false, logType);
                    rootVM.AddChild(dataProviderVM);
                    if (recurse)
                    {
                        await RecurseDataProviderViewModels(dataProviderVM);
                    }
                }
            }
            rootVM.IsExpanded = true;
            return rootVM;
        }

        /// <summary>
        /// Expands the group, then walks its children depth-first. Nested groups recurse, and
        /// providers load their log index.
        /// </summary>
        private async Task RecurseDataProviderGroupViewModels(DataProviderGroupViewModel vm)
        {
            await vm.Expand(false);
            foreach (TreeNodeViewModel child in vm.Children)
            {
                if (child is DataProviderGroupViewModel childGroup)
                {
                    await RecurseDataProviderGroupViewModels(childGroup);
                }
                if (child is DataProviderViewModel childDataProvider)
                {
                    await RecurseDataProviderViewModels(childDataProvider);
                }
            }
        }

        /// <summary>
        /// The log index is fetched once per provider, before expanding, and the same array is
        /// handed to each host child. A provider with no host children still costs one GetLogIndex
        /// call.
        /// </summary>
        private async Task RecurseDataProviderViewModels(DataProviderViewModel vm)
        {
            LogIndexModel[] index = await GetLogIndex(vm.Id);
            await vm.Expand(false);
            foreach (TreeNodeViewModel child in vm.Children)
            {
                if (child is LogRepositoryHostsViewModel childHost)
                {
                    await childHost.ExpandAsync(index);
                }
            }
        }

        /// <summary>
        /// Depth-first search through all top-level nodes and their groups. Returns the first
        /// provider whose Model.Id equals id, or null if none matches.
        /// </summary>
        public DataProviderViewModel GetDataProviderViewModel(uint id)
        {
            foreach (TreeNodeViewModel tnvm in DataProviderVMs.Children)
            {
                DataProviderViewModel vm = GetDataProviderViewModel(tnvm, id);
                if (vm != null)
                {
                    return vm;
                }
            }
            return null;
        }

        /// <summary>
        /// Compares Model.Id, not the node's own Id. A node is checked as a provider first, then
        /// searched into if it is a GroupViewModel.
        /// </summary>
        private DataProviderViewModel GetDataProviderViewModel(TreeNodeViewModel treeNodeVM, uint id)
        {
            if (treeNodeVM is DataProviderViewModel dataProviderVM)
            {
                if (dataProviderVM.Model.Id == id)
                {
                    return dataProviderVM;
                }
            }
            if (treeNodeVM is GroupViewModel groupVM)
            {
                foreach (TreeNodeViewModel tnvm in groupVM.Children)
                {
                    DataProviderViewModel vm = GetDataProviderViewModel(tnvm, id);
                    if (vm != null)
                    {
                        return vm;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Only the Primary and Archive roles are handled, and any other role throws
        /// NotImplementedException. If the repository model for the role is null, the method
        /// returns null without calling the server. Otherwise it asks for metadata by the model's
        /// Id.
        /// </summary>
        public async Task<MetaDataModel> GetDataProviderMetaDataModel(DataProviderRoleTypes type)
        {
            DataProviderModel model = null;
            switch (type)
            {
                case DataProviderRoleTypes.Primary:
                    model = LogRepositoryDataProviderModel;
                    break;

                case DataProviderRoleTypes.Archive:
                    model = ArchiveLogRepositoryDataProviderModel;
                    break;

                default:
                    throw new NotImplementedException();
            }

            if (model == null)
            {
                return null;
            }

            return (MetaDataModel)await InvokeMethodAsync(cd?.LogRepositoryOid, "GetLogRepositoryMetaData", new object[] { this, model.Id });
        }

        /// <summary>
        /// Groups with a non-zero Id load their full subtree. Top-level providers are added without
        /// the log type that the other data-provider builders pass.
        /// </summary>
        public DataProvidersViewModel GetDataProviderTree(bool displayGroupCheckBox, bool displayObjectCheckBox)
        {
            DataProvidersViewModel vm = new DataProvidersViewModel()
            {
                DisplayChildren = false,
                DisplayCheckBox = displayGroupCheckBox,
                DisplayObjectCheckBoxes = displayObjectCheckBox
            };
            vm.ReferenceModels(DataProviderVMs);

            foreach (TreeNodeViewModel tnvm in DataProviderVMs.Children)
            {
                if (tnvm is DataProviderGroupViewModel groupVM)
                {
                    if (tnvm.Id != 0)
                    {
                        DataProviderGroupViewModel childVM = new DataProviderGroupViewModel(vm, groupVM.Model, false)
                        {
                            DisplayChildren = false,
                            DisplayCheckBox = displayGroupCheckBox,
                            DisplayObjectCheckBoxes = displayObjectCheckBox
                        };
                        vm.AddChild(childVM);
                        childVM.LoadAllGroupAndObjectChildren();
                    }
                }
                else if (tnvm is DataProviderViewModel dataProviderVM)
                {
                    DataProviderViewModel fvm = new DataProviderViewModel(vm, dataProviderVM.Model, true)
                    {
                        DisplayCheckBox = displayObjectCheckBox
                    };
                    vm.AddChild(fvm);
                }
            }
            vm.IsExpanded = true;
            return vm;
        }

        /// <summary>
        /// If the sender is not a DirectoryServiceGroupViewModel, the new service goes under
        /// DirectoryServiceVMs. Any exception is shown through Commands.
        /// </summary>
        public void CreateDirectoryService(object sender)
        {
            try
            {
                TreeNodeViewModel parentVM = sender as DirectoryServiceGroupViewModel;
                if (parentVM == null)
                {
                    parentVM = DirectoryServiceVMs;
                }
                ViewDoc(new DirectoryServiceViewModel(parentVM, new DirectoryServiceModel(), true));
            }
            catch (Exception e)
            {
                Commands.DisplayException(e);
            }
        }

        /// <summary>
        /// There is no IsNew branch, so new services also go through ViewDetail before a document
        /// is added.
        /// </summary>
        public void ViewDoc(DirectoryServiceViewModel vm)
        {
            if (!ViewDetail<DirectoryServicePropertiesDocViewModel>(vm))
            {
                AddDocView(new DirectoryServicePropertiesDocViewModel(vm.Model));
            }
        }

        /// <summary>
        /// Unlike the other builders, this one does not call ReferenceModels. It copies only
        /// top-level DirectoryServiceViewModel nodes, so top-level groups are left out.
        /// </summary>
        public DirectoryServicesViewModel GetDirectoryServiceViewModels()
        {
            DirectoryServicesViewModel vm = new DirectoryServicesViewModel();
            foreach (TreeNodeViewModel tnvm in DirectoryServiceVMs.Children)
            {
                if (tnvm is DirectoryServiceViewModel serviceVM)
                {
                    vm.AddChild(new DirectoryServiceViewModel(vm, serviceVM.Model, true));
                }
            }
            vm.IsExpanded = true;
            return vm;
        }

        public async Task Test(DirectoryServiceModel model, OnProgressDelegate progressCallback)
        {
            await InvokeMethodAsync(cd?.DirectoryServicesOid, "Test", new object[] { this, model, true }, progressCallback);
        }

        public async Task<string[]> GetActiveDirectoryUsers()
        {
            // Uses the monitors object id, not the directory-services one. The result is cast to
            // string[].
            return (string[])await InvokeMethodAsync(cd?.MonitorsOid, "GetActiveDirectoryUsers", new object[] { this });
        }

        public DirectoryServicesViewModel GetDirectoryServiceTree(bool displayGroupCheckBox, bool displayObjectCheckBox)
        {
            DirectoryServicesViewModel vm = new DirectoryServicesViewModel()
            {
                DisplayChildren = false,
                DisplayCheckBox = displayGroupCheckBox,
                DisplayObjectCheckBoxes = displayObjectCheckBox
            };
            vm.ReferenceModels(DirectoryServiceVMs);

            foreach (TreeNodeViewModel tnvm in DirectoryServiceVMs.Children)
            {
                if (tnvm is DirectoryServiceGroupViewModel groupVM)
                {
                    if (tnvm.Id != 0)
                    {
                        DirectoryServiceGroupViewModel childVM = new DirectoryServiceGroupViewModel(vm, groupVM.Model, false)
                        {
                            DisplayChildren = false,
                            DisplayCheckBox = displayGroupCheckBox,
                            DisplayObjectCheckBoxes = displayObjectCheckBox
                        };
                        vm.AddChild(childVM);
                        childVM.LoadAllGroupAndObjectChildren();
                    }
                }
                else if (tnvm is DirectoryServiceViewModel serviceVM)
                {
                    DirectoryServiceViewModel fvm = new DirectoryServiceViewModel(vm, serviceVM.Model, true)
                    {
                        DisplayCheckBox = displayObjectCheckBox
                    };
                    vm.AddChild(fvm);
                }
            }
            vm.IsExpanded = true;
            return vm;
        }

        /// <summary>
        /// If the sender is not an AutoConfigGroupViewModel, the new item goes under AutoConfigVMs.
        /// VieDoc hands the new model to ViewDoc(AutoConfigModel).
        /// </summary>
        public void CreateAutoConfig(object sender)
        {
            try
            {
                TreeNodeViewModel parentVM = sender as AutoConfigGroupViewModel;
                if (parentVM == null)
                {
                    parentVM = AutoConfigVMs;
                }

                VieDoc(new AutoConfigViewModel(parentVM, new AutoConfigModel(), true));
            }
            catch (Exception e)
            {
                Commands.DisplayException(e);
            }
        }

        /// <summary>
        /// Looks up an open document by model. If one is found, it is brought forward and reset to
        /// its first tab. If not, a new document is added.
        /// </summary>
        public void ViewDoc(AutoConfigModel m)
        {
            AutoConfigPropertiesDocViewModel vm = GetDocument<AutoConfigPropertiesDocViewModel>(m);
            if (vm == null)
            {
                AddDocView(new AutoConfigPropertiesDocViewModel(m));
            }
            else
            {
                OpenDocumentView(vm);
                vm.SelectedTabIndex = 0;
            }
        }

        public void VieDoc(AutoConfigViewModel vm)
        {
            ViewDoc(vm.Model);
        }

        /// <summary>
        /// Looks up the document by view model. If none exists, one is added and the lookup runs
        /// again, so Execute runs only if that second lookup finds the document added here.
        /// </summary>
        public async Task ExecuteVerbose(AutoConfigViewModel vm)
        {
            AutoConfigPropertiesDocViewModel docVM = GetDocument<AutoConfigPropertiesDocViewModel>(vm);
            if (docVM == null)
            {
                AddDocView(new AutoConfigPropertiesDocViewModel(vm.Model));
            }
            docVM = GetDocument<AutoConfigPropertiesDocViewModel>(vm);
            if (docVM != null)
            {
                await docVM.Execute();
            }
        }

        /// <summary>
        /// Exceptions from ConfigureConsolidation are written to the console, not shown through
        /// Commands.DisplayException as in the other Create methods.
        /// </summary>
        public void CreateConsolidation(object sender)
        {
            try
            {
                Commands.ConfigureConsolidation(sender);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        public void ViewDataTable(LogRepositoryLogViewModel logVM)
        {
            // The switch runs once per open document. For a log type without a case, default
            // throws as soon as any document is open. DirectoryService and Audit match no
            // document, and the second switch does nothing for those types.
            foreach (DocumentViewModel viewModel in DocumentVMs)
            {
                switch (logVM.LogType)
                {
                    case LogTypes.EventLog:
                        if (viewModel is EventLogTableDocViewModel logTableVM && logTableVM.IsFor(logVM))
                        {
                            OpenDocumentView(viewModel);
                            return;
                        }
                        break;

                    case LogTypes.Syslog:
                        if (viewModel is SyslogTableDocViewModel syslogVM && syslogVM.IsFor(logVM))
                        {
                            OpenDocumentView(viewModel);
                            return;
                        }
                        break;

                    case LogTypes.TextLog:
                    case LogTypes.CSV:
                    case LogTypes.W3C:
                        if (viewModel is TextLogTableDocViewModel textVM && textVM.IsFor(logVM))
                        {
                            OpenDocumentView(viewModel);
                            return;
                        }
                        break;

                    case LogTypes.GraphAuditLog:
                        if (viewModel is GraphAuditLogTableDocViewModel graphVM && graphVM.IsFor(logVM))
                        {
                            OpenDocumentView(viewModel);
                            return;
                        }
                        break;

                    case LogTypes.SnmpTrap:
                        if (viewModel is SnmpTrapTableDocViewModel snmpVM && snmpVM.IsFor(logVM))
                        {
                            OpenDocumentView(viewModel);
                            return;
                        }
                        break;

                    case LogTypes.Monitor:
                        if (viewModel is MonitorTableDocViewModel monitorVM && monitorVM.IsFor(logVM))
                        {
                            OpenDocumentView(viewModel);
                            return;
                        }
                        break;

                    case LogTypes.DirectoryService:
                    case LogTypes.Audit:
                        break;

                    default:
                        throw new NotImplementedException();
                }
            }

            // This point is reached only when no open document matched, because any match returns
            // early. With no documents open, a log type outside these cases passes through this
            // switch and nothing happens.
            switch (logVM.LogType)
            {
                case LogTypes.EventLog:
                    ViewConsolidatedEventLogDataTable(logVM);
                    break;

                case LogTypes.Syslog:
                    ViewConsolidatedSyslogDataTable(logVM);
                    break;
                case LogTypes.TextLog:
                case LogTypes.CSV:
                case LogTypes.W3C:
                    ViewConsolidatedTextLog(logVM);
                    break;

                case LogTypes.GraphAuditLog:
                    ViewConsolidatedGraphAuditLog(logVM);
                    break;

                case LogTypes.SnmpTrap:
                    ViewConsolidatedSnmpTraps(logVM);
                    break;

                case LogTypes.Monitor:
                    ViewConsolidatedMonitorDataTable(logVM);
                    break;

                case LogTypes.DirectoryService:
                case LogTypes.Audit:
                    break;
            }
        }

        /// <summary>
        /// Finds the template for the log. A TemplateModel on the log is wrapped in a new
        /// parentless TemplateViewModel. Otherwise the log's parent is used if it is a
        /// TemplateViewModel, and if not, GetTemplateViewModel is awaited. If no template is found,
        /// it throws with the host's ShortDisplay. Otherwise the template gets a MonitorModel for
        /// the log's host before the TemplateViewModel overload of ViewHistory runs.
        /// </summary>
        public async Task ViewHistory(LogRepositoryLogViewModel logVM)
        {
            if (logVM.TemplateModel != null)
            {
                TemplateViewModel tvm = new TemplateViewModel(null, logVM.TemplateModel, false);
                tvm.MonitorModel = new MonitorModel(logVM.HostModel, tvm.Model);
                ViewHistory(tvm);
            }
            else
            {
                TemplateViewModel tvm = logVM.Parent as TemplateViewModel;
                if (tvm == null)
                {
                    tvm = await GetTemplateViewModel(logVM);
                }
                if (tvm == null)
                {
                    throw new Exception(string.Format(Properties.Resources.LOG_CONSOLIDATION_TEMPLATE_NOT_FOUND, logVM.HostModel.ShortDisplay));
                }
                tvm.MonitorModel = new MonitorModel(logVM.HostModel, tvm.Model);
                ViewHistory(tvm);
            }
        }

        /// <summary>
        /// Finds the template in the same order as ViewHistory but sets no MonitorModel, and opens
        /// the template's document instead.
        /// </summary>
        public async Task ViewTemplate(LogRepositoryLogViewModel logVM)
        {
            if (logVM.TemplateModel != null)
            {
                ViewDoc(new TemplateViewModel(null, logVM.TemplateModel, false));
            }
            else
            {
                TemplateViewModel tvm = logVM.Parent as TemplateViewModel;
                if (tvm == null)
                {
                    tvm = await GetTemplateViewModel(logVM);
                }
                if (tvm == null)
                {
                    throw new Exception(string.Format(Properties.Resources.LOG_CONSOLIDATION_TEMPLATE_NOT_FOUND, logVM.HostModel.ShortDisplay));
                }
                ViewDoc(tvm);
            }
        }

        public async Task<LogIndexModel[]> GetLogIndex(uint dataProviderId)
        {
            return (LogIndexModel[])await InvokeMethodAsync(cd?.LogRepositoryOid, "GetLogIndex", new object[] { this, dataProviderId });
        }

        public async Task<LogIndexModel[]> GetHostLogIndex(uint dataProviderId, HostModel hostModel)
        {
            // Identifies the host by hostModel.Name and calls GetHostLogIndexEx, not GetLogIndex.
            return (LogIndexModel[])await InvokeMethodAsync(cd?.LogRepositoryOid, "GetHostLogIndexEx", new object[] { this, dataProviderId, hostModel.Name });
        }

        /// <summary>
        /// The success message, with the log's FullPath as its name, is shown only after the remote
        /// delete returns. If the call throws, nothing is displayed.
        /// </summary>
        public async Task DeleteLog(LogRepositoryLogViewModel vm)
        {
            await InvokeMethodAsync(cd?.LogRepositoryOid, "DeleteLog", new object[] { this, vm.Model });
            Dictionary<string, object> nvp = new Dictionary<string, object>()
            {
                { XPlatformShared.Properties.Resources.NAME, vm.FullPath }
            };
            Commands.DisplaySuccess(Properties.Resources.DELETE_SUCCESS + "  " + nvp.ToLine());
        }

        /// <summary>
        /// Starts one DeleteLog per log child without awaiting each one, so the deletes run
        /// concurrently and each reports its own success. Task.WhenAll completes only when all have
        /// finished, and rethrows if any failed. A host with no log children completes at once.
        /// </summary>
        public async Task DeleteHostLogs(LogRepositoryHostViewModel vm)
        {
            List<Task> taskList = new List<Task>();
            foreach (TreeNodeViewModel childVM in vm.Children)
            {
                if (childVM is LogRepositoryLogViewModel logVM)
                {
                    taskList.Add(DeleteLog(logVM));
                }
            }
            await Task.WhenAll(taskList);
        }

        /// <summary>
        /// Updates the data-provider tree first, then closes the first property document whose
        /// model equals the deleted one, and stops there. At most one document is closed.
        /// </summary>
        private void OnLogRepositoryItemDeleted(LogRepositoryLogModel model)
        {
            DataProviderVMs.OnLogRepositoryItemDeletedEvent(model);
            foreach (DocumentViewModel dvm in DocumentVMs)
            {
                if (dvm is BaseLogRepositoryPropertiesViewModel logPropertiesVM)
                {
                    if (logPropertiesVM.VM.Model.Equals(model))
                    {
                        CloseDocumentView(dvm);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// An open reseed document matches when its DataProviderId, Host and Log all equal the
        /// model's. The first match is brought forward. Otherwise a new reseed document is added.
        /// </summary>
        public void Reseed(LogRepositoryLogModel model)
        {
            foreach (DocumentViewModel dvm in DocumentVMs)
            {
                if (dvm is ReseedDocViewModel reseedDocVM)
                {
                    if (reseedDocVM.Model.DataProviderId == model.DataProviderId && reseedDocVM.Model.Host == model.Host && reseedDocVM.Model.Log == model.Log)
                    {
                        OpenDocumentView(dvm);
                        return;
                    }
                }
            }
            AddDocView(new ReseedDocViewModel(model));
        }
    }
}
