/*
 * Copies or moves files that match configured masks from each configured source directory into an
 * output directory built from tags, can compress, encrypt and sign them, and totals counts and
 * sizes into a FileConsolidationResult. Execute drives the run. It resolves the output path and
 * regexes into fields, stops configured processes and services, calls ConsolidateFiles for each
 * root directory, and restarts services and processes in a finally block. ConsolidateFiles
 * recurses into subdirectories. It either handles each file on its own or, in single-zip mode,
 * gathers the copies into the shared filesToZip list, which Execute then compresses into one
 * archive per root. Afterwards, files older than the target age are trimmed from the output
 * directories, and the per-directory copy totals are summed into a target item.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Management;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Actions.ManageProcess;
using ServerManager.Lib.Email;
using ServerManager.Lib.Export;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Security;
using ServerManager.Lib.Cryptography;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.FileConsolidation;
using ServerManager.Lib.Wmi;
using ServerManager.Lib.Wmi.Win32Process;
using ServerManager.Lib.Wmi.WindowsService;

#endregion

namespace ServerManager.Lib.Monitors.LogMonitors.FileConsolidation
{
	/// <summary>
	/// Keeps per-run state in fields that Execute sets, so each run overwrites the values left by
	/// the previous one.
	/// </summary>
	public class FileConsolidationMonitor : BaseFunctionMonitor
	{
		#region Private Data ...

		/// <summary>
		/// Set in Initialize from the template's BaseCfg; every other method reads its settings
		/// through it, so Initialize has to run before Execute.
		/// </summary>
		private FileConsolidationTemplateCfg typeCfg;
		/// <summary>
		/// The tag-stripped output root; in single-zip mode it is passed as the second argument to
		/// each FileAttachment.
		/// </summary>
		private DirectoryInfo targetDI;
		/// <summary>
		/// Cutoff derived from SourceMaxDays; a copied source file last written before it is
		/// deleted when SourceDeleteFiles is on.
		/// </summary>
		private DateTime sourceMinimumDT;
		/// <summary>
		/// Built once per Execute from Masks and ExclusionMasks; ConsolidateFiles consults each
		/// regex only when its list is non-empty.
		/// </summary>
		private System.Text.RegularExpressions.Regex regExMasks;
		private System.Text.RegularExpressions.Regex regExExclusionMasks;
		/// <summary>
		/// ConsolidateFiles creates this list on the first file in single-zip mode, so it stays
		/// null when no file passed the filters, and Execute then skips building an archive.
		/// </summary>
		private List<FileAttachment> filesToZip;

		#endregion

		public FileConsolidationMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer)
			: base( hostCfg, templateCfg, startDateTime, observer)
		{
		}

		#region Initial Implementation ...

		protected override void Initialize(bool controlThread)
		{
			base.Initialize(controlThread);
			// The cast assumes the template carries a FileConsolidationTemplateCfg; any other
			// config type throws InvalidCastException here.
			this.typeCfg = (FileConsolidationTemplateCfg)this.templateCfg.BaseCfg;
		}

		/// <summary>
		/// The complete and error paths build the same action data, and both casts require the
		/// FileConsolidationResult that Execute returns.
		/// </summary>
		protected override MonitorActionData CreateCompleteActionData(MonitorResult result)
		{
			return new FileConsolidationActionData(this, (FileConsolidationResult)result);
		}

		protected override MonitorActionData CreateErrorActionData(MonitorResult result)
		{
			return new FileConsolidationActionData(this, (FileConsolidationResult)result);
		}

		protected override HtmlTemplateCfg GetCompleteHtmlTemplate()
		{
			return this.templateCfg.Dats.CommonHtmlTemplatesDat.FileConsolidationComplete;
		}

		#endregion

		#region Execute ...

		protected override MonitorResult Execute()
		{
			FileConsolidationResult fcResult = new FileConsolidationResult();
			// actualOutputDirectory keeps its date-time and {PATH} tags so they can be expanded
			// per source root below; rActualOutputDirectory has the tags removed and names the
			// shared root that is created, holds the zip archives and is measured at the end.
			string actualOutputDirectory = ServerManager.Lib.Actions.HostReplacementTag.ReplaceTags(this.hostCfg.Dats, typeCfg.OutputDirectory, hostCfg.Host);
			string rActualOutputDirectory = FileSystemHelper.RemoveTags(actualOutputDirectory);
			FileConsolidationResultItem targetResultItem = new FileConsolidationResultItem(rActualOutputDirectory);

			// Make sure the target directory exists ...

			this.targetDI = new DirectoryInfo(rActualOutputDirectory);
			if (!targetDI.Exists)
			{
				targetDI.Create();
			}

			this.regExMasks = ServerManager.Lib.IO.CBFile.CreateRegEx(this.typeCfg.Masks);
			this.regExExclusionMasks = ServerManager.Lib.IO.CBFile.CreateRegEx(this.typeCfg.ExclusionMasks);
			// Computed once per run, so every source file is compared against the same cutoff.
			this.sourceMinimumDT = ScheduleHelper.GetMinimumTicks(this.typeCfg.SourceMaxDays);

			// The management scope has to be connected before the process and service helpers
			// below use this.managementScope.
			this.ConnectToManagementScope();
			// The impersonation covers shutdown, copying, restart, trimming and sizing, and ends
			// when the using block disposes it, before the final status is logged.
			using (Impersonation impersonation = new Impersonation(this.hostCfg))
			{
				// Collects each root's expanded output directory so DeleteFiles can trim them
				// after the services and processes are back up.
				List<string> directories = new List<string>();

				// Processes are stopped before services. Both calls sit outside the try, so an
				// exception thrown here leaves Execute without reaching the restart in the finally
				// block.
				this.ShutdownProcesses();
				this.ShutdownServices();

				try
				{
				// Iterate through each root target directory ...

				foreach (string path in typeCfg.DirectoriesCfg.GetConfiguredDirectories(this.hostCfg))
				{
					// A cancel thrown here still reaches StartServices and StartProcesses in the
					// finally block below.
					if (this.signalStop)
					{
						// Halt execution if the signal stop flag is set ...
						throw new Exception(CANCELED_MSG);
					}

					// A root is scanned when subdirectory monitoring is on; otherwise it is
					// scanned only when the directory filter does not exclude it.
					if ((typeCfg.DirectoriesCfg.MonitorSubDirectories == true) || (typeCfg.DirectoriesCfg.Exclude(path) == false))
					{
						this.Status(Priority.Debug, string.Format("Scanning '{0}'...", path));

						try
						{
							// Process files in the target directory ...								
							DirectoryInfo di = new DirectoryInfo(path);
							FileConsolidationResultItem rItem = new FileConsolidationResultItem(path);
							string sourceActualOutputDirectory = actualOutputDirectory;
							// Date-time tags are expanded separately for each root, so different
							// roots can resolve to different folders.
							sourceActualOutputDirectory = FileNameReplacementTag.ReplaceDateTimeTags(sourceActualOutputDirectory);

							// {PATH} becomes the root's full path with reserved characters
							// replaced. Without the tag and with MonitorSubDirectories on, the
							// root's folder name is appended instead: output D:\Out and root
							// C:\Logs\App give D:\Out\App.
							if (sourceActualOutputDirectory.Contains("{PATH}"))
							{
								sourceActualOutputDirectory = sourceActualOutputDirectory.Replace("{PATH}", CBFile.ReplaceReservedCharacters(di.FullName));
							}
							else if (this.typeCfg.DirectoriesCfg.MonitorSubDirectories)
							{
								sourceActualOutputDirectory = sourceActualOutputDirectory + @"\" + di.Name;
							}

							// Cleared for each root because the field outlives the loop; otherwise
							// one root's files would be zipped again along with the next root's.
							this.filesToZip = null;
							// A cancel thrown inside ConsolidateFiles is caught by the catch below
							// and recorded as an error item for this root; the check at the top of
							// the next iteration then throws outside that try and ends the loop.
							this.ConsolidateFiles(di, rItem, sourceActualOutputDirectory);

							//
							// Process target directory ...
							//
							if (this.filesToZip != null)
							{
								string outputFileName;
								// The archive is named from FileNameTag expanded against the root
								// directory, or from the root's folder name; CBFile.Compress
								// returns the path it actually wrote.
								if (!String.IsNullOrEmpty(typeCfg.FileNameTag))
								{
									outputFileName = FileNameReplacementTag.ReplaceTags(di, typeCfg.FileNameTag);
								}
								else
								{
									outputFileName = di.Name;
								}

								// The zip path is built from the tag-stripped output directory.
								outputFileName = String.Format(@"{0}\{1}", rActualOutputDirectory, outputFileName);
								outputFileName = CBFile.Compress(this.filesToZip, outputFileName);

								// Encryption writes a new file and the archive it came from is
								// deleted; outputFileName then follows the encrypted file so that
								// signing acts on it.
								if (typeCfg.Encrypt && !String.IsNullOrEmpty(typeCfg.EncryptKey))
								{
									string encryptedFullname = CryptographyHelper.Encrypt(outputFileName, typeCfg.EncryptKey);
									CBFile.Delete(outputFileName);
									outputFileName = encryptedFullname;
								}

								// A signing failure is rethrown with context, and the per-root
								// catch records it as an error item; the remaining roots are still
								// processed.
								if (typeCfg.Sign && !String.IsNullOrEmpty(typeCfg.SignCertificate))
								{
									try
									{
										SignFileHelper.Sign(typeCfg.SignCertificate, typeCfg.SignCertificatePassword, outputFileName);
										CBFile.Delete(outputFileName);
									}
									catch (Exception e)
									{
										throw new Exception(String.Format("Unable to sign consolidated file. {0}", e.Message));
									}
								}
							}

							// Scan the target directories (containing backed up files) in case they need to be trimmed ...

							directories.Add(sourceActualOutputDirectory);

							// Measures the source root after consolidation, so in Move mode the
							// moved files no longer count toward it.
							rItem.Size = FileSystemHelper.GetDirectorySize(di.FullName).Size;
							rItem.MonitorState = MonitorStates.OK;
							rItem.EndTime = DateTime.Now;

							string msg = String.Format("'{0}': {1}", path, rItem.Message);
							this.Status(Priority.Info, msg);

							// Reached only when the root finished without an exception; otherwise
							// the catch adds an error item keyed by the path.
							fcResult.Add(rItem);
						}
						catch (Exception e)
						{
							this.Status(Priority.Error, String.Format("{0}: {1}", path, e.Message));
							fcResult.Add(path, e);
						}
					}
				}

				}
				finally
				{
					// Runs on a cancel or on any exception from the loop, so the services and
					// processes stopped above are restarted; services start first and processes
					// second.
					this.StartServices();
					this.StartProcesses();
				}

				// Perform target deleting...

				if (typeCfg.TargetDeleteFiles)
				{
					// Trimming uses TargetMaxDays and looks only at the top level of each
					// collected output directory; directories that do not exist are skipped.
					this.DeleteFiles(directories, targetResultItem);
				}

				// Create a summary of the file consolidation ...

				foreach (FileConsolidationResultItem item in fcResult.Items)
				{
					targetResultItem.NumberOfFilesCopied += item.NumberOfFilesCopied;
					targetResultItem.SizeOfFilesCopied += item.SizeOfFilesCopied;
				}
				// Measured on the output root after trimming, so it reflects the deletions.
				targetResultItem.Size = FileSystemHelper.GetDirectorySize(rActualOutputDirectory, true).Size;
			}

			// The target is marked OK whenever this point is reached; per-root failures are
			// recorded only in the items.
			targetResultItem.MonitorState = MonitorStates.OK;
			targetResultItem.EndTime = DateTime.Now;
			this.Status(Priority.Info, targetResultItem.Message);

			fcResult.Target = targetResultItem;
			fcResult.SetMonitorState();
			return fcResult;
		}

		/// <summary>
		/// Subdirectories are processed before the files of di, each one into a matching subfolder
		/// of actualOutputDirectory, while all counts go into the single item for the root.
		/// Exclusion is checked by full path, and each subdirectory is entered only when Recurse is
		/// on.
		/// </summary>
		private void ConsolidateFiles(DirectoryInfo di, FileConsolidationResultItem item, string actualOutputDirectory)
		{
			if (this.typeCfg.Recurse)
			{
				foreach (DirectoryInfo sourceDI in di.GetDirectories())
				{
					if (this.typeCfg.DirectoriesCfg.Exclude(sourceDI.FullName))
					{
						this.Status(Priority.Debug, String.Format("Excluding sub-directory: {0}", sourceDI.FullName));
					}
					else
					{
						this.ConsolidateFiles(sourceDI, item, actualOutputDirectory + @"\" + sourceDI.Name);
					}
				}
			}

			foreach (FileInfo sourceFI in di.GetFiles())
			{
				// A cancel raised here propagates to Execute's per-root catch and becomes an error
				// item for the current root.
				if (this.signalStop)
				{
					// Halt execution if the signal stop flag is set ...
					throw new Exception(CANCELED_MSG);
				}

				// Check to see if any masks have been specified and if the file needs to be backed up ...

				if ((this.typeCfg.Masks != null && this.typeCfg.Masks.Count > 0) && !this.regExMasks.IsMatch(sourceFI.Name))
				{
					continue;
				}

				if ((this.typeCfg.ExclusionMasks != null && this.typeCfg.ExclusionMasks.Count > 0) && this.regExExclusionMasks.IsMatch(sourceFI.Name))
				{
					continue;
				}

				string outputFileName = sourceFI.Name;
				// Each file gets the FileNameTag prefix unless files go into one zip, where the
				// archive name carries the tag instead. For example, a tag that expands to X_ and
				// the file a.log give X_a.log.
				if (!typeCfg.Compress || !typeCfg.SingleZipFile)
				{
					if (!String.IsNullOrEmpty(typeCfg.FileNameTag))
					{
						outputFileName = FileNameReplacementTag.ReplaceTags(sourceFI, typeCfg.FileNameTag) + sourceFI.Name;
					}
				}

				//
				// Copy/move or copy, delete & zip files
				//
				DirectoryInfo dii = new DirectoryInfo(actualOutputDirectory);
				if (!dii.Exists)
				{
					dii.Create();
				}

				outputFileName = actualOutputDirectory + @"\" + outputFileName;
				// Any file of the same name is deleted first, because FileInfo.CopyTo and MoveTo
				// throw when the destination exists.
				ServerManager.Lib.IO.CBFile.Delete(outputFileName);

				// The length is captured before the copy or move; zero-length files raise the file
				// count but add nothing to the byte totals.
				long fileLength = sourceFI.Length;
				if (!typeCfg.Move)
				{
					sourceFI.CopyTo(outputFileName);
				}
				else
				{
					// A move counts both as a deletion here and as a copy below.
					sourceFI.MoveTo(outputFileName);

					item.NumberOfFilesDeleted++;
					if (fileLength > 0)
					{
						item.SizeOfFilesDeleted += (UInt64)fileLength;
					}
				}

				item.NumberOfFilesCopied++;
				if (fileLength > 0)
				{
					item.SizeOfFilesCopied += (UInt64)fileLength;
				}

				// Collect all files for a single zip file...
				if (typeCfg.Compress && typeCfg.SingleZipFile)
				{
					if (this.filesToZip == null)
					{
						this.filesToZip = new List<FileAttachment>();
					}
					// The copy stays in the output directory, and only Execute's archive step
					// compresses it. In this mode, per-file compression, encryption, signing and
					// source deletion are all skipped.
					FileAttachment fa = new FileAttachment(new FileInfo(outputFileName), this.targetDI);
					this.filesToZip.Add(fa);
				}
				else
				{
					if (this.typeCfg.Compress)
					{
						// Compress returns the path of the archive it produced, and that path
						// replaces outputFileName for the steps that follow.
						outputFileName = CBFile.Compress(outputFileName);
					}

					if (this.typeCfg.Encrypt && !String.IsNullOrEmpty(this.typeCfg.EncryptKey))
					{
						string encryptedFullname = CryptographyHelper.Encrypt(outputFileName, this.typeCfg.EncryptKey);
						CBFile.Delete(outputFileName);
						outputFileName = encryptedFullname;
					}

					if (this.typeCfg.Sign && !String.IsNullOrEmpty(this.typeCfg.SignCertificate))
					{
						try
						{
							SignFileHelper.Sign(typeCfg.SignCertificate, typeCfg.SignCertificatePassword, outputFileName);
							CBFile.Delete(outputFileName);
						}
						catch (Exception e)
						{
							throw new Exception(String.Format("Unable to sign consolidated file. {0}", e.Message));
						}
					}

					// Source deletion applies only to copies, since a move has already removed the
					// file, and only to files last written before the SourceMaxDays cutoff; the
					// counters rise only when CBFile.Delete reports success.
					if (!this.typeCfg.Move && this.typeCfg.SourceDeleteFiles && sourceFI.LastWriteTime < this.sourceMinimumDT)
					{
						fileLength = sourceFI.Length;
						if (ServerManager.Lib.IO.CBFile.Delete(sourceFI.FullName))
						{
							item.NumberOfFilesDeleted++;
							if (fileLength > 0)
							{
								item.SizeOfFilesDeleted += (UInt64)fileLength;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Terminates each configured process in list order. A failure from KillProcess stops the
		/// remaining items and propagates out of Execute.
		/// </summary>
		private void ShutdownProcesses()
		{
			if (typeCfg.ControlProcess)
			{
				foreach (FileConsolidationTemplateCfg.ProcessItem item in typeCfg.ProcessItems)
				{
					KillProcess(item.FullPath);
				}
			}
		}
		/// <summary>
		/// Looks up the running process by its executable path through the management scope and
		/// terminates it with exit code 0; finding no match is not an error. Any failure is
		/// rethrown with the path in the message.
		/// </summary>
		private void KillProcess(string fullPath)
		{
			try
			{
				Process process = ManageProcessCfg.GetProcess(this.managementScope, fullPath);
				if (process != null)
				{
					this.Status(Priority.Info, String.Format("Stopping '{0}'...", fullPath));
					process.Terminate(0);
				}
			}
			catch (Exception e)
			{
				throw new Exception(String.Format("Unable to terminate the '{0}' process.  {1}", fullPath, e.Message));
			}
		}
		/// <summary>
		/// Restarts processes in the reverse of the shutdown order and passes Args when they are
		/// set: if A and then B were stopped, B starts first and then A.
		/// </summary>
		private void StartProcesses()
		{
			if (typeCfg.ControlProcess)
			{
				for (int i = typeCfg.ProcessItems.Count - 1; i >= 0; i--)
				{
					FileConsolidationTemplateCfg.ProcessItem item = typeCfg.ProcessItems[i];

					string buf = (!String.IsNullOrEmpty(item.Args)) ? String.Format("{0} {1}", item.FullPath, item.Args) : item.FullPath;
					this.Status(Priority.Info, String.Format("Starting '{0}'...", buf));

					ProcessHelper.Create(this.managementScope, item.FullPath, item.Args);
				}
			}
		}

		/// <summary>
		/// Stops each service that is not already stopped, then polls its state every 100 ms by
		/// creating a new Service object. After Timeout seconds it either kills the service's
		/// executable (when Kill is on) or gives up with a notice. Errors are logged for each
		/// service, and the next service is still tried.
		/// </summary>
		private void ShutdownServices()
		{
			if (typeCfg.ControlService)
			{
				foreach (FileConsolidationTemplateCfg.ServiceItem item in typeCfg.ServiceItems)
				{
					try
					{
						Service service = new Service(this.managementScope, item.Key);
						if (service != null && service.State != "Stopped")
						{
							this.Status(Priority.Info, String.Format("Stopping '{0}'...", service.Name));
							service.StopService();

							DateTime now = DateTime.Now;
							// Timeout is in seconds, and a tick is 100 ns, so a Timeout of 30
							// gives 300,000,000 ticks.
							long timeout = (typeCfg.Timeout * TimeSpan.TicksPerSecond);
							while (service.State != "Stopped")
							{
								if (now.Ticks + timeout < DateTime.Now.Ticks)
								{
									if (typeCfg.Kill)
									{
										// Quotes are stripped so that a quoted PathName matches
										// the process path used by KillProcess.
										string path = service.PathName.Replace("\"", "");
										this.KillProcess(path);
										this.Status(Priority.Notice, String.Format("Manually terminated the '{0}' service.", service.Name));
										break;
									}
									else
									{
										this.Status(Priority.Notice, String.Format("Timedout waiting for the '{0}' service to stop.", service.Name));
										break;
									}
								}
								System.Threading.Thread.Sleep(100);
								service = new Service(this.managementScope, item.Key);
							}
						}
					}
					catch (Exception e)
					{
						this.Status(Priority.Notice, String.Format("Unable to stop the '{0}' service.  {1}", item.Name, e.Message));
					}
				}
			}
		}
		/// <summary>
		/// Starts services in the reverse of the stop order. Each configured service is started
		/// whatever its current state, and exceptions are not caught here.
		/// </summary>
		private void StartServices()
		{
			if (typeCfg.ControlService)
			{
				for (int i = typeCfg.ServiceItems.Count - 1; i >= 0; i--)
				{
					FileConsolidationTemplateCfg.ServiceItem item = typeCfg.ServiceItems[i];

					Service service = new Service(this.managementScope, item.Key);
					if (service != null)
					{
						this.Status(Priority.Info, String.Format("Starting '{0}'...", item.Name));
						service.StartService();
					}
				}
			}
		}

		/// <summary>
		/// Deletes the top-level files in one directory that were last written before the
		/// TargetMaxDays cutoff, and counts only those that CBFile.Delete reports as removed.
		/// </summary>
		private void DeleteFiles(string path, FileConsolidationResultItem targetItem)
		{
			DateTime dt = ScheduleHelper.GetMinimumTicks(typeCfg.TargetMaxDays);
			DirectoryInfo di = new DirectoryInfo(path);
			foreach (FileInfo fi in di.GetFiles())
			{
				if (fi.LastWriteTime < dt)
				{
					long fileLength = fi.Length;
					if (ServerManager.Lib.IO.CBFile.Delete(fi.FullName))
					{
						targetItem.NumberOfFilesDeleted++;
						if (fileLength > 0)
						{
							targetItem.SizeOfFilesDeleted += (UInt64)fileLength;
						}
					}
				}
			}
		}
		/// <summary>
		/// The cutoff is computed once for all paths, and subdirectories are not descended into.
		/// </summary>
		private void DeleteFiles(List<string> paths, FileConsolidationResultItem targetItem)
		{
			DateTime dt = ScheduleHelper.GetMinimumTicks(typeCfg.TargetMaxDays);
			foreach (string path in paths)
			{
				DirectoryInfo di = new DirectoryInfo(path);
				if (di.Exists)
				{
					foreach (FileInfo fi in di.GetFiles())
					{
						if (fi.LastWriteTime < dt)
						{
							long fileLength = fi.Length;
							if (ServerManager.Lib.IO.CBFile.Delete(fi.FullName))
							{
								targetItem.NumberOfFilesDeleted++;
								if (fileLength > 0)
								{
									targetItem.SizeOfFilesDeleted += (UInt64)fileLength;
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Works out the final name that a single processed file would get: the tag prefix, .zip in
		/// place of the last extension, the encrypted-name transform, then a .signed suffix. For
		/// directory D:\Out and file app.log with Compress on and no key or certificate, the result
		/// is D:\Out\app.zip.
		/// </summary>
		private string GetOutputFileName(string outputDirectory, FileInfo fi)
		{
			string outputFileName = fi.Name;
			if (!String.IsNullOrEmpty(typeCfg.FileNameTag))
			{
				outputFileName = FileNameReplacementTag.ReplaceTags(fi, typeCfg.FileNameTag) + fi.Name;
			}
			else
			{
				outputFileName = fi.Name;
			}
			outputFileName = outputDirectory + @"\" + outputFileName;

			if (typeCfg.Compress)
			{
				int extOffset = outputFileName.LastIndexOf('.');
				string zippedFileName;
				// When no dot is found, .zip is appended to the whole name.
				if (extOffset > 0)
				{
					zippedFileName = outputFileName.Substring(0, extOffset) + ".zip";
				}
				else
				{
					zippedFileName = outputFileName + ".zip";
				}
				outputFileName = zippedFileName;
			}

			if (!String.IsNullOrEmpty(typeCfg.EncryptKey))
			{
				outputFileName = CryptographyHelper.GetEncryptedFileName(outputFileName);
			}

			if (!String.IsNullOrEmpty(typeCfg.SignCertificate))
			{
				outputFileName += ".signed";
			}

			return outputFileName;
		}
		#endregion

	}
}
