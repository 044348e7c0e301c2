/*
 * Contract for a syslog server object covering model read and update, cache clearing, and
 * statistics returned as an array. It also manages subscriptions keyed by a UInt32 id whose
 * entries arrive through EntriesReceivedEvent, and its filter call takes info, warn and crit flags
 * alongside the FilterModel.
 */
using System;

namespace ServerManagerLibrary
{
    public interface ISyslogServerObject
    {
        SyslogServerModel Read(object sender);
        void Update(object sender, SyslogServerModel model);
        void ClearCache(object sender);
        void ReadSetFilter(object sender, UInt32 subscriptionId, bool info, bool warn, bool crit, FilterModel filter);
        void SubscribeToSyslog(object sender, UInt32 subscriptionId, string host);
        void UnSubscribeFromSyslog(object sender, UInt32 subscriptionId);
        SyslogServerStatsModel[] GetStats(object sender);
        event SyslogServerUpdatedEventDelegate ItemUpdatedEvent;
        event SyslogEntriesReceivedEventDelegate EntriesReceivedEvent;
    }
}
