/*
 * Asks a WHOIS server over TCP port 43 about the host, reads the whole reply and passes the raw
 * text to the UI observer. It then looks for an expiry date by trying each label in keys, in
 * order. The days left are compared with the configured threshold. If the date falls within the
 * threshold, a MonitorException is raised and caught, which marks the result Critical with an
 * Alert status; otherwise the result message gives the expiry date at Info priority.
 */
using System;
using System.Text;
using System.Net.Sockets;

using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors;
using ServerManager.Lib.Templates.ServerMonitors.DomainExpiration;

namespace ServerManager.Lib.Monitors.ServerMonitors.DomainExpiration
{
  public class DomainExpirationMonitor : BaseServerMonitor
  {
    private const string EXP_DATE = "Expiration Date:";
    private const string EXPIRES_ON = "Expires on:";
    private const string DOMAIN_CURRENTLY_EXPIRES = "Domain Currently Expires:";
    private const string RENEWAL_DATE = "Renewal date:";
    private const string RENEWAL = "renewal:";

    /// <summary>
    /// The order matters: the first label that GetExpirationDate can parse decides the date, and
    /// any later labels are not tried.
    /// </summary>
    private string[] keys = new string[] { EXP_DATE, EXPIRES_ON, DOMAIN_CURRENTLY_EXPIRES, RENEWAL_DATE, RENEWAL };

    public DomainExpirationMonitor(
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
      DomainExpirationTemplateCfg cfg = (DomainExpirationTemplateCfg)templateCfg.BaseCfg;
      using (TcpClient client = new TcpClient(cfg.WhoIsServer, 43))
      {
        // A WHOIS query is just the name ended by CRLF; the reply follows on the same socket.
        string x = hostCfg.Host + "\r\n";
        client.Client.Send(Encoding.UTF8.GetBytes(x));
        Byte[] buffer = new byte[4096];
        int bytes = client.Client.Receive(buffer);      
        StringBuilder sb = new StringBuilder();
        // Reading stops only when Receive returns 0, that is, when the server closes the
        // connection; each chunk is decoded as ASCII on its own.
        while (bytes > 0)
        {
          string ss = Encoding.ASCII.GetString(buffer, 0, bytes);
          sb.Append(ss);
          bytes = client.Client.Receive(buffer);            
        }
        string temp = sb.ToString();
        
        if (null != uiMonitorObserver)
        {
          uiMonitorObserver.ResponseReceived(commandId, temp);
        }
        
        try
        {
          // If the last key also fails, a plain Exception is thrown; it is not a MonitorException,
          // so the catch below does not take it and it leaves Execute.
          for (int i = 0; i < keys.Length; i++)
          {
            if (GetExpirationDate(cfg, temp, keys[i], retVal))
              break;
            else if (i == keys.Length - 1)
              throw new Exception("Unable to parse expiration date.");
          }

          Status(Priority.Info, retVal.Message);
        }
        catch (MonitorException me)
        {
          retVal.Exception = me;
          retVal.MonitorState = MonitorStates.Critical;
          Status(Priority.Alert, retVal.Exception.Message);          
        }
      }
      return retVal;
    }

    private bool GetExpirationDate(DomainExpirationTemplateCfg cfg, string fullResponse, string searchKey, MonitorResult retVal)
    {
      int index = fullResponse.IndexOf(searchKey, StringComparison.CurrentCultureIgnoreCase);
      if (index == -1) 
        return false;

      // A label on the final line with no trailing newline gives -1 here, so the method returns
      // false and the next key is tried.
      int endIndex = fullResponse.IndexOf("\n", index);
      if (endIndex > 0)
      {
        int startIndex = index + searchKey.Length;
        string expString = fullResponse.Substring(startIndex, endIndex - startIndex).Trim();
        DateTime exp = DateTime.Parse(expString);
        // Example: the expiry is 9.6 days away and cfg.Days is 30, so 9.6 <= 30 and the exception
        // is thrown; the cast shows "9 days".
        TimeSpan diff = new TimeSpan(exp.Ticks - DateTime.Now.Ticks);
        if (diff.TotalDays <= cfg.Days)        
          throw new MonitorException(
            String.Format("The {0} domain name will expire in {1} days on {2}.",
            hostCfg.Host,
            (int)diff.TotalDays,
            exp.ToString())
            );
        else
          retVal.Message = String.Format("Expires on {0}.", exp.ToString());
        // True means a date was parsed and either the message was set or the exception was thrown.
        return true;
      }

      return false;
    }
  }
}
