// Stand-in for Lextm.SharpSnmpLib.Pipeline, which no package registry serves here: an engine that
// takes the messages its listener reads, checks them against the membership providers (community
// names) and hands them to the handler mapped to their version and kind. Written from the callers'
// needs: trap handlers only; no agent objects are served.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Lextm.SharpSnmpLib.Messaging;

namespace Lextm.SharpSnmpLib.Pipeline
{
    /// <summary>
    /// One request as the engine handles it.
    /// </summary>
    public interface ISnmpContext
    {
    }

    /// <summary>
    /// Receives each request the engine has handled.
    /// </summary>
    public interface ILogger
    {
        void Log(ISnmpContext context);
    }

    public interface IMembershipProvider
    {
        bool AuthenticateRequest(ISnmpMessage message);
    }

    /// <summary>
    /// Community check for one version: GET and GET-NEXT need the get community, SET the set
    /// community, and traps either of them.
    /// </summary>
    public abstract class CommunityMembershipProvider : IMembershipProvider
    {
        private readonly OctetString get;
        private readonly OctetString set;
        private readonly VersionCode version;

        protected CommunityMembershipProvider(VersionCode version, OctetString getCommunity, OctetString setCommunity)
        {
            this.version = version;
            get = getCommunity;
            set = setCommunity;
        }

        public bool AuthenticateRequest(ISnmpMessage message)
        {
            SnmpMessage m = message as SnmpMessage;
            if (m == null || m.Version != version)
                return false;
            switch (message.Pdu().TypeCode)
            {
                case SnmpType.SetRequestPdu:
                    return set.Equals(m.Community);
                case SnmpType.TrapV1Pdu:
                case SnmpType.TrapV2Pdu:
                case SnmpType.InformRequestPdu:
                    return get.Equals(m.Community) || set.Equals(m.Community);
                default:
                    return get.Equals(m.Community);
            }
        }
    }

    public sealed class Version1MembershipProvider : CommunityMembershipProvider
    {
        public Version1MembershipProvider(OctetString getCommunity, OctetString setCommunity) : base(VersionCode.V1, getCommunity, setCommunity) { }
    }

    public sealed class Version2MembershipProvider : CommunityMembershipProvider
    {
        public Version2MembershipProvider(OctetString getCommunity, OctetString setCommunity) : base(VersionCode.V2, getCommunity, setCommunity) { }
    }

    /// <summary>Accepts a message that any of its providers accepts.</summary>
    public sealed class ComposedMembershipProvider : IMembershipProvider
    {
        private readonly IMembershipProvider[] providers;

        public ComposedMembershipProvider(IMembershipProvider[] providers)
        {
            this.providers = providers;
        }

        public bool AuthenticateRequest(ISnmpMessage message)
        {
            return providers.Any(p => p.AuthenticateRequest(message));
        }
    }

    /// <summary>The objects an agent serves. No handler here reads them: the engine only takes traps.</summary>
    public sealed class ObjectStore
    {
    }

    /// <summary>The SNMP MIB-II groups of the engine; kept for the engine's signature.</summary>
    public sealed class EngineGroup
    {
        public EngineGroup()
        {
            StartTime = DateTime.UtcNow;
        }

        public DateTime StartTime { get; private set; }
    }

    public interface IMessageHandler
    {
        void Handle(ISnmpMessage message, IPEndPoint sender, ObjectStore store);
    }

    public sealed class TrapV1MessageReceivedEventArgs : EventArgs
    {
        public TrapV1MessageReceivedEventArgs(IPEndPoint sender, TrapV1Message message)
        {
            Sender = sender;
            TrapV1Message = message;
        }

        public IPEndPoint Sender { get; private set; }
        public TrapV1Message TrapV1Message { get; private set; }
    }

    public sealed class TrapV2MessageReceivedEventArgs : EventArgs
    {
        public TrapV2MessageReceivedEventArgs(IPEndPoint sender, TrapV2Message message)
        {
            Sender = sender;
            TrapV2Message = message;
        }

        public IPEndPoint Sender { get; private set; }
        public TrapV2Message TrapV2Message { get; private set; }
    }

    public sealed class TrapV1MessageHandler : IMessageHandler
    {
        public event EventHandler<TrapV1MessageReceivedEventArgs> MessageReceived;

