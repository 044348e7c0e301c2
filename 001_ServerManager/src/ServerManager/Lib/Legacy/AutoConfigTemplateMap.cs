/*
 * Pairs a host group configuration with a template group configuration, both public fields set
 * once by the constructor.
 */
using System.Windows.Forms;
using ServerManager.Lib.Groups;

namespace ServerManager.Lib.Legacy
{
	public class AutoConfigTemplateMap
	{
		public HostGroupCfg HostGroupCfg;
		public TemplateGroupCfg TemplateGroupCfg;

		public AutoConfigTemplateMap(HostGroupCfg hostGroupCfg, TemplateGroupCfg templateGroupCfg)
		{
			this.HostGroupCfg=hostGroupCfg;
			this.TemplateGroupCfg=templateGroupCfg;
		}
	}
}
