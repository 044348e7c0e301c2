using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using ServerManager.Lib;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors;
using ServerManager.Lib.Monitors.WindowsSslCertExpiration;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.WindowsSslCertExpiration;
using Xunit;

namespace ServerManager.Tests.Client
{
    // The detail views of monitors (job 34) and auto configurators (job 29) as the client opens them.
    public class MonitorViewsTests
    {
        // A self-signed certificate (CN=test), as a Windows SSL Certificate Expiration item carries it.
        private const string Cert = "MIIBcjCCARmgAwIBAgIUK/3Ge4RYSXuofsmh1TzzgjnafcwwCgYIKoZIzj0EAwIwDzENMAsGA1UEAwwEdGVzdDAeFw0yNjEyMTQxNjUwMzFaFw0zNjEyMTExNjUwMzFaMA8xDTALBgNVBAMMBHRlc3QwWTATBgcqhkjOPQIBBggqhkjOPQMBBwNCAAT0wdfEmgv24DC5BfyLKtYAcjFNwONWEEcBEoWPjrnB9u1/r4J9isDTIZljumXYI/5NZGdvOzrLKsjfJAsfIbLHo1MwUTAdBgNVHQ4EFgQUyoTVvJCiiWXcnKqTBxqQ6fHLibIwHwYDVR0jBBgwFoAUyoTVvJCiiWXcnKqTBxqQ6fHLibIwDwYDVR0TAQH/BAUwAwEB/zAKBggqhkjOPQQDAgNHADBEAiAe9fq/d0zgJ1mL21CqpSgQTaV5nAmd/d7Gs3h2Lfqd1gIgDs0CqpZNwArm3qp+dEJUcrxMzpjiOAik5sOmg2NwhA0=";

