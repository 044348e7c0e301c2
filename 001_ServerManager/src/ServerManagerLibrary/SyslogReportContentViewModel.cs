/*
 * Presents a report's syslog output as a paged, flaggable table. Pages are fetched by
 * ReadLogEntries through MainViewModel.GetReportContent for the bound report. The first page is
 * requested once InitializationComplete runs, and Edit opens the report's own document. Paging
 * settings are copied from the log viewer options at construction.
 */
using System.Windows.Input;
using XPlatformShared;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public class SyslogReportContentViewModel : BaseSyslogTableDocViewModel, IReportContentViewModel
    {
        #region VM

        public ReportViewModel ReportVM { get; private set; }

        #endregion VM

        #region ExploreCommand

        /// <summary>
        /// Explore is unsupported here: there is no command, and Initialize clears IsExploreable.
        /// </summary>
        public ICommand ExploreCommand { get { return null; } }

        #endregion ExploreCommand

        #region EditCommand

        /// <summary>
        /// A new Command wrapper is built on each read.
        /// </summary>
        public ICommand EditCommand { get { return new Command( Edit ); } }

        #endregion EditCommand

        #region Constructors

        public SyslogReportContentViewModel( ReportViewModel vm )
            : base( new LogViewerOptionsViewModel( LogTypes.Syslog ) )
        {
            Initialize( vm );
        }

        public SyslogReportContentViewModel( LogViewerOptionsViewModel optionsVM, ReportViewModel vm )
            : base( optionsVM )
        {
            Initialize( vm );
        }

        void Initialize( ReportViewModel vm )
        {
            ReportVM = vm;

            IsExploreable = false;
            IsEditable = true;

            // Page type, page size and name are copied once from OptionsVM and the report, which
            // the base constructor has set up by now. The page size comes from the days-per-page
            // setting.
            PageCollectionVM.PageType = OptionsVM.PageType;
            PageCollectionVM.PageSize = OptionsVM.DaysPerPage;
            PageCollectionVM.Name = vm.Name;

            Title = DetailTitle;
        }

        public override void InitializationComplete()
        {
            base.InitializationComplete();
            // Starts loading the first page without awaiting it, so initialization returns before
            // any data arrives.
            FirstPage().FireAndForget();
        }

        #endregion Constructors

        #region Id

        public override uint Id { get { return ReportVM.Id; } }

        #endregion Id

        #region DetailTitle

        public string DetailTitle { get { return string.Format( "{0} - {1}", ReportVM.Name, Resources.REPORT_CONTENT_TITLE ); } }

        #endregion DetailTitle

        #region DetailSubTitle

        public string DetailSubTitle { get { return ReportVM.DetailSubTitle; } }

        #endregion DetailSubTitle

        protected override async System.Threading.Tasks.Task<TableReadResponse> ReadLogEntries( ReaderParams readerParams )
        {
            return await MainViewModel.Instance.GetReportContent( ReportVM, OnProgress, readerParams );
        }

        void Edit( object sender )
        {
            MainViewModel.Instance.ViewDoc( ReportVM );
        }

        #region Flag

        /// <summary>
        /// All three flag actions pass the syslog log type to the base Flag helper and differ only
        /// in flag type.
        /// </summary>
        public override System.Threading.Tasks.Task Flag()
        {
            return Flag( LogTypes.Syslog, FlagTypes.Flag );
        }

        public override System.Threading.Tasks.Task FlagComplete()
        {
            return Flag( LogTypes.Syslog, FlagTypes.FlagComplete );
        }

        public override System.Threading.Tasks.Task FlagClear()
        {
            return Flag( LogTypes.Syslog, FlagTypes.FlagClear );
        }

        #endregion Flag
    }
}
