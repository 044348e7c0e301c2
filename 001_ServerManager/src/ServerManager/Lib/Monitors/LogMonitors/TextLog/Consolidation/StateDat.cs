/*
 * Holds the saved consolidation result for one host and template pair, along with a list of
 * per-mask filter objects that track the log files each mask currently matches.
 * SynchronizeObjectPointer rescans the host, either over SFTP or under impersonation, and adds,
 * drops or refreshes those filters. SynchronizeResult then lines up the result items, keyed by
 * mask name plus file name, with the filters. OnTimerCallback runs each filter's less-than rules
 * under the base lock and writes non-OK outcomes into a copied result before saving it and firing
 * events. The ClearMonitorState overloads reset non-OK items to Clear, log each reset to history
 * and fire completion.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

using Ionic.Zip;

using Renci.SshNet;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.History;
using ServerManager.Lib.IO;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Security;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.TextLog.Consolidation;

#endregion Using directives

namespace ServerManager.Lib.Monitors.LogMonitors.TextLog.Consolidation
{
	/// <summary>
	/// Text log consolidation state for one host and template; result, hostCfg, templateCfg, dats,
	/// Lock, OpenForWrite, Close and SaveState come from the base class.
	/// </summary>
	public class StateDat : BaseLockStateDat, ITimerCallback, IFileResultItem
	{
		#region Constants

		private const byte VERSION_1 = 1;

		#endregion Constants

		#region Members

		/// <summary>
		/// One entry per mask, or per mask and file when the mask uses physical file names; each
		/// entry owns the file names it tracks. The list doubles as the lock object for the filter
		/// operations below.
		/// </summary>
		private List<MaskCfgFilterImpls> maskCfgFilterImplss = new List<MaskCfgFilterImpls>();

		#endregion Members

		#region Public Methods

		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg)
			: base(hostCfg, templateCfg)
		{
		}

		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg, byte version, BinaryReader br)
			: base(hostCfg, templateCfg, version, br)
		{
		}

		#endregion Public Methods

		#region BaseLockStateDat

		/// <summary>
		/// A fresh state starts with an empty consolidation result, so the casts to
		/// TextLogConsolidationResult elsewhere in this class hold.
		/// </summary>
		protected override void Initialize()
		{
			result = new TextLogConsolidationResult();
		}

		/// <summary>
		/// A null key clears every non-OK item, whatever its mask or file.
		/// </summary>
		public override void ClearMonitorState(DateTime now, string message, IStatus observer)
		{
			ClearMonitorState(now, null, message, observer);
		}

		/// <summary>
		/// Builds a new result from copies of the current items instead of editing them in place,
		/// so the stored result is swapped whole. When OpenForWrite fails nothing changes and the
		/// current result is returned. Example: items A in Error and B in OK with key A give A as
		/// Clear with StartTime and EndTime set to now, B copied unchanged, and one history entry
		/// for A.
		/// </summary>
		public override MonitorResult ClearMonitorState(DateTime now, string key, string message, IStatus observer)
		{
			List<TextLogConsolidationResultItem> logs = new List<TextLogConsolidationResultItem>();
			TextLogConsolidationResult rslt = new TextLogConsolidationResult(now);
			rslt.EndTime = now;

			if (OpenForWrite())
			{
				// The clear time and the dropNextRecoveryAction reset are recorded only once the
				// write open has succeeded.
				this.lastTimeStateCleared = now.Ticks;
				dropNextRecoveryAction = false;

				// have to go through and look for items that are not ok in the current state and clear them
				TextLogConsolidationResult trslt = (TextLogConsolidationResult)result;

				foreach (TextLogConsolidationResultItem rcmrItem in trslt.Items)
				{
					TextLogConsolidationResultItem item = new TextLogConsolidationResultItem(rcmrItem);

					// Relies on the enum order: every state ranked above OK is cleared, while OK
					// and anything ranked below it are copied untouched.
					if (item.MonitorState > MonitorStates.OK)
					{
						if (String.IsNullOrEmpty(key) || item.Key == key)
						{
							// change message and times
							item.StartTime = now;
							item.EndTime = now;

							// update
							item.MonitorState = MonitorStates.Clear;
							item.Message = message;

							// backup for logging
							logs.Add(item);
						}
					}

					// stamp new result
					rslt.Add(item);
				}

				// set monitor state
				rslt.SetMonitorState();

				// save to state dat
				result = rslt;

				// will need to save back out
				Close();

				// have to log it
				ICollectionMonitorHistory history = HistoryFactory.CreateCollectionHistory(hostCfg, templateCfg, observer);
				// History is written only after Close has stored the new result, and it uses the
				// copies collected in logs, so each cleared item gets one Clear entry under its
				// key.
				foreach(TextLogConsolidationResultItem trcrItem in logs)
				{
					history.Log(trcrItem.Key, MonitorStates.Clear, message);
				}

				// fire the events
				MonitorCompleteSubscriptions.Fire(this);
			}

			// This is the new result when the open succeeded and the untouched previous one
			// otherwise.
			return (TextLogConsolidationResult)result;
		}

		/// <summary>
		/// Same flow as the key-only overload, but narrowed to one file of a mask.
		/// </summary>
		public MonitorResult ClearMonitorState(DateTime now, string key, string fileName, string message, IStatus observer)
		{
			List<TextLogConsolidationResultItem> logs = new List<TextLogConsolidationResultItem>();
			TextLogConsolidationResult rslt = new TextLogConsolidationResult(now);
			rslt.EndTime = now;

			if (OpenForWrite())
			{
				this.lastTimeStateCleared = now.Ticks;
				dropNextRecoveryAction = false;

				// have to go through and look for items that are not ok in the current state and clear them
				TextLogConsolidationResult trslt = (TextLogConsolidationResult)result;

				foreach (TextLogConsolidationResultItem rcmrItem in trslt.Items)
				{
					TextLogConsolidationResultItem item = new TextLogConsolidationResultItem(rcmrItem);

					if (item.MonitorState > MonitorStates.OK)
					{
						// Because && binds tighter than ||, an empty key still clears every non-OK
						// item regardless of fileName; otherwise both key and file name must
						// match.
						if (String.IsNullOrEmpty(key) || item.Key == key && item.FileName == fileName)
						{
							// change message and times
							item.StartTime = now;
							item.EndTime = now;

							// update
							item.MonitorState = MonitorStates.Clear;
							item.Message = message;

							// backup for logging
							logs.Add(item);
						}
					}

					// stamp new result
					rslt.Add(item);
				}

				// set monitor state
				rslt.SetMonitorState();

				// save to state dat
				result = rslt;

				// will need to save back out
				Close();

				// have to log it
				ICollectionMonitorHistory history = HistoryFactory.CreateCollectionHistory(hostCfg, templateCfg, observer);
				foreach (TextLogConsolidationResultItem trcrItem in logs)
				{
					history.Log(trcrItem.Key, MonitorStates.Clear, message);
				}

				// fire the events
				MonitorCompleteSubscriptions.Fire(this);
			}

			return (TextLogConsolidationResult)result;
		}

		/// <summary>
		/// Returns the first item under key whose file name matches, or null when no consolidation
		/// result is held or nothing matches.
		/// </summary>
		public MonitorResult GetLastItemResult(string key, string fileName)
		{
			TextLogConsolidationResult r = result as TextLogConsolidationResult;
			if (r != null)
			{
				foreach (TextLogConsolidationResultItem re in r.GetResults(key))
				{
					if (re.FileName == fileName)
					{
						return re;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns every item stored under the mask key, or null when the held result is not a
		/// consolidation result.
		/// </summary>
		public override List<BaseCollectionMonitorResultItem> GetLastItemResults(string key)
		{
			TextLogConsolidationResult r = result as TextLogConsolidationResult;
			if (r != null)
			{
				return r.GetResults(key);
			}
			return null;
		}

		protected override byte Version
		{
			get
			{
				return VERSION_1;
			}
		}

		public override DatFileTypes FileType
		{
			get
			{
				return DatFileTypes.TextLogConsolidationStateDat;
			}
		}

		/// <summary>
		/// Deserializes the stored result as the same type that Initialize creates.
		/// </summary>
		protected override MonitorResult ReadResult(BinaryReader br)
		{
			return new TextLogConsolidationResult(br);
		}

		/// <summary>
		/// Matches on MaskCfg.Key and returns a new list, empty when nothing matches, so callers
		/// can iterate it after the lock is released.
		/// </summary>
		public List<MaskCfgFilterImpls> GetMaskCfgFilterImpls(MaskCfg maskCfg)
		{
			List<MaskCfgFilterImpls> l = new List<MaskCfgFilterImpls>();
			lock (maskCfgFilterImplss)
			{
				foreach (MaskCfgFilterImpls mds in maskCfgFilterImplss)
				{
					if (mds.MaskCfg.Key == maskCfg.Key)
					{
						l.Add(mds);
					}
				}
			}

			return l;
		}

		/// <summary>
		/// Matches on MaskCfg.Name, unlike the overload above, and returns the first filter that
		/// tracks fileName, or null.
		/// </summary>
		public MaskCfgFilterImpls GetMaskCfgFilterImpls(MaskCfg maskCfg, string fileName)
		{
			lock (maskCfgFilterImplss)
			{
				MaskCfgFilterImpls impls = null;

				foreach (MaskCfgFilterImpls mds in maskCfgFilterImplss)
				{
					if (mds.MaskCfg.Name == maskCfg.Name)
					{
						if (mds.ContainsFile(fileName))
						{
							impls = mds;
							break;
						}
					}
				}


				return impls;
			}
		}

		#endregion BaseLockStateDat

		#region IMonitorCallback

		/// <summary>
		/// Runs the less-than rules of every filter and folds the outcomes into a new copy of the
		/// result. The pass does nothing when the host or template is disabled, or when the
		/// template is no longer in the host's assigned tree. The returns inside the try still
		/// reach the finally, so UnLock follows every successful Lock.
		/// </summary>
		public void OnTimerCallback(DateTime dt, IStatus observer)
		{
			// to make sure someone doesn't secondary call the rules and double the current value
			if (!Lock(false))
			{
				Status(Priority.Debug, "Download/Monitor in progress...Less than rule execution dropped.");
				return;
			}

			try
			{
				lock (maskCfgFilterImplss)
				{
					if (!hostCfg.EnableDisableCfg.Enabled || hostCfg.EnableDisableCfg.Disabled)
					{
						return;
					}

					if (!templateCfg.EnableDisableCfg.Enabled || templateCfg.EnableDisableCfg.Disabled)
					{
						return;
					}

					// is it really assigned
					bool assigned = false;
					// The template may have been unassigned since the timer started, so its id is
					// checked against the host's current assignment tree.
					foreach (TemplateCfg assignedTemplateCfg in hostCfg.GetAssignedTemplateTree())
					{
						if (assignedTemplateCfg.Id == this.templateCfg.Id)
						{
							assigned = true;
							break;
						}
					}
					if (!assigned)
					{
						return;
					}

					foreach (MaskCfgFilterImpls maskCfgFilter in maskCfgFilterImplss)
					{
						// Taken per filter before its rules run, and passed to SaveState as the
						// save time.
						DateTime now = DateTime.Now;
						// A null return means the rules produced nothing to record for this
						// filter.
						MonitorStatus rtnVal = maskCfgFilter.ExecuteLessThanRules(dt, observer);

						if (rtnVal != null)
						{
							// Nothing is saved when both the overall result and the rule outcome
							// are OK. Otherwise a copy is edited, so the stored result changes
							// only through SaveState.
							if (result.MonitorState != MonitorStates.OK || rtnVal.MonitorState != MonitorStates.OK)
							{
								TextLogConsolidationResult rslt = (TextLogConsolidationResult)result;
								if (rslt == null)
								{
									rslt = new TextLogConsolidationResult();
								}
								else
								{
									rslt = new TextLogConsolidationResult(rslt);
								}

								// Items are looked up by mask name and then narrowed to the files
								// this filter tracks, because several filters can share one mask
								// name.
								List<BaseCollectionMonitorResultItem> rslts = rslt.GetResults(maskCfgFilter.MaskCfg.Name);
								foreach (TextLogConsolidationResultItem r in rslts)
								{
									if (maskCfgFilter.ContainsFile(r.FileName))
									{
										if (r.MonitorState != MonitorStates.OK || rtnVal.MonitorState != MonitorStates.OK)
										{
											TextLogConsolidationResultItem item = r;

											// check for correct status
											if (item.MonitorState == MonitorStates.Initialized)
											{
												rslt.RemoveItem(r);

												// create a new status with proper name
												item = new TextLogConsolidationResultItem(maskCfgFilter.MaskCfg.Name);
												item.FileName = r.FileName;
												rslt.Add(item);
											}
											
											// set
											item.MonitorState = rtnVal.MonitorState;
											item.Message = rtnVal.Message;

											// update
											item.EndTime = r.StartTime = DateTime.Now;
										}
									}
								}

								rslt.Message = null;
								rslt.SetMonitorState();

								// update
								rslt.EndTime = rslt.StartTime = DateTime.Now;

								// take care of history and monitor state
								try
								{
									// A history failure is reported as an error status and does
									// not stop the save or the events that follow.
									if (this.templateCfg.BaseCfg.RetainHistory)
									{
										foreach (TextLogConsolidationResultItem item in rslts)
										{
											HistoryFactory.Create(this.hostCfg, this.templateCfg, this).Append(item);
										}
									}
								}
								catch (Exception e)
								{
									Status(Priority.Error, String.Format(Properties.Resources.STR_UNABLE_TO_SAVE_HISTORY, e.Message));
								}

								SaveState(now, rslt, true);

								// fire
								MonitorStateSubscriptions.Fire(new MonitorStateUpdateData(this.hostCfg.GetMonitorState(), this.templateCfg.Id, rslt.MonitorState, rslt.ShortMessage));
								MonitorCompleteSubscriptions.Fire(this);
							}
						}
					}
				}
			}
			finally
			{
				UnLock();
			}
		}

		/// <summary>
		/// Passes the reset on to every filter while holding the list lock.
		/// </summary>
		public void ResetCallbackVariables()
		{
			lock (maskCfgFilterImplss)
			{
				foreach (MaskCfgFilterImpls maskCfgFilter in maskCfgFilterImplss)
				{
					maskCfgFilter.ResetCallbackVariables();
				}
			}
		}

		#endregion IMonitorCallback

		#region Public Methods

		/// <summary>
		/// Merges the file names from every filter for the mask, dropping duplicates and keeping
		/// first-seen order. The lock taken again inside GetMaskCfgFilterImpls is the same monitor,
		/// which this thread simply re-enters.
		/// </summary>
		public string[] GetMatchingFiles(MaskCfg maskCfg)
		{
			List<string> files = new List<string>();

			lock (maskCfgFilterImplss)
			{
				List<MaskCfgFilterImpls> implss = GetMaskCfgFilterImpls(maskCfg);
				foreach (MaskCfgFilterImpls implse in implss)
				{
					if (implse != null)
					{
						foreach (string file in implse.FileNames)
						{
							if (!files.Contains(file))
							{
								files.Add(file);
							}
						}
					}
				}
			}

			return files.ToArray();
		}

		/// <summary>
		/// True when at least one filter matches the mask key.
		/// </summary>
		public bool ContainsMaskCfg(MaskCfg maskCfg)
		{
			lock (maskCfgFilterImplss)
			{
				List<MaskCfgFilterImpls> implss = GetMaskCfgFilterImpls(maskCfg);

				return implss != null && implss.Count > 0;
			}
		}

		/// <summary>
		/// Searches every filter for the mask key; false when none holds fileName.
		/// </summary>
		public bool ContainsFileName(MaskCfg maskCfg, string fileName)
		{
			lock (maskCfgFilterImplss)
			{
				List<MaskCfgFilterImpls> implss = GetMaskCfgFilterImpls(maskCfg);

				foreach (MaskCfgFilterImpls maskCfgFilterImpls in implss)
				{
					if (maskCfgFilterImpls.FileNames.Contains(fileName))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// New host or template assignments could have occured by the time this actually gets executed...
		/// </summary>
		public void SynchronizeObjectPointer(IStatus observer)
		{
			SynchronizeObjectPointer(false, observer);
		}

		/// <summary>
		/// Reloads host and template from the dats and rescans the host for the files each mask
		/// matches, pruning and adding filters to fit. If the host or template no longer exists,
		/// all filters are dropped and nothing is saved. A disabled template stops the rescan
		/// unless force is set. Any filter change sets doSave, which leads to SynchronizeResult and
		/// a state event unless the template is in scan mode.
		/// </summary>
		public void SynchronizeObjectPointer(bool force, IStatus observer)
		{
			bool doSave = false;

			// removal_list
			List<MaskCfgFilterImpls> removals = null;

			lock (maskCfgFilterImplss)
			{
				// fetch newest pointer
				HostCfg hostCfg = dats.HostsDat.GetItem(this.hostCfg.Id);
				if (hostCfg == null)
				{
					maskCfgFilterImplss.Clear();
					return;
				}
				this.hostCfg = hostCfg;

				// fetch newest pointer
				TemplateCfg templateCfg = dats.TemplatesDat.GetItem(this.templateCfg.Id);
				if (templateCfg == null)
				{
					maskCfgFilterImplss.Clear();
					return;
				}
				this.templateCfg = templateCfg;

				if (!force)
				{
					if (!this.templateCfg.EnableDisableCfg.Enabled || this.templateCfg.EnableDisableCfg.Disabled)
					{
						return;
					}
				}

				// The template's base configuration is cast to the consolidation type; any other
				// type throws here.
				TextLogConsolidationTemplateCfg cfg = (TextLogConsolidationTemplateCfg)this.templateCfg.BaseCfg;

				// can open
				Impersonation imp = null;
				SftpClient sftp = null;
				try
				{
					// have to impersonate the user
					if (hostCfg.SftpClientCfg.Enabled)
					{
						// SFTP hosts list files through the client; all others are listed under an
						// Impersonation for the host.
						sftp = hostCfg.CreateSftpClient();
					}
					else
					{
						imp = new Impersonation(hostCfg);
					}

					// go through and update file list and remove deleted mask_cfgs
					foreach (MaskCfgFilterImpls maskCfgFilter in maskCfgFilterImplss)
					{
						// determine if maskcfg no longer exists in template
						MaskCfg maskCfg = cfg.GetMask(maskCfgFilter.MaskCfg.Name) as MaskCfg;
						// The mask was deleted from the template. Its filter is queued rather than
						// removed now, because removing from a List<T> inside its foreach throws.
						if (maskCfg == null)
						{
							if (removals == null)
							{
								removals = new List<MaskCfgFilterImpls>();
							}

							removals.Add(maskCfgFilter);
							continue;
						}

						// The files the mask matches right now, through whichever access the host
						// uses.
						List<string> files = hostCfg.SftpClientCfg.Enabled ? maskCfg.GetMatchingFiles(sftp, cfg.IgnoreFileNotFoundErrors) : maskCfg.GetMatchingFiles(hostCfg, cfg.IgnoreFileNotFoundErrors);

						// get rid of files that no longer exists - don't if file hasn't been downloaded yet - that's what the newly added files loop is for
						if (!maskCfg.UseLogicalFileName)
						{
							// Enumerates a copy because RemoveFile changes FileNames during the
							// loop.
							foreach (string fileName in maskCfgFilter.FileNames.ToArray())
							{
								if (!files.Contains(fileName))
								{
									// download one last time
									if (FileSystemHelper.IsDateTimeMask(maskCfg.Name))
									{
										// For a date/time mask, a vanished file gets one final
										// collection run before it is dropped.
										new TextLogConsolidationMonitor(hostCfg, templateCfg, DateTime.Now, null).ExecuteCollectionItem(new object[] { maskCfg, fileName });
									}

									maskCfgFilter.RemoveFile(fileName);
									// A filter left with no files is queued for removal once;
									// Contains prevents a second entry when several of its files
									// vanish.
									if (maskCfgFilter.FileNames.Count == 0)
									{
										if (removals == null)
										{
											removals = new List<MaskCfgFilterImpls>();
										}

										if (!removals.Contains(maskCfgFilter))
										{
											removals.Add(maskCfgFilter);
										}
									}

									doSave = true;
								}
							}
						}
						else
						{						
							// With logical file names, vanished files are dropped only for
							// date/time masks; files of other masks stay tracked.
							List<string> removeFiles = new List<string>();
							foreach (string fileName in maskCfgFilter.FileNames)
							{
								if (!files.Contains(fileName))
								{
									if (FileSystemHelper.IsDateTimeMask(maskCfg.Name))
									{
										removeFiles.Add(fileName);
									}
								}
							}

							if (removeFiles != null && removeFiles.Count > 0)
							{
								// download one last time
								new TextLogConsolidationMonitor(hostCfg, maskCfgFilter.TemplateCfg, DateTime.Now, null).ExecuteCollectionItem(new object[] { maskCfg, maskCfgFilter.FileNames });

								// After one final collection over all the filter's tracked files,
								// only the vanished ones are removed.
								foreach (string fileName in removeFiles)
								{
									maskCfgFilter.RemoveFile(fileName);
									doSave = true;
								}
							}
						}
					}

					// remove masks marked for removal
					if (removals != null)
					{
						// Applied after the enumeration has ended, which is why removals were
						// collected first.
						foreach (MaskCfgFilterImpls filter in removals)
						{
							maskCfgFilterImplss.Remove(filter);
						}

						doSave = true;
					}

					// go through each mask_cfg and see if matching files have been added
					foreach (MaskCfg maskCfg in cfg.MaskCfgs)
					{
						List<string> files = hostCfg.SftpClientCfg.Enabled ? maskCfg.GetMatchingFiles(sftp, cfg.IgnoreFileNotFoundErrors) : maskCfg.GetMatchingFiles(hostCfg, cfg.IgnoreFileNotFoundErrors);
						if (!maskCfg.UseLogicalFileName)
						{
							// Physical file names: each matched file not yet tracked under this
							// mask name gets its own new filter. A tracked file has its filter
							// refreshed with the current host, template and mask.
							foreach (string file in files)
							{
								bool found = false;

								foreach (MaskCfgFilterImpls maskCfgFilter in maskCfgFilterImplss)
								{
									// relates to file
									if (maskCfgFilter.MaskCfg.Name == maskCfg.Name)
									{
										if (maskCfgFilter.ContainsFile(file))
										{
											found = true;
											maskCfgFilter.SynchronizeObjectPointer(hostCfg, templateCfg, maskCfg, this);
											break;
										}
									}
								}

								// add new file
								if (!found)
								{
									MaskCfgFilterImpls maskCfgFilter = new MaskCfgFilterImpls(dats, hostCfg, templateCfg, maskCfg, this);
									maskCfgFilter.AddFile(file);
									maskCfgFilterImplss.Add(maskCfgFilter);
									doSave = true;
								}
							}

							// When the mask matches nothing, an empty placeholder filter is added
							// if none exists for the mask key. The exception is a plain, non-mask
							// name with not-found errors reported, which is only probed again.
							if (files.Count == 0)
							{
								// not added by default
								if (!cfg.IgnoreFileNotFoundErrors)
								{
									if (!CBFile.IsMask(hostCfg, maskCfg.Name))
									{
										// we simply have to test it out to insure can open
										files = hostCfg.SftpClientCfg.Enabled ? maskCfg.GetMatchingFiles(sftp, true) : maskCfg.GetMatchingFiles(hostCfg, true);
									}
									// simply add so we can download and get more information
									else
									{
										List<MaskCfgFilterImpls> impls = GetMaskCfgFilterImpls(maskCfg);

										if (impls == null || impls.Count == 0)
										{
											MaskCfgFilterImpls maskCfgFilter = new MaskCfgFilterImpls(dats, hostCfg, templateCfg, maskCfg, this);
											maskCfgFilterImplss.Add(maskCfgFilter);
											doSave = true;
										}
									}
								}
								// just add
								else
								{
									List<MaskCfgFilterImpls> impls = GetMaskCfgFilterImpls(maskCfg);

									if (impls == null || impls.Count == 0)
									{
										MaskCfgFilterImpls maskCfgFilter = new MaskCfgFilterImpls(dats, hostCfg, templateCfg, maskCfg, this);
										maskCfgFilterImplss.Add(maskCfgFilter);
										doSave = true;
									}
								}
							}
						}
						else
						{
							// Logical file names: a single filter per mask name collects every
							// matched file. The first filter with that name takes any new files
							// and is refreshed; when no such filter exists, a new one holding all
							// the files is created.
							bool found = false;
							foreach (MaskCfgFilterImpls maskCfgFilter in maskCfgFilterImplss)
							{
								// relates to file
								if (maskCfgFilter.MaskCfg.Name == maskCfg.Name)
								{
									found = true;

									foreach (string file in files)
									{
										if (!maskCfgFilter.ContainsFile(file))
										{
											maskCfgFilter.AddFile(file);
											doSave = true;	
										}
									}

									maskCfgFilter.SynchronizeObjectPointer(hostCfg, templateCfg, maskCfg, this);
									break;
								}
							}

							if (!found)
							{
								MaskCfgFilterImpls maskCfgFilter = new MaskCfgFilterImpls(dats, hostCfg, templateCfg, maskCfg, this);
								foreach (string file in files)
								{
									if (!maskCfgFilter.ContainsFile(file))
									{
										maskCfgFilter.AddFile(file);
									}
								}

								maskCfgFilterImplss.Add(maskCfgFilter);
								doSave = true;
							}
						}
					}
				}
				finally
				{
					// Both connections are closed even when listing files throws, and before the
					// result is rebuilt.
					if (imp != null)
					{
						imp.Disconnect();
					}

					if (sftp != null)
					{
						sftp.Disconnect();
					}
				}

				// update result
				if (doSave && !cfg.Scan)
				{
					// Scan-mode templates skip rebuilding the result. Otherwise the items are
					// aligned with the new filters and listeners receive the updated overall
					// state.
					SynchronizeResult();

					// update the dat so gui is correct
					MonitorStateSubscriptions.Fire(new MonitorStateUpdateData(this.hostCfg.GetMonitorState(), this.templateCfg.Id, result.MonitorState, result.ShortMessage));
				}
			}
		}

		#endregion Public Methods

		#region Private Methods

		/// <summary>
		/// This function assumes that no outside thread may be accessing the underlying file handle.
		/// </summary>
		private void SynchronizeResult()
		{
			// Works on a copy of the result and saves it only if items were removed or added.
			// Items whose mask name and file no longer map to a filter are removed, and each
			// filter with no matching item gets one Initialized item per tracked file. Example:
			// filters app/{a} and db/{x} with items app/a and old/z leave app/a, remove old/z and
			// add db/x. A filter already matched on one of its files gets no items for its other
			// files.
			TextLogConsolidationResult rslt = (TextLogConsolidationResult)result;					// current results
			rslt = new TextLogConsolidationResult(rslt);
			rslt.StartTime = DateTime.Now;
			bool update = false;																			// should update

			/* remove deleted rules */
			// remove any deleted rules
			List<TextLogConsolidationResultItem> removals = null;
			foreach (TextLogConsolidationResultItem r in rslt.Items)
			{
				bool found = false;
				foreach (MaskCfgFilterImpls maskCfgFilter in maskCfgFilterImplss)
				{
					if (maskCfgFilter.MaskCfg.Name == r.Key)
					{
						if (maskCfgFilter.ContainsFile(r.FileName))
						{
							found = true;
							break;
						}
					}
				}

				if (!found)
				{
					if (removals == null)
					{
						removals = new List<TextLogConsolidationResultItem>();
					}

					removals.Add(r);
				}
			}

			// Removal waits until the enumeration of Items has finished.
			if (removals != null)
			{
				foreach (MonitorResult r in removals)
				{
					rslt.RemoveItem(r);

					update = true;
				}
			}


			/* update new values */
			// update the progress of the fill
			List<TextLogConsolidationResultItem> news = null;
			foreach (MaskCfgFilterImpls maskCfgFilter in maskCfgFilterImplss)
			{
				bool found = false;

				// relates to file
				foreach (TextLogConsolidationResultItem r in rslt.Items)
				{
					if (maskCfgFilter.MaskCfg.Name == r.Key)
					{
						if (maskCfgFilter.ContainsFile(r.FileName))
						{
							found = true;
							break;
						}
					}
				}

				// add new file
				if (!found)
				{
					if (news == null)
					{
						news = new List<TextLogConsolidationResultItem>();
					}

					foreach (string fileName in maskCfgFilter.FileNames)
					{
						TextLogConsolidationResultItem t = new TextLogConsolidationResultItem(maskCfgFilter.MaskCfg.Name, fileName);
						t.Message = "Initialized";
						// A new item starts and ends at the same instant.
						t.EndTime = t.StartTime;

						news.Add(t);
					}
				}
			}
			
			// stitch in
			if (news != null)
			{
				rslt.Items.AddRange(news.ToArray());
				update = true;
			}

			if (update)
			{
				// Expects the caller to hold the filter list lock, as SynchronizeObjectPointer
				// does.
				SaveState(DateTime.Now, rslt, false);
			}
		}

		#endregion Private Methods
	}
}
