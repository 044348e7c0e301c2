/*
 * Checks for a newer version on a background thread and reports back on the owner form's thread.
 * Start launches CheckForUpdate unless a check is already running. The check runs when forced or
 * when the stored next maintenance time has passed. Results go through owner.Invoke to
 * NewVersionIsAvailable or UpToDate, and the next weekly run time is recorded.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Web;

namespace ServerManager.Lib.Licensing
{
	/// <summary>
	/// UpdateService
	/// </summary>
	public class UpdateService
	{
		private DelegateNewVersionIsAvailable delegateNewVersionIsAvailable;
		private DelegateUpToDate delegateUpToDate;
		private string key;
		private CBForm owner;
		/// <summary>
		/// Guards against overlapping checks; it is cleared in the finally block when the worker
		/// ends.
		/// </summary>
		private bool isRunning=false;
		private bool force=false;

		public UpdateService(CBForm owner, string key)
		{
			this.owner=owner;
			this.key=key;
			this.delegateNewVersionIsAvailable=new DelegateNewVersionIsAvailable(NewVersionIsAvailable);
			this.delegateUpToDate=new DelegateUpToDate(UpToDate);
		}

		public void Start(bool force, IWin32Window owner)
		{
			if(this.isRunning)
			{
				return;
			}
				
			this.force=force;
			this.isRunning=true;
			System.Threading.Thread thread=new System.Threading.Thread(new ThreadStart(CheckForUpdate));

			thread.Start();					
		}

		private void CheckForUpdate()
		{
			try
			{
				DateTime now=System.DateTime.Now;

				if(this.force==true || now.Ticks>=MaintenanceDat.NextTimeToExecute)
				{
					FileDownloader update=new FileDownloader(key);
					CurrentVersionInfo cvi=update.GetCurrentVersionInfo();

					if(cvi!=null)
					{
						// The worker thread cannot touch UI controls, so the prompt runs on the
						// owner's thread.
						owner.Invoke(this.delegateNewVersionIsAvailable,new object[]{cvi});
					}
					else if(force==true)
					{
						// Automatic checks stay silent when the software is up to date; only
						// forced checks say so.
						owner.Invoke(this.delegateUpToDate);
					}

					FixedScheduleCfg fcfg=new FixedScheduleCfg();
					fcfg.DayOfWeek=DayOfWeek.Sunday;
					fcfg.FrequencyType=FrequencyTypes.Weekly;
					fcfg.TimeOfDay=new TimeOfDay("00:00");
					
					// The run is recorded only after a check completes without an exception. The
					// next time comes from a weekly Sunday 00:00 schedule, so an unforced call
					// that skips the check leaves the stored times unchanged.
					MaintenanceDat.SetTimeExecuted(now.Ticks,fcfg.CalculateNextTime(now,MaintenanceDat.LastTimeExecutedDT,true,true,false).Ticks);
				}	
			}
			catch(Exception ex)
			{
				isRunning=false;
				// Errors reach the user only for forced checks; automatic failures are dropped and
				// do not update the stored times.
				if(force)
				{
					owner.Invoke(new Action(() => CBMessageBox.Show("Unable to check for updates.  " + ex.Message)));
				}
			}
			finally
			{
				isRunning=false;
			}
		}
		
		private void UpToDate()
		{
			CBMessageBox.ShowInformation("There are no new updates at this time.");
		}

		private delegate void DelegateNewVersionIsAvailable(CurrentVersionInfo cvi);

		private void NewVersionIsAvailable(CurrentVersionInfo cvi)
		{
			if(DialogResult.Yes==MessageBox.Show(owner,"A newer version of this software is available.\r\n\r\nWould you like to download and install the latest version?",Application.ProductName,MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1))
			{
				UpdateServiceForm form=new UpdateServiceForm(cvi);
				
				if(DialogResult.OK==form.ShowDialog(owner))
				{
					// An OK result means the downloaded file was launched, so the owner form
					// closes.
					owner.Close();
				}
			}
		}

		private delegate void DelegateUpToDate();
	} 
}
