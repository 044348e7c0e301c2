using System.IO.Ports;
using System.Windows.Forms;
using System.Xml.Schema;

using ServerManager.Lib.Forms;

namespace ServerManager.Lib.SvImporter
{
	public class BaseSvImporterWizardPageCtrl : CBWizardPageCtrl
	{
		protected BaseImporterCfg cfg;
		protected bool initialized;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#region constructors/destructor
		public BaseSvImporterWizardPageCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		#endregion constructors/destructor

		#region properties
		/// <summary>
		/// cfg is assigned before PopulateControls so overrides can read it. initialized is still
		/// false during the first population and true on every later set.
		/// </summary>
		public virtual BaseImporterCfg Cfg
		{
			set
			{
				cfg = value;
				PopulateControls();
				initialized = true;
			}
		}
		#endregion properties

		#region public methods
		/// <summary>
		/// By default there is nothing to cancel.
		/// </summary>
		public virtual void Cancel() { }
		#endregion public methods

		#region protected methods
		protected virtual void PopulateControls() { }
		#endregion protected methods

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
			this.SuspendLayout();
			// 
			// BaseSvImporterWizardPageCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Name = "BaseSvImporterWizardPageCtrl";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
