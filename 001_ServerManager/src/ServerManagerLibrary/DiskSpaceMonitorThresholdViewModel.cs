/*
 * Edits the warning or critical size threshold of one or more disk items at once. Every threshold
 * setter is write-only: a null value is ignored, and any other value is copied into each model in
 * itemModels before change notifications are raised. Unit, operand and logical ids arrive as ints
 * and are narrowed to byte before the enum cast. isCritical only picks the icon style and title;
 * the same model fields are written either way.
 */
using System.Collections.Generic;
using System.Linq;

namespace ServerManagerLibrary
{
    public class DiskSpaceMonitorThresholdViewModel : BaseViewModel
    {
        /// <summary>
        /// The models every setter writes into; the first constructor keeps the caller's list
        /// reference, so the caller sees each change.
        /// </summary>
        private readonly List<DiskMonitorSizeModel> itemModels;
        private readonly bool isCritical;

        /// <summary>
        /// Includes Percent, unlike AvailableMaxSizeUnitTypes; each read builds a new array whose
        /// ids are the enum's byte values.
        /// </summary>
        public PolymorphicType<SizeThresholdUnitTypes>[] AvailableUnitTypes
        {
            get
            {
                return new PolymorphicType<SizeThresholdUnitTypes>[]
                {
                    new PolymorphicType<SizeThresholdUnitTypes>((byte) SizeThresholdUnitTypes.Bytes, "Bytes"),
                    new PolymorphicType<SizeThresholdUnitTypes>((byte) SizeThresholdUnitTypes.KB, "KB"),
                    new PolymorphicType<SizeThresholdUnitTypes>((byte) SizeThresholdUnitTypes.MB, "MB"),
                    new PolymorphicType<SizeThresholdUnitTypes>((byte) SizeThresholdUnitTypes.GB, "GB"),
                    new PolymorphicType<SizeThresholdUnitTypes>((byte) SizeThresholdUnitTypes.TB, "TB"),
                    new PolymorphicType<SizeThresholdUnitTypes>((byte) SizeThresholdUnitTypes.Percent, "Percent")
                };
            }
        }

        /// <summary>
        /// The same unit list without Percent.
        /// </summary>
        public PolymorphicType<SizeThresholdUnitTypes>[] AvailableMaxSizeUnitTypes
        {
            get
            {
                return new PolymorphicType<SizeThresholdUnitTypes>[]
                {
                    new PolymorphicType<SizeThresholdUnitTypes>((byte) SizeThresholdUnitTypes.Bytes, "Bytes"),
                    new PolymorphicType<SizeThresholdUnitTypes>((byte) SizeThresholdUnitTypes.KB, "KB"),
                    new PolymorphicType<SizeThresholdUnitTypes>((byte) SizeThresholdUnitTypes.MB, "MB"),
                    new PolymorphicType<SizeThresholdUnitTypes>((byte) SizeThresholdUnitTypes.GB, "GB"),
                    new PolymorphicType<SizeThresholdUnitTypes>((byte) SizeThresholdUnitTypes.TB, "TB")
                };
            }
        }

        public PolymorphicType<LogicalTypes>[] AvailableLogicalTypes
        {
            get
            {
                return new PolymorphicType<LogicalTypes>[]
                {
                    new PolymorphicType<LogicalTypes>((byte) LogicalTypes.And, "And"),
                    new PolymorphicType<LogicalTypes>((byte) LogicalTypes.Or, "Or")
                };
            }
        }

        public PolymorphicType<OperandTypes>[] AvailableOperandTypes=> OperandHelper.IntegerTypes;

        /// <summary>
        /// InitializationComplete runs only after both fields are set.
        /// </summary>
        public DiskSpaceMonitorThresholdViewModel(List<DiskMonitorSizeModel> itemModels, bool isCritical)
        {
            this.itemModels = itemModels;
            this.isCritical = isCritical;
            InitializationComplete();
        }

        /// <summary>
        /// Wraps a single model in a list so every setter works the same for one item as for many.
        /// </summary>
        public DiskSpaceMonitorThresholdViewModel(DiskMonitorSizeModel sizeModel, bool isCritical)
        {
            this.itemModels = new List<DiskMonitorSizeModel> {sizeModel};
            this.isCritical = isCritical;
            InitializationComplete();
        }