        // Paints the history list of a detail view holding the one row, as the view's tab shows it.
        private static void PaintHistory(Control view, BaseResult row)
        {
            var lst = (BinaryComponents.SuperList.ListControl)view.GetType().GetField("lst", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
            lst.Size = new Size(600, 200);
            lst.AddItems(new[] { row }, true);
            using (var bmp = new Bitmap(600, 200))
                lst.DrawToBitmap(bmp, new Rectangle(0, 0, 600, 200));
        }

        // A disabled template leaves an Unknown row in its monitors' history; its state has no icon.
        [Fact]
        public void MonitorHistory_PaintsARowInAStateWithoutIcon()
        {
            using (var view = new MonitorDetailCtrl())
                PaintHistory(view, new MonitorResult { MonitorState = MonitorStates.Unknown, Message = "Disabled" });
        }

        // The file-system history gives an auto configurator's rows back as BaseResult.
        [Fact]
        public void AutoConfigHistory_PaintsTheRowsTheHistoryReads()
        {
            using (var view = new AutoConfigDetailCtrl())
                PaintHistory(view, new BaseResult { State = (byte)AutoConfigStates.Error, Message = "Connect Error" });
        }

        [Theory]
        [InlineData(TemplateTypes.AccountLockout)]
        [InlineData(TemplateTypes.Ntp)]
        public void Monitor_OpensADetailView(TemplateTypes type)
        {
            using (var t = new ServerManager.Tests.Monitors.TempDats())
            using (var view = t.AddTemplate(null, type).BaseCfg.CreateMonitorDetailCtrl())
                Assert.IsType<ServerMonitorDocumentViewCtrl>(view);
        }

        // Job 34: an update speed outside the real-time tab's 1-1000 seconds leaves the polling interval as it was.
        [Theory]
        [InlineData(typeof(ServerManager.Lib.Monitors.ServerMonitors.ProcessResources.ProcessResourcesDocumentViewCtrl))]
        [InlineData(typeof(ServerManager.Lib.Monitors.ServerMonitors.PerformanceCounter.PerformanceCounterDocumentViewCtrl))]
        public void RealTimeInterval_OutsideItsRangeIsIgnored(Type viewType)
        {
            using (var view = (Control)Activator.CreateInstance(viewType))
            {
                FieldInfo ticks = viewType.GetField("intervalTicks", BindingFlags.NonPublic | BindingFlags.Instance);
                object before = ticks.GetValue(view);
                ((TextBox)viewType.GetField("txtRtInterval", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view)).Text = "1001";
                viewType.GetMethod("RealTimeIntervalChanged", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, null);
                Assert.Equal(before, ticks.GetValue(view));
            }
        }

        // Job 35: the dashboard's Running Monitors, grouped by host only, stay grouped after the client closes
        // the list (which saves its layout) and opens it again (which reads the layout back).
        [Fact]
        public void RunningMonitors_StayGroupedByHostAfterARestart()
        {
            using (new ServerManager.Tests.Monitors.TempDats())
            {
                using (var before = new RunningMonitorListCtrl())
                    before.Close();
                using (var after = new RunningMonitorListCtrl())
                    Assert.Equal(new[] { "host" }, Array.ConvertAll(after.Columns.GroupedItems.ToArray(), c => c.Name));
            }
        }

        // The monitor's state as the service sends it, read by the client's IPC reader.
        [Fact]
        public void SslCertificateItem_IsReadBackFromThePacket()
        {
            var cert = new X509Certificate2(Convert.FromBase64String(Cert));
            var result = new WindowsSslCertExpirationResult();
            result.Add(new WindowsSslCertExpirationResultItem(cert, MonitorStates.Warning, "Expires in 29 days."));
            var ms = new MemoryStream();
            result.SerializeOutRuntimeVariables(new BinaryWriter(ms));
            ms.Position = 0;

            var read = new WindowsSslCertExpirationResult(new BinaryReader(ms), true);

            Assert.Equal(cert.Thumbprint, ((WindowsSslCertExpirationResultItem)read.Items[0]).Thumbprint);
            Assert.Equal(MonitorStates.Warning, read.Items[0].MonitorState);
        }

        // A certificate that failed its check is an error item without a certificate; it is sent and read back too.
        [Fact]
        public void SslCertificateErrorItem_IsReadBackFromThePacket()
        {
            var result = new WindowsSslCertExpirationResult();
            result.Add("AB12", new Exception("Chain check failed."));
            var ms = new MemoryStream();
            result.SerializeOutRuntimeVariables(new BinaryWriter(ms));
            ms.Position = 0;

            var read = new WindowsSslCertExpirationResult(new BinaryReader(ms), true);

            Assert.Equal(MonitorStates.Error, read.Items[0].MonitorState);
            Assert.Equal("Chain check failed.", read.Items[0].Message);
        }

        // Job 24: the Windows SSL template editor refills its lists on opening, after Apply and on another host;
        // each certificate stays listed once.
        [Fact]
        public void SslEditor_ListsEachCertificateOnceAfterARefill()
        {
            var cert = new X509Certificate2(Convert.FromBase64String(Cert));
            using (var t = new ServerManager.Tests.Monitors.TempDats())
            using (var found = new WindowsSslCertExpirationListViewCtrl())
            using (var excluded = new WindowsSslCertExpirationExclusionListViewCtrl())
            {
                var cfg = (WindowsSslCertExpirationTemplateCfg)t.AddTemplate(null, TemplateTypes.WindowsSslCertExpiration).BaseCfg;
                cfg.AddExclusion(cert);
                for (int i = 0; i < 2; i++)
                {
                    found.SetValues(cfg, new[] { cert });
                    excluded.SetValues(new System.Collections.Generic.List<WindowsSslCertExpirationTemplateCfg> { cfg });
                }
                Assert.Single(found.Items);
                Assert.Single(excluded.Items);
            }
        }

        // Excluding several discovered certificates at once excludes each of them (the refill after the first
        // cleared the selection being walked, so the rest were dropped with an error box).
        [Fact]
        public void SslEditor_ExcludesEverySelectedCertificate()
        {
            var first = new X509Certificate2(Convert.FromBase64String(Cert));
            var second = new X509Certificate2(Convert.FromBase64String("MIIBdTCCARugAwIBAgIUJn1cmf0Wf/I+bsDCYPMjTXpQT2cwCgYIKoZIzj0EAwIwEDEOMAwGA1UEAwwFdGVzdDIwHhcNMjYxMjE3MDI1ODQ2WhcNMzYxMjE0MDI1ODQ2WjAQMQ4wDAYDVQQDDAV0ZXN0MjBZMBMGByqGSM49AgEGCCqGSM49AwEHA0IABCdh/nAgogPBlzAK4aqC+NHh9kC9XLqJ7wGCseJWtnUnmXjoRkOdN4FPUCCtdrCS7vFwpuPeGwbcl7ogtk1O4BajUzBRMB0GA1UdDgQWBBRYcf7NgxVNf9FmYiqkj/YIiySFQTAfBgNVHSMEGDAWgBRYcf7NgxVNf9FmYiqkj/YIiySFQTAPBgNVHRMBAf8EBTADAQH/MAoGCCqGSM49BAMCA0gAMEUCIQC17R45pk7v5ThKPazQXnaIKj7uSRH0IclCJk3HUO+PuwIgDVkuGnYPV+vH6ed8oap5Uj0QLXisHqgp9k7bu4Tm6BQ="));
            var boxes = new System.Collections.Generic.List<string>();
            using (var timer = new Timer { Interval = 100 })
            using (var t = new ServerManager.Tests.Monitors.TempDats())
            using (var editor = new ServerManager.Lib.Templates.WindowsSslCertExpiration.TemplateCfgCtrl())
            {
                timer.Tick += (s, e) => {
                    foreach (Form f in new System.Collections.Generic.List<Form>(System.Linq.Enumerable.OfType<Form>(Application.OpenForms)))
                        if (f.Visible && f.GetType().Name.Contains("MessageBox")) { boxes.Add(f.Text); f.Close(); }
                };
                timer.Start();
                TemplateCfg tc = t.AddTemplate(null, TemplateTypes.WindowsSslCertExpiration);
                editor.Initialize(t.Dats);
                editor.Values = new System.Collections.Generic.List<TemplateCfg> { tc };
                var cfg = (WindowsSslCertExpirationTemplateCfg)tc.BaseCfg;
                var found = (WindowsSslCertExpirationListViewCtrl)editor.GetType().GetField("lstCerts", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editor);
                found.SetValues(cfg, new[] { first, second });
                found.SelectedItems.AddRange(found.Items.ToArray());

                editor.GetType().GetMethod("btnAddExclusion_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, new object[] { null, EventArgs.Empty });
                Assert.Empty(boxes);
                Assert.True(cfg.ContainsExclusion(first));
                Assert.True(cfg.ContainsExclusion(second));
            }
        }
    }
}
