/*
 * Base user control for editing summary report template options, which it holds in a list. Values
 * exposes the whole list, while Value treats the list as holding one value: reading it returns the
 * first entry, and writing it replaces the list. Subclasses call OnValueChanged to raise
 * ValueChanged.
 */
namespace ServerManager.Lib.Reports.Summary
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;
	using ServerManager.Lib.Forms;

	public partial class BaseSummaryReportTemplateOptionsCfgCtrl : CBCtrl
	{
		public BaseSummaryReportTemplateOptionsCfgCtrl()
		{
			InitializeComponent();
		}

		public event EventHandler ValueChanged;
		protected List<BaseSummaryReportTemplateOptionsCfg> cfgs = new List<BaseSummaryReportTemplateOptionsCfg>();

		#region Values
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual List<BaseSummaryReportTemplateOptionsCfg> Values
		{
			get
			{
				return cfgs;
			}
			set
			{
				// A null assignment becomes an empty list, so this setter never leaves cfgs null.
				if (value == null)
					cfgs = new List<BaseSummaryReportTemplateOptionsCfg>();
				else
					cfgs = value;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual BaseSummaryReportTemplateOptionsCfg Value
		{
			get 
			{
				if (cfgs != null && cfgs.Count > 0)
					return cfgs[0];

				return null;
			}
			set 
			{
				// Setting Value discards any other entries; setting null leaves the list empty,
				// and Value then reads back null.
				cfgs = new List<BaseSummaryReportTemplateOptionsCfg>();
				if (value != null)
					cfgs.Add(value);
			}
		}
		#endregion

		protected void OnValueChanged()
		{
			if (ValueChanged != null)
			{
				ValueChanged(this, new EventArgs());
			}
		}
	}
}
