using System.Collections.Generic;
using ServerManager.Forms;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.AutoConfigs
{
    /// <summary>
    /// Picks several auto configurators.
    /// </summary>
    public class SelectAutoConfigsForm : SelectCfgsForm<AutoConfigCfg>
    {
        public SelectAutoConfigsForm(Dats dats) : base(dats, "Auto Configurator")
        {
        }

        protected override IEnumerable<AutoConfigCfg> GetItems()
        {
            return dats.AutoConfigsDat.Items;
        }
    }
}
