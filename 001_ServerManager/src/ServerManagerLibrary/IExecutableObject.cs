/*
 * Declares the operations an executable object exposes: execute, cancel, status, alert clearing,
 * subscriptions, history reads and clearing, and state reset, alongside three events for state
 * updates, history appends and server log appends. Most methods take a sender object plus a uint
 * array of key ids. UnSubscribe takes a sender and a subscription id only. OnServerLogAppended
 * takes no sender.
 */
namespace ServerManagerLibrary
{
    public interface IExecutableObject
    {
        void Execute(object sender, uint[] keyIds);
        void Cancel(object sender, uint[] keyIds);

        event StateUpdatedEventDelegate StateUpdatedEvent;

        MonitorStatusModel GetStatus(object sender, uint[] keyIds);
        void ClearAlert(object sender, uint[] keyIds);
        void Subscribe(object sender, uint subscriptionId, uint[] keyIds);
        /// <summary>
        /// Takes only the subscription id, so the key ids passed to Subscribe are not repeated
        /// here.
        /// </summary>
        void UnSubscribe(object sender, uint subscriptionId);
        SResultModel[] GetHistory(object sender, uint[] keyIds, bool showDebug, bool showInfo, bool showNotice, bool showCritical, bool showError, int maxCount);
        TableReadResponse GetHistoryTable(object sender, uint[] keyIds, HistoryReaderParams parameters);
        void ClearHistory(object sender, uint[] keyIds);

        event HistoryAppendedEventDelegate HistoryAppendedEvent;

        void OnServerLogAppended(uint[] keyIds, byte level, string message);

        event ServerLogAppendedEventDelegate ServerLogAppendedEvent;

        void ResetState(object sender, uint[] keyIds);
    }
}
