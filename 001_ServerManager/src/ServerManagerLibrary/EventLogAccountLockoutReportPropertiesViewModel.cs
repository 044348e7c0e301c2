/*
 * Options tab for event-log account lockout reports, with its own help topic. ShowAll and
 * ShowCurrent are two views of one model flag, and ShowCurrent is the negation of ShowAll. Each
 * setter therefore writes ShowAll on every model and raises notifications for both properties.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ServerManagerLibrary
{
    public class EventLogAccountLockoutReportPropertiesViewModel : BaseReportProperitesTabItemViewModel<EventLogAccountLockoutReportModel>, IDataErrorInfo
    {
        public override string HelpTopic { get => "Report Account Lockout"; }

        #region Constructors
        
        public EventLogAccountLockoutReportPropertiesViewModel(ReportPropertiesDocViewModel parentVM, List<ReportModel> reportModels, List<EventLogAccountLockoutReportModel> models): 
            base(Resources.OPTIONS, parentVM, reportModels, models)
        {}

        #endregion Constructors
        #region Properties

        public bool? ShowAll 
        {
            get
            {
                // Stays null until the first model is seen, then returns null at the first model
                // that disagrees, so an empty or mixed set reads as null; for example, models with
                // ShowAll true and false give null.
                bool? result = null;
                foreach (EventLogAccountLockoutReportModel model in Models)
                {
                    if (result == null)
                    {
                        result = model.ShowAll;
                    }
                    else if (result.Value != model.ShowAll)
                    {
                        return null;
                    }
                }
                return result;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                foreach (EventLogAccountLockoutReportModel model in Models)
                {
                    model.ShowAll = value.Value;
                }
                OnPropertyChanged("ShowAll");
                NotifyPropertyChanged("ShowCurrent");
            }
        }

        public bool? ShowCurrent 
        {
            get
            {
                bool? all = ShowAll;
                // A mixed set gives null here too, so both options show as undetermined together.
                return all == null ? (bool?)null : !all.Value;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                foreach (EventLogAccountLockoutReportModel model in Models)
                {
                    model.ShowAll = !value.Value;
                }
                OnPropertyChanged("ShowCurrent");
                NotifyPropertyChanged("ShowAll");
            }
        }
        #endregion Properties
    }
}
