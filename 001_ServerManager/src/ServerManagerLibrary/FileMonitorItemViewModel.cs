/*
 * View model for one or more file monitor directory entries. It adds size threshold and idle rule
 * editors on top of the directory options. The four editor view models stay null until
 * InitializationComplete builds each one from the matching model of every item in Models.
 */
using System.Collections.Generic;
using System.Linq;

namespace ServerManagerLibrary
{
    public class FileMonitorItemViewModel : DirectoryItemViewModel<FileMonitorItemModel>, ISelectedItemViewModel
    {
        public FileMonitorItemViewModel(ISelectedMaskViewModel maskVM, List<FileMonitorItemModel> models)
            : base(maskVM, models)
        {
        }

        public FileMonitorItemViewModel(ISelectedMaskViewModel maskVM, FileMonitorItemModel model)
            : base(maskVM, model)
        {
        }

        public DiskSpaceMonitorThresholdViewModel WarningSizeVM { get; set; }
        public DiskSpaceMonitorThresholdViewModel CriticalSizeVM { get; set; }

        public IdleRulesViewModel WarningIdleRulesVM { get; set; }
        public IdleRulesViewModel CriticalIdleRulesVM { get; set; }

        public override void InitializationComplete()
        {
            base.InitializationComplete();

            var ws = this.Models.Select(i => i.WarningSizeModel).ToList();
            // The flag is false for the warning editors and true for the critical ones, matching
            // the warning and critical models each receives.
            this.WarningSizeVM = new DiskSpaceMonitorThresholdViewModel(ws, false);
            // Change is raised for each editor so that views bound before this call pick up the
            // new editor in place of null.
            this.NotifyPropertyChanged(nameof(WarningSizeVM));

            var cs = this.Models.Select(i => i.CriticalSizeModel).ToList();
            this.CriticalSizeVM = new DiskSpaceMonitorThresholdViewModel(cs, true);
            this.NotifyPropertyChanged(nameof(CriticalSizeVM));

            var wir = this.Models.Select(i => i.WarningIdleRulesModel).ToList();
            this.WarningIdleRulesVM = new IdleRulesViewModel(wir, false);
            this.NotifyPropertyChanged(nameof(WarningIdleRulesVM));

            var cir = this.Models.Select(i => i.CriticalIdleRulesModel).ToList();
            this.CriticalIdleRulesVM = new IdleRulesViewModel(cir, true);
            this.NotifyPropertyChanged(nameof(CriticalIdleRulesVM));
        }
    }
}
