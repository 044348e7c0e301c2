/*
 * Shows a report's content as a table of SNMP traps, one entry per page. Each page is read through
 * MainViewModel.GetReportContent, with progress reported to OnProgress. The first page load starts
 * after initialization without being awaited. The three flag commands mark entries with the
 * SnmpTrap log type and one of Critical, Ok or Clear.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using XPlatformShared.Data;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary
{
    public class SnmpTrapReportContentViewModel : BaseSnmpTrapTableDocViewModel, IReportContentViewModel
    {
        public ReportViewModel ReportVM { get; private set; }

        /// <summary>
        /// Exploring is off here, matching IsExploreable set to false in the constructor.
        /// </summary>
        public ICommand ExploreCommand => null;
        public ICommand EditCommand => new Command(Edit);

        public SnmpTrapReportContentViewModel(ReportViewModel vm) : base(new SnmpTrapViewerOptionsViewModel())
        {
            ReportVM = vm;
            IsExploreable = false;
            IsEditable = true;
            PageCollectionVM.PageSize = 1;
            PageCollectionVM.Name = vm.Name;
            // Title is copied once from DetailTitle here, while DetailTitle itself is recomputed
            // on each read.
            Title = DetailTitle;
        }

        public override void InitializationComplete()
        {
            base.InitializationComplete();
            // The first page is requested without awaiting it, so this method returns before the
            // data arrives.
            FirstPage().FireAndForget();
        }
        /// <summary>
        /// The document takes its Id from the report, not from its own state.
        /// </summary>
        public override uint Id => ReportVM.Id;
        public string DetailTitle => ReportVM.Name + " - " + Resources.REPORT_CONTENT_TITLE;
        public string DetailSubTitle => ReportVM.DetailSubTitle;

        protected override async Task<TableReadResponse> ReadLogEntries(SnmpTrapReaderParams readerParams)
        {
            return await MainViewModel.Instance.GetReportContent(ReportVM, OnProgress, readerParams);
        }

        #region Commands
        private void Edit(object sender)
        {
            MainViewModel.Instance.ViewDoc(ReportVM);
        }
        #endregion

        public override Task Flag()
        {
            return Flag(LogTypes.SnmpTrap, FlagTypes.Critical);
        }

        public override Task FlagComplete()
        {
            return Flag(LogTypes.SnmpTrap, FlagTypes.Ok);
        }

        public override Task FlagClear()
        {
            return Flag(LogTypes.SnmpTrap, FlagTypes.Clear);
        }
    }
}
