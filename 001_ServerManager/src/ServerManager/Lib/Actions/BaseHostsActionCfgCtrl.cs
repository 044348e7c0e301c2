using System;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Actions
{
    /// <summary>
    /// Base of the editors of the desktop actions (sound, message box): below the subclass's own
    /// controls, the computers whose subscribed clients carry the action out, ticked in a list of
    /// the configured hosts.
    /// </summary>
    public abstract class BaseHostsActionCfgCtrl : BaseActionCfgCtrl
    {
        private readonly CheckedListBox lstHosts = new CheckedListBox { CheckOnClick = true, IntegralHeight = false };
        private BaseHostsActionCfg hostsCfg;

        protected BaseHostsActionCfgCtrl(int top)
        {
            Controls.Add(new Label { Text = "Target &computers:", Location = new Point(0, top), AutoSize = true });
            lstHosts.SetBounds(0, top + 18, 390, 110);
            lstHosts.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lstHosts.ItemCheck += lstHosts_ItemCheck;
            Controls.Add(lstHosts);
        }

        /// <summary>Lists the hosts, ticking those the action targets.</summary>
        protected void PopulateHosts(BaseHostsActionCfg cfg)
        {
            hostsCfg = cfg;
            lstHosts.Items.Clear();
            if (cfg == null || dats == null)
                return;
            foreach (HostCfg hostCfg in dats.HostsDat.Items)
                lstHosts.Items.Add(hostCfg, cfg.HostIds.Contains(hostCfg.Id));
        }

        private void lstHosts_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (!initialized || hostsCfg == null)
                return;
            try
            {
                HostCfg hostCfg = (HostCfg)lstHosts.Items[e.Index];
                if (e.NewValue == CheckState.Checked)
                    hostsCfg.AddHost(hostCfg);
                else
                    hostsCfg.RemoveHost(hostCfg);
                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
    }
}
