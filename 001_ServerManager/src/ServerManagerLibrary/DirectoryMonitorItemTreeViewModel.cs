/*
 * Tree node for one directory-monitor result, drawn with the folder style, labelled with the
 * result's caption and keyed by ResultItem.Key.
 */
using System.Collections.Concurrent;
using XPlatformShared.Formatting;

namespace ServerManagerLibrary {
	public class DirectoryMonitorItemTreeViewModel : MonitorItemViewModel {
		public DirectoryMonitorItemTreeViewModel(TreeNodeViewModel parent, BaseKeyResultModel resultModel) : base(parent, "FolderTreeNodeStyle", resultModel) {
            this.Text = resultModel.Caption;
		}

        public override string Key => this.ResultItem.Key;
    }
}
