using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary
{
    /// <summary>
    /// Provides a base class for view models that deplay 
    /// real time log information and supports live subscription  
    /// and playback controls.
    /// </summary>
    /// <typeparam name="VM"></typeparam>
    /// <typeparam name="M"></typeparam>
    /// <seealso cref="ServerManagerLibrary.BaseLogEntryCollectionDocViewModel{VM, M}" />
    /// <seealso cref="ServerManagerLibrary.IFilterViewModel" />
    public abstract class BaseRealTimeLogDocViewModel<VM, M> : BaseLogEntryCollectionDocViewModel<VM, M>, IFilterViewModel, IRealTimeDocViewModel
        where VM : BaseEntryViewModel<M> 
        where M : BaseEntry
    {
        #region Member Variables
        /// <summary>
        /// The subscription identifier
        /// </summary>
        protected uint subscriptionId;

        /// <summary>
        /// The subscription complete
        /// </summary>
        protected bool subscriptionComplete;

        /// <summary>
        /// The filter identifier
        /// </summary>
        protected uint filterId;

        /// <summary>
        /// The entry identifier
        /// </summary>
        private int entryId = 0;

        /// <summary>
        /// The maximum entry count.
        /// </summary>
        const int MAX_ENTRY_COUNT = 1000;

        /// <summary>
        /// The maximum entry buffer.
        /// </summary>
        const int MAX_ENTRY_BUFFER = 200;
        #endregion
        #region Abstract Methods
        /// <summary>
        /// Unsubscribes the asynchronous.
        /// </summary>
        /// <param name="subscriptionId">The subscription identifier.</param>
        /// <returns></returns>
        protected abstract Task UnsubscribeAsync(uint subscriptionId);

        /// <summary>
        /// Sets the filter.
        /// </summary>
        /// <returns></returns>
        protected abstract Task SetFilter();

        /// <summary>
        /// Subscribes this instance.
        /// </summary>
        /// <returns></returns>
        protected abstract Task Subscribe();

        /// <summary>
        /// Creates the instance.
        /// </summary>
        /// <param name="parentVM">The parent vm.</param>
        /// <param name="model">The model.</param>
        /// <returns></returns>
        protected abstract VM CreateInstance(IBaseLogEntryCollectionDetailViewModel parentVM, M model);
        #endregion
        #region Property Interfaces
        /// <summary>
        /// Gets or sets a value indicating whether this instance is paused.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is paused; otherwise, <c>false</c>.
        /// </value>
        public bool IsPaused { get; set; }

        /// <summary>
        /// Each read builds a new Command, so a binding that reads this property more than once
        /// gets separate command instances.
        /// </summary>
        public ICommand ClearCommand
        {
            get
            {
                return new Command(Clear);
            }
        }

        public ICommand PauseCommand
        {
            get
            {
                // The same command both pauses and resumes; Pause flips IsPaused, so a second
                // press resumes.
                return new AsyncCommand(Pause);
            }
        }
        #endregion
        #region Member Properties
        /// <summary>
        /// Gets or sets the pause entries.
        /// </summary>
        /// <value>
        /// The pause entries.
        /// </value>
        List<VM> PauseEntries { get; set; } = new List<VM>();
        #endregion
        #region Constructor
        /// <summary>
        /// Prevents a default instance of the <see cref="BaseRealTimeLogDocViewModel{VM, M}"/> class from being created.
        /// </summary>
        protected BaseRealTimeLogDocViewModel()
        {
            // Live logs grow while they are being watched, so duplicate hiding is turned off for
            // this document type.
            IsHideDuplicatesSupported = false;
            DisplaySpinner = false;
        }

        #endregion
        #region Overridden Methods
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public override void Dispose()
        {
            // The buffer is set to null after clearing, which is why the later uses check
            // PauseEntries for null before touching it.
            PauseEntries?.Clear();
            PauseEntries = null;
            base.Dispose();
        }

        /// <summary>
        /// Notifys the close event and potentially asks the user to save docs.
        /// </summary>
        public override void Close()
        {
            // Close returns before the unsubscribe has finished, and any failure in CloseAsync is
            // not seen by the caller.
            CloseAsync().FireAndForget();
        }

        /// <summary>
        /// Closes the asynchronous.
        /// </summary>
        /// <returns></returns>
        protected async Task CloseAsync()
        {
            // The loop polls every 100 ms and gives up after 101 polls, so it waits about 10
            // seconds for subscriptionComplete before logging a timeout and skipping the
            // unsubscribe.
            int timeout = 0;
            while (!subscriptionComplete)
            {
                if (timeout > 100)
                {
                    MainViewModel.Instance.Log(new TimeoutException(string.Format("{0}: Unsubscribe timeout.", GetType())));
                    return;
                }

                await Task.Delay(100);
                timeout++;
            }

            if (subscriptionId > 0)
            {
                // The field is cleared before the await, so events that arrive during the
                // unsubscribe are dropped by the subscriptionId == 0 check in OnEventTriggered,
                // and a second close will not unsubscribe again.
                uint id = subscriptionId;
                subscriptionId = 0;
                await UnsubscribeAsync(id);
            }
        }
        #endregion
        #region IFilterViewModel
        /// <summary>
        /// Gets or sets the filter identifier.
        /// </summary>
        /// <value>
        /// The filter identifier.
        /// </value>
        public uint? FilterId
        {
            get
            {
                return filterId;
            }
            set
            {
                // A null value is ignored, and setting the current id again does not reapply the
                // filter.
                if (value != null && filterId != (uint)value)
                {
                    filterId = (uint)value;
                    SetFilter().FireAndForget();
                }
            }
        }

        /// <summary>
        /// Called when the filter is updated.
        /// </summary>
        public void OnFilterUpdated()
        {
            SetFilter().FireAndForget();
        }

        /// <summary>
        /// Called when the filter is cleared.
        /// </summary>
        public void OnFilterClearCommand()
        {
            // Zero goes through the setter, so the filter is reapplied only when an id other than
            // zero was set before.
            FilterId = 0;
        }
        #endregion

        #region IReconobservable
        /// <summary>
        /// Reconnects this instance.
        /// </summary>
        /// <returns></returns>
        public override void OnReconnected()
        {
            // The old subscription id is dropped without an unsubscribe, since it is not valid
            // after a reconnect.
            subscriptionId = 0;
            Subscribe().FireAndForget();
        }
        #endregion
        #region Member Commands
        /// <summary>
        /// Called when [clear command].
        /// </summary>
        public void Clear(object sender)
        {
            Entries.Clear();
            NotifyPropertyChanged("PageDetail");
        }

        #endregion
        #region CbmEventLogDetailViewModel
        /// <summary>
        /// Called when [event triggered].
        /// </summary>
        /// <param name="oid">The oid.</param>
        /// <param name="evt">The evt.</param>
        /// <param name="parameters">The parameters.</param>
        protected void OnEventTriggered(ObjectInterfaceDefinition oid, Event evt, object[] parameters)
        {
            try
            {
                // Zero means there is no active subscription, for example after close or during a
                // reconnect.
                if (subscriptionId == 0)
                    return;

                // Make sure this event is for this subscription (if there is 1 parameter)...
                if ((parameters.Length > 0) && (subscriptionId != (uint)parameters[0]))
                    return;

                // The entry array sits at parameters[1] when there are two parameters and at
                // parameters[2] when there are three; any other count is ignored. A failed "as"
                // cast leaves models null.
                M[] models;
                switch (parameters.Length)
                {
                    case 2:
                        models = parameters[1] as M[];
                        break;

                    case 3:
                        models = parameters[2] as M[];
                        break;

                    default:
                        return;
                }

                if (models == null || models.Length == 0)
                {
                    return;
                }

                List<VM> vms = new List<VM>();
                foreach (M model in models)
                {
                    VM vm = CreateInstance(this, model);
                    // The ids are assigned here on the event thread, before the post, so entries
                    // keep the order in which they arrived even while paused.
                    vm.Model.Id = entryId++;
                    vms.Add(vm);
                }

                // The collections are changed only on the UI context. Whether the entry goes to
                // Entries or to the pause buffer is decided when the post runs, not when the event
                // is received.
                MainViewModel.Instance.Context.Post((e) =>
                {
                    if (!IsPaused)
                    {
                        Entries?.AddRange(vms);
                    }
                    else
                    {
                        PauseEntries?.AddRange(vms);
                    }

                    TrimEntries();
                    NotifyPropertyChanged("PageDetail");
                }, null);
            }
            catch (Exception)
            {
                // Received subscription update after subscription closed...consuming exception.
            }
        }

        /// <summary>
        /// Trims the entries to keep a maximum of 1000 entries.
        /// </summary>
        void TrimEntries()
        {
            // Trim our entries so we don't run out of memory...
            if (Entries != null && Entries.Count > MAX_ENTRY_COUNT + MAX_ENTRY_BUFFER)
                Entries.RemoveRange(0, Entries.Count - MAX_ENTRY_COUNT);

            // The same cap applies to the pause buffer, so a long pause keeps only the newest
            // entries, about 1000 to 1200 of them.
            if (PauseEntries != null && PauseEntries.Count > MAX_ENTRY_COUNT + MAX_ENTRY_BUFFER)
                PauseEntries.RemoveRange(0, PauseEntries.Count - MAX_ENTRY_COUNT);

            NotifyPropertyChanged("PageDetail");
        }

        /// <summary>
        /// Called when [pause command].
        /// </summary>
        async Task Pause()
        {
            if (IsPaused == false)
            {
                IsPaused = true;
            }
            else
            {
                IsPaused = false;

                // Release all of the paused entries...
                Entries?.AddRange(PauseEntries);
                // The buffer is cleared only after its contents have been copied into Entries;
                // doing it in the other order would lose the paused entries.
                PauseEntries?.Clear();
                // The two lists together may exceed the cap, so the result is trimmed straight
                // away.
                TrimEntries();

                // A reconnect or close may have left no subscription, so resuming starts a new
                // one.
                if (subscriptionId == 0)
                {
                    await Subscribe();
                }
            }

            // The play/pause icon and tooltip come from properties computed from IsPaused, so they
            // have to be refreshed after every toggle.
            NotifyPropertyChanged("PlayPauseStyle");
            NotifyPropertyChanged("PauseTooltip");
        }

        /// <summary>
        /// Gets the play/pause style.
        /// </summary>
        /// <value>
        /// The play/pause style.
        /// </value>
        public string PlayPauseStyle
        {
            get
            {
                // The icon shows the action the button will take next: pause while running, play
                // while paused.
                return !IsPaused ? "VectorPauseStyle" : "VectorPlayStyle";
            }
        }

        /// <summary>
        /// Gets the pause tooltip.
        /// </summary>
        /// <value>
        /// The pause tooltip.
        /// </value>
        public string PauseTooltip
        {
            get
            {
                return !IsPaused ? Resources.TOOLTIP_PAUSE : Resources.TOOLTIP_PLAY;
            }
        }
        #endregion
    }
}
