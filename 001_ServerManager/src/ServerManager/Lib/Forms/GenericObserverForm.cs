using System;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Forms
{
	/// <summary>
	/// Runs an IGenericBackgroundStatus job when shown and lists the status lines it reports.
	/// The job calls Status, OnComplete and OnError from its own thread. OnComplete closes the form
	/// with OK; after OnError, or after a cancel, the form ends with Cancel.
	/// </summary>
	public class GenericObserverForm : CBForm
	{
		private readonly IGenericBackgroundStatus job;
		private readonly ListBox lst = new ListBox();
		private readonly Button btnCancel = new Button();
		private readonly LineControl line = new LineControl();
		private bool running;

		public GenericObserverForm(IGenericBackgroundStatus job)
		{
			this.job = job;

			this.SuspendLayout();
			this.lst.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lst.HorizontalScrollbar = true;
			this.lst.IntegralHeight = false;
			this.lst.Location = new Point(8, 8);
			this.lst.Name = "lst";
			this.lst.Size = new Size(456, 232);
			this.lst.TabIndex = 0;
			this.line.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.line.Location = new Point(8, 248);
			this.line.Name = "line";
			this.line.Size = new Size(456, 2);
			this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnCancel.Location = new Point(389, 258);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			this.ClientSize = new Size(472, 289);
			this.Controls.Add(this.lst);
			this.Controls.Add(this.line);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.Sizable;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Name = "GenericObserverForm";
			this.ResumeLayout(false);
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			running = true;
			job.RunAsync(this);
		}

		/// <summary>Adds a status line; callable from any thread.</summary>
		public void Status(Priority priority, string message)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Action<Priority, string>(Status), priority, message);
				return;
			}
			lst.Items.Add(string.Format("{0}: {1}", priority, message));
			lst.TopIndex = lst.Items.Count - 1;
		}

		/// <summary>The job ended without error: the form closes with OK, or Cancel if it was canceled.</summary>
		public void OnComplete()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Action(OnComplete));
				return;
			}
			running = false;
			this.DialogResult = job.Canceled ? DialogResult.Cancel : DialogResult.OK;
		}

		/// <summary>
		/// The job failed: the error is listed and the form stays open until closed, ending with
		/// Cancel. After a cancel the form closes at once.
		/// </summary>
		public void OnError(Exception ex)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Action<Exception>(OnError), ex);
				return;
			}
			running = false;
			if (job.Canceled)
			{
				this.DialogResult = DialogResult.Cancel;
				return;
			}
			Status(Priority.Error, ex.Message);
			btnCancel.Text = "Close";
			btnCancel.Enabled = true;
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			if (running)
			{
				// The job stops at its next check and then calls OnComplete or OnError.
				job.Cancel();
				btnCancel.Enabled = false;
				Status(Priority.Info, "Canceling...");
			}
			else
			{
				this.DialogResult = DialogResult.Cancel;
			}
		}

		/// <summary>Closing the window while the job runs cancels it first.</summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (running && e.CloseReason == CloseReason.UserClosing)
			{
				job.Cancel();
				btnCancel.Enabled = false;
				e.Cancel = true;
			}
			base.OnFormClosing(e);
		}
	}
}
