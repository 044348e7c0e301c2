/*
 * Sets the contract for text-log views: find the next matching entry or all matching entries under
 * a filter, searching up or down, and clear marks. Unlike the event-log and syslog contracts, it
 * has no ListControl property. The reader interface adds status messages, a ReadStatus overload
 * for each output type, and IWin32Window.
 */
using System;
using System.Windows.Forms;

using BinaryComponents.SuperList;

using ServerManager.Lib.Logging;




//--------------------------------------------------------------


//! ===============================================================
//! Interface
//! ===============================================================
namespace ServerManager.Lib.Views.TextLogs
    {
//  Implement this interface for views with control bars
    /// <summary></summary>
    public interface ITextLogCtrl
       {
        void Find(FindTextLogEntryForm findForm, bool searchUp, Filter filter);
        void FindAll(FindTextLogEntryForm findForm, bool searchUp, Filter filter);
        void ClearMarks();
        }


    /// <summary></summary>
    public interface ITextLogReaderCtrl : ITextLogCtrl, IWin32Window
       {
        void Status(Priority pri, String msg);
        void UpdateStatus(String msg);
        void ReadStatus(TextLogOutputData d);
        void ReadStatus(TextLogOutputMaxRowData d);
       }
    }
