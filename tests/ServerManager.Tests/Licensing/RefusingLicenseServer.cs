// Stand-in for the licence server's web API (LicenseApi), for tests only: a loopback listener on a
// free port that answers every request with 400 and {"error": <refusal>}, as the licence server
// does when it turns a request down. It never issues a licence.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace ServerManager.Tests.Licensing
{
  public sealed class RefusingLicenseServer : IDisposable
  {
    private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    private readonly string refusal;
    public readonly List<string> RequestLines = new List<string>();

    public RefusingLicenseServer(string refusal)
    {
      this.refusal = refusal;
      listener.Start();
      new Thread(Serve) { IsBackground = true }.Start();
      // DalleTra's LicenseApiAddress setting points the licence client at this listener.
      var settings = (ApplicationSettingsBase)typeof(DalleTra.Licensing).Assembly
        .GetType("DalleTra.Properties.Settings").GetProperty("Default").GetValue(null);
      settings["LicenseApiAddress"] = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/LicenseApi/";
    }

    private void Serve()
    {
      try
      {
        while (true)
          using (TcpClient client = listener.AcceptTcpClient())
          {
            NetworkStream ns = client.GetStream();
            string request = ReadRequest(ns);
            lock (RequestLines) RequestLines.Add(request.Substring(0, request.IndexOf('\r')));
            string body = "{\"error\":\"" + refusal.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"}";
            byte[] reply = Encoding.UTF8.GetBytes("HTTP/1.1 400 Bad Request\r\nContent-Type: application/json; charset=utf-8\r\n" +
              "Content-Length: " + Encoding.UTF8.GetByteCount(body) + "\r\nConnection: close\r\n\r\n" + body);
            ns.Write(reply, 0, reply.Length);
          }
      }
      catch (Exception) { } // listener stopped
    }

    // Reads the whole request (fixed length or chunked body), answering "Expect: 100-continue".
    private static string ReadRequest(NetworkStream ns)
    {
      var text = new StringBuilder();
      byte[] buf = new byte[8192];
      bool continued = false;
      while (true)
      {
        string s = text.ToString();
        int end = s.IndexOf("\r\n\r\n", StringComparison.Ordinal);
        if (end >= 0)
        {
          string head = s.Substring(0, end).ToLowerInvariant();
          if (head.Contains("expect: 100-continue") && !continued)
          {
            byte[] cont = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
            ns.Write(cont, 0, cont.Length);
            continued = true;
          }
          int at = head.IndexOf("content-length:", StringComparison.Ordinal);
          if (at >= 0 && s.Length - end - 4 >= int.Parse(head.Substring(at + 15).Split('\r')[0].Trim()))
            return s;
          if (head.Contains("chunked") && s.EndsWith("0\r\n\r\n", StringComparison.Ordinal))
            return s;
          if (at < 0 && !head.Contains("chunked"))
            return s;
        }
        int n = ns.Read(buf, 0, buf.Length);
        if (n <= 0)
          return s;
        text.Append(Encoding.UTF8.GetString(buf, 0, n));
      }
    }

    public void Dispose()
    {
      listener.Stop();
    }
  }
}

namespace ServerManager.Tests.Licensing
{
  // The licensing tests run alone, after the parallel ones: Mono's assembly loader has been seen to
  // crash the test host when the licence client's assemblies load while other classes run.
  [CollectionDefinition(Name, DisableParallelization = true)]
  public class LicensingCollection
  {
    public const string Name = "Licensing";
  }
}
