namespace ServerManager.Lib.Logs.EventLogs
{
	partial class EventLogPropertiesCtrl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.waitCtrl = new ServerManager.Lib.Forms.WaitingCtrl();
			this.SuspendLayout();
			// 
			// waitCtrl
			// 
			this.waitCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.waitCtrl.Location = new System.Drawing.Point(0, 0);
			this.waitCtrl.Name = "waitCtrl";
			this.waitCtrl.Size = new System.Drawing.Size(640, 480);
			this.waitCtrl.TabIndex = 6;
			// 
			// EventLogPropertiesCtrl
			// 
			this.Controls.Add(this.waitCtrl);
			this.Name = "EventLogPropertiesCtrl";
			this.Size = new System.Drawing.Size(640, 480);
			this.ResumeLayout(false);

		}
		#endregion
		private Lib.Forms.WaitingCtrl waitCtrl;
	}
}
