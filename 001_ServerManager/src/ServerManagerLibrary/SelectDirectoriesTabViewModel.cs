/*
 * Directories tab whose caption comes from resources. It completes its initialization in the
 * constructor and supplies a fixed help topic.
 */
namespace ServerManagerLibrary
{
    public class SelectDirectoriesTabViewModel : TabItemViewModel, IHelpTopic
    {
        public SelectDirectoriesTabViewModel(XPlatformShared.BaseViewModel vm)
            : base(Resources.TAB_DIRECTORIES, vm)
        {
            InitializationComplete();
        }
        #region IHelpTopic Members

        public string HelpTopic
        {
            get { return "Assign Directories"; }
        }

        #endregion
    }
}
