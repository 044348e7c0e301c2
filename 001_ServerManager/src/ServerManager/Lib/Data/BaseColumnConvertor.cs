/*
 * Runs a column conversion on a BackgroundWorker and relays its progress to a status observer and
 * a BackgroundStatusForm. A subclass supplies DoWork, and RunAsync wires a fresh worker to that
 * method and to the private ProgressChanged and RunWorkerCompleted handlers. Code inside DoWork
 * reports through Status, which sends a LogMessage through the worker's progress event instead of
 * calling the observer directly. At completion the form ends with OK, or with an error if a
 * reported exception or the worker's own error is present.
 */
namespace ServerManager.Lib.Data
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using ServerManager.Lib.Forms;
	using ServerManager.Lib.Logging;
	using ServerManager.Lib.Properties;

	public abstract class BaseColumnConvertor : IBackgroundStatus, IStatus
	{
		protected BaseDataProviderCfg cfg;
		protected BackgroundStatusForm backgroundStatusForm;
		protected IStatus observer;
		protected BackgroundWorker t;
		protected Exception lastError;
		protected bool canceled;

		protected abstract void DoWork(object sender, DoWorkEventArgs e);

		protected const string CANCELED_MSG = "Conversion canceled.";

		public BaseColumnConvertor(BaseDataProviderCfg cfg)
		{
			this.cfg = cfg;
		}

		#region Implementation of IBackgroundStatus
		public System.Drawing.Icon Icon
		{
			get { return Resources.column_modify; }
		}

		public string InitialMessage
		{
			get { return "Converting Table Column Data..."; }
		}

		/// <summary>
		/// Refuses a second run while the previous worker is busy; otherwise it resets lastError
		/// and canceled so a rerun starts clean.
		/// </summary>
		public void RunAsync(BackgroundStatusForm backgroundStatusForm, IStatus observer)
		{
			if ((t != null) && (t.IsBusy))
			{
				throw new Exception("The conversion is still running.");
			}

			this.backgroundStatusForm = backgroundStatusForm;
			this.observer = observer;
			lastError = null;
			canceled = false;
			t = new BackgroundWorker();
			t.DoWork += new DoWorkEventHandler(DoWork);
			t.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
			t.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
			t.WorkerSupportsCancellation = true;
			t.WorkerReportsProgress = true;
			t.RunWorkerAsync();
		}

		public void Cancel()
		{
			if ((t != null) && (t.IsBusy))
			{
				t.CancelAsync();
			}

			// Set even when no worker is running, so Canceled reads true until the next RunAsync.
			canceled = true;
		}

		public bool Canceled
		{
			get
			{
				return canceled;
			}
		}

		public bool DisplayViewButton
		{
			get
			{
				return false;
			}
		}

		private void ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			try
			{
				LogMessage msg = e.UserState as LogMessage;

				if (msg != null)
				{
					observer.Status(msg.Priority, msg.Message);
				}
				else
				{
					// Any state that is not a LogMessage is kept as the error to raise at
					// completion; a state that is not an Exception leaves lastError null.
					lastError = e.UserState as Exception;
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			try
			{
				// A reported error takes precedence over an exception thrown out of DoWork.
				if (lastError != null)
				{
					throw lastError;
				}

				if (e.Error != null)
				{
					throw e.Error;
				}

				string message = "Conversion complete.";
				observer.Status(Priority.Info, message);
				backgroundStatusForm.OnComplete(DialogResult.OK);
			}
			catch (Exception ex)
			{
				try
				{
					observer.Status(Priority.Error, ex.Message);
					CBMessageBox.Show(ex);
					backgroundStatusForm.OnError();
				}
				catch (Exception ex2)
				{
					CBMessageBox.Show(ex2);
				}
			}
		}
		#endregion



		#region Implementation of IStatus
		/// <summary>
		/// Relies on t having been created by RunAsync.
		/// </summary>
		public void Status(Priority pri, string msg)
		{
			t.ReportProgress(0, new LogMessage(pri, msg));
		}
		#endregion

	}
}
