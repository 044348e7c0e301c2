/*
 * Creates auto-configuration settings from a stream. It passes the id, base version and reader
 * straight to the AutoConfigCfg constructor.
 */
#region Using directives

using System.IO;
using System.Net.Mail;

using SM;
using SM.AutoConfig;
using SM.Dat;
using SM.Cfg;
using SM.IO;
using SM.LogManager.Lib.Filters;
using SM.LogManager.Lib.Logs;
using SM.LogManager.Lib.Consolidation;

using SM.LogManager.Lib.Dat;

#endregion

namespace SM.LogManager.Lib.AutoConfig
{
	public class AutoConfigFactory : IAutoConfigFactory
	{
        public BaseAutoConfigCfg CreateCfgInstance(uint id, byte version, BinaryReader br)
		{
            return new AutoConfigCfg(id, version, br);
		}
	}
}
