/*
 * Server-side request handlers for viewing syslog and text log entries. Each request handler reads
 * its arguments from `br` and `commandId` on the calling thread, then queues a worker on the
 * thread pool with those values in an object array. The worker opens one or more repositories,
 * filters their entries and streams the results back through `plp.Send`. Results go out in batches
 * of at most 10000 items, tagged READ_STATUS, followed by one READ_COMPLETE message. Failures are
 * sent back as error output data, and `Logger` is used only when sending those fails.
 */
using System;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using System.Collections.Generic;
using ServerManager.Lib;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Filters;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.LogRepository.FileSystem;
using ServerManager.Lib.Logs.Entries;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Logs.TextLogs.Entries;
using ServerManager.Lib.Reports.LogMonitors;
using ServerManager.Lib.Views;
using ServerManager.Lib.Views.Syslogs;

namespace ServerManager.Service.Ipc
{
	public partial class SmpImpl : BaseSmp, IClientObserver, IStatus, IClientObserverEx
	{
		/// <summary>
		/// Reads one day-based page of syslog entries from each repository and sends the matches to
		/// the client in batches. Entries must pass the priority flags, the excluded day/time rule
		/// and the filter items. Frequency-rule caches on the filter items are shared across
		/// entries within a repository and are rebuilt for each repository.
		/// </summary>
		private void ReadPage(ushort commandId, List<RepositorySyslogId> repLogIds, SyslogReportInputData d)
		{
			try
			{
				DateTime now = DateTime.Now;
				// Truncate to midnight so every page boundary falls on a whole day.
				now = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
				Int64 dt2 = now.Ticks + (24 * TimeSpan.TicksPerHour) - 1;
				// Example: with DaysPerPage 7, dt2 is 23:59:59.9999999 today and dt1 is midnight
				// six days ago, so page 1 covers today plus the six days before it.
				Int64 dt1 = dt2 + 1 - (d.DaysPerPage * TimeSpan.TicksPerDay);
				// Each step back moves both ends by one page. With DaysPerPage 7 and MoveToPage 3,
				// the window is shifted 14 days, covering days 14 to 20 before today.
				for (Int32 i = 1; i < d.MoveToPage; i++)
				{
					dt1 -= d.DaysPerPage * TimeSpan.TicksPerDay;
					dt2 -= d.DaysPerPage * TimeSpan.TicksPerDay;
				}
				DateTime dateTimeE = new DateTime(dt2);
				DateTime dateTimeS = new DateTime(dt1);
				List<MyListItem> listItems = new List<MyListItem>();
				// True only until the first message for this request is sent, so the client is
				// told once to clear what it already holds.
				Boolean clearBuffer = true;
				Int32 maxPage = 0;
				Int32 count = 0;
				// Give each frequency-enabled filter item a fresh cache before the first
				// repository is read.
				foreach (ReportFilterItemCfg fic in d.FilterItemCfgs)
				{
					if (fic.FrequencyRuleCfg.Enabled)
					{
						fic.cache = new FrequencyRuleCache(fic.FrequencyRuleCfg);
					}
				}
				foreach (RepositorySyslogId r in repLogIds)
				{
					IRepositorySyslog repository = null;
					try
					{
						repository = SyslogRepositoryFactory.Create(r.Host, r.DataProviderCfg);
						ClientStatus(
							commandId, 
							String.Format("Opening repository: {0}...", repository.GetConnectionInformation())
							);
						repository.Open(dateTimeS, dateTimeE);
						ClientStatus(
							commandId, 
							String.Format("Retrieving and filtering entries between {0} and {1}...", dateTimeS.ToString(), dateTimeE.ToString())
							);
						SyslogEntry entry = repository.GetNext();
						while (entry != null)
						{
							// `count` includes every entry read in the window, whether or not it
							// passes the filters, and it accumulates across repositories.
							count++;
							// Emergency, Alert, Critical and Error are grouped under ShowError,
							// Warning and Notice under ShowWarning, and Info and Debug under
							// ShowInfo. An entry whose priority is in a hidden group is skipped.
							if ((d.ShowError && (entry.Priority == Priority.Emergency
								|| entry.Priority == Priority.Alert 
								|| entry.Priority == Priority.Critical 
								|| entry.Priority == Priority.Error
								)) ||
								(d.ShowWarning && (entry.Priority == Priority.Warning
								|| entry.Priority == Priority.Notice
								)) ||
								(d.ShowInfo && (entry.Priority == Priority.Info
								|| entry.Priority == Priority.Debug
								))
								)
							{
								// An entry is kept only when the day/time rule does not match its
								// timestamp, so that rule lists times to exclude.
								if (d.DayTimeXCfg == null
									|| d.DayTimeXCfg.IsMatch(entry.DateTime) == false)
								{
									if (d.FilterItemCfgs == null
										|| d.FilterItemCfgs.Count == 0)
									{
										listItems.Add(new MyListItem(entry));
									}
									else
									{
										switch (d.FilterOption)
										{
											//  Filtered out entry.
											case FilterOptionTypes.All:
												// An entry is kept only if every item matches it. An
												// item with no filter counts as a match. For a
												// frequency-enabled item, the cache must also return
												// a SyslogEntry for it. The first failing item
												// clears Filtered and stops the loop.
												foreach(ReportFilterItemCfg item in d.FilterItemCfgs)
												{
													if (item.filterCfg == null || item.filterCfg.BaseCfg.IsMatch(entry))
													{
														if (!item.FrequencyRuleCfg.Enabled)
														{
															entry.Filtered = true;
														}
														else if (item.cache.HandleEntry(entry) is SyslogEntry)
														{
															entry.Filtered = true;
														}
														else
														{
															entry.Filtered = false;
															break;
														}
													}
													else
													{
														entry.Filtered = false;
														break;
													}
												}
												if (entry.Filtered)
												{
													listItems.Add(new MyListItem(entry));
												}
												break;

											//  Replicate entry so that it is a match for each item.
											case FilterOptionTypes.Any:
												// Each matching item can contribute an entry.
												// Without a frequency rule, the entry itself is
												// added once, because the Filtered flag stops
												// repeats from later items. With a rule, whatever
												// entry the cache hands back is added, if it has not
												// been added already.
												foreach (ReportFilterItemCfg item in d.FilterItemCfgs)
												{
													if (item.filterCfg == null || item.filterCfg.BaseCfg.IsMatch(entry))
													{
														if (!item.FrequencyRuleCfg.Enabled)
														{
															if (!entry.Filtered)
															{
																listItems.Add(new MyListItem(entry));
																entry.Filtered = true;
															}
														}
														else
														{
															SyslogEntry replicatedEntry = item.cache.HandleEntry(entry) as SyslogEntry;
															if (replicatedEntry != null && !replicatedEntry.Filtered)
															{
																listItems.Add(new MyListItem(replicatedEntry));
																replicatedEntry.Filtered = true;
															}
														}
													}
												}
												break;

											//  Filter out entry before checking other items.
											case FilterOptionTypes.None:
												// The entry is dropped as soon as any item with a
												// filter matches it. Items without a filter never
												// exclude anything here.
												foreach (ReportFilterItemCfg item in d.FilterItemCfgs)
												{
													if (item.filterCfg != null && item.filterCfg.BaseCfg.IsMatch(entry))
													{
														entry.Filtered = true;
														break;
													}
												}
												if (!entry.Filtered)
												{
													listItems.Add(new MyListItem(entry));
												}
												break;

											default:
												listItems.Add(new MyListItem(entry));
												break;
										}
									}
								}

							}
							// Flush a full batch mid-read. maxPage is sent as -1 because the page
							// count is not known until the repository has been read to the end.
							if (listItems.Count == 10000)
							{
								SendConsolidatedSyslog(
									commandId, 
									new SyslogOutputData(
										r, 
										Cmds.READ_STATUS, 
										dt2, 
										dt1, 
										d.MoveToPage, 
										-1,
										clearBuffer,
										d.AutoAdvance,
										count,
										listItems
										)
									);
								clearBuffer = false;
								listItems = new List<MyListItem>();
							}
							entry = repository.GetNext();
						}

						// Estimate the page count from the oldest stored date.
						Int32 mp = 1;
						//  See if we can pre-compute the max move to page.
						DateTime dt = repository.GetOldestDateTime();
						// A zero oldest date is treated as a single page.
						if (dt.Ticks == 0)
						{
							mp = 1;
						}
						else
						{
							now = DateTime.Now;
							now = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
							Int64 dt3 = now.Ticks + (24 * TimeSpan.TicksPerHour) - 1;
							TimeSpan ts = new TimeSpan(dt3 - dt.Ticks);
							Int32 remainder;
							// Example: with the oldest entry at noon ten days ago, ts.Days is 10,
							// giving 11 days. With DaysPerPage 7, DivRem gives 1 remainder 4, so
							// mp is 2. The result never drops below the requested page.
							mp = Math.DivRem(ts.Days + 1, d.DaysPerPage, out remainder) + (remainder == 0 ? 0 : 1);
							mp = Math.Max(d.MoveToPage, mp);
						}
						maxPage = Math.Max(maxPage, mp);
					}
					catch (Exception e)
					{
						// With a single repository, the failure goes to the outer catch and is
						// sent to the client as an error result. With several, it is reported as
						// status and the remaining repositories are still read.
						if (repLogIds.Count == 1)
						{
							throw;
						}
						else
						{
							ClientStatus(
								commandId,
								String.Format("Unable to read log.  {0}", e.Message));
						}
					}
					finally
					{
						if (repository != null)
						{
							repository.Close();
						}
					}

					//  Additional items to add to list.
					foreach (ReportFilterItemCfg fic in d.FilterItemCfgs)
					{
						if (fic.cache != null)
						{
							SyslogEntry entry = fic.cache.GetLast() as SyslogEntry;
							if (entry != null)
							{
								//  Add to list for output.
								listItems.Add(new MyListItem(entry));
								entry.Filtered = true;
							}
							fic.cache = new FrequencyRuleCache(fic.FrequencyRuleCfg);
						}
					}


					// Send what is left for this repository, tagged with its id. After this,
					// listItems is always empty when the loop moves on.
					if (listItems.Count > 0)
					{
						SendConsolidatedSyslog(
							commandId,
							new SyslogOutputData(
								r,
								Cmds.READ_STATUS,
								dt2,
								dt1,
								d.MoveToPage,
								maxPage,
								clearBuffer,
								d.AutoAdvance,
								count,
								listItems
								)
							);
						clearBuffer = false;
						listItems = new List<MyListItem>();
					}
				}
				//  Has to be reset in additional repository pass.
				if (d.MoveToPage > maxPage)
				{
					// Clamp the requested page to the last page found, with a minimum of 1.
					d.MoveToPage = (maxPage > 0 ? maxPage : 1);
				}

				//  Everything is done.
				SendConsolidatedSyslog(
					commandId,
					new SyslogOutputData(
						null,
						Cmds.READ_COMPLETE,
						dt2,
						dt1,
						d.MoveToPage,
						maxPage,
						clearBuffer,
						d.AutoAdvance,
						count,
						listItems
						)
					);
			}
			catch (Exception e)
			{
				// Any failure not handled per repository ends the request with an error result
				// instead of READ_COMPLETE.
				SendConsolidatedSyslog(commandId, new SyslogOutputData(e));
			}
		}
		/// <summary>
		/// Used for day-paged syslog results. The overload is picked by the output data type, and
		/// each overload writes a different message code.
		/// </summary>
		private void SendConsolidatedSyslog(UInt16 commandId, SyslogOutputData outputData)
		{
			BinaryWriter bw = base.GetBinaryWriter(ConsolidatedSyslogConstants.GET_EVENT_LOG, commandId);
			outputData.SerializeOut(bw);
			plp.Send((MemoryStream)bw.BaseStream);
		}
		/// <summary>
		/// The repository id and input data are read from `br` in the order the client wrote them.
		/// Only `commandId` and the parsed objects are passed to the worker.
		/// </summary>
		private void GetConsolidatedSyslogTop()
		{
			if (Logger.LogDebug)
			{
				Status(Priority.Debug, "GetConsolidatedSyslogTop");
			}
			RepositorySyslogId r = new RepositorySyslogId(IpcServer.Dats, br);
			SyslogInputData d = new SyslogInputData(IpcServer.Dats, br);
			ThreadPool.QueueUserWorkItem(new WaitCallback(GetConsolidatedSyslogTop), new object[] { commandId, r, d });
		}
		/// <summary>
		/// The inner catch reports errors to the client under the command id. The outer catch logs
		/// failures that happen before the id is known, or while sending the error.
		/// </summary>
		private void GetConsolidatedSyslogTop(object userData)
		{
			try
			{
				object[] parms = (object[])userData;
				UInt16 _commandId = (UInt16)parms[0];
				try
				{
					RepositorySyslogId repLogId = (RepositorySyslogId)parms[1];
					SyslogInputData d = (SyslogInputData)parms[2];
					ReadMaxRowPage(_commandId, repLogId, d);
				}
				catch (Exception e)
				{
					SendError(_commandId, e);
				}
			}
			catch (Exception e)
			{
				Logger.LogUnhandledException(e);
			}
		}
		/// <summary>
		/// Reads a row-based page from a single repository. The page starts either at a start date
		/// or at a row number, and DaysPerPage is used as the number of rows to fetch.
		/// </summary>
		private void ReadMaxRowPage(ushort commandId, RepositorySyslogId repLogId, SyslogInputData d)
		{
			try
			{
				Int32 maxRow = 0;
				Int32 firstRow = 1;
				List<MyListItem> listItems = new List<MyListItem>();
				Boolean clearBuffer = true;
				Int32 maxPage = 0;
				IRepositorySyslog repository = null;
				try
				{
					repository = SyslogRepositoryFactory.Create(repLogId.Host, repLogId.DataProviderCfg);
					ClientStatus(
						commandId,
						String.Format("Opening repository: {0}...", repository.GetConnectionInformation())
						);
					repository.Open();
					List<SyslogEntry> entries;
					// When a start date is given, the range is located from the end of that day.
					// The repository reports the first row and page count it found.
					if (d.StartDateTime.Ticks > 0)
					{
						DateTime dt = d.StartDateTime.AddTicks(TimeSpan.TicksPerDay - 1);
						ClientStatus(
							commandId,
							String.Format("Retrieving and filtering entries from {0}...", d.StartDateTime.ToString())
							);
						entries = repository.GetRange(dt, d.DaysPerPage, out firstRow, out maxPage);
					}
					else
					{
						// With no start date, MoveToPage is passed to GetRange as the first row
						// number.
						firstRow = d.MoveToPage;
						ClientStatus(
							commandId,
							String.Format("Retrieving and filtering entries {0} - {1}...", firstRow, (firstRow + d.DaysPerPage - 1))
							);
						entries = repository.GetRange(d.MoveToPage, d.DaysPerPage, out maxPage);
					}
					foreach (SyslogEntry entry in entries)
					{
						// Same priority grouping as the day-based read, but the error group is
						// controlled by ShowCritical here.
						if (
							   (d.ShowInfo && (entry.Priority == Priority.Debug || entry.Priority == Priority.Info))
							|| (d.ShowCritical && (entry.Priority == Priority.Emergency || entry.Priority == Priority.Alert || entry.Priority == Priority.Critical || entry.Priority == Priority.Error))
							|| (d.ShowWarning && (entry.Priority == Priority.Notice || entry.Priority == Priority.Warning))
							)
						{
							if (d.DayTimeXCfg == null
								|| d.DayTimeXCfg.IsMatch(entry.DateTime) == false)
							{
								if (d.FilterCfg == null)
								{
									listItems.Add(new MyListItem(entry, repository));
								}
								else
								{
									if (d.FilterCfg.BaseCfg.IsMatch(entry))
									{
										listItems.Add(new MyListItem(entry, repository));
									}
								}
							}
							// The batch size is only checked for entries that passed the priority
							// test.
							if (listItems.Count == 10000)
							{
								SendConsolidatedSyslog(
									commandId, 
									new SyslogOutputMaxRowData(
										repLogId, 
										Cmds.READ_STATUS, 
										firstRow, 
										firstRow + maxRow, 
										clearBuffer,
										d.AutoAdvance,
										maxPage,
										listItems
										)
									);
								clearBuffer = false;
								listItems = new List<MyListItem>();
							}
						}
						// maxRow counts every entry returned, including ones filtered out, so the
						// row range reflects the repository rows and not the matches.
						maxRow++;
					}
					// Turn the count into an offset so that firstRow + maxRow is the last row. For
					// example, 50 rows from row 101 give 101 to 150.
					if (maxRow > 0) maxRow--;
					SendConsolidatedSyslog(
						commandId, 
						new SyslogOutputMaxRowData(
							repLogId, 
							Cmds.READ_COMPLETE,
							firstRow, 
							firstRow + maxRow,
							clearBuffer,
							d.AutoAdvance,
							maxPage,
							listItems
							)
						);
					clearBuffer = false;
					listItems = new List<MyListItem>();
				}
				finally
				{
					if (repository != null)
					{
						repository.Close();
					}
				}
			}
			catch (Exception e)
			{
				// Errors from opening, reading or sending are reported with the row-based output
				// type, after the repository has been closed by the finally block.
				SendConsolidatedSyslog(commandId, new SyslogOutputMaxRowData(e));
			}
		}
		private void SendConsolidatedSyslog(UInt16 commandId, SyslogOutputMaxRowData outputData)
		{
			BinaryWriter bw = base.GetBinaryWriter(ConsolidatedSyslogConstants.GET_EVENT_LOG_TOP, commandId);
			outputData.SerializeOut(bw);
			plp.Send((MemoryStream)bw.BaseStream);
		}
		/// <summary>
		/// Reads the repository id, a format version byte, the record number and the entry body in
		/// that order. The record number then becomes the entry's Id so the repository can locate
		/// the stored record. The reply is sent only after SetFlag returns.
		/// </summary>
		private void SetSyslogEntryFlag()
		{
			if (Logger.LogDebug)
			{
				Status(Priority.Debug, "SetSyslogEntryFlag");
			}

			RepositorySyslogId repLogId = new RepositorySyslogId(IpcServer.Dats, br);
			SLFVersion slfVersion = (SLFVersion)br.ReadByte();
			Int32 recordNumber = br.ReadInt32();
			SyslogEntry log = new SyslogEntry(slfVersion, br);
			log.Id = recordNumber;
			// The repository is passed to SetFlag without a call to Open or Close here.
			IRepositorySyslog repository = SyslogRepositoryFactory.Create(repLogId.Host, repLogId.DataProviderCfg);
			repository.SetFlag(log);
			plp.Send(GetMemoryStream());
		}
		/// <summary>
		/// Same request layout and flow as the flag handler, but the entry is passed to SetNotes.
		/// </summary>
		private void SetSyslogEntryNotes()
		{
			if (Logger.LogDebug)
			{
				Status(Priority.Debug, "SetSyslogEntryNotes");
			}

			RepositorySyslogId repLogId = new RepositorySyslogId(IpcServer.Dats, br);
			SLFVersion slfVersion = (SLFVersion)br.ReadByte();
			Int32 recordNumber = br.ReadInt32();
			SyslogEntry log = new SyslogEntry(slfVersion, br);
			log.Id = recordNumber;
			IRepositorySyslog repository = SyslogRepositoryFactory.Create(repLogId.Host, repLogId.DataProviderCfg);
			repository.SetNotes(log);
			plp.Send(GetMemoryStream());
		}
		private void GetConsolidatedTextLog()
		{
			if (ServerManager.Lib.Logging.Logger.LogDebug)
			{
				Status(Priority.Debug, "GetConsolidatedTextLog");
			}
			// The request starts with a count of repository ids, each read in turn, followed by
			// the input data.
			UInt16 numRepLogIds = br.ReadUInt16();
			List<RepositoryTextLogId> repLogIds = new List<RepositoryTextLogId>();
			for (int i = 0; i < numRepLogIds; i++)
			{
				repLogIds.Add(new RepositoryTextLogId(IpcServer.Dats, br));
			}
			ServerManager.Lib.Views.TextLogs.TextLogInputData d = new ServerManager.Lib.Views.TextLogs.TextLogInputData(IpcServer.Dats, br);
			ThreadPool.QueueUserWorkItem(new WaitCallback(GetConsolidatedTextLog), new object[] { commandId, repLogIds, d });
		}
		/// <summary>
		/// Same two-level error handling as the syslog top worker.
		/// </summary>
		private void GetConsolidatedTextLog(object userData)
		{
			try
			{
				object[] parms = (object[])userData;
				UInt16 _commandId = (UInt16)parms[0];
				try
				{
					List<RepositoryTextLogId> repLogIds = (List<RepositoryTextLogId>)parms[1];
					ServerManager.Lib.Views.TextLogs.TextLogInputData d = (ServerManager.Lib.Views.TextLogs.TextLogInputData)parms[2];
					ReadPage(_commandId, repLogIds, d);
				}
				catch (Exception e)
				{
					SendError(_commandId, e);
				}
			}
			catch (Exception e)
			{
				Logger.LogUnhandledException(e);
			}
		}
		/// <summary>
		/// Text log counterpart of the day-based syslog read. It uses the same window arithmetic
		/// and batching, but has no priority test and only a single optional filter. Each list item
		/// also keeps the repository it came from.
		/// </summary>
		private void ReadPage(ushort commandId, List<RepositoryTextLogId> repLogIds, ServerManager.Lib.Views.TextLogs.TextLogInputData d)
		{
			try
			{
				//  Takes time object and forces it to start at midnight.
				DateTime now = DateTime.Now;
				now = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
				//  dt2 is 23:59:59:9999999
				Int64 dt2 = now.Ticks + (24 * TimeSpan.TicksPerHour) - 1;
				//  dt1 is 00:00:00  d.DaysPer_Page predicated on 24 hour cycle.
				Int64 dt1 = dt2 + 1 - (d.DaysPerPage * TimeSpan.TicksPerDay);

				for (Int32 i = 1; i < d.MoveToPage; i++)
				{
					dt1 -= d.DaysPerPage * TimeSpan.TicksPerDay;
					dt2 -= d.DaysPerPage * TimeSpan.TicksPerDay;
				}

				DateTime dateTimeE = new DateTime(dt2);
				DateTime dateTimeS = new DateTime(dt1);
				List<ServerManager.Lib.Views.TextLogs.MyListItem> listItems = new List<ServerManager.Lib.Views.TextLogs.MyListItem>();
				Boolean clearBuffer = true;
				Int32 maxPage = 0;
				Int32 count = 0;

				foreach (RepositoryTextLogId r in repLogIds)
				{
					IRepositoryTextLog repository = null;
					try
					{
						repository = TextLogRepositoryFactory.Create(r.Host, r.Log, r.DataProviderCfg);
						ClientStatus(
							commandId, 
							String.Format("Opening repository: {0}...", repository.GetConnectionInformation())
							);
						repository.Open(dateTimeS, dateTimeE);
						ClientStatus(
							commandId, 
							String.Format("Retrieving and filtering entries between {0} and {1}...", dateTimeS.ToString(), dateTimeE.ToString())
							);
						TextLogEntry entry = repository.GetNext();
						while (entry != null)
						{
							count++;
							// As in the syslog read, a matching day/time rule excludes the entry.
							if (d.DayTimeXCfg == null
								|| d.DayTimeXCfg.IsMatch(entry.DateTime) == false)
							{
								if (d.FilterCfg == null)
								{
									listItems.Add(new ServerManager.Lib.Views.TextLogs.MyListItem(entry, repository));
								}
								else
								{
									if (d.FilterCfg.BaseCfg.IsMatch(entry))
									{
										listItems.Add(new ServerManager.Lib.Views.TextLogs.MyListItem(entry, repository));
									}
								}
							}
							// Partial batch, with the page count sent as -1 because it is not yet
							// known.
							if (listItems.Count == 10000)
							{
								SendConsolidatedTextLog(
									commandId, 
									new ServerManager.Lib.Views.TextLogs.TextLogOutputData(
										r, 
										Cmds.READ_STATUS, 
										dt2, 
										dt1, 
										d.MoveToPage, 
										-1,
										clearBuffer,
										d.AutoAdvance,
										count,
										listItems
										)
									);
								clearBuffer = false;
								listItems = new List<ServerManager.Lib.Views.TextLogs.MyListItem>();
							}
							entry = repository.GetNext();
						}
						// Same page-count estimate as the syslog read: whole days back to the
						// oldest entry, divided by DaysPerPage and rounded up.
						Int32 mp = 1;
						//  See if we can pre-compute the max move to page.
						DateTime dt = repository.GetOldestDateTime();
						if (dt.Ticks == 0)
						{
							mp = 1;
						}
						else
						{
							now = DateTime.Now;
							now = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
							Int64 dt3 = now.Ticks + (24 * TimeSpan.TicksPerHour) - 1;
							TimeSpan ts = new TimeSpan(dt3 - dt.Ticks);
							Int32 remainder;
							mp = Math.DivRem(ts.Days + 1, d.DaysPerPage, out remainder) + (remainder == 0 ? 0 : 1);
							mp = Math.Max(d.MoveToPage, mp);
						}
						maxPage = Math.Max(maxPage, mp);
					}
					catch (Exception e)
					{
						// A single repository's failure becomes the error result, while with
						// several the others are still read.
						if (repLogIds.Count == 1)
						{
							throw;
						}
						else
						{
							ClientStatus(
								commandId, 
								String.Format("Unable to read log.  {0}", e.Message));
						}
					}
					finally
					{
						if (repository != null)
						{
							repository.Close();
						}
					}
					// Flush this repository's leftovers under its own id, so the final message
					// below always carries an empty list.
					if (listItems.Count > 0)
					{
						SendConsolidatedTextLog(
							commandId, 
							new ServerManager.Lib.Views.TextLogs.TextLogOutputData(
								r, 
								Cmds.READ_STATUS, 
								dt2, 
								dt1, 
								d.MoveToPage, 
								maxPage,
								clearBuffer,
								d.AutoAdvance,
								count,
								listItems
								)
							);
						clearBuffer = false;
						listItems = new List<ServerManager.Lib.Views.TextLogs.MyListItem>();
					}
				}
				//  Has to be reset in additional repository pass.
				if (d.MoveToPage > maxPage)
				{
					d.MoveToPage = (maxPage > 0 ? maxPage : 1);
				}
				SendConsolidatedTextLog(
					commandId, 
					new ServerManager.Lib.Views.TextLogs.TextLogOutputData(
						null, 
						Cmds.READ_COMPLETE, 
						dt2, 
						dt1, 
						d.MoveToPage, 
						maxPage, 
						clearBuffer,
						d.AutoAdvance,
						count,
						listItems
						)
					);
			}
			catch (Exception e)
			{
				SendConsolidatedTextLog(commandId, new ServerManager.Lib.Views.TextLogs.TextLogOutputData(e));
			}
		}


