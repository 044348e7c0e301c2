/*
 * Final wizard page that runs the configured importer's Execute on a BackgroundWorker and shows
 * its output. The page is the importer's IStatus. Each Status call made on the worker is passed
 * through ReportProgress as a LogMessage, and ProgressChanged appends it to the status control on
 * the thread that started the worker. An exception that escapes Execute is both reported as
 * progress and stored as the result, so that completion can show "Failed". Cancel and the cancel
 * button only set a flag that Execute polls by reference.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.SvImporter.DiskImporter;

namespace ServerManager.Lib.SvImporter
{
	public class ExecuteWizardPageCtrl : BaseSvImporterWizardPageCtrl, IStatus
	{
		BackgroundWorker t;
		/// <summary>
		/// Passed into cfg.Execute by ref, so a value set on the UI side is seen by the running
		/// import.
		/// </summary>
		bool cancel;
		private ServerManager.Lib.Logging.StatusCtrl statusCtrl;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ExecuteWizardPageCtrl()
		{
			IsLastPage = true;
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		#region overrides
		public override void Cancel()
		{
			cancel = true;
		}
		/// <summary>
		/// Starts a new run each time the page receives its data. It clears earlier output, refuses
		/// to start while a run is still busy (the exception is shown in a message box), and then
		/// resets the flag and the button and creates a fresh worker.
		/// </summary>
		public override void SetUserData(object[] value, bool backButtonClicked)
		{
			try
			{
				statusCtrl.Clear();
				if (t != null && t.IsBusy)
				{
					throw new Exception("Import already in progress.");
				}
				cancel = false;
				btnCancel.Text = "Cancel";
				btnCancel.Enabled = true;
				t = new BackgroundWorker();
				t.DoWork += new DoWorkEventHandler(DoWork);
				t.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
				t.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
				t.WorkerSupportsCancellation = true;
				t.WorkerReportsProgress = true;
				t.RunWorkerAsync();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}
		#endregion
		#region control event handlers
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The button text doubles as state. A click sets the flag only while the text
				// reads "Cancel", so clicks during "Canceling..." or after the run has ended do
				// nothing.
				if (btnCancel.Text == "Cancel")
				{
					btnCancel.Text = "Canceling...";
					cancel = true;
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}
		#endregion
		#region Background Thread events
		private void DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				cfg.Execute(this, ref cancel);
			}
			catch (Exception ex)
			{
				// Reporting the exception as progress lets ProgressChanged rethrow it on the UI
				// side, where it is added to the output and shown in a box. Setting e.Result lets
				// RunWorkerCompleted mark the run as failed.
				t.ReportProgress(100, ex);
				e.Result = ex;
			}
		}

		private void ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			try
			{
				// UserState is a LogMessage for status lines and an Exception for failures;
				// anything else is ignored.
				LogMessage m = e.UserState as LogMessage;
				if (m == null)
				{
					Exception ex = e.UserState as Exception;
					if (ex != null)
					{
						throw ex;
					}
					return;
				}
				statusCtrl.AppendStatus(m.Priority, m.Message);
			}
			catch (Exception ex)
			{
				statusCtrl.AppendStatus(Priority.Error, ex.Message);
				CBMessageBox.Show(ex);
			}
		}

		private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			try
			{
				// Exceptions caught inside Execute, as HostImporterCfg's run methods catch them,
				// do not count as failure here. A canceled run shows "Canceled" because the flag
				// stays set.
				bool failed = e.Result is Exception;
				btnCancel.Text = failed ? "Failed" : ((!cancel) ? "Complete" : "Canceled");
				btnCancel.Enabled = false;
				// Only a disk import that was not canceled and did not fail goes on to template configuration.
				if (!failed && !cancel && cfg is DiskImporterCfg)
				{
					CBMessageBox.ShowInformation("Successfully imported.  You will now be re-directed to configure your new templates.");
					new ServerManager.Lib.Templates.TemplateCfgForm(cfg.Dats, ((DiskImporterCfg)cfg).TemplateCfgs).ShowDialog(this);
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}
		#endregion
		#region IStatus
		public void Status(Priority pri, string msg)
		{
			// Status calls made before any run has started are dropped, because no worker exists
			// yet.
			if (t != null)
			{
				t.ReportProgress(0, new LogMessage(pri, msg));
			}
		}
		#endregion
		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.statusCtrl = new ServerManager.Lib.Logging.StatusCtrl();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// statusCtrl
			// 
			this.statusCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.statusCtrl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.statusCtrl.Location = new System.Drawing.Point(16, 80);
			this.statusCtrl.MessageColumnCaption = "Output";
			this.statusCtrl.Name = "statusCtrl";
			this.statusCtrl.SeparatorColor = System.Drawing.SystemColors.Window;
			this.statusCtrl.ShowCustomizeSection = false;
			this.statusCtrl.ShowTime = false;
			this.statusCtrl.Size = new System.Drawing.Size(600, 288);
			this.statusCtrl.TabIndex = 1;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.Location = new System.Drawing.Point(536, 376);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 0;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// ExecuteWizardPageCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.statusCtrl);
			this.Description = "Please be patient while the hosts are imported.  When complete review the output " +
                "for any errors.";
			this.Name = "ExecuteWizardPageCtrl";
			this.Title = "Importing...";
			this.Controls.SetChildIndex(this.statusCtrl, 0);
			this.Controls.SetChildIndex(this.btnCancel, 0);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
