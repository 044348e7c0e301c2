// Stand-in for the Heijden.DNS resolver, which no package registry serves here. Only the resolver,
// response and answer record members the callers use; the lookups are handed on to DnsClient.
// The enums Class, QClass and TransportType come from the tree's src/Heijden/DNS/Enums.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using DnsClient;
using DnsClient.Protocol;

namespace Heijden.DNS
{
    /// <summary>DNS query types, by their protocol numbers.</summary>
    public enum QType : ushort
    {
        A = 1,
        NS = 2,
        CNAME = 5,
        SOA = 6,
        PTR = 12,
        MX = 15,
        TXT = 16,
        AAAA = 28,
        SRV = 33,
        ANY = 255
    }

    public class Resolver
    {
        public const int DefaultPort = 53;

        private IPEndPoint[] dnsServers;

        public Resolver()
        {
            TimeOut = 1000;
            Retries = 3;
            TransportType = TransportType.Udp;
        }

        /// <summary>Milliseconds to wait for each try.</summary>
        public int TimeOut { get; set; }

        public int Retries { get; set; }

        public TransportType TransportType { get; set; }

        /// <summary>
        /// The server asked: an address or a host name, optionally followed by ":port". A name is
        /// resolved through the system resolver first. Unset, the machine's own DNS servers are asked.
        /// </summary>
        public string DnsServer
        {
            get { return dnsServers == null || dnsServers.Length == 0 ? null : dnsServers[0].ToString(); }
            set
            {
                string host = value.Trim();
                int port = DefaultPort;
                int colon = host.LastIndexOf(':');
                if (colon > 0 && host.IndexOf(':') == colon)
                {
                    port = int.Parse(host.Substring(colon + 1));
                    host = host.Substring(0, colon);
                }

                IPAddress address;
                if (!IPAddress.TryParse(host, out address))
                {
                    address = Dns.GetHostAddresses(host).FirstOrDefault();
                    if (address == null)
                        throw new Exception(string.Format("Unable to resolve DNS server {0}", host));
                }
                dnsServers = new[] { new IPEndPoint(address, port) };
            }
        }

        public Response Query(string name, QType qtype, QClass qclass)
        {
            LookupClientOptions options = dnsServers == null ? new LookupClientOptions() : new LookupClientOptions(dnsServers);
            options.Timeout = TimeSpan.FromMilliseconds(TimeOut);
            options.Retries = Retries;
            options.UseCache = false;
            options.UseTcpOnly = TransportType == TransportType.Tcp;
            options.ThrowDnsErrors = false;
            options.ContinueOnDnsError = false;

            LookupClient client = new LookupClient(options);
            IDnsQueryResponse answer = client.Query(new DnsQuestion(name, (QueryType)(ushort)qtype, (QueryClass)(ushort)qclass));
            return new Response(answer);
        }
    }

    public class Response
    {
        public readonly List<AnswerRR> Answers = new List<AnswerRR>();

        /// <summary>The response code text; empty when there was no error.</summary>
        public readonly string Error;

        internal Response(IDnsQueryResponse response)
        {
            Error = response.HasError ? response.ErrorMessage : string.Empty;
            foreach (DnsResourceRecord rr in response.Answers)
                Answers.Add(new AnswerRR(rr));
        }
    }

    public class AnswerRR
    {
        public readonly string NAME;
        public readonly uint TTL;
        public readonly Record RECORD;

        internal AnswerRR(DnsResourceRecord rr)
        {
            NAME = rr.DomainName.Value;
            TTL = (uint)rr.InitialTimeToLive;
            RECORD = Record.From(rr);
        }

        public override string ToString()
        {
            return string.Format("{0} {1} {2}", NAME, TTL, RECORD);
        }
    }

    /// <summary>The data part of an answer; ToString gives it in the usual text form.</summary>
    public abstract class Record
    {
        internal static Record From(DnsResourceRecord rr)
        {
            ARecord a = rr as ARecord;
            if (a != null) return new RecordA(a.Address);
            AaaaRecord aaaa = rr as AaaaRecord;
            if (aaaa != null) return new RecordAAAA(aaaa.Address);
            return new RecordText(rr.RecordType.ToString(), rr.ToString());
        }
    }

    public class RecordA : Record
    {
        public readonly IPAddress Address;

        public RecordA(IPAddress address) { Address = address; }

        public override string ToString() { return Address.ToString(); }
    }

    public class RecordAAAA : Record
    {
        public readonly IPAddress Address;

        public RecordAAAA(IPAddress address) { Address = address; }

        public override string ToString() { return Address.ToString(); }
    }

    /// <summary>Any other record type, kept as the whole record's text.</summary>
    public class RecordText : Record
    {
        public readonly string Type;
        public readonly string Text;

        public RecordText(string type, string text) { Type = type; Text = text; }

        public override string ToString() { return Text; }
    }
}
