/*
 * Static helpers for host names and addresses. They read the IP from an endpoint or socket, tell
 * dotted IPv4 text from host names, resolve names through DNS and check whether a name or address
 * refers to this machine. They also build a lowercase fully qualified name and read the local
 * adapters' host name, IP and MAC addresses through WMI. Lookups that go to DNS or WMI run on each
 * call, and nothing is cached.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Management;
using System.Net.NetworkInformation;

using ServerManager.Lib.Properties;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Wmi;

namespace ServerManager.Lib.Net
{
    public static class DnsHelper
    {
        public const string REGEX_IP_ADDRESS = @"\b(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\b";

        /// <summary>
        /// The cast to IPEndPoint means any other endpoint type throws InvalidCastException.
        /// </summary>
        public static string GetAddress(EndPoint endPoint)
        {
            return ((IPEndPoint)endPoint).Address.ToString();
        }

        public static string GetAddress(Socket s)
        {
            return ((IPEndPoint)s.RemoteEndPoint).Address.ToString();
        }

        #region Info available
        public static string LocalHostName
        {
            get
            {
                // The DNS host name is upper-cased, so ws01 comes back as WS01.
                return System.Net.Dns.GetHostName().ToUpper();
            }
        }

        /// <summary>
        /// Text that looks like an IPv4 address is returned as given, with no lookup; anything else
        /// goes to DNS, and the entry's host name is returned. Any failure, including a null host,
        /// is replaced by a new Exception whose message names the host.
        /// </summary>
        public static string ResolveHost(string host)
        {
            try
            {
                if (!Regex.IsMatch(host, REGEX_IP_ADDRESS))
                {
                   return System.Net.Dns.GetHostEntry(host).HostName;
                }
                return host;
            }
            catch(System.Exception)
            {
                throw new System.Exception(string.Format("DNS is unable to resolve '{0}'.", host));
            }
        }

        public static bool IsIp(string host)
        {
            return Regex.IsMatch(host, REGEX_IP_ADDRESS);
        }
        
        /// <summary>
        /// Each ref value is filled only while it is still null or empty, so the caller can pre-set
        /// any of them, and the first IP-enabled adapter that supplies a value wins. Every
        /// adapter's MAC is added to alternateMacAddresses, whether IP-enabled or not and including
        /// the one chosen. If no IP-enabled adapter gave a MAC, the host name and IP are
        /// overwritten with Dns.GetHostName and 127.0.0.1. The MAC then falls back to the first
        /// adapter MAC seen, or to a fixed zero string if there was none.
        /// </summary>
        public static void GetComputerInformation(ref string hostname, ref string ipAddress, ref string macAddress, List<string> alternateMacAddresses)
        {
            ManagementScope ms = WmiHelper.GetLocalManagementScope();
            ObjectQuery oq = new ObjectQuery("Select DNSHostName, IPAddress, MacAddress, IPEnabled from Win32_NetworkAdapterConfiguration");
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(ms, oq);
            ManagementObjectCollection moc = searcher.Get();

            String firstMacAddress = null;

            foreach(ManagementObject mo in moc)
            {
                object o;
                bool ipEnabled = false;
                o = mo["IPEnabled"];
                // A missing or non-bool IPEnabled counts as disabled, which keeps that adapter's
                // host name and IP out of the results.
                if (o != null && o is bool)
                {
                    ipEnabled = (bool)o;
                }
                if (ipEnabled)
                {
                    o = mo["DNSHostName"];
                    if (o != null)
                    {
                        if (ipEnabled && String.IsNullOrEmpty(hostname))
                        {
                            hostname = o.ToString();
                        }
                    }
                    o = mo["IPAddress"];
                    if (o != null)
                    {
                        string[] addys = o as string[];
                        if (addys != null && addys.Length > 0)
                        {
                            if(ipEnabled && String.IsNullOrEmpty(ipAddress))
                            {
                                // Only the first address in the adapter's list is used.
                                ipAddress = addys[ 0 ].ToString();
                            }
                        }
                    }
                }

                o = mo["MACAddress"];
                if (o != null)
                {
                    if(firstMacAddress == null)
                    {
                        firstMacAddress = o.ToString();
                    }
                    if(ipEnabled && String.IsNullOrEmpty(macAddress))
                    {
                        macAddress = o.ToString();
                    }
                    alternateMacAddresses.Add(o.ToString());
                }
            }

            if(String.IsNullOrEmpty(macAddress))
            {
                hostname   = Dns.GetHostName();
                ipAddress  = "127.0.0.1";
                macAddress = !String.IsNullOrEmpty(firstMacAddress)
                    ? firstMacAddress
                    : "00:00:00:00:00:00";
            }

        }
        #endregion

        #region IsMethods
        /// <summary>
        /// The machine and DNS host names compare without case, as host names do (LocalHostName is
        /// upper-cased, a Linux host name is not); "localhost" and loopback are exact. DNS errors
        /// from the lookup below propagate.
        /// </summary>
        public static bool IsHostNameOrIpLocal(string hostNameOrIp)
        {
            if (string.Compare(Environment.MachineName, hostNameOrIp, true) == 0)
            {
                return true;
            }
            if (string.Compare("localhost", hostNameOrIp) == 0)
            {
                return true;
            }
            if (string.Compare("127.0.0.1", hostNameOrIp) == 0)
            {
                return true;
            }
            if (string.Compare(System.Net.Dns.GetHostName(), hostNameOrIp, true) == 0)
            {
                return true;
            }
            foreach (IPAddress ip in System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName()))
            {
                if (string.Compare(ip.ToString(), hostNameOrIp, true) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Accepts only address text, not names, and compares it exactly against loopback and
        /// against every address DNS returns for the local host name.
        /// </summary>
        public static bool IsLocalIp(string ipAddress)
        {
            if (string.Compare("127.0.0.1", ipAddress) == 0)
            {
                return true;
            }
            foreach (IPAddress ip in System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName()))
            {
                if (string.Compare(ip.ToString(), ipAddress) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region FQDN methods

        /// <summary>
        /// Appends the domain from IPGlobalProperties unless the host name already ends with it,
        /// ignoring case; then replaces spaces with underscores and lower-cases the result. Lookup
        /// errors are swallowed. Example: host WS01 in domain corp.local gives ws01.corp.local, and
        /// if the host-name lookup throws, the result stays localhost.
        /// </summary>
        public static string GetFQDN()
        {
            string s = string.Empty;

            try
            {
                s = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            }
            catch { }

            string lcHostName = "localhost";

            try
            {
                lcHostName = Dns.GetHostName();
                if (!string.IsNullOrEmpty(s))
                {
                    if (!lcHostName.ToLowerInvariant().EndsWith('.' + s.ToLowerInvariant()))
                        lcHostName += '.' + s;
                }
            }
            catch { }

            if (lcHostName.Contains(" "))
                lcHostName = lcHostName.Replace(" ", "_");

            return lcHostName.ToLower();
        }

        /// <summary>
        /// Null only when reading the properties throws; otherwise returns whatever DomainName
        /// reports.
        /// </summary>
        public static string GetDomainName()
        {
            string domainName = null;
            try
            {
                domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            }
            catch { }
            return domainName;
        }
        #endregion FQDN methods
    }
}
