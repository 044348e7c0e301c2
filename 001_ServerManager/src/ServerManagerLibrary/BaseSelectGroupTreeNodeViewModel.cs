/*
 * Builds the child nodes of a group-selection tree node. Initialize gathers the distinct group ids
 * from every FkIdsModel and creates a group view model for each id that resolves to a model. It
 * then sorts the list and swaps it into ItemVMs in one call. When check boxes are shown, each
 * child's checked state comes from GetIntermediateState and its PropertyChanged is wired to
 * VM_PropertyChanged.
 */
using System.Collections.Generic;
using System.Linq;

namespace ServerManagerLibrary
{
	/// <summary>
	/// Base class for GroupTreeNodeViewModels
	/// </summary>
	public abstract class BaseSelectGroupTreeNodeViewModel<T> : BaseSelectTreeNodeViewModelsViewModel<T>, ICreateModalViewModel
		where T : GroupViewModel
	{
		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public BaseSelectGroupTreeNodeViewModel(IObjectViewModels vms, FkIdsModel model, string name) : base(vms, model, name, true)
		{
			DisplayEditCommand = false;
			ImageStyle = "GroupImageLabelStyle";
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public BaseSelectGroupTreeNodeViewModel(IObjectViewModels vms, List<FkIdsModel> models, string name) : base(vms, models, name, true)
		{
			DisplayEditCommand = false;
			ImageStyle = "GroupImageLabelStyle";
		}
		#endregion
		
		#region Methods
		protected override void Initialize()
		{
			var newItems = new List<TreeNodeViewModel>();
			var intermediateState = GetIntermediateState();
			// Flattens all id lists and drops duplicates, so an id shared by two models yields
			// only one child node.
			foreach (var id in Models.SelectMany(i => i.Ids, (i, n) => n).Distinct())
			{
				var model = ObjectVMs.GetGroupModel(id);
				if (model != null)
				{
					var vm = ObjectVMs.CreateGroupViewModel(null, model);
					if (displayCheckBox)
					{
						vm.DisplayCheckBox = displayCheckBox;
						vm.IsChecked = intermediateState.GetIntermediateState(id);
						vm.PropertyChanged += VM_PropertyChanged;
					}
					newItems.Add(vm);
				}
			}
			newItems.BubbleSort();
			ItemVMs.ReplaceRange(newItems);
		}
		#endregion

		#region Event Handlers
		protected override void OnEntryAdded(T vm)
		{
			InitializationComplete();
		}
		#endregion
	}
}
