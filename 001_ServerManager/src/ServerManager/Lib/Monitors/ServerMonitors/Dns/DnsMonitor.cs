/*
 * Checks a DNS server by asking the host under test for the A record of a configured test name and
 * comparing the answers with an expected IP address. No response, or a response with no answers,
 * throws. Otherwise a matching answer leaves the result in its default state with a success
 * message, and no match sets it to Critical with an exception listing the addresses received.
 */
using System;
using System.Net;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates.ServerMonitors.Dns;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Monitors.ServerMonitors.Dns
{
    public class DnsMonitor : BaseServerMonitor
    {
        #region constructor

        public DnsMonitor( HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer )
            : base( hostCfg, templateCfg, startDateTime, observer )
        {
        }

        #endregion

        #region Execute

        /// <summary>
        /// Exceptions for no response or no answers leave Execute; a wrong address is reported in
        /// the returned result instead.
        /// </summary>
        protected override MonitorResult Execute()
        {
            MonitorResult result = new MonitorResult();

            // Assumes the template's base configuration is a DNS template; any other type fails
            // the cast.
            DnsTemplateCfg dnsTemplateCfg = (DnsTemplateCfg)templateCfg.BaseCfg;
            
            Status( Priority.Info, String.Format( "Requesting IP address from {0}...", hostCfg.Host ) );

            Heijden.DNS.Resolver q = new Heijden.DNS.Resolver();
            // The monitored host is itself the DNS server being queried.
            q.DnsServer = hostCfg.Host;
            Heijden.DNS.Response r = q.Query( dnsTemplateCfg.TestHost, Heijden.DNS.QType.A, Heijden.DNS.QClass.IN );
            // Did we not receive any data?
            if ( r == null )
            {
                // throw an exception
                throw new Exception( "No response" );
            }

            // Did we not receive any answers?
            if ( r.Answers.Count == 0 )
            {
                // throw an exception
                throw new Exception( "No answer returned" );
            }
            
            #region Validate response

            // Was the expected IP address received?
            bool ipGood = false;
            // Collects the answers seen before a match; with no match it lists all of them, so two
            // answers A and B give "A, B".
            string foundIPs = null;

            // Each record is compared with the expected IP as text, so only an exact string match
            // counts.
            for ( int i = 0; i < r.Answers.Count; ++i )
            {
                // Take the current IP...
                string ip = r.Answers[i].RECORD.ToString();

                // ...if it's what we expected, then break
                if ( ip == dnsTemplateCfg.TestIP )
                {
                    ipGood = true;
                    result.Message = String.Format( "DNS server {0} resolved {1} to {2}", hostCfg.Host, dnsTemplateCfg.TestHost, ip );
                    Status( Priority.Info, result.Message );
                    break;
                }

                // ...otherwise, concatenate the IP anyway
                if ( foundIPs == null )
                    foundIPs = ip;
                else
                    foundIPs = foundIPs + ", " + ip;
            }
                        
            // If the wrong IP was received...
            if ( !ipGood )
            {
                // ...then set the appropriate exception
                result.Exception = new MonitorException( String.Format(
                    "The returned address does not match the expected address.\r\n" +
                    "    Expected: {0}\r\n" +
                    "    Received: {1}", dnsTemplateCfg.TestIP, foundIPs ) );

                // Critical is set only on a mismatch; on a match the state is left at its default.
                result.MonitorState = MonitorStates.Critical;
                Status( Priority.Alert, result.Exception.Message );
            }

            #endregion            

            return result;
        }

        #endregion
    }
}
