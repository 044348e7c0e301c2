/*
 * Shows a live document listing view models of type T for running objects. The first
 * InitializationComplete starts the abstract Connect without awaiting it and starts a one-second
 * timer. Each tick posts to MainViewModel.Instance.Context and asks every item to re-raise its
 * property changes. Subclasses store event subscription ids in subscriptionIds and handle server
 * events in OnEventTriggeredUIThread, which OnEventTriggered moves onto that context. Dispose
 * stops the timer, unsubscribes the stored ids without awaiting and disposes the item collection.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary
{
    public abstract class BaseRunningObjectDocViewModel<T> : DocumentViewModel, IGroupByViewModel, ICollectionViewModel, INotifyPropertyChangedViewModel, System.ComponentModel.INotifyPropertyChanged where T : BaseViewModel
    {
        /// <summary>
        /// Holds the ids of the manager-event subscriptions; null means there is nothing to
        /// unsubscribe.
        /// </summary>
        protected uint[] subscriptionIds = null;

        private string groupByTitle;

        public MyObservableCollection<T> ItemVMs { get; private set; } = new MyObservableCollection<T>();

        public abstract string ImageLargeStyle { get; }

        /// <summary>
        /// With no synchronizing object, System.Timers.Timer raises Elapsed on a thread-pool
        /// thread, which is why the tick handler posts its work to the UI context.
        /// </summary>
        private System.Timers.Timer durationTimer = new System.Timers.Timer();

        protected BaseRunningObjectDocViewModel(TreeNodeViewModel vm)
        {
            Text = vm.Text;
        }

        public override void Dispose()
        {
            base.Dispose();

            durationTimer?.Stop();
            durationTimer = null;

            if (subscriptionIds != null)
            {
                // The ids are taken and the field is cleared before the async call, so a second
                // Dispose finds null and does not unsubscribe twice.
                var ids = subscriptionIds;
                subscriptionIds = null;
                MainViewModel.Instance.UnSubscribeFromManagerEvents(ids).FireAndForget(null);
            }

            ItemVMs?.Dispose();
        }

        public override void InitializationComplete()
        {
            // Connect and the timer start only while Initialized is false.
            if (Initialized == false)
            {
                base.InitializationComplete();
                Connect().FireAndForget(null);

                // The interval is 1000 ms, so items re-raise their property changes once a second.
                durationTimer.Interval = 1000;
                durationTimer.Elapsed += DurationTimer_Tick;
                durationTimer.Start();
            }
        }

        public override void OnReconnected()
        {
            // Connect is run again after a reconnect without awaiting it.
            Connect().FireAndForget(null);
        }

        void DurationTimer_Tick(object sender, System.EventArgs e)
        {
            try
            {
                // The inner catch logs failures while items are notified on the UI context. The
                // outer catch logs failures from Post itself.
                MainViewModel.Instance.Context.Post(x =>
                {
                    try
                    {
                        if (ItemVMs != null)
                        {
                            // The cast is direct, so an item that does not implement
                            // INotifyPropertiesChanged throws. That is caught and logged, and the
                            // remaining items miss that tick. The ?. only guards against null.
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


        protected abstract Task Connect();

        public string DetailTitle => Text;

        public abstract string DetailSubTitle { get; }


        public bool IsGroupByToolbarEnabled
        {
            get => isGroupByToolbarEnabled;
            set
            {
                if (isGroupByToolbarEnabled != value)
                {
                    isGroupByToolbarEnabled = value;
                    OnPropertyChanged("IsGroupByToolbarEnabled");
                }
            }
        }

        public string GroupByTitle
        {
            get => groupByTitle;
            set
            {
                if (groupByTitle != value)
                {
                    groupByTitle = value;
                    NotifyPropertyChanged("GroupByTitle");
                }
            }
        }

        private bool isGroupByToolbarEnabled;

        protected abstract void OnEventTriggeredUIThread(ObjectInterfaceDefinition oid, Event e, object[] parameters);

        protected void OnEventTriggered(ObjectInterfaceDefinition oid, Event e, object[] parameters)
        {
            // Subclasses handle events in OnEventTriggeredUIThread, which runs through
            // Context.Post. This method adds no exception handling around it.
            MainViewModel.Instance.Context.Post(x =>
            {
                OnEventTriggeredUIThread(oid, e, parameters);
            }, null);
        }

        public void SelectItem(object sender)
        {
            // Selection is kept by ItemVMs; this document only forwards to it.
            ItemVMs.SelectItem(sender);
        }

        public List<object> SelectedItems => ItemVMs.SelectedItems;

        public void ClearSelectedItems()
        {
            ItemVMs.ClearSelectedItems();
        }
    }
}
