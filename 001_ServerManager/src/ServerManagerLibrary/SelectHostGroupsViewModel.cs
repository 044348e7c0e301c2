/*
 * Group-selection view models for hosts, reports and templates, each wiring the shared selection
 * base to one MainViewModel collection and to the matching group tree root. Each class accepts
 * either one FkIdsModel or a list of them, and every constructor turns AutoSize off.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
	public class SelectHostGroupsViewModel : BaseSelectGroupTreeNodeViewModel<GroupViewModel>
	{
		public SelectHostGroupsViewModel(FkIdsModel model, string name) :
			base(MainViewModel.Instance.HostVMs, model, name)
		{
			// The base constructor has already run at this point, so this assignment overrides any
			// AutoSize value it set.
			this.AutoSize = false;
		}

		public SelectHostGroupsViewModel(List<FkIdsModel> models, string name) :
			base(MainViewModel.Instance.HostVMs, models, name)
		{
			this.AutoSize = false;
		}

		/// <summary>
		/// Supplies the host group tree that the selection is built on; the report and template
		/// classes below do the same for their own groups.
		/// </summary>
		protected override TreeNodeViewModel GetRootTreeNodeViewModel()
		{
			return MainViewModel.Instance.GetHostGroupViewModels();
		}
	}

	public class SelectReportGroupsViewModel : BaseSelectGroupTreeNodeViewModel<GroupViewModel>
	{
		public SelectReportGroupsViewModel(FkIdsModel model, string name) :
			base(MainViewModel.Instance.ReportVMs, model, name)
		{
			this.AutoSize = false;
		}

		public SelectReportGroupsViewModel(List<FkIdsModel> models, string name) :
			base(MainViewModel.Instance.ReportVMs, models, name)
		{
			this.AutoSize = false;
		}

		protected override TreeNodeViewModel GetRootTreeNodeViewModel()
		{
			return MainViewModel.Instance.GetReportGroupViewModels();
		}
	}

	public class SelectTemplateGroupsViewModel : BaseSelectGroupTreeNodeViewModel<GroupViewModel>
	{
		public SelectTemplateGroupsViewModel(FkIdsModel model, string name) :
			base(MainViewModel.Instance.TemplateVMs, model, name)
		{
			this.AutoSize = false;
		}

		public SelectTemplateGroupsViewModel(List<FkIdsModel> models, string name) :
			base(MainViewModel.Instance.TemplateVMs, models, name)
		{
			this.AutoSize = false;
		}

		protected override TreeNodeViewModel GetRootTreeNodeViewModel()
		{
			return MainViewModel.Instance.GetTemplateGroupViewModels();
		}
	}
}
