/*
 * Base for history tabs that fetch past results for the tab's monitor over a chosen date range and
 * pass them to the subclass. DateRangeId picks the range type and rebuilds a matching editor,
 * while InitializationComplete and UpdateCommand start a fetch. A one-slot semaphore lets only one
 * fetch run at a time. Fetched results are filtered to type T, thinned when there are more than
 * 100, and posted through the main view model's Context to the abstract Update, with exceptions
 * shown through DisplayException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary
{
	public abstract class BaseHistoryTabViewModel<T> :
		TabItemViewModel
		where T : ResultModel
	{
		protected DateCriteriaModel dateCriteriaModel = new DateCriteriaModel();
		protected readonly SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1, 1);
		protected abstract void Update(SResultModel[] srms);
		public PolymorphicType<DateRangeTypes>[] AvailableDateRangeTypes
		{
			get
			{
				return DateRangeHelper.AvailableDateRangeTypes;
			}
		}
		public BaseViewModel DateRangeVM { get; set; }
		public ICommand UpdateCommand
		{
			get
			{
				return new AsyncCommand(Update);
			}
		}

		protected BaseHistoryTabViewModel(IMonitorViewModel vm) :
			 base(Resources.TAB_HISTORY, vm)
		{
			DateRangeId = (int)DateRangeTypes.last_x_hours;
		}

		public override void Dispose()
		{
			semaphoreSlim?.Dispose();
			base.Dispose();
		}

		public override void InitializationComplete()
		{
			base.InitializationComplete();
			Update().FireAndForget();
		}

		public int DateRangeId
		{
			get
			{
				// The value is stored as a byte-sized enum, so assigned values are cut to a byte:
				// 256 is stored as 0.
				return (byte)dateCriteriaModel.Value;
			}
			set
			{
				if (DateRangeId != value)
				{
					dateCriteriaModel.Value =
						(DateRangeTypes)(byte)value;
					NotifyPropertyChanged("DateRangeId");
					InitializeDateCriteriaVM();
				}
			}
		}

		private void InitializeDateCriteriaVM()
		{
			// Custom and last-x-hours ranges get an editor seeded with defaults (the last day, or
			// the last 1 hour) when the criteria are not yet valid; any other type clears
			// DateRangeVM.
			switch (dateCriteriaModel.Value)
			{
				case DateRangeTypes.custom:

					var customDateRangeViewModel =
						new CustomDateRangeViewModel(dateCriteriaModel);

					if (!dateCriteriaModel.IsValid())
					{
						customDateRangeViewModel.UseAfter = true;
						customDateRangeViewModel.After = DateTime.Now.AddDays(-1);
						customDateRangeViewModel.UseBefore = false;
						customDateRangeViewModel.Before = DateTime.Now;
					}
					DateRangeVM = customDateRangeViewModel;
					break;
				case DateRangeTypes.last_x_hours:
					var lastXHoursViewModel =
						new LastXHoursViewModel(dateCriteriaModel);
					if (!dateCriteriaModel.IsValid())
					{
						lastXHoursViewModel.LastXHours = 1;
					}
					DateRangeVM = lastXHoursViewModel;
					break;
				default:
					DateRangeVM = null;
					break;
			}
			DateRangeVM?.InitializationComplete();
			NotifyPropertyChanged("DateRangeVM");
		}

		private async Task Update()
		{
			// While a fetch is already in progress, this call returns at once, so repeated clicks
			// are dropped rather than queued.
			if (semaphoreSlim.CurrentCount == 0)
			{
				return;
			}
			await semaphoreSlim.WaitAsync();
			try
			{
				IsWaitingForResult = true;
				var iKeyParameters = TabContent as IMonitorViewModel;
				if (iKeyParameters != null)
				{
					var results = await MainViewModel.Instance.GetHistoryRange(
						iKeyParameters,
						dateCriteriaModel);
					results =
						results.Where(
							i => i.ResultModel is T)
							.ToArray();

					// Keeps about 100 entries. z is a tenth of the count, and entry i is kept when
					// (i/z)^2 passes the next whole number. For 1000 results z is 100, so entries
					// 1, 100, 142, 174 and so on are kept, growing closer together toward the end.
					if (results.Length > 100)
					{
						var x = new List<SResultModel>();
						double last = 0;
						decimal z =
							new decimal(10) * decimal.Divide(results.Length,
							new decimal(100));
						for (var i = 1; i <= results.Length; i++)
						{
							var k =
								Math.Pow(
									Convert.ToDouble(
										decimal.Divide(i, z)),
										2);

							if (i == 1 || k - last >= 1)
							{
								x.Add(results[i - 1]);
								last = Math.Floor(k);
							}
						}
						results = x.ToArray();
					}

					MainViewModel.Instance.Context.Post((x) =>
					{
						try
						{
							Update(results);
						}
						catch (Exception ex)
						{
							Commands.DisplayException.Invoke(ex);
						}
					},
					null);
				}
			}
			finally
			{
				IsWaitingForResult = false;
				semaphoreSlim.Release();
			}
		}
	}
}
