/*
 * Backs the explorer tree. It holds root nodes taken from MainViewModel.Instance, tracks the
 * selected node, and exposes commands for new, edit, delete, find and sync. Text search walks the
 * tree depth-first from the selection. The focusedViewModel field acts as a cursor that suppresses
 * matching until the walk passes the start node, and the search wraps to the top if nothing
 * follows. An async variant matches substrings or regexes and loads children; a synchronous
 * variant matches prefixes over loaded nodes only. Sync finds the selected document, opens the
 * group path to its item, then selects and focuses that node.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Windows.Input;
using XPlatformShared;

namespace ServerManagerLibrary
{
	public class ExplorerViewModel : ToolItemViewModel, ITreeViewViewModel
	{
		/// <summary>
		/// Set while a search runs. Both search entry points return early when it is already true.
		/// Both reset it in finally, so an early return or an exception cannot leave it set.
		/// </summary>
		bool pendingSearchResults = false;
		TreeNodeViewModel selectedItem = null;
		/// <summary>
		/// Search cursor. While it is non-null, FindNext skips matching and only descends. It is
		/// cleared when the walk reaches this node, so matching resumes just after it. SearchTreeEx
		/// moves it up to each ancestor in turn.
		/// </summary>
		TreeNodeViewModel focusedViewModel = null;

		public ExplorerViewModel () : 
			base ()
		{
			SerializationId = "ExplorerViewModel";
			Title = Resources.EXPLORER;

			// Each entry is a two-element type pair. This block pairs item and group types with
			// their own group type and root collection type. The later blocks, under their own
			// comments, add cross pairs: hosts with templates, hosts with reports, and hosts or
			// templates with monitor hierarchy groups.
			dragTypes.Add(new Type[2] { typeof(HostGroupViewModel), typeof(HostGroupViewModel) });
			dragTypes.Add(new Type[2] { typeof(HostGroupViewModel), typeof(HostsViewModel) });
			dragTypes.Add(new Type[2] { typeof(HostGroupViewModel), typeof(LogRepositoryHostsViewModel) });
			dragTypes.Add(new Type[2] { typeof(HostViewModel), typeof(HostGroupViewModel) });
			dragTypes.Add(new Type[2] { typeof(HostViewModel), typeof(HostsViewModel) });
			dragTypes.Add(new Type[2] { typeof(LogRepositoryHostViewModel), typeof(HostGroupViewModel) });
			dragTypes.Add(new Type[2] { typeof(LogRepositoryHostViewModel), typeof(LogRepositoryHostsViewModel) });
			dragTypes.Add(new Type[2] { typeof(TemplateGroupViewModel), typeof(TemplateGroupViewModel) });
			dragTypes.Add(new Type[2] { typeof(TemplateGroupViewModel), typeof(TemplatesViewModel) });
			dragTypes.Add(new Type[2] { typeof(TemplateViewModel), typeof(TemplateGroupViewModel) });
			dragTypes.Add(new Type[2] { typeof(TemplateViewModel), typeof(TemplatesViewModel) });
			dragTypes.Add(new Type[2] { typeof(ReportGroupViewModel), typeof(ReportGroupViewModel) });
			dragTypes.Add(new Type[2] { typeof(ReportGroupViewModel), typeof(ReportsViewModel) });
			dragTypes.Add(new Type[2] { typeof(ReportViewModel), typeof(ReportGroupViewModel) });
			dragTypes.Add(new Type[2] { typeof(ReportViewModel), typeof(ReportsViewModel) });
			dragTypes.Add(new Type[2] { typeof(ActionGroupViewModel), typeof(ActionGroupViewModel) });
			dragTypes.Add(new Type[2] { typeof(ActionGroupViewModel), typeof(ActionsViewModel) });
			dragTypes.Add(new Type[2] { typeof(ActionViewModel), typeof(ActionGroupViewModel) });
			dragTypes.Add(new Type[2] { typeof(ActionViewModel), typeof(ActionsViewModel) });
			dragTypes.Add(new Type[2] { typeof(FilterGroupViewModel), typeof(FilterGroupViewModel) });
			dragTypes.Add(new Type[2] { typeof(FilterGroupViewModel), typeof(FiltersViewModel) });
			dragTypes.Add(new Type[2] { typeof(FilterViewModel), typeof(FilterGroupViewModel) });
			dragTypes.Add(new Type[2] { typeof(FilterViewModel), typeof(FiltersViewModel) });
			dragTypes.Add(new Type[2] { typeof(ScheduleGroupViewModel), typeof(ScheduleGroupViewModel) });
			dragTypes.Add(new Type[2] { typeof(ScheduleGroupViewModel), typeof(SchedulesViewModel) });
			dragTypes.Add(new Type[2] { typeof(ScheduleViewModel), typeof(ScheduleGroupViewModel) });
			dragTypes.Add(new Type[2] { typeof(ScheduleViewModel), typeof(SchedulesViewModel) });
			dragTypes.Add(new Type[2] { typeof(KeyValueGroupViewModel), typeof(KeyValueGroupViewModel) });
			dragTypes.Add(new Type[2] { typeof(KeyValueGroupViewModel), typeof(KeyValuesViewModel) });
			dragTypes.Add(new Type[2] { typeof(KeyValueTreeViewModel), typeof(KeyValueGroupViewModel) });
			dragTypes.Add(new Type[2] { typeof(KeyValueTreeViewModel), typeof(KeyValuesViewModel) });
			dragTypes.Add(new Type[2] { typeof(DataProviderGroupViewModel), typeof(DataProviderGroupViewModel) });
			dragTypes.Add(new Type[2] { typeof(DataProviderGroupViewModel), typeof(DataProvidersViewModel) });
			dragTypes.Add(new Type[2] { typeof(DataProviderViewModel), typeof(DataProviderGroupViewModel) });
			dragTypes.Add(new Type[2] { typeof(DataProviderViewModel), typeof(DataProvidersViewModel) });
			dragTypes.Add(new Type[2] { typeof(DirectoryServiceGroupViewModel), typeof(DirectoryServiceGroupViewModel) });
			dragTypes.Add(new Type[2] { typeof(DirectoryServiceGroupViewModel), typeof(DirectoryServicesViewModel) });
			dragTypes.Add(new Type[2] { typeof(DirectoryServiceViewModel), typeof(DirectoryServiceGroupViewModel) });
			dragTypes.Add(new Type[2] { typeof(DirectoryServiceViewModel), typeof(DirectoryServicesViewModel) });
			dragTypes.Add(new Type[2] { typeof(AutoConfigGroupViewModel), typeof(AutoConfigGroupViewModel) });
			dragTypes.Add(new Type[2] { typeof(AutoConfigGroupViewModel), typeof(AutoConfigsViewModel) });
			dragTypes.Add(new Type[2] { typeof(AutoConfigViewModel), typeof(AutoConfigGroupViewModel) });
			dragTypes.Add(new Type[2] { typeof(AutoConfigViewModel), typeof(AutoConfigsViewModel) });
			dragTypes.Add(new Type[2] { typeof(MonitorHierarchyGroupViewModel), typeof(MonitorHierarchyGroupViewModel) });
			dragTypes.Add(new Type[2] { typeof(MonitorHierarchyGroupViewModel), typeof(MonitorHierarchysViewModel) });
			dragTypes.Add(new Type[2] { typeof(MonitorHierarchyViewModel), typeof(MonitorHierarchyGroupViewModel) });

			// drop & drop merge
			dragTypes.Add(new Type[2] { typeof(TemplateViewModel), typeof(HostViewModel) });
			dragTypes.Add(new Type[2] { typeof(TemplateViewModel), typeof(HostsViewModel) });
			dragTypes.Add(new Type[2] { typeof(TemplateViewModel), typeof(HostGroupViewModel) });
			dragTypes.Add(new Type[2] { typeof(TemplateGroupViewModel), typeof(HostViewModel) });
			dragTypes.Add(new Type[2] { typeof(TemplateGroupViewModel), typeof(HostsViewModel) });
			dragTypes.Add(new Type[2] { typeof(TemplateGroupViewModel), typeof(HostGroupViewModel) });
			dragTypes.Add(new Type[2] { typeof(HostViewModel), typeof(TemplateViewModel) });
			dragTypes.Add(new Type[2] { typeof(HostViewModel), typeof(TemplatesViewModel) });
			dragTypes.Add(new Type[2] { typeof(HostViewModel), typeof(TemplateGroupViewModel) });
			dragTypes.Add(new Type[2] { typeof(HostGroupViewModel), typeof(TemplateViewModel) });
			dragTypes.Add(new Type[2] { typeof(HostGroupViewModel), typeof(TemplatesViewModel) });
			dragTypes.Add(new Type[2] { typeof(HostGroupViewModel), typeof(TemplateGroupViewModel) });

			// drop & drop assignment
			dragTypes.Add(new Type[2] { typeof(ReportViewModel), typeof(HostViewModel) });
			dragTypes.Add(new Type[2] { typeof(ReportViewModel), typeof(HostsViewModel) });
			dragTypes.Add(new Type[2] { typeof(ReportViewModel), typeof(HostGroupViewModel) });
			dragTypes.Add(new Type[2] { typeof(ReportGroupViewModel), typeof(HostViewModel) });
			dragTypes.Add(new Type[2] { typeof(ReportGroupViewModel), typeof(HostsViewModel) });
			dragTypes.Add(new Type[2] { typeof(ReportGroupViewModel), typeof(HostGroupViewModel) });
			dragTypes.Add(new Type[2] { typeof(HostViewModel), typeof(ReportViewModel) });
			dragTypes.Add(new Type[2] { typeof(HostViewModel), typeof(ReportsViewModel) });
			dragTypes.Add(new Type[2] { typeof(HostViewModel), typeof(ReportGroupViewModel) });
			dragTypes.Add(new Type[2] { typeof(HostGroupViewModel), typeof(ReportViewModel) });
			dragTypes.Add(new Type[2] { typeof(HostGroupViewModel), typeof(ReportsViewModel) });
			dragTypes.Add(new Type[2] { typeof(HostGroupViewModel), typeof(ReportGroupViewModel) });

			// drop & drop assignment
			dragTypes.Add(new Type[2] { typeof(HostViewModel), typeof(MonitorHierarchyGroupViewModel) });
			dragTypes.Add(new Type[2] { typeof(TemplateViewModel), typeof(MonitorHierarchyGroupViewModel) });
		}

		~ExplorerViewModel ()
		{
		}

		public override void Dispose()
		{
			MainViewModel.Instance.Log(Level.Trace, string.Format("{0}: {1}", GetType(), "Dispose"));

			selectedItem = null;
			focusedViewModel = null;

			// Every root node is disposed before the collection is cleared. The clear acts on the
			// object obtained from MainViewModel.Instance.RootViewModels at construction.
			// Afterwards the property is left null.
			if (RootViewModels != null)
			{
				foreach (var vm in RootViewModels)
				{
					vm.Dispose();
				}
				RootViewModels.Clear();
				RootViewModels = null;
			}

			if (debounceTimer != null)
			{
				debounceTimer.Dispose();
				debounceTimer = null;
			}

			base.Dispose();
		}

		/// <summary>
		/// Assigned once, when the instance is created; within this class only Dispose replaces it,
		/// with null.
		/// </summary>
		public ObservableCollection<TreeNodeViewModel> RootViewModels { 
			get;
			private set;
		} = MainViewModel.Instance.RootViewModels;

		public TreeNodeViewModel SelectedItem {
			get {
				return selectedItem;
			}
			// Re-assigning the current node does nothing. Assigning null stores null but neither
			// touches IsSelected nor raises PropertyChanged. A non-null node is marked IsSelected
			// before the notification.
			set {
				if (value != selectedItem) {
					selectedItem = value;
					if (selectedItem != null) {
						selectedItem.IsSelected = true;
						OnPropertyChanged("SelectedItem");
					}
				}
			}
		}

		#region Commands

		/// <summary>
		/// Each command getter builds a new command object on every read, wrapping the matching
		/// method.
		/// </summary>
		public ICommand NewCommand {
			get {
				return new Command(New);
			}
		}

		public ICommand EditCommand {
			get {
				return new Command(Edit);
			}
		}

		public ICommand DeleteCommand {
			get {
				return new AsyncCommand(DeletePrompt);
			}
		}

		public ICommand SyncCommand {
			get {
				return new AsyncCommand(Sync);
			}
		}

		public void New (object sender)
		{
			MainViewModel.Instance.New(sender);
		}

		public void Edit (object sender)
		{
			SelectedItem?.ViewDetail();
		}

		/// <summary>
		/// Passes the current selection, which may be null, to MainViewModel.DeletePrompt.
		/// </summary>
		async Task DeletePrompt()
		{
			await MainViewModel.Instance.DeletePrompt(SelectedItem);
		}

		public ICommand FindNextCommand {
			get {
				return new Command(FindNext);
			}
		}

		public string FindText { get; set; }

		public bool MatchCase { get; set; }

		public bool UseRegEx { get; set; }

		/// <summary>
		/// Used by FindNextWithDelay; disposed and nulled in Dispose.
		/// </summary>
		DebounceDispatcher debounceTimer = new DebounceDispatcher();

		public void FindNext(object sender)
		{
			FindNextWithDelay(0);
		}

		/// <summary>
		/// Schedules the search through debounceTimer with the given delay; FindNext passes 0. The
		/// task from FindNextAsync goes to FireAndForget and is not awaited here.
		/// </summary>
		public void FindNextWithDelay(int delay)
		{
			debounceTimer.Debounce(delay, p =>
			{
				FindNextAsync().FireAndForget();
			}, null);
		}

		/// <summary>
		/// Searches forward from SelectedItem. If nothing is found and there was a selection, the
		/// search runs once more with no cursor, starting from the first root. Example: roots A and
		/// B, B selected, and a match only under A. The first pass walks A without testing it
		/// because the cursor is still B. The second pass, with no cursor, returns the match under
		/// A.
		/// </summary>
		async Task FindNextAsync()
		{
			if (pendingSearchResults)
			{
				return;
			}

			try
			{
				pendingSearchResults = true;

				if (FindText == null)
				{
					return;
				}

				var _focusedViewModel = SelectedItem;
				focusedViewModel = _focusedViewModel;
				var foundVM = await SearchTree();
				if (foundVM == null && _focusedViewModel != null)
				{
					focusedViewModel = null;
					await SearchTree();
				}
			}
			finally
			{
				pendingSearchResults = false;
			}
		}

		/// <summary>
		/// Runs three stages: the subtree under the cursor, then the nodes after it via
		/// SearchTreeEx, then each root in order. Each success expands the tree to the node and
		/// makes it SelectedItem. If SearchTreeEx fails, the cursor it leaves is null or the
		/// start's topmost ancestor (the start itself when it is a root). The root stage then
		/// matches either everywhere or from that ancestor onward.
		/// </summary>
		async Task<TreeNodeViewModel> SearchTree()
		{
			if (focusedViewModel != null)
			{
				var startVM = focusedViewModel;
				var nextTreeNodeVM = await FindNext(focusedViewModel);
				if (nextTreeNodeVM != null)
				{
					nextTreeNodeVM.ExpandTree(false);
					SelectedItem = nextTreeNodeVM;
					return nextTreeNodeVM;
				}
				// FindNext cleared the cursor on reaching startVM, so it is restored here.
				// SearchTreeEx needs it to find startVM among its parent's children.
				focusedViewModel = startVM;
				nextTreeNodeVM = await SearchTreeEx(startVM);
				if (nextTreeNodeVM != null)
				{
					nextTreeNodeVM.ExpandTree(false);
					SelectedItem = nextTreeNodeVM;
					return nextTreeNodeVM;
				}
			}
			foreach (var rootVM in RootViewModels)
			{
				var nextTreeNodeVM = await FindNext(rootVM);
				if (nextTreeNodeVM != null)
				{
					nextTreeNodeVM.ExpandTree(false);
					SelectedItem = nextTreeNodeVM;
					return nextTreeNodeVM;
				}
			}
			return null;
		}

		// seach above & right part of tree
		async Task<TreeNodeViewModel> SearchTreeEx(TreeNodeViewModel currentTreeNodeVM)
		{
			// Climbs from the start's parent. At each level it searches only the siblings after
			// the cursor child, then moves the cursor up to the parent. Example: parent P with
			// children C1, C2 and C3, cursor C1. C1 sets the flag, C2 is searched with the cursor
			// cleared, and if that fails C3 is searched too.
			var currentParentTreeNodeVM = currentTreeNodeVM.Parent;
			while (currentParentTreeNodeVM != null)
			{
				var beginNextSibllingSearch = false;
				foreach (var parentChild in currentParentTreeNodeVM.Children)
				{
					if (beginNextSibllingSearch)
					{
						focusedViewModel = null; // halt
						var nextTreeNodeVM = await FindNext(parentChild);
						if (nextTreeNodeVM != null)
						{
							nextTreeNodeVM.ExpandTree(false);
							SelectedItem = nextTreeNodeVM;
							return nextTreeNodeVM;
						}
					}

					// The flag is set after the check, so the cursor child itself is not searched
					// again. Siblings before it are skipped entirely.
					if (parentChild == focusedViewModel)
					{
						beginNextSibllingSearch = true;
					}
				}
				// Moving the cursor up lets the next level find this ancestor among its own
				// parent's children.
				focusedViewModel = currentParentTreeNodeVM;
				currentParentTreeNodeVM = currentParentTreeNodeVM.Parent;
				// At the top, RootViewModels takes the place of the parent's children, so the
				// roots after the topmost ancestor are searched the same way. This runs once,
				// because the while loop exits afterwards.
				if (currentParentTreeNodeVM == null)
				{
					beginNextSibllingSearch = false;
					foreach (var parentChild in RootViewModels)
					{
						if (beginNextSibllingSearch)
						{
							focusedViewModel = null; // halt
							var nextTreeNodeVM = await FindNext(parentChild);
							if (nextTreeNodeVM != null)
							{
								nextTreeNodeVM.ExpandTree(false);
								SelectedItem = nextTreeNodeVM;
								return nextTreeNodeVM;
							}
						}

						if (parentChild == focusedViewModel)
						{
							beginNextSibllingSearch = true;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Pre-order depth-first walk. While a cursor is set, nodes are neither tested nor
		/// expanded, so only children already loaded are visited until the cursor node is reached.
		/// After that, each node is tested, then Expand(false) loads its children before they are
		/// walked. In regex mode FindText is a pattern, and an invalid pattern makes Regex.IsMatch
		/// throw ArgumentException. Otherwise the test is a culture-aware substring search.
		/// MatchCase selects case-sensitive matching in both modes.
		/// </summary>
		async Task<TreeNodeViewModel> FindNext(TreeNodeViewModel node)
		{
			if (focusedViewModel == null)
			{
				if (UseRegEx)
				{
					if (Regex.IsMatch(node.Text, FindText, MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase))
					{
						return node;
					}
				}
				else
				{
					if (System.Globalization.CultureInfo.CurrentCulture.CompareInfo.IndexOf(node.Text, FindText, MatchCase ? System.Globalization.CompareOptions.None : System.Globalization.CompareOptions.IgnoreCase) >= 0)
					{
						return node;
					}
				}
			}
			else if (focusedViewModel == node)
			{
				focusedViewModel = null; // for case 1-3: 2 selected, F3 to 1, F3 to 3, F3 to 3
			}

			// Tested again after the branch above, so the cursor node itself is expanded once the
			// cursor is cleared on it, even though its own text was not tested.
			if (focusedViewModel == null)
			{
				await node.Expand(false);
			}
			foreach (var childNode in node.Children)
			{
				var nextTreeNodeVM = await FindNext(childNode);
				if (nextTreeNodeVM != null)
				{
					return nextTreeNodeVM;
				}
			}
			return null;
		}

		/// <summary>
		/// ビューの選択対象を検索
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public bool FindNext(string key)
		{
			// Synchronous prefix search with the same structure as FindNextAsync; it returns
			// whether a node was selected. It shares pendingSearchResults, so it returns false
			// while an async search is suspended at an await. A null key also returns false.
			if (pendingSearchResults)
			{
				return false;
			}

			try
			{
				pendingSearchResults = true;

				if (key == null)
				{
					return false;
				}

				var _focusedViewModel = SelectedItem;
				focusedViewModel = _focusedViewModel;
				// At most two passes: one from the selection, then, only if there was a selection,
				// one more with no cursor.
				if (SearchTree(key) == null)
				{
					if (_focusedViewModel != null)
					{
						focusedViewModel = null;
						return SearchTree(key) != null;
					}
					return false;
				}
				return true;
			}
			finally
			{
				pendingSearchResults = false;
			}
		}

		/// <summary>
		/// Mirrors the async SearchTree stage by stage, but uses the prefix FindNext overload.
		/// </summary>
		TreeNodeViewModel SearchTree(string key)
		{
			if (focusedViewModel != null)
			{
				var startVM = focusedViewModel;
				var nextTreeNodeVM = FindNext(focusedViewModel, key);
				if (nextTreeNodeVM != null)
				{
					nextTreeNodeVM.ExpandTree(false);
					SelectedItem = nextTreeNodeVM;
					return nextTreeNodeVM;
				}
				focusedViewModel = startVM;
				nextTreeNodeVM = SearchTreeEx(startVM, key);
				if (nextTreeNodeVM != null)
				{
					nextTreeNodeVM.ExpandTree(false);
					SelectedItem = nextTreeNodeVM;
					return nextTreeNodeVM;
				}
			}
			foreach (var rootVM in RootViewModels)
			{
				var nextTreeNodeVM = FindNext(rootVM, key);
				if (nextTreeNodeVM != null)
				{
					nextTreeNodeVM.ExpandTree(false);
					SelectedItem = nextTreeNodeVM;
					return nextTreeNodeVM;
				}
			}
			return null;
		}

		// seach above & right part of tree
		TreeNodeViewModel SearchTreeEx(TreeNodeViewModel currentTreeNodeVM, string key)
		{
			// Same climb as the async SearchTreeEx, using prefix matching.
			var currentParentTreeNodeVM = currentTreeNodeVM.Parent;
			while (currentParentTreeNodeVM != null)
			{
				var beginNextSibllingSearch = false;
				foreach (var parentChild in currentParentTreeNodeVM.Children)
				{
					if (beginNextSibllingSearch)
					{
						focusedViewModel = null; // halt
						var nextTreeNodeVM = FindNext(parentChild, key);
						if (nextTreeNodeVM != null)
						{
							nextTreeNodeVM.ExpandTree(false);
							SelectedItem = nextTreeNodeVM;
							return nextTreeNodeVM;
						}
					}

					if (parentChild == focusedViewModel)
					{
						beginNextSibllingSearch = true;
					}
				}
				focusedViewModel = currentParentTreeNodeVM;
				currentParentTreeNodeVM = currentParentTreeNodeVM.Parent;
				if (currentParentTreeNodeVM == null)
				{
					beginNextSibllingSearch = false;
					foreach (var parentChild in RootViewModels)
					{
						if (beginNextSibllingSearch)
						{
							focusedViewModel = null; // halt
							var nextTreeNodeVM = FindNext(parentChild, key);
							if (nextTreeNodeVM != null)
							{
								nextTreeNodeVM.ExpandTree(false);
								SelectedItem = nextTreeNodeVM;
								return nextTreeNodeVM;
							}
						}

						if (parentChild == focusedViewModel)
						{
							beginNextSibllingSearch = true;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Prefix test using a case-insensitive current-culture comparison; for example, key "se"
		/// matches "Servers" but not "Test server". Unlike the async overload, it never calls
		/// Expand, so only children already loaded are searched.
		/// </summary>
		TreeNodeViewModel FindNext(TreeNodeViewModel node, string key)
		{
			if (focusedViewModel == null)
			{
				if (node.Text.StartsWith(key, StringComparison.CurrentCultureIgnoreCase))
				{
					return node;
				}
			}
			else if (focusedViewModel == node)
			{
				focusedViewModel = null; // for case 1-3: 2 selected, F3 to 1, F3 to 3, F3 to 3
			}
			foreach (var childNode in node.Children)
			{
				var nextTreeNodeVM = FindNext(childNode, key);
				if (nextTreeNodeVM != null)
				{
					return nextTreeNodeVM;
				}
			}
			return null;
		}

		#endregion Commands

		/// <summary>
		/// Filled only by the constructor in this class; being protected, it is open to subclasses.
		/// </summary>
		protected List<Type[]> dragTypes = new List<Type[]>();

		/// <summary>
		/// Looks at documents in MainViewModel.DocumentVMs order and handles the first selected one
		/// whose type it recognises, then returns. Property documents sync by their first model;
		/// those with no models return without selecting anything. A selected document that matches
		/// no branch is skipped, and the loop moves on.
		/// </summary>
		public async Task Sync()
		{
			MainViewModel mainVM = MainViewModel.Instance;
			foreach (DocumentViewModel docVM in mainVM.DocumentVMs)
			{
				if (docVM.IsSelected)
				{
					HostPropertiesDocViewModel hostDocVM = docVM as HostPropertiesDocViewModel;
					if (hostDocVM != null)
					{
						if (hostDocVM.Models.Count > 0)
						{
							await SyncViewModel<HostViewModel>(mainVM.HostVMs, hostDocVM.Models[0]);
						}
						return;
					}

					TemplatePropertiesDocViewModel templateDocVM = docVM as TemplatePropertiesDocViewModel;
					if (templateDocVM != null)
					{
						if (templateDocVM.Models.Count > 0)
						{
							await SyncViewModel<TemplateViewModel>(mainVM.TemplateVMs, templateDocVM.Models[0]);
						}
						return;
					}

					MonitorDocViewModel monitorDocVM = docVM as MonitorDocViewModel;
					if (monitorDocVM != null)
					{
						// Selects the template node beneath the monitor's host. The first search
						// does not load children of non-group nodes; the second does. If the host
						// is not found, this branch does not return, so the remaining type checks
						// run on the same document.
						HostViewModel hostVM = await FindViewModel<HostViewModel>(mainVM.HostVMs, monitorDocVM.VM.Host.Id);
						if (hostVM != null)
						{
							var templateVM = await FindViewModel<TemplateViewModel>(hostVM, monitorDocVM.VM.Template.Id);
							if (templateVM == null)
							{
								templateVM = await FindViewModel<TemplateViewModel>(hostVM, monitorDocVM.VM.Template.Id, true);
							}
							FocusViewModel(templateVM);
							return;
						}
					}

					ReportPropertiesDocViewModel reportDocVM = docVM as ReportPropertiesDocViewModel;
					if (reportDocVM != null)
					{
						if (reportDocVM.Models.Count > 0)
						{
							await SyncViewModel<ReportViewModel>(mainVM.ReportVMs, reportDocVM.Models[0]);
						}
						return;
					}

					// Located by the document's own Id, using the overload that does not open
					// group paths first.
					if (docVM as MonitorHierarchyPropertiesDocViewModel != null)
					{
						await SyncViewModel<MonitorHierarchyGroupViewModel>(mainVM.MonitorHierarchyVMs, docVM.Id);
						return;
					}

					ActionPropertiesDocViewModel actionDocVM = docVM as ActionPropertiesDocViewModel;
					if (actionDocVM != null)
					{
						await SyncViewModel<ActionViewModel>(mainVM.ActionVMs, actionDocVM.Model);
						return;
					}

					DataProviderPropertiesDocViewModel propDocVM = docVM as DataProviderPropertiesDocViewModel;
					if (propDocVM != null)
					{
						await SyncViewModel<DataProviderViewModel>(mainVM.DataProviderVMs, propDocVM.VM.Model);
						return;
					}

					DirectoryServicePropertiesDocViewModel dsDocVM = docVM as DirectoryServicePropertiesDocViewModel;
					if (dsDocVM != null)
					{
						await SyncViewModel<DirectoryServiceViewModel>(mainVM.DirectoryServiceVMs, dsDocVM.Model);
						return;
					}

					FilterPropertiesDocViewModel filterDocVM = docVM as FilterPropertiesDocViewModel;
					if (filterDocVM != null)
					{
						await SyncViewModel<FilterViewModel>(mainVM.FilterVMs, filterDocVM.Model);
						return;
					}

					SchedulePropertiesDocViewModel scheduleDocVM = docVM as SchedulePropertiesDocViewModel;
					if (scheduleDocVM != null)
					{
						await SyncViewModel<ScheduleViewModel>(mainVM.ScheduleVMs, scheduleDocVM.Model);
						return;
					}

					AutoConfigPropertiesDocViewModel autoConfigDocVM = docVM as AutoConfigPropertiesDocViewModel;
					if (autoConfigDocVM != null)
					{
						await SyncViewModel<AutoConfigViewModel>(mainVM.AutoConfigVMs, autoConfigDocVM.VM.Model);
						return;
					}

					if (docVM as DashboardDocViewModel != null)
					{
						FocusViewModel(mainVM.DashboardVM);
						return;
					}

					if (docVM as RunningMonitorsDocViewModel != null)
					{
						FocusViewModel(mainVM.StatusVM.RunningMonitorsVM);
						return;
					}

					if (docVM as RunningReportsDocViewModel != null)
					{
						FocusViewModel(mainVM.StatusVM.RunningReportsVM);
						return;
					}

					if (docVM as ErrorReportDocViewModel != null)
					{
						FocusViewModel(mainVM.StatusVM.ErrorReportVM);
						return;
					}

					if (docVM as RealTimeSyslogDocViewModel != null)
					{
						FocusViewModel(mainVM.SyslogServerVM.SyslogServerRealTimeVM);
						return;
					}

					if (docVM as RealTimeSnmpTrapServerDocViewModel != null)
					{
						FocusViewModel(mainVM.SnmpTrapServerVM.SnmpTrapServerRealTimeVM);
						return;
					}

					if (docVM as AgentServerPropertiesDocViewModel != null)
					{
						FocusViewModel(mainVM.AgentServerVM);
						return;
					}

					// Only text-log documents for the service log file are handled; other text-log
					// documents fall through to the remaining checks.
					if (docVM as RealTimeTextLogDocViewModel is RealTimeTextLogDocViewModel textLogDocVM 
						&& textLogDocVM.VM.IsServiceLogFile)
					{
						FocusViewModel(mainVM.ServiceLogVM);
						return;
					}

					if (docVM as OptionsDocViewModel != null)
					{
						FocusViewModel(mainVM.OptionsVM);
						return;
					}

					if (docVM as EmailPropertiesDocViewModel != null)
					{
						FocusViewModel(mainVM.OptionsVM.EmailPropertiesTreeNodeVM);
						return;
					}

					if (docVM as SecurityPropertiesDocViewModel != null)
					{
						FocusViewModel(mainVM.OptionsVM.SecurityPropertiesTreeNodeVM);
						return;
					}

					if (docVM as SyslogServerPropertiesDocViewModel != null)
					{
						FocusViewModel(mainVM.OptionsVM.SyslogServerPropertiesTreeNodeVM);
						return;
					}

					if (docVM as SnmpTrapServerPropertiesDocViewModel != null)
					{
						FocusViewModel(mainVM.OptionsVM.SnmpTrapServerPropertiesTreeNodeVM);
						return;
					}

					if (docVM as WebProxyPropertiesDocViewModel != null)
					{
						FocusViewModel(mainVM.OptionsVM.WebProxyTreeNodeVM);
						return;
					}

					if (docVM as MiscPropertiesDocViewModel != null)
					{
						FocusViewModel(mainVM.OptionsVM.MiscPropertiesTreeNodeVM);
						return;
					}

					if (docVM as LicensesDocViewModel != null)
					{
						FocusViewModel(mainVM.LicensesVM);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Opens the group path for each group id assigned to the model. FindGroupAsync lists the
		/// group first, then its ancestors, so the list is walked from the end to open groups
		/// top-down. Example: group 7 under 3 under top-level 1 gives [7, 3, 1]. First vms is
		/// expanded and child 1 found, then 1 is expanded and 3 found, then 3 is expanded and 7
		/// found; 7 itself is not expanded. A missing child stops that path. vms must be a
		/// GroupViewModel, or the cast throws InvalidCastException.
		/// </summary>
		async Task ExpandFilterAsync(IObjectViewModels vms, BaseGroupAssignmentModel m)
		{
			foreach (var filterId in m.GroupAssignmentsModel.Ids)
			{
				List<uint> parents = new List<uint>();
				FindGroupAsync(vms, parents, filterId);
				// An id with no GroupModel ends the whole method, so the ids after it are not
				// opened.
				if (parents.Count == 0)
				{
					return;
				}

				int i = parents.Count - 1;
				GroupViewModel gvm = (GroupViewModel)vms;
				GroupViewModel vm = await ExpandTreeNodeAsync(gvm, parents[i--]);
				while (vm != null && i >= 0)
				{
					vm = await ExpandTreeNodeAsync(vm, parents[i--]);
				}
			}
		}

		/// <summary>
		/// Expands gvm, then returns its direct child group with the given Id, or null.
		/// </summary>
		async Task<GroupViewModel> ExpandTreeNodeAsync(GroupViewModel gvm, uint id)
		{
			await gvm.Expand(false);
			foreach (var child in gvm.Children)
			{
				var childGvm = child as GroupViewModel;
				if (childGvm != null && childGvm.Id == id)
				{
					return childGvm;
				}
			}
			return null;
		}

		/// <summary>
		/// Recurses through ParentId, treating 0 as no parent, and appends each found id. The list
		/// therefore runs from the requested group up to its top-level ancestor. An unknown id adds
		/// nothing and stops the recursion.
		/// </summary>
		void FindGroupAsync(IObjectViewModels vms, List<uint> parents, uint groupId)
		{
			GroupModel gm = vms.GetGroupModel(groupId);
			if (gm != null)
			{
				parents.Add(gm.Id);
			}
			if (gm != null && gm.ParentId > 0)
			{
				FindGroupAsync(vms, parents, gm.ParentId);
			}
		}

		/// <summary>
		/// Opens the model's group path first so the target's group nodes are loaded. It then
		/// searches with loadChildren set and focuses the result; nothing is focused if no node is
		/// found.
		/// </summary>
		async Task SyncViewModel<T>(IObjectViewModels vms, BaseGroupAssignmentModel model) where T : TreeNodeViewModel
		{
			await ExpandFilterAsync(vms, model);

			T vm = await FindViewModel<T>((GroupViewModel)vms, model.Id, true);
			FocusViewModel(vm);
		}

		async Task SyncViewModel<T>(GroupViewModel gvm, uint id) where T : TreeNodeViewModel
		{
			T vm = await FindViewModel<T>(gvm, id, true);
			FocusViewModel(vm);
		}

		/// <summary>
		/// Depth-first search for a node of type T with the given Id; each node is tested before
		/// any expansion. Group nodes are expanded only when ContainsLoadingNode is true, whatever
		/// loadChildren says. Other nodes are expanded only when loadChildren is true.
		/// </summary>
		async Task<T> FindViewModel<T>(TreeNodeViewModel treeNodeVM, uint id, bool loadChildren = false) where T : TreeNodeViewModel
		{
			if (treeNodeVM is T && treeNodeVM.Id == id)
			{
				return (T)treeNodeVM;
			}

			if (treeNodeVM is GroupViewModel)
			{
				if (treeNodeVM.ContainsLoadingNode)
				{
					await treeNodeVM.Expand(false);
				}
			}
			else if (loadChildren)
			{
				await treeNodeVM.Expand(false);
			}

			foreach (TreeNodeViewModel childVM in treeNodeVM.Children)
			{
				T vm = await FindViewModel<T>(childVM, id, loadChildren);
				if (vm != null)
				{
					return vm;
				}
			}

			return null;
		}

		/// <summary>
		/// Null is ignored. Otherwise the node gets ExpandTree(false), becomes SelectedItem, and is
		/// passed to Commands.SetFocusToExplorerTreeView.
		/// </summary>
		void FocusViewModel (TreeNodeViewModel treeNodeVM)
		{
			if (treeNodeVM == null)
			{
				return;
			}

			treeNodeVM.ExpandTree(false);
			SelectedItem = treeNodeVM;
			Commands.SetFocusToExplorerTreeView.Invoke(treeNodeVM, false);
		}
	}
}
