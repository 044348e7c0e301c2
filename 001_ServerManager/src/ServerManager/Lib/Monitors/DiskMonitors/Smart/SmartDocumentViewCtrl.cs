using ServerManager.Lib.Ipc.Protocols.Smp;


namespace ServerManager.Lib.Monitors.DiskMonitors.Smart
{
	/// <summary>
	/// Detail view for a S.M.A.R.T. monitor. It is a single MonitorDetailCtrl filling the control.
	/// </summary>
	public class SmartDocumentViewCtrl : BaseMonitorDocumentViewCtrl
	{
		private MonitorDetailCtrl generalCtrl;
		private System.ComponentModel.IContainer components;

		public SmartDocumentViewCtrl() : base()
		{
			InitializeComponent();
		}

		#region overrides required by BaseMonitorDocumentViewCtrl
		public override void Initialize(HostTemplateContainer container)
		{
			// The base call runs first, and the inherited state is handed to the detail control
			// after it.
			base.Initialize(container);
			generalCtrl.Initialize(container, state);
		}
		public override void SynchronizePointerObject()
		{
			base.SynchronizePointerObject();
			// Keeps the detail control pointing at the same container as the view.
			generalCtrl.SynchronizePointerObject(container);
		}

		/// <summary>
		/// For daemon notification.
		/// </summary>
		public override void OnMonitorStateUpdated(MonitorStateUpdateData data)
		{
			base.OnMonitorStateUpdated(data);
			// Forwards daemon updates so the detail control shows the new monitor state.
			generalCtrl.OnMonitorStateUpdated(data);
		}
		#endregion

		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not from the finalizer
			// path.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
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
			this.generalCtrl = new ServerManager.Lib.Monitors.MonitorDetailCtrl();
			this.SuspendLayout();
			// 
			// generalCtrl
			// 
			this.generalCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.generalCtrl.Location = new System.Drawing.Point(0, 48);
			this.generalCtrl.Name = "generalCtrl";
			this.generalCtrl.Size = new System.Drawing.Size(640, 432);
			this.generalCtrl.TabIndex = 3;
			// 
			// SmartDocumentViewCtrl
			// 
			this.Controls.Add(this.generalCtrl);
			this.Name = "SmartDocumentViewCtrl";
			this.Controls.SetChildIndex(this.generalCtrl, 0);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
