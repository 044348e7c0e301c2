/*
 * Fills a selection tree node with child object nodes. Initialize takes the distinct ids across
 * all FkIdsModel entries and asks ObjectVMs for each one's view model, skipping ids that return
 * null. It sorts the result and replaces ItemVMs with it in a single call.
 */
using System.Collections.Generic;
using System.Linq;

namespace ServerManagerLibrary
{
	/// <summary>
	/// Base class for ObjectTreeNodeViewModels
	/// </summary>
	public abstract class BaseSelectObjectTreeNodeViewModel<T> : BaseSelectTreeNodeViewModelsViewModel<T> where T : TreeNodeViewModel
	{
		#region Constructors
		public BaseSelectObjectTreeNodeViewModel(IObjectViewModels vms, FkIdsModel model, string name, bool? initialize = true) : base(vms, model, name, initialize)
		{
		}

		public BaseSelectObjectTreeNodeViewModel(IObjectViewModels vms, List<FkIdsModel> models, string name, bool? initialize = true) : base(vms, models, name, initialize)
		{
		}

		public BaseSelectObjectTreeNodeViewModel(IObjectViewModels vms, FkIdsModel model, string imageStyle, string name, bool? initialize = true) : base(vms, model, imageStyle, name, initialize)
		{

		}

		public BaseSelectObjectTreeNodeViewModel(IObjectViewModels vms, List<FkIdsModel> models, string imageStyle, string name, bool? initialize = true) : base(vms, models, imageStyle, name, initialize)
		{

		}
		#endregion

		#region Methods
		protected override void Initialize()
		{
			var newItems = new List<TreeNodeViewModel>();
			var intermediateState = GetIntermediateState();
			foreach (var id in Models.SelectMany(i => i.Ids, (i, n) => n).Distinct())
			{
				// The displayCheckBox flag goes into the lookup itself, whereas the group variant
				// sets DisplayCheckBox on the new view model after creating it.
				var vm = ObjectVMs.GetBaseObjectViewModel(id, displayCheckBox);
				if (vm != null)
				{
					if (displayCheckBox)
					{
						// Checked state and the change handler are set only when check boxes are
						// shown; otherwise the node keeps the state the lookup gave it.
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
