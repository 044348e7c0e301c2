/*
 * Contract for the application's main window, reached through one static slot. It covers toolbar
 * command links, document views and tool windows named by string keys, switches for the copy,
 * paste and delete shortcuts, cursor changes, menu refresh for each product area, syncing of
 * report and monitor views, and the shared log-entry and find forms. Callers reach it through
 * MainFormHelper.IMainForm.
 */
using System;
using System.Collections.Generic;
using ActiproSoftware.UIStudio.Bar;
using ServerManager.Lib.Forms;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Reports;

namespace ServerManager.Lib
{
  public interface IMainForm
  {
    BarManager BarManager { get; }
    BarCommandLink GetBarButtonLink(string key);
    BarCommandLink GetBeginBarButtonLink(string key);
    BarPopupButtonLink GetBarPopupButtonLink(string key);
    BarPopupButtonLink GetBeginBarPopupButtonLink(string key);
    void ShowPopup(List<BarCommandLink> cmds);
    /// <summary>
    /// The same key string names a view in AddDocumentView, GetDocumentView and CloseDocumentView;
    /// tool windows follow the same pattern with their own methods.
    /// </summary>
    BaseDocumentViewCtrl GetDocumentView(string key, bool activate);
    void AddDocumentView(string key, string title, Image image, BaseDocumentViewCtrl ctrl, bool activate);
    /// <summary>
    /// Overload without the activate flag.
    /// </summary>
    void AddDocumentView(string key, string title, Image image, BaseDocumentViewCtrl ctrl);
    void CloseDocumentView(string key);
    void DetachedFormClosed(DetachedForm frm);
    BaseToolWindowCtrl GetToolWindow(string key, bool activate);
    void AddToolWindow(string key, string title, Image image, BaseToolWindowCtrl ctrl);
    void CloseToolWindow(string key);
    void CloseAllReferences(Dats dats);
    ImageList TreeViewImageList { get; }
    void EnableCopyKeyboardShortCut(bool enable);
    void EnablePasteKeyboardShortCut(bool enable);
    void EnableDeleteKeyboardShortCut(bool enable);
    void SetDisconnectServiceButton();
    void IpcServerConnectFailed(IpcServerCfg cfg, Exception ex);
    bool SetWaitCursor();
    void SetDefaultCursor();
    CBForm ApplicationMainForm { get; }
    void SynchronizeReportViews();
    void NotifyReportCfgUpdated(ReportCfg cfg);
    void SynchronizeMonitorViews();
    bool ChangeServiceLogon();
    void OnFiltersDatUpdated();
    void OnReportsDatUpdated();
    ServerManager.Lib.Views.EventLogs.EventLogEntryForm EventLogEntryForm { get; }
    ServerManager.Lib.Views.EventLogs.FindEventLogEntryForm FindEventLogEntryForm { get; }
    ServerManager.Lib.Views.Syslogs.SyslogEntryForm SyslogEntryForm { get; }
    ServerManager.Lib.Views.Syslogs.FindSyslogEntryForm FindSyslogEntryForm { get; }
    ServerManager.Lib.Views.TextLogs.FindTextLogEntryForm FindTextLogEntryForm { get; }
    /// <summary>
    /// Takes a flag that selects whether an unsupported file extension throws.
    /// </summary>
    bool Open(string fileName, bool throwOnUnsupportedExtension);
    void RefreshIsmMenuItems(bool isLocal);
    void RefreshDmMenuItems(bool isLocal);
    void RefreshLmMenuItems(bool isLocal);
    void ShowLicenseMenuItems(bool show);
    void FindNext();
    void SortTree(TreeNode tn);
  }

  public static class MainFormHelper
  {
    /// <summary>
    /// A single public static field shared by every caller; it holds null until something assigns
    /// it, so reading through it before then throws.
    /// </summary>
    public static IMainForm IMainForm;
  }

}
