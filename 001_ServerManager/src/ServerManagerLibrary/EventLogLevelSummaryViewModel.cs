/*
 * Loads per-level event counts for a log and turns them into five chart items that share one
 * maximum, so the bars are drawn on a common scale. RefreshAsync fetches the counts through the
 * main view model and hands the result to the Model setter, which rebuilds Items.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    public class EventLogLevelSummaryViewModel : BaseViewModel
    {
        #region Members
        private EventLogLevelSummary model;
        #endregion

        #region Properties

        /// <summary>
        /// EditCommand
        /// </summary>
        public ICommand EditCommand
        {
            get { return null; }
        }

        /// <summary>
        /// Starts non-null so the Model setter can replace its contents; Dispose clears it and then
        /// sets it to null.
        /// </summary>
        public MyObservableCollection<LevelColumnnChartItemViewModel> Items { get; private set; } = new MyObservableCollection<LevelColumnnChartItemViewModel>();
        #endregion

        #region Constructors

        public EventLogLevelSummaryViewModel()
        {

        }
        #endregion

        #region Methods

        public override void Dispose()
        {
            base.Dispose();
            model = null;
            Items?.Clear();
            Items = null;
        }

        public async Task RefreshAsync(LogRepositoryLogModel model)
        {
            // A refresh requested while another is in progress returns at once and is not queued.
            if (IsWaitingForResult) return;

            IsWaitingForResult = true;
            try
            {
                Model = await MainViewModel.Instance.GetEventLogLevelSummary(model);
            }
            catch (System.Exception ex)
            {
                // Failures are surfaced through Error rather than thrown, and the previous Model
                // is kept.
                Error = ex.Message;
            }
            finally
            {
                // Reset in finally so that a failed fetch does not block later refreshes.
                IsWaitingForResult = false;
            }
        }

        /// <summary>
        /// Title
        /// </summary>
        public string Title
        {
            get { return Resources.LEVEL_SUMMARY_TITLE; }
        }

        /// <summary>
        /// Model
        /// </summary>
        public EventLogLevelSummary Model
        {
            get
            {
                return model;
            }
            set
            {
                model = value;
                // The largest of the five counts is the shared maximum: with counts 10, 40, 5, 0
                // and 0, every item gets max 40.
                var max = new[] { model.Info, model.Warning, model.Error, model.SuccessAudit, model.FailureAudit }.Max();
                // ReplaceRange swaps in all five items in the fixed order Information, Warning,
                // Error, SuccessAudit, FailureAudit.
                Items.ReplaceRange(new[] {
                    new LevelColumnnChartItemViewModel(EvriVio.EventLogEntryType.Information, model.Info, max),
                    new LevelColumnnChartItemViewModel(EvriVio.EventLogEntryType.Warning, model.Warning,max),
                    new LevelColumnnChartItemViewModel(EvriVio.EventLogEntryType.Error, model.Error, max),
                    new LevelColumnnChartItemViewModel(EvriVio.EventLogEntryType.SuccessAudit, model.SuccessAudit, max),
                    new LevelColumnnChartItemViewModel(EvriVio.EventLogEntryType.FailureAudit, model.FailureAudit, max)
                });

            }
        }
        #endregion
    }//End of class
}
