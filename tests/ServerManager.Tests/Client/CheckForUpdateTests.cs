using System;
using System.Configuration;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ServerManager.Lib.Licensing;
using Xunit;

namespace ServerManager.Tests.Client
{
  // Job 50: Help > Check for Update reads versions.xml from the address of the setting
  // UpdatesAddress (this machine); a check that can't be made fails (UpdateService tells the user).
  public class CheckForUpdateTests : IDisposable
  {
    private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    private readonly ApplicationSettingsBase settings = (ApplicationSettingsBase)typeof(FileDownloader).Assembly
      .GetType("ServerManager.Lib.Properties.Settings").GetProperty("Default").GetValue(null);
    private readonly object saved;

    public CheckForUpdateTests()
    {
      saved = settings["UpdatesAddress"];
      listener.Start();
      settings["UpdatesAddress"] = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/downloads/";
    }

    public void Dispose()
    {
      listener.Stop();
      settings["UpdatesAddress"] = saved;
    }

    private void Serve(string xml)
    {
      new Thread(() =>
      {
        using (TcpClient c = listener.AcceptTcpClient())
        {
          NetworkStream ns = c.GetStream();
          ns.Read(new byte[8192], 0, 8192);
          byte[] body = Encoding.UTF8.GetBytes(xml);
          byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/xml\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
          ns.Write(head, 0, head.Length);
          ns.Write(body, 0, body.Length);
        }
      }) { IsBackground = true }.Start();
    }

    [Fact]
    public void CheckFailsWhenTheListHasNotThisProductOrNothingAnswers()
    {
      Serve("<versions><DiskMonitor number=\"99.0.0.0\" /></versions>");
      Assert.Equal("Element 'ServerManager' not found.", Assert.Throws<Exception>(() => new FileDownloader("ServerManager").GetCurrentVersionInfo()).Message);
      listener.Stop();
      Assert.Throws<WebException>(() => new FileDownloader("ServerManager").GetCurrentVersionInfo());
    }
  }
}
