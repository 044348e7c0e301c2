/*
 * Host tab that gathers every edited host's EmailAddresses list and hands them together to one
 * AddressListViewModel, so an address edit applies to all hosts. The list is built after base
 * initialization and then announced through a property-change notification, so a view already
 * bound to the empty property picks up the new instance.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
	public class HostContactTabViewModel : BaseHostTabViewModel
	{
		#region IHelpTopic Overrides

		public override string HelpTopic
		{
			get
			{
				return "Host Contact Properties";
			}
		}

		#endregion

		public AddressListViewModel AddressListVM { get; private set; }
		
		public HostContactTabViewModel(IIsWaitingForResultViewModel parentVM, HostModel model)
			: base(Resources.TAB_HOST_CONTACT, parentVM, model)
		{
		}

		public HostContactTabViewModel(IIsWaitingForResultViewModel parentVM, List<HostModel> models)
			: base(Resources.TAB_HOST_CONTACT, parentVM, models)
		{
		}

		public override void InitializationComplete()
		{
			base.InitializationComplete();

			List<StringListModel> models = new List<StringListModel>();

			foreach (var model in this.models)
			{
				models.Add(model.EmailAddresses);
			}

			AddressListVM = new AddressListViewModel(models);

			NotifyPropertyChanged("AddressListVM");
		}
	}
}
