/*
 * Checks an FTP host by logging in with the template's settings and then closing the session right
 * away. FtpClient status messages go to the monitor's Status. When a UI observer is present, each
 * command and reply line is also sent to it under commandId. A failed connect or login is not
 * caught here, so it leaves Execute as an exception.
 */
using System;
using System.Net.Sockets;

using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors;
using ServerManager.Lib.Templates.ServerMonitors.Ftp;

namespace ServerManager.Lib.Monitors.ServerMonitors.Ftp
{   
  public class FtpMonitor : BaseServerMonitor
  {
    public FtpMonitor(
      HostCfg hostCfg, 
      TemplateCfg templateCfg, 
      DateTime startDateTime, 
      IMonitorObserver observer)
      :base(hostCfg, templateCfg, startDateTime, observer)
    {
    }

    protected override MonitorResult Execute() 
    {
      MonitorResult retVal = new MonitorResult();
      FtpTemplateCfg cfg = (FtpTemplateCfg)templateCfg.BaseCfg;

      FtpClient client = new FtpClient(new FtpClientConnection()
      {
        Anonymous = cfg.Anonymous, 
        Dir = cfg.InitialDirectory,
        Host = hostCfg.Host, 
        Port = cfg.Port, 
        Pswd = cfg.Password, 
        User = cfg.UserName
      });
      
      // The base monitor's Status method fits the StatusHandler signature, so client messages
      // reach the monitor log directly.
      client.Status += new FtpClient.StatusHandler(Status);

      if (null != uiMonitorObserver)
      {
        client.SendStatus += new FtpClient.SendStatusHandler(PacketSent);
        client.RecvStatus += new FtpClient.RecvStatusHandler(PacketReceived);
      }

      // Connect closes its own sockets on failure, so nothing needs cleaning up on this path.
      client.Connect(); // throws

      // Sends QUIT and closes both sockets before success is reported.
      client.Close(); // just in case
      retVal.Message = String.Format("Successfully connected to {0}", hostCfg.Host);
      Status(Priority.Info, retVal.Message);
      return retVal;
    }

    private void PacketSent(string packet)
    {
      uiMonitorObserver.RequestSent(commandId, packet);
    }

    private void PacketReceived(string packet)
    {
      uiMonitorObserver.ResponseReceived(commandId, packet);
    }
  }
}
