using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using ActiproSoftware.UIStudio.Dock;
using ServerManager.Lib;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Views.EventLogs;
using ServerManager.Lib.Views.Syslogs;
using ServerManager.Lib.Views.TextLogs;

namespace ServerManager.Forms
{
    /// <summary>
    /// The main form's fields, construction, start-up and the window bookkeeping of IMainForm:
    /// documents and tool windows are kept by key in the dock manager, menu links are made from
    /// the bar manager's commands by their full name ("Edit.Copy").
    /// </summary>
    public partial class MainForm
    {
        #region Fields

        private System.ComponentModel.IContainer components;
        private BarManager barManager;
        private DockManager dockManager;
        private BarDockArea barDockArea1;
        private BarDockArea barDockArea2;
        private BarDockArea barDockArea3;
        private BarDockArea barDockArea4;
        private ToolWindowContainer toolWindowContainer1;
        private ToolWindow twObjectExplorer;
        private CBTreeView tvw;
        private ImageList imgTvwNav;

        private readonly Dictionary<uint, IpcServerTreeNode> ipcServerTreeNodes = new Dictionary<uint, IpcServerTreeNode>();
        private readonly List<DetachedForm> detachedForms = new List<DetachedForm>();
        private BaseTreeNode dragDropSource;
        private BaseTreeNode dragDropTarget;
        private static FindObjectForm findObjectForm;
        private EventLogEntryForm eventLogEntryForm;
        private FindEventLogEntryForm findEventLogEntryForm;
        private SyslogEntryForm syslogEntryForm;
        private FindSyslogEntryForm findSyslogEntryForm;
        private FindTextLogEntryForm findTextLogEntryForm;

        private const int SC_CLOSE = 0xF060;

        [DllImport("user32.dll")]
        private static extern int FindWindow(string className, string windowName);

        [DllImport("user32.dll")]
        private static extern int SendMessage(int hWnd, int msg, int wParam, int lParam);

        #endregion

        #region Construction and start-up

        public MainForm()
        {
            this.InitializeComponent();
            MainFormHelper.IMainForm = this;
            this.tvw.TreeViewNodeSorter = new MyTreeViewNodeSorter();
            this.AddDragTypes();
            if (findObjectForm == null) findObjectForm = new FindObjectForm();
        }

