// Stand-in for ActiproSoftware UIStudio Dock's DockManager, which no package registry serves here. It keeps the
// host's documents (tabs of a real TabControl filling the host) and tool windows (docked panels), raises the
// focus, selection and closing events, and saves/loads the tool windows' layout as XML.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace ActiproSoftware.UIStudio.Dock
{
    /// <summary>A list of windows that can also be copied to a typed array.</summary>
    public class TabbedMdiWindowList : CollectionBase
    {
        public TabbedMdiWindow this[int index] { get { return (TabbedMdiWindow)this.List[index]; } }
        public TabbedMdiWindow this[string key]
        {
            get
            {
                foreach (TabbedMdiWindow w in this.List) if (w.Key == key) return w;
                return null;
            }
        }
        internal void Add(TabbedMdiWindow w) { if (!this.List.Contains(w)) this.List.Add(w); }
        internal void Remove(TabbedMdiWindow w) { if (this.List.Contains(w)) this.List.Remove(w); }
        public bool Contains(TabbedMdiWindow w) { return this.List.Contains(w); }
        public Array ToArray(Type elementType)
        {
            Array a = Array.CreateInstance(elementType, this.Count);
            this.List.CopyTo(a, 0);
            return a;
        }
    }

    public class DockManager : Component, ISupportInitialize
    {
        private Control host;
        private TabControl tabs;
        private Form hostForm;
        private DocumentWindow selectedDocument;
        private TabbedMdiWindow focusedWindow;
        private bool closingAll;
        private bool addingTab;

        public DockManager()
        {
            this.DocumentWindows = new TabbedMdiWindowList();
            this.ToolWindows = new TabbedMdiWindowList();
            this.DocumentMdiStyle = DocumentMdiStyle.TabbedMdi;
            this.TabbedMdiTabImagesVisible = true;
        }
        public DockManager(IContainer container) : this() { if (container != null) container.Add(this); }

        public TabbedMdiWindowList DocumentWindows { get; private set; }
        public TabbedMdiWindowList ToolWindows { get; private set; }
        public DocumentMdiStyle DocumentMdiStyle { get; set; }
        public DockRenderer DockRenderer { get; set; }
        public ActiproSoftware.UIStudio.TabStrip.TabStripRenderer TabbedMdiContainerTabStripRenderer { get; set; }
        public ActiproSoftware.UIStudio.TabStrip.TabStripRenderer ToolWindowContainerTabStripRenderer { get; set; }
        public int TabbedMdiMaximumTabExtent { get; set; }
        public bool TabbedMdiTabImagesVisible { get; set; }
        public int AutoHideShowSteps { get; set; }
        public int AutoHideHideSteps { get; set; }
        public ImageList ImageList { get; set; }

        public DocumentWindow SelectedDocument { get { return this.selectedDocument; } }

        /// <summary>The tool window that last took the focus, while it still holds it.</summary>
        public ToolWindow FocusedToolWindow
        {
            get
            {
                ToolWindow tw = this.focusedWindow as ToolWindow;
                return tw != null && tw.ContainsFocus ? tw : null;
            }
        }

        /// <summary>The area the documents fill (the host's client area when no document is open).</summary>
        public Control TabbedMdiRootContainer { get { return (Control)this.tabs ?? this.host; } }

        public Control HostContainerControl
        {
            get { return this.host; }
            set
            {
                if (this.host != null) { this.host.ParentChanged -= this.Host_ParentChanged; this.host.HandleCreated -= this.Host_ParentChanged; }
                this.host = value;
                if (value != null) { value.ParentChanged += this.Host_ParentChanged; value.HandleCreated += this.Host_ParentChanged; }
                this.HookForm();
            }
        }

        public event TabbedMdiWindowEventHandler SelectedDocumentChanged;
        public event TabbedMdiWindowEventHandler WindowFocused;
        public event TabbedMdiWindowEventHandler WindowClosed;
        public event TabbedMdiWindowClosingEventHandler WindowClosing;

        public void BeginInit() { }
        public void EndInit() { }

        internal void Register(TabbedMdiWindow w)
        {
            if (w is DocumentWindow)
            {
                this.DocumentWindows.Add(w);
                this.AddDocumentTab((DocumentWindow)w);
            }
            else
            {
                this.ToolWindows.Add(w);
                w.IsOpen = true;
            }
        }

        internal void Unregister(TabbedMdiWindow w)
        {
            this.DocumentWindows.Remove(w);
            this.ToolWindows.Remove(w);
        }

        // ---- documents ----------------------------------------------------------------------------------

        private void EnsureTabs()
        {
            if (this.tabs != null || this.host == null) return;
            this.tabs = new TabControl();
            this.tabs.Dock = DockStyle.Fill;
            this.tabs.ShowToolTips = true;
            this.tabs.ImageList = new ImageList();
            this.tabs.SelectedIndexChanged += delegate { this.OnTabSelected(); };
            // A click on a tab activates its document; middle click, or Close on the tab's menu, closes it as the user's choice.
            this.tabs.MouseUp += (s, e) =>
            {
                DocumentWindow dw = this.DocumentAt(e.Location);
                if (dw == null) return;
                if (e.Button == MouseButtons.Middle) dw.Close(TabbedMdiWindowCloseReason.UserClosing);
                else if (e.Button == MouseButtons.Left) dw.Activate();
                else if (e.Button == MouseButtons.Right)
                {
                    ContextMenuStrip m = new ContextMenuStrip();
                    m.Items.Add("Close", null, delegate { dw.Close(TabbedMdiWindowCloseReason.UserClosing); });
                    m.Items.Add("Close All But This", null, delegate { this.CloseAllDocuments(dw, TabbedMdiWindowCloseReason.CloseAllButThis); });
                    m.Items.Add("Close All", null, delegate { this.CloseAllDocuments(null, TabbedMdiWindowCloseReason.CloseAll); });
                    m.Show(this.tabs, e.Location);
                }
            };
            this.host.Controls.Add(this.tabs);
            this.KeepDocumentsInFront();
        }

        /// <summary>The document area stays first in z-order, so it fills what the docked windows leave.</summary>
        internal void KeepDocumentsInFront() { if (this.tabs != null) this.tabs.BringToFront(); }

        private DocumentWindow DocumentAt(Point p)
        {
            for (int i = 0; i < this.tabs.TabCount; i++)
                if (this.tabs.GetTabRect(i).Contains(p)) return this.tabs.TabPages[i].Tag as DocumentWindow;
            return null;
        }

        private void AddDocumentTab(DocumentWindow dw)
        {
            this.EnsureTabs();
            if (this.tabs == null || dw.page != null) return;
            dw.IsOpen = true;
            dw.page = new TabPage();
            dw.page.Tag = dw;
            dw.Dock = DockStyle.Fill;
            dw.page.Controls.Add(dw);
            this.UpdateTab(dw);
            // The tab control selects a first page by itself; the selection events wait until the
            // document's content is in place (Activate, or the next turn of the message loop).
            this.addingTab = true;
            try { this.tabs.TabPages.Add(dw.page); }
            finally { this.addingTab = false; }
            if (this.host.IsHandleCreated) this.host.BeginInvoke((MethodInvoker)delegate { if (this.tabs != null) this.OnTabSelected(); });
        }

        internal void UpdateTab(DocumentWindow dw)
        {
            if (dw.page == null) return;
            string text = dw.Text ?? string.Empty;
            // Long titles are cut to the widest tab allowed (about 7 pixels a character).
            if (this.TabbedMdiMaximumTabExtent > 0 && text.Length * 7 > this.TabbedMdiMaximumTabExtent)
                text = text.Substring(0, Math.Max(1, this.TabbedMdiMaximumTabExtent / 7 - 3)) + "...";
            dw.page.Text = text;
            dw.page.ToolTipText = dw.Text;
            if (this.TabbedMdiTabImagesVisible && dw.Image != null && this.tabs != null)
            {
                string key = "img" + dw.Image.GetHashCode();
                if (!this.tabs.ImageList.Images.ContainsKey(key)) this.tabs.ImageList.Images.Add(key, dw.Image);
                dw.page.ImageKey = key;
            }
        }

        private void OnTabSelected()
        {
            if (this.addingTab) return;
            DocumentWindow dw = this.tabs.SelectedTab != null ? this.tabs.SelectedTab.Tag as DocumentWindow : null;
            if (dw == this.selectedDocument) return;
            this.selectedDocument = dw;
            if (this.SelectedDocumentChanged != null) this.SelectedDocumentChanged(this, new TabbedMdiWindowEventArgs(dw));
            if (dw != null) this.OnWindowFocused(dw);
        }

        internal void OnWindowFocused(TabbedMdiWindow w)
        {
            if (this.focusedWindow == w) return;
            this.focusedWindow = w;
            if (this.WindowFocused != null) this.WindowFocused(this, new TabbedMdiWindowEventArgs(w));
        }

        internal void ShowWindow(TabbedMdiWindow w)
        {
            DocumentWindow dw = w as DocumentWindow;
            if (dw != null)
            {
                if (dw.page == null) { this.DocumentWindows.Add(dw); this.AddDocumentTab(dw); }
                if (this.tabs != null && dw.page != null)
                {
                    this.tabs.SelectedTab = dw.page;
                    this.OnTabSelected();
                }
                return;
            }
            ToolWindow tw = w as ToolWindow;
            if (tw == null) return;
            if (!this.ToolWindows.Contains(tw)) this.ToolWindows.Add(tw);
            if (tw.State == ToolWindowState.Floating) { tw.IsOpen = true; tw.ShowFloating(); return; }
            ToolWindowContainer c = tw.ToolWindowContainer;
            if (c == null)
            {
                tw.DockTo(new DockObject(this, DockObjectType.DockingStrip), DockOperationType.Right);
                c = tw.ToolWindowContainer;
            }
            if (c != null)
            {
                if (tw.State == ToolWindowState.AutoHidden) tw.State = ToolWindowState.Docked;
                c.ReopenWindow(tw);
            }
            this.OnWindowFocused(tw);
        }

        /// <summary>Asks WindowClosing; unless cancelled, documents leave their tab and tool windows are hidden.</summary>
        internal bool CloseWindow(TabbedMdiWindow w, TabbedMdiWindowCloseReason reason)
        {
            TabbedMdiWindowClosingEventArgs e = new TabbedMdiWindowClosingEventArgs(w, reason);
            if (this.WindowClosing != null) this.WindowClosing(this, e);
            if (e.Cancel) return false;
            DocumentWindow dw = w as DocumentWindow;
            if (dw != null)
            {
                this.DocumentWindows.Remove(dw);
                dw.IsOpen = false;
                if (dw.page != null)
                {
                    TabPage page = dw.page;
                    dw.page = null;
                    page.Controls.Remove(dw);
                    if (this.tabs != null) this.tabs.TabPages.Remove(page);
                    page.Dispose();
                }
                if (this.selectedDocument == dw) { this.selectedDocument = null; if (this.tabs != null) this.OnTabSelected(); }
                if (this.selectedDocument == dw || (this.tabs != null && this.tabs.TabCount == 0 && this.selectedDocument == null))
                {
                    if (this.SelectedDocumentChanged != null && this.tabs != null && this.tabs.TabCount == 0)
                        this.SelectedDocumentChanged(this, new TabbedMdiWindowEventArgs(null));
                }
            }
            ToolWindow tw = w as ToolWindow;
            if (tw != null)
            {
                if (tw.State == ToolWindowState.Floating) { tw.IsOpen = false; tw.HideFloating(); }
                else if (tw.ToolWindowContainer != null) tw.ToolWindowContainer.CloseWindow(tw);
                else { tw.IsOpen = false; tw.Visible = false; }
            }
            if (this.focusedWindow == w) this.focusedWindow = null;
            w.OnClosed(new TabbedMdiWindowEventArgs(w));
            if (this.WindowClosed != null) this.WindowClosed(this, new TabbedMdiWindowEventArgs(w));
            if (dw != null) dw.Dispose();
            return true;
        }

        /// <summary>Closes the documents (all but one when given); false when one of them refused.</summary>
        public bool CloseAllDocuments(DocumentWindow except, TabbedMdiWindowCloseReason reason)
        {
            bool all = true;
            foreach (DocumentWindow dw in (DocumentWindow[])this.DocumentWindows.ToArray(typeof(DocumentWindow)))
                if (dw != except && !dw.Close(reason)) all = false;
            return all;
        }
        public bool CloseAllDocuments() { return this.CloseAllDocuments(null, TabbedMdiWindowCloseReason.CloseAll); }

        // ---- the host form's closing --------------------------------------------------------------------

        private void Host_ParentChanged(object sender, EventArgs e) { this.HookForm(); }

        private void HookForm()
        {
            Form f = this.host == null ? null : (this.host as Form ?? this.host.FindForm());
            if (f == this.hostForm) return;
            if (this.hostForm != null) this.hostForm.FormClosing -= this.HostForm_FormClosing;
            this.hostForm = f;
            if (f != null) f.FormClosing += this.HostForm_FormClosing;
        }

        /// <summary>Documents are asked before the host form closes; one that cancels keeps the form open.</summary>
        private void HostForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.closingAll || e.Cancel) return;
            this.closingAll = true;
            try
            {
                TabbedMdiWindowCloseReason reason = this.host is Form ? TabbedMdiWindowCloseReason.ApplicationClosing : TabbedMdiWindowCloseReason.ParentClosing;
                if (e.CloseReason == CloseReason.WindowsShutDown) reason = TabbedMdiWindowCloseReason.EnvironmentClosing;
                if (!this.CloseAllDocuments(null, reason)) e.Cancel = true;
            }
            finally { this.closingAll = false; }
        }

        // ---- layout files -------------------------------------------------------------------------------

        /// <summary>Writes each tool window's state, edge, size and whether it is open.</summary>
        public void SaveToolWindowLayoutToFile(string path)
        {
            using (XmlWriter w = XmlWriter.Create(path, new XmlWriterSettings { Indent = true }))
            {
                w.WriteStartElement("ToolWindowLayout");
                foreach (ToolWindow tw in this.ToolWindows)
                {
                    w.WriteStartElement("ToolWindow");
                    w.WriteAttributeString("Key", tw.Key ?? string.Empty);
                    w.WriteAttributeString("State", tw.State.ToString());
                    w.WriteAttributeString("Open", tw.IsOpen ? "true" : "false");
                    ToolWindowContainer c = tw.ToolWindowContainer;
                    w.WriteAttributeString("Dock", (c != null ? c.Dock : DockStyle.None).ToString());
                    w.WriteAttributeString("Width", tw.DockedSize.Width.ToString());
                    w.WriteAttributeString("Height", tw.DockedSize.Height.ToString());
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
        }

        /// <summary>Puts the tool windows back as SaveToolWindowLayoutToFile wrote them.</summary>
        public void LoadToolWindowLayoutFromFile(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            foreach (XmlElement e in doc.SelectNodes("/ToolWindowLayout/ToolWindow"))
            {
                ToolWindow tw = this.ToolWindows[e.GetAttribute("Key")] as ToolWindow;
                if (tw == null) continue;
                int width, height;
                if (int.TryParse(e.GetAttribute("Width"), out width) && int.TryParse(e.GetAttribute("Height"), out height))
                    tw.DockedSize = new Size(width, height);
                DockStyle dock;
                if (Enum.TryParse(e.GetAttribute("Dock"), out dock) && tw.ToolWindowContainer != null && dock != DockStyle.None)
                {
                    tw.ToolWindowContainer.Dock = dock;
                    tw.ToolWindowContainer.ApplyDockedSize(tw.DockedSize);
                }
                ToolWindowState state;
                if (Enum.TryParse(e.GetAttribute("State"), out state) && state != ToolWindowState.Floating) tw.State = state;
                if (e.GetAttribute("Open") == "false") { if (tw.IsOpen) tw.Close(TabbedMdiWindowCloseReason.Programmatic); }
                else if (!tw.IsOpen) tw.Activate(false);
            }
        }
    }

    /// <summary>How the dock manager draws (colors of its captions and tabs).</summary>
    public class DockRenderer
    {
        public ActiproSoftware.Drawing.MultiColorLinearGradient ToolWindowCaptionActiveBackgroundFill { get; set; }
        public ActiproSoftware.Drawing.MultiColorLinearGradient ToolWindowCaptionInactiveBackgroundFill { get; set; }
        public ActiproSoftware.Drawing.MultiColorLinearGradient DockContainerTitleBarButtonHotBackgroundFill { get; set; }
        public ActiproSoftware.Drawing.MultiColorLinearGradient DockContainerTitleBarButtonHotPressedBackgroundFill { get; set; }
    }
    public class VisualStudio2005DockRenderer : DockRenderer { }
    public class VisualStudio2002DockRenderer : DockRenderer { }
    public class Office2003DockRenderer : DockRenderer { }
}

namespace ActiproSoftware.UIStudio.TabStrip
{
    /// <summary>How tab strips are drawn.</summary>
    public class TabStripRenderer
    {
        public ActiproSoftware.Drawing.MultiColorLinearGradient TabStripBackgroundFill { get; set; }
        public ActiproSoftware.Drawing.MultiColorLinearGradient TabSelectedBackgroundFill { get; set; }
        public ActiproSoftware.Drawing.MultiColorLinearGradient TabStripButtonHotBackgroundFill { get; set; }
        public ActiproSoftware.Drawing.MultiColorLinearGradient TabStripButtonHotPressedBackgroundFill { get; set; }
    }
    public class VisualStudio2005DocumentWindowTabStripRenderer : TabStripRenderer { }
    public class VisualStudio2005ToolWindowTabStripRenderer : TabStripRenderer { }
    public class VisualStudio2002DocumentWindowTabStripRenderer : TabStripRenderer { }
    public class VisualStudio2002ToolWindowTabStripRenderer : TabStripRenderer { }
}
