/*
 * A dashboard tab view model that, once initialization completes, builds child view models for
 * service status, CPU and memory monitors, primary and archive data providers, UDP and TCP syslog
 * stats, SNMP trap stats, server info, disks and paths, then starts one background load that
 * fetches their data concurrently. Most fetchers poll in a loop every REFRESH_INTERVAL until the
 * shared cancellation token source is cancelled, while disks and paths load once. Deselecting,
 * closing, disposing or reconnecting cancels that source. Reconnecting waits until the load has
 * cleared its task array, then resets Initialized and re-runs initialization, which creates a new
 * source and new child view models.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using ServiceEx.Scripting;
using static ServiceEx.Scripting.TemplateTypes;
using ServiceEx;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
	public class DashboardGeneralTabViewModel : TabItemViewModel
	{
		#region Constructors

		public DashboardGeneralTabViewModel(DashboardDocViewModel vm) : base(Resources.DASHBOARD_GENERAL_TAB_LABEL, vm)
		{
		}

		~DashboardGeneralTabViewModel()
		{
		}

		/// <summary>
		/// Cancels before nulling the child view models so the polling loops wind down; the loops
		/// reach the view models through null checks, so a pass still in flight finds null rather
		/// than a disposed object.
		/// </summary>
		public override void Dispose()
		{
			cts?.Cancel();

			ServiceStatusVM?.Dispose();
			ServiceStatusVM = null;
			CpuMonitorContentVM?.Dispose();
			CpuMonitorContentVM = null;
			MemoryMonitorContentVM?.Dispose();
			MemoryMonitorContentVM = null;
			PrimaryDataProviderMetaDataVM?.Dispose();
			PrimaryDataProviderMetaDataVM = null;
			ArchiveDataProviderMetaDataVM?.Dispose();
			ArchiveDataProviderMetaDataVM = null;
			UdpSyslogServerStatsVM?.Dispose();
			UdpSyslogServerStatsVM = null;
			TcpSyslogServerStatsVM?.Dispose();
			TcpSyslogServerStatsVM = null;
			SnmpTrapServerStatsVM?.Dispose();
			SnmpTrapServerStatsVM = null;
			ServerInfoVM?.Dispose();
			ServerInfoVM = null;
			DisksVM?.Dispose();
			DisksVM = null;
			PathStatsVM?.Dispose();
			PathStatsVM = null;

			base.Dispose();
		}

		#endregion

		#region Properties

		public DashboardServiceStatusViewModel ServiceStatusVM { get; private set; }
		public DataTableCardViewModel ServerInfoVM { get; private set; }
		public CpuMonitorContentViewModel CpuMonitorContentVM { get; private set; }
		public MemoryMonitorContentViewModel MemoryMonitorContentVM { get; private set; }
		public DataProviderMetaDataViewModel PrimaryDataProviderMetaDataVM { get; private set; }
		public DataProviderMetaDataViewModel ArchiveDataProviderMetaDataVM { get; private set; }
		public SyslogServerStatsViewModel UdpSyslogServerStatsVM { get; private set; }
		public SyslogServerStatsViewModel TcpSyslogServerStatsVM { get; private set; }
		public SnmpTrapServerStatsViewModel SnmpTrapServerStatsVM { get; private set; }
		public DataTableViewModel DisksVM { get; private set; }
		public DataTableCardViewModel PathStatsVM { get; private set; }

		#endregion

		#region Overrides

		public override void InitializationComplete()
		{
			// The guard keeps repeated calls from rebuilding everything; OnReconnectedAsync clears
			// Initialized to force a rebuild.
			if (!Initialized)
			{
				base.InitializationComplete();

				// A fresh source is needed on every rebuild because a cancelled source stays
				// cancelled, and every loop tests this one field.
				cts				= new CancellationTokenSource();
				ServiceStatusVM = new DashboardServiceStatusViewModel();

				CpuMonitorContentVM = new CpuMonitorContentViewModel();
				MemoryMonitorContentVM = new MemoryMonitorContentViewModel();

				PrimaryDataProviderMetaDataVM = new DataProviderMetaDataViewModel(DataProviderRoleTypes.Primary);
				ArchiveDataProviderMetaDataVM = new DataProviderMetaDataViewModel(DataProviderRoleTypes.Archive);
				
				UdpSyslogServerStatsVM	= new SyslogServerStatsViewModel(Resources.SYSLOG_SERVER_UDP);
				TcpSyslogServerStatsVM	= new SyslogServerStatsViewModel(Resources.SYSLOG_SERVER_TCP);
				SnmpTrapServerStatsVM = new SnmpTrapServerStatsViewModel();

				ServerInfoVM = new DataTableCardViewModel(Resources.SERVER_INFO, "CBServerLabelStyle");
				PathStatsVM = new DataTableCardViewModel(Resources.PATHS, "GroupImageLabelStyle");
				DisksVM = new DataTableViewModel(Resources.DISKS);
				DisksVM.DataTable.SetExtendedProperty("ShowHeaders", true);
				
				// The properties are auto-properties with private setters that raise no
				// notification themselves, so bindings only see the new instances through these
				// calls.
				NotifyPropertyChanged("ServiceStatusVM");
				NotifyPropertyChanged("CpuMonitorContentVM");
				NotifyPropertyChanged("MemoryMonitorContentVM");
				NotifyPropertyChanged("PrimaryDataProviderMetaDataVM");
				NotifyPropertyChanged("ArchiveDataProviderMetaDataVM");
				NotifyPropertyChanged("UdpSyslogServerStatsVM");
				NotifyPropertyChanged("TcpSyslogServerStatsVM");
				NotifyPropertyChanged("SnmpTrapServerStatsVM");
				NotifyPropertyChanged("ServerInfoVM");
				NotifyPropertyChanged("DisksVM");
				NotifyPropertyChanged("PathStatsVM");

				LoadAsync().FireAndForget();
			}
		}

		private async Task LoadAsync()
		{
			// The template models are built once per load and reused by every pass of the CPU and
			// memory loops.
			cpuMonitorTemplateModel							= new TemplateModel(CPU_MONITOR)
																{ 
																	Name = Resources.TEMPLATE_CPU_MONITOR,
																	Id = 0x3F300000
																};
			cpuMonitorModel									= cpuMonitorTemplateModel.TypeModel as CpuMonitorModel;
			// ShowDetail is true only until the first successful CPU result; GetCpuMetaDataAsync
			// then turns it off on the same shared model.
			cpuMonitorModel.ShowDetail						= true;
			cpuMonitorModel.ShowProcessDetail				= false;

			memoryMonitorTemplateModel						= new TemplateModel(MEMORY_MONITOR)
																{
																	Name = Resources.TEMPLATE_MEMORY_MONITOR,
																	Id = 0x3F400000
																};
			memoryMonitorModel								= memoryMonitorTemplateModel.TypeModel as MemoryMonitorModel;

			// A non-null array marks a load in progress; OnReconnectedAsync polls for it to return
			// to null.
			tasks = new Task[]
			{
				GetServiceMetaDataAsync(),
				GetCpuMetaDataAsync(),
				GetMemoryMetaDataAsync(),
				GetSyslogServerMetaDataAsync(),
				GetSnmpTrapServerMetaDataAsync(),
				PrimaryDataProviderMetaDataVM.InitializeAsync(),
				ArchiveDataProviderMetaDataVM.InitializeAsync(),
				GetServerInfoAsync(),
				GetDisksAsync(),
				GetPathSTatsAsync()
			};

			try
			{
				await Task.WhenAll(tasks);
			}
			finally
			{
				// Cleared in finally so a reconnect can proceed even when Task.WhenAll throws for
				// a faulted task.
				tasks = null;
			}
		}

		public override void Close()
		{
			cts?.Cancel();

			base.Close();
		}

		/// <summary>
		/// Once initialized, selecting the tab restarts every fetch through OnReconnected and
		/// deselecting cancels them; before initialization only the base value changes.
		/// </summary>
		public override bool IsSelected
		{
			get => base.IsSelected;
			set
			{
				base.IsSelected = value;

				if (Initialized)
				{
					if (IsSelected)
					{
						OnReconnected();
					}
					else
					{
						cts.Cancel();
					}
				}
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Each pass fetches, swallows any error, then waits 3000 ms. Cancellation during that wait
		/// throws out of the finally, ends the loop and reaches the outer catch, which clears the
		/// waiting flag.
		/// </summary>
		private async Task GetServiceMetaDataAsync()
		{
			try
			{
				while (!cts.IsCancellationRequested)
				{
					try
					{
						var result									= await MainViewModel.Instance.GetDashboard(cts);
						ServiceStatusVM?.SetModel(result);
					}
					catch (Exception)
					{
					}
					finally
					{
						await Task.Delay(REFRESH_INTERVAL, cts.Token);
					}
				}
			}
			catch (Exception)
			{
				if (ServiceStatusVM != null)
				{
					ServiceStatusVM.IsWaitingForResult = false;
				}
			}
		}

		private async Task GetCpuMetaDataAsync()
		{
			try
			{
				while (!cts.IsCancellationRequested)
				{
					try
					{
						SResultModel result = await MainViewModel.Instance.ExecuteTempMonitor(MainViewModel.Instance.ServiceHost, cpuMonitorTemplateModel);
						if (CpuMonitorContentVM != null)
							CpuMonitorContentVM.Model = result;
						// Set after assigning the result, so a failed first run leaves detail on
						// for the next attempt.
						cpuMonitorModel.ShowDetail = false;
					}
					catch (Exception)
					{
					}
					finally
					{
						await Task.Delay(REFRESH_INTERVAL, cts.Token);
					}
				}
			}
			catch (Exception)
			{
				if (CpuMonitorContentVM != null)
				{
					CpuMonitorContentVM.IsWaitingForResult = false;
				}
			}
		}

		private async Task GetMemoryMetaDataAsync()
		{
			try
			{
				while (!cts.IsCancellationRequested)
				{
					try
					{
						SResultModel result = await MainViewModel.Instance.ExecuteTempMonitor(MainViewModel.Instance.ServiceHost, memoryMonitorTemplateModel);
						if (MemoryMonitorContentVM != null)
							MemoryMonitorContentVM.Model = result;
					}
					catch (Exception)
					{
					}
					finally
					{
						await Task.Delay(REFRESH_INTERVAL, cts.Token);
					}
				}
			}
			catch (Exception)
			{
				if (MemoryMonitorContentVM != null)
				{
					MemoryMonitorContentVM.IsWaitingForResult = false;
				}
			}
		}

		private async Task GetSyslogServerMetaDataAsync()
		{
			try
			{
				while (!cts.IsCancellationRequested)
				{
					try
					{
						// Index 0 feeds the UDP card and index 1 the TCP card; an array shorter
						// than two throws inside the inner try and is retried after the next
						// delay.
						SyslogServerStatsModel[] result				= await MainViewModel.Instance.GetSyslogServerStats();
						if (result != null)
						{
							UdpSyslogServerStatsVM?.SetModel(result[0]);
							TcpSyslogServerStatsVM?.SetModel(result[1]);
						}
					}
					catch (Exception)
					{
					}
					finally
					{
						await Task.Delay(REFRESH_INTERVAL, cts.Token);
					}
				}
			}
			catch (Exception)
			{
				if (UdpSyslogServerStatsVM != null)
				{
					UdpSyslogServerStatsVM.IsWaitingForResult = false;
				}
				if (TcpSyslogServerStatsVM != null)
				{
					TcpSyslogServerStatsVM.IsWaitingForResult = false;
				}
			}
		}

		private async Task GetSnmpTrapServerMetaDataAsync()
		{
			try
			{
				while (!cts.IsCancellationRequested)
				{
					try
					{
						SnmpTrapServerStatsModel result				= await MainViewModel.Instance.GetSnmpTrapServerStats();
						if (result != null)
						{
							SnmpTrapServerStatsVM?.SetModel(result);
						}
					}
					catch (Exception)
					{
					}
					finally
					{
						await Task.Delay(REFRESH_INTERVAL, cts.Token);
					}
				}
			}
			catch (Exception)
			{
				if (SnmpTrapServerStatsVM != null)
				{
					SnmpTrapServerStatsVM.IsWaitingForResult = false;
				}
			}
		}

		/// <summary>
		/// Unlike the other loops, a failed fetch is reported on the card through its Exception
		/// property, and ending the loop clears no waiting flag.
		/// </summary>
		private async Task GetServerInfoAsync()
		{
			try
			{
				while (!cts.IsCancellationRequested)
				{
					try
					{
						var result									= await MainViewModel.Instance.GetServerStats();
						if (result != null)
						{
							ServerInfoVM?.SetModel(result);
						}
					}
					catch (Exception ex)
					{
						if (ServerInfoVM != null)
						{
							ServerInfoVM.Exception = ex;
						}
					}
					finally
					{
						await Task.Delay(REFRESH_INTERVAL, cts.Token);
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Runs once with no retry, and errors go to the DisplayException command. The view model
		/// is read into a local before the await, so the result goes to the instance that existed
		/// when the load started.
		/// </summary>
		private async Task GetDisksAsync()
		{
			try
			{
				DataTableViewModel vm						= DisksVM;
				DataTableEx result							= await MainViewModel.Instance.GetDiskSpace(MainViewModel.Instance.ServiceHost);
				vm.DataTable								= result;
			}
			catch (Exception ex)
			{
				Commands.DisplayException.Invoke(ex);
			}
		}

		private async Task GetPathSTatsAsync()
		{
			try
			{
				// Same single-shot pattern as GetDisksAsync, but it skips the request entirely
				// when the card is already gone.
				DataTableCardViewModel vm					= PathStatsVM;
				if (vm != null)
				{
					DataTableEx result						= await MainViewModel.Instance.GetPathStats();
					vm.SetModel(result);
				}
			}
			catch (Exception ex)
			{
				Commands.DisplayException.Invoke(ex);
			}
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Cancelling first makes every polling loop leave at its next delay, so the wait in
		/// OnReconnectedAsync can end.
		/// </summary>
		public override void OnReconnected()
		{
			cts?.Cancel();
			OnReconnectedAsync().FireAndForget();
		}

		private async Task OnReconnectedAsync()
		{
			// Polls every 100 ms until LoadAsync has cleared the array after all ten tasks finish.
			// If no load is running, tasks is already null and the rebuild happens immediately.
			while (tasks != null)
			{
				await Task.Delay(100);
			}

			// Without this reset, InitializationComplete would see an initialized tab and do
			// nothing.
			Initialized											= false;
			InitializationComplete();
		}

		#endregion

		#region Private fields

		/// <summary>
		/// Milliseconds between polls, passed to Task.Delay by every looping fetcher.
		/// </summary>
		private const int REFRESH_INTERVAL = 3000;

		private TemplateModel cpuMonitorTemplateModel;
		private CpuMonitorModel cpuMonitorModel;
		private TemplateModel memoryMonitorTemplateModel;
		private MemoryMonitorModel memoryMonitorModel;
		/// <summary>
		/// Shared by every fetcher and replaced on each rebuild; the loops read the field, not a
		/// copy, on each check.
		/// </summary>
		private CancellationTokenSource cts;
		private Task[] tasks;

		#endregion
	}
}
