/*
 * A top-level tree node that shows the host configuration's text with the host icon. ExplorerCtrl
 * places the HKEY_LOCAL_MACHINE and HKEY_USERS key nodes under it.
 */
using Microsoft.Win32;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;

using ServerManager.Lib;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Properties;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Registry.Explorer
{
    public class RegistryHostTreeNode : BaseTreeNode
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="hostCfg">Host's configuration.</param>
        public RegistryHostTreeNode(HostCfg hostCfg)
        {
            Text = hostCfg.ToString();
            SelectedImageIndex = ImageIndex = (int)ImageIndexHelper.TreeViewIcons.MONITOR_HOST;
        }

        public override bool IsRepresentativeOf(object obj)
        {
            // Always false, so this node never claims to represent any object passed in.
            return false;
        }
    }
}
