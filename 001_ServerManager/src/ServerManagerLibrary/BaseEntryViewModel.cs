/*
 * Wraps a log entry model of type T for display, exposing its id, local and display times, host,
 * log and message, plus a one-line preview of the message. Filtering and copying from the context
 * menu are not handled here; they are forwarded to the parent collection view model given at
 * construction, whose CopyCommand and FilterSelectedEntries do the work.
 */
using System;
using System.Collections.ObjectModel;

namespace ServerManagerLibrary
{
    public abstract class BaseEntryViewModel<T> : BaseViewModel where T : BaseEntry
    {
        /// <summary>
        /// Longest preview kept; a longer first line is cut to this many characters and gets " ..."
        /// appended.
        /// </summary>
        const int MAX_PREVIEW_LENGTH = 2048;
        protected IBaseLogEntryCollectionDetailViewModel parentVM;

        protected BaseEntryViewModel(IBaseLogEntryCollectionDetailViewModel parentVM, T model)
        {
            this.parentVM = parentVM;
            Model = model;
        }

        public T Model { get; private set; }

        public override uint Id { get { return (uint)Model.Id; } }

        public System.DateTime Time { get { return Model.DateTime.ToLocalTime(); } }

        public string DisplayTime { get { return Model.DateTime.ToDisplayString(); } }

        public virtual string Host { get { return Model.Host; } }
        public virtual string Log { get { return Model.Log; } }
        public virtual string Message { get { return Model.Message; } }

        public virtual string PreviewMessage
        {
            get
            {
                return GetPreviewMessage(Model.Message);
            }
        }

        /// <summary>
        /// Keeps only the text before the first \r\n, then the first \n, then the first \r, and
        /// then caps the length. Each cut needs the break at index 1 or later, so a break at the
        /// very start is not cut. Example: "abc\r\ndef" gives "abc", and a 3000-character single
        /// line gives its first 2048 characters plus " ...".
        /// </summary>
        protected string GetPreviewMessage(string message)
        {
            string msg = message;
            var n = msg.IndexOf("\r\n");
            if (n > 0)
            {
                msg = msg.Substring(0, n);
            }
            n = msg.IndexOf("\n");
            if (n > 0)
            {
                msg = msg.Substring(0, n);
            }
            n = msg.IndexOf("\r");
            if (n > 0)
            {
                msg = msg.Substring(0, n);
            }

            if (msg.Length > MAX_PREVIEW_LENGTH)
            {
                msg = msg.Substring(0, MAX_PREVIEW_LENGTH) + " ...";
            }
            return msg;
        }

        public override ObservableCollection<MenuItemModel> MenuItemVMs
        {
            get
            {
                return new ObservableCollection<MenuItemModel>()
                {
                    new MenuItemModel(Resources.FILTER_SELECTED_ENTRIES_TITLE, "VectorFilterMenuItemStyle", new Command(Filter)),
                    new MenuItemModel(Resources.MENU_ITEM_COPY, "VectorCopyMenuItemStyle", parentVM.CopyCommand,Resources.MENU_ITEM_COPY_SHORTCUT)
                };
            }
        }
        public void Filter(object sender)
        {
            parentVM.FilterSelectedEntries();
        }
    
        public override string ToString()
        {
            return Model.ToString();
        }
    }
}
