/*
 * Options for hash check viewers, which start out paging by days.
 */
namespace ServerManagerLibrary
{
    public class HashCheckViewerOptionsViewModel : BaseLogViewerOptionsViewModel
    {
        public HashCheckViewerOptionsViewModel()
        {
            IsDaysPerPage = true;
        }
    }
}
