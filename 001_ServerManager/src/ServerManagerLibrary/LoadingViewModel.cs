/*
 * A placeholder tree node whose text is the loading resource string, drawn with the info image
 * style.
 */
namespace ServerManagerLibrary
{
    public class LoadingViewModel : TreeNodeViewModel
    {
        public override string Text
        {
            get { return Resources.LOADING; }
        }

        public LoadingViewModel()
            : base(true)
        {
            ImageStyle = "InfoTreeNodeStyle";
        }
    }
}
