/*
 * Keeps the live state of a text-log monitor for one host and template: the current
 * TextLogMonitorResult held in `result`, plus a list of MaskCfgFilterImpls groups. Each group ties
 * a mask to the file names it matched and to one FilterImpl per filter. SynchronizeObjectPointer
 * reloads host and template configs from `dats` and lists matching files over SFTP or under
 * impersonation. It then prunes and adds groups and rebuilds result items through
 * SynchronizeResult. OnTimerCallback runs each group's less-than rules, updates a copy of the
 * result, saves it and fires subscriptions. The ClearMonitorState overloads copy the result and
 * mark non-OK items Clear. All access to the group list takes a lock on the list itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Renci.SshNet;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.History;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Security;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.TextLog;
using ServerManager.Lib.Templates.LogMonitors.TextLog.Monitor;

namespace ServerManager.Lib.Monitors.LogMonitors.TextLog.Monitor
{
	/// <summary>
	/// This class stores the state and history for monitored profile.
	/// </summary>
	public class StateDat : BaseLockStateDat, ITimerCallback, IFileResultItem
	{
		/// <summary>
		/// Format version returned by the Version property.
		/// </summary>
		private const byte VERSION_1 = 1;

		#region Fields

		/// <summary>
		/// Groups of mask, files and filters. The timer callback, sync and query methods all lock
		/// on this list. Monitor locks are reentrant, so methods that call GetMaskCfgFilterImpls
		/// while already holding the lock do not deadlock.
		/// </summary>
		List<MaskCfgFilterImpls> maskCfgFilterImplss = new List<MaskCfgFilterImpls>();

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="StateDat"/> class.
		/// </summary>
		/// <param name="hostCfg">The host Cfg.</param>
		/// <param name="templateCfg">The template Cfg.</param>
		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg) :
			base(hostCfg, templateCfg)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StateDat"/> class.
		/// </summary>
		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg, byte version, BinaryReader br) :
			base(hostCfg, templateCfg, version, br)
		{
		}

		#endregion

		/// <summary>
		/// Starts with an empty text-log result, so the casts of `result` to TextLogMonitorResult
		/// in this class hold before any state is saved.
		/// </summary>
		protected override void Initialize()
		{
			result = new TextLogMonitorResult();
		}

		/// <summary>
		/// Clears the state.
		/// </summary>
		public override void ClearMonitorState(DateTime now, string message, IStatus observer)
		{
			// Passing a null key makes IsNullOrEmpty(key) true in the overload, so every item
			// worse than OK is cleared.
			ClearMonitorState(now, null, message, observer);
		}

		/// <summary>
		/// Builds a fresh result from copies of the current items and swaps it in whole. If
		/// OpenForWrite fails, nothing changes, no history is logged and no event fires.
		/// </summary>
		public override MonitorResult ClearMonitorState(DateTime now, string key, string message, IStatus observer)
		{
			List<TextLogMonitorResultItem> list = new List<TextLogMonitorResultItem>();
			TextLogMonitorResult result = new TextLogMonitorResult(now);
			result.EndTime = now;

			if (OpenForWrite())
			{
				lastTimeStateCleared = now.Ticks;
				dropNextRecoveryAction = false;
				TextLogMonitorResult textLogMonitorResult = (TextLogMonitorResult)this.result;
				List<TextLogMonitorResultItem> copiedItems = new List<TextLogMonitorResultItem>();

				foreach (TextLogMonitorResultItem item in textLogMonitorResult.Items)
				{
					// Each item is copied before it is changed, so the previous result object is
					// never mutated.
					TextLogMonitorResultItem r = new TextLogMonitorResultItem(item);
					copiedItems.Add(r);

					// Only items ranked above OK are cleared. For example, with key "errors", an
					// Error item keyed "errors" gets state Clear, StartTime and EndTime set to
					// now, and the new message. An OK item, or one with another key, is copied
					// unchanged.
					if (r.MonitorState > MonitorStates.OK)
					{
						if (String.IsNullOrEmpty(key) || r.Key == key)
						{
							r.StartTime = now;
							r.EndTime = now;
							r.MonitorState = MonitorStates.Clear;
							r.Message = message;

							list.Add(r);
						}
					}

					result.Add(r);
				}

				// Called once, after every copied item has been added, so it sees the cleared
				// states.
				result.SetMonitorState();
				this.result = result;

				// Closes what OpenForWrite opened before history is written and subscribers are
				// notified.
				Close();

				ICollectionMonitorHistory ch = HistoryFactory.CreateCollectionHistory(hostCfg, templateCfg, observer);

				foreach (TextLogMonitorResultItem r in list)
				{
					// One history entry per cleared item, logged by mask key only, with no file
					// name.
					ch.Log(r.Key, MonitorStates.Clear, message);
				}

				MonitorCompleteSubscriptions.Fire(this);
			}

			// This is the new result when the open succeeded, or the untouched previous one
			// otherwise.
			return (TextLogMonitorResult)this.result;
		}

		/// <summary>
		/// Same flow as the overload without a file name, but a non-empty key clears only items
		/// whose Key and FileName both match. With an empty key, fileName is ignored and all non-OK
		/// items are cleared.
		/// </summary>
		public MonitorResult ClearMonitorState(DateTime now, string key, string fileName, string message, IStatus observer)
		{
			List<TextLogMonitorResultItem> list = new List<TextLogMonitorResultItem>();
			TextLogMonitorResult result = new TextLogMonitorResult(now);
			result.EndTime = now;

			if (OpenForWrite())
			{
				lastTimeStateCleared = now.Ticks;
				dropNextRecoveryAction = false;
				TextLogMonitorResult textLogMonitorResult = (TextLogMonitorResult)this.result;
				List<TextLogMonitorResultItem> copiedItems = new List<TextLogMonitorResultItem>();

				foreach (TextLogMonitorResultItem item in textLogMonitorResult.Items)
				{
					TextLogMonitorResultItem r = new TextLogMonitorResultItem(item);
					copiedItems.Add(r);

					if (r.MonitorState > MonitorStates.OK)
					{
						if (String.IsNullOrEmpty(key) || (r.Key == key && r.FileName == fileName))
						{
							r.StartTime = now;
							r.EndTime = now;
							r.MonitorState = MonitorStates.Clear;
							r.Message = message;

							list.Add(r);
						}
					}

					result.Add(r);
				}

				result.SetMonitorState();
				this.result = result;

				Close();

				ICollectionMonitorHistory ch = HistoryFactory.CreateCollectionHistory(hostCfg, templateCfg, observer);

				foreach (TextLogMonitorResultItem r in list)
				{
					ch.Log(r.Key, MonitorStates.Clear, message);
				}

				MonitorCompleteSubscriptions.Fire(this);
			}

			return (TextLogMonitorResult)this.result;
		}

		/// <summary>
		/// Scans the items under key and returns the first whose FileName equals fileName. Returns
		/// null when none matches or when `result` is not a TextLogMonitorResult.
		/// </summary>
		public MonitorResult GetLastItemResult(string key, string fileName)
		{
			TextLogMonitorResult r = result as TextLogMonitorResult;

			if (r != null)
			{
				foreach (TextLogMonitorResultItem i in r.GetResults(key))
				{
					if (i.FileName == fileName)
					{
						return i;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Returns null, not an empty list, when `result` is not a TextLogMonitorResult.
		/// </summary>
		public override List<BaseCollectionMonitorResultItem> GetLastItemResults(string key)
		{
			TextLogMonitorResult r = result as TextLogMonitorResult;

			if (r != null)
			{
				return r.GetResults(key);
			}

			return null;
		}

		protected override byte Version
		{
			get { return VERSION_1; }
		}

		public override DatFileTypes FileType
		{
			get { return DatFileTypes.TextLogMonitorStateDat; }
		}

		/// <summary>
		/// Deserializes the saved result as the text-log result type, matching the type Initialize
		/// creates.
		/// </summary>
		protected override MonitorResult ReadResult(BinaryReader br)
		{
			return new TextLogMonitorResult(br);
		}

		/// <summary>
		/// Matches groups on MaskCfg.Key, while the file-based lookup below matches on Name. It
		/// always returns a new list, which may be empty, so callers can use it outside the lock.
		/// </summary>
		public List<MaskCfgFilterImpls> GetMaskCfgFilterImpls(MaskCfg maskCfg)
		{
			List<MaskCfgFilterImpls> list = new List<MaskCfgFilterImpls>();

			lock (maskCfgFilterImplss)
			{
				foreach (MaskCfgFilterImpls i in maskCfgFilterImplss)
				{
					if (i.MaskCfg.Key == maskCfg.Key)
					{
						list.Add(i);
					}
				}
			}

			return list;
		}

		/// <summary>
		/// Returns the first group with this mask Name that holds the file, or null.
		/// </summary>
		public MaskCfgFilterImpls GetMaskCfgFilterImpls(MaskCfg maskCfg, string fileName)
		{
			lock (maskCfgFilterImplss)
			{
				MaskCfgFilterImpls r = null;

				foreach (MaskCfgFilterImpls i in maskCfgFilterImplss)
				{
					if (i.MaskCfg.Name == maskCfg.Name && i.ContainsFile(fileName))
					{
						r = i;
						break;
					}
				}

				return r;
			}
		}

		#region ITimerCallback Members

		/// <summary>
		/// Runs the less-than rules on a timer. It returns early when the lock is not acquired,
		/// when the host or template is disabled, or when the template is not assigned to the host.
		/// Otherwise each group whose rules report a status updates, saves and publishes a copy of
		/// the result.
		/// </summary>
		public void OnTimerCallback(DateTime dt, IStatus observer)
		{
			// Lock(false) does not wait. If another download or monitor pass holds it, this tick
			// is dropped rather than queued.
			if (!Lock(false))
			{
				Status(Priority.Debug, "Download/Monitor in progress...Less than rule execution dropped.");
				return;
			}

			try
			{
				lock (maskCfgFilterImplss)
				{
					// A config counts as active only when Enabled is set and Disabled is not.
					if (!hostCfg.EnableDisableCfg.Enabled || hostCfg.EnableDisableCfg.Disabled)
					{
						return;
					}

					if (!templateCfg.EnableDisableCfg.Enabled || templateCfg.EnableDisableCfg.Disabled)
					{
						return;
					}

					// is assigned
					bool isAssigned = false;

					// The template must appear somewhere in the host's assigned template tree, or
					// no rules run.
					foreach (TemplateCfg i in hostCfg.GetAssignedTemplateTree())
					{
						if (i.Id == templateCfg.Id)
						{
							isAssigned = true;
							break;
						}
					}

					if (!isAssigned)
					{
						return;
					}

					foreach (MaskCfgFilterImpls i in maskCfgFilterImplss)
					{
						// Taken before the rules run and passed to SaveState for this group's
						// save.
						DateTime startTime = DateTime.Now;

						// A null status means no rule reported anything for this group, so the
						// result is left alone.
						MonitorStatus ms = i.ExecuteLessThanRules(dt, observer);

						if (ms != null)
						{
							// update state
							if (result.MonitorState != MonitorStates.OK || ms.MonitorState != MonitorStates.OK)
							{
								// A cast of null yields null, so the null branch starts an empty
								// result. Otherwise the result is copied, so the live one is
								// replaced only through SaveState.
								TextLogMonitorResult r = (TextLogMonitorResult)result;

								if (r == null)
								{
									r = new TextLogMonitorResult();
								}
								else
								{
									r = new TextLogMonitorResult(r);
								}

								// Items for this mask name; only those whose file belongs to this
								// group are updated below.
								List<BaseCollectionMonitorResultItem> list = r.GetResults(i.MaskCfg.Name);

								foreach (TextLogMonitorResultItem j in list)
								{
									if (i.ContainsFile(j.FileName))
									{
										if (j.MonitorState != MonitorStates.OK || ms.MonitorState != MonitorStates.OK)
										{
											TextLogMonitorResultItem k = j;

											// remove initialize state..
											if (k.MonitorState == MonitorStates.Initialized)
											{
												r.RemoveItem(j);

												k = new TextLogMonitorResultItem(i.MaskCfg.Name);
												k.FileName = j.FileName;

												r.Add(k);
											}

											k.MonitorState = ms.MonitorState;
											k.Message = ms.Message;
											k.EndTime = j.StartTime = DateTime.Now;
										}
									}
								}

								// The overall message is cleared and the state is recomputed from
								// the updated items, with both times stamped now.
								r.Message = null;
								r.SetMonitorState();
								r.EndTime = r.StartTime = DateTime.Now;

								// log history
								try
								{
									// Written only when the template retains history, once per
									// item found for this mask.
									if (templateCfg.BaseCfg.RetainHistory)
									{
										foreach (TextLogMonitorResultItem j in list)
										{
											HistoryFactory.Create(hostCfg, templateCfg, this).Append(j);
										}
									}
								}
								catch (Exception x)
								{
									// A history failure is reported but does not stop the state
									// from being saved and published.
									Status(Priority.Error, String.Format(Resources.STR_UNABLE_TO_SAVE_HISTORY, x.Message));
								}

								// save the state
								SaveState(startTime, r, true);

								// notify event manager status changed
								MonitorStateSubscriptions.Fire(new MonitorStateUpdateData(hostCfg.GetMonitorState(), templateCfg.Id, r.MonitorState, r.ShortMessage));
								// Fires after the save and state notification for this group, so
								// it can fire once per group in one tick.
								MonitorCompleteSubscriptions.Fire(this);
							}
						}
					}
				}
			}
			finally
			{
				// In a finally block, so the early returns for disabled or unassigned configs
				// still release the lock.
				UnLock();
			}
		}

		#endregion

		/// <summary>
		/// Resets each group's filters under the list lock so the timer callback cannot run them at
		/// the same time.
		/// </summary>
		public void ResetCallbackVariables()
		{
			lock (maskCfgFilterImplss)
			{
				foreach (MaskCfgFilterImpls i in maskCfgFilterImplss)
				{
					i.ResetCallbackVariables();
				}
			}
		}

		/// <summary>
		/// Unions the files of every group sharing the mask Key, skipping duplicates and keeping
		/// first-seen order. For example, groups with {a.log} and {a.log, b.log} give [a.log,
		/// b.log].
		/// </summary>
		public string[] GetMatchingFiles(MaskCfg maskCfg)
		{
			List<string> list = new List<string>();

			lock (maskCfgFilterImplss)
			{
				foreach (MaskCfgFilterImpls i in GetMaskCfgFilterImpls(maskCfg))
				{
					if (i != null)
					{
						foreach (string j in i.FileNames)
						{
							if (!list.Contains(j))
							{
								list.Add(j);
							}
						}
					}
				}
			}

			return list.ToArray();
		}

		/// <summary>
		/// True when at least one group shares the mask Key.
		/// </summary>
		public bool ContainsMaskCfg(MaskCfg maskCfg)
		{
			lock (maskCfgFilterImplss)
			{
				List<MaskCfgFilterImpls> list = GetMaskCfgFilterImpls(maskCfg);

				return list != null && list.Count > 0;
			}
		}

		/// <summary>
		/// Looks only in groups matched by mask Key.
		/// </summary>
		public bool ContainsFileName(MaskCfg maskCfg, string fileName)
		{
			lock (maskCfgFilterImplss)
			{
				foreach (MaskCfgFilterImpls i in GetMaskCfgFilterImpls(maskCfg))
				{
					if (i.FileNames.Contains(fileName))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// A non-forced sync, which skips re-listing files when the template is disabled.
		/// </summary>
		public void SynchronizeObjectPointer(IStatus observer)
		{
			SynchronizeObjectPointer(false, observer);
		}

		/// <summary>
		/// Refreshes config pointers, then reconciles groups with the files found on the host.
		/// First it prunes groups and files that no longer exist, then it adds groups for new
		/// matches. The result is rebuilt only if something changed.
		/// </summary>
		public void SynchronizeObjectPointer(bool force, IStatus observer)
		{
			// results
			bool resultChanged = false;

			lock (maskCfgFilterImplss)
			{
				// Reloads the host by Id. If the host or template has been removed from `dats`,
				// every group is dropped and the result is not rebuilt.
				HostCfg hostCfg = dats.HostsDat.GetItem(this.hostCfg.Id);

				if (hostCfg == null)
				{
					maskCfgFilterImplss.Clear();
					return;
				}

				this.hostCfg = hostCfg;

				TemplateCfg templateCfg = dats.TemplatesDat.GetItem(this.templateCfg.Id);

				if (templateCfg == null)
				{
					maskCfgFilterImplss.Clear();
					return;
				}

				this.templateCfg = templateCfg;

				// With force, a disabled template is still re-synced; otherwise it is left as is.
				if (!force)
				{
					if (!templateCfg.EnableDisableCfg.Enabled || templateCfg.EnableDisableCfg.Disabled)
					{
						return;
					}
				}

				// *** set all configurations (pointers) ***
				TextLogMonitorTemplateCfg textLogMonitorTemplateCfg = (TextLogMonitorTemplateCfg)templateCfg.BaseCfg;
				Impersonation impersonation = null;
				SftpClient sh = null;

				try
				{
					// Opens one SFTP client or one impersonation session for all file listings
					// below. The finally block disconnects whichever was opened.
					if (hostCfg.SftpClientCfg.Enabled)
					{
						sh = hostCfg.CreateSftpClient();
					}
					else
					{
						impersonation = new Impersonation(hostCfg);
					}

					List<MaskCfgFilterImpls> removeList = null;

					// Phase one checks each existing group against the current template and the
					// files now present.
					foreach (MaskCfgFilterImpls i in maskCfgFilterImplss)
					{
						MaskCfg maskCfg2 = textLogMonitorTemplateCfg.GetMask(i.MaskCfg.Name) as MaskCfg;

						// The mask no longer exists in the template, so the whole group is queued
						// for removal.
						if (maskCfg2 == null)
						{
							if (removeList == null)
							{
								removeList = new List<MaskCfgFilterImpls>();
							}

							removeList.Add(i);
						}
						else
						{
							List<string> list = hostCfg.SftpClientCfg.Enabled ? maskCfg2.GetMatchingFiles(sh, textLogMonitorTemplateCfg.IgnoreFileNotFoundErrors) : maskCfg2.GetMatchingFiles(hostCfg, textLogMonitorTemplateCfg.IgnoreFileNotFoundErrors);

							if (!maskCfg2.UseLogicalFileName)
							{
								// Iterates over a snapshot because RemoveFile changes FileNames.
								// For a date/time mask, the vanished file is passed once to
								// ExecuteCollectionItem before it is dropped.
								foreach (string j in i.FileNames.ToArray())
								{
									if (!list.Contains(j))
									{
										// this is a weird case..   where file exist, then monitor executes, then file removed.
										// To fix this, we need to log the state of the filter
										if (FileSystemHelper.IsDateTimeMask(maskCfg2.Name))
										{
											TextLogMonitor textLogMonitor = new TextLogMonitor(hostCfg, templateCfg, DateTime.Now, null);
											
											object[] parameters = new object[]{
												maskCfg2,
												j
											};
											
											textLogMonitor.ExecuteCollectionItem(parameters);
										}
										i.RemoveFile(j);

										// A group left with no files is queued for removal once,
										// even if several files vanish.
										if (i.FileNames.Count == 0)
										{
											if (removeList == null)
											{
												removeList = new List<MaskCfgFilterImpls>();
											}
											if (!removeList.Contains(i))
											{
												removeList.Add(i);
											}
										}

										resultChanged = true;
									}
								}
							}
							else
							{
								// Logical-name masks collect vanished files only for date/time
								// masks. One execution then runs over the group's whole file list
								// before those files are removed. For example, files {d1, d2} with
								// d1 gone runs once with both, then removes d1.
								List<string> logicalFiles = new List<string>();

								foreach (string fileName in i.FileNames)
								{
									if (!list.Contains(fileName))
									{
										if (FileSystemHelper.IsDateTimeMask(maskCfg2.Name))
										{
											logicalFiles.Add(fileName);
										}
									}
								}

								if (logicalFiles != null && logicalFiles.Count > 0)
								{
									TextLogMonitor textLogMonitor = new TextLogMonitor(hostCfg, i.TemplateCfg, DateTime.Now, null);
									
									object[] parameters = new object[]{
										maskCfg2,
										i.FileNames
									};
									
									textLogMonitor.ExecuteCollectionItem(parameters);

									foreach (string fileName in logicalFiles)
									{
										i.RemoveFile(fileName);
										resultChanged = true;
									}
								}
							}
						}
					}

					// Removal happens after the loop because changing a List during foreach
					// throws.
					if (removeList != null)
					{
						foreach (MaskCfgFilterImpls i in removeList)
						{
							maskCfgFilterImplss.Remove(i);
						}

						resultChanged = true;
					}

					// Phase two adds groups and files that the template's masks now match.
					foreach (MaskCfg maskCfg1 in textLogMonitorTemplateCfg.MaskCfgs)
					{
						List<string> list = hostCfg.SftpClientCfg.Enabled ? maskCfg1.GetMatchingFiles(sh, textLogMonitorTemplateCfg.IgnoreFileNotFoundErrors) : maskCfg1.GetMatchingFiles(hostCfg, textLogMonitorTemplateCfg.IgnoreFileNotFoundErrors);

						if (!maskCfg1.UseLogicalFileName)
						{
							// Without logical names, each matched file gets its own group per mask
							// name. An existing group holding the file is re-pointed; otherwise a
							// new single-file group is created.
							foreach (string j in list)
							{
								// find..
								bool found = false;

								foreach (MaskCfgFilterImpls i in maskCfgFilterImplss)
								{
									if (i.MaskCfg.Name == maskCfg1.Name && i.ContainsFile(j))
									{
										i.SynchronizeObjectPointer(hostCfg, templateCfg, maskCfg1, this);
										found = true;
										break;
									}
								}

								// didnt find..   then add
								if (!found)
								{
									MaskCfgFilterImpls impls = new MaskCfgFilterImpls(dats, hostCfg, templateCfg, maskCfg1, this);
									impls.AddFile(j);
									maskCfgFilterImplss.Add(impls);

									resultChanged = true;
								}
							}

							if (list.Count == 0)
							{
								if (!textLogMonitorTemplateCfg.IgnoreFileNotFoundErrors)
								{
									if (!CBFile.IsMask(hostCfg, maskCfg1.Name))
									{
										list = hostCfg.SftpClientCfg.Enabled ? maskCfg1.GetMatchingFiles(sh, true) : maskCfg1.GetMatchingFiles(hostCfg, true);
									}
									else
									{
										// With a file mask and no matches, one empty group is kept
										// when none exists under this mask Key. Its filters then
										// exist before any file appears.
										List<MaskCfgFilterImpls> existingImpls = GetMaskCfgFilterImpls(maskCfg1);

										if (existingImpls == null || existingImpls.Count == 0)
										{
											MaskCfgFilterImpls impls = new MaskCfgFilterImpls(dats, hostCfg, templateCfg, maskCfg1, this);
											maskCfgFilterImplss.Add(impls);
											resultChanged = true;
										}
									}
								}
								else
								{
									// mask or not ignores file not found errors.  a common example is when using date/time mask in file name
									// if we dont add, change date, then notifications / recovery actions will not occur.
									List<MaskCfgFilterImpls> existingImpls = GetMaskCfgFilterImpls(maskCfg1);

									if (existingImpls == null || existingImpls.Count == 0)
									{
										MaskCfgFilterImpls impls = new MaskCfgFilterImpls(dats, hostCfg, templateCfg, maskCfg1, this);
										maskCfgFilterImplss.Add(impls);
										resultChanged = true;
									}
								}
							}
						}
						else
						{
							// find..
							bool found = false;

							// With logical names, all matched files share the first group with
							// this mask Name, and new files are added to it.
							foreach (MaskCfgFilterImpls i in maskCfgFilterImplss)
							{
								if (i.MaskCfg.Name == maskCfg1.Name)
								{
									found = true;

									foreach (string j in list)
									{
										if (!i.ContainsFile(j))
										{
											i.AddFile(j);
											resultChanged = true;
										}
									}

									i.SynchronizeObjectPointer(hostCfg, templateCfg, maskCfg1, this);
									break;
								}
							}

							// didnt find..   then add
							if (!found)
							{
								MaskCfgFilterImpls impls = new MaskCfgFilterImpls(dats, hostCfg, templateCfg, maskCfg1, this);

								foreach (string j in list)
								{
									if (!impls.ContainsFile(j))
									{
										impls.AddFile(j);
									}
								}

								maskCfgFilterImplss.Add(impls);

								resultChanged = true;
							}
						}
					}
				}
				finally
				{
					if (impersonation != null)
					{
						impersonation.Disconnect();
					}

					if (sh != null)
					{
						sh.Disconnect();
					}
				}

				// Rebuilds result items and publishes the state only when groups or files changed
				// and the template is not in Scan mode.
				if (resultChanged)
				{
					if (!textLogMonitorTemplateCfg.Scan)
					{
						SynchronizeResult();

						MonitorStateSubscriptions.Fire(new MonitorStateUpdateData(hostCfg.GetMonitorState(), templateCfg.Id, result.MonitorState, result.ShortMessage));
					}
				}
			}
		}

		/// <summary>
		/// Works on a copy of the result. It drops items whose key and file no longer belong to any
		/// group. It adds "Initialized" items for groups that have no item at all. The copy is
		/// saved only when something changed. A group with files a and b, where a already has an
		/// item, gets no new item for b.
		/// </summary>
		private void SynchronizeResult()
		{
			TextLogMonitorResult result = (TextLogMonitorResult)this.result;
			result = new TextLogMonitorResult(result);
			result.StartTime = DateTime.Now;

			bool resultUpdated = false;

			List<TextLogMonitorResultItem> removeList = null;

			foreach (TextLogMonitorResultItem item in result.Items)
			{
				bool found = false;

				foreach (MaskCfgFilterImpls i in maskCfgFilterImplss)
				{
					if (i.MaskCfg.Name == item.Key && i.ContainsFile(item.FileName))
					{
						found = true;
						break;
					}
				}

				if (!found)
				{
					if (removeList == null)
					{
						removeList = new List<TextLogMonitorResultItem>();
					}

					removeList.Add(item);
				}
			}

			if (removeList != null)
			{
				// Removal runs after enumerating Items, because removing inside that loop would
				// break the enumeration.
				foreach (MonitorResult mr in removeList)
				{
					result.RemoveItem(mr);
					resultUpdated = true;
				}
			}

			List<TextLogMonitorResultItem> addList = null;

			foreach (MaskCfgFilterImpls i in maskCfgFilterImplss)
			{
				bool found = false;

				foreach (TextLogMonitorResultItem item in result.Items)
				{
					if (i.MaskCfg.Name == item.Key && i.ContainsFile(item.FileName))
					{
						found = true;
						break;
					}
				}

				if (!found)
				{
					if (addList == null)
					{
						addList = new List<TextLogMonitorResultItem>();
					}

					foreach (string j in i.FileNames)
					{
						// One placeholder per file of the unmatched group, keyed by mask name.
						TextLogMonitorResultItem newItem = new TextLogMonitorResultItem(i.MaskCfg.Name, j);
						newItem.Message = "Initialized";
						// Zero duration, so the placeholder carries no elapsed time.
						newItem.EndTime = newItem.StartTime;

						addList.Add(newItem);
					}
				}
			}

			if (addList != null)
			{
				result.Items.AddRange(addList.ToArray());
				resultUpdated = true;
			}

			if (resultUpdated)
			{
				// Saved only when items were removed or added, with the current time as the start.
				SaveState(DateTime.Now, result, false);
			}
		}
	}

	/// <summary>
	/// Holds one mask's matched file names and one FilterImpl per filter. Each file add or remove
	/// is applied to the list and to every FilterImpl, so they stay in step.
	/// </summary>
	public class MaskCfgFilterImpls
	{
		Dats dats;
		HostCfg hostCfg;
		TemplateCfg templateCfg;
		MaskCfg maskCfg;
		/// <summary>
		/// Keyed by FilterCfg.Id, so several action assignments for one filter share a single
		/// FilterImpl.
		/// </summary>
		Dictionary<uint, FilterImpl> filterImpls = new Dictionary<uint, FilterImpl>();

		List<string> fileNames = new List<string>();

		public MaskCfgFilterImpls(Dats dats, HostCfg hostCfg, TemplateCfg templateCfg, MaskCfg maskCfg, IStatus observer)
		{
			this.dats = dats;
			// The file list is still empty at this point, so the filters built here get files only
			// through later AddFile calls.
			SynchronizeObjectPointer(hostCfg, templateCfg, maskCfg, observer);
		}

		public void AddFile(string fileName)
		{
			// Does not check for duplicates; the callers shown call ContainsFile first.
			fileNames.Add(fileName);

			foreach (FilterImpl f in filterImpls.Values)
			{
				f.AddFile(fileName);
			}
		}

		public void RemoveFile(string fileName)
		{
			fileNames.Remove(fileName);

			foreach (FilterImpl f in filterImpls.Values)
			{
				f.RemoveFile(fileName);
			}
		}

		public bool ContainsFile(string fileName)
		{
			return fileNames.Contains(fileName);
		}

		/// <summary>
		/// Returns the live list, not a copy. Callers that remove files while iterating take
		/// ToArray first.
		/// </summary>
		public List<string> FileNames
		{
			get { return fileNames; }
		}

		public TemplateCfg TemplateCfg
		{
			get { return templateCfg; }
		}

		public MaskCfg MaskCfg
		{
			get { return maskCfg; }
		}

		/// <summary>
		/// Returns the worst status reported by any filter. On a tie the earlier one is kept; with
		/// no reports it returns null. For example, Warning then Error gives Error.
		/// </summary>
		public MonitorStatus ExecuteLessThanRules(DateTime dt, IStatus observer)
		{
			MonitorStatus r = null;

			foreach (FilterImpl i in filterImpls.Values)
			{
				MonitorStatus s = i.ExecuteLessThanRules(dt, observer);

				if (s != null)
				{
					if (r == null || s.MonitorState > r.MonitorState)
					{
						r = s;
					}
				}
			}

			return r;
		}

		public void ResetCallbackVariables()
		{
			foreach (FilterImpl i in filterImpls.Values)
			{
				i.ResetCallbackVariables();
			}
		}

		/// <summary>
		/// Updates the config pointers, then reconciles the filters in three steps. Filters with no
		/// assignment in the mask are removed. Stale assignments are removed or re-pointed.
		/// Finally, any new filters and assignments are added.
		/// </summary>
		public void SynchronizeObjectPointer(HostCfg hostCfg, TemplateCfg templateCfg, MaskCfg maskCfg, IStatus observer)
		{
			this.hostCfg = hostCfg;
			this.templateCfg = templateCfg;
			this.maskCfg = maskCfg;

			List<FilterImpl> removeList = null;

			foreach (FilterImpl i in filterImpls.Values)
			{
				// A filter with no assignment left in the mask is queued for removal after the
				// loop.
				List<TextLogFilterActionAssignmentCfg> list = maskCfg.GetFilterActionAssignmentCfgs(i.FilterCfg);

				if (list == null || list.Count == 0)
				{
					if (removeList == null)
					{
						removeList = new List<FilterImpl>();
					}

					removeList.Add(i);
				}
				else
				{
					List<TextLogFilterActionAssignmentCfg> removeList1 = null;

					foreach (TextLogFilterActionAssignmentCfg j in i.FilterActionAssignmentCfgs)
					{
						// An assignment with no actions that does not set the monitor state is
						// dropped. So is one whose action ids no longer exist in the mask.
						if (j.ActionCfgs.Count == 0 && !j.SetMonitorState)
						{
							if (removeList1 == null)
							{
								removeList1 = new List<TextLogFilterActionAssignmentCfg>();
							}

							removeList1.Add(j);
						}
                        else
                        {
                            TextLogFilterActionAssignmentCfg filterActionAssignmentCfg = maskCfg.GetFilterActionAssignmentCfg(i.FilterCfg, j.ActionIdsCfg);

                            if (filterActionAssignmentCfg == null)
                            {
                                if (removeList1 == null)
                                {
                                    removeList1 = new List<TextLogFilterActionAssignmentCfg>();
                                }

                                removeList1.Add(j);
                            }
                            else if (!j.Equals(filterActionAssignmentCfg) || !i.FilterCfg.Equals(filterActionAssignmentCfg.FilterCfg))
                            {
                                i.SynchronizeObjectPointer(new HostTemplateContainer(hostCfg, templateCfg), maskCfg, filterActionAssignmentCfg);
                                Status(observer, Priority.Debug, string.Format("Updated filter/action configuration.  Filter: '{0}'  Action(s): '{1}'", i.FilterCfg, filterActionAssignmentCfg.ActionNames));
                            }
                            else if (!i.Container.TemplateCfg.Equals(templateCfg) || !i.Container.HostCfg.Equals(hostCfg))
                            {
                                i.SynchronizeObjectPointer(new HostTemplateContainer(hostCfg, templateCfg), maskCfg, filterActionAssignmentCfg);
                                Status(observer, Priority.Debug, string.Format("Updated filter/action template pointer.  Filter: '{0}'  Action(s): '{1}'", i.FilterCfg, filterActionAssignmentCfg.ActionNames));
                            }
                        }
                    }

                    // Removed after the loop, since the loop enumerates the assignment list.
                    if (removeList1 != null)
                    {
                        foreach (TextLogFilterActionAssignmentCfg j in removeList1)
                        {
                            i.RemoveFilterActionAssignmentCfg(j);
                            Status(observer, Priority.Debug, string.Format("Removed filter/action from list.  Filter: '{0}'  Action(s): '{1}'", j.FilterCfg, j.ActionNames));
                        }
                    }
                }
            }

            if (removeList != null)
            {
                foreach (FilterImpl i in removeList)
                {
                    filterImpls.Remove(i.FilterCfg.Id);
                    Status(observer, Priority.Info, string.Format("Removed filter from list.  Filter: '{0}'  Filter Count: '{1}'", i.ToString(), filterImpls.Count));
                }
            }

            // Walks every assignment in the mask; entries with a null FilterCfg are skipped.
            foreach (TextLogFilterActionAssignmentCfg j in maskCfg.FilterActionAssignmentCfgCollection.Items)
            {
                FilterCfg filterCfg = j.FilterCfg;

                if (filterCfg != null)
                {
                    FilterImpl filterImpl = null;

                    // add file impl
                    if (!filterImpls.ContainsKey(filterCfg.Id))
                    {
                        // A new filter is seeded with every file the group already tracks, so it
                        // stays in step with fileNames.
                        filterImpl = new FilterImpl(dats, new HostTemplateContainer(hostCfg, templateCfg), maskCfg, filterCfg, observer);
                        filterImpls.Add(filterCfg.Id, filterImpl);
                        foreach (string fileName in fileNames)
                        {
                            filterImpl.AddFile(fileName);
                        }
                    }
                    else
                    {
                        filterImpl = filterImpls[filterCfg.Id];
                    }

                    // add filter action cfg
                    if (!filterImpl.ContainsFilterActionAssignmentCfg(j))
                    {
                        // A failed add is reported and skipped, so the other assignments are still
                        // processed.
                        try
                        {
                            filterImpl.AddFilterActionAssignmentCfg(j);
                            Status(observer, Priority.Info, string.Format("Added filter/action to list.  Filter: '{0}'  Action(s): '{1}'  Filter Count: '{2}'", j.FilterCfg, j.ActionNames, filterImpls.Count));
                        }
                        catch (Exception e)
                        {
                            Status(observer, Priority.Error, string.Format("Unable to add filter/action to list.  Filter: '{0}'  Filter Count: '{1}'  Error: {2}", filterImpl.FilterCfg, filterImpls.Count, e.Message));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a snapshot array, so later changes to the dictionary do not affect callers.
        /// </summary>
        public FilterImpl[] FilterImpls
        {
            get { return filterImpls.Values.ToArray(); }
        }

        /// <summary>
        /// Prefixes each message with the mask name; observer must not be null.
        /// </summary>
        void Status(IStatus observer, Priority pri, string msg)
        {
            observer.Status(pri, string.Format("'{0}': {1}", maskCfg.Name, msg));
        }
    }
}
