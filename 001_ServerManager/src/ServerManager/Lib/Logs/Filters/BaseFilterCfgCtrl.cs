using System;
using System.ComponentModel;

namespace ServerManager.Lib.Filters
{
	/// <summary>
	/// The editor panel of one kind of filter. Value hands the filter in and out; each edit that
	/// changes it calls FilterValueChanged, which raises ValueChanged for the hosting form (so it
	/// can enable its Apply button). LoadSettings and SaveSettings keep a panel's own layout, for
	/// the panels that have one.
	/// </summary>
	public class BaseFilterCfgCtrl : ServerManager.Lib.Forms.CBCtrl
	{
		private BaseFilterCfg value;

		public event EventHandler ValueChanged;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual BaseFilterCfg Value
		{
			get { return this.value; }
			set { this.value = value; }
		}

		public virtual void LoadSettings()
		{
		}

		public virtual void SaveSettings()
		{
		}

		protected void FilterValueChanged()
		{
			EventHandler handler = this.ValueChanged;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}
}
