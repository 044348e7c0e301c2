/*
 * A tree node for a template group, whose behaviour depends on whether its tree's root is a
 * TemplatesViewModel. A group whose model Id is 0 acts as the top group and takes its type, icon
 * and text from the template collection. Under any other root it shows folder icons that follow
 * its expanded state. It deletes children and then unassigns them from the group, adds and removes
 * host nodes when models change, sorts template children ahead of host children, and loads host
 * groups and hosts only under a TemplatesViewModel root.
 */
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
	public class TemplateGroupViewModel : GroupViewModel
	{
		public TemplateGroupViewModel(TreeNodeViewModel parent) :
			base(parent, ExplorerObjectTypes.templates)
		{
		}

		public TemplateGroupViewModel(TreeNodeViewModel parent, GroupModel model) :
			base(parent, model)
		{
			SetRoot();
		}

		public TemplateGroupViewModel(TreeNodeViewModel parent, GroupModel model, bool displayObjectChildren) :
			base(parent, model, displayObjectChildren)
		{
			SetRoot();
		}

		private void SetRoot()
		{
			// Id 0 marks the top group, so it copies its look from the shared TemplateVMs
			// collection instead of from its own model.
			if (Model.Id == 0)
			{
				Model.Type = ExplorerObjectTypes.templates;
				ImageStyle = MainViewModel.Instance.TemplateVMs.ImageStyle;
				Text = MainViewModel.Instance.TemplateVMs.Text;
			}
		}

		#region TreeNodeViewModel Overrides

		public override string ImageStyle
		{
			get
			{
				if (Root is TemplatesViewModel)
				{
					return base.ImageStyle;
				}
				else
				{
					// Outside a templates tree, this getter returns only one of two folder styles,
					// chosen by whether the node is expanded.
					if (!IsExpanded)
					{
						return "FolderTemplateTreeNodeStyle";
					}
					else
					{
						return "FolderTreeNodeStyleOpen";
					}
				}
			}
		}

		protected override void OnIsExpanded()
		{
			if (Root is TemplatesViewModel)
			{
				base.OnIsExpanded();
			}
			else
			{
				// Setting the style here keeps the icon in step with IsExpanded, so the node shows
				// an open folder when expanded and a closed folder when collapsed.
				if (ImageStyle == "FolderTemplateTreeNodeStyle" || ImageStyle == "FolderTreeNodeStyleOpen")
				{
					ImageStyle = IsExpanded ? "FolderTreeNodeStyleOpen" : "FolderTemplateTreeNodeStyle";
				}
			}
		}

		#endregion TreeNodeViewModel Overrides

		public override async Task Delete(BaseViewModel vm)
		{
			// The base deletion always runs first. A host, host group or hosts node is then also
			// unassigned from this group; any other type gets only the base deletion.
			await base.Delete(vm);
			if (vm is HostViewModel)
			{
				await MainViewModel.Instance.UnassignHostFromTemplateGroup((HostViewModel) vm, this);
			}
			else if (vm is HostGroupViewModel)
			{
				await MainViewModel.Instance.UnassignHostGroupFromTargetGroup((HostGroupViewModel) vm, this);
			}
			else if (vm is HostsViewModel)
			{
				await MainViewModel.Instance.UnassignHostGroupFromTargetGroup((HostsViewModel) vm, this);
			}
		}

		#region Changes Handlers

		public void OnChildCreated(HostModel hostModel)
		{
			HostViewModel child = OnChildCreated<HostModel, HostViewModel>(hostModel, MainViewModel.Instance.HostVMs, true, false);
			// A null result means no node was produced, so neither the DisplayChildren flag nor
			// the re-sort applies.
			if (child != null)
			{
				if (child != null)
				{
					child.DisplayChildren = false;
				}

				SortChildren();
			}
		}

		public void OnChildDeleted(HostModel hostModel)
		{
			// Only the first host node with a matching Id is removed, both from the HostVMs
			// registry and from Children. Returning at once also ends the loop before it can
			// continue over the changed collection.
			foreach (TreeNodeViewModel child in Children)
			{
				if ((child is HostViewModel) && (child.Id == hostModel.Id))
				{
					HostViewModel vm = (HostViewModel) child;
					MainViewModel.Instance.HostVMs.RemoveObjectViewModel(vm);
					RemoveChild(vm);
					return;
				}
			}
		}

		#endregion Changes Handlers

		#region Sorting of children

		public override void SortChildren()
		{
			// The selection is stored before sorting and set again afterwards, so the same node
			// stays selected after the reorder.
			TreeNodeViewModel selected = this.GetSelectedVM<TreeNodeViewModel>();

			Children.Sort(delegate(TreeNodeViewModel a, TreeNodeViewModel b)
				{
					// Templates always come before hosts. For example, a template named "Z" comes
					// before a host named "A". Other pairs are ordered by Compare first and then
					// by Text.
					if ((a is TemplateViewModel) && (b is HostViewModel))
					{
						return -1;
					}

					if ((a is HostViewModel) && (b is TemplateViewModel))
					{
						return 1;
					}

					int diff = Compare(a, b);
					if (diff != 0)
					{
						return diff;
					}

					return string.Compare(a.Text, b.Text);
				}
			);

			if (selected != null)
			{
				selected.IsSelected = true;
			}
		}

		#endregion

		#region GroupViewModel Overrides

		/// <summary>
		/// This factory makes the subgroups that the base creates also TemplateGroupViewModels.
		/// </summary>
		public override GroupViewModel CreateGroupViewModel(TreeNodeViewModel parent, GroupModel model)
		{
			return new TemplateGroupViewModel(parent, model);
		}

		protected override void LoadChildrenEx()
		{
			TemplatesViewModel root = Root as TemplatesViewModel;

			// When the root is not a TemplatesViewModel, nothing is loaded. Host groups also
			// require this node's DisplayChildren, while hosts require the root's DisplayChildren.
			if (DisplayChildren && root != null)
			{
				PopulateGroups<HostGroupViewModel>(MainViewModel.Instance.GetAssignedHostGroupTemplateGroupModels(this), MainViewModel.Instance.HostVMs);
			}

			if ((root != null) && root.DisplayChildren)
			{
				PopulateObjects<HostModel, HostViewModel>(MainViewModel.Instance.GetTemplateGroupHosts(this), MainViewModel.Instance.HostVMs, true);
			}
		}
		#endregion GroupViewModel Overrides
	}
}
