/*
 * Keeps an ordered list of log retention policy templates chosen for one or several items. The
 * list is filled from the template tree restricted to the log retention subtype, and
 * RetentionEntries initializes before returning the items. Each move method first reorders the id
 * in every model. It then repeats the move in ItemVMs so the displayed order matches the stored
 * order.
 */
using System.Collections.ObjectModel;
using XPlatformShared;

namespace ServerManagerLibrary
{
	public class SelectLogRetentionsViewModel : BaseSelectObjectTreeNodeViewModel<TemplateViewModel>
	{
		public SelectLogRetentionsViewModel(FkIdsModel model) : base(MainViewModel.Instance.TemplateVMs, model, Resources.TEMPLATE_SELECT_LOG_RETENTION_POLICY, true)
		{
			ImageStyle = "TemplateImageLabelStyle";
			InitializationComplete();
		}

		public SelectLogRetentionsViewModel(System.Collections.Generic.List<FkIdsModel> models) : base(MainViewModel.Instance.TemplateVMs, models, Resources.TEMPLATE_SELECT_LOG_RETENTION_POLICY, true)
		{
			ImageStyle = "TemplateImageLabelStyle";
			InitializationComplete();
		}

		protected override TreeNodeViewModel GetRootTreeNodeViewModel()
		{
			return MainViewModel.Instance.GetTemplateTree(false, false, TemplateSubTypes.LogRetentionPolicy);
		}

		public ObservableCollection<TreeNodeViewModel> RetentionEntries
		{
			get
			{
				// Initialize is called on every read.
				Initialize();
				return ItemVMs;
			}
		}

		public void MoveToTop(TemplateViewModel retentionVM)
		{
			foreach (var model in Models)
				model.MoveToTop(retentionVM.Id);

			ItemVMs.Remove(retentionVM);
			ItemVMs.Insert(0, retentionVM);
		}

		public void MoveUp(TemplateViewModel retentionVM)
		{
			foreach (var model in Models)
				model.MoveUp(retentionVM.Id);

			int index = ItemVMs.IndexOf(retentionVM);

			// At the top (index 0) or when absent (index -1), the view list is left as is, though
			// the models were still asked to move.
			if (index > 0)
			{
				ItemVMs.Remove(retentionVM);
				ItemVMs.Insert(--index, retentionVM);
			}
		}

		public void MoveDown(TemplateViewModel retentionVM)
		{
			foreach (var model in Models)
				model.MoveDown(retentionVM.Id);

			int index = ItemVMs.IndexOf(retentionVM);

			// Moves only when the item is present and not last: in a list of 3, the item at index
			// 1 goes to 2, while the item at index 2 stays.
			if (index >= 0 && index < ItemVMs.Count - 1)
			{
				ItemVMs.Remove(retentionVM);
				ItemVMs.Insert(++index, retentionVM);
			}
		}

		public void MoveToBottom(TemplateViewModel retentionVM)
		{
			foreach (var model in Models)
				model.MoveToBottom(retentionVM.Id);

			// Remove followed by Add puts the item last; an item that was not in the list is still
			// appended.
			ItemVMs.Remove(retentionVM);
			ItemVMs.Add(retentionVM);
		}
	}
}
