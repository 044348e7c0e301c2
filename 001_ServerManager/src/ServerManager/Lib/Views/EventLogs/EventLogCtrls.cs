/*
 * Defines what an event-log view offers for search: finding the next matching entry or every
 * matching entry against a filter in either direction, clearing marks, and reaching its list
 * control. The reader variant adds status reporting and a window handle through IWin32Window.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


using BinaryComponents.SuperList;

using ServerManager.Lib.Logging;


//--------------------------------------------------------------


namespace ServerManager.Lib.Views.EventLogs
    {
//! ===============================================================
//! IEventLogCtrl Interface
//! ===============================================================
//  Implement this interface for views with control bars


    /// <summary></summary>
    public interface IEventLogCtrl
       {
        void           Find(FindEventLogEntryForm findForm, bool searchUp, Filter filter);
        void           FindAll(FindEventLogEntryForm findForm, bool searchUp, Filter filter);
        void           ClearMarks();

        ListControl    ListControl       { get; }
        }


    /// <summary></summary>
    public interface IEventLogReaderCtrl : IEventLogCtrl, IWin32Window
       {
        void           Status(Priority pri, String msg);
        void           UpdateStatus(String msg);
        /// <summary>
        /// Overload resolution picks one of the two ReadStatus methods at compile time from the
        /// argument's type, so each kind of read output reaches its own handler.
        /// </summary>
        void           ReadStatus(EventLogOutputData d);
        void           ReadStatus(EventLogOutputMaxRowData d);
       }
    }
