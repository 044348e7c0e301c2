using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Schedules;
using Xunit;

namespace ServerManager.Tests.CoreForms
{
    /// <summary>
    /// Enabling or disabling several schedules/reports at once (EnableDisableCfgForm, the report's
    /// general page): a box shows the mixed state until clicked, and a click sets every item.
    /// </summary>
    public class EnableDisableCfgCtrlTests
    {
        private static void Click(Control parent, string text)
        {
            CheckBox chk = parent.Controls.OfType<CheckBox>().Single(c => c.Text == text);
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(chk, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void MixedItemsShowIndeterminateAndAClickSetsThemAll()
        {
            EnableDisableCfg on = new EnableDisableCfg();
            EnableDisableCfg off = new EnableDisableCfg { Enabled = false };
            using (EnableDisableCfgCtrl ctrl = new EnableDisableCfgCtrl())
            {
                int changes = 0;
                ctrl.ValueChanged += delegate { changes++; };
                ctrl.Values = new[] { on, off }.ToList();
                Assert.Equal(CheckState.Indeterminate, ctrl.EnabledCheckState);

                Click(ctrl, "&Enabled");
                Assert.True(on.Enabled && off.Enabled);
                Assert.Equal(CheckState.Checked, ctrl.EnabledCheckState);

                Click(ctrl, "&Enabled");
                Assert.False(on.Enabled || off.Enabled);
                Assert.Equal(CheckState.Unchecked, ctrl.EnabledCheckState);
                Assert.Equal(2, changes);
            }
        }
    }
}
