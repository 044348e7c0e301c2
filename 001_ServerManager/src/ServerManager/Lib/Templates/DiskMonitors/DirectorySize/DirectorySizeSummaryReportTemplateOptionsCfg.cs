/*
 * Holds the display options for a directory-size summary report: whether subdirectories are shown,
 * the sort column and order, and whether a consumption rate is shown with its date criteria.
 * Setters mark the object dirty, and SerializeOut clears the dirty and new flags after writing.
 * The binary form starts with a version byte. Version 1 data ends after the sort order. Version 2
 * adds the consumption-rate flag and, only when that flag is set, the date criteria.
 */
using System;
using System.IO;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.History;
using ServerManager.Lib.Reports.Summary;

namespace ServerManager.Lib.Templates.DiskMonitors.DirectorySize {
	[Serializable]
	public class DirectorySizeSummaryReportTemplateOptionsCfg : BaseSummaryReportTemplateOptionsCfg {
		private const byte VERSION_1 = 1;
        private const byte VERSION_2 = 2;

		private bool showSubDirectories;
		private DirectorySummarySortableColumns sortBy;
		private SortOrders sortOrder;
		private bool showConsumptionRate;
		private DateCriteriaCfg dateCriteriaCfg;

		/// <summary>
		/// A fresh instance starts from defaults and counts as new and unsaved, so it is dirty
		/// before any setter runs.
		/// </summary>
		public DirectorySizeSummaryReportTemplateOptionsCfg() {
			SetDefaultValues();

			isNew = true;
			isDirty = true;
		}

		public DirectorySizeSummaryReportTemplateOptionsCfg(DirectorySizeSummaryReportTemplateOptionsCfg cfg)
			: base(cfg) {
			showSubDirectories = cfg.ShowSubDirectories;
			sortBy = cfg.SortBy;
			sortOrder = cfg.SortOrder;
			showConsumptionRate = cfg.ShowConsumptionRate;
			// A new DateCriteriaCfg is built from the source's, so the two instances do not hold
			// the same criteria object.
			dateCriteriaCfg = new DateCriteriaCfg(cfg.DateCriteriaCfg);
		}

		public DirectorySizeSummaryReportTemplateOptionsCfg(BinaryReader br) {
			byte version = br.ReadByte();
			// Only versions 1 and 2 are accepted; zero or anything above VERSION_2 throws before
			// any field is read.
			if (version > VERSION_2 || version == 0) {
				throw new Exception("DirectorySizeTemplateCfg: Invalid version");
			}
			showSubDirectories = br.ReadBoolean();
			sortBy = (DirectorySummarySortableColumns)br.ReadByte();
			sortOrder = (SortOrders)br.ReadByte();
            if (version > VERSION_1) {
                showConsumptionRate = br.ReadBoolean();
                // Date criteria are present in the stream only when the flag is true, matching
                // what SerializeOut writes.
                if (showConsumptionRate) {
                    dateCriteriaCfg = new DateCriteriaCfg(br);
                }
            }
            // Version 1 data or a false flag leaves the criteria unread, so a default instance
            // keeps DateCriteriaCfg non-null.
            if (dateCriteriaCfg == null) {
                dateCriteriaCfg = new DateCriteriaCfg();
            }
		}

		public void SetDefaultValues() {
			ShowSubDirectories = false;
			SortBy = DirectorySummarySortableColumns.Path;
			SortOrder = SortOrders.Ascending;
			ShowConsumptionRate = false;
			DateCriteriaCfg = new DateCriteriaCfg();
		}

		public override TemplateTypes Type {
			get { return TemplateTypes.DirectorySize; }
		}

		public bool ShowSubDirectories {
			get { return showSubDirectories; }
			set {
				showSubDirectories = value;
				isDirty = true;
			}
		}

		public DirectorySummarySortableColumns SortBy {
			get { return sortBy; }
			set {
				// Unlike ShowSubDirectories, assigning the current value leaves isDirty untouched.
				if (sortBy != value) {
					sortBy = value;
					isDirty = true;
				}
			}
		}

		public SortOrders SortOrder {
			get { return sortOrder; }
			set {
				if (sortOrder != value) {
					sortOrder = value;
					isDirty = true;
				}
			}
		}

		public bool ShowConsumptionRate {
			get { return showConsumptionRate; }
			set {
				if (showConsumptionRate != value) {
					showConsumptionRate = value;
					isDirty = true;
				}
                // Turning the rate on guarantees criteria exist, because SerializeOut writes them
                // whenever the flag is set.
                if (showConsumptionRate && dateCriteriaCfg == null) {
                    dateCriteriaCfg = new DateCriteriaCfg();
                }
			}
		}

		public DateCriteriaCfg DateCriteriaCfg {
			get { return dateCriteriaCfg; }
			set {
				dateCriteriaCfg = value;
				isDirty = true;
			}
		}

		public override void SerializeOut(BinaryWriter bw) {
            bw.Write(VERSION_2);
			
            bw.Write(showSubDirectories);
			bw.Write((byte)sortBy);
			bw.Write((byte)sortOrder);
            bw.Write(showConsumptionRate);
            if (showConsumptionRate) {
                dateCriteriaCfg.SerializeOut(bw);
            }

            isNew = false;
			isDirty = false;
		}
	}
}
