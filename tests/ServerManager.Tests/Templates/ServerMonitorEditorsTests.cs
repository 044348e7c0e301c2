using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.Ping;
using ServerManager.Tests.Monitors;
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

        // The Process and Windows Service templates' General tab offers Real-Time beside Scan (their editor offered
        // schedules only, so nothing but a test could set a template to real time).
        [Theory]
        [InlineData(TemplateTypes.Process)]
        [InlineData(TemplateTypes.WindowsService)]
        public void RealTimeIsChosenOnTheGeneralTab(TemplateTypes type)
        {
            using (TempDats t = new TempDats())
            using (TemplateCfgCtrl editor = new TemplateCfgCtrl())
            {
                TemplateCfg tc = t.AddTemplate(null, type);
                editor.Initialize(t.Dats);
                editor.Values = new System.Collections.Generic.List<TemplateCfg> { tc };

                ComboBox method = editor.Controls.Find("cbxMonitorType", true).OfType<ComboBox>().Single();
                method.SelectedIndex = 1;
                Assert.False(tc.BaseCfg.Scan);
                method.SelectedIndex = 0;
                Assert.True(tc.BaseCfg.Scan);
            }
        }

        // Picking templates of mixed types after ones of one type takes the old editor off the Monitor tab (it stayed,
        // bound to the templates no longer picked).
        [Theory]
        [InlineData(TemplateTypes.Process, TemplateTypes.WindowsService)]
        [InlineData(TemplateTypes.Ping, TemplateTypes.Tcp)]
        public void MixedTypesLeaveNoMonitorEditor(TemplateTypes first, TemplateTypes other)
        {
            using (TempDats t = new TempDats())
            using (TemplateCfgCtrl editor = new TemplateCfgCtrl())
            {
                TemplateCfg a = t.AddTemplate(null, first);
                editor.Initialize(t.Dats);
                editor.Values = new System.Collections.Generic.List<TemplateCfg> { a, t.AddTemplate(null, first) };
                editor.Values = new System.Collections.Generic.List<TemplateCfg> { a, t.AddTemplate(null, other) };

                TabPage monitor = editor.Controls.Find("tpMonitor", true).OfType<TabPage>().Single();
                Assert.Empty(monitor.Controls.OfType<ServerManager.Lib.Templates.ServerMonitors.BaseServerMonitorTemplateCfgCtrl>());
            }
        }

        // A server typed into the NTP editor's server box (not one of the listed ones) is the template's server.
        [Fact]
        public void NtpTypedServerIsStored()
        {
            using (TempDats t = new TempDats())
            using (TemplateCfgCtrl editor = new TemplateCfgCtrl())
            {
                TemplateCfg tc = t.AddTemplate(null, TemplateTypes.Ntp);
                editor.Initialize(t.Dats);
                editor.Values = new System.Collections.Generic.List<TemplateCfg> { tc };

                editor.Controls.Find("cbxNtpServer", true).OfType<ComboBox>().Single().Text = "ntp.example.org";
                Assert.Equal("ntp.example.org", ((ServerManager.Lib.Templates.Ntp.NtpTemplateCfg)tc.BaseCfg).NtpServer);
            }
        }

        // A process name typed into the Process Resources editor (not picked from the list) is the template's process.
        [Fact]
        public void ProcessResourcesTypedNameIsStored()
        {
            using (TempDats t = new TempDats())
            using (TemplateCfgCtrl editor = new TemplateCfgCtrl())
            {
                TemplateCfg tc = t.AddTemplate(null, TemplateTypes.ProcessResources);
                editor.Initialize(t.Dats);
                editor.Values = new System.Collections.Generic.List<TemplateCfg> { tc };

                editor.Controls.Find("cbxProcess", true).OfType<ComboBox>().Single().Text = "notepad.exe";
                Assert.Equal("notepad.exe", ((ServerManager.Lib.Templates.ServerMonitors.ProcessResources.ProcessResourcesTemplateCfg)tc.BaseCfg).FileName);
            }
        }

        // Picking STARTTLS in the Email editor gives the template the submission port 587 (it got 465, the SSL/TLS port).
        [Fact]
        public void EmailStartTlsPicksPort587()
        {
            using (TempDats t = new TempDats())
            using (TemplateCfgCtrl editor = new TemplateCfgCtrl())
            {
                TemplateCfg tc = t.AddTemplate(null, TemplateTypes.Email);
                editor.Initialize(t.Dats);
                editor.Values = new System.Collections.Generic.List<TemplateCfg> { tc };

                ComboBox security = editor.Controls.Find("cbxSecurityType", true).OfType<ComboBox>().Single();
                security.SelectedIndex = 1;
                Assert.Equal(465, ((ServerManager.Lib.Templates.ServerMonitors.Email.EmailTemplateCfg)tc.BaseCfg).Port);
                security.SelectedIndex = 2;
                Assert.Equal(587, ((ServerManager.Lib.Templates.ServerMonitors.Email.EmailTemplateCfg)tc.BaseCfg).Port);
            }
        }
    }
}
