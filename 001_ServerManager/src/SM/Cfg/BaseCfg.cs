/*
 * Empty common base for the configuration classes in this namespace.
 */
namespace SM.Cfg
{
	public abstract class BaseCfg
	{
		protected BaseCfg() { }
		protected BaseCfg(BaseCfg cfg) { }
	}
}
