/*
 * Option model for the event-log viewer, holding five level flags that all start true. Each setter
 * raises OnPropertyChanged only when the value actually changes. The constructor turns on
 * days-per-page paging and creates a filter selector for the security log type.
 * BaseEventLogTableDocViewModel copies these flags once when it is constructed.
 */
using System.ComponentModel.DataAnnotations;
using EvriVio;

namespace ServerManagerLibrary
{
    public class EventLogViewerOptionsViewModel : BaseLogViewerOptionsViewModel
    {
        #region Fields

        /// <summary>
        /// With every flag true, a new viewer shows all levels, and IsFilterApplied stays false
        /// until a text filter is set or a level is turned off.
        /// </summary>
        private bool information = true;
        private bool warning = true;
        private bool critical = true;

        private bool successAudit = true;

        private bool failureAudit = true;

        #endregion

        #region Constructors

        public EventLogViewerOptionsViewModel()
        {
            // Selects paging by days, the mode whose navigation works in page numbers.
            IsDaysPerPage = true;
            SelectFilterVM = new SelectFilterViewModel(this, LogTypes.Security);
        }

        #endregion
        #region Properties

        public bool Information
        {
            get => information;

            set
            {
                if (information != value)
                {
                    information = value;
                    OnPropertyChanged("Information");
                }
            }
        }

        public bool Warning
        {
            get => warning;

            set
            {
                if (warning != value)
                {
                    warning = value;
                    OnPropertyChanged("Warning");
                }
            }
        }

        /// <summary>
        /// The table view model copies this flag into its error toggle.
        /// </summary>
        public bool Critical
        {
            get => critical;

            set
            {
                if (critical != value)
                {
                    critical = value;
                    OnPropertyChanged("Critical");
                }
            }
        }

        public bool SuccessAudit
        {
            get => successAudit;

            set
            {
                if (successAudit != value)
                {
                    successAudit = value;
                    OnPropertyChanged("SuccessAudit");
                }
            }
        }

        public bool FailureAudit
        {
            get => failureAudit;

            set
            {
                if (failureAudit != value)
                {
                    failureAudit = value;
                    OnPropertyChanged("FailureAudit");
                }
            }
        }
        #endregion
    }
}
