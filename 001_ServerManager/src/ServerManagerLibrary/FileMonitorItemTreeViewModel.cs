/*
 * Tree node for one file monitor result. Its text is the result's caption, its key is the result's
 * key, and it uses the file tree node style.
 */
namespace ServerManagerLibrary
{
    public class FileMonitorItemTreeViewModel : MonitorItemViewModel
    {
        public FileMonitorItemTreeViewModel(TreeNodeViewModel parent, BaseKeyResultModel resultModel)
            : base(parent, "FileTreeNodeStyle", resultModel)
        {
            this.Text = resultModel.Caption;
        }

        public override string Key
        {
            get
            {
                return ResultItem.Key;
            }
        }
    }
}
