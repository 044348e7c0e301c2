/*
 * Edits the log retention policy of one or several templates at once. Each write-only setter skips
 * null, writes the value into every model in Models, and raises change notification. After base
 * initialization, a filter selector is created once, with this object passed as its
 * IFilterViewModel. Changing the truncate option also refreshes IsArchiveEnabled, which is true
 * only when every model is set to archive. Validate checks the day counts of each model and stops
 * at the first failure.
 */
using System.Collections.Generic;
using System.Linq;
using XPlatformShared.Models;

namespace ServerManagerLibrary
{
    public class LogRetentionTabViewModel : BaseTemplateProperitesTabItemViewModel<LogRetentionModel>, IFilterViewModel
    {
        public override string HelpTopic => "Template Log Retention Policy";
        /// <summary>
        /// A new two-entry array, Remove then Archive, is built on each read.
        /// </summary>
        public PolymorphicType<TruncateOptionTypes>[] AvailableTruncateOptions => new PolymorphicType<TruncateOptionTypes>[]
        {
            new PolymorphicType<TruncateOptionTypes>(TruncateOptionTypes.Remove, Resources.TEMPLATE_LOG_RETENTION_REMOVE, null),
            new PolymorphicType<TruncateOptionTypes>(TruncateOptionTypes.Archive, Resources.TEMPLATE_LOG_RETENTION_ARCHIVE, null)
        };

        public SelectFilterViewModel SelectFilterVM { get; set; }

        /// <summary>
        ///     Constructor for one selected member.
        /// </summary>
        public LogRetentionTabViewModel(ITemplateViewModel parentVM, TemplateModel templateModel, LogRetentionModel model) : base(Resources.OPTIONS, parentVM, templateModel, model)
        {
        }

        /// <summary>
        ///     Constructor for multiple members.
        /// </summary>
        public LogRetentionTabViewModel(ITemplateViewModel parentVM, List<TemplateModel> templateModels, List<LogRetentionModel> models) : base(Resources.OPTIONS, parentVM, templateModels, models)
        {
        }

        public override void InitializationComplete()
        {
            base.InitializationComplete();

            // The null check keeps a repeated InitializationComplete call from replacing an
            // existing selector.
            if (SelectFilterVM == null)
            {
                SelectFilterVM = new SelectFilterViewModel(this, null);
                NotifyPropertyChanged(nameof(SelectFilterVM));
            }
        }

        public uint? FilterId
        {
            set
            {
                if (value == null)
                    return;

                // Unlike the threshold setters, every model is written even when its value already
                // matches.
                foreach (var model in Models)
                    model.FilterId = value.Value;

                OnPropertyChanged(nameof(FilterId));
            }
        }

        public void OnFilterUpdated()
        {
        }

        public int? TruncateOptionId
        {
            set
            {
                if (value == null)
                    return;

                foreach (var model in Models)
                    model.TruncateOptionId = value.Value;

                OnPropertyChanged(nameof(TruncateOptionId));
                // IsArchiveEnabled is computed from TruncateOptionId, so it must be re-announced
                // here or the view keeps showing the old archive state.
                NotifyPropertyChanged(nameof(IsArchiveEnabled));
            }
        }

        /// <summary>
        /// True only when all models use Archive; a mix of Remove and Archive gives false, and an
        /// empty Models list gives true. The nullable result is never null here.
        /// </summary>
        public bool? IsArchiveEnabled => Models.All(model => model.TruncateOptionId == (int)TruncateOptionTypes.Archive);

        public ushort? MaxDays
        {
            set
            {
                if (value == null)
                    return;

                foreach (var model in Models)
                    model.MaxDays = value.Value;

                OnPropertyChanged(nameof(MaxDays));
            }
        }

        public bool? TruncateArchiveEnabled
        {
            set
            {
                if (value == null)
                    return;

                foreach (var model in Models)
                    model.TruncateArchiveEnabled = value.Value;

                OnPropertyChanged(nameof(TruncateArchiveEnabled));
            }
        }

        public ushort? MaxArchiveDays
        {
            set
            {
                if (value == null)
                    return;

                foreach (var model in Models)
                    model.MaxArchiveDays = value.Value;

                OnPropertyChanged(nameof(MaxArchiveDays));
            }
        }

        /// <summary>
        /// Returns false as soon as any model fails either check, testing MaxDays before
        /// MaxArchiveDays; with no models it returns true.
        /// </summary>
        public override bool Validate()
        {
            foreach (var model in Models)
            {
                if (!model.IsMaxDaysValid())
                    return false;

                if (!model.IsMaxArchiveDaysValid())
                    return false;
            }

            return true;
        }
    }
}
