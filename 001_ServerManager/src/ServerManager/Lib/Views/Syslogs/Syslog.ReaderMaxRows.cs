using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.Syslogs;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Filters.Complex;
using System.Threading;
using System.Collections.Generic;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Views.Syslogs
{
	#region Reader thread class
	/*==========================================================================================================================
	|
	|	CLASS:	ReaderMaxRows
	|
	==========================================================================================================================*/ 
	public class ReaderMaxRows
	{
		// Field(s)
		AutoResetEvent				threadEvent = new AutoResetEvent(false);
		BackgroundWorker			t;
		Queue<SyslogInputData>		pendingCmds = new Queue<SyslogInputData>();
		ISyslogReaderCtrl			owner;
		IRepositorySyslog			repLog;
		/// <summary>
		/// Set around the message box so that errors raised while it is open don't open another.
		/// </summary>
		bool						autoRefreshMessageBoxIsVisible = false;


		// Constructor(s)
		/*===========================================================================
		|	METHOD:	ReaderMaxRows()
		|	
		|	PURPOSE:	Constructor for the class.
		|	
		|	INPUT:	owner	The log viewer.
		|	
		===========================================================================*/ 
		public ReaderMaxRows(ISyslogReaderCtrl owner, IRepositorySyslog repLog) 
		{
			// Set the data
			this.owner = owner;
			// The worker closes this in its finally block and drops it, so from here on the reader
			// owns it.
			this.repLog = repLog;

			// Initialize everything
			Initialize();
		}


		/*===========================================================================
		|	METHOD:	Initialize()
		|	
		|	PURPOSE:	Initializes the thread that reads new log entries.
		|	
		===========================================================================*/ 
		void Initialize()
		{
			// Create the background worker
			t = new BackgroundWorker();
			// ReportProgress and CancelAsync throw InvalidOperationException unless these are
			// enabled.
			t.WorkerReportsProgress = true;
			t.WorkerSupportsCancellation = true;
			t.DoWork += new DoWorkEventHandler(LogReaderThread);
			t.ProgressChanged += new ProgressChangedEventHandler(LogReaderThreadCommandComplete);

			// Wait for it...wait for it
			t.RunWorkerAsync();
		}


		/*===========================================================================
		|	METHOD:	Close()
		|	
		|	PURPOSE:	Performs the necessary "clean up" for the reader thread.
		|	
		===========================================================================*/
		public void Close()
		{
			// See if the thread is active
			if (t.IsBusy == true)
			{
				// Signal to the caller that we're going to cancel..
				string msg = "Closing reader thread...";
				owner.Status(Priority.Debug, msg);

				// Tell thread to cancel
				t.CancelAsync();
				// The loop may be blocked in WaitOne, so the event must be set as well or the
				// cancel flag is never seen.
				threadEvent.Set();
			}

			// Return to caller
			return;
		}


		/*===========================================================================
		|	METHOD:	PostCommand()
		|	
		|	PURPOSE:	Posts a command for the reader thread to process.
		|	
		|	INPUT:	d	The command to exeucte.
		|
		===========================================================================*/
		public void PostCommand(SyslogInputData d)
		{
			// Lock everything down
			lock (pendingCmds)
			{
				// Post the command
				pendingCmds.Enqueue(d);
				// Several posts before the worker wakes collapse into one signal of the auto-reset
				// event. The inner loop drains the whole queue, so no command is left waiting.
				threadEvent.Set();
			}

			// Return peacefully
			return;
		}


		/*===========================================================================
		|	METHOD:	LogReaderThread()
		|	
		|	PURPOSE:	Sets the log file cursor to the end of the file, then reads
		|			new entries.
		|	
		===========================================================================*/ 
		private void LogReaderThread(Object sender, DoWorkEventArgs e)
		{
			// Do the loop
			try
			{
				// Keep going...
				while (t.CancellationPending == false)
				{
					// Wait for a posted command...
					threadEvent.WaitOne();

					// Process each pending command..
					while (t.CancellationPending == false)
					{
						// Get the commmand
						SyslogInputData d = null;
						// Only the dequeue is locked. The read runs outside the lock, so posting
						// never waits on it.
						lock (pendingCmds)
						{
							if (pendingCmds.Count == 0)
								break;
							else
								d = pendingCmds.Dequeue();
						}

						// See what it ist
						switch (d.Cmd)
						{
							// Any other command is removed from the queue without action.
							case Cmds.READ:
							{
								// Read the log
								ReadPage(d);
								break;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception ends the loop. This status call runs on the worker thread.
				owner.Status(Priority.Error, "Reader thread failed.  " + ex.Message);
			}
			finally
			{
				// Close the log repository
				if (repLog != null)
				{
					// Once the loop ends the worker is finished. Commands posted later are queued
					// but never read.
					repLog.Close();
					repLog = null;
				}
			}


			// Return to caller
			return;
		}
		/*===========================================================================
		|	METHOD:	LogReaderThreadCommandComplete()
		|	
		|	PURPOSE:	Handles the complete method of the thread when its done with
		|			the command.
		|	
		===========================================================================*/ 
		private void LogReaderThreadCommandComplete(object sender, ProgressChangedEventArgs e)
		{
			// Do the catch...
			try
			{
				// Update the status?
				SyslogOutputMaxRowData resMaxRows = e.UserState as SyslogOutputMaxRowData;
				// UserState is either a result object or a status string; whichever cast fails
				// gives null.
				string resString = e.UserState as string;
				if (resMaxRows != null)
				{
					// Get the event
					switch (resMaxRows.CmdResponse)
					{
						case Cmds.READ_STATUS:
						case Cmds.READ_COMPLETE:
						{
							// ProgressChanged runs on the synchronization context captured by
							// RunWorkerAsync, so owner calls here reach the UI thread when the
							// reader was built there.
							owner.ReadStatus(resMaxRows);
							break;
						}
					}

					// We're finished
					return;
				}

				// Update the user
				if (resString != null)
					owner.UpdateStatus(resString);
			}
			catch (Exception ex)
			{
				// Show the message
				if (autoRefreshMessageBoxIsVisible == false)
				{
					autoRefreshMessageBoxIsVisible = true;
					CBMessageBox.Show(ex);
					autoRefreshMessageBoxIsVisible = false;
				}
			}

			// Return to caller
			return;
		}
	
		/*===========================================================================
		|	METHOD:	ReadPage()
		|	
		|	PURPOSE:	Reads a page entries from the syslog repository.
		|
		|	INPUT:	d	The read cmd with the starting row to read.
		|
		===========================================================================*/ 
		void ReadPage(SyslogInputData d)
		{
			// Do the catch
			try
			{
				// Variables
				int i = 0; 
				List<MyListItem> l = new List<MyListItem>();
				// True only until the first batch is sent, so the receiver can tell which message
				// starts the page.
				bool moveFirst = true;
				int rows = 0;

				// Stays 1 if opening or the range query throws, so the final report still carries
				// a row.
				int startRow = 1;

				// Do the read
				try
				{
					// Open the syslog repository
					t.ReportProgress(0, string.Format("Opening repository: {0}...", repLog.GetConnectionInformation()));
					// Opened per read and closed in the finally below, so the repository stays
					// closed between commands.
					repLog.Open();

					// See if we have a start date time
					List<SyslogEntry> entries = null;
					if (d.StartDateTime.Ticks > 0)
					{
						// Alter the start date time to include the 24 hour duration
						DateTime endDateTime = d.StartDateTime.AddTicks(863999999999);

						// Build the derived entries
						t.ReportProgress(0, string.Format("Retrieving and filtering entries from {0}...", d.StartDateTime.ToString()));
						// 863999999999 ticks of 100 ns is one tick short of 24 hours, so a
						// midnight start ends at 23:59:59.9999999. The range is asked for by that
						// end time, and the start row comes back from the repository.
						entries = repLog.GetRange(endDateTime, d.DaysPerPage, out startRow, out rows);
					}

					// Use the page instead							
					else
					{
						// Without a date, MoveToPage is taken as the first row: 101 with 50 per
						// page shows "101 - 150".
						startRow = d.MoveToPage;
						t.ReportProgress(0, string.Format("Retrieving and filtering entries {0} - {1}...", startRow, startRow + d.DaysPerPage - 1));
						entries = repLog.GetRange(d.MoveToPage, d.DaysPerPage, out rows);
					}

					// Read the log...
					foreach (SyslogEntry e in entries)
					{
						// See if we have cancelled?
						if (t.CancellationPending == true)
							break;

						// Make sure we have passed level read...
						if ((d.ShowInfo && (e.Priority == Priority.Debug || e.Priority == Priority.Info)) || 
							(d.ShowCritical && (e.Priority == Priority.Critical ||
												e.Priority == Priority.Emergency ||
												e.Priority == Priority.Alert ||
												e.Priority == Priority.Error)) ||
							(d.ShowWarning && (e.Priority == Priority.Warning || e.Priority == Priority.Notice)))
						{
							// Make sure its not in an excluded date and time or doesn't match a specified filter
							if (d.DayTimeXCfg == null || d.DayTimeXCfg.IsMatch(e.DateTime) == false)
							{
								// With no saved filter, every entry that passed the priority and
								// exclusion checks is kept.
								if (d.FilterCfg == null)
								{
									MyListItem item = new MyListItem(e, repLog);
									l.Add(item);
								}
								else if (d.FilterCfg.BaseCfg.IsMatch(e))
								{
									MyListItem item = new MyListItem(e, repLog);
									l.Add(item);
								}
							}

							// Don't let the read go to far
							if (l.Count == 10000)
							{
								// Send an update
								t.ReportProgress(0, new SyslogOutputMaxRowData(null, Cmds.READ_STATUS, startRow, startRow + i, moveFirst, d.AutoAdvance, 
									rows, l));

								// Reset for the new batch
								moveFirst = false;
								// A new list is made rather than clearing the old one, because the
								// progress message still holds the full batch and the UI may not
								// have handled it yet. A batch holds at most 10000 kept entries.
								l = new List<MyListItem>();
							}
						}

						// Add to count
						i++;
					}
				}
				catch (Exception ex)
				{
					// Update the user to the error...
					t.ReportProgress(0, string.Format("Unable to read log.  {0}", ex.Message));
				}


				// Close the repository
				finally
				{
					// Runs after an error too. The final READ_COMPLETE is still sent, with the
					// entries gathered so far.
					repLog.Close();
				}
				// i counts every entry read, kept or not, so the end row is inclusive: 250 entries
				// read from row 101 give rows 101 to 350. With no entries the end row equals the
				// start row.
				if (i > 0)
					i--;

				// Update user with the complete...
				t.ReportProgress(0, new SyslogOutputMaxRowData(null, Cmds.READ_COMPLETE, startRow, startRow + i, moveFirst, d.AutoAdvance, 
					rows, l));
			}
			catch(Exception ex)
			{
				// Tell the window it failed
				t.ReportProgress(0, new SyslogOutputMaxRowData(ex));
			}


			// Return to caller
			return;
		}
	}
	#endregion
}
