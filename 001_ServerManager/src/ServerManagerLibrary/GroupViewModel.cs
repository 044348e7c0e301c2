/*
 * Wraps a GroupModel as a folder node in the explorer tree and drives what happens to that folder
 * and its contents. Context menus are built fresh from the concrete group subclass, the tree root
 * it sits under, and what its same-type subgroups contain. Rename, delete, unassign and execute
 * requests are forwarded to the shared MainViewModel.Instance. Children are filled by the nearest
 * matching root view model, either one level at a time or recursively. Remote create and delete
 * notifications are resolved through the global host, template and report collections and pushed
 * into every group view model that shows the affected parent.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace ServerManagerLibrary
{
	/// <summary>
	/// Abstract folder node. Each concrete subclass supplies CreateGroupViewModel so that child
	/// groups created by OnCreated are of the same subclass as their parent.
	/// </summary>
	public abstract class GroupViewModel : TreeNodeViewModel, IDeletable
	{
		#region Constructors

		/// <summary>
		/// Used for a group that does not exist yet. It builds a fresh GroupModel of the given
		/// type, and the node's Text starts as that model's default name.
		/// </summary>
		protected GroupViewModel(TreeNodeViewModel parent, ExplorerObjectTypes type)
			: base(parent, false)
		{
			IsReadOnly = false;
			ImageStyle = "FolderTreeNodeStyle";
			ImplementsRename = true; // add "Rename" context menu item
			// A group created without a parent records parent id 0.
			Model = new GroupModel(type, parent?.Id ?? 0);
			Text = Model.Name;
		}

		/// <summary>
		/// Wraps a model that already exists. Unlike the constructor above, it leaves IsReadOnly at
		/// whatever the base class sets.
		/// </summary>
		protected GroupViewModel(TreeNodeViewModel parent, GroupModel model)
			: base(parent, false)
		{
			ImageStyle = "FolderTreeNodeStyle";
			ImplementsRename = true; // add "Rename" context menu item
			Model = model;
			Text = model.Name;
		}

		/// <summary>
		/// DisplayChildren is applied only after the two-argument constructor has finished.
		/// </summary>
		protected GroupViewModel(TreeNodeViewModel parent, GroupModel model, bool displayChildren)
			: this(parent, model)
		{
			DisplayChildren = displayChildren;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Factory called by OnCreated with this group as the parent, so the new node joins this
		/// subtree.
		/// </summary>
		public abstract GroupViewModel CreateGroupViewModel(TreeNodeViewModel parent, GroupModel model);

		/// <summary>
		/// Replaced whole in OnCreated when a matching child group is refreshed, and updated in
		/// place by Rename through Copy.
		/// </summary>
		public GroupModel Model { get; private set; }

		/// <summary>
		/// Read through the current Model, so the Id follows any model swap made by OnCreated.
		/// </summary>
		public override uint Id => Model.Id;

		public bool DisplayObjects { get; set; } = true;

		/// <summary>
		/// Passed down to each new child group in OnCreated, together with DisplayCheckBox and
		/// DisplayChildren.
		/// </summary>
		public bool DisplayObjectCheckBoxes { get; set; } = true;

		#endregion

		#region Methods

        /// <summary>
        /// Leaves rename mode. A group that was never saved (Model.IsNew) is removed from the tree,
        /// because abandoning the first name also abandons the creation.
        /// </summary>
        public void CancelRename()
        {
            IsInRenameMode = false;
            // Existing groups keep their old name, since Rename has not changed Model.
            if (Model.IsNew)
                Remove();
        }
        /// <summary>
        /// Command-side handler. Any failure, including one from Remove, is shown through
        /// Commands.DisplayException instead of propagating to the UI.
        /// </summary>
        protected override void CancelRename(object sender)
        {
            try
            {
                CancelRename();
                Commands.SetFocusToExplorerTreeView(null, true); // surprisingly necessary
            }
            catch (Exception ex)
            {
                Commands.DisplayException(ex);
            }
        }

        /// <summary>
        /// Writes straight into Model and raises a change only when the value differs. It does not
        /// touch Text, which Rename sets on its own.
        /// </summary>
        public string Name
        {
            get => Model.Name;
            set
            {
                if (Model.Name != value)
                {
                    Model.Name = value;
                    OnPropertyChanged(nameof(Name));
                }
            }
        }

        /// <summary>
        /// Builds a renamed copy rather than editing Model, so the live model stays unchanged until
        /// the server call succeeds. A new group is created on the server; an existing one is
        /// updated and then copied back. All failures are reported through DisplayException and
        /// never thrown to the caller.
        /// </summary>
        protected override async Task Rename(string value)
        {
            try
            {
                // Root nodes have no parent and silently ignore a rename.
                if (Parent == null)
                    return; // protect root VMs

                GroupModel newModel = new GroupModel(Model, false)
                {
                    Name = value
                };

                // For a first save, naming the placeholder node is what creates the group.
                if (Model.IsNew)
                {
                    // The returned model replaces the local copy, so the sibling search below
                    // compares against the name the server stored.
                    newModel = await MainViewModel.Instance.CreateModel<GroupModel>(newModel);
                    // The placeholder is deselected before another node can be focused.
                    IsSelected = false;
                    // The first sibling group in Children order whose Text equals the created name
                    // receives focus. If no sibling matches, the method ends without moving focus.
                    foreach (TreeNodeViewModel vm in Parent.Children)
                    {
                        GroupViewModel groupVM = vm as GroupViewModel;
                        if ((groupVM != null) && (groupVM.Text == newModel.Name))
                        {
                            Commands.SetFocusToExplorerTreeView(groupVM, false);
                            return;
                        }
                    }
                }
                else
                {
                    // The update runs before Copy. If UpdateModel throws, Model and Text keep
                    // their old values.
                    await MainViewModel.Instance.UpdateModel<GroupModel>(newModel);
                    Model.Copy(newModel);
                    Text = Model.Name;
                }
            }
            catch (Exception ex)
            {
                Commands.DisplayException(ex);
            }
        }

        /// <summary>
        /// Swaps only between the closed and open folder styles. A subclass that sets any other
        /// ImageStyle keeps it when expanded or collapsed.
        /// </summary>
        protected override void OnIsExpanded()
        {
            // handle icon change
            if ((ImageStyle == "FolderTreeNodeStyle") ||
                (ImageStyle == "FolderTreeNodeStyleOpen"))
                ImageStyle = IsExpanded ?
                "FolderTreeNodeStyleOpen" :
                "FolderTreeNodeStyle"; ;
        }


        /// <summary>
        /// The menu is hidden while the name is being edited and for read-only groups.
        /// </summary>
        public override bool MenuItemVisibility
		{
			get => !IsInRenameMode && !IsReadOnly;
		}

		/// <summary>
		/// Builds a new list on every read; null entries act as separators. Every group starts with
		/// a creation section. Type-specific sections follow, chosen by the concrete subclass, by
		/// the root the node sits under, and by recursive searches of same-type subgroups. Delete
		/// and Rename close the list.
		/// </summary>
		public override ObservableCollection<MenuItemModel> MenuItemVMs
		{
			get
			{
				// Monitor Hierarchys

				List<MenuItemModel> menuItemModels = new List<MenuItemModel>();

				// Monitor hierarchy groups get Properties instead of New; every other group gets
				// New. Both get New group and a separator.
				if (this is MonitorHierarchyGroupViewModel)
				{
					menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_PROPERTIES, "VectorPencilMenuItemStyle",
                        new Command(Properties)));

					menuItemModels.Add(new MenuItemModel(Resources.NEW_GROUP, "VectorFolderPlusMenuItemStyle",
						new Command(NewGroup)));

					menuItemModels.Add(null); // separator
				}
                else
                {
                    menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_NEW, "VectorPlusMenuItemStyle",
                        new Command(New)));

                    menuItemModels.Add(new MenuItemModel(Resources.NEW_GROUP, "VectorFolderPlusMenuItemStyle",
                        new Command(NewGroup)));

                    menuItemModels.Add(null); // separator
                }

                // The root is read once and reused for every placement test below.
                TreeNodeViewModel root = Root;
				if (this is HostGroupViewModel)
				{
                    // The search also descends into nested host groups, so a host several folders
                    // deep still enables Host properties and Enable/Disable.
                    bool HasHosts = ContainsChildVMs<HostViewModel>();
					if (HasHosts)
                    {
                        menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_HOST_PROPERTIES, null, new AsyncCommand(HostPropertiesAsync)));
                        menuItemModels.Add(null); // separator
                    }

                    // data provider
                    if (root is DataProvidersViewModel)
                    {
                        // Merge is offered only for host groups under the data providers root.
                        menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_MERGE, "MergeMenuStyle",
                            new Command(Merge)));

                        menuItemModels.Add(null); // separator
                    }

                    // hosts, templates, reports
                    if ((root is HostsViewModel) || (root is TemplatesViewModel) || (root is ReportsViewModel))
                    {
                        // Assign and Unassign are offered to host groups under the hosts,
                        // templates or reports roots.
                        menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_ASSIGN, "VectorPlusBoxOutlineMenuItemStyle",
                            new Command(Assign)));
                    }

                    if ((root is HostsViewModel) || (root is TemplatesViewModel) || (root is ReportsViewModel))
                    {
                        menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_UNASSIGN, "VectorMinusBoxOutlineMenuItemStyle",
                            new AsyncCommand(Unassign)));
                    }

                    // hosts, templates
                    if (ContainsTemplateOrReportVMs())
					{
						// Unassign all appears for a host group only when a template or report
						// node exists somewhere in its same-type subtree.
						menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_UNASSIGN_ALL, "VectorCollapseAllMenuItemStyle",
							new AsyncCommand(UnassignAll)));
					}

                    // hosts
					if (HasHosts)
					{
						AddSeparater(menuItemModels);
						menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_ENABLE_DISABLE, null, new Command(EnableDisable)));
					}

					if (root is HostsViewModel)
					{
						AddSeparater(menuItemModels);
						menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_EXECUTE_ALL, "VectorRefreshMenuItemStyle",
							new AsyncCommand(ExecuteAll)));
					}

					// Paste and Link appear only when the delegate is set and returns true for
					// this group. A null delegate hides both items. Each later group type follows
					// the same pattern with its own delegate.
					if ((Commands.ShowHostPasteCommand != null) && Commands.ShowHostPasteCommand(this))
					{
						AddSeparater(menuItemModels);
						menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_PASTE, null,
							PasteCommand, Resources.MENU_ITEM_PASTE_SHORTCUT));
						menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_LINK, null,
							LinkCommand, Resources.MENU_ITEM_LINK_SHORTCUT));
					}
				}

				// Template groups. Their Unassign and Unassign all items depend on the root and on
				// whether hosts are present beneath them.
				if (this is TemplateGroupViewModel)
				{
					bool hasTemplates = ContainsChildVMs<TemplateViewModel>();

					// templates
					if ((root is HostsViewModel) || (root is TemplatesViewModel))
					{
						// Offered when the template group sits under the hosts or templates root.
						menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_UNASSIGN, "VectorMinusBoxOutlineMenuItemStyle", new AsyncCommand(Unassign)));
					}

					// templates
					if (ContainsChildVMs<HostViewModel>())
					{
						// Unassign all for a template group depends on finding host nodes in its
						// subtree, not template nodes.
						menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_UNASSIGN_ALL, "VectorCollapseAllMenuItemStyle",
							new AsyncCommand(UnassignAll)));
					}

					// templates
					if (hasTemplates)
					{
						AddSeparater(menuItemModels);
						menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_ENABLE_DISABLE, null, new Command(EnableDisable)));
					}

					if (root is TemplatesViewModel)
					{
						AddSeparater(menuItemModels);
						menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_EXECUTE_ALL, "VectorRefreshMenuItemStyle", new AsyncCommand(ExecuteAll)));
					}

					if ((Commands.ShowTemplatePasteCommand != null) && Commands.ShowTemplatePasteCommand(this))
					{
						AddSeparater(menuItemModels);
						menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_PASTE, null,
							PasteCommand, Resources.MENU_ITEM_PASTE_SHORTCUT));

						menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_LINK, null,
							LinkCommand, Resources.MENU_ITEM_LINK_SHORTCUT));
					}
				}

				// Report groups mirror the template rules, with ReportViewModel children and the
				// reports root taking the template ones' place.
				if (this is ReportGroupViewModel)
				{
					bool hasReports = ContainsChildVMs<ReportViewModel>();

					// reports
					if ((root is HostsViewModel) || (root is TemplatesViewModel))
					{
						// As for templates, Unassign depends on the hosts or templates root, not
						// on the reports root.
						menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_UNASSIGN, "VectorMinusBoxOutlineMenuItemStyle",
							new AsyncCommand(Unassign)));
					}

					// reports
					if (ContainsChildVMs<HostViewModel>())
					{
						// Shown only when host nodes exist under this report group or its nested
						// report groups.
						menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_UNASSIGN_ALL, "VectorCollapseAllMenuItemStyle",
							new AsyncCommand(UnassignAll)));
					}

					// reports
					if (hasReports)
					{
						AddSeparater(menuItemModels);
						menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_ENABLE_DISABLE, null, new Command(EnableDisable)));
					}

					if (root is ReportsViewModel)
					{
						AddSeparater(menuItemModels);
						menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_EXECUTE_ALL, "VectorRefreshMenuItemStyle",
							new AsyncCommand(ExecuteAll)));
					}

					if ((Commands.ShowReportPasteCommand != null) && Commands.ShowReportPasteCommand(this))
					{
						AddSeparater(menuItemModels);
						menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_PASTE, null, PasteCommand,
							Resources.MENU_ITEM_PASTE_SHORTCUT));
						menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_LINK, null, LinkCommand,
							Resources.MENU_ITEM_LINK_SHORTCUT));
					}
				}

				// Auto-config groups get only Enable/Disable, Execute all and Paste/Link; none of
				// the assignment items apply.
				if (this is AutoConfigGroupViewModel)
				{
					// AutoConfigs
					if (ContainsChildVMs<AutoConfigViewModel>())
					{
						AddSeparater(menuItemModels);
						menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_ENABLE_DISABLE, null, new Command(EnableDisable)));
					}

					if (root is AutoConfigsViewModel)
					{
						AddSeparater(menuItemModels);
						menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_EXECUTE_ALL, "VectorRefreshMenuItemStyle",
							new AsyncCommand(ExecuteAll)));
					}

					if ((Commands.ShowAutoConfigPasteCommand != null) && Commands.ShowAutoConfigPasteCommand(this))
					{
						AddSeparater(menuItemModels);
						menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_PASTE, null, PasteCommand,
							Resources.MENU_ITEM_PASTE_SHORTCUT));
						menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_LINK, null, LinkCommand,
							Resources.MENU_ITEM_LINK_SHORTCUT));
					}
				}

				// Filter, action, schedule and key-value groups add only Paste and Link, and only
				// when their delegate allows it.
				if (this is FilterGroupViewModel)
				{
					if ((Commands.ShowFilterPasteCommand != null) && Commands.ShowFilterPasteCommand(this))
					{
						AddSeparater(menuItemModels);
						menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_PASTE, null, PasteCommand,
							Resources.MENU_ITEM_PASTE_SHORTCUT));
						menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_LINK, null, LinkCommand,
							Resources.MENU_ITEM_LINK_SHORTCUT));
					}
				}

				if (this is ActionGroupViewModel)
				{
					if ((Commands.ShowActionPasteCommand != null) && Commands.ShowActionPasteCommand(this))
					{
						AddSeparater(menuItemModels);
						menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_PASTE, null, PasteCommand,
							Resources.MENU_ITEM_PASTE_SHORTCUT));
						menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_LINK, null, LinkCommand,
							Resources.MENU_ITEM_LINK_SHORTCUT));
					}
				}

				if (this is ScheduleGroupViewModel)
				{
					if ((Commands.ShowSchedulePasteCommand != null) && Commands.ShowSchedulePasteCommand(this))
					{
						AddSeparater(menuItemModels);
						menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_PASTE, null, PasteCommand,
							Resources.MENU_ITEM_PASTE_SHORTCUT));
						menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_LINK, null, LinkCommand,
							Resources.MENU_ITEM_LINK_SHORTCUT));
					}
				}

				if (this is KeyValueGroupViewModel)
				{
					if ((Commands.ShowKeyValuePasteCommand != null) && Commands.ShowKeyValuePasteCommand(this))
					{
						AddSeparater(menuItemModels);
						menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_PASTE, null, PasteCommand,
							Resources.MENU_ITEM_PASTE_SHORTCUT));
						menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_LINK, null, LinkCommand,
							Resources.MENU_ITEM_LINK_SHORTCUT));
					}
				}

				// Closing section shared by every group type.
				AddSeparater(menuItemModels);

				// Delete is withheld in four cross-root placements: template or report groups
				// under the hosts root, and host groups under the templates or reports roots. For
				// example, a host group shown inside the Templates tree gets no Delete item, while
				// the same group under Hosts does.
				if (!(((root is HostsViewModel) && (this is TemplateGroupViewModel)) ||
					((root is HostsViewModel) && (this is ReportGroupViewModel)) ||
					((root is TemplatesViewModel) && (this is HostGroupViewModel)) ||
					((root is ReportsViewModel) && (this is HostGroupViewModel))))
				{
					menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_DELETE, "VectorDeleteMenuItemStyle",
						new AsyncCommand(DeletePrompt), Resources.MENU_ITEM_DELETE_SHORTCUT));
				}
				// Both constructors set ImplementsRename to true, so Rename is present unless a
				// subclass clears the flag.
				if (ImplementsRename)
				{
					menuItemModels.Add(new MenuItemModel(Resources.MENU_ITEM_RENAME, "VectorTextBoxMenuItemStyle",
						RenameCommand, Resources.MENU_ITEM_RENAME_SHORTCUT));
				}
				// A new collection is returned on each read. A consumer that kept an earlier
				// collection will not see later changes in state.
				return new ObservableCollection<MenuItemModel>(menuItemModels);
			}
		}

		/// <summary>
		/// Groups provide no list-view menu.
		/// </summary>
		public override ObservableCollection<MenuItemModel> ListMenuItemVMs
		{
			get => null;
		}

		/// <summary>
		/// Depth-first search that stops at the first template or report child. It descends only
		/// into child groups whose Model.Type matches this group's, so a folder of another type
		/// nested here is not searched.
		/// </summary>
		private bool ContainsTemplateOrReportVMs()
		{
			foreach (TreeNodeViewModel childVM in Children)
			{
				if (childVM is TemplateViewModel)
					return true;

				if (childVM is ReportViewModel)
					return true;

				// Example: a host group containing a host subgroup that holds a report returns
				// true. If that subgroup were a template-type group, it would be skipped.
				if (childVM is GroupViewModel childGroupVM)
				{
					if (childGroupVM.Model.Type == Model.Type)
					{
						if (childGroupVM.ContainsTemplateOrReportVMs())
							return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Same descent rule as ContainsTemplateOrReportVMs, for any node type T. Example: on a
		/// template group, ContainsChildVMs&lt;HostViewModel&gt;() looks at direct children and
		/// inside nested template groups only. It returns false on an empty Children collection.
		/// </summary>
		private bool ContainsChildVMs<T>()
		{
			foreach (TreeNodeViewModel childVM in Children)
			{
				if (childVM is T)
					return true;

				// The type pattern also binds the child so the recursive call can use it without a
				// second cast.
				if (childVM is GroupViewModel childGroupVM)
				{
					if (childGroupVM.Model.Type == Model.Type)
					{
						if (childGroupVM.ContainsChildVMs<T>())
							return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Virtual so a subclass can replace the default new-object command for its own kind of
		/// child.
		/// </summary>
		public virtual void New(object sender)
		{
			Commands.NewObject(this);
		}
        protected void NewGroup(object sender)
        {
            Commands.NewGroup(this);
        }
        private void Assign(object sender)
		{
			Commands.AssignObjectsToGroup(this);
		}

		/// <summary>
		/// Unassign and UnassignAll pass this group to MainViewModel, which carries out the whole
		/// operation.
		/// </summary>
		private async Task Unassign()
		{
			await MainViewModel.Instance.Unassign(this);
		}

		private async Task UnassignAll()
		{
			await MainViewModel.Instance.UnassignAll(this);
		}

		protected void EnableDisable(object sender)
		{
			MainViewModel.Instance.EnableDisable(this);
		}

		public async Task DeletePrompt()
		{
			await MainViewModel.Instance.DeletePrompt(this);
		}

		/// <summary>
		/// Deletes the item passed as vm, which need not be this group. The decision depends on the
		/// root this node sits under. Group items are dispatched on their own model type and return
		/// early; other items go through the type checks below.
		/// </summary>
		public virtual async Task Delete(BaseViewModel vm)
		{
            TreeNodeViewModel root = Root;

            // handle Group ViewModels

            GroupViewModel groupVM = vm as GroupViewModel;
			if (groupVM != null)
			{
				switch (groupVM.Model.Type)
				{
					// Host groups are handled under two roots. Under data providers, a host group
					// inside a data provider has its grouped logs deleted instead of the group
					// model. Under the hosts root, the group model is deleted. Under any other
					// root, nothing is deleted.
					case ExplorerObjectTypes.hosts:

						// dataProvider hosts
						if (root is DataProvidersViewModel)
						{
							// If no data provider ancestor exists, or vm is not a
							// HostGroupViewModel, control falls through to the hosts-root test,
							// which fails under the data providers root.
							DataProviderViewModel providerVM = FindAncestor<DataProviderViewModel>();
							if (providerVM != null)
							{
								HostGroupViewModel hostGroupVM = groupVM as HostGroupViewModel;
								if (hostGroupVM != null)
								{
									await MainViewModel.Instance.DeleteGroupedLogs(providerVM, hostGroupVM);
									// This break leaves the switch, so the grouped-logs path never
									// also deletes the group model.
									break;
								}
							}
						}

						// hosts
						if (root is HostsViewModel)
							await MainViewModel.Instance.DeleteModel<GroupModel>(groupVM.Model);

						break;

					// Report and template groups are deleted only under their own root. Anywhere
					// else the call does nothing.
					case ExplorerObjectTypes.reports:

						// reports
						if (root is ReportsViewModel)
							await MainViewModel.Instance.DeleteModel<GroupModel>(groupVM.Model);

						break;

					case ExplorerObjectTypes.templates:

						// templates
						if (root is TemplatesViewModel)
							await MainViewModel.Instance.DeleteModel<GroupModel>(groupVM.Model);

						break;

					// These group types are deleted from the server whatever root this node sits
					// under.
					case ExplorerObjectTypes.filters:
					case ExplorerObjectTypes.actions:
					case ExplorerObjectTypes.schedules:
					case ExplorerObjectTypes.autoConfigs:
					case ExplorerObjectTypes.dataProviders:
					case ExplorerObjectTypes.directoryServices:
					case ExplorerObjectTypes.monitorHierarchy:
					case ExplorerObjectTypes.keyvalues:

						// all others
						await MainViewModel.Instance.DeleteModel<GroupModel>(groupVM.Model);
						break;

					// A model type not listed above throws NotImplementedException instead of
					// being ignored.
					default:
						throw new NotImplementedException();
				}
				// Returning here keeps group items out of the object checks below.
				return;
			}

            // handle non group ViewModels

			HostViewModel hostVM = vm as HostViewModel;
            // Host, template and report objects are only deleted when the folder is under
            // their own root. Actions, filters, schedules, providers and directory services are
            // deleted wherever they are found. Because the checks are not exclusive, an object
            // matching more than one type is deleted once per match.
            if ((hostVM != null) && (root is HostsViewModel))
            {
				await MainViewModel.Instance.DeleteModel<HostModel>(hostVM.Model);
			}

			TemplateViewModel templateVM = vm as TemplateViewModel;
			if ((templateVM != null) && (root is TemplatesViewModel))
			{
				await MainViewModel.Instance.DeleteModel<TemplateModel>(templateVM.Model);
			}

			ReportViewModel reportVM = vm as ReportViewModel;
			if ((reportVM != null) && (root is ReportsViewModel))
			{
				await MainViewModel.Instance.DeleteModel<ReportModel>(reportVM.Model);
			}

			ActionViewModel actionVM = vm as ActionViewModel;
			if (actionVM != null)
			{
				await MainViewModel.Instance.DeleteModel<ActionModel>(actionVM.Model);
			}

			FilterViewModel filterVM = vm as FilterViewModel;
			if (filterVM != null)
			{
				await MainViewModel.Instance.DeleteModel<FilterModel>(filterVM.Model);
			}

			ScheduleViewModel scheduleVM = vm as ScheduleViewModel;
			if (scheduleVM != null)
			{
				await MainViewModel.Instance.DeleteModel<ScheduleModel>(scheduleVM.Model);
			}

			DataProviderViewModel dataProviderVM = vm as DataProviderViewModel;
			if (dataProviderVM != null)
			{
				await MainViewModel.Instance.DeleteModel<DataProviderModel>(dataProviderVM.Model);
			}

            DirectoryServiceViewModel directoryServiceVM = vm as DirectoryServiceViewModel;
            if (directoryServiceVM != null)
            {
                await MainViewModel.Instance.DeleteModel<DirectoryServiceModel>(directoryServiceVM.Model);
            }

            MonitorHierarchyGroupViewModel groupDirectoryServiceVM = vm as MonitorHierarchyGroupViewModel;
            if (groupDirectoryServiceVM != null)
            {
                await MainViewModel.Instance.DeleteModel<GroupModel>(groupDirectoryServiceVM.Model);
            }
        }

		/// <summary>
		/// Opens host documents for every host assigned to this group. Each id is resolved through
		/// the global host collection, and ids without a HostViewModel are dropped. Example: ids
		/// [3, 7] where only 7 resolves opens a single document.
		/// </summary>
		protected async Task HostPropertiesAsync()
		{
			uint[] hostIds = await MainViewModel.Instance.ReadAssignedHosts(Model);

			List<HostViewModel> hostVMs = new List<HostViewModel>();
			// If ReadAssignedHosts returns an empty array, the loop is skipped and the check below
			// throws.
			foreach (uint hostId in hostIds)
			{
				HostViewModel hostVM = MainViewModel.Instance.HostVMs.GetBaseObjectViewModel(hostId, false) as HostViewModel;
				if (hostVM != null)
				{
					hostVMs.Add(hostVM);
				}
			}

			// Shown to the user as a validation error through the menu command's exception
			// handling.
			if (hostVMs.Count == 0)
				throw new Exception(Resources.VALIDATION_ERROR_NO_HOSTS_ASSIGNED);

			MainViewModel.Instance.ViewDocs(hostVMs);
		}

        /// <summary>
        /// Eager, recursive load. The ancestor root that matches this group's type fills Children,
        /// then every child group of the same subclass loads its own subtree. A group with no
        /// matching ancestor, or of a type not listed, such as monitor hierarchy, loads nothing but
        /// is still sorted.
        /// </summary>
        public void LoadAllGroupAndObjectChildren()
        {
            // Clears the loading placeholder before real children arrive, so it is never recursed
            // into or sorted in.
            RemoveLoadingViewModel();

            // hosts

            if (Model.Type == ExplorerObjectTypes.hosts)
            {
                HostsViewModel hostsVM = FindAncestor<HostsViewModel>();
                if (hostsVM != null)
                {
                    // Children must be filled before the loop below, which walks the nodes this
                    // call just added.
                    hostsVM.LoadChildren(this);
                    // Only the same subclass is recursed into. For example, template groups nested
                    // under a host group are not loaded here.
                    foreach (TreeNodeViewModel vm in Children)
                    {
                        HostGroupViewModel hostGroupVM = vm as HostGroupViewModel;
                        if (hostGroupVM != null)
                        {
                            hostGroupVM.LoadAllGroupAndObjectChildren();
                        }
                    }
                }
            }

            // templates

            if (Model.Type == ExplorerObjectTypes.templates)
            {
                TemplatesViewModel templatesVM = FindAncestor<TemplatesViewModel>();
                if (templatesVM != null)
                {
                    templatesVM.LoadChildren(this);
                    foreach (TreeNodeViewModel vm in Children)
                    {
                        TemplateGroupViewModel templateGroupVM = vm as TemplateGroupViewModel;
                        if (templateGroupVM != null)
                        {
                            templateGroupVM.LoadAllGroupAndObjectChildren();
                        }
                    }
                }
            }

            // reports

            if (Model.Type == ExplorerObjectTypes.reports)
            {
                ReportsViewModel reportsVM = FindAncestor<ReportsViewModel>();
                if (reportsVM != null)
                {
                    reportsVM.LoadChildren(this);
                    foreach (TreeNodeViewModel vm in Children)
                    {
                        ReportGroupViewModel reportGroupVM = vm as ReportGroupViewModel;
                        if (reportGroupVM != null)
                        {
                            reportGroupVM.LoadAllGroupAndObjectChildren();
                        }
                    }
                }
            }

            // AutoConfig

            if (Model.Type == ExplorerObjectTypes.autoConfigs)
            {
                AutoConfigsViewModel autoConfigsVM = FindAncestor<AutoConfigsViewModel>();
                if (autoConfigsVM != null)
                {
                    autoConfigsVM.LoadChildren(this);
                    foreach (TreeNodeViewModel vm in Children)
                    {
                        AutoConfigGroupViewModel autoConfigGroupVM = vm as AutoConfigGroupViewModel;
                        if (autoConfigGroupVM != null)
                        {
                            autoConfigGroupVM.LoadAllGroupAndObjectChildren();
                        }
                    }
                }
            }

            // Action

            if (Model.Type == ExplorerObjectTypes.actions)
            {
                ActionsViewModel actionsVM = FindAncestor<ActionsViewModel>();
                if (actionsVM != null)
                {
                    actionsVM.LoadChildren(this);
                    foreach (TreeNodeViewModel vm in Children)
                    {
                        ActionGroupViewModel actionGroupVM = vm as ActionGroupViewModel;
                        if (actionGroupVM != null)
                        {
                            actionGroupVM.LoadAllGroupAndObjectChildren();
                        }
                    }
                }
            }

            // Filter

            if (Model.Type == ExplorerObjectTypes.filters)
            {
                FiltersViewModel filtersVM = FindAncestor<FiltersViewModel>();
                if (filtersVM != null)
                {
                    filtersVM.LoadChildren(this);
                    foreach (TreeNodeViewModel vm in Children)
                    {
                        FilterGroupViewModel filterGroupVM = vm as FilterGroupViewModel;
                        if (filterGroupVM != null)
                        {
                            filterGroupVM.LoadAllGroupAndObjectChildren();
                        }
                    }
                }
            }

            // Schedule

            if (Model.Type == ExplorerObjectTypes.schedules)
            {
                SchedulesViewModel schedulesVM = FindAncestor<SchedulesViewModel>();
                if (schedulesVM != null)
                {
                    schedulesVM.LoadChildren(this);
                    foreach (TreeNodeViewModel vm in Children)
                    {
                        ScheduleGroupViewModel scheduleGroupVM = vm as ScheduleGroupViewModel;
                        if (scheduleGroupVM != null)
                        {
                            scheduleGroupVM.LoadAllGroupAndObjectChildren();
                        }
                    }
                }
            }

            // Key Values

            if (Model.Type == ExplorerObjectTypes.keyvalues)
            {
                KeyValuesViewModel keyValuesVM = FindAncestor<KeyValuesViewModel>();
                if (keyValuesVM != null)
                {
                    keyValuesVM.LoadChildren(this);
                    foreach (TreeNodeViewModel vm in Children)
                    {
                        KeyValueGroupViewModel keyValueGroupVM = vm as KeyValueGroupViewModel;
                        if (keyValueGroupVM != null)
                        {
                            keyValueGroupVM.LoadAllGroupAndObjectChildren();
                        }
                    }
                }
            }

            // Data Providers

            if (Model.Type == ExplorerObjectTypes.dataProviders)
            {
                DataProvidersViewModel dataProvidersVM = FindAncestor<DataProvidersViewModel>();
                if (dataProvidersVM != null)
                {
                    dataProvidersVM.LoadChildren(this);
                    foreach (TreeNodeViewModel vm in Children)
                    {
                        DataProviderGroupViewModel dataProviderGroupVM = vm as DataProviderGroupViewModel;
                        if (dataProviderGroupVM != null)
                        {
                            dataProviderGroupVM.LoadAllGroupAndObjectChildren();
                        }
                    }
                }
            }

            // Directory Services

            if (Model.Type == ExplorerObjectTypes.directoryServices)
            {
                DirectoryServicesViewModel directoryServicesVM = FindAncestor<DirectoryServicesViewModel>();
                if (directoryServicesVM != null)
                {
                    directoryServicesVM.LoadChildren(this);
                    foreach (TreeNodeViewModel vm in Children)
                    {
                        DirectoryServiceGroupViewModel directoryServiceGroupVM = vm as DirectoryServiceGroupViewModel;
                        if (directoryServiceGroupVM != null)
                        {
                            directoryServiceGroupVM.LoadAllGroupAndObjectChildren();
                        }
                    }
                }
            }

            // Each recursive call sorts its own group, so this call sorts only this group's
            // immediate children.
            SortChildren();
        }

        /// <summary>
        /// Lazy, one-level load used when the node expands. It delegates to the nearest ancestor
        /// root for this model type and then runs the LoadChildrenEx hook. The body runs
        /// synchronously; the awaited completed task only satisfies the async signature.
        /// </summary>
        protected override async Task LoadChildren()
		{
			RemoveLoadingViewModel();

			// A group whose Id is 0 loads nothing; only the placeholder is removed.
			if (Id == 0)
				return;

			switch (Model.Type)
			{
				// Hosts try the hosts root, then the log repository hosts root, then the global
				// host collection. A host group always gets loaded wherever it appears.
				case ExplorerObjectTypes.hosts:
					HostsViewModel hostsVM = FindAncestor<HostsViewModel>();
					if (hostsVM != null)
					{
						hostsVM.LoadChildren(this);
					}
					else
					{
						// Used only when no HostsViewModel ancestor exists.
						LogRepositoryHostsViewModel logRepositoryHostsVM = FindAncestor<LogRepositoryHostsViewModel>();
						if (logRepositoryHostsVM != null)
						{
							logRepositoryHostsVM.LoadChildren(this);
						}
						else
						{
							// Last resort, covering host groups shown under template, report or
							// other roots.
							MainViewModel.Instance.HostVMs.LoadChildren(this);
						}
					}
					break;
				case ExplorerObjectTypes.templates:
					TemplatesViewModel templatesVM = FindAncestor<TemplatesViewModel>();
					if (templatesVM != null)
					{
						templatesVM.LoadChildren(this);
					}
					else
					{
						MainViewModel.Instance.TemplateVMs.LoadChildren(this);
					}
					break;
				case ExplorerObjectTypes.reports:
					ReportsViewModel reportsVM = FindAncestor<ReportsViewModel>();
					if (reportsVM != null)
					{
						reportsVM.LoadChildren(this);
					}
					else
					{
						MainViewModel.Instance.ReportVMs.LoadChildren(this);
					}
					break;
				// From here on, types other than monitor hierarchy load only through a matching
				// ancestor. Without one, the group simply stays empty.
				case ExplorerObjectTypes.filters:
					if (FindAncestor(typeof(FiltersViewModel)) is FiltersViewModel filtersVM)
						filtersVM.LoadChildren(this);
					break;
				case ExplorerObjectTypes.actions:
					if (FindAncestor(typeof(ActionsViewModel)) is ActionsViewModel actionsVM)
						actionsVM.LoadChildren(this);
					break;
				case ExplorerObjectTypes.schedules:
					if (FindAncestor(typeof(SchedulesViewModel)) is SchedulesViewModel schedulesVM)
						schedulesVM.LoadChildren(this);
					break;
				case ExplorerObjectTypes.keyvalues:
					if (FindAncestor(typeof(KeyValuesViewModel)) is KeyValuesViewModel keyValuesVM)
						keyValuesVM.LoadChildren(this);
					break;
				case ExplorerObjectTypes.dataProviders:
					if (FindAncestor(typeof(DataProvidersViewModel)) is DataProvidersViewModel dataProvidersVM)
						dataProvidersVM.LoadChildren(this);
					break;
				case ExplorerObjectTypes.directoryServices:
					if (FindAncestor(typeof(DirectoryServicesViewModel)) is DirectoryServicesViewModel directoryServicesVM)
						directoryServicesVM.LoadChildren(this);
					break;
                case ExplorerObjectTypes.autoConfigs:
                    if (FindAncestor(typeof(AutoConfigsViewModel)) is AutoConfigsViewModel autoConfigsVM)
                        autoConfigsVM.LoadChildren(this);
                    break;
                // The null-conditional call skips loading when no monitor hierarchy root is an
                // ancestor.
                case ExplorerObjectTypes.monitorHierarchy:
                    MonitorHierarchysViewModel monitorHierarchysVM = FindAncestor<MonitorHierarchysViewModel>();
                    monitorHierarchysVM?.LoadChildren(this);
                    break;
                default:
					throw new NotImplementedException();
			}

			// Runs before sorting, so anything a subclass adds here is sorted along with the
			// loaded children.
			LoadChildrenEx();
			SortChildren();
			await Task.CompletedTask;
		}

		/// <summary>
		/// Empty by default. Subclasses override it to add extra children after the standard load.
		/// </summary>
		protected virtual void LoadChildrenEx()
		{
			// override empty
		}

		/// <summary>
		/// Adds a child group for the model, or refreshes an existing one. A child whose Id matches
		/// gets the new model, raises a change for Text, and is returned without re-sorting.
		/// Otherwise a new node of this subclass is created, inherits the display flags, and is
		/// added with the caller's sort choice.
		/// </summary>
		public GroupViewModel OnCreated(GroupModel model, bool sort = false)
		{
            // Only direct children are compared, so a group with the same Id deeper in the tree
            // gets a second node here.
            foreach (TreeNodeViewModel vm in Children)
            {
                GroupViewModel childGroupVM = vm as GroupViewModel;

                if ((childGroupVM != null) && (childGroupVM.Id == model.Id))
                {
                    // Swapping the model also changes the child's Id and Name, since both are read
                    // from Model.
                    childGroupVM.Model = model;
                    childGroupVM.NotifyPropertyChanged(nameof(Text));
                    return childGroupVM;
                }
            }

            // The child is built before the flags below are copied, so it inherits this group's
            // current settings.
            GroupViewModel groupVM = CreateGroupViewModel(this, model);
			groupVM.DisplayCheckBox = DisplayCheckBox;
			groupVM.DisplayObjectCheckBoxes = DisplayObjectCheckBoxes;
			groupVM.DisplayChildren = DisplayChildren;
			AddChild(groupVM, sort);
			return groupVM;
		}

		/// <summary>
		/// Handles a group created inside an assigned group. For host, template and report groups,
		/// the generic OnChildCreated runs only when this node has no ancestor root of the same
		/// kind, for example a template group shown under Hosts. Other model types add nothing.
		/// Children are sorted in every case.
		/// </summary>
		public void OnChildCreated(GroupModel groupModel)
		{
			switch (groupModel.Type)
			{
				case ExplorerObjectTypes.hosts:
					{
						// A host group already under the hosts root is not handled here.
						if (FindAncestor<HostsViewModel>() == null)
						{
							OnChildCreated<HostGroupViewModel>(groupModel, MainViewModel.Instance.HostVMs);
						}
					}
					break;
				case ExplorerObjectTypes.templates:
					{
						if (FindAncestor<TemplatesViewModel>() == null)
						{
							OnChildCreated<TemplateGroupViewModel>(groupModel, MainViewModel.Instance.TemplateVMs);
						}
					}
					break;
				case ExplorerObjectTypes.reports:
					{
						if (FindAncestor<ReportsViewModel>() == null)
						{
							OnChildCreated<ReportGroupViewModel>(groupModel, MainViewModel.Instance.ReportVMs);
						}
					}
					break;
			}
			// Runs even when nothing was added.
			SortChildren();
		}

        // called when remote notification sent and There is a destination GroupViewModel that needs updating
        //
        public void OnChildCreated(NodeModel parentNode, NodeModel childNode)
        {
            // get the destination GroupModel

            GroupModel groupModel = null;

            // The parent must be a host, template or report root or group; any other parent type
            // throws. The found model is used only to confirm that the parent exists.
            switch (parentNode.Type)
            {
                case NodeTypes.hosts:
                case NodeTypes.hostGroup:
                    groupModel = MainViewModel.Instance.HostVMs.GetGroupModel(parentNode.Id);
                    break;

                case NodeTypes.templates:
                case NodeTypes.templateGroup:
                    groupModel = MainViewModel.Instance.TemplateVMs.GetGroupModel(parentNode.Id);
                    break;

                case NodeTypes.reports:
                case NodeTypes.reportGroup:
                    groupModel = MainViewModel.Instance.ReportVMs.GetGroupModel(parentNode.Id);
                    break;

                default:
                    throw new NotImplementedException();
            }
            // A parent id unknown to the global collections ends the notification silently.
            if (groupModel == null)
                return;

            GroupModel childGroupModel = null;
            IEnumerable<GroupViewModel> groupsToUpdate = null;

            // get the child (assigned) GroupModel

            switch (childNode.Type)
            {
                // A host group assigned into a template or report parent updates every template or
                // report group view model showing that parent id. Under a host parent,
                // groupsToUpdate stays null and the method returns below.
                case NodeTypes.hostGroup:
                    childGroupModel = MainViewModel.Instance.HostVMs.GetGroupModel(childNode.Id);

                    // if found then when GroupViewModels need updating
                    if (childGroupModel != null)
                    {
                        switch (parentNode.Type)
                        {
                            case NodeTypes.templates:
                            case NodeTypes.templateGroup:
                                groupsToUpdate = MainViewModel.Instance.TemplateVMs.GetGroupViewModels(parentNode.Id);
                                break;

                            case NodeTypes.reports:
                            case NodeTypes.reportGroup:
                                groupsToUpdate = MainViewModel.Instance.ReportVMs.GetGroupViewModels(parentNode.Id);
                                break;
                        }
                    }
                    break;

                // Template groups, and the report groups below them, propagate only to host
                // parents.
                case NodeTypes.templateGroup:
                    childGroupModel = MainViewModel.Instance.TemplateVMs.GetGroupModel(childNode.Id);

                    // if found then when GroupViewModels need updating
                    if (childGroupModel != null)
                    {
                        switch (parentNode.Type)
                        {
                            case NodeTypes.hosts:
                            case NodeTypes.hostGroup:
                                groupsToUpdate = MainViewModel.Instance.HostVMs.GetGroupViewModels(parentNode.Id);
                                break;
                        }
                    }
                    break;

                case NodeTypes.reportGroup:
                    childGroupModel = MainViewModel.Instance.ReportVMs.GetGroupModel(childNode.Id);

                    // if found then when GroupViewModels need updating
                    if (childGroupModel != null)
                    {
                        switch (parentNode.Type)
                        {
                            case NodeTypes.hosts:
                            case NodeTypes.hostGroup:
                                groupsToUpdate = MainViewModel.Instance.HostVMs.GetGroupViewModels(parentNode.Id);
                                break;
                        }
                    }
                    break;
            }
            // Both lookups must succeed. A child of any other node type leaves both null and ends
            // here.
            if ((childGroupModel == null) || (groupsToUpdate == null))
                return;

            // update specific GroupViewModel children

            foreach (GroupViewModel vm in groupsToUpdate)
            {
                // Goes to the single-argument overload on each view model that shows the parent.
                vm.OnChildCreated(childGroupModel);
            }
        }


        // called when remote notification sent and There is a destination GroupViewModel that needs updating
        //
        public void OnChildDeleted(NodeModel parentNode, NodeModel childNode)
		{
            // get the destination GroupModel

            GroupModel groupModel = null;

            // Resolves the parent and child in the same way as the creation notification above,
            // but ends by removing the child group.
            switch (parentNode.Type)
            {
                case NodeTypes.hosts:
                case NodeTypes.hostGroup:
                    groupModel = MainViewModel.Instance.HostVMs.GetGroupModel(parentNode.Id);
                    break;

                case NodeTypes.templates:
                case NodeTypes.templateGroup:
                    groupModel = MainViewModel.Instance.TemplateVMs.GetGroupModel(parentNode.Id);
                    break;

                case NodeTypes.reports:
                case NodeTypes.reportGroup:
                    groupModel = MainViewModel.Instance.ReportVMs.GetGroupModel(parentNode.Id);
                    break;

                default:
                    throw new NotImplementedException();
            }
            if (groupModel == null)
                return;

            GroupModel childGroupModel = null;
            IEnumerable<GroupViewModel> groupsToUpdate = null;

            // get the child (assigned) GroupModel

            switch (childNode.Type)
            {
                case NodeTypes.hostGroup:
                    childGroupModel = MainViewModel.Instance.HostVMs.GetGroupModel(childNode.Id);
                    
                    // if found then when GroupViewModels need updating
                    if (childGroupModel != null) 
                    {
                        switch (parentNode.Type)
                        {
                            case NodeTypes.templates:
                            case NodeTypes.templateGroup:
                                groupsToUpdate = MainViewModel.Instance.TemplateVMs.GetGroupViewModels(parentNode.Id);
                                break;

                            case NodeTypes.reports:
                            case NodeTypes.reportGroup:
                                groupsToUpdate = MainViewModel.Instance.ReportVMs.GetGroupViewModels(parentNode.Id);
                                break;
                        }
                    }
                    break;

                case NodeTypes.templateGroup:
                    childGroupModel = MainViewModel.Instance.TemplateVMs.GetGroupModel(childNode.Id);

                    // if found then when GroupViewModels need updating
                    if (childGroupModel != null)
                    {
                        switch (parentNode.Type)
                        {
                            case NodeTypes.hosts:
                            case NodeTypes.hostGroup:
                                groupsToUpdate = MainViewModel.Instance.HostVMs.GetGroupViewModels(parentNode.Id);
                                break;
                        }
                    }
                    break;

                case NodeTypes.reportGroup:
                    childGroupModel = MainViewModel.Instance.ReportVMs.GetGroupModel(childNode.Id);

                    // if found then when GroupViewModels need updating
                    if (childGroupModel != null)
                    {
                        switch (parentNode.Type)
                        {
                            case NodeTypes.hosts:
                            case NodeTypes.hostGroup:
                                groupsToUpdate = MainViewModel.Instance.HostVMs.GetGroupViewModels(parentNode.Id);
                                break;
                        }
                    }
                    break;
            }
            // Nothing is removed unless both the child group and at least one showing view model
            // were found.
            if ((childGroupModel == null) || (groupsToUpdate == null))
                return;

            // deleted specific GroupViewModel children

            foreach (GroupViewModel vm in groupsToUpdate)
            {
                // Goes to the single-argument OnChildDeleted on each view model that shows the
                // parent.
                vm.OnChildDeleted(childGroupModel);
            }
        }

        /// <summary>
        /// Unlike creation, this has no ancestor check and does not sort afterwards. Host, template
        /// and report groups are always passed to the generic removal; other model types are
        /// ignored.
        /// </summary>
        public void OnChildDeleted(GroupModel groupModel)
		{
			switch (groupModel.Type)
			{
				case ExplorerObjectTypes.hosts:
					OnChildDeleted<HostGroupViewModel>(groupModel, MainViewModel.Instance.HostVMs);
					break;
				case ExplorerObjectTypes.templates:
					OnChildDeleted<TemplateGroupViewModel>(groupModel, MainViewModel.Instance.TemplateVMs);
					break;
				case ExplorerObjectTypes.reports:
					OnChildDeleted<ReportGroupViewModel>(groupModel, MainViewModel.Instance.ReportVMs);
					break;
			}
		}

		/// <summary>
		/// Reached only from the menu of monitor hierarchy groups. It opens that group's properties
		/// document.
		/// </summary>
		public void Properties(object sender)
		{
			MainViewModel.Instance.ViewMonitorHierarchyGroupPropertiesDoc(this);
		}

		/// <summary>
		/// Returns MainViewModel's task directly, so callers observe its completion and any
		/// failure.
		/// </summary>
		private Task ExecuteAll()
		{
			return MainViewModel.Instance.ExecuteAll(this);
		}

		/// <summary>
		/// Reached from the Merge item, which appears only for host groups under the data providers
		/// root. It opens the merge document for this group.
		/// </summary>
		public void Merge(object sender)
		{
			MainViewModel.Instance.ViewMergeDoc(this);
		}

		#endregion
	}
}