        /// <summary>
        /// Both the style and the title pick the notice variant when isCritical is false.
        /// </summary>
        public string ImageStyle => !isCritical ? "LevelNoticeStyle" : "LevelCriticalStyle";

        public string Title => !isCritical ? Resources.TEMPLATE_TRIGGER_WARNING : Resources.TEMPLATE_TRIGGER_CRITICAL;

        /// <summary>
        /// Writes true or false into every item; IsMaxOrEnabled is announced again because it reads
        /// MaxEnabled.
        /// </summary>
        public bool? MaxEnabled
        {
            set
            {
                if (!value.HasValue) return;

                foreach (var itemModel in itemModels)
                {
                    itemModel.MaxEnabled = value.Value;
                }

                OnPropertyChanged();
                NotifyPropertyChanged(nameof(IsMaxOrEnabled));
            }
        }

        public int? MaxOperandTypeId
        {
            set
            {
                if (!value.HasValue) return;

                foreach (var itemModel in itemModels)
                {
                    // The int id is narrowed to byte, then cast to the enum, matching the byte ids
                    // the option arrays are built with.
                    itemModel.MaxOperandType = (OperandTypes) (byte) value.Value;
                }

                OnPropertyChanged();
            }
        }

        public decimal? MaxThreshold
        {
            set
            {
                if (!value.HasValue) return;

                foreach (var itemModel in itemModels)
                {
                    itemModel.MaxThreshold = value.Value;
                }

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// MaxUnits also feeds IsMaxOrEnabled, so it is announced here too; e.g. switching every
        /// item from Percent to GB turns it false.
        /// </summary>
        public int? MaxUnitId
        {
            set
            {
                if (!value.HasValue) return;

                foreach (var itemModel in itemModels)
                {
                    itemModel.MaxUnits = (SizeThresholdUnitTypes) (byte) value.Value;
                }

                OnPropertyChanged();
                NotifyPropertyChanged(nameof(IsMaxOrEnabled));
            }
        }

        /// <summary>
        /// True only when there is at least one item and every item has Max enabled with Percent
        /// units; an empty list gives false, never null, despite the nullable type.
        /// </summary>
        public bool? IsMaxOrEnabled => itemModels.Count > 0
                                       && itemModels.All(m => m.MaxEnabled == true
                                                              && m.MaxUnits == SizeThresholdUnitTypes.Percent);

        /// <summary>
        /// Writes the OR flag even while IsMaxOrEnabled is false; that property only reports state
        /// and does not block this setter.
        /// </summary>
        public bool? MaxOrEnabled
        {
            set
            {
                if (!value.HasValue) return;

                foreach (var itemModel in itemModels)
                {
                    itemModel.MaxOrEnabled = value.Value;
                }

                OnPropertyChanged();
            }
        }

        public int? MaxLogicalTypeId
        {
            set
            {
                if (!value.HasValue) return;

                foreach (var itemModel in itemModels)
                {
                    itemModel.MaxLogicalType = (LogicalTypes) (byte) value.Value;
                }

                OnPropertyChanged();
            }
        }

        public decimal? MaxOrThreshold
        {
            set
            {
                if (!value.HasValue) return;

                foreach (var itemModel in itemModels)
                {
                    itemModel.MaxOrThreshold = value.Value;
                }

                OnPropertyChanged();
            }
        }

        public int? MaxOrUnitId
        {
            set
            {
                if (!value.HasValue) return;

                foreach (var itemModel in itemModels)
                {
                    itemModel.MaxOrUnits = (SizeThresholdUnitTypes) (byte) value.Value;
                }

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Delta settings follow the same rule: null is skipped, and any other value is copied into
        /// each item.
        /// </summary>
        public bool? DeltaEnabled
        {
            set
            {
                if (!value.HasValue) return;

                foreach (var itemModel in itemModels)
                {
                    itemModel.DeltaEnabled = value.Value;
                }

                OnPropertyChanged();
            }
        }

        public decimal? DeltaThreshold
        {
            set
            {
                if (!value.HasValue) return;

                foreach (var itemModel in itemModels)
                {
                    itemModel.DeltaThreshold = value.Value;
                }

                OnPropertyChanged();
            }
        }

        public int? DeltaUnitId
        {
            set
            {
                if (!value.HasValue) return;

                foreach (var itemModel in itemModels)
                {
                    itemModel.DeltaUnits = (SizeThresholdUnitTypes) (byte) value.Value;
                }

                OnPropertyChanged();
            }
        }
    }
}
