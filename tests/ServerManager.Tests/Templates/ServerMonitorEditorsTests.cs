using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ServerManager.Lib.Templates.ServerMonitors.Ping;
using Xunit;

namespace ServerManager.Tests.Templates
{
    /// <summary>
    /// Job 24: the Ping editor's Monitor tab shows each caption beside its box (the last row took
    /// the tab's spare height, so "Buffer size (bytes):" sat far below its box).
    /// </summary>
    public class ServerMonitorEditorsTests
    {
        [Fact]
        public void PingBufferSizeCaptionIsBesideItsBox()
        {
            using (PingTemplateCfgCtrl ctrl = new PingTemplateCfgCtrl { Size = new System.Drawing.Size(480, 400) })
            {
                TableLayoutPanel pnl = (TableLayoutPanel)typeof(PingTemplateCfgCtrl).GetField("pnl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctrl);
                Control box = (Control)typeof(PingTemplateCfgCtrl).GetField("ctlBufferLength", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctrl);
                pnl.PerformLayout();
                Label caption = pnl.Controls.OfType<Label>().Single(l => l.Text.StartsWith("Buffer"));
                Assert.InRange(caption.Top, box.Top - 10, box.Bottom);
            }
        }
    }
}
