/*
 * Serves as the table-based counterpart for live running-object documents with rows of
 * DynamicDataRowViewModel. The constructor turns message preview off. The first
 * InitializationComplete runs the base initialization, invokes OnComplete, starts ConnectAsync
 * without awaiting it and starts a one-second timer that asks every row to re-raise its property
 * changes on MainViewModel.Instance.Context. Events reach subclasses through OnEventTriggered,
 * which posts to the same context and logs handler exceptions. Dispose stops the timer,
 * unsubscribes any stored ids and disposes the rows.
 */
using System.Threading.Tasks;
using XPlatformShared.Data;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary
{
    public abstract class BaseRunningObjectTableDocViewModel<T> : BaseTableDocViewModel<T>, ICollectionViewModel, INotifyPropertyChangedViewModel, System.ComponentModel.INotifyPropertyChanged, IComplete, IDataTable where T : DynamicDataRowViewModel
    {
        /// <summary>
        /// Holds the ids of the manager-event subscriptions; null means there is nothing to
        /// unsubscribe.
        /// </summary>
        protected uint[] subscriptionIds = null;

        public abstract string DetailSubTitle { get; }

        protected abstract Task ConnectAsync();

        /// <summary>
        /// InitializationComplete invokes OnComplete without a null check, so it must be assigned
        /// before then or a NullReferenceException is thrown.
        /// </summary>
        public System.Action OnComplete { get; set; }

        public bool SyncFromState { get; set; } = true;

        public string DetailTitle => Text;

        private System.Timers.Timer durationTimer = new System.Timers.Timer();

        protected BaseRunningObjectTableDocViewModel(TreeNodeViewModel vm)
        {
            Text = vm.Text;

            // This document type does not support message preview, so all three preview flags
            // start false.
            IsMessagePreviewSupported = false;
            IsMessagePreviewEnabled = false;
            IsMessagePreviewOverridden = false;
        }

        public override void Dispose()
        {
            base.Dispose();

            durationTimer?.Stop();
            durationTimer = null;

            if (subscriptionIds != null)
            {
                // The ids are taken and the field is cleared before the async call, so a second
                // Dispose does not unsubscribe them again.
                var ids = subscriptionIds;
                subscriptionIds = null;
                MainViewModel.Instance.UnSubscribeFromManagerEvents(ids).FireAndForget(null);
            }

            ItemVMs?.Dispose();
        }

        public override void InitializationComplete()
        {
            // Order matters: base initialization, then OnComplete, then ConnectAsync, then the
            // timer. All of it runs only while Initialized is false.
            if (Initialized == false)
            {
                base.InitializationComplete();
                OnComplete();

                ConnectAsync().FireAndForget(null);

                // The interval is 1000 ms, so rows re-raise their property changes once a second.
                durationTimer.Interval = 1000;
                durationTimer.Elapsed += DurationTimer_Tick;
                durationTimer.Start();
            }
        }

        public override void OnReconnected()
        {
            ConnectAsync().FireAndForget(null);
        }

        void DurationTimer_Tick(object sender, System.EventArgs e)
        {
            try
            {
                // Elapsed fires on a thread-pool thread, so the work is posted to the UI context.
                // The inner catch logs failures there, including an InvalidCastException from a
                // row that does not implement INotifyPropertiesChanged.
                MainViewModel.Instance.Context.Post(x =>
                {
                    try
                    {
                        if (ItemVMs != null)
                        {
                            foreach (var ivm in ItemVMs)
                            {
                                ((INotifyPropertiesChanged)ivm)?.NotifyPropertiesChanged();
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        XPlatformShared.Logger.Instance.Log(ex);
                    }
                }, null);
            }
            catch (System.Exception exc)
            {
                XPlatformShared.Logger.Instance.Log(exc);
            }
        }

        protected void OnEventTriggered(ObjectInterfaceDefinition oid, Event e, object[] parameters)
        {
            MainViewModel.Instance.Context.Post(x =>
            {
                // Handler exceptions are logged here instead of escaping into the synchronization
                // context.
                try
                {
                    OnEventTriggeredUIThread(oid, e, parameters);
                }
                catch (System.Exception ex)
                {
                    XPlatformShared.Logger.Instance.Log(ex);
                }
            }, null);
        }

        protected abstract void OnEventTriggeredUIThread(ObjectInterfaceDefinition oid, Event e, object[] parameters);
    }
}
