/*
 * Sets the contract for syslog views: find the next matching entry or all matching entries under a
 * filter, searching up or down, clear marks, and expose the list control. The reader interface
 * adds status messages, with or without a priority, two ReadStatus overloads chosen by argument
 * type, and a window handle through IWin32Window.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


using BinaryComponents.SuperList;

using ServerManager.Lib.Logging;


//--------------------------------------------------------------


namespace ServerManager.Lib.Views.Syslogs
    {
//! ===============================================================
//! ISyslogCtrl Interface
//! ===============================================================
//  Implement this interface for views with control bars


    /// <summary></summary>
    public interface ISyslogCtrl
        {
        void Find(FindSyslogEntryForm findForm, bool searchUp, Filter filter);
        void FindAll(FindSyslogEntryForm findForm, bool searchUp, Filter filter);
        void ClearMarks();

        ListControl      ListControl        { get; }
        }


    /// <summary></summary>
    public interface ISyslogReaderCtrl : ISyslogCtrl, IWin32Window
       {
        void Status(Priority pri, String msg);
        void UpdateStatus(String msg);
        void ReadStatus(SyslogOutputData d);
        void ReadStatus(SyslogOutputMaxRowData d);
        }
    }
