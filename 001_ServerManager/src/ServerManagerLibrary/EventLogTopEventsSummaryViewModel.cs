/*
 * Loads the top event sources for a log over a date range and shows each one as a
 * SourceIdentifierViewModel scaled against the highest count. RefreshAsync fetches the summary and
 * assigns Model, whose setter rebuilds ItemVMs. The summary is disposed together with this view
 * model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    public class EventLogTopEventsSummaryViewModel : BaseCollectionViewModel<SourceIdentifierViewModel>
    {
        private TopEventsSummary model;
        #region Properties
        /// <summary>
        /// EditCommand
        /// </summary>
        public ICommand EditCommand
        {
            get { return null; }
        }
        #endregion

        #region Constructors

        public EventLogTopEventsSummaryViewModel()
        {
        }
        #endregion

        #region Methods

        public override void Dispose()
        {
            base.Dispose();
            // This view model owns the summary it holds and disposes it along with itself.
            model?.Dispose();
            model = null;
        }

        public async Task RefreshAsync(LogRepositoryLogModel model, DateRangeTypes dateRangeType)
        {
            // Overlapping refresh calls are dropped, not queued.
            if (IsWaitingForResult) return;

            IsWaitingForResult = true;
            try
            {
                Model = await MainViewModel.Instance.GetEventLogTopEventsSummary(model, dateRangeType, null);
            }
            catch (System.Exception ex)
            {
                // Failures are reported through Error rather than thrown, and the previous summary
                // stays in place.
                Error = ex.Message;
            }
            finally
            {
                IsWaitingForResult = false;
            }
        }

        /// <summary>
        /// Title
        /// </summary>
        public string Title
        {
            get { return Resources.EVENT_LOG_TOP_EVENTS_SUMMARY; }
        }

        /// <summary>
        /// Model
        /// </summary>
        public TopEventsSummary Model
        {
            get
            {
                return model;
            }
            set
            {
                model = value;

                // The value is stored before these checks, so a null summary or a missing ItemVMs
                // leaves the current items untouched.
                if(model == null)
                {
                    return;
                }

                if (ItemVMs == null)
                {
                    return;
                }

                var list = new List<SourceIdentifierViewModel>();
                // With no sources, the empty list still goes to ReplaceRange, which clears the
                // shown items.
                if (model.SourceIdentifiers.Count > 0)
                {
                    // The maximum is taken only when the list is non-empty: for counts 12, 7 and
                    // 3, each item gets max 12.
                    var max = model.SourceIdentifiers.Max((i) => i.Count);
                    foreach (var item in model.SourceIdentifiers)
                    {
                        list.Add(new SourceIdentifierViewModel(item, max));
                    }
                }
                ItemVMs.ReplaceRange(list);
            }
        }
        #endregion
    }//End of class
}
