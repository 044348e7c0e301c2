/*
 * Abstract serializable base for the options of one summary report template; each subclass reports
 * the TemplateTypes it applies to, and the copy constructor passes its source on to BaseCfg.
 */
namespace ServerManager.Lib.Reports.Summary
{
	using System;
	using ServerManager.Lib.Cfgs;
	using ServerManager.Lib.Templates;

	[Serializable]
	public abstract class BaseSummaryReportTemplateOptionsCfg : BaseCfg
	{
		public BaseSummaryReportTemplateOptionsCfg()
			: base() { }

		public BaseSummaryReportTemplateOptionsCfg(BaseSummaryReportTemplateOptionsCfg cfg)
			: base(cfg) { }

		public abstract TemplateTypes Type { get;}
	}
}
