/*
 * Wraps one ServiceModel for service lists, exposing its key and name read-only and using the name
 * as its display text.
 */
namespace ServerManagerLibrary
{
	public class ServiceViewModel : BaseViewModel
	{
		#region Constructors

		public ServiceViewModel(ServiceModel model)
		{
			Model = model;
		}

		#endregion

		#region Properties

		public ServiceModel Model { get; }

		public string Key => Model.Key;
		public string Name => Model.Name;

		public bool IsSeparator => false;
		#endregion

		#region Methods

		public override string ToString() => this.Name;

		#endregion
	}
}
