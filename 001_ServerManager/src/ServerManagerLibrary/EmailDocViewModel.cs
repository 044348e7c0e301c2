/*
 * Emails report content or a data table as a document. Each constructor stores one source pair: a
 * report with table content, a report with summary content, or a data table with a page
 * collection. It then builds a new email action model, its view model and a verbose log view
 * model. Send validates the action, clears the log and calls MainViewModel.Instance.EmailAsync for
 * each pair whose fields are both set. It then shows a completion message, waits three seconds and
 * closes the document.
 */
using System;
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
	public class EmailDocViewModel : DocumentViewModel
	{
		public BaseVerboseViewModel VerboseVM { get; private set; }

		public EmailActionViewModel ActionVM { get; private set; }

		ReportModel report;
		TableReportContentModel tcm;
		SummaryReportContentModel scm;
		XPlatformShared.Data.DataTableEx dt;
		PageCollectionModel pcm;

		ActionModel actionModel;
		EmailActionModel emailActionModel;

		public string ImageLargeStyle => "EmailDocStyle";

		public string DetailTitle => Resources.EMAIL;

		public string DetailSubTitle
		{
			get
			{
				// A report takes precedence over a page collection; with neither set, the subtitle
				// is null.
				if (report != null)
				{
					return String.Format("{0} | {1}", Resources.REPORT, report);
				}
				if (pcm != null)
				{
					return pcm.Name;
				}

				return null;
			}
		}

		public IAsyncCommand SendCommand => new AsyncCommand(Send);

		public EmailDocViewModel(ReportModel report, TableReportContentModel content)
		{
			this.report = report;
			this.tcm = content;

			Text = String.Format("{0} | {1}", Resources.EMAIL, report);

			actionModel = new ActionModel(ActionTypes.Email);
			// The as cast yields null if the type model is not an EmailActionModel, and that null
			// is passed on to the view model.
			emailActionModel = (actionModel.TypeModel as EmailActionModel);
			ActionVM = new EmailActionViewModel(actionModel, emailActionModel);
			ActionVM.InitializationComplete();

			VerboseVM = new BaseVerboseViewModel();
		}

		public EmailDocViewModel(XPlatformShared.Data.DataTableEx dt, PageCollectionModel pcm)
		{
			this.dt = dt;
			this.pcm = pcm;

			Text = Resources.EMAIL + " | " + dt.TableName;

			actionModel = new ActionModel(ActionTypes.Email);
			emailActionModel = (actionModel.TypeModel as EmailActionModel);
			ActionVM = new EmailActionViewModel(actionModel, emailActionModel);
			ActionVM.InitializationComplete();

			VerboseVM = new BaseVerboseViewModel();
		}

		public EmailDocViewModel(ReportModel report, SummaryReportContentModel scm)
		{
			this.report = report;
			this.scm = scm;

			Text = String.Format("{0} | {1}", Resources.EMAIL, report);

			actionModel = new ActionModel(ActionTypes.Email);
			emailActionModel = (actionModel.TypeModel as EmailActionModel);
			ActionVM = new EmailActionViewModel(actionModel, emailActionModel);
			ActionVM.InitializationComplete();

			VerboseVM = new BaseVerboseViewModel();
		}

		public override void Dispose()
		{
			VerboseVM?.Dispose();

			base.Dispose();
		}
		public async Task Send()
		{
			// A second Send while one is pending returns at once without sending.
			if (IsWaitingForResult)
			{
				return;
			}

			// Validation runs before the flag is set, so a validation exception leaves
			// IsWaitingForResult untouched.
			if (!ActionVM.Validate())
			{
				throw new Exception(Resources.VALIDATION_ERRORS);
			}

			IsWaitingForResult = true;

			try
			{
				VerboseVM.Clear(this);

				// Each pair is checked on its own. Each constructor sets exactly one pair, so one
				// EmailAsync call runs.
				if (report != null && tcm != null)
				{
					await MainViewModel.Instance.EmailAsync(report, tcm, actionModel, VerboseVM.OnProgress);
				}
				if (report != null && scm != null)
				{
					await MainViewModel.Instance.EmailAsync(report, scm, actionModel, VerboseVM.OnProgress);
				}
				if (dt != null && pcm != null)
				{
					await MainViewModel.Instance.EmailAsync(dt, pcm, actionModel, VerboseVM.OnProgress);
				}

				Commands.DisplayInformation(Resources.EXECUTABLE_COMPLETE);
				// The document stays open for 3000 ms after the message. IsWaitingForResult stays
				// true through the delay, so Send cannot run again.
				await Task.Delay(3000);
				MainViewModel.Instance.CloseDocumentView(this);
			}
			finally
			{
				// The flag is cleared even when an email call throws.
				IsWaitingForResult = false;
			}
		}
	}
}
