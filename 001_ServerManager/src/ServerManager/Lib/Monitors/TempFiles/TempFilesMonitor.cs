/*
 * Runs one temporary-files cleanup pass on a host while impersonating with that host's settings.
 * Execute asks TempFilesHelper for the temp directories and walks each one with Recurse to total
 * the files and sizes before deletion. It then runs DeleteFiles over the directory types the
 * template enables. Both walks check the base class's signalStop flag and add into the one
 * TempFilesResult that is returned, and DeleteFiles uses the minimumTicks set at the start of
 * Execute.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;

using ServerManager.Lib;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Export;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Security;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.TempFiles;
using ServerManager.Lib.Wmi;

namespace ServerManager.Lib.Monitors.TempFiles {
	public class TempFilesMonitor : BaseFunctionMonitor {
		private TempFilesTemplateCfg typeCfg;
		/// <summary>
		/// Zero means no age limit; otherwise a file whose last access time has this many ticks or
		/// more is kept.
		/// </summary>
		private long minimumTicks;

		public TempFilesMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer) : base(hostCfg, templateCfg, startDateTime, observer) { }

		protected override void Initialize(bool controlThread) {
			base.Initialize(controlThread);
			typeCfg = (TempFilesTemplateCfg)templateCfg.BaseCfg;
		}
		
		protected override MonitorActionData CreateCompleteActionData(MonitorResult result) {
			return new TempFilesActionData(this, (TempFilesResult)result);
		}
		
		protected override MonitorActionData CreateErrorActionData(MonitorResult result) {
			return new TempFilesActionData(this, (TempFilesResult)result);
		}
		
		protected override HtmlTemplateCfg GetCompleteHtmlTemplate() {
			return templateCfg.Dats.CommonHtmlTemplatesDat.TempFilesDeleteReport;
		}
		
		protected override MonitorResult Execute() {
			minimumTicks = 0;
			if (typeCfg.MaxDaysEnabled) {
				minimumTicks = typeCfg.GetMinimumTicks();
			}
			TempFilesResult result = new TempFilesResult();
			// The impersonation covers the WMI queries and every file operation below.
			using (Impersonation impersonation = new Impersonation(hostCfg)) {
				TempFilesHelper tempFilesHelper = new TempFilesHelper(hostCfg);
				List<TempDirectory> tempDirectories = tempFilesHelper.GetTempAccessPaths();
				result.NumberOfTempDirectories = (ushort)tempDirectories.Count;
				foreach (TempDirectory tempDirectory in tempDirectories) {
					string accessPath = tempDirectory.AccessPath;
					Status(Priority.Debug, string.Format("Scanning: {0}...", accessPath));
					DirectoryInfo di =  new DirectoryInfo(accessPath);
					MyDirectoryInfo myDirInfo = new MyDirectoryInfo(di, false);
					Recurse(myDirInfo, di);
					tempDirectory.MyDirectoryInfo = myDirInfo;
					result.SizeBefore += tempDirectory.MyDirectoryInfo.Size;
					result.FileCountBefore += tempDirectory.MyDirectoryInfo.FileCount;
				}
				// SYSTEM directories are cleared only when DeleteSystemFiles is set, and
				// USERPROFILE and INTERNET_EXPLORER directories only when DeleteUserFiles is set.
				// Passing true keeps the top directory itself.
				if (typeCfg.DeleteSystemFiles) {
					foreach (TempDirectory tempDirectory in tempDirectories) {
						if (tempDirectory.TempDirectoryType == TempDirectoryTypes.SYSTEM) {
							DirectoryInfo di = new DirectoryInfo(tempDirectory.AccessPath);
							DeleteFiles(result, di, true);
						}
					}
				}
				if (typeCfg.DeleteUserFiles) {
					foreach (TempDirectory tempDirectory in tempDirectories) {
						if (tempDirectory.TempDirectoryType == TempDirectoryTypes.USERPROFILE) {
							DirectoryInfo di = new DirectoryInfo(tempDirectory.AccessPath);
							DeleteFiles(result, di, true);
						}
						if (tempDirectory.TempDirectoryType == TempDirectoryTypes.INTERNET_EXPLORER) {
							DirectoryInfo di = new DirectoryInfo(tempDirectory.AccessPath);
							DeleteFiles(result, di, true);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Fills myDirInfo from the files directly in di, then builds a MyDirectoryInfo for each
		/// subdirectory, recurses into it and passes it to AppendSubDirInfo. A failure on one file
		/// or subdirectory is logged at Notice and the walk moves on, and a directory that has
		/// vanished is skipped without a message.
		/// </summary>
		private void Recurse(MyDirectoryInfo myDirInfo, DirectoryInfo di) {
			try {
				Status(Priority.Debug, di.FullName);
				foreach (FileInfo fi in di.GetFiles()) {
					try {
						if (signalStop) {
							throw new Exception(CANCELED_MSG);
						}
						if (!fi.Exists) {
							continue;
						}
						myDirInfo.FileCount++;
						myDirInfo.Size += (ulong)fi.Length;
					} catch (Exception ex) {
						Status(Priority.Notice, string.Format("Unable to calculate size.  Filename: {0}\\{1}  Error: {2}", di.FullName, fi.Name, ex.Message));
					}
				}
				foreach (DirectoryInfo subDi in di.GetDirectories()) {
					try {
						if (signalStop) {
							throw new Exception(CANCELED_MSG);
						}
						if (!subDi.Exists) {
							continue;
						}
						myDirInfo.SubDirectoryCount++;
						MyDirectoryInfo myDi = new MyDirectoryInfo(subDi, false);
						Recurse(myDi, subDi);
						myDirInfo.AppendSubDirInfo(myDi);
					} catch (DirectoryNotFoundException) {
					} catch (Exception ex) {
						Status(Priority.Notice, string.Format("Unable to calculate size.  Directory: {0}\\{1}  Error: {2}", di.FullName, subDi.Name, ex.Message));
					}
				}
			} catch (DirectoryNotFoundException) {
			} catch (Exception ex) {
				Status(Priority.Notice, string.Format("Unable to calculate size.  Directory: {0}  Error: {1}", di.FullName, ex.Message));
			}
		}
		/// <summary>
		/// Depth first: subdirectories are emptied and removed before the files of di are handled,
		/// so a directory is deleted only after its own contents have been tried.
		/// </summary>
		private void DeleteFiles(TempFilesResult result, DirectoryInfo di, bool isRoot) {
			try {
				foreach (DirectoryInfo subDi in di.GetDirectories()) {
					// A cancellation throws out to this level's outer catch, which swallows it;
					// the caller then sees signalStop at its next check and unwinds the same way.
					if (signalStop) {
						throw new Exception(CANCELED_MSG);
					}
					DeleteFiles(result, subDi, false);
				}
				FileInfo[] fileInfos = di.GetFiles();
				foreach (FileInfo fi in fileInfos) {
					if (signalStop) {
						throw new Exception(CANCELED_MSG);
					}
					try {
						// With minimumTicks at 1000, a file last accessed at 1000 ticks or later
						// is kept, and one at 999 is deleted.
						if (minimumTicks != 0) {
							DateTime dt = fi.LastAccessTime;
							if (dt.Ticks >= minimumTicks) {
								continue;
							}
						}
						// The size is read before Delete and added only once the delete succeeds,
						// so a file that fails to delete counts toward nothing.
						ulong fileSize = Convert.ToUInt64(fi.Length);
						fi.Delete();
						result.NumberOfFilesDeleted++;
						result.SizeOfFilesDeleted += fileSize;
					} catch (Exception ex) {
						if (Logger.LogDebug) {
							Status(Priority.Debug, string.Format("Unable to delete '{0}'.  {1}", fi.FullName, ex.Message));
						}
					}
				}
				// The root is never removed. A subdirectory that still holds kept or locked files
				// fails to delete, and the failure is logged only when debug logging is on.
				if (!isRoot) {
					try {
						di.Delete();
						result.NumberOfSubDirectoriesDeleted++;
					} catch (Exception ex) {
						if (Logger.LogDebug) {
							Status(Priority.Debug, string.Format("Unable to delete '{0}'.  {1}", di.FullName, ex.Message));
						}
					}
				}
			} catch (Exception) {
			}
		}
	}
}
