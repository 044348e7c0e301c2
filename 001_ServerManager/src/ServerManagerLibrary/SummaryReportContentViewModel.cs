/*
 * Loads a summary report's content from the server and turns its groups into item view models for
 * display. RefreshAsync runs once when initialization completes and again from the refresh
 * command. It clears earlier items, copies the stored report model when the report is not new, and
 * fetches the content while posting progress messages as log entries. It then builds per-host or
 * per-template groups according to GroupBy and collects their hosts into the table header.
 * IsWaitingForResult blocks overlapping refreshes and tells Close whether a pending request needs
 * cancelling.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Generic;

using I18NPortable;

using XPlatformShared;
using XPlatformShared.Data;
using XPlatformShared.Protocols;
namespace ServerManagerLibrary
{
	public class SummaryReportContentViewModel : DocumentViewModel, IReportContentViewModel, ISaveAs
	{
		public ReportViewModel VM { get; private set; }
		public SummaryReportContentModel Model { get; private set; }
		public SummaryReportModel TypeModel { get; private set; }

		public ReportModel ReportModel { get { return VM.Model; } }

		public HostsTableHeaderViewModel HostsTableHeaderVM { get; private set; } = new HostsTableHeaderViewModel();


		
		/// <summary>
		/// Each getter builds a new command object on every access.
		/// </summary>
		public ICommand PropertiesCommand { get { return new Command(Properties); } }
		public ICommand RefreshCommand { get { return new AsyncCommand(RefreshAsync); } }
		public ICommand SaveAsCommand { get { return new Command(SaveAs); } }
		public ICommand EmailCommand { get { return new Command(Email); } }


		public MyObservableCollection<BaseViewModel> ItemVMs { get; set; } = new MyObservableCollection<BaseViewModel>();
		public ObservableCollection<MetaDataRow> MetaData { get; private set; } = new ObservableCollection<MetaDataRow>();
		public ObservableCollection<ServerLogEntryViewModel> OutputEntries { get; set; } = new ObservableCollection<ServerLogEntryViewModel>();

		public string SaveAsTitle { get { return Resources.SAVE_AS_TITLE; } }
		public string SaveAsFilter { get { return I18NResources.SELECT_FILENAME_FILTER_OUTPUT; } }
		public string HostsLabel { get { return Resources.HOSTS; } }


		/// <summary>
		/// Evaluated on each read, so callers get a fresh list of the entries selected at that
		/// moment.
		/// </summary>
		public List<ServerLogEntryViewModel> SelectedServerLogEntryVMs { get { return OutputEntries.Where(i => i.IsSelected).ToList(); } }


		public SummaryReportContentViewModel(ReportViewModel vm)
		{
			VM = vm;
			Title = DetailTitle;
			// Read again in RefreshAsync after the stored model is copied, since GroupBy comes
			// from this object.
			TypeModel = VM.Model.TypeModel as SummaryReportModel;
		}

		~SummaryReportContentViewModel()
		{
		}


		public override void Dispose()
		{
			base.Dispose();

			Clear();
		}
		public override void InitializationComplete()
		{
			// Guarded so that repeated completion calls do not start another load.
			if (!Initialized)
			{
				base.InitializationComplete();
				
				RefreshAsync().FireAndForget();
			}
		}
		public override void Close()
		{
			base.Close();
			// Cancels only while a fetch is in flight, identified by the report's id.
			if (IsWaitingForResult)
				MainViewModel.Instance.ManualCancel(VM.Id).FireAndForget();
		}

		public override UInt32 Id { get { return VM.Id; } }
		public string DetailTitle { get { return VM.Name + " - " + Resources.REPORT_CONTENT_TITLE; } }
		public string DetailSubTitle { get { return VM.DetailSubTitle; } }

		public string ImageLargeStyle { get { return "ReportDocumentStyle"; } }

		private void Clear()
		{
			HostsTableHeaderVM.Clear();
			// The disposed items stay in ItemVMs until a grouping method replaces the whole range.
			foreach(var ivm in ItemVMs)
				ivm?.Dispose();
			OutputEntries.Clear(); 
		}

		private void Properties(object sender)
		{
			try
			{
				MainViewModel.Instance.ViewDoc(VM);
			}
			catch (Exception ex)
			{
				Commands.DisplayException(ex);
			}
		}


		public async Task RefreshAsync()
		{
			// Re-entrancy guard: a second call while a fetch is pending returns at once rather
			// than queuing.
			if (IsWaitingForResult) return;
			IsWaitingForResult = true;

			try
			{
				Clear();

				// For a saved report, the current stored copy is pulled first, so the fetch, the
				// grouping and the title use it.
				if (!ReportModel.IsNew)
				{
					var model = MainViewModel.Instance.ReportVMs.GetObjectModel(Id);
					if (model != null)
					{
						VM.Model.Copy(model);
						TypeModel = VM.Model.TypeModel as SummaryReportModel;
						Title = DetailTitle;
						NotifyPropertyChanged(nameof(Title));
						NotifyPropertyChanged(nameof(DetailTitle));
					}
				}

				// OnProgress receives messages while this await is pending.
				Model = await MainViewModel.Instance.GetReportContent<SummaryReportContentModel>(VM.Model, "ViewSummaryReport", OnProgress, null);
				switch (TypeModel.GroupBy)
				{
					case SummaryReportGroupByTypes.Host:
						RefreshGroupedByHost();
						break;
					case SummaryReportGroupByTypes.Template:
						RefreshGroupedByTemplate();
						break;
					case SummaryReportGroupByTypes.TemplateType:
						RefreshGroupedByTemplateType();
						break;
				}
			}
			finally
			{
				HostsTableHeaderVM.Refesh();
				MetaData.Clear();
				MetaData.Add(new MetaDataRow(Resources.NUMBER_OF_HOSTS, HostsTableHeaderVM.Count));
				IsWaitingForResult = false;
			}
		}

		private void RefreshGroupedByHost()
		{
			var list = new List<BaseViewModel>();
			foreach(var group in Model.GroupModels)
			{
				// Failures are caught per group, so one bad group is dropped while the rest are
				// still shown; groups whose host is not found are skipped.
				try
				{
					var host = MainViewModel.Instance.HostVMs.GetObjectModel(group.ObjectId);
					if (host == null)
						continue;

					HostsTableHeaderVM.Add(host);

					var vm = new GenericHostSummaryReportGroupViewModel(ReportModel, host, group);
					list.Add(vm);
				}
				catch (Exception) {}
			}
			ItemVMs.ReplaceRange(list);
		}
		private void RefreshGroupedByTemplate()
		{
			var list = new List<BaseViewModel>();
			foreach (var group in Model.GroupModels)
			{
				try
				{
					var template = MainViewModel.Instance.TemplateVMs.GetObjectModel(group.ObjectId);
					if (template == null)
						continue;

					// Hosts come from each row's HostId property, and unknown ids are ignored; a
					// failed cast drops the whole group in the catch below.
					foreach (DataRowEx drx in group.DataTable.Rows)
					{
						uint hostId = (UInt32)drx.GetExtendedProperty("HostId");
						var host = MainViewModel.Instance.HostVMs.GetObjectModel(hostId);
						if (host != null)
							HostsTableHeaderVM.Add(host);
					}
					var vm = new GenericTemplateSummaryReportGroupViewModel(ReportModel, template, group);
					list.Add(vm);
				}
				catch (Exception) {}
			}
			ItemVMs.ReplaceRange(list);
		}

		private void RefreshGroupedByTemplateType()
		{
			var list = new List<BaseViewModel>();
			foreach (var group in Model.GroupModels)
			{
				try
				{
					// Empty groups are skipped, because the template id is read from the first
					// row.
					if (group.DataTable.Rows.Count > 0)
					{
						UInt32 templateId = (UInt32)((IEnumerable<DataRowEx>)group.DataTable.Rows).First().GetExtendedProperty("TemplateId");
						var template = MainViewModel.Instance.TemplateVMs.GetObjectModel(templateId);
						// If the first row's template is unknown, the whole group is skipped,
						// whatever the other rows hold.
						if (template == null)
							continue;

						foreach (DataRowEx drx in group.DataTable.Rows)
						{
							uint hostId = (UInt32)drx.GetExtendedProperty("HostId");
							var host = MainViewModel.Instance.HostVMs.GetObjectModel(hostId);
							if (host != null)
								HostsTableHeaderVM.Add(host);
						}
						// Built from the template's display type and type rather than the template
						// itself, so each group stands for a template type.
						var vm = new GenericTemplateSummaryReportGroupViewModel(ReportModel, template.TypeModel.DisplayType, template.Type, group);
						list.Add(vm);
					}
				}
				catch (Exception) { }
			}
			ItemVMs.ReplaceRange(list);
		}


		public void SaveAs(object sender)
		{
			Commands.SaveAs(this);
		}
		/// <summary>
		/// The sender overload goes through Commands.SaveAs with this object; this overload passes
		/// the file name to the main view model and returns its integer result.
		/// </summary>
		public Task<int> SaveAs(string fileName)
		{
			return MainViewModel.Instance.SaveAs(this, fileName);
		}

		public void Email(object sender)
		{
			Email();
		}
		public void Email()
		{
			MainViewModel.Instance.ViewEmailDoc(ReportModel, Model);
		}


		private void OnProgress(Int32 commandId, Level level, string message, Int32 progress)
		{
			// Progress callbacks are posted to the main context, so OutputEntries is changed there
			// rather than on the calling thread.
			MainViewModel.Instance.Context.Post(x =>
			{
				ServerLogEntryViewModel vm = new ServerLogEntryViewModel(level, message);
				OutputEntries.Add(vm);

			}, null);
		}


	}
}
