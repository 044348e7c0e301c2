/*
 * Contract for an SNMP trap server object that covers configuration, cache clearing, statistics,
 * MIB definitions, host discovery and per-subscription trap delivery. Subscribing, setting a
 * filter and unsubscribing all use the same UInt32 subscriptionId. Updates and received traps
 * arrive through the two events rather than as return values, and every method takes the calling
 * sender first.
 */
using System;

namespace ServerManagerLibrary
{
    public interface ISnmpTrapServerObject
    {
        SnmpTrapServerModel Read(object sender);
        void Update(object sender, SnmpTrapServerModel model);
        void ClearCache(object sender);
        void ReadSetFilter(object sender, UInt32 subscriptionId, FilterModel filter);
        void SubscribeToSnmpTraps(object sender, UInt32 subscriptionId, string host);
        void UnSubscribeFromSnmpTraps(object sender, UInt32 subscriptionId);
        SnmpTrapServerStatsModel GetStats(object sender);
        event SnmpTrapServerUpdatedEventDelegate ItemUpdatedEvent;
        event SnmpTrapReceivedEventDelegate TrapReceivedEvent;
        void Discover(object sender, HostModel host);
        SnmpMibDefinitionModel ReadMibDefinitions(object sender);
    }
}
