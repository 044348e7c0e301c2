/*
 * Deletes a batch of files and directories on a background worker and records which ones were
 * actually removed. Each MyPointerObject in the input either carries a list of file infos or
 * carries none. With a list, those files are deleted one by one from the node's directory; with
 * none, the node's whole directory is deleted recursively. Successful deletions are collected into
 * RemovedItems, which the caller reads after the worker finishes. Failures are counted and logged
 * through progress reports without stopping the batch, and completion reports OK to the owner
 * unless an error was recorded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using ServerManager.Lib;
using ServerManager.Lib.IO;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Threading;

namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer
{
	public class DeleteObjectsImpl : BaseBackgroundWorker
	{
		private string host;
		private List<MyPointerObject> itemsToRemove = new List<MyPointerObject>();
		/// <summary>
		/// Filled during Run with only what was really deleted, and read by the caller once the
		/// modal status dialog closes.
		/// </summary>
		private List<MyPointerObject> removedItems = new List<MyPointerObject>();

		public DeleteObjectsImpl(string host, List<MyPointerObject> itemsToRemove)
		{
			this.host = host;
			this.itemsToRemove = itemsToRemove;
		}

		public override Icon Icon
		{
			get { return Resources.recycle; }
		}

		public override string InitialMessage
		{
			get { return "Deleting..."; }
		}

		public List<MyPointerObject> RemovedItems
		{
			get { return removedItems; }
		}

		protected override void DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
                Run();
			}

			catch (Exception ex)
			{
				// An exception escaping Run is passed on as a progress report with percentage -1
				// and the exception as its state, instead of being thrown from the worker thread.
				t.ReportProgress(-1, ex);
			}
		}

		#region ~  RUBBISH  ~

		protected override void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			try
			{
				// A recorded error is rethrown so that the catch below shows it and reports
				// failure to the owner instead of OK.
				if (lastError != null) throw lastError;
				owner.OnComplete(DialogResult.OK);
			}

			catch (Exception ex)
			{
				try
				{
					observer.Status(Priority.Error, ex.Message);
					CBMessageBox.Show(ex);
					owner.OnError();
				}

				catch (Exception innerEx)
				{
					CBMessageBox.Show(innerEx);
				}
			}
		}
		#endregion

		private void Run()
		{
			int errors = 0;

			foreach (MyPointerObject p in itemsToRemove)
			{
				// pnew starts with the same tree node but no files, and only files whose deletion
				// succeeds are added to it, so a partial failure yields a pointer listing just the
				// deleted files.
				MyPointerObject pnew = new MyPointerObject(p.FileSystemTreeNode);

				if (p.MyFileInfos != null)
				{
					foreach (MyFileInfo fi in p.MyFileInfos)
					{
						string filePath = string.Format(
							"{0}\\{1}", p.FileSystemTreeNode.MyDirectoryInfo.AccessPath, fi.fileName);

						t.ReportProgress(0, new LogMessage(Priority.Debug, filePath));

						try
						{
							System.IO.File.Delete(filePath);
							pnew.Add(fi);
						}
							
						catch (Exception exp)
						{
							errors++;
							t.ReportProgress(0, new LogMessage(Priority.Error,
								string.Format("Unable to delete {0}.  Error: {1}", filePath, exp.Message)));
						}
					}

					// If every file of this node failed, nothing is recorded for it.
					if (pnew.ContainsFileInfos)
					{
						removedItems.Add(pnew);
					}
				}
				else
				{
					// Directory pointers for TempDirectoryTreeNode nodes are skipped entirely:
					// they are neither deleted nor reported as removed.
					if (!(p.FileSystemTreeNode is TempDirectoryTreeNode))
					{
						string directoryPath = p.FileSystemTreeNode.MyDirectoryInfo.AccessPath;
						t.ReportProgress(0, new LogMessage(Priority.Debug, directoryPath));

						try
						{
							System.IO.Directory.Delete(p.FileSystemTreeNode.MyDirectoryInfo.AccessPath, true);
						}
									
						catch (Exception exp)
						{
							errors++;
							t.ReportProgress(0, new LogMessage(Priority.Error,
								string.Format("Unable to delete {0}.  Error: {1}", directoryPath, exp.Message)));
							// continue keeps a directory that failed to delete out of
							// RemovedItems.
							continue;
						}

						removedItems.Add(pnew);
					}
				}
			}

			// The summary is emitted only when at least one deletion failed, and at Debug priority
			// even though each failure was logged as Error.
			if (errors > 0)
			{
				t.ReportProgress(0, new LogMessage(Priority.Debug, 
					string.Format("Finished with {0} errors.", errors)));
			}
		}
	}
}