        /// <summary>
        /// The source/target pairs whose drop the target's own Link/Move handles; the tree starts
        /// no drag without them. A target type also takes its root (Hosts onto HostGroupTreeNode).
        /// </summary>
        private void AddDragTypes()
        {
            Type[][] pairs =
            {
                new[] { typeof(HostTreeNode), typeof(HostGroupTreeNode) },
                new[] { typeof(HostTreeNode), typeof(TemplateTreeNode) },
                new[] { typeof(HostTreeNode), typeof(ReportGroupTreeNode) },
                new[] { typeof(HostTreeNode), typeof(ReportTreeNode) },
                new[] { typeof(HostGroupTreeNode), typeof(HostGroupTreeNode) },
                new[] { typeof(HostGroupTreeNode), typeof(TemplateTreeNode) },
                new[] { typeof(HostGroupTreeNode), typeof(ReportGroupTreeNode) },
                new[] { typeof(HostGroupTreeNode), typeof(ReportTreeNode) },
                new[] { typeof(TemplateTreeNode), typeof(TemplateGroupTreeNode) },
                new[] { typeof(TemplateTreeNode), typeof(HostGroupTreeNode) },
                new[] { typeof(TemplateTreeNode), typeof(HostTreeNode) },
                new[] { typeof(TemplateGroupTreeNode), typeof(TemplateGroupTreeNode) },
                new[] { typeof(TemplateGroupTreeNode), typeof(HostGroupTreeNode) },
                new[] { typeof(TemplateGroupTreeNode), typeof(HostTreeNode) },
                new[] { typeof(ReportTreeNode), typeof(ReportGroupTreeNode) },
                new[] { typeof(ReportTreeNode), typeof(HostGroupTreeNode) },
                new[] { typeof(ReportTreeNode), typeof(HostTreeNode) },
                new[] { typeof(ReportGroupTreeNode), typeof(ReportGroupTreeNode) },
                new[] { typeof(ReportGroupTreeNode), typeof(HostGroupTreeNode) },
                new[] { typeof(ReportGroupTreeNode), typeof(HostTreeNode) },
                new[] { typeof(MonitorTreeNode), typeof(MonitorGroupTreeNode) },
                new[] { typeof(DiskMonitorTreeNode), typeof(MonitorGroupTreeNode) },
                new[] { typeof(DirectoryMonitorTreeNode), typeof(MonitorGroupTreeNode) },
                new[] { typeof(EventLogMonitorTreeNode), typeof(MonitorGroupTreeNode) },
                new[] { typeof(TextLogMonitorTreeNode), typeof(MonitorGroupTreeNode) },
                new[] { typeof(BaseFileMonitorTreeNode), typeof(MonitorGroupTreeNode) },
                new[] { typeof(SyslogMonitorTreeNode), typeof(MonitorGroupTreeNode) },
                new[] { typeof(MonitorGroupTreeNode), typeof(MonitorGroupTreeNode) },
                new[] { typeof(ActionTreeNode), typeof(ActionGroupTreeNode) },
                new[] { typeof(ActionGroupTreeNode), typeof(ActionGroupTreeNode) },
                new[] { typeof(FilterTreeNode), typeof(FilterGroupTreeNode) },
                new[] { typeof(FilterGroupTreeNode), typeof(FilterGroupTreeNode) },
                new[] { typeof(ScheduleTreeNode), typeof(ScheduleGroupTreeNode) },
                new[] { typeof(ScheduleGroupTreeNode), typeof(ScheduleGroupTreeNode) },
                new[] { typeof(AutoConfigTreeNode), typeof(AutoConfigGroupTreeNode) },
                new[] { typeof(AutoConfigGroupTreeNode), typeof(AutoConfigGroupTreeNode) },
            };
            foreach (Type[] pair in pairs)
            {
                this.tvw.AddDragType(pair[0], pair[1]);
            }
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            try
            {
                this.ShowLicenseMenuItems(true);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// The tree is filled once the form is on screen, so connecting to a server does not
        /// hold up the first paint.
        /// </summary>
        private void MainForm_Shown(object sender, EventArgs e)
        {
            try
            {
                this.PopulateTreeView();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        #endregion

        #region IMainForm: menus

        public BarManager BarManager { get { return this.barManager; } }

        public BarCommandLink GetBarButtonLink(string key)
        {
            return new BarButtonLink((BarButtonCommand)this.barManager.Commands[key]);
        }

        public BarCommandLink GetBeginBarButtonLink(string key)
        {
            BarCommandLink link = this.GetBarButtonLink(key);
            link.BeginAGroup = true;
            return link;
        }

        public BarPopupButtonLink GetBarPopupButtonLink(string key)
        {
            return new BarPopupButtonLink((BarPopupButtonCommand)this.barManager.Commands[key]);
        }

        public BarPopupButtonLink GetBeginBarPopupButtonLink(string key)
        {
            BarPopupButtonLink link = this.GetBarPopupButtonLink(key);
            link.BeginAGroup = true;
            return link;
        }

        /// <summary>
        /// Shows the links as the tree's context menu at the mouse position.
        /// </summary>
        public void ShowPopup(List<BarCommandLink> cmds)
        {
            PopupMenu popup = this.barManager.PopupMenus["Tree Popup"];
            if (popup == null)
            {
                popup = new PopupMenu("Tree Popup");
                this.barManager.PopupMenus.Add(popup);
            }
            popup.CommandLinks.Clear();
            popup.CommandLinks.AddRange(cmds.ToArray());
            popup.Show(this, Control.MousePosition);
        }

        public void ShowLicenseMenuItems(bool show)
        {
            BarCommand command = this.barManager.Commands["Help.UpgradeLicense"];
            if (command != null) command.Visible = show;
        }

        #endregion

        #region IMainForm: documents and tool windows

        public BaseDocumentViewCtrl GetDocumentView(string key, bool activate)
        {
            TabbedMdiWindow window = this.dockManager.DocumentWindows[key];
            if (window == null) return null;
            if (activate) window.Activate();
            return window.Controls.Count > 0 ? window.Controls[0] as BaseDocumentViewCtrl : null;
        }

        public void AddDocumentView(string key, string title, Image image, BaseDocumentViewCtrl ctrl)
        {
            this.AddDocumentView(key, title, image, ctrl, true);
        }

        public void AddDocumentView(string key, string title, Image image, BaseDocumentViewCtrl ctrl, bool activate)
        {
            ctrl.Dock = DockStyle.Fill;
            DocumentWindow window = new DocumentWindow(this.dockManager, key, title, image, ctrl);
            if (activate) window.Activate();
        }

        public void CloseDocumentView(string key)
        {
            TabbedMdiWindow window = this.dockManager.DocumentWindows[key];
            if (window != null) window.Close();
        }

        public void DetachedFormClosed(DetachedForm frm)
        {
            this.detachedForms.Remove(frm);
        }

        public BaseToolWindowCtrl GetToolWindow(string key, bool activate)
        {
            TabbedMdiWindow window = this.dockManager.ToolWindows[key];
            if (window == null) return null;
            if (activate) window.Activate();
            return window.Controls.Count > 0 ? window.Controls[0] as BaseToolWindowCtrl : null;
        }

        public void AddToolWindow(string key, string title, Image image, BaseToolWindowCtrl ctrl)
        {
            ToolWindow window = new ToolWindow(this.dockManager, key, title);
            window.Image = image;
            ctrl.ToolWindow = window;
            ctrl.Dock = DockStyle.Fill;
            window.Controls.Add(ctrl);
            ctrl.Show(this.dockManager, window);
            window.Activate();
        }

        public void CloseToolWindow(string key)
        {
            TabbedMdiWindow window = this.dockManager.ToolWindows[key];
            if (window != null) window.Close();
        }

        /// <summary>
        /// Closes the windows, docked or detached, whose views show the service using these dats (its
        /// IpcServerTreeNode calls this when it disconnects or goes).
        /// </summary>
        public void CloseAllReferences(Dats dats)
        {
            List<TabbedMdiWindow> windows = new List<TabbedMdiWindow>();
            windows.AddRange((TabbedMdiWindow[])this.dockManager.DocumentWindows.ToArray(typeof(TabbedMdiWindow)));
            windows.AddRange((TabbedMdiWindow[])this.dockManager.ToolWindows.ToArray(typeof(TabbedMdiWindow)));
            foreach (TabbedMdiWindow window in windows)
            {
                BaseDetachableCtrl view = window.Controls.Count > 0 ? window.Controls[0] as BaseDetachableCtrl : null;
                if (view != null && view.Dats == dats) window.Close();
            }
            foreach (DetachedForm form in this.detachedForms.ToArray())
            {
                if (form.Dats != dats) continue;
                form.Close();
                this.detachedForms.Remove(form);
            }
        }

        public ImageList TreeViewImageList { get { return this.imgTvwNav; } }

        public CBForm ApplicationMainForm { get { return this; } }

        #endregion

        #region IMainForm: log entry forms (one of each, made when first asked for)

        public EventLogEntryForm EventLogEntryForm
        {
            get { return this.eventLogEntryForm ?? (this.eventLogEntryForm = new EventLogEntryForm()); }
        }

        public FindEventLogEntryForm FindEventLogEntryForm
        {
            get { return this.findEventLogEntryForm ?? (this.findEventLogEntryForm = new FindEventLogEntryForm()); }
        }

        public SyslogEntryForm SyslogEntryForm
        {
            get { return this.syslogEntryForm ?? (this.syslogEntryForm = new SyslogEntryForm()); }
        }

        public FindSyslogEntryForm FindSyslogEntryForm
        {
            get { return this.findSyslogEntryForm ?? (this.findSyslogEntryForm = new FindSyslogEntryForm()); }
        }

        public FindTextLogEntryForm FindTextLogEntryForm
        {
            get { return this.findTextLogEntryForm ?? (this.findTextLogEntryForm = new FindTextLogEntryForm()); }
        }

        #endregion
    }
}
