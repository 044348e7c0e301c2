/*
 * Loads and edits the size and retention settings of one event log on a host through
 * MainViewModel. InitializationComplete starts an unawaited load that stores the returned
 * EventLogProperties in model and fills DataSummaryVM with summary rows. MaxSize and the three
 * mode flags read and write that model, and Update sends its size and mode back. Backup, Clear and
 * Refresh also call MainViewModel, and all of them use DataSummaryVM.IsWaitingForResult as a busy
 * flag that a finally block resets.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using XPlatformShared;
using XPlatformShared.Formatting;

namespace ServerManagerLibrary
{
    public class EvtxPropertiesViewModel : BaseViewModel
    {
        public EventLogProperties model;
        public HostModel HostModel;
        public string Log;

        public KeyValuePairCollectionViewModel DataSummaryVM { get; set; } = new KeyValuePairCollectionViewModel();

        public EvtxPropertiesViewModel(HostModel hostModel, string log)
        {
            HostModel = hostModel;
            Log = log;

            // Starts busy so the summary shows waiting until the first load clears the flag in its
            // finally.
            DataSummaryVM.IsWaitingForResult = true;
        }

        public override void InitializationComplete()
        {
            base.InitializationComplete();

            // Not awaited, so InitializationComplete returns before the properties arrive.
            GetEvtxProperties().FireAndForget();
        }

        private async System.Threading.Tasks.Task GetEvtxProperties()
        {
            try
            {
                // On an exception the rows are left unchanged, and the finally still resets the
                // busy flag before the exception leaves this method.
                model = await MainViewModel.Instance.GetEvtxProperties(HostModel, Log);

                // Rows are rebuilt from scratch on each load, including the reloads after Clear
                // and Refresh.
                DataSummaryVM.Clear();
                DataSummaryVM.Set(Resources.NAME, Log);
                DataSummaryVM.Set(Resources.PATH, model.LogFilePath);
                // N0 formats with group separators and no decimals, e.g. 1234567 becomes 1,234,567
                // under an English culture.
                DataSummaryVM.Set(Resources.ENTRY_COUNT, model.RecordCount.ToString("N0"));
                DataSummaryVM.Set(Resources.SIZE, BinarySize.Format((ulong)(model.maximumSizeInBytes)));
                DataSummaryVM.Set(Resources.CREATED, model.CreationTime.ToShortDisplayString());
                DataSummaryVM.Set(Resources.MODIFIED, model.LastWriteTime.ToShortDisplayString());
                DataSummaryVM.Set(Resources.ACCESSED, model.LastAccessTime.ToShortDisplayString());

                // MaxSize and the mode flags read from model, so bindings must be told it was
                // replaced.
                NotifyPropertyChanged("MaxSize");
                NotifyModeChanged();
            }
            finally
            {
                // Placed in finally so bindings learn whether a model was obtained even when the
                // load failed.
                NotifyPropertyChanged("IsModelValid");
                DataSummaryVM.IsWaitingForResult = false;
            }
        }

        public string Name
        {
            get { return Log;  }
        }

        public bool IsModelValid
        {
            get { return model != null;  }
        }

        public long MaxSize
        {
            // Reads 0 until a model is loaded; the setter expects a loaded model.
            get { return model?.MaximumKilobytes ?? 0;  }
            set { model.MaximumKilobytes = value; }
        }

        /// <summary>
        /// OverwriteEvents, ArchiveEvents and ClearManually act as a radio group over
        /// model.LogMode. Each getter is false without a model, and setting false does nothing, so
        /// the mode changes only when another flag is set true.
        /// </summary>
        public bool OverwriteEvents
        {
            get { return model != null ? model.LogMode == EventLogMode.Circular : false; }
            set
            {
                if(value)
                {
                    model.LogMode = EventLogMode.Circular;
                    NotifyModeChanged();
                }
            }
        }

        public bool ArchiveEvents
        {
            get { return model != null ? model.LogMode == EventLogMode.AutoBackup : false; }
            set
            {
                if (value)
                {
                    model.LogMode = EventLogMode.AutoBackup;
                    NotifyModeChanged();
                }
            }
        }

        public bool ClearManually
        {
            get { return model != null ? model.LogMode == EventLogMode.Retain : false; }
            set
            {
                if (value)
                {
                    model.LogMode = EventLogMode.Retain;
                    NotifyModeChanged();
                }
            }
        }

        /// <summary>
        /// All three are raised together so the previously selected option reads false again.
        /// </summary>
        private void NotifyModeChanged()
        {
            NotifyPropertyChanged("OverwriteEvents");
            NotifyPropertyChanged("ArchiveEvents");
            NotifyPropertyChanged("ClearManually");
        }

        /// <summary>
        /// Sends the size in bytes and the mode held in model, so it needs a loaded model.
        /// </summary>
        public async System.Threading.Tasks.Task Update()
        {
            DataSummaryVM.IsWaitingForResult = true;

            try
            {
                await MainViewModel.Instance.SetEvtxProperties(HostModel, Log, model.maximumSizeInBytes, model.LogMode);
            }
            finally
            {
                DataSummaryVM.IsWaitingForResult = false;
            }
        }

        public async System.Threading.Tasks.Task Backup()
        {
            // A null or empty path ends the backup before the busy flag is touched.
            string path = Commands.GetEvtxBackupPath();

            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            DataSummaryVM.IsWaitingForResult = true;

            try
            {
                string file = await MainViewModel.Instance.BackupLog(HostModel, Log, path);

                string details = new Dictionary<string, object>()
                {
                    { Resources.FILE, file }
                }.ToLine();

                Commands.DisplaySuccess(Resources.EVTX_BACKUP_SUCCESS + "  " + details);
            }
            finally
            {
                DataSummaryVM.IsWaitingForResult = false;
            }
        }

        public ICommand UpdateCommand { get { return new AsyncCommand(Update); } }

        public ICommand BackupCommand { get { return new AsyncCommand(Backup); } }

        public async System.Threading.Tasks.Task Clear()
        {
            string details = new Dictionary<string, object>()
            {
                { Resources.HOST, HostModel },
                { Resources.LOG, Log },
            }.ToLine();

            bool doit = Commands.AskQuestion(Resources.EVTX_CLEAR_CONFIRM + ":\r\n  " + details);

            if (!doit)
            {
                return;
            }

            DataSummaryVM.IsWaitingForResult = true;

            try
            {
                await MainViewModel.Instance.ClearLog(HostModel, Log);

                Commands.DisplaySuccess(Resources.EVTX_CLEAR_SUCCESS);

                // Reloads so the count and dates match the cleared log; the nested load also
                // resets the busy flag in its own finally.
                await GetEvtxProperties();
            }
            finally
            {
                DataSummaryVM.IsWaitingForResult = false;
            }
        }

        public ICommand ClearCommand { get { return new AsyncCommand(Clear); } }

        public async System.Threading.Tasks.Task Refresh()
        {
            // Ignores the request while any load or operation holds the busy flag, so repeated
            // refreshes don't overlap.
            if (DataSummaryVM.IsWaitingForResult) return;

            DataSummaryVM.IsWaitingForResult = true;

            // Dropping the model makes IsModelValid false while the reload runs.
            model = null;
            NotifyPropertyChanged("IsModelValid");

            await GetEvtxProperties();
        }

        public ICommand RefreshCommand { get { return new AsyncCommand(Refresh); } }

        public override string ToString()
        {
            return Log;
        }
    }
}
