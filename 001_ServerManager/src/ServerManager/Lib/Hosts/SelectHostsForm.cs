using System.Collections.Generic;
using ServerManager.Forms;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.Hosts
{
    /// <summary>
    /// Picks several hosts (listed by alias, or name where there is none).
    /// </summary>
    public class SelectHostsForm : SelectCfgsForm<HostCfg>
    {
        public SelectHostsForm(Dats dats) : base(dats, "Host")
        {
        }

        protected override IEnumerable<HostCfg> GetItems()
        {
            return dats.HostsDat.Items;
        }
    }
}
