/*
 * Presents one audit work item as an editable grid row and pushes each user edit back through
 * MainViewModel.Instance.SetAuditAsync. Two selectors, one for state and one for assignee, raise
 * PropertyChanged. Their handlers pass the new id to AuditStateTypeId or AssignedToUserId, which
 * change Model and start UpdateAsync without awaiting it. UpdateAsync copies the saved result back
 * into Model, rebuilds the row, refreshes the metadata card if one exists and asks the parent
 * document to refresh its column filters. The context menu, comments panel and expand toggle are
 * built from the same Model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Obvozo.ServerManager.PolymorphicTypes;
using Obvozo.ServerManager.Resources;
using Obvozo.ServerManager.Resources.Styles;
using XPlatformShared;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public class AuditItemViewModel : DynamicDataRowViewModel, IComplete, IDataTable, IPropertiesCommand
    {
        /// <summary>
        /// Two-column KEY/VALUE table behind the properties card. It is null until
        /// InitializeMetatDataVM runs, and DataTable returns it as it is.
        /// </summary>
        private DataTableEx MetaDataTable;

        /// <summary>
        /// Shared list of the five selectable states. Each entry's Id is the enum value as an int,
        /// its Name is the enum's ToString text and its image comes from the ImageStyle extension.
        /// </summary>
        private static PolymorphicType<AuditStateTypes>[] availableStateTypes
            = new PolymorphicType<AuditStateTypes>[]
            {
                new PolymorphicType<AuditStateTypes>((int)AuditStateTypes.New, AuditStateTypes.New.ToString(),
                    AuditStateTypes.New.ImageStyle()),
                new PolymorphicType<AuditStateTypes>((int)AuditStateTypes.Assigned, AuditStateTypes.Assigned.ToString(),
                    AuditStateTypes.Assigned.ImageStyle()),
                new PolymorphicType<AuditStateTypes>((int)AuditStateTypes.Complete, AuditStateTypes.Complete.ToString(),
                    AuditStateTypes.Complete.ImageStyle()),
                new PolymorphicType<AuditStateTypes>((int)AuditStateTypes.Rejected, AuditStateTypes.Rejected.ToString(),
                    AuditStateTypes.Rejected.ImageStyle()),
                new PolymorphicType<AuditStateTypes>((int)AuditStateTypes.Closed, AuditStateTypes.Closed.ToString(),
                    AuditStateTypes.Closed.ImageStyle())
            };

        /// <summary>
        /// Each read wraps a fresh copy of every shared state entry, so a selector never holds the
        /// static PolymorphicType instances themselves.
        /// </summary>
        private PolymorphicTypeViewModel[] availableStateVMs
        {
            get
            {
                List<PolymorphicTypeViewModel> list = new List<PolymorphicTypeViewModel>();
                foreach (PolymorphicType<AuditStateTypes> polymorphicType in availableStateTypes)
                {
                    list.Add(new PolymorphicTypeViewModel(new PolymorphicType<AuditStateTypes>(polymorphicType.Id,
                        polymorphicType.Name, polymorphicType.ImageStyle)));
                }

                return list.ToArray();
            }
        }

        /// <summary>
        /// Until SetAvailableUsers supplies the real list, the assignee selector offers only the
        /// current assignee, or nothing when the item is unassigned. The item's Id is the name's
        /// hash, which matches AssignedToUserId.
        /// </summary>
        private PolymorphicTypeViewModel[] availableUserVMs
        {
            get
            {
                if (String.IsNullOrEmpty(Model.AssignedTo))
                    return new PolymorphicTypeViewModel[0];

                List<PolymorphicTypeViewModel> list = new List<PolymorphicTypeViewModel>();
                list.Add(new PolymorphicTypeViewModel(new StringListItem(Model.AssignedTo, nameof(AssignedToStyle))));
                return list.ToArray();
            }
        }

        public SelectPolymorphicTypeViewModel SelectSTATEVM { get; private set; }
        public SelectPolymorphicTypeViewModel SelectASSIGNED_TOVM { get; private set; }

        public AuditItemModel Model { get; private set; }
        public AuditCommentsViewModel CommentsVM { get; private set; }

        public ICommand PropertiesCommand => new Command(Properties);
        public DataTableCardViewModel MetatDataVM { get; private set; }

        public AuditItemViewModel(ICollectionViewModel parentVM, List<DataColumnEx> columnModels, DataRowEx row,
            AuditItemModel model) : base(parentVM, columnModels, row)
        {
            // Model must be set first, because availableUserVMs, AuditStateTypeId and
            // AssignedToUserId all read it while the selectors are built.
            Model = model;

            SelectSTATEVM = new SelectPolymorphicTypeViewModel(availableStateVMs, AuditStateTypeId);
            // Handlers are attached only after each selector is constructed, so any change
            // notification raised during construction does not trigger a save.
            SelectSTATEVM.PropertyChanged += SelectSTATEVM_PropertyChanged;
            SelectASSIGNED_TOVM = new SelectPolymorphicTypeViewModel(availableUserVMs, AssignedToUserId);
            SelectASSIGNED_TOVM.PropertyChanged += SelectASSIGNED_TOVM_PropertyChanged;

            // Comments start empty and are loaded by CommentsVM.RefreshAsync each time the row is
            // expanded.
            CommentsVM = new AuditCommentsViewModel(model, new ListModel<AuditCommentModel>());
        }

        public override void Dispose()
        {
            CommentsVM.Dispose();
            base.Dispose();
        }


        /// <summary>
        /// Rebuilds the properties card from scratch. It disposes any previous card, fills a new
        /// KEY/VALUE table with five rows (due date, executor, message, update time, updater) and
        /// hands that table to the card. UpdateAsync calls it again after each save, but only once
        /// the card exists.
        /// </summary>
        public void InitializeMetatDataVM()
        {
            MetatDataVM?.Dispose();
            MetatDataVM = new DataTableCardViewModel(Resources.PROPERTIES, nameof(InfoImageLabelStyle))
            {
                IsWaitingForResult = false
            };
            MetaDataTable = new DataTableEx();
            MetaDataTable.Columns.Add(new DataColumnEx("KEY", DataTableDataTypes.String));
            MetaDataTable.Columns.Add(new DataColumnEx("VALUE", DataTableDataTypes.String));
            MetaDataTable.Rows.Add(new DataRowEx(MetaDataTable, new object[] { Resources.DATE, Model.DateDue }));
            MetaDataTable.Rows.Add(new DataRowEx(MetaDataTable, new object[] { Resources.EXECUTED_BY, Model.ExecutedBy }));
            MetaDataTable.Rows.Add(new DataRowEx(MetaDataTable, new object[] { Resources.MESSAGE, Model.Message }));
            MetaDataTable.Rows.Add(new DataRowEx(MetaDataTable, new object[] { Resources.UPDATED_AT, Model.UpdatedAt }));
            MetaDataTable.Rows.Add(new DataRowEx(MetaDataTable, new object[] { Resources.UPDATED_BY, Model.UpdatedBy }));

            MetatDataVM.SetModel(MetaDataTable);
            NotifyPropertyChanged(nameof(MetatDataVM));
        }

        private void SelectSTATEVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only SelectedId changes matter here; a cleared selection (null) is passed on as 0.
            if (e.PropertyName == nameof(SelectPolymorphicTypeViewModel.SelectedId))
            {
                AuditStateTypeId = SelectSTATEVM.SelectedId ?? 0;
            }
        }

        /// <summary>
        /// Exposes the state as its byte value widened to int. The setter narrows through byte
        /// before converting back to the enum.
        /// </summary>
        public int AuditStateTypeId
        {
            get { return (byte)Model.AuditState; }
            set
            {
                // Unlike Name and DateDue, this setter makes no equality check, so every
                // assignment, even of the current state, triggers a save.
                Model.AuditState = (AuditStateTypes)(byte)value;
                // Model changes immediately and the save runs unawaited. Bindings see the local
                // value until UpdateAsync copies the saved result back.
                UpdateAsync(Model).FireAndForget();
            }
        }

        private void SelectASSIGNED_TOVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SelectPolymorphicTypeViewModel.SelectedId))
            {
                AssignedToUserId = SelectASSIGNED_TOVM.SelectedId ?? 0;
            }
        }

        /// <summary>
        /// Identifies the assignee by the hash code of the name string, the same value
        /// StringListItem uses as Id, so the selector can match it. An empty or null assignee gives
        /// 0.
        /// </summary>
        public int AssignedToUserId
        {
            get
            {
                if (String.IsNullOrEmpty(Model.AssignedTo))
                    return 0;
                return Model.AssignedTo.GetHashCode();
            }
            set
            {
                // Looks up the name for the given Id among the selector's items. When none match,
                // for example when 0 arrives from a cleared selection, nothing changes and nothing
                // is saved.
                foreach (var item in SelectASSIGNED_TOVM.AvailableItems)
                {
                    if (item.Id == value)
                    {
                        Model.AssignedTo = item.Name;
                        UpdateAsync(Model).FireAndForget();
                    }
                }
            }
        }

        public string Name
        {
            get { return Model.Name; }
            set
            {
                // Saves only on a real change, so rebinding the same text causes no server round
                // trip.
                if (Model.Name != value)
                {
                    Model.Name = value;
                    UpdateAsync(Model).FireAndForget();
                }
            }
        }

        public DateTime? DateDue
        {
            get { return Model.DateDue; }
            set
            {
                if (Model.DateDue != value)
                {
                    Model.DateDue = value;
                    UpdateAsync(Model).FireAndForget();
                }
            }
        }

        /// <summary>
        /// Sends the edited model to the server and applies the returned copy. Each setter starts
        /// it unawaited, so several saves can be in flight at once, and each applies its own result
        /// when it finishes.
        /// </summary>
        private async Task UpdateAsync(AuditItemModel tmpModel)
        {
            var model = await MainViewModel.Instance.SetAuditAsync(tmpModel);
            // Copies into the existing Model instead of replacing it, so the instance shared with
            // CommentsVM stays the one this row edits.
            Model.Copy(model);
            // Rebuilds the grid row from the saved model against the row's own DataTable, so the
            // columns show the server's version.
            SetRow(new DataRowEx(Row.DataTable, Model.ToRow(Row.DataTable)));
            if (MetatDataVM != null)
                InitializeMetatDataVM();
            if (ParentVM is AuditDocViewModel docVM)
            {
                // Lets the parent document recompute its column filters from the updated rows.
                docVM.UpdateColumnFilterVMs();
            }
        }

        /// <summary>
        /// Replaces the assignee choices with one item per user name. Each Id is the name's hash,
        /// so AssignedToUserId can map a selection back to the name.
        /// </summary>
        public void SetAvailableUsers(string[] users)
        {
            var list = new List<PolymorphicTypeViewModel>();
            foreach (var user in users)
            {
                list.Add(new PolymorphicTypeViewModel(new StringListItem(user, nameof(AssignedToStyle))));
            }

            SelectASSIGNED_TOVM.AvailableItems = list.ToArray();
            // AvailableItems is assigned directly, so the change has to be announced explicitly
            // for bindings.
            SelectASSIGNED_TOVM.NotifyPropertyChanged(nameof(SelectPolymorphicTypeViewModel.AvailableItems));
        }

        public override bool DisplayRowDetails => false;
        public ICommand ToggleRowDetailsCommand => new Command(ToggleRowDetails);

        public string ToggleRowDetailsToolTip
        {
            get
            {
                if (IsExpanded)
                    return Resources.TOOLTIP_COLLAPSE_COMMENTS;
                return Resources.TOOLTIP_EXPAND_COMMENTS;
            }
        }

        public void ToggleRowDetails(object sender)
        {
            IsExpanded = !IsExpanded;
        }

        public string ToggleRowDetailsStyle
        {
            get
            {
                if (isExpanded)
                    return nameof(VectorChevronUpStyle);
                return nameof(VectorChevronDownStyle);
            }
        }

        /// <summary>
        /// Writes the base class's backing field directly, then raises notifications for IsExpanded
        /// and for the two properties derived from it, the toggle style and the tooltip.
        /// </summary>
        public override bool IsExpanded
        {
            get { return base.IsExpanded; }
            set
            {
                if (isExpanded != value)
                {
                    isExpanded = value;
                    OnPropertyChanged(nameof(IsExpanded));
                    NotifyPropertyChanged(nameof(ToggleRowDetailsStyle));
                    NotifyPropertyChanged(nameof(ToggleRowDetailsToolTip));

                    // Comments are fetched on every expand but not on collapse, so reopening a row
                    // reloads them.
                    if (isExpanded)
                        CommentsVM.RefreshAsync().FireAndForget();
                }
            }
        }

        /// <summary>
        /// Builds a new menu on each read: More, a separator, the items for Model.ObjectType, Copy,
        /// another separator and Delete. Null entries act as separators. Object types other than
        /// Report, AutoConfig and Template add no items of their own.
        /// </summary>
        public override ObservableCollection<MenuItemModel> MenuItemVMs
        {
            get
            {
                ObservableCollection<MenuItemModel> list = new ObservableCollection<MenuItemModel>();
                list.Add(new MenuItemModel(Resources.MENU_ITEM_MORE, "MoreMenuStyle",
                    new Command(Properties)));
                list.Add(null);
                switch (Model.ObjectType)
                {
                    case AuditExecutableTypes.Report:
                        list.Add(new MenuItemModel(Resources.MENU_ITEM_PROPERTIES, nameof(VectorPencilMenuItemStyle),
                            new Command(ReportProperties)));
                        break;
                    case AuditExecutableTypes.AutoConfig:
                        list.Add(new MenuItemModel(Resources.MENU_ITEM_PROPERTIES, nameof(VectorPencilMenuItemStyle),
                            new Command(AutoConfigProperties)));
                        break;
                    case AuditExecutableTypes.Template:
                        list.Add(new MenuItemModel(Resources.MENU_ITEM_HISTORY, nameof(VectorExploreMenuItemStyle),
                            new Command(History)));
                        list.Add(new MenuItemModel(Resources.MENU_ITEM_HOST_PROPERTIES, nameof(VectorPencilMenuItemStyle),
                            new Command(HostProperties)));
                        list.Add(new MenuItemModel(Resources.MENU_ITEM_TEMPLATE_PROPERTIES, nameof(VectorPencilMenuItemStyle),
                            new Command(TemplateProperties)));
                        break;
                }

                list.Add(new MenuItemModel(Resources.MENU_ITEM_COPY, nameof(VectorCopyMenuItemStyle),
                    new Command(Copy), Resources.MENU_ITEM_COPY_SHORTCUT));
                list.Add(null); // break
                list.Add(new MenuItemModel(Resources.MENU_ITEM_DELETE, nameof(VectorDeleteMenuItemStyle),
                    new Command(Delete), Resources.MENU_ITEM_DELETE_SHORTCUT));
                return list;
            }
        }

        /// <summary>
        /// Wraps the host and template that the item references in a MonitorModel and opens its
        /// history view.
        /// </summary>
        public void History(object sender)
        {
            var host = MainViewModel.Instance.HostVMs.GetObjectModel(Model.HostId);
            var template = MainViewModel.Instance.TemplateVMs.GetObjectModel(Model.ExecutableId);
            MonitorModel monitorModel = new MonitorModel(host, template);
            MainViewModel.Instance.ViewHistory(new HostViewModel(null, monitorModel));
        }

        public void ReportProperties(object sender)
        {
            var report = MainViewModel.Instance.ReportVMs.GetObjectModel(Model.ExecutableId);
            // Fails with ERROR_OBJECT_NOT_FOUND when the report is no longer in ReportVMs.
            if (report == null)
                throw new Exception(Resources.ERROR_OBJECT_NOT_FOUND);
            MainViewModel.Instance.ViewDoc(report);
        }

        public void AutoConfigProperties(object sender)
        {
            var autoConfig = MainViewModel.Instance.AutoConfigVMs.GetObjectModel(Model.ExecutableId);
            if (autoConfig == null)
                throw new Exception(Resources.ERROR_OBJECT_NOT_FOUND);
            MainViewModel.Instance.ViewDoc(autoConfig);
        }

        public void HostProperties(object sender)
        {
            var host = MainViewModel.Instance.HostVMs.GetObjectModel(Model.HostId);
            if (host == null)
                throw new Exception(Resources.ERROR_OBJECT_NOT_FOUND);
            MainViewModel.Instance.ViewDoc(new HostViewModel(null, host, false));
        }

        public void TemplateProperties(object sender)
        {
            var template = MainViewModel.Instance.TemplateVMs.GetObjectModel(Model.ExecutableId);
            MainViewModel.Instance.ViewDoc(template);
        }


        /// <summary>
        /// Deletion is delegated to the parent document; under any other parent the command does
        /// nothing.
        /// </summary>
        public void Delete(object sender)
        {
            if (ParentVM is AuditDocViewModel docVM)
                docVM.Delete(this);
        }

        public void Properties(object sender)
        {
            MainViewModel.Instance.ViewDoc(this);
        }

        public Action OnComplete { get; set; }

        public bool SyncFromState => false;

        public DataTableEx DataTable => MetaDataTable;

        public override string ToString()
        {
            return Model.Name;
        }
    }
}
