/*
 * View model for one event-log row that wraps a CBEventLogEntry. It exposes the model's level,
 * source, user, category and event ID as read-only values, adds a numeric level sort key and
 * derives a duplicate count from its Duplicates list. For the security log it replaces the base
 * context menu with filter, template, report and copy items.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Timers;
using EvriVio;

namespace ServerManagerLibrary
{
    public class EventLogEntryViewModel : BaseEntryViewModel<EvriVio.CBEventLogEntry>
    {
        /// <summary>
        /// A null value means the row is not a group representative, and DuplicateCount then
        /// reports 0.
        /// </summary>
        public List<EventLogEntryViewModel> Duplicates;

        public EventLogEntryViewModel(IBaseLogEntryCollectionDetailViewModel parentVM, CBEventLogEntry model) : base(
            parentVM, model)
        {
        }

        public EvriVio.EventLogEntryType Level => Model.Level;

        public string DisplayLevel => Model.Level.ToCurrentCultureString();

        public string Source => Model.Source;

        public string User => Model.User;

        /// <summary>
        /// Maps Information through FailureAudit to 0 through 4. Any other level gets 100, so in an
        /// ascending sort unknown levels come after all known ones.
        /// </summary>
        public int SortedLevel
        {
            get
            {
                switch (Model.Level)
                {
                    case EvriVio.EventLogEntryType.Information:
                        return 0;
                    case EvriVio.EventLogEntryType.Warning:
                        return 1;
                    case EvriVio.EventLogEntryType.Error:
                        return 2;
                    case EvriVio.EventLogEntryType.SuccessAudit:
                        return 3;
                    case EvriVio.EventLogEntryType.FailureAudit:
                        return 4;
                    default:
                        return 100;
                }
            }
        }

        public string Category => Model.Category;

        public int EventId => Model.EventId;

        public string ImageStyle => Model.Level.ImageStyle();


        public virtual int DuplicateCount
        {
            get
            {
                if (Duplicates == null) return 0;
                return Duplicates.Count;
            }
        }

        /// <summary>
        /// Only rows whose Log equals the security event log resource get this menu, and all other
        /// rows use the base menu. The collection is rebuilt on every read, and Copy reuses the
        /// parent's CopyCommand.
        /// </summary>
        public override ObservableCollection<MenuItemModel> MenuItemVMs
        {
            get
            {
                if (Log != I18NResources.EVENT_LOG_SECURITY) return base.MenuItemVMs;
                return new ObservableCollection<MenuItemModel>
                {
                    new MenuItemModel(Resources.FILTER_SELECTED_ENTRIES_TITLE, "VectorFilterMenuItemStyle",
                        new Command(Filter)),
                    new MenuItemModel(Resources.MENU_ITEM_NEW_SECURITY_EVENT_LOG_MONITOR_TEMPLATE,
                        "TemplateTreeNodeStyle", new Command(NewSecurityEventLogTemplate)),
                    new MenuItemModel(Resources.MENU_ITEM_NEW_SECURITY_EVENT_LOG_REPORT, "ReportTreeNodeStyle",
                        new Command(NewSecurityEventLogReport)),
                    null,
                    new MenuItemModel(Resources.MENU_ITEM_COPY, "VectorCopyMenuItemStyle", parentVM.CopyCommand,
                        Resources.MENU_ITEM_COPY_SHORTCUT)
                };
            }
        }

        /// <summary>
        /// Passes this entry's Message to the shared MainViewModel instance to start a new security
        /// event log monitor template.
        /// </summary>
        private void NewSecurityEventLogTemplate(object sender)
        {
            MainViewModel.Instance.NewSecurityEventLogMonitorTemplate(Message);
        }

        private void NewSecurityEventLogReport(object sender)
        {
            // Passes this entry's Message to the shared MainViewModel instance to start a new
            // security event log monitor report.
            MainViewModel.Instance.NewSecurityEventLogMonitorReport(Message);
        }
    }
}
