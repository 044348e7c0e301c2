/*
 * Holds one tag string, Name, as a list entry whose selection flag comes from BaseViewModel and is
 * read by SelectActionTagViewModel.
 */
using System.Diagnostics.CodeAnalysis;

namespace ServerManagerLibrary
{
	[SuppressMessage("ReSharper", "InconsistentNaming")]
	public class ActionTagListItem : BaseViewModel
	{
		#region Constructors

		public ActionTagListItem(string name)
		{
			this.Name = name;
		}
		#endregion

		#region Properties
		public string Name { get; set; }
		#endregion
	}
}
