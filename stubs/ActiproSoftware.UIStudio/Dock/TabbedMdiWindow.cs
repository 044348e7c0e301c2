// Stand-in for ActiproSoftware UIStudio Dock (tabbed MDI documents and tool windows), which no package registry
// serves here. Documents show as real tabs filling the host; tool windows as panels docked to the host's edges.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ActiproSoftware.UIStudio.Dock
{
    public enum TabbedMdiWindowCloseReason { UserClosing, ParentClosing, ApplicationClosing, EnvironmentClosing, CloseAll, CloseAllButThis, Programmatic }
    public enum ToolWindowState { Docked, AutoHidden, Floating, TabbedDocument, Tabbed = TabbedDocument }
    public enum DocumentMdiStyle { Standard, TabbedMdi }
    public enum DockObjectType { DockingStrip, ToolWindow, ToolWindowContainer, TabbedMdiContainer }
    public enum DockOperationType { None, Left, Top, Right, Bottom, LeftSpan, TopSpan, RightSpan, BottomSpan, Fill }

    public delegate void TabbedMdiWindowEventHandler(object sender, TabbedMdiWindowEventArgs e);
    public delegate void TabbedMdiWindowClosingEventHandler(object sender, TabbedMdiWindowClosingEventArgs e);

    public class TabbedMdiWindowEventArgs : EventArgs
    {
        public TabbedMdiWindowEventArgs(TabbedMdiWindow window) { this.TabbedMdiWindow = window; }
        public TabbedMdiWindow TabbedMdiWindow { get; private set; }
    }

    public class TabbedMdiWindowClosingEventArgs : CancelEventArgs
    {
        public TabbedMdiWindowClosingEventArgs(TabbedMdiWindow window, TabbedMdiWindowCloseReason reason)
        {
            this.TabbedMdiWindow = window;
            this.Reason = reason;
        }
        public TabbedMdiWindow TabbedMdiWindow { get; private set; }
        public TabbedMdiWindowCloseReason Reason { get; private set; }
    }

    /// <summary>A place to dock to: an edge strip of the manager's host, or another window.</summary>
    public class DockObject
    {
        public DockObject(DockManager dockManager, DockObjectType type) { this.DockManager = dockManager; this.Type = type; }
        public DockObject(TabbedMdiWindow window) { this.Window = window; this.DockManager = window.DockManager; this.Type = DockObjectType.ToolWindow; }
        public DockManager DockManager { get; private set; }
        public DockObjectType Type { get; private set; }
        public TabbedMdiWindow Window { get; private set; }
    }

    /// <summary>A window the dock manager shows: a document tab or a tool window.</summary>
    [ToolboxItem(false)]
    public abstract class TabbedMdiWindow : Panel
    {
        private DockManager dockManager;
        private Image image;

        protected TabbedMdiWindow() { }

        public string Key { get; set; }
        public object Data { get; set; }
        public Image Image { get { return this.image; } set { this.image = value; this.OnAppearanceChanged(); } }
        public bool Active { get; set; }
        public bool IsOpen { get; internal set; }
        public DockManager DockManager
        {
            get { return this.dockManager; }
            set
            {
                if (this.dockManager == value) return;
                if (this.dockManager != null) this.dockManager.Unregister(this);
                this.dockManager = value;
                if (value != null) value.Register(this);
            }
        }
        /// <summary>The control that holds the window (its tab page or tool window container).</summary>
        public virtual Control TabbedMdiContainer { get { return this.Parent; } }

        public event TabbedMdiWindowEventHandler Closed;

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); this.OnAppearanceChanged(); }
        protected virtual void OnAppearanceChanged() { }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            if (this.dockManager != null) this.dockManager.OnWindowFocused(this);
        }

        /// <summary>Shows the window and gives it the focus.</summary>
        public void Activate() { this.Activate(true); }
        public virtual void Activate(bool focus)
        {
            if (this.dockManager != null) this.dockManager.ShowWindow(this);
            // As the library's windows are container controls, the focus goes on to the window's first control.
            if (focus && !this.SelectNextControl(null, true, true, true, false)) this.Focus();
        }

        /// <summary>Closes the window, unless a WindowClosing handler cancels.</summary>
        public bool Close() { return this.Close(TabbedMdiWindowCloseReason.Programmatic); }
        public virtual bool Close(TabbedMdiWindowCloseReason reason)
        {
            if (this.dockManager != null) return this.dockManager.CloseWindow(this, reason);
            this.OnClosed(new TabbedMdiWindowEventArgs(this));
            return true;
        }

        protected internal virtual void OnClosed(TabbedMdiWindowEventArgs e) { if (this.Closed != null) this.Closed(this, e); }
        public override string ToString() { return this.Text; }
    }

    /// <summary>A document shown as a tab in the manager's tabbed MDI area.</summary>
    public class DocumentWindow : TabbedMdiWindow
    {
        internal TabPage page;
        public DocumentWindow() { this.Dock = DockStyle.Fill; }
        public DocumentWindow(DockManager dockManager, string key, string text) : this(dockManager, key, text, null) { }
        public DocumentWindow(DockManager dockManager, string key, string text, Image image)
        {
            this.Dock = DockStyle.Fill;
            this.Key = key;
            this.Text = text;
            this.Image = image;
            this.DockManager = dockManager;
        }
        public DocumentWindow(DockManager dockManager, string key, string text, Image image, Control content)
            : this(dockManager, key, text, image)
        {
            if (content != null)
            {
                content.Dock = DockStyle.Fill;
                this.Controls.Add(content);
            }
        }
        public override Control TabbedMdiContainer { get { return this.page != null ? this.page.Parent : null; } }
        protected override void OnAppearanceChanged() { if (this.DockManager != null) this.DockManager.UpdateTab(this); }
    }

    /// <summary>A tool window, docked at an edge of the host inside a tool window container.</summary>
    public class ToolWindow : TabbedMdiWindow
    {
        private Size dockedSize = new Size(200, 200);
        private ToolWindowState state = ToolWindowState.Docked;
        internal Form floatingForm;

        public ToolWindow() { }
        public ToolWindow(DockManager dockManager, string key, string text) { this.Key = key; this.Text = text; this.DockManager = dockManager; }

        public ToolWindowContainer ToolWindowContainer { get { return this.Parent as ToolWindowContainer; } }
        public ToolWindowContainer AutoHideContainer { get { return this.state == ToolWindowState.AutoHidden ? this.ToolWindowContainer : null; } }
        public Point FloatingLocation { get; set; }
        public Size FloatingSize { get; set; }

        public Size DockedSize
        {
            get { return this.dockedSize; }
            set
            {
                this.dockedSize = value;
                ToolWindowContainer c = this.ToolWindowContainer;
                if (c != null) c.ApplyDockedSize(value);
            }
        }

        public ToolWindowState State
        {
            get { return this.state; }
            set
            {
                if (value == ToolWindowState.Floating) { this.Float(); return; }
                if (this.state == ToolWindowState.Floating) this.Redock();
                this.state = value;
                ToolWindowContainer c = this.ToolWindowContainer;
                if (c != null) c.SetCollapsed(value == ToolWindowState.AutoHidden);
            }
        }

        /// <summary>Docks the window's container to the edge the operation names.</summary>
        public void DockTo(DockObject target, DockOperationType type)
        {
            if (this.state == ToolWindowState.Floating) this.Redock();
            ToolWindowContainer c = this.ToolWindowContainer;
            if (target != null && target.Type != DockObjectType.DockingStrip && target.Window is ToolWindow)
            {
                ToolWindowContainer other = ((ToolWindow)target.Window).ToolWindowContainer;
                if (other != null && other != c) { other.Controls.Add(this); other.SelectWindow(this); }
                this.state = ToolWindowState.Docked;
                return;
            }
            if (c == null)
            {
                DockManager m = this.DockManager ?? (target != null ? target.DockManager : null);
                if (m == null || m.HostContainerControl == null) return;
                c = new ToolWindowContainer();
                c.DockManager = m;
                m.HostContainerControl.Controls.Add(c);
                c.Controls.Add(this);
            }
            switch (type)
            {
                case DockOperationType.Left: case DockOperationType.LeftSpan: c.Dock = DockStyle.Left; break;
                case DockOperationType.Right: case DockOperationType.RightSpan: c.Dock = DockStyle.Right; break;
                case DockOperationType.Top: case DockOperationType.TopSpan: c.Dock = DockStyle.Top; break;
                case DockOperationType.Bottom: case DockOperationType.BottomSpan: c.Dock = DockStyle.Bottom; break;
                case DockOperationType.Fill: c.Dock = DockStyle.Fill; break;
            }
            // A spanning dock runs the full edge: it goes behind the other docked controls in z-order.
            bool span = type == DockOperationType.LeftSpan || type == DockOperationType.RightSpan ||
                        type == DockOperationType.TopSpan || type == DockOperationType.BottomSpan;
            if (span) c.SendToBack(); else if (this.DockManager != null) this.DockManager.KeepDocumentsInFront();
            c.ApplyDockedSize(this.dockedSize);
            this.state = ToolWindowState.Docked;
            c.SetCollapsed(false);
        }

        /// <summary>Collapses the container to its title bar; a click on the title opens it again.</summary>
        public void AutoHide() { this.State = ToolWindowState.AutoHidden; }

        private void Float()
        {
            if (this.state == ToolWindowState.Floating) return;
            ToolWindowContainer c = this.ToolWindowContainer;
            Form owner = c != null ? c.FindForm() : null;
            this.floatingForm = new Form
            {
                Text = this.Text,
                FormBorderStyle = FormBorderStyle.SizableToolWindow,
                StartPosition = FormStartPosition.Manual,
                ShowInTaskbar = false,
                Location = this.FloatingLocation,
                Size = this.FloatingSize.IsEmpty ? this.dockedSize : this.FloatingSize,
            };
            this.floatingForm.Tag = c;
            this.state = ToolWindowState.Floating;
            this.Dock = DockStyle.Fill;
            this.floatingForm.Controls.Add(this);
            if (c != null) c.WindowRemoved();
            this.floatingForm.LocationChanged += delegate { this.FloatingLocation = this.floatingForm.Location; };
            this.floatingForm.SizeChanged += delegate { this.FloatingSize = this.floatingForm.Size; };
            this.floatingForm.FormClosing += (s, e) =>
            {
                if (e.CloseReason != CloseReason.UserClosing || this.state != ToolWindowState.Floating) return;
                e.Cancel = true;
                this.Close(TabbedMdiWindowCloseReason.UserClosing);
            };
            if (owner != null) this.floatingForm.Show(owner); else this.floatingForm.Show();
        }

        private void Redock()
        {
            Form f = this.floatingForm;
            this.floatingForm = null;
            this.state = ToolWindowState.Docked;
            ToolWindowContainer c = f != null ? f.Tag as ToolWindowContainer : null;
            if (c != null && !c.IsDisposed) { c.Controls.Add(this); c.SelectWindow(this); }
            if (f != null) f.Dispose();
        }

        internal void KeepDockedSize(Size size) { this.dockedSize = size; }
        internal void HideFloating() { if (this.floatingForm != null) this.floatingForm.Hide(); }
        internal void ShowFloating() { if (this.floatingForm != null) this.floatingForm.Show(); }
        protected override void OnAppearanceChanged()
        {
            ToolWindowContainer c = this.ToolWindowContainer;
            if (c != null) c.UpdateCaption();
            if (this.floatingForm != null) this.floatingForm.Text = this.Text;
        }
    }

    /// <summary>Holds tool windows docked at one edge: a title bar with a close button, one window shown at a time,
    /// and buttons to switch between them when it holds more than one.</summary>
    public class ToolWindowContainer : Panel
    {
        private readonly Panel caption = new Panel();
        private readonly Label title = new Label();
        private readonly Button closeButton = new Button();
        private readonly ToolStrip tabs = new ToolStrip();
        private readonly Splitter splitter = new Splitter();
        private ToolWindow selected;
        private bool collapsed;
        private Size expandedSize;

        public ToolWindowContainer()
        {
            this.caption.Dock = DockStyle.Top;
            this.caption.Height = 20;
            this.caption.BackColor = SystemColors.ActiveCaption;
            this.title.Dock = DockStyle.Fill;
            this.title.ForeColor = SystemColors.ActiveCaptionText;
            this.title.TextAlign = ContentAlignment.MiddleLeft;
            this.title.Click += delegate { if (this.collapsed && this.selected != null) this.selected.State = ToolWindowState.Docked; };
            this.closeButton.Dock = DockStyle.Right;
            this.closeButton.Width = 20;
            this.closeButton.Text = "x";
            this.closeButton.FlatStyle = FlatStyle.Flat;
            this.closeButton.TabStop = false;
            this.closeButton.Click += delegate { if (this.selected != null) this.selected.Close(TabbedMdiWindowCloseReason.UserClosing); };
            this.caption.Controls.Add(this.title);
            this.caption.Controls.Add(this.closeButton);
            this.tabs.Dock = DockStyle.Bottom;
            this.tabs.GripStyle = ToolStripGripStyle.Hidden;
            this.tabs.Visible = false;
            base.Controls.Add(this.caption);
            base.Controls.Add(this.tabs);
        }

        public DockManager DockManager { get; set; }
        /// <summary>The edge of the host the container is docked to.</summary>
        public DockStyle RootDock { get { return this.Dock; } }

        /// <summary>The tool windows the container holds.</summary>
        public ToolWindow[] ToolWindows
        {
            get
            {
                System.Collections.Generic.List<ToolWindow> l = new System.Collections.Generic.List<ToolWindow>();
                foreach (Control c in this.Controls) if (c is ToolWindow) l.Add((ToolWindow)c);
                return l.ToArray();
            }
        }
        public ToolWindow SelectedToolWindow { get { return this.selected; } }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            ToolWindow tw = e.Control as ToolWindow;
            if (tw == null) return;
            tw.Dock = DockStyle.Fill;
            tw.BringToFront();
            if (tw.DockManager == null && this.DockManager != null) tw.DockManager = this.DockManager;
            if (this.selected == null || !this.selected.Visible) this.SelectWindow(tw);
            else tw.Visible = false;
            this.UpdateTabs();
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            if (e.Control is ToolWindow) this.WindowRemoved();
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            this.AttachSplitter();
        }

        protected override void OnDockChanged(EventArgs e)
        {
            base.OnDockChanged(e);
            this.AttachSplitter();
        }

        /// <summary>A splitter beside the container lets the user resize it.</summary>
        private void AttachSplitter()
        {
            Control p = this.Parent;
            if (p == null || this.Dock == DockStyle.Fill || this.Dock == DockStyle.None) { if (this.splitter.Parent != null) this.splitter.Parent.Controls.Remove(this.splitter); return; }
            this.splitter.Dock = this.Dock;
            if (this.splitter.Parent != p) p.Controls.Add(this.splitter);
            p.Controls.SetChildIndex(this.splitter, p.Controls.GetChildIndex(this));
            this.splitter.Visible = this.Visible && !this.collapsed;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            this.splitter.Visible = this.Visible && !this.collapsed;
        }

        internal void WindowRemoved()
        {
            ToolWindow[] left = this.ToolWindows;
            if (this.selected != null && Array.IndexOf(left, this.selected) < 0) this.selected = null;
            ToolWindow next = null;
            foreach (ToolWindow tw in left) if (tw.IsOpen) { next = tw; break; }
            if (next != null) this.SelectWindow(next);
            else { this.selected = null; this.Visible = false; }
            this.UpdateTabs();
        }

        internal void SelectWindow(ToolWindow tw)
        {
            this.selected = tw;
            foreach (ToolWindow w in this.ToolWindows) w.Visible = w == tw;
            this.Visible = true;
            this.splitter.Visible = !this.collapsed;
            this.UpdateCaption();
            this.UpdateTabs();
        }

        /// <summary>Shows the window after it was closed.</summary>
        internal void ReopenWindow(ToolWindow tw)
        {
            tw.IsOpen = true;
            this.SelectWindow(tw);
        }

        /// <summary>Takes a closed window out of view; the container hides when none is left open.</summary>
        internal void CloseWindow(ToolWindow tw)
        {
            tw.IsOpen = false;
            tw.Visible = false;
            ToolWindow next = null;
            foreach (ToolWindow w in this.ToolWindows) if (w.IsOpen) { next = w; break; }
            if (next != null) this.SelectWindow(next);
            else { this.selected = null; this.Visible = false; this.splitter.Visible = false; }
            this.UpdateTabs();
        }

        internal void UpdateCaption()
        {
            this.title.Text = this.selected != null ? this.selected.Text : string.Empty;
            foreach (ToolStripItem i in this.tabs.Items) i.Text = ((Control)i.Tag).Text;
        }

        private void UpdateTabs()
        {
            this.tabs.Items.Clear();
            int open = 0;
            foreach (ToolWindow tw in this.ToolWindows)
            {
                if (!tw.IsOpen) continue;
                open++;
                ToolWindow w = tw;
                ToolStripButton b = new ToolStripButton(tw.Text, tw.Image);
                b.Tag = tw;
                b.Checked = tw == this.selected;
                b.Click += delegate { w.Activate(); };
                this.tabs.Items.Add(b);
            }
            this.tabs.Visible = open > 1 && !this.collapsed;
        }

        internal void ApplyDockedSize(Size size)
        {
            if (this.collapsed) { this.expandedSize = size; return; }
            if (this.Dock == DockStyle.Left || this.Dock == DockStyle.Right) this.Width = size.Width;
            else if (this.Dock == DockStyle.Top || this.Dock == DockStyle.Bottom) this.Height = size.Height;
        }

        /// <summary>Auto-hide: only the title bar stays, on the container's edge.</summary>
        internal void SetCollapsed(bool value)
        {
            if (this.collapsed == value) return;
            if (value)
            {
                this.expandedSize = this.Size;
                this.collapsed = true;
                if (this.Dock == DockStyle.Left || this.Dock == DockStyle.Right) this.Width = this.caption.Height + 4;
                else this.Height = this.caption.Height;
            }
            else
            {
                this.collapsed = false;
                this.Size = this.expandedSize;
            }
            foreach (ToolWindow w in this.ToolWindows) w.Visible = !value && w == this.selected;
            this.splitter.Visible = !value && this.Visible;
            this.UpdateTabs();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // The user's resizing is kept as the selected window's docked size.
            if (!this.collapsed && this.selected != null && this.Visible)
            {
                Size s = this.Size;
                Size d = this.selected.DockedSize;
                if (this.Dock == DockStyle.Left || this.Dock == DockStyle.Right) d.Width = s.Width; else d.Height = s.Height;
                this.selected.KeepDockedSize(d);
            }
        }
    }
}
