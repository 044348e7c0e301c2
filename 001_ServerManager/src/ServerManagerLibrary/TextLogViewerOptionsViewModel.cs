/*
 * Makes the text log viewer page by days by default and attaches a filter selector for text logs.
 */
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
	public class TextLogViewerOptionsViewModel : BaseLogViewerOptionsViewModel
	{
		#region Constructors/Destructors

		public TextLogViewerOptionsViewModel()
		{
			IsDaysPerPage = true;
			SelectFilterVM = new SelectFilterViewModel(this, LogTypes.Text);
		}
		#endregion  // Constructors/Destructors
	}
}
