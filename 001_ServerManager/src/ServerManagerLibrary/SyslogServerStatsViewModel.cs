/*
 * Shows a syslog server's statistics as a list of label and value rows. The view starts in a
 * waiting state and leaves it when SetModel supplies a model. SetModel refreshes the rows and the
 * enabled flag, then raises change notices for the bound properties. While the server is running
 * the rows show seven counters, which are updated in place once built. When the server is stopped
 * with an error message, the rows collapse to that one message and Exception is set from it. The
 * edit command opens the syslog server properties view.
 */
using System;
using System.Linq;
using System.Windows.Input;
using XPlatformShared.Formatting;

namespace ServerManagerLibrary
{
    public class SyslogServerStatsViewModel : BaseViewModel
    {
        SyslogServerStatsModel model = null;

        public ICommand EditCommand => new Command(Update);

        public MyObservableCollection<MetaDataRow> MetaData 
        {
            get;
            private set;
        } = new MyObservableCollection<MetaDataRow>();

        public bool IsEnabled
        {
            get;
            private set;
        } = true;

        #region Constructors

        /// <summary>
        /// Waiting stays on until the first SetModel call.
        /// </summary>
        public SyslogServerStatsViewModel(string title)
        {
            IsWaitingForResult = true;
            Title = title;
        }
        #endregion

        #region IDisposable Pattern

        /// <summary>
        /// MetaData becomes null here, and ProcessModel checks for that, so a later SetModel leaves
        /// the rows alone.
        /// </summary>
        public override void Dispose()
        {
            this.model = null;
            this.Exception = null;
            MetaData?.Clear();
            MetaData = null;
            base.Dispose();
        }
        #endregion

        #region Public Functions

        public void SetModel(SyslogServerStatsModel model)
        {
            this.model = model;
            // Rows and Exception are updated first, and the change notices that follow make bound
            // views re-read them along with IsEnabled and Title.
            ProcessModel();
            IsEnabled = model.IsEnabled;
            NotifyPropertyChanged(nameof(IsEnabled));
            NotifyPropertyChanged(nameof(Title));
            NotifyPropertyChanged(nameof(Error));
            NotifyPropertyChanged(nameof(DisplayError));
            NotifyPropertyChanged(nameof(Display));
            IsWaitingForResult = false;
        }
        #endregion

        #region Properties

        public string Title
        {
            get; private set;
        }

        public string ImageStyle => "SyslogServerLabelStyle";

        #endregion

        #region Model Stuffs

        void ProcessModel()
        {
            // A missing model or a disabled server leaves the previous rows and Exception
            // untouched.
            if (model == null || model.IsEnabled == false)
            {
                return;
            }
            if (MetaData == null)
            {
                return;
            }
            if (model.IsRunning)
            {
                // Zero rows, or the single error row, means the running layout has not been built,
                // so all seven rows are created. For example, after an error has shown one row,
                // the next running model replaces it with seven, and the update after that takes
                // the in-place branch.
                if (MetaData.Count <= 1)
                {
                    MetaData.ReplaceRange(new MetaDataRow[]
                     {
                        new MetaDataRow(Resources.CLIENT_COUNT_EX, model.ActiveClientCount),
                        new MetaDataRow(Resources.SYSLOG_SERVER_PACKET_RECEIVED_COUNT, model.PacketReceiveCount),
                        new MetaDataRow(Resources.SYSLOG_SERVER_MESSAGE_RECEIVED_COUNT, model.MessageReceiveCount),
                        new MetaDataRow(Resources.SYSLOG_SERVER_BYTES_RECEIVED_COUNT, BinarySize.Format((ulong)model.BytesReceiveCount)),
                        new MetaDataRow(Resources.SYSLOG_SERVER_PENDING_MESSAGE_COUNT, model.PendingMessageCount),
                        new MetaDataRow(Resources.SYSLOG_SERVER_MESSGAES_DROPPED, model.MessageDropCount),
                        new MetaDataRow(Resources.SYSLOG_SERVER_LAST_MESSAGE_TIME, model.LastPacketDT.HasValue ? (model.LastPacketDT.Value.ToShortDisplayString()) : string.Empty)
                     });
                }
                else
                {
                    // Relies on the seven rows being in the order created above. Each counter is
                    // written to its own index, 0 through 6.
                    var count = 0;
                    MetaData[count++].SetValue(model.ActiveClientCount);
                    MetaData[count++].SetValue(model.PacketReceiveCount);
                    MetaData[count++].SetValue(model.MessageReceiveCount);
                    // The byte count is cast to ulong and shown as a formatted size string, both
                    // here and when the rows are first built.
                    MetaData[count++].SetValue(BinarySize.Format((ulong)model.BytesReceiveCount));
                    MetaData[count++].SetValue(model.PendingMessageCount);
                    MetaData[count++].SetValue(model.MessageDropCount);
                    MetaData[count++].SetValue(model.LastPacketDT.HasValue ? (model.LastPacketDT.Value.ToShortDisplayString()) : string.Empty);
                }
            }
            else if (model.LastErrorMessage != null)
            {
                // Reached only when the server is not running and has an error message. With no
                // message, the rows keep their previous content.
                MetaData?.ReplaceRange(new MetaDataRow[] {
                    new MetaDataRow(Resources.SYSLOG_SERVER_ERROR, model.LastErrorMessage)
                });
                Exception = new Exception(model.LastErrorMessage);
            }
        }
        #endregion

        #region Update

        public void Update(object sender)
        {
            MainViewModel.Instance.ViewDetail(new SyslogServerPropertiesTreeNodeViewModel());
        }
        #endregion
    }
}
