/*
 * Wraps a single disk monitor item model as a selectable view model. Its caption is read from the
 * model on each access, so a rename shows without rebuilding the wrapper.
 */
using XPlatformShared;

namespace ServerManagerLibrary
{
    public class BaseDiskMonitorItemViewModel<T> : BaseViewModel, ISelectedItemViewModel where T : DiskMonitorBaseItemModel
    {
        protected readonly T itemModel;

        public BaseDiskMonitorItemViewModel(T itemModel)
        {
            this.itemModel = itemModel;
        }

        public string Name
        {
            get
            {
                return itemModel.Name;
            }
        }

        public bool DisplayView
        {
            get
            {
                // A single wrapped item always has a view to show.
                return true;
            }
        }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
