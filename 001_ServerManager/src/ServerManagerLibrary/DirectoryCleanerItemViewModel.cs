/*
 * Directory-cleaner item view model that can wrap one model or several at once. Its write-only
 * setters push a value into each wrapped model, and a null value, such as the one an indeterminate
 * editor sends, leaves every model unchanged.
 */
using System.Collections.Generic;
using System.Linq;

namespace ServerManagerLibrary {
    public class DirectoryCleanerItemViewModel : DirectoryItemViewModel<DirectoryCleanerItemModel> {
		public DirectoryCleanerItemViewModel(ISelectedMaskViewModel maskVM, List<DirectoryCleanerItemModel> models) : base(maskVM, models) {
			
		}

		public DirectoryCleanerItemViewModel(ISelectedMaskViewModel maskVM, DirectoryCleanerItemModel model) : base(maskVM, model) {
			
		}

		/// <summary>
		/// Only models whose value differs are written; the change notification is raised even when
		/// nothing was written.
		/// </summary>
		public ushort? TargetMaxDays {
			set {
				foreach (DirectoryCleanerItemModel iModel in this.Models) {
					if ((iModel.TargetMaxDays != value) && value.HasValue) {
						iModel.TargetMaxDays = value.Value;
					}
				}
				this.OnPropertyChanged(nameof(this.TargetMaxDays));
			}
		}

		public bool? UsePreviousDay {
			set {
				foreach (DirectoryCleanerItemModel iModel in this.Models) {
					if ((iModel.UsePreviousDay != value) && value.HasValue) {
						iModel.UsePreviousDay = value.Value;
					}
				}
				this.OnPropertyChanged(nameof(this.UsePreviousDay));
			}
		}

		/// <summary>
		/// Returns false when there are no models; otherwise it stops at the first model that meets
		/// the name check.
		/// </summary>
		public bool DisplayUsePreviousDay {
			get {
				foreach (DirectoryCleanerItemModel i in this.Models) {
					if (i.Name.Contains("<") || this.Name.Contains(">")) {
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Validation rests only on the target-max-days check of Model.
		/// </summary>
		public override bool Validate() {
			if (!this.Model.IsTargetMaxDaysValid()) {
				return false;
			}
			return true;
		}
	}
}
