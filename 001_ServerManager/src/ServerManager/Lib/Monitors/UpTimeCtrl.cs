/*
 * User control that computes uptime statistics for one host/template pair from its stored result
 * history and shows them as attribute/value pairs. Initialize stores the container and starts a
 * BackgroundWorker. DoWork fetches the history and adds up error and disabled periods off the UI
 * thread, then passes either the attribute list or the caught exception through ReportProgress.
 * ProgressChanged shows the list, or shows the exception message in the waiting control. Execute
 * does nothing while a previous run is still busy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace ServerManager.Lib.Monitors
{
	public class UpTimeCtrl : ServerManager.Lib.Forms.CBCtrl
	{
		private HostTemplateContainer container;
		private BackgroundWorker t;
		private System.ComponentModel.IContainer components;
		private ServerManager.Lib.Forms.AttributeValueListCtrl avListCtrl;
		private ServerManager.Lib.Forms.WaitingCtrl waitingCtrl;
	
		public UpTimeCtrl() 
		{
			InitializeComponent();
		}

		public void Initialize(HostTemplateContainer container)
		{
			this.container = container;
			Execute();
		}

		private void Execute()
		{
			if (t != null && t.IsBusy)
				return;

			avListCtrl.Visible = false;
			waitingCtrl.Wait(true);

			// A new worker is created for each run; DoWork also uses t to report the outcome.
			t = new BackgroundWorker();
			t.DoWork += new DoWorkEventHandler(DoWork);
			t.ProgressChanged += new ProgressChangedEventHandler(this.ProgressChanged);
			t.WorkerReportsProgress = true;
			t.RunWorkerAsync();
		}

		private void DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				List<BaseResult> results = container.Dats.IpcClient.GetHistory(container.HostCfg, container.TemplateCfg);
				// An empty history is reported through the same exception path as a failed fetch.
				if (results == null || results.Count == 0)
                    throw new Exception(Properties.Resources.STR_NOT_ENOUGH_DATA);

				if (results != null && results.Count > 0)
				{
					// Index 0 is treated as the oldest result, so the total span runs from the
					// first result's start time to the last one's.
					BaseResult oldest = results[0];
					BaseResult latest = results[results.Count - 1];
					TimeSpan totalTime = new TimeSpan(latest.StartTime.Ticks - oldest.StartTime.Ticks);
					// DateTime.MinValue has 0 ticks and marks "no open period" for errorStart and
					// disableStart.
					DateTime errorStart = DateTime.MinValue;
					TimeSpan totalDowntime = TimeSpan.Zero;
					DateTime disableStart = DateTime.MinValue;
					TimeSpan totalTimeDisabled = TimeSpan.Zero;
					int numErrors = 0;
					int numResults = 0;
					foreach (BaseResult result in results)
					{
						switch (result.MonitorState)
						{
							// An error opens a downtime period if none is open and closes any open
							// disabled period at this result's time. Consecutive errors extend the
							// same period.
							case MonitorStates.Error:
								numResults++;
								numErrors++;
								if (errorStart.Ticks == 0)
									errorStart = result.StartTime;
								if (disableStart.Ticks > 0)
								{
									totalTimeDisabled = totalTimeDisabled.Add(result.StartTime - disableStart);
									disableStart = DateTime.MinValue;
								}
								break;
							case MonitorStates.Disabled:
								if (disableStart.Ticks == 0)
									disableStart = result.StartTime;
								if (errorStart.Ticks > 0)
								{
									totalDowntime = totalDowntime.Add(result.StartTime - errorStart);
									errorStart = DateTime.MinValue;
								}
								break;
							// These states are not counted as results and do not close an open
							// period.
							case MonitorStates.Initialized:
							case MonitorStates.Clear:
								break;
							// Any other state counts as a result and closes both open periods at
							// its start time.
							default:
								{
									numResults++;
									if (errorStart.Ticks > 0)
									{
										totalDowntime = totalDowntime.Add(result.StartTime - errorStart);
										errorStart = DateTime.MinValue;
									}
									if (disableStart.Ticks > 0)
									{
										totalTimeDisabled = totalTimeDisabled.Add(result.StartTime - disableStart);
										disableStart = DateTime.MinValue;
									}
									break;
								}
						}
					}
					// Periods still open after the loop are closed at the latest result's time.
					if (errorStart.Ticks > 0)
						totalDowntime = totalDowntime.Add(latest.StartTime - errorStart);
					if (disableStart.Ticks > 0)
						totalTimeDisabled = totalTimeDisabled.Add(latest.StartTime - disableStart);

					// Example: results at minute 0 OK, 10 Error, 15 Error, 20 OK, 30 Disabled and
					// 40 OK give a total of 40, downtime 10 and disabled 10. That leaves uptime
					// 20, with five results and two errors counted.
					long totalUptime = totalTime.Ticks // total time of monitoring
						- totalDowntime.Ticks // minus the total downtime
						- totalTimeDisabled.Ticks; // minus the total time disabled
					// Uptime and downtime percentages are taken against the time not disabled, 30
					// in the example, giving 66.67% and 33.33%. The disabled percentage is taken
					// against the whole span, giving 25%.
					long totalTimeWithoutDisabled = totalTime.Ticks - totalTimeDisabled.Ticks;

					List<string[]> attributes = new List<string[]>();
					attributes.Add(new string[] { "Latest Result", latest.StartTime.ToString() });
					attributes.Add(new string[] { "Oldest Result", oldest.StartTime.ToString() });
					attributes.Add(new string[] { "Total time differencial", totalTime.ToDetailString() });
					attributes.Add(new string[] { "Number of results", numResults.ToString() });
					attributes.Add(new string[] { "Number of errors", numErrors.ToString() });
					// This is 0 for a single result or for a span that is entirely disabled, and
					// the percentage rows are then left out.
					if (totalTimeWithoutDisabled > 0)
					{
						decimal uptime = 100 * decimal.Divide(totalUptime, totalTimeWithoutDisabled);
						attributes.Add(new string[] { "Total uptime", string.Format("{0} / {1}%", new TimeSpan(totalUptime).ToDetailString(), uptime.ToString("0.##")) });
						decimal downtime = 100 * decimal.Divide(totalDowntime.Ticks, totalTimeWithoutDisabled);
						attributes.Add(new string[] { "Total downtime", string.Format("{0} / {1}%", totalDowntime.ToDetailString(), downtime.ToString("0.##")) });
						decimal timeDisabled = 100 * decimal.Divide(totalTimeDisabled.Ticks, totalTime.Ticks);
						attributes.Add(new string[] { "Total time disabled", string.Format("{0} / {1}%", totalTimeDisabled.ToDetailString(), timeDisabled.ToString("0.##")) });
					}
					
					t.ReportProgress(100, attributes);
				}
			}
			catch (Exception ex)
			{
				// The exception is sent as the progress payload instead of propagating out of
				// DoWork.
				t.ReportProgress(100, ex);
			}
		}

		private void ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			try
			{
				List<string[]> attributes = e.UserState as List<string[]>;
				if (attributes != null)
				{
					avListCtrl.SetAttributeValues(attributes);
					avListCtrl.Visible = true;
					waitingCtrl.Complete();
				}
				else
				{
					// Rethrown only so that the catch below shows its message in the waiting
					// control.
					Exception ex = e.UserState as Exception;
					if (ex != null)
						throw ex;
				}
			}
			catch (Exception ex)
			{
				waitingCtrl.Complete(ex.Message);
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.avListCtrl = new ServerManager.Lib.Forms.AttributeValueListCtrl();
            this.waitingCtrl = new ServerManager.Lib.Forms.WaitingCtrl();
            this.SuspendLayout();
            // 
            // avListCtrl
            // 
            this.avListCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.avListCtrl.Location = new System.Drawing.Point(0, 0);
            this.avListCtrl.Name = "avListCtrl";
            this.avListCtrl.Size = new System.Drawing.Size(568, 425);
            this.avListCtrl.TabIndex = 20;
            this.avListCtrl.Text = "Uptime Statistics";
            // 
            // waitingCtrl
            // 
            this.waitingCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.waitingCtrl.Location = new System.Drawing.Point(0, 0);
            this.waitingCtrl.Name = "waitingCtrl";
            this.waitingCtrl.Size = new System.Drawing.Size(568, 425);
            this.waitingCtrl.TabIndex = 21;
            // 
            // UpTimeCtrl
            // 
            this.Controls.Add(this.avListCtrl);
            this.Controls.Add(this.waitingCtrl);
            this.Name = "UpTimeCtrl";
            this.Size = new System.Drawing.Size(568, 425);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
