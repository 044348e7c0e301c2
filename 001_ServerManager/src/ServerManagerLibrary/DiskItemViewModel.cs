/*
 * Wraps a discovered disk as a file system tree node, keeping the disk monitor result it was built
 * from and showing that result's message as its tooltip.
 */
namespace ServerManagerLibrary
{
    public class DiskItemViewModel : FileSystemItemViewModel
    {
        public DiskSpaceMonitorItemResultModel ResultModel;

        public DiskItemViewModel(
            HostModel hostModel,
            FileSystemItemViewModel? parent,
            FileSystemItemModel model,
            bool showFiles,
            DiskSpaceMonitorItemResultModel rm,
            FileSystemBrowserViewModel containerVM) :
            base(hostModel, parent, model, showFiles, containerVM)
        {
            ResultModel = rm;
            Tooltip = rm.DisplayMessage;
        }
    }
}