		/// <summary>
		/// Parses the same list of repository ids as the consolidated text log request, but with
		/// report input data, and then queues a worker.
		/// </summary>
		private void GetTextLogReport()
		{
			if (ServerManager.Lib.Logging.Logger.LogDebug)
			{
				Status(Priority.Debug, "GetTextLogReport");
			}
			UInt16 numRepLogIds = br.ReadUInt16();
			List<RepositoryTextLogId> repLogIds = new List<RepositoryTextLogId>();
			for (int i = 0; i < numRepLogIds; i++)
			{
				repLogIds.Add(new RepositoryTextLogId(IpcServer.Dats, br));
			}
			ServerManager.Lib.Views.TextLogs.TextLogReportInputData d = new ServerManager.Lib.Views.TextLogs.TextLogReportInputData(IpcServer.Dats, br);
			ThreadPool.QueueUserWorkItem(new WaitCallback(GetTextLogReport), new object[] { commandId, repLogIds, d });
		}
		/// <summary>
		/// The worker passes the report input data to ReadPage, with the same error reporting as
		/// the other workers.
		/// </summary>
		private void GetTextLogReport(object userData)
		{
			try
			{
				object[] parms = (object[])userData;
				UInt16 _commandId = (UInt16)parms[0];
				try
				{
					List<RepositoryTextLogId> repLogIds = (List<RepositoryTextLogId>)parms[1];
					ServerManager.Lib.Views.TextLogs.TextLogReportInputData d = (ServerManager.Lib.Views.TextLogs.TextLogReportInputData)parms[2];
					ReadPage(_commandId, repLogIds, d);
				}
				catch (Exception e)
				{
					SendError(_commandId, e);
				}
			}
			catch (Exception e)
			{
				Logger.LogUnhandledException(e);
			}
		}
	}
}
