/*
 * Sends SNMP requests to a host using the settings in its HostCfg.SnmpClientCfg. Test issues a
 * GET-NEXT on OID 1.3 and formats every returned variable into a success message. Get issues a
 * plain GET for one OID and returns the first variable, and GetData returns only that variable's
 * data. Both resolve the host name to an IPv4 address first. They then take one of two paths:
 * community-based v1/v2c, or SNMPv3, which runs a discovery exchange before sending the real
 * request through an authentication and privacy provider chain. Agent error statuses and
 * resolution failures surface as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Lextm.SharpSnmpLib.Security;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Snmp
{
    public static class SnmpHelper
    {
        /// <summary>
        /// A GET-NEXT on this prefix asks the agent for the first object after it, so any answering
        /// agent returns something without a specific OID being known.
        /// </summary>
        private const string TEST_OID = "1.3";

        public static string Test(HostCfg hostCfg)
        {
            var variables = new List<Variable> { new Variable(new ObjectIdentifier(TEST_OID)) };

            IPAddress targetIp;
            // A literal IP address is used as is. Otherwise TryParse leaves targetIp null, and the
            // first IPv4 address from DNS is taken while IPv6 results are skipped.
            if (!IPAddress.TryParse(hostCfg.Name, out targetIp))
            {
                foreach (var ip in Dns.GetHostAddresses(hostCfg.Name).Where(address => address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork))
                {
                    targetIp = ip;
                    break;
                }

                // Reached when DNS yields no IPv4 address; Dns.GetHostAddresses itself throws for
                // names it cannot resolve.
                if (targetIp == null) { throw new Exception("Unable to resolve target IP address."); }
            }

            var snmpClientCfg = hostCfg.SnmpClientCfg;
            var endPoint = new IPEndPoint(targetIp, snmpClientCfg.Port);

            IList<Variable> variablesResult;
            if (snmpClientCfg.Version != VersionCode.V3)
            {
                // On the v1/v2c path the GET community authenticates the request, the request id
                // is fixed at 0, and TimeoutTicks bounds the wait for the reply.
                ISnmpMessage reply = new GetNextRequestMessage(
                    0,
                    snmpClientCfg.Version,
                    new OctetString(snmpClientCfg.CommunityGet),
                    variables).GetResponse(snmpClientCfg.TimeoutTicks, endPoint);
                // A reply whose PDU error status is not NoError becomes an exception named after
                // the error code.
                ErrorCode errorCode = reply.Pdu().ErrorStatus.ToErrorCode();
                if (errorCode != ErrorCode.NoError) { throw new Exception(errorCode.ToString()); }
                variablesResult = reply.Pdu().Variables;
            }
            else
            {
                Levels level = Levels.Reportable;
                // NONE keeps the default provider, which performs no authentication; MD5 and SHA1
                // build their provider from the authentication passphrase.
                IAuthenticationProvider authProvider = DefaultAuthenticationProvider.Instance;
                switch (snmpClientCfg.AuthenticationMethod)
                {
                    case AuthenticationMethods.NONE:
                        level = Levels.Reportable;
                        break;
                    case AuthenticationMethods.MD5:
                        level = Levels.Authentication | Levels.Reportable;
                        authProvider = new MD5AuthenticationProvider(new OctetString(snmpClientCfg.AuthenticationPassphrase));
                        break;
                    case AuthenticationMethods.SHA1:
                        level = Levels.Authentication | Levels.Reportable;
                        authProvider = new SHA1AuthenticationProvider(new OctetString(snmpClientCfg.AuthenticationPassphrase));
                        break;
                }

                // The privacy provider wraps the chosen authentication provider, so it is the
                // single object handed to the request. Without DES or AES, the default provider
                // sends the PDU unencrypted.
                IPrivacyProvider privProvider;
                switch (snmpClientCfg.PrivacyMethod)
                {
                    case PrivacyMethods.DES:
                        level |= Levels.Privacy | Levels.Reportable;
                        privProvider = new DESPrivacyProvider(new OctetString(snmpClientCfg.PrivacyPassphrase), authProvider);
                        break;
                    case PrivacyMethods.AES:
                        level |= Levels.Privacy | Levels.Reportable;
                        privProvider = new AESPrivacyProvider(new OctetString(snmpClientCfg.PrivacyPassphrase), authProvider);
                        break;
                    default:
                        privProvider = new DefaultPrivacyProvider(authProvider);
                        break;
                }

                // SNMPv3 needs the agent's identity first. This discovery exchange returns a
                // report that the following request takes as an argument, so two round trips go to
                // the same endpoint and each one gets the full timeout.
                ReportMessage report = Messenger.GetNextDiscovery(SnmpType.GetRequestPdu).GetResponse(snmpClientCfg.TimeoutTicks, endPoint);
                ISnmpMessage reply = new GetNextRequestMessage(
                    VersionCode.V3, Messenger.NextMessageId, Messenger.NextRequestId,
                    new OctetString(snmpClientCfg.UserName),
                    variables, privProvider, Messenger.MaxMessageSize, report).GetResponse(snmpClientCfg.TimeoutTicks, endPoint);
                ErrorCode errorCode = reply.Pdu().ErrorStatus.ToErrorCode();
                if (errorCode != ErrorCode.NoError) { throw new Exception(errorCode.ToString()); }
                variablesResult = reply.Pdu().Variables;
            }


            var str = new System.Text.StringBuilder();

            foreach (var variable in variablesResult)
            {
                str.AppendLine(variable.ToString());
            }

            // The message starts with the host name and port and then lists each returned variable
            // on its own line.
            return string.Format("Successfully connected to {0}:{1} and retrieved:\r\n\r\n{3}", hostCfg.Name, hostCfg.SnmpClientCfg.Port, TEST_OID, str);
        }

        public static ISnmpData GetData(HostCfg hostCfg, string oid)
        {
            // Same request as Get; only the value is returned, without its OID.
            return Get(hostCfg, oid).Data;
        }

        public static Variable Get(HostCfg hostCfg, string oid)
        {
            var variables = new List<Variable> { new Variable(new ObjectIdentifier(oid)) };

            IPAddress targetIp;
            // Same address resolution as in Test. Here the null check follows the block, so it
            // also covers the parsed-literal path, where targetIp is never null.
            if (!IPAddress.TryParse(hostCfg.Name, out targetIp))
            {
                foreach (var ip in Dns.GetHostAddresses(hostCfg.Name).Where(address => address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork))
                {
                    targetIp = ip;
                    break;
                }
            }

            if (targetIp == null) { throw new Exception("Unable to resolve target IP address."); }

            var snmpClientCfg = hostCfg.SnmpClientCfg;
            var endPoint = new IPEndPoint(targetIp, snmpClientCfg.Port);

            IList<Variable> variablesResult;
            if (snmpClientCfg.Version != VersionCode.V3)
            {
                // Messenger.Get performs the v1/v2c GET with the GET community and the same
                // timeout.
                variablesResult = Messenger.Get(snmpClientCfg.Version, endPoint, new OctetString(snmpClientCfg.CommunityGet), variables, hostCfg.SnmpClientCfg.TimeoutTicks);
            }
            else
            {
                Levels level = Levels.Reportable;
                IAuthenticationProvider authProvider = DefaultAuthenticationProvider.Instance;
                switch (snmpClientCfg.AuthenticationMethod)
                {
                    case AuthenticationMethods.NONE:
                        level = Levels.Reportable;
                        break;
                    case AuthenticationMethods.MD5:
                        level = Levels.Authentication | Levels.Reportable;
                        authProvider = new MD5AuthenticationProvider(new OctetString(snmpClientCfg.AuthenticationPassphrase));
                        break;
                    case AuthenticationMethods.SHA1:
                        level = Levels.Authentication | Levels.Reportable;
                        authProvider = new SHA1AuthenticationProvider(new OctetString(snmpClientCfg.AuthenticationPassphrase));
                        break;
                }

                IPrivacyProvider privProvider;
                switch (snmpClientCfg.PrivacyMethod)
                {
                    case PrivacyMethods.DES:
                        level |= Levels.Privacy | Levels.Reportable;
                        privProvider = new DESPrivacyProvider(new OctetString(snmpClientCfg.PrivacyPassphrase), authProvider);
                        break;
                    case PrivacyMethods.AES:
                        level |= Levels.Privacy | Levels.Reportable;
                        privProvider = new AESPrivacyProvider(new OctetString(snmpClientCfg.PrivacyPassphrase), authProvider);
                        break;
                    default:
                        privProvider = new DefaultPrivacyProvider(authProvider);
                        break;
                }

                ReportMessage report = Messenger.GetNextDiscovery(SnmpType.GetRequestPdu).GetResponse(snmpClientCfg.TimeoutTicks, endPoint);
                // Unlike Test, this SNMPv3 path sends a GET, so the agent must hold exactly the
                // requested OID rather than returning the next one.
                ISnmpMessage reply = new GetRequestMessage(VersionCode.V3, Messenger.NextMessageId,
                    Messenger.NextRequestId, new OctetString(snmpClientCfg.UserName), variables,
                    privProvider,
                    Messenger.MaxMessageSize, report).GetResponse(snmpClientCfg.TimeoutTicks, endPoint);
                ErrorCode errorCode = reply.Pdu().ErrorStatus.ToErrorCode();
                if (errorCode != ErrorCode.NoError) { throw new Exception(errorCode.ToString()); }
                variablesResult = reply.Pdu().Variables;
            }

            // An empty variable list is reported as an error instead of returning nothing, and
            // only the first variable is returned even if the agent sent more.
            if (variablesResult.Count < 1) { throw new Exception("No value was returned."); }

            return variablesResult[0];
        }
    }
}
