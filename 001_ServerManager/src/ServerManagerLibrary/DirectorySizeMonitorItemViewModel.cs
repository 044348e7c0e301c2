/*
 * Directory-size item view model that adds warning and critical thresholds for directory size and
 * for file count on top of the directory filters. InitializationComplete first runs the base
 * setup, then builds four editors, each over the matching sub-model of every wrapped item, so one
 * edit reaches all selected items; the second constructor argument marks critical (true) versus
 * warning (false). The editors are null until initialization and replaced whenever it reruns.
 */
using System.Collections.Generic;
using System.Linq;

namespace ServerManagerLibrary {
	public class DirectorySizeMonitorItemViewModel : DirectoryItemViewModel<DirectorySizeMonitorItemModel> {
		/// <summary>
		/// Publicly settable, but assigned by InitializationComplete.
		/// </summary>
		public DiskSpaceMonitorThresholdViewModel WarningSizeVM { get; set; }

		public DiskSpaceMonitorThresholdViewModel CriticalSizeVM { get; set; }

		public CountMonitorViewModel WarningFileCountVM { get; set; }

		public CountMonitorViewModel CriticalFileCountVM { get; set; }

		public DirectorySizeMonitorItemViewModel(ISelectedMaskViewModel maskVM, List<DirectorySizeMonitorItemModel> models) : base(maskVM, models){
			
		}

		public DirectorySizeMonitorItemViewModel(ISelectedMaskViewModel maskVM, DirectorySizeMonitorItemModel model) : base(maskVM, model) {
			
		}

		public override void InitializationComplete() {
			base.InitializationComplete();
            // Sub-models are taken in the same order as Models.
            List<DiskMonitorSizeModel> warningSizeModels = this.Models.Select(i => i.WarningSizeModel).ToList();
			this.WarningSizeVM = new DiskSpaceMonitorThresholdViewModel(warningSizeModels, false);
			this.NotifyPropertyChanged(nameof(this.WarningSizeVM));
            List<DiskMonitorSizeModel> criticalSizeModels = this.Models.Select(i => i.CriticalSizeModel).ToList();
			this.CriticalSizeVM = new DiskSpaceMonitorThresholdViewModel(criticalSizeModels, true);
			this.NotifyPropertyChanged(nameof(this.CriticalSizeVM));
			List<CountMonitorModel> warningFileCountModels = this.Models.Select(i => i.WarningFileCountModel).ToList();
			this.WarningFileCountVM = new CountMonitorViewModel(warningFileCountModels, false);
			this.NotifyPropertyChanged(nameof(this.WarningFileCountVM));
			List<CountMonitorModel> criticalFileCountModels = this.Models.Select(i => i.CriticalFileCountModel).ToList();
			this.CriticalFileCountVM = new CountMonitorViewModel(criticalFileCountModels, true);
			this.NotifyPropertyChanged(nameof(this.CriticalFileCountVM));
		}
	}
}
