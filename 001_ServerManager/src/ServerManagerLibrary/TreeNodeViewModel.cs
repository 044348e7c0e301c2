/*
 * Abstract base for explorer tree nodes, linking each node to its Parent and Children. Child
 * loading is lazy: a LoadingViewModel placeholder makes a node expandable, and expanding posts
 * LoadChildren to MainViewModel.Instance.Context. Expansion propagates up to the root, and
 * checking can cascade down to children. The Populate and OnChild methods reconcile Children
 * against model lists through IObjectViewModels, so the registry and the tree change together.
 * Sorting puts groups first, then hosts, reports and templates, then orders by text. Selection,
 * rename mode and focus are coordinated through the Commands helpers.
 */
namespace ServerManagerLibrary
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Text;
	using System.Threading.Tasks;

	public abstract class TreeNodeViewModel : BaseViewModel, IComparable
	{
		public MyObservableCollection<TreeNodeViewModel> Children { get; set; }

		private const int MAX_TOOLTIP_LENGTH = 1024;

		public TreeNodeViewModel Parent { get; set; }

		/// <summary>
		/// Each getter builds a new Command instance.
		/// </summary>
		public override Command CopyCommand { get => new Command(Copy); }
		public Command PasteCommand { get => new Command(Paste); }
		public Command LinkCommand { get => new Command(Link); }
		public Command RenameCommand { get => new Command(BeginRename); }
		public Command RenameCancelCommand { get => new Command(CancelRename); }

		public bool DisplayChildren { get; set; }

		/// <summary>
		/// GetChild(string key) matches on this, and it defaults to the node text.
		/// </summary>
		public virtual string Key
		{
			get
			{
				return Text;
			}
		}

		protected TreeNodeViewModel(bool isLastNode)
		{
			// Children must exist before IsLastNode is assigned, because its setter adds the
			// loading placeholder to Children or removes it.
			Children = new MyObservableCollection<TreeNodeViewModel>();

			IsLastNode = isLastNode;
			DisplayChildren = !isLastNode;

			IsReadOnly = true;
		}

		protected TreeNodeViewModel(TreeNodeViewModel parent, bool isLastNode) : this(isLastNode)
		{
			Parent = parent;
			// With no parent the node is read-only.
			IsReadOnly = parent?.IsReadOnly ?? true;
		}

		public override void Dispose()
		{
			// Children are disposed recursively before the list is cleared and the parent link is
			// dropped.
			foreach (TreeNodeViewModel childVM in Children)
			{
				childVM.Dispose();
			}
			Children.Clear();
			Parent = null;

			base.Dispose();
		}

		public override void Copy(object sender)
		{
			Commands.CopyExplorerViewItem(this);
		}

		protected void Paste(object sender)
		{
			Commands.Paste(this);
		}

		protected void Link(object sender)
		{
			Commands.Link(this);
		}



		/// <summary>
		/// The IsInRenameMode setter ignores every change while this is false, including a change
		/// back to false.
		/// </summary>
		public bool ImplementsRename;
		private bool isInRenameMode;

		public bool IsInRenameMode
		{
			get
			{
				return isInRenameMode;
			}
			set
			{
				if (isInRenameMode != value && ImplementsRename)
				{
					isInRenameMode = value;
					NotifyPropertyChanged(nameof(IsInRenameMode));
				}
			}
		}

		public void BeginRename(object sender)
		{
			if (ImplementsRename)
			{
				IsInRenameMode = !IsInRenameMode;
			}
		}

		protected virtual void CancelRename(object sender)
		{
			IsInRenameMode = false;
			Commands.SetFocusToExplorerTreeView(this, true);
		}

		protected virtual async Task Rename(string value)
		{
			await Task.Delay(0);
		}

		/// <summary>
		/// The setter starts RenameNameAsync without awaiting it, so Text, and therefore this
		/// getter, changes only after the override's Rename has run.
		/// </summary>
		public string RenameName
		{
			get
			{
				return Text;
			}
			set
			{
				RenameNameAsync(value).FireAndForget();
			}
		}

		/// <summary>
		/// The finally block runs even when Rename throws: it re-notifies Text, re-sorts the parent
		/// for the new name, and refocuses the node, or removes it if its Id is still 0. When
		/// Rename throws, the exception skips the final reset of rename mode.
		/// </summary>
		private async Task RenameNameAsync(string value)
		{
			if (Text != value)
			{
				try
				{
					await Rename(value);
				}
				finally
				{
					if (Id > 0)
					{
						NotifyPropertyChanged(nameof(Text));
					}

					Parent?.SortChildren();

					if (Id > 0)
					{
						Commands.SetFocusToExplorerTreeView(this, false);
					}
					else
					{
						Remove();
					}
				}
			}
			IsInRenameMode = false;
		}

		public TreeNodeViewModel Root
		{
			get
			{
				if (Parent == null)
				{
					return this;
				}
				else
				{
					return Parent.Root;
				}
			}
		}

		/// <summary>
		/// The node itself counts as a match, so the search starts here rather than at the parent.
		/// </summary>
		public TreeNodeViewModel FindAncestor(Type type)
		{
			if (type.IsAssignableFrom(GetType()))
			{
				return this;
			}

			return Parent?.FindAncestor(type);
		}

		public T FindAncestor<T>() where T : TreeNodeViewModel
		{
			if (this is T t)
			{
				return t;
			}

			return Parent?.FindAncestor<T>();
		}

		/// <summary>
		/// Only direct children are searched; the first child of type T with a matching Id wins.
		/// </summary>
		public T GetChild<T>(uint id) where T : TreeNodeViewModel
		{
			foreach (TreeNodeViewModel vm in Children)
			{
				if (vm is T retVM)
				{
					if (retVM.Id == id)
					{
						return retVM;
					}
				}
			}

			return default;
		}

		public T GetChildEx<T>(uint id) where T : TreeNodeViewModel
		{
			// only returns the 1st instance of the id

			foreach (TreeNodeViewModel childVM in Children)
			{
				if (childVM is T retVM)
				{
					if (retVM.Id == id)
					{
						return retVM;
					}
				}

				// The search is depth-first pre-order: a match under the first child's subtree
				// wins over a direct match on the second child.
				retVM = childVM.GetChildEx<T>(id);

				if (retVM != null)
				{
					return retVM;
				}
			}

			return null;
		}

		public T GetChildEx<T>(string text) where T : TreeNodeViewModel
		{
			// only returns the 1st instance of the text

			foreach (TreeNodeViewModel childVM in Children)
			{
				if (childVM is T retVM)
				{
					if (retVM.Text == text)
					{
						return retVM;
					}
				}

				retVM = childVM.GetChildEx<T>(text);

				if (retVM != null)
				{
					return retVM;
				}
			}

			return null;
		}

		public T GetChild<T>(string key) where T : TreeNodeViewModel
		{
			foreach (TreeNodeViewModel vm in Children)
			{
				if (vm is T retVM)
				{
					if (retVM.Key == key)
					{
						return retVM;
					}
				}
			}

			return default;
		}

		public T GetChild<T>(string key, string caption) where T : TreeNodeViewModel
		{
			foreach (TreeNodeViewModel vm in Children)
			{
				if (vm is T retVM)
				{
					if (retVM.Key == key && retVM.Text == caption)
					{
						return retVM;
					}
				}
			}

			return default;
		}

		/// <summary>
		/// Each child is expanded (its children loaded) before it is tested and its subtree
		/// searched. Deeper levels are searched only as far as they are already loaded. Expand
		/// swallows load failures.
		/// </summary>
		public async Task<T> GetChildAsync<T>(uint id) where T : TreeNodeViewModel
		{
			foreach (TreeNodeViewModel vm in Children)
			{
				await vm.Expand();

				if (vm is T retVM)
				{
					if (retVM.Id == id)
					{
						return retVM;
					}
				}

				retVM = vm.GetChildEx<T>(id);

				if (retVM != null)
				{
					return retVM;
				}
			}

			return default;
		}

		private bool isLastNode;

		public bool IsLastNode
		{
			get
			{
				return isLastNode;
			}
			// Setting true removes the placeholder and marks the node expanded through the field,
			// so no LoadChildren is posted. Setting false adds a placeholder unless one is already
			// the only child.
			set
			{
				if (value)
				{
					RemoveLoadingViewModel();

					if (!(this is LoadingViewModel))
					{
						isExpanded = true;
						NotifyPropertyChanged(nameof(IsExpanded));
					}
				}
				else if (!ContainsLoadingNode)
				{
					Children.Add(new LoadingViewModel());
				}

				isLastNode = value;
			}
		}

		protected void AddLoadingNode()
		{
			// The placeholder is added only to an empty node.
			if (Children.Count == 0)
			{
				Children.Add(new LoadingViewModel());
			}
		}

		public bool ContainsLoadingNode
		{
			get
			{
				// This is true only when the placeholder is the single child.
				return (Children.Count == 1 && Children[0] is LoadingViewModel);
			}
		}

		public bool IsReadOnly { get; set; }


		private bool isRunning;

		public bool IsRunning
		{
			get
			{
				return isRunning;
			}
			set
			{
				if (value != isRunning)
				{
					isRunning = value;
					NotifyPropertyChanged(nameof(IsRunning));

					NotifyPropertyChanged(nameof(IsIdle));
				}
			}
		}

		/// <summary>
		/// This is derived from isRunning; the IsRunning setter notifies both properties.
		/// </summary>
		public bool IsIdle
		{
			get
			{
				return !isRunning;
			}
		}

		private string imageStyle;

		public virtual string ImageStyle
		{
			get
			{
				return imageStyle;
			}
			set
			{
				if (imageStyle != value)
				{
					imageStyle = value;
					OnPropertyChanged(nameof(ImageStyle));
				}
			}
		}

		public virtual string Text
		{
			get; set;
		}

		public virtual double Opacity
		{
			get
			{
				return 1.0;
			}
		}

		private string tooltip;

		public virtual string Tooltip
		{
			get
			{
				return tooltip;
			}
		}

		public override bool IsExpanded
		{
			get
			{
				return isExpanded;
			}
			set
			{
				// Collapsing only flips the flag; loaded children stay in place.
				if (value != isExpanded)
				{
					isExpanded = value;
					OnIsExpanded();

					NotifyPropertyChanged(nameof(IsExpanded));

					if (isExpanded && Parent != null)
					{
						// Going through the parent's setter expands every ancestor up to the root,
						// and each one posts its own load.
						Parent.IsExpanded = true;
					}

					if (isExpanded)
					{
						// LoadChildren is posted to the context rather than awaited inside the
						// setter. If it fails, the node collapses again and the exception is
						// shown.
						MainViewModel.Instance.Context.Post(async e =>
						{
							try
							{
								await LoadChildren();
							}
							catch (Exception ex)
							{
								IsExpanded = false;
								Commands.DisplayException(ex);
							}
						}, null);
					}
				}
			}
		}

		/// <summary>
		/// The call does nothing when the node is already expanded. With show false, children are
		/// loaded but the node stays collapsed. With show true, the field is set directly so no
		/// second load is posted. All exceptions are swallowed.
		/// </summary>
		public async Task Expand(bool show = false)
		{
			if (!isExpanded)
			{
				try
				{
					await LoadChildren();

					if (show)
					{
						isExpanded = true;
						OnIsExpanded();
						NotifyPropertyChanged(nameof(IsExpanded));

						if (isExpanded && Parent != null)
						{
							Parent.IsExpanded = true;
						}
					}
				}
				catch (Exception)
				{
				}
			}
		}

		protected virtual void OnIsExpanded()
		{
		}

		public override bool IsSelected
		{
			get
			{
				return base.IsSelected;
			}
			set
			{
				try
				{
					// Deselecting leaves rename mode, focus follows selection, and OnIsSelected
					// runs only on selection. Exceptions from these hooks are displayed instead of
					// thrown.
					if (isSelected != value)
					{
						isSelected = value;
						if (!isSelected)
						{
							IsInRenameMode = false;
						}

						NotifyPropertyChanged(nameof(IsSelected));
						IsFocused = isSelected;

						if (isSelected)
						{
							OnIsSelected();
						}
					}
				}
				catch (Exception e)
				{
					Commands.DisplayException(e);
				}
			}
		}

		public override bool? IsChecked
		{
			get
			{
				return isChecked;
			}
			set
			{
				if (isChecked != value)
				{
					isChecked = value;
					NotifyPropertyChanged(nameof(IsChecked));
					// OnIsChecked starts without being awaited, so the cascade below does not wait
					// for it.
					OnIsChecked().FireAndForget();

					// The flag is copied from Root on the first change that finds it false. Once
					// set, every change, including null, is pushed recursively to all children
					// through their own setters.
					if (!CheckChildren)
					{
						CheckChildren = Root?.CheckChildren ?? false;
					}

					if (CheckChildren)
					{
						foreach (TreeNodeViewModel childVM in Children)
						{
							childVM.IsChecked = value;
						}
					}
				}
			}
		}

		public bool CheckChildren;

		protected virtual async Task OnIsChecked()
		{
			await Task.CompletedTask;
		}

		/// <summary>
		/// The traversal is pre-order and collects only nodes whose IsChecked is true. The subtrees
		/// of unchecked or indeterminate nodes are still searched.
		/// </summary>
		public List<TreeNodeViewModel> GetCheckedVMs()
		{
			List<TreeNodeViewModel> vms = new List<TreeNodeViewModel>();

			if (IsChecked != null)
			{
				if (IsChecked.Value)
				{
					vms.Add(this);
				}
			}

			foreach (TreeNodeViewModel childVM in Children)
			{
				GetCheckedVMs(childVM, vms);
			}

			return vms;
		}

		private void GetCheckedVMs(TreeNodeViewModel node, List<TreeNodeViewModel> vms)
		{
			if (node.IsChecked != null)
			{
				if (node.IsChecked.Value)
				{
					vms.Add(node);
				}
			}

			foreach (TreeNodeViewModel childVM in node.Children)
			{
				GetCheckedVMs(childVM, vms);
			}
		}

		/// <summary>
		/// This works like the untyped version but keeps only nodes of type T.
		/// </summary>
		public List<T> GetCheckedVMs<T>() where T : TreeNodeViewModel
		{
			List<T> vms = new List<T>();

			if (IsChecked != null)
			{
				if (IsChecked.Value)
				{
					if (this is T)
					{
						T vm = this as T;
						vms.Add(vm);
					}
				}
			}

			foreach (TreeNodeViewModel childVM in Children)
			{
				GetCheckedVMs(childVM, vms);
			}

			return vms;
		}

		private void GetCheckedVMs<T>(TreeNodeViewModel node, List<T> vms) where T : TreeNodeViewModel
		{
			if (node.IsChecked != null)
			{
				if (node.IsChecked.Value)
				{
					if (node is T)
					{
						T vm = node as T;
						vms.Add(vm);
					}
				}
			}

			foreach (TreeNodeViewModel childVM in node.Children)
			{
				GetCheckedVMs(childVM, vms);
			}
		}

		/// <summary>
		/// A selected node counts only if its IsChecked is non-null; a selected node with null
		/// IsChecked is skipped, but its subtree is still searched. The first match in pre-order is
		/// returned.
		/// </summary>
		public T GetSelectedVM<T>() where T : TreeNodeViewModel
		{
			if (IsChecked != null)
			{
				if (IsSelected)
				{
					if (this is T)
					{
						T vm = this as T;
						return vm;
					}
				}
			}

			foreach (TreeNodeViewModel childVM in Children)
			{
				T vm = GetSelectedVM<T>(childVM);

				if (vm != null)
				{
					return vm;
				}
			}

			return default;
		}

		private T GetSelectedVM<T>(TreeNodeViewModel node) where T : TreeNodeViewModel
		{
			if (node.IsChecked != null)
			{
				if (node.IsSelected)
				{
					if (node is T)
					{
						T vm = node as T;
						return vm;
					}
				}
			}

			foreach (TreeNodeViewModel childVM in node.Children)
			{
				T vm = GetSelectedVM<T>(childVM);

				if (vm != null)
				{
					return vm;
				}
			}

			return default;
		}

		public override ObservableCollection<MenuItemModel> MenuItemVMs
		{
			get
			{
				return null;
			}
		}

		public virtual bool MenuItemVisibility
		{
			get
			{
				return false;
			}
		}

		public void AddChild(TreeNodeViewModel vm, bool sort = false)
		{
			InsertChild(-1, vm, sort);
		}

		/// <summary>
		/// Unlike InsertChild, this leaves any placeholder in place, never sorts, and resets the
		/// child's isExpanded field without a notification.
		/// </summary>
		public void AppendChild(TreeNodeViewModel vm)
		{
			vm.Parent = this;
			vm.isExpanded = false;
			Children.Add(vm);
		}

		public void InsertChild(int index, TreeNodeViewModel vm, bool sort = false)
		{
			if (vm != null)
			{
				// The placeholder is removed first, so the index counts real children only.
				RemoveLoadingViewModel();

				vm.Parent = this;

				if (index == -1)
				{
					Children.Add(vm);
				}
				else
				{
					Children.Insert(index, vm);
				}

				if (sort)
				{
					SortChildren();
				}

				// An already-expanded child is re-notified so the view shows it expanded once
				// attached.
				if (vm.IsExpanded)
				{
					vm.NotifyPropertyChanged(nameof(IsExpanded));
				}
			}
		}

		public void RemoveChild(TreeNodeViewModel vm)
		{
			if (vm != null)
			{
				// notify UI to select something else since the selected item is being deleted

				if (vm.IsSelected)
				{
					// A neighbour is selected before the node is removed. With children [A,B,C]:
					// removing selected B (index 1) gives Count 3 > 2, so C is selected; removing
					// selected C (index 2) fails 3 > 3, so B is selected. Removing an only child
					// selects this node.
					int selectedIndex = Children.IndexOf(vm);

					if (selectedIndex > -1)
					{
						if (selectedIndex == 0)
						{
							if (Children.Count > 1)
							{
								selectedIndex += 1;
							}
							else
							{
								// force root node to be selected then do a normal remove below

								IsSelected = true;
								Children.Remove(vm);
								return;
							}
						}
						else if (selectedIndex > 0)
						{
							if (Children.Count > selectedIndex + 1)
							{
								selectedIndex += 1;
							}
							else
							{
								selectedIndex -= 1;
							}
						}

						Children[selectedIndex].IsSelected = true;
					}
				}

				Children.Remove(vm);
			}
		}

		public void Remove()
		{
			Parent?.RemoveChild(this);
		}

		public void RemoveLoadingViewModel()
		{
			// Only index 0 is checked, which is where the placeholder sits after the constructor
			// or AddLoadingNode.
			if (Children.Count > 0 && Children[0] is LoadingViewModel)
			{
				Children.RemoveAt(0);
			}
		}

		public override void Close()
		{
			// The node closes itself first, then its children recursively.
			base.Close();

			foreach (TreeNodeViewModel childVM in Children)
			{
				childVM.Close();
			}
		}

		public List<TreeNodeViewModel> GetChildren(Type type)
		{
			List<TreeNodeViewModel> vms = new List<TreeNodeViewModel>();

			foreach (TreeNodeViewModel vm in Children)
			{
				// The type must match exactly, so subclasses are excluded.
				if (vm.GetType() == type)
				{
					vms.Add(vm);
				}
			}

			return vms;
		}

		public virtual void ViewDetail()
		{
		}

		public void ExpandTree(bool loadChildren)
		{
			if (Parent != null)
			{
				// With loadChildren, each ancestor is expanded through its setter, which posts
				// loads. Otherwise the ancestors are collected and, from the root down, only their
				// flag is set and notified, so nothing is loaded.
				if (loadChildren)
				{
					Parent.IsExpanded = true;

					Parent.ExpandTree(loadChildren);
				}
				else
				{
					List<TreeNodeViewModel> parents = new List<TreeNodeViewModel>();

					TreeNodeViewModel parent = Parent;

					while (parent != null)
					{
						if (parent != null)
						{
							parents.Add(parent);

							parent = parent.Parent;
						}
					}

					for (int i = parents.Count - 1; i > -1; i--)
					{
						TreeNodeViewModel vm = parents[i];

						vm.isExpanded = true;
						vm.OnIsExpanded();
						vm.NotifyPropertyChanged(nameof(IsExpanded));
					}
				}
			}
		}

		public async Task ExpandChildren()
		{
			// Expand loads the children without expanding the node, so the setter below then posts
			// another LoadChildren.
			await Expand();

			IsExpanded = true;
		}

		public override string ToString()
		{
			return Text;
		}

		protected virtual async Task LoadChildren()
		{
			// The base version only drops the placeholder.
			RemoveLoadingViewModel();

			await Task.CompletedTask;
		}

		protected virtual void OnIsSelected()
		{
		}

		protected virtual bool Contains(TreeNodeViewModel child, NodeModel[] newNodeModels)
		{
			// Base default; every child counts as contained.
			return true;
		}

		/// <summary>
		/// A host matches a child host with the same model Id, or a template child whose monitor's
		/// host has that Id.
		/// </summary>
		protected bool Contains(HostViewModel vm)
		{
			foreach (TreeNodeViewModel childVM in Children)
			{
				if (childVM is TemplateViewModel templateVM)
				{
					if (templateVM.MonitorModel?.Host.Id == vm.Model.Id)
					{
						return true;
					}
				}

				if (childVM is HostViewModel hostVM)
				{
					if (hostVM.Model.Id == vm.Model.Id)
					{
						return true;
					}
				}
			}

			return false;
		}

		protected bool Contains(GroupModel groupModel)
		{
			foreach (TreeNodeViewModel childVM in Children)
			{
				if (childVM is GroupViewModel groupVM)
				{
					if (groupVM.Model.Id == groupModel.Id)
					{
						return true;
					}
				}
			}

			return false;
		}

		protected bool Contains(TemplateModel templateModel)
		{
			foreach (TreeNodeViewModel childVM in Children)
			{
				if (childVM is TemplateViewModel templateVM)
				{
					if (templateVM.Model.Id == templateModel.Id)
					{
						return true;
					}
				}
			}

			return false;
		}

		protected bool Contains(TemplateViewModel vm)
		{
			foreach (TreeNodeViewModel childVM in Children)
			{
				if (childVM is TemplateViewModel templateVM)
				{
					if (templateVM.Model.Id == vm.Model.Id)
					{
						return true;
					}
				}
			}

			return false;
		}

		protected bool Contains(ReportModel reportModel)
		{
			foreach (TreeNodeViewModel childVM in Children)
			{
				if (childVM is ReportViewModel reportVM)
				{
					if (reportVM.Model.Id == reportModel.Id)
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// The match needs both the exact runtime type and the Id.
		/// </summary>
		public bool Contains(TreeNodeViewModel existingVM)
		{
			foreach (TreeNodeViewModel vm in Children)
			{
				if (vm.GetType() == existingVM.GetType() && vm.Id == existingVM.Id)
				{
					return true;
				}
			}

			return false;
		}

		protected static bool Contains<T>(T[] models, T model) where T : BasePkIdModel
		{
			foreach (var m in models)
			{
				if (model.Id == m.Id)
				{
					return true;
				}
			}

			return false;
		}

		protected static bool Contains<T>(IEnumerable<T> models, T model) where T : BasePkIdModel
		{
			foreach (var m in models)
			{
				if (model.Id == m.Id)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// The child view model's Id is compared with the model's Id.
		/// </summary>
		protected bool Contains<M, VM>(M model) where M : BasePkIdModel where VM : BaseViewModel
		{
			foreach (TreeNodeViewModel childVM in Children)
			{
				if (childVM is VM machineVM)
				{
					if (machineVM.Id == model.Id)
					{
						return true;
					}
				}
			}

			return false;
		}

		protected VM Get<M, VM>(M model) where M : BasePkIdModel where VM : BaseViewModel
		{
			foreach (TreeNodeViewModel childVM in Children)
			{
				if (childVM is VM machineVM)
				{
					if (machineVM.Id == model.Id)
					{
						return machineVM;
					}
				}
			}

			return default;
		}

		public string GetBreadCrumb()
		{
			StringBuilder strBldr = new StringBuilder();

			GetBreadCrumb(strBldr);

			return strBldr.ToString();
		}

		public void GetBreadCrumb(StringBuilder strBldr)
		{
			// Ancestors are written first, so root "A", child "B" and this node "C" give "A / B /
			// C".
			Parent?.GetBreadCrumb(strBldr);

			if (strBldr.Length > 0)
			{
				strBldr.Append(" / ");
			}

			strBldr.Append(Text);
		}

		public string GetPath()
		{
			StringBuilder strBldr = new StringBuilder();

			GetPath(strBldr);

			return strBldr.ToString();
		}

		public virtual void GetPath(StringBuilder strBldr)
		{
			Parent?.GetPath(strBldr);

			// The separator is skipped when the text so far already ends with a backslash: "A\"
			// followed by "B" gives "A\B", not "A\\B".
			if (strBldr.Length > 0 && !strBldr.ToString().EndsWith("\\"))
			{
				strBldr.Append("\\");
			}

			strBldr.Append(Text);
		}

		public virtual string GetConfirmDeleteMessage()
		{
			return Resources.DELETE_CONFIRM + "\r\n\r\n" + Text;
		}

		public virtual void SortChildren()
		{
			// Ties left by Compare (no groups involved) are broken by type rank, hosts before
			// reports before templates. Other pairs use a culture-sensitive text comparison.
			Children.Sort((a, b) =>
			{
				int compare = Compare(a, b);

				if (compare != 0)
				{
					return compare;
				}

				// types are different, host must always be before templates.

				if (a.GetType() != b.GetType())
				{
					if (a is HostViewModel)
					{
						return -1;
					}

					if (a is TemplateViewModel && b is HostViewModel)
					{
						return 1;
					}

					if (a is ReportViewModel && b is HostViewModel)
					{
						return 1;
					}

					if (a is TemplateViewModel && b is ReportViewModel)
					{
						return 1;
					}

					if (a is ReportViewModel && b is TemplateViewModel)
					{
						return -1;
					}
				}

				return string.Compare(a.Text, b.Text);
			});
		}

		/// <summary>
		/// A null b returns -1, so a sorts first. Two groups compare by text, and a group sorts
		/// before any non-group. Any other pair returns 0 and is left to the caller.
		/// </summary>
		protected int Compare(TreeNodeViewModel a, TreeNodeViewModel b)
		{
			if (b == null)
			{
				return -1;
			}

			if (a is GroupViewModel aGroupVM && b is GroupViewModel bGroupVM)
			{
				return string.Compare(a.Text, b.Text);
			}


			// types are different, groups must always be before other nodes.

			if (a is GroupViewModel && !(b is GroupViewModel))
			{
				return -1;
			}

			if (!(a is GroupViewModel) && b is GroupViewModel)
			{
				return 1;
			}

			return 0;
		}

		/// <summary>
		/// Groups of type T whose model Id is absent from allModels are unregistered through
		/// objectVMs. Every model is then passed to OnChildCreated, which adds only the missing
		/// ones, so the result is true whenever allModels is non-empty.
		/// </summary>
		protected bool PopulateGroups<T>(IEnumerable<GroupModel> allModels, IObjectViewModels objectVMs) where T : GroupViewModel
		{
			bool anyChanges = false;

			List<GroupViewModel> vmsToRemove = null;

			foreach (TreeNodeViewModel childVM in Children)
			{
				if (childVM is GroupViewModel groupVM)
				{
					if (groupVM is T)
					{
						if (!Contains(allModels, groupVM.Model))
						{
							if (vmsToRemove == null)
							{
								vmsToRemove = new List<GroupViewModel>();
							}

							vmsToRemove.Add(groupVM);
						}
					}
				}
			}

			if (vmsToRemove != null)
			{
				foreach (GroupViewModel vmToRemove in vmsToRemove)
				{
					objectVMs.RemoveGroupViewModel(vmToRemove);
				}

				anyChanges = true;
			}

			foreach (var model in allModels)
			{
				OnChildCreated<T>(model, objectVMs);

				anyChanges = true;
			}

			return anyChanges;
		}

		protected void OnChildCreated<T>(GroupModel newModel, IObjectViewModels objectVMs) where T : GroupViewModel
		{
			// A T child with the model's Id already present means no work. A new group inherits
			// this node's DisplayCheckBox and is registered before it is added.
			if (!Contains<GroupModel, T>(newModel))
			{
				GroupViewModel groupVM = objectVMs.CreateGroupViewModel(this, newModel);
				groupVM.DisplayCheckBox = DisplayCheckBox;

				objectVMs.AddGroupViewModel(groupVM);
				AddChild(groupVM);
			}
		}

		protected void OnChildDeleted<T>(GroupModel newModel, IObjectViewModels objectVMs) where T : GroupViewModel
		{
			// Removal goes through RemoveChild, so selection moves to a neighbour first.
			if (Get<GroupModel, T>(newModel) is T groupVM)
			{
				objectVMs.RemoveGroupViewModel(groupVM);
				RemoveChild(groupVM);
			}
		}

		/// <summary>
		/// This follows the same reconcile as PopulateGroups, limited to children whose BaseModel
		/// is OM. New object nodes are created with the checkbox hidden.
		/// </summary>
		protected void PopulateObjects<OM, OVM>(IEnumerable<OM> newModels, IObjectViewModels objectVMs, bool isLastNode = false) where OM : BaseGroupAssignmentModel where OVM : BaseViewModel
		{
			List<IObjectViewModel> vmsToRemove = null;

			foreach (TreeNodeViewModel childVM in Children)
			{
				if (childVM is IObjectViewModel ivm)
				{
					if (ivm.BaseModel is OM)
					{
						if (!Contains<BaseGroupAssignmentModel>(newModels, ivm.BaseModel))
						{
							if (vmsToRemove == null)
							{
								vmsToRemove = new List<IObjectViewModel>();
							}

							vmsToRemove.Add(ivm);
						}
					}
				}
			}

			if (vmsToRemove != null)
			{
				foreach (IObjectViewModel vmToRemove in vmsToRemove)
				{
					objectVMs.RemoveObjectViewModel(vmToRemove);
				}
			}

			foreach (var model in newModels)
			{
				OnChildCreated<OM, OVM>(model, objectVMs, isLastNode, false);
			}
		}

		/// <summary>
		/// Returns the new node cast to VM, or null when a matching child already exists or the
		/// cast fails.
		/// </summary>
		protected VM OnChildCreated<M, VM>(M newModel, IObjectViewModels objectVMs, bool isLastNode, bool displayObjectCheckBox) where M : BaseGroupAssignmentModel where VM : BaseViewModel
		{
			if (!Contains<M, VM>(newModel))
			{
				TreeNodeViewModel vm = objectVMs.CreateObjectViewModel(this, newModel, isLastNode);
				vm.DisplayCheckBox = displayObjectCheckBox;

				objectVMs.AddObjectViewModel((IObjectViewModel)vm);
				AddChild(vm);

				return vm as VM;
			}

			return null;
		}

		public bool Contains<T>(uint id) where T : TreeNodeViewModel
		{
			foreach (TreeNodeViewModel vm in Children)
			{
				if (vm is T t)
				{
					if (t.Id == id)
					{
						return true;
					}
				}
			}

			return false;
		}

		public virtual bool IsParentValid()
		{
			return true;
		}

		/// <summary>
		/// Null entries act as separators. One is appended only after a non-separator item, so
		/// menus never start with one or repeat it.
		/// </summary>
		protected void AddSeparater(List<MenuItemModel> menu)
		{
			if (menu.Count > 0 && menu[menu.Count - 1] != null)
			{
				menu.Add(null);
			}
		}

		public bool IsFirstChild(TreeNodeViewModel test)
		{
			foreach (TreeNodeViewModel vm in Children)
			{
				// Only the first child is compared; with no children the result is false.
				return (vm == test);
			}

			return false;
		}

		public TreeNodeViewModel GetFirstTreeNode(int depth)
		{
			if (depth == 0)
			{
				return this;
			}
			else
			{
				foreach (TreeNodeViewModel childVM in Children)
				{
					// Only the first child is followed at each level: depth 2 returns the first
					// child's first child. The result is null when some level has no children.
					TreeNodeViewModel vm = childVM.GetFirstTreeNode(--depth);

					if (vm == null)
					{
						break;
					}
					else
					{
						return vm;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Only the group ordering from Compare applies, so two non-groups compare as 0. An object
		/// that is not a TreeNodeViewModel becomes null and gives -1.
		/// </summary>
		public virtual int CompareTo(object obj)
		{
			return Compare(this, obj as TreeNodeViewModel);
		}
	}
}