        public void Handle(ISnmpMessage message, IPEndPoint sender, ObjectStore store)
        {
            TrapV1Message trap = message as TrapV1Message;
            EventHandler<TrapV1MessageReceivedEventArgs> handler = MessageReceived;
            if (trap != null && handler != null)
                handler(this, new TrapV1MessageReceivedEventArgs(sender, trap));
        }
    }

    public sealed class TrapV2MessageHandler : IMessageHandler
    {
        public event EventHandler<TrapV2MessageReceivedEventArgs> MessageReceived;

        public void Handle(ISnmpMessage message, IPEndPoint sender, ObjectStore store)
        {
            TrapV2Message trap = message as TrapV2Message;
            EventHandler<TrapV2MessageReceivedEventArgs> handler = MessageReceived;
            if (trap != null && handler != null)
                handler(this, new TrapV2MessageReceivedEventArgs(sender, trap));
        }
    }

    /// <summary>
    /// Maps versions ("v1", "v2" = v2c, "v3", comma separated, or "*") and a command ("GET",
    /// "GETNEXT", "SET", "TRAPV1", "TRAPV2", "INFORM", "*") to a handler.
    /// </summary>
    public sealed class HandlerMapping
    {
        private readonly string[] versions;
        private readonly string command;

        public HandlerMapping(string version, string command, IMessageHandler handler)
        {
            versions = version.Split(',').Select(v => v.Trim().ToUpperInvariant()).ToArray();
            this.command = command.Trim().ToUpperInvariant();
            Handler = handler;
        }

        public IMessageHandler Handler { get; private set; }

        public bool CanHandle(ISnmpMessage message)
        {
            string v = message.Version == VersionCode.V1 ? "V1" : message.Version == VersionCode.V2 ? "V2" : "V3";
            if (!versions.Contains("*") && !versions.Contains(v))
                return false;
            return command == "*" || command == CommandOf(message.Pdu().TypeCode);
        }

        private static string CommandOf(SnmpType type)
        {
            switch (type)
            {
                case SnmpType.GetRequestPdu: return "GET";
                case SnmpType.GetNextRequestPdu: return "GETNEXT";
                case SnmpType.SetRequestPdu: return "SET";
                case SnmpType.GetBulkRequestPdu: return "GETBULK";
                case SnmpType.TrapV1Pdu: return "TRAPV1";
                case SnmpType.TrapV2Pdu: return "TRAPV2";
                case SnmpType.InformRequestPdu: return "INFORM";
                default: return type.ToString().ToUpperInvariant();
            }
        }
    }

    public sealed class MessageHandlerFactory
    {
        private readonly HandlerMapping[] mappings;

        public MessageHandlerFactory(HandlerMapping[] mappings)
        {
            this.mappings = mappings;
        }

        /// <summary>The first mapped handler for the message, or null.</summary>
        public IMessageHandler GetHandler(ISnmpMessage message)
        {
            HandlerMapping m = mappings.FirstOrDefault(x => x.CanHandle(message));
            return m == null ? null : m.Handler;
        }
    }

    public sealed class SnmpApplicationFactory
    {
        public SnmpApplicationFactory(ObjectStore store, IMembershipProvider membershipProvider, MessageHandlerFactory factory)
        {
            Store = store;
            MembershipProvider = membershipProvider;
            HandlerFactory = factory;
        }

        public ObjectStore Store { get; private set; }
        public IMembershipProvider MembershipProvider { get; private set; }
        public MessageHandlerFactory HandlerFactory { get; private set; }
    }

    /// <summary>Runs the listener and dispatches each message it reads.</summary>
    public sealed class SnmpEngine : IDisposable
    {
        private readonly SnmpApplicationFactory factory;

        public SnmpEngine(SnmpApplicationFactory factory, Listener listener, EngineGroup group)
        {
            this.factory = factory;
            Listener = listener;
            Group = group;
            listener.MessageReceived += OnMessage;
        }

        public Listener Listener { get; private set; }
        public EngineGroup Group { get; private set; }

        public void Start()
        {
            Listener.Start();
        }

        public void Stop()
        {
            Listener.Stop();
        }

        /// <summary>A message that fails the membership check or has no handler is dropped.</summary>
        private void OnMessage(object sender, MessageReceivedEventArgs e)
        {
            if (!factory.MembershipProvider.AuthenticateRequest(e.Message))
                return;
            IMessageHandler handler = factory.HandlerFactory.GetHandler(e.Message);
            if (handler != null)
                handler.Handle(e.Message, e.Sender, factory.Store);
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
