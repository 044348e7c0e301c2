/*
 * Shows the content of a text log report as a paged table for one report view model. After
 * initialization it starts loading the first page. Entries are read through
 * MainViewModel.GetReportContent, which reports progress. Edit opens the report itself, Download
 * queues a log download and then tells the user, and the flag methods pass the text-log type with
 * a flag kind to the base Flag.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using XPlatformShared.Data;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary
{
	public class TextLogReportContentViewModel : BaseTextLogTableDocViewModel, IReportContentViewModel
	{
		#region object model
		public ReportViewModel ReportVM { get; private set; }
		#endregion

		#region command model
		/// <summary>
		/// This view offers no data or explore action.
		/// </summary>
		public ICommand DataCommand { get { return null; } }
		public ICommand ExploreCommand { get { return null; } }
		public ICommand DownloadCommand { get { return new AsyncCommand(Download); } }
		public ICommand EditCommand { get { return new Command(Edit); } }
		#endregion

		#region ctors
		public TextLogReportContentViewModel(ReportViewModel vm) : base(new TextLogViewerOptionsViewModel())
		{
			this.ReportVM = vm;
			this.IsEditable = true;
			// Each page holds one entry.
			PageCollectionVM.PageSize = 1;
			PageCollectionVM.Name = vm.Name;
			// DetailTitle is built from ReportVM, so it must be assigned first.
			Title = DetailTitle;
		}
		#endregion

		#region Delayed Initialization of instances
		public override void InitializationComplete()
		{
			base.InitializationComplete();

			// fire and forget is okay here because we cannot do anything with failures
			FirstPage().FireAndForget();
		}
		#endregion

		#region base class overrides
		public override uint Id { get { return ReportVM.Id; } }
		public string DetailTitle { get { return ReportVM.Name + " - " + Resources.REPORT_CONTENT_TITLE; } }
		public string DetailSubTitle { get { return ReportVM.DetailSubTitle; } }
		protected override async Task<TableReadResponse> ReadLogEntries(TextLogReaderParams readerParams)
		{
			return await MainViewModel.Instance.GetReportContent(ReportVM, OnProgress, readerParams);
		}
		#endregion

		#region internal commands
		void Edit(object sender)
		{
			MainViewModel.Instance.ViewDoc(ReportVM);
		}

		/// <summary>
		/// The information message appears only after DownloadLog finishes without throwing.
		/// </summary>
		async Task Download()
		{
			await MainViewModel.Instance.DownloadLog(ReportVM, OnProgress);
			Commands.DisplayInformation(Resources.REPORT_EVENT_LOG_DOWNLOAD_QUEUED);
		}

		#endregion

		#region flag methods
		public override Task Flag()
		{
			return Flag(LogTypes.TextLog, FlagTypes.PartialFlag);
		}
		public override Task FlagComplete()
		{
			return Flag(LogTypes.TextLog, FlagTypes.Complete);
		}
		public override Task FlagClear()
		{
			return Flag(LogTypes.TextLog, FlagTypes.Clear);
		}
		#endregion
	}
}
