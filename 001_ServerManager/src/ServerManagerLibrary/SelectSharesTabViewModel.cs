/*
 * Reuses the disk tab for shares: only the labels, help topic, suggestion list and the source of
 * host entries differ, while every selection, rebuild and loading rule comes from
 * SelectDisksTabViewModel.
 */
using System.Linq;
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public abstract class SelectSharesTabViewModel<M, IM, IVM> : SelectDisksTabViewModel<M, IM, IVM>
        where M : DiskMonitorBaseModel<IM>
        where IM : DiskMonitorBaseItemModel
        where IVM : ISelectedItemViewModel
    {
        public override string HelpTopic => "Assign Shares";

        public override PolymorphicType<DiskMonitorScanMethodTypes>[] AvailableScanMethodTypes
        {
            get
            {
                return new PolymorphicType<DiskMonitorScanMethodTypes>[]
                {
                    new PolymorphicType<DiskMonitorScanMethodTypes>((byte) DiskMonitorScanMethodTypes.Discover, Resources.SHARE_MONITOR_SELECT_SHARES_DISCOVER),
                    new PolymorphicType<DiskMonitorScanMethodTypes>((byte) DiskMonitorScanMethodTypes.Assign, Resources.SHARE_MONITOR_SELECT_SHARES_ASSIGN)
                };
            }
        }

        public SelectSharesTabViewModel(TemplatePropertiesDocViewModel vm)
            : base(vm, Resources.WINDOWS_SHARES)
        {
        }

        /// <summary>
        /// Share suggestions a$ through z$, one per letter, in place of drive names.
        /// </summary>
        protected override string[] AvailableDisks => "abcdefghijklmnopqrstuvwxyz".ToArray().Select(i => string.Format("{0}$", i)).ToArray();
        
        /// <summary>
        /// Host entries come from GetFileSystemModels, with null as its second argument, instead of
        /// GetLogicalDisks.
        /// </summary>
        protected override Task<FileSystemItemModel[]> GetDisks(HostViewModel hostVM) => MainViewModel.Instance.GetFileSystemModels(hostVM.Model, null);
    }
}
