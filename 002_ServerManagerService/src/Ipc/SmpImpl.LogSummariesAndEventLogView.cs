/*
 * Serves summary and event-log view requests for event logs, syslogs and text logs. Each request
 * follows one pattern: a parameterless handler runs on the receiving thread, reads its arguments
 * from the shared reader br, and queues a worker on the ThreadPool. That worker gets an object
 * array that begins with commandId. The worker unpacks the array, queries a repository built from
 * the given data provider or from IpcServer.Dats, serializes the result into a writer from
 * GetBinaryWriter and sends it through plp. Failures after commandId is known go back to the
 * client through SendError. Anything earlier is only logged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Management;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Data;
using System.Linq;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs;
using ServerManager.Lib.Logs.Entries;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Logs.Syslogs;
using ServerManager.Lib.Logs.TextLogs;
using ServerManager.Lib.Views;

namespace ServerManager.Service.Ipc
{
	public partial class SmpImpl : ServerManager.Lib.Ipc.Protocols.Smp.BaseSmp, IClientObserver, ServerManager.Lib.Logging.IStatus, IClientObserverEx
	{
		#region GetEventLogsEventSummary

		/// <summary>
		/// Worker for the event-summary request. It expects the array [commandId, data provider,
		/// host, log, from, to, maxCount] and answers with an Int32 count followed by each
		/// SourceIdentifier.
		/// </summary>
		void GetEventLogsEventSummary(object userData)
		{

			try
			{
				object[] parray = (object[])userData;
				ushort cmdId = (ushort)parray[0];

				try
				{
					ServerManager.Lib.Data.DataProviderCfg dataProvider = (ServerManager.Lib.Data.DataProviderCfg)parray[1];
					string hostName = (string)parray[2];
					string logName = (string)parray[3];
					DateTime fromDT = (DateTime)parray[4];
					DateTime toDT = (DateTime)parray[5];
					ushort maxCount = (ushort)parray[6];

					List<SourceIdentifier> sIds = new List<SourceIdentifier>();

					// A missing host or log name means the request covers every event log known to
					// the repository, so the top events are gathered from each log and merged
					// here.
					if ((string.IsNullOrEmpty(hostName)) || (string.IsNullOrEmpty(logName)))
					{
						foreach (KeyValuePair<string, List<string>> kvp in RepositoryFactory.Create(dataProvider ?? IpcServer.Dats.DataProvidersDat.PrimaryDataProviderCfg).GetEventLogs())
							foreach (string lgName in kvp.Value)
							{
								try
								{
									// A log that fails is logged and skipped, so one unreadable
									// log does not cancel the whole summary.
									List<SourceIdentifier> sidsTmp = EventLogRepositoryFactory.Create(kvp.Key, lgName, dataProvider).GetTopEvents(fromDT, toDT, maxCount);
									sIds.AddRange(sidsTmp);
								}
								catch (Exception ex)
								{
									ServerManager.Lib.Logging.Logger.Log(ServerManager.Lib.Logging.Priority.Error, string.Format("Unable to retrieve top events for '{0}\\{1}'.  {2}", kvp.Key, lgName, ex.Message));
								}
							}

						// Each log returns only its own top events, so the merged list is ranked
						// again: highest count first, with ties broken by source and then event
						// id.
						var orderSids = sIds.OrderByDescending(i => i.Count).ThenBy(i => i.Source).ThenBy(i => i.EventId);

						// A maxCount of 0 means no limit on the merged list. For example, with
						// maxCount 5 and three logs each returning 5 entries, 15 entries are
						// ranked and only the first 5 are kept.
						if (maxCount > 0)
							sIds = orderSids.Take(maxCount).ToList();
						else
							sIds = orderSids.ToList();

					}
					else
					{
						// When no data provider was sent, the overload taking IpcServer.Dats is
						// used to resolve the host and log.
						sIds = (dataProvider == null ? EventLogRepositoryFactory.Create(IpcServer.Dats, hostName, logName) : EventLogRepositoryFactory.Create(hostName, logName, dataProvider)).GetTopEvents(fromDT, toDT, maxCount);
					}

					BinaryWriter bw = GetBinaryWriter(ConsolidatedEventLogsSummaryConstants.GET_EVENT_LOG_EVENT_SUMMARY, cmdId);

					// The reply lists the entry count before the entries so the reader knows how
					// many SerializeOut records follow.
					bw.Write(sIds.Count);
					foreach (SourceIdentifier sId in sIds)
					{
						sId.SerializeOut(bw);
					}

					plp.Send((MemoryStream)bw.BaseStream);
				}
				catch (Exception ex)
				{
					// This catch can name the request because cmdId has already been unpacked, so
					// the client gets an error reply rather than silence.
					SendError(cmdId, ex);
				}
			}
			catch (Exception ex)
			{
				// Reached only if unpacking the array itself fails, when no command id is
				// available to reply to.
				Logger.LogUnhandledException(ex);
			}
		}

		#endregion

		#region Syslogs

		#region GetSyslogSummary

		/// <summary>
		/// Reads the data provider and the host name from br on the receiving thread, before
		/// queuing. The worker then depends only on the captured array, not on the reader or on
		/// commandId.
		/// </summary>
		void GetSyslogSummary()
		{
			if (Logger.LogDebug)
				Status(ServerManager.Lib.Logging.Priority.Debug, "GetSyslogSummary");

			ServerManager.Lib.Data.DataProviderCfg dataProvider = GetDataProviderCfg();
			string hostName = br.ReadString();

			ThreadPool.QueueUserWorkItem(new WaitCallback(GetSyslogSummary), new object[] { commandId, dataProvider, hostName });
		}

		void GetSyslogSummary(object userData)
		{
			try
			{
				object[] parray = (object[])userData;
				ushort cmdId = (ushort)parray[0];

				try
				{
					ServerManager.Lib.Data.DataProviderCfg dataProvider = (ServerManager.Lib.Data.DataProviderCfg)parray[1];
					string hostName = (string)parray[2];

					SyslogSummary ditem;

					// An empty host asks for the summary over all syslog hosts in the repository.
					// Otherwise only that host's syslog is summarized.
					if (string.IsNullOrEmpty(hostName))
						ditem = RepositoryFactory.Create(dataProvider ?? IpcServer.Dats.DataProvidersDat.PrimaryDataProviderCfg).GetSyslogSummary();
					else
						ditem = (dataProvider == null ? SyslogRepositoryFactory.Create(IpcServer.Dats, hostName) : SyslogRepositoryFactory.Create(hostName, dataProvider)).GetSummary();

					BinaryWriter bw = GetBinaryWriter(ConsolidatedSyslogsSummaryConstants.GET_SYSLOG_SUMMARY, cmdId);

					ditem.SerializeOut(bw);

					plp.Send((MemoryStream)bw.BaseStream);
				}
				catch (Exception ex)
				{
					SendError(cmdId, ex);
				}
			}
			catch (Exception ex)
			{
				Logger.LogUnhandledException(ex);
			}
		}

		#endregion

		#region GetSyslogsTotalEntryCount

		void GetSyslogsTotalEntryCount()
		{
			if (Logger.LogDebug)
				Status(ServerManager.Lib.Logging.Priority.Debug, "GetSyslogsTotalEntryCount");

			ServerManager.Lib.Data.DataProviderCfg dataProvider = GetDataProviderCfg();

			ThreadPool.QueueUserWorkItem(new WaitCallback(GetSyslogsTotalEntryCount), new object[] { commandId, dataProvider });
		}

		void GetSyslogsTotalEntryCount(object userData)
		{
			try
			{
				object[] parray = (object[])userData;
				ushort cmdId = (ushort)parray[0];

				try
				{
					ServerManager.Lib.Data.DataProviderCfg dataProvider = (ServerManager.Lib.Data.DataProviderCfg)parray[1];

					// Returns one pair per syslog host, so no host argument is read for this
					// request.
					List<KeyValuePair<string, int>> ditems = RepositoryFactory.Create(dataProvider ?? IpcServer.Dats.DataProvidersDat.PrimaryDataProviderCfg).GetSyslogHostSummary();

					BinaryWriter bw = GetBinaryWriter(ConsolidatedSyslogsSummaryConstants.GET_SYSLOG_ENTRIES_COUNT, cmdId);

					// Wire format: an Int32 pair count, then each pair as a string name followed
					// by an Int32 entry count.
					bw.Write(ditems.Count);
					foreach (KeyValuePair<string, int> ditem in ditems)
					{
						bw.Write(ditem.Key);
						bw.Write(ditem.Value);
					}

					plp.Send((MemoryStream)bw.BaseStream);
				}
				catch (Exception ex)
				{
					SendError(cmdId, ex);
				}
			}
			catch (Exception ex)
			{
				Logger.LogUnhandledException(ex);
			}
		}

		#endregion

		#region GetSyslogFacilitySummary

		void GetSyslogFacilitySummary()
		{
			if (Logger.LogDebug)
				Status(ServerManager.Lib.Logging.Priority.Debug, "GetSyslogFacilitySummary");

			ServerManager.Lib.Data.DataProviderCfg dataProvider = GetDataProviderCfg();
			string hostName = br.ReadString();

			ThreadPool.QueueUserWorkItem(new WaitCallback(GetSyslogFacilitySummary), new object[] { commandId, dataProvider, hostName });
		}

		void GetSyslogFacilitySummary(object userData)
		{
			try
			{
				object[] parray = (object[])userData;
				ushort cmdId = (ushort)parray[0];

				try
				{
					ServerManager.Lib.Data.DataProviderCfg dataProvider = (ServerManager.Lib.Data.DataProviderCfg)parray[1];
					string hostName = (string)parray[2];

					SyslogFacilitySummary ditem;

					if (string.IsNullOrEmpty(hostName))
						ditem = RepositoryFactory.Create(dataProvider ?? IpcServer.Dats.DataProvidersDat.PrimaryDataProviderCfg).GetSyslogFacilitySummary();
					else
						ditem = (dataProvider == null ? SyslogRepositoryFactory.Create(IpcServer.Dats, hostName) : SyslogRepositoryFactory.Create(hostName, dataProvider)).GetFacilitySummary();

					BinaryWriter bw = GetBinaryWriter(ConsolidatedSyslogsSummaryConstants.GET_SYSLOG_FACILITY_SUMMARY, cmdId);

					ditem.SerializeOut(bw);

					plp.Send((MemoryStream)bw.BaseStream);
				}
				catch (Exception ex)
				{
					SendError(cmdId, ex);
				}
			}
			catch (Exception ex)
			{
				Logger.LogUnhandledException(ex);
			}
		}

		#endregion

		#region GetSyslogPrioritySummary

		void GetSyslogPrioritySummary()
		{
			if (Logger.LogDebug)
				Status(ServerManager.Lib.Logging.Priority.Debug, "GetSyslogPrioritySummary");

			ServerManager.Lib.Data.DataProviderCfg dataProvider = GetDataProviderCfg();
			string hostName = br.ReadString();

			ThreadPool.QueueUserWorkItem(new WaitCallback(GetSyslogPrioritySummary), new object[] { commandId, dataProvider, hostName });
		}

		void GetSyslogPrioritySummary(object userData)
		{
			try
			{
				object[] parray = (object[])userData;
				ushort cmdId = (ushort)parray[0];

				try
				{
					ServerManager.Lib.Data.DataProviderCfg dataProvider = (ServerManager.Lib.Data.DataProviderCfg)parray[1];
					string hostName = (string)parray[2];

					SyslogPrioritySummary ditem;

					if (string.IsNullOrEmpty(hostName))
						ditem = RepositoryFactory.Create(dataProvider ?? IpcServer.Dats.DataProvidersDat.PrimaryDataProviderCfg).GetSyslogPrioritySummary();
					else
						ditem = (dataProvider == null ? SyslogRepositoryFactory.Create(IpcServer.Dats, hostName) : SyslogRepositoryFactory.Create(hostName, dataProvider)).GetPrioritySummary();

					BinaryWriter bw = GetBinaryWriter(ConsolidatedSyslogsSummaryConstants.GET_SYSLOG_PRIORITY_SUMMARY, cmdId);

					ditem.SerializeOut(bw);

					plp.Send((MemoryStream)bw.BaseStream);
				}
				catch (Exception ex)
				{
					SendError(cmdId, ex);
				}
			}
			catch (Exception ex)
			{
				Logger.LogUnhandledException(ex);
			}
		}

		#endregion

		#endregion

		#region Text Log

		#region GetTextLogSummary

		/// <summary>
		/// Reads the provider, host and log name in that order. This must match the order in which
		/// the client writes them.
		/// </summary>
		void GetTextLogSummary()
		{
			if (Logger.LogDebug)
				Status(ServerManager.Lib.Logging.Priority.Debug, "GetTextLogSummary");

			ServerManager.Lib.Data.DataProviderCfg dataProvider = GetDataProviderCfg();
			string hostName = br.ReadString();
			string logName = br.ReadString();

			ThreadPool.QueueUserWorkItem(new WaitCallback(GetTextLogSummary), new object[] { commandId, dataProvider, hostName, logName });
		}

		void GetTextLogSummary(object userData)
		{
			try
			{
				object[] parray = (object[])userData;
				ushort cmdId = (ushort)parray[0];

				try
				{
					ServerManager.Lib.Data.DataProviderCfg dataProvider = (ServerManager.Lib.Data.DataProviderCfg)parray[1];
					string hostName = (string)parray[2];
					string logName = (string)parray[3];


					Lib.Logs.TextLogs.TextLogSummary ditem;

					// When the host is empty, logName is not used, and the summary covers all text
					// logs in the repository.
					if (string.IsNullOrEmpty(hostName))
						ditem = RepositoryFactory.Create(dataProvider ?? IpcServer.Dats.DataProvidersDat.PrimaryDataProviderCfg).GetTextLogSummary();
					else
						ditem = (dataProvider == null ? TextLogRepositoryFactory.Create(IpcServer.Dats, hostName, logName) : TextLogRepositoryFactory.Create(hostName, logName, dataProvider)).GetSummary();

					BinaryWriter bw = GetBinaryWriter(ConsolidatedTextLogsSummaryConstants.GET_TEXT_LOG_SUMMARY, cmdId);

					ditem.SerializeOut(bw);

					plp.Send((MemoryStream)bw.BaseStream);
				}
				catch (Exception ex)
				{
					SendError(cmdId, ex);
				}
			}
			catch (Exception ex)
			{
				Logger.LogUnhandledException(ex);
			}
		}

		#endregion

		#region GetTextLogsTotalEntryCount

		void GetTextLogsTotalEntryCount()
		{
			if (Logger.LogDebug)
				Status(ServerManager.Lib.Logging.Priority.Debug, "GetTextLogsTotalEntryCount");

			ServerManager.Lib.Data.DataProviderCfg dataProvider = GetDataProviderCfg();

			ThreadPool.QueueUserWorkItem(new WaitCallback(GetTextLogsTotalEntryCount), new object[] { commandId, dataProvider });
		}

		void GetTextLogsTotalEntryCount(object userData)
		{
			try
			{
				object[] parray = (object[])userData;
				ushort cmdId = (ushort)parray[0];

				try
				{
					ServerManager.Lib.Data.DataProviderCfg dataProvider = (ServerManager.Lib.Data.DataProviderCfg)parray[1];

					// The per-log counts are written with the same count-then-pairs layout as the
					// syslog host counts.
					List<KeyValuePair<string, int>> ditems = RepositoryFactory.Create(dataProvider ?? IpcServer.Dats.DataProvidersDat.PrimaryDataProviderCfg).GetAllTextLogEntryCounts();

					BinaryWriter bw = GetBinaryWriter(ConsolidatedTextLogsSummaryConstants.GET_TEXT_LOG_ENTRIES_COUNT, cmdId);

					bw.Write(ditems.Count);
					foreach (KeyValuePair<string, int> ditem in ditems)
					{
						bw.Write(ditem.Key);
						bw.Write(ditem.Value);
					}

					plp.Send((MemoryStream)bw.BaseStream);
				}
				catch (Exception ex)
				{
					SendError(cmdId, ex);
				}
			}
			catch (Exception ex)
			{
				Logger.LogUnhandledException(ex);
			}
		}

		#endregion

		#endregion

		#region Events

		#region GetConsolidatedEventLog

		/// <summary>
		/// Reads a UInt16 log count, that many RepositoryEventLogId records, and then the view
		/// input data, all from br in that order.
		/// </summary>
		void GetConsolidatedEventLog()
		{
			if (Logger.LogDebug)
				Status(ServerManager.Lib.Logging.Priority.Debug, "GetConsolidatedEventLog");

			ushort logCnt = br.ReadUInt16();
			List<ServerManager.Lib.LogRepository.RepositoryEventLogId> repLogIds = new List<ServerManager.Lib.LogRepository.RepositoryEventLogId>();
			for (int i = 0; i < logCnt; i++)
			{
				repLogIds.Add(new ServerManager.Lib.LogRepository.RepositoryEventLogId(IpcServer.Dats, br));
			}

			ServerManager.Lib.Views.EventLogs.EventLogInputData d = new ServerManager.Lib.Views.EventLogs.EventLogInputData(IpcServer.Dats, br);

			ThreadPool.QueueUserWorkItem(new WaitCallback(GetConsolidatedEventLog), new object[] { commandId, repLogIds, d });
		}

		void GetConsolidatedEventLog(object userData)
		{
			try
			{
				object[] parray = (object[])userData;
				ushort cmdId = (ushort)parray[0];

				try
				{
					List<ServerManager.Lib.LogRepository.RepositoryEventLogId> repLogIds = (List<ServerManager.Lib.LogRepository.RepositoryEventLogId>)parray[1];
					ServerManager.Lib.Views.EventLogs.EventLogInputData d = (ServerManager.Lib.Views.EventLogs.EventLogInputData)parray[2];

					// ReadPage catches its own failures and reports them as EventLogOutputData, so
					// SendError here mainly covers failures while unpacking the array.
					ReadPage(cmdId, repLogIds, d);
				}
				catch (Exception ex)
				{
					SendError(cmdId, ex);
				}
			}
			catch (Exception ex)
			{
				Logger.LogUnhandledException(ex);
			}
		}

		/// <summary>
		/// Reads one page of events across the given logs and streams the results as
		/// EventLogOutputData messages. The parameter commandId hides the field of the same name,
		/// so every message goes to the request that queued this work.
		/// </summary>
		void ReadPage(ushort commandId, List<ServerManager.Lib.LogRepository.RepositoryEventLogId> repLogIds, ServerManager.Lib.Views.EventLogs.EventLogInputData d)
		{

			try
			{
				// Page 1 ends at the last tick of today (local time) and starts at midnight
				// DaysPerPage-1 days earlier. With DaysPerPage 7, it runs from midnight six days
				// ago through the end of today.
				DateTime dt = DateTime.Now;
				dt = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);

				long tMax = dt.Ticks + TimeSpan.TicksPerDay - 1;
				long tMin = tMax + 1 - d.DaysPerPage * TimeSpan.TicksPerDay;

				// Each later page moves the window back by DaysPerPage days. With DaysPerPage 7
				// and MoveToPage 3, the window runs from midnight 20 days ago to the end of the
				// day 14 days ago. MoveToPage values of 1 or less leave page 1.
				for (int i = 1; i < d.MoveToPage; i++)
				{
					tMin -= d.DaysPerPage * TimeSpan.TicksPerDay;
					tMax -= d.DaysPerPage * TimeSpan.TicksPerDay;
				}

				DateTime maxDateTime = new DateTime(tMax);
				DateTime minDateTime = new DateTime(tMin);
				List<ServerManager.Lib.Views.EventLogs.MyListItem> items = new List<ServerManager.Lib.Views.EventLogs.MyListItem>();

				bool isFirst = true;
				int TotalPages = 0;
				int processed = 0;
				foreach (ServerManager.Lib.LogRepository.RepositoryEventLogId repLogId in repLogIds)
				{
					IRepositoryEventLog repLog = null;
					try
					{
						repLog = Lib.LogRepository.EventLogRepositoryFactory.Create(repLogId.Host, repLogId.Log, repLogId.DataProviderCfg);

						ClientStatus(commandId, string.Format("Opening repository: {0}...", repLog.GetConnectionInformation()));

						repLog.Open(minDateTime, maxDateTime);

						ClientStatus(commandId, string.Format("Retrieving and filtering entries between {0} and {1}...", minDateTime.ToString(), maxDateTime.ToString()));

						CBEventLogEntry e = repLog.GetNext();

						while (e != null)
						{
							// processed counts every entry read in the window, filtered out or
							// not, and is reported to the client with each message.
							processed++;
							// An entry passes only if its level is one of the kinds enabled in the
							// input. Levels outside these five are always dropped.
							if ((d.ShowError && e.Level == System.Diagnostics.EventLogEntryType.Error) || (d.ShowWarning && e.Level == System.Diagnostics.EventLogEntryType.Warning) || (d.ShowFailureAudit && e.Level == System.Diagnostics.EventLogEntryType.FailureAudit) || (d.ShowSuccessAudit && e.Level == System.Diagnostics.EventLogEntryType.SuccessAudit) || (d.ShowInfo && e.Level == System.Diagnostics.EventLogEntryType.Information))
							{
								// Entries whose time matches DayTimeXCfg are excluded. With no
								// DayTimeXCfg, none are excluded on time. FilterCfg, if present,
								// must then match as well.
								if ((d.DayTimeXCfg == null) || (!d.DayTimeXCfg.IsMatch(e.DateTime)))
								{
									if (d.FilterCfg == null)
										items.Add(new ServerManager.Lib.Views.EventLogs.MyListItem(e, repLog));
									else if (d.FilterCfg.BaseCfg.IsMatch(e))
									{
										items.Add(new ServerManager.Lib.Views.EventLogs.MyListItem(e, repLog));
									}
								}

								// Full batches of 10000 entries are sent at once to bound memory.
								// TotalPages is not known yet, so these batches carry -1 for it.
								if (items.Count == 10000)
								{
									SendConsolidatedEventLog(commandId, new ServerManager.Lib.Views.EventLogs.EventLogOutputData(repLogId, ServerManager.Lib.Views.Cmds.READ_STATUS, tMax, tMin, d.MoveToPage, -1, isFirst, d.AutoAdvance, processed, items));
									isFirst = false;
									items = new List<ServerManager.Lib.Views.EventLogs.MyListItem>();
								}
							}

							e = repLog.GetNext();
						}

						// Page count for this log, measured back from the end of today to its
						// oldest entry. An oldest time of zero ticks counts as a single page.
						int pageCount = 1;
						DateTime oldest = repLog.GetOldestDateTime();
						if (oldest.Ticks == 0)
						{
							pageCount = 1;
						}
						else
						{
							dt = DateTime.Now;
							dt = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
							long tMaxTmp = dt.Ticks + TimeSpan.TicksPerDay - 1;

							// Whole days in the span plus one, divided by DaysPerPage and rounded
							// up. For example, oldest entry at noon 10 days ago with DaysPerPage
							// 7: Days is 10, 11 div 7 is 1 remainder 4, giving 2 pages.
							TimeSpan ts = new TimeSpan(tMaxTmp - oldest.Ticks);

							int i;
							pageCount = Math.DivRem(ts.Days + 1, d.DaysPerPage, out i);
							pageCount += (i == 0 ? 0 : 1);

							// The count never falls below the requested page, so the client can
							// always show the page it asked for.
							pageCount = Math.Max(d.MoveToPage, pageCount);

						}

						// The overall page total is the largest count among the logs that were
						// read successfully.
						TotalPages = Math.Max(TotalPages, pageCount);

					}
					catch (Exception e)
					{
						// With a single log, the failure is rethrown so the client gets an error
						// result. With several logs, the client gets a status line and the
						// remaining logs are still read.
						if (repLogIds.Count == 1)
							throw;
						else
							ClientStatus(commandId, string.Format("Unable to read log.  {0}", e.Message));
					}
					finally
					{
						// Closing in finally releases the repository whether reading finished or
						// failed partway.
						if (repLog != null)
							repLog.Close();
					}

					// Entries left over from this log, including any read before a failure, are
					// flushed with the log's id and the page total reached so far.
					if (items.Count > 0)
					{
						SendConsolidatedEventLog(commandId, new ServerManager.Lib.Views.EventLogs.EventLogOutputData(repLogId, ServerManager.Lib.Views.Cmds.READ_STATUS, tMax, tMin, d.MoveToPage, TotalPages, isFirst, d.AutoAdvance, processed, items));
						isFirst = false;
						items = new List<ServerManager.Lib.Views.EventLogs.MyListItem>();
					}

				}

				// A request beyond the last page is reported back as the last page, or as page 1
				// when no pages were found.
				if (d.MoveToPage > TotalPages)
					d.MoveToPage = (TotalPages > 0 ? TotalPages : 1);

				// The completion message carries no log id. Its item list is always empty because
				// leftovers were flushed after each log. isFirst is still true only if nothing was
				// sent before.
				SendConsolidatedEventLog(commandId, new ServerManager.Lib.Views.EventLogs.EventLogOutputData(null, ServerManager.Lib.Views.Cmds.READ_COMPLETE, tMax, tMin, d.MoveToPage, TotalPages, isFirst, d.AutoAdvance, processed, items));
			}
			catch (Exception ex)
			{
				// Any failure that escapes, including the single-log rethrow, goes to the client
				// as an output message built from the exception.
				SendConsolidatedEventLog(commandId, new ServerManager.Lib.Views.EventLogs.EventLogOutputData(ex));
			}
		}

		#endregion

		#region GetEventLogReport

		/// <summary>
		/// Parses the same log list as the consolidated view, but the trailing input is read as
		/// report input data.
		/// </summary>
		void GetEventLogReport()
		{
			if (Logger.LogDebug)
				Status(ServerManager.Lib.Logging.Priority.Debug, "GetEventLogReport");

			ushort logCnt = br.ReadUInt16();
			List<ServerManager.Lib.LogRepository.RepositoryEventLogId> repLogIds = new List<ServerManager.Lib.LogRepository.RepositoryEventLogId>();
			for (int i = 0; i < logCnt; i++)
			{
				repLogIds.Add(new ServerManager.Lib.LogRepository.RepositoryEventLogId(IpcServer.Dats, br));
			}

			ServerManager.Lib.Views.EventLogs.EventLogReportInputData d = new ServerManager.Lib.Views.EventLogs.EventLogReportInputData(IpcServer.Dats, br);

			ThreadPool.QueueUserWorkItem(new WaitCallback(GetEventLogReport), new object[] { commandId, repLogIds, d });
		}

		void GetEventLogReport(object userData)
		{
			try
			{
				object[] parray = (object[])userData;
				ushort cmdId = (ushort)parray[0];

				try
				{
					List<ServerManager.Lib.LogRepository.RepositoryEventLogId> repLogIds = (List<ServerManager.Lib.LogRepository.RepositoryEventLogId>)parray[1];
					ServerManager.Lib.Views.EventLogs.EventLogReportInputData d = (ServerManager.Lib.Views.EventLogs.EventLogReportInputData)parray[2];

					// The report reuses the page-reading path, so it streams its results the same
					// way as the consolidated event-log view.
					ReadPage(cmdId, repLogIds, d);
				}
				catch (Exception ex)
				{
					SendError(cmdId, ex);
				}
			}
			catch (Exception ex)
			{
				Logger.LogUnhandledException(ex);
			}
		}

		#endregion

		#endregion

	}
}
