/*
 * Modal download dialog for a newer version. Loading the form starts the FileDownloader, whose
 * progress and completion events arrive on another thread. Invoke forwards them to PacketReceived
 * and DownloadComplete. A finished download is launched and the dialog returns OK; a failure or
 * Cancel returns Cancel. isClosing stops the forwarding once the form starts closing.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Licensing
{
	/// <summary>
	/// UpdateServiceForm
	/// </summary>
	public class UpdateServiceForm : System.Windows.Forms.Form
	{
		private FileDownloader update;
		private CurrentVersionInfo cvi;

		#region Windows Forms Designer generated code

		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.ComponentModel.Container components = null;

		public UpdateServiceForm(CurrentVersionInfo cvi)
		{
			InitializeComponent();

			this.cvi=cvi;

			this.progressBar.Minimum=0;
			// The bar's range is the expected file size, so PacketReceived must be given a running
			// byte total from 0 to cvi.Size; ProgressBar.Value throws outside that range.
			this.progressBar.Maximum=cvi.Size;
			this.progressBar.Value=0;

			this.delegateDownloadComplete=new DelegateDownloadComplete(DownloadComplete);
			this.delegatePacketReceived=new DelegatePacketReceived(PacketReceived);

			this.update=new FileDownloader(cvi);
			this.update.OnDownloadComplete+=new FileDownloader.DownloadComplete(DownloadCompleteFromThread);
			this.update.OnPacketReceived+=new FileDownloader.PacketReceived(PacketReceivedFromThread);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblStatus = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// lblStatus
			// 
			this.lblStatus.Location = new System.Drawing.Point(16, 56);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(256, 16);
			this.lblStatus.TabIndex = 1;
			this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(112, 88);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(64, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(16, 32);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(256, 16);
			this.progressBar.TabIndex = 3;
			// 
			// UpdateServiceForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(296, 125);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.lblStatus);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UpdateServiceForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Downloading Latest Version...";
			this.Load += new System.EventHandler(this.UpdateServiceForm_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.UpdateServiceForm_Closing);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.UpdateServiceForm_HelpRequested);
			this.ResumeLayout(false);

		}
		#endregion

		private void UpdateServiceForm_Load(object sender, System.EventArgs e)
		{
			// The download starts only once the form is loaded, so its events have a window handle
			// to Invoke on.
			update.Download();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// The downloader is closed first, then the form; closing without a DialogResult makes
			// ShowDialog return Cancel, so the owner form stays open.
			update.Close();
			this.Close();
		}
		
		private bool isClosing=false;
		private void UpdateServiceForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.isClosing=true;
		}

		public delegate void DelegateDownloadComplete(string filename);
		public DelegateDownloadComplete delegateDownloadComplete;
		public void DownloadCompleteFromThread(string filename)
		{
			// Events that arrive after closing has begun are dropped, so Invoke is not called on a
			// form that is being closed.
			if(this.isClosing==true)
			{
				return;
			}

			this.Invoke(this.delegateDownloadComplete, new object[]{filename});
		}

		private void DownloadComplete(string filename)
		{
			// A null file name is treated as a failed download.
			if(filename==null)
			{
				CBMessageBox.ShowWarning("Unable to download latest version.");
				this.DialogResult=DialogResult.Cancel;
				this.Close();
				return;
			}

			this.lblStatus.Text="Finished";
			// The downloaded file is launched, and OK tells UpdateService to close the owner form.
			System.Diagnostics.Process.Start(new ProcessStartInfo(filename));
			this.DialogResult=DialogResult.OK;
			this.Close();
		}

		public delegate void DelegatePacketReceived(int bytes_received);
		public DelegatePacketReceived delegatePacketReceived;
		public void PacketReceivedFromThread(int bytes_received)
		{
			if(this.isClosing==true)
			{
				return;
			}

			this.Invoke(this.delegatePacketReceived,new object[]{bytes_received});
		}

		private void PacketReceived(int bytes_received)
		{
			this.lblStatus.Text=bytes_received.ToString()+" bytes received";
			// The value is assigned to the bar directly, so it must be a running total, not a
			// per-packet count.
			progressBar.Value=bytes_received;
		}

		private void UpdateServiceForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			CBHelpNavigator.Show();
		}
	} 
}
