using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ServerManager.Lib;
using ServerManager.Lib.History;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Ping;
using ServerManager.Lib.Templates;
using Xunit;
using ZedGraph;

namespace ServerManager.Tests.Reports
{
  // The summary report's ping chart view (job 35) fills a ZedGraph control from the monitor history; the
  // chart must draw under Xvfb.
  public class ReportChartTests
  {
    [Fact]
    public void PingHistoryChartDrawsResponseTimesAndTheirAverage()
    {
      using (var data = new ReportTestData())
      using (var zed = new ZedGraphControl { Size = new Size(400, 300) })
      {
        var results = new List<BaseResult>();
        var t0 = new DateTime(2024, 5, 1, 12, 0, 0);
        foreach (uint ms in new uint[] { 10, 20, 33 })
          results.Add(new PingResult(t0.AddMinutes(results.Count)) { RoundTripTime = ms });

        var container = new HostTemplateContainer(new HostCfg(data.Dats, "host1"), new TemplateCfg(data.Dats));
        ZedGraphHelper.PopulatePingChart(container, results, zed);

        var curves = zed.GraphPane.CurveList;
        Assert.Equal(new double[] { 10, 20, 33 }, Enumerable.Range(0, 3).Select(i => curves[0].Points[i].Y));
        Assert.Equal("Average: 22 ms", curves[1].Label.Text);
        using (var bmp = new Bitmap(400, 300))
        {
          zed.DrawToBitmap(bmp, new Rectangle(0, 0, 400, 300));
          bool drawn = false;
          for (int x = 0; x < bmp.Width && !drawn; x++)
            for (int y = 0; y < bmp.Height && !drawn; y++)
              drawn = bmp.GetPixel(x, y).ToArgb() == Color.Lime.ToArgb();
          Assert.True(drawn, "no response time line drawn");
        }
      }
    }
  }
}
