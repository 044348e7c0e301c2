// Stand-in for ActiproSoftware UIStudio Bar's BarManager, bars, popup menus and dock areas, which no package
// registry serves here. Bars are shown as real WinForms MenuStrip/ToolStrip controls, popup menus as context
// menus; clicks and menu openings raise CommandClick and CommandPopup, keyboard shortcuts run their commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace ActiproSoftware.UIStudio.Bar
{
    /// <summary>A bar whose links can be merged into another bar.</summary>
    public interface IBarControl
    {
        BarCommandLinkCollection CommandLinks { get; }
        BarManager BarManager { get; }
        string Text { get; set; }
    }

    /// <summary>A toolbar that the bar manager shows in its top dock area.</summary>
    public class DockableToolBar : IBarControl
    {
        private bool visible = true;
        internal ToolStrip strip;

        public DockableToolBar(string key)
        {
            this.Key = key;
            this.Text = key;
            this.CommandLinks = new BarCommandLinkCollection();
            this.DefaultCommandLinks = new BarCommandLinkCollection();
            this.CommandLinks.Changed += delegate { this.Refresh(); };
        }
        public string Key { get; private set; }
        public string Text { get; set; }
        public bool Active { get; set; }
        public int DockedRow { get; set; }
        public int DockedColumn { get; set; }
        public object Tag { get; set; }
        public BarManager BarManager { get; internal set; }
        public BarCommandLinkCollection CommandLinks { get; private set; }
        /// <summary>The links the bar starts with (what a reset brings back).</summary>
        public BarCommandLinkCollection DefaultCommandLinks { get; private set; }
        public bool Visible
        {
            get { return this.visible; }
            set { this.visible = value; if (this.strip != null) this.strip.Visible = value; }
        }

        internal virtual ToolStrip CreateStrip() { return new ToolStrip(); }

        internal void Refresh()
        {
            if (this.strip != null) BarManager.FillItems(this.strip.Items, this.CommandLinks, this.BarManager, this is MenuBar);
        }
        public override string ToString() { return this.Text; }
    }

    /// <summary>The main menu bar.</summary>
    public class MenuBar : DockableToolBar
    {
        public MenuBar(string key) : base(key) { }
        internal override ToolStrip CreateStrip() { return new MenuStrip(); }
    }

    /// <summary>A toolbar placed on a form or control like any control.</summary>
    public class ToolBar : ToolStrip, IBarControl
    {
        private BarManager barManager;
        public ToolBar()
        {
            this.CommandLinks = new BarCommandLinkCollection();
            this.CommandLinks.Changed += delegate { this.Rebuild(); };
            this.GripStyle = ToolStripGripStyle.Hidden;
        }
        public BarCommandLinkCollection CommandLinks { get; private set; }
        public BarManager BarManager { get { return this.barManager; } set { this.barManager = value; this.Rebuild(); } }
        private BarRenderer barRenderer;
        /// <summary>The bar renderer the toolbar draws with (shared with a bar manager's bars).</summary>
        public new BarRenderer Renderer
        {
            get { return this.barRenderer; }
            set
            {
                this.barRenderer = value;
                if (value != null) base.Renderer = value.CreateToolStripRenderer();
            }
        }
        /// <summary>Repaints the bar; the levels and types only say how much, and all of it is repainted.</summary>
        public void Invalidate(ActiproSoftware.WinUICore.InvalidationLevels level, ActiproSoftware.WinUICore.InvalidationTypes types) { this.Invalidate(true); }
        internal void Rebuild() { BarManager.FillItems(this.Items, this.CommandLinks, this.barManager, false); }
    }

    /// <summary>A context menu of links, shown where the caller asks.</summary>
    public class PopupMenu : IBarControl
    {
        private ContextMenuStrip menu;
        private readonly BarPopupButtonCommand command;

        public PopupMenu(string key)
        {
            this.Key = key;
            this.Text = key;
            this.CommandLinks = new BarCommandLinkCollection();
            // The menu stands for a popup command of its own, so CommandPopup names it when it opens.
            this.command = new BarPopupButtonCommand("PopupMenu", key, key, -1);
        }
        public string Key { get; private set; }
        public string Text { get; set; }
        public object Tag { get; set; }
        public BarManager BarManager { get; internal set; }
        public BarCommandLinkCollection CommandLinks { get; private set; }
        public bool IsOpen { get { return this.menu != null && this.menu.Visible; } }

        /// <summary>Opens the menu at a screen point over the control.</summary>
        public void Show(Control owner, Point screenLocation, bool modal)
        {
            this.command.BarManager = this.BarManager;
            if (this.BarManager != null) this.BarManager.OnCommandPopup(new BarCommandLinkEventArgs(null, this.command));
            if (this.menu == null) this.menu = new ContextMenuStrip();
            BarManager.FillItems(this.menu.Items, this.CommandLinks, this.BarManager, true);
            if (owner != null) this.menu.Show(owner, owner.PointToClient(screenLocation));
            else this.menu.Show(screenLocation);
        }
        public void Show(Control owner, Point screenLocation) { this.Show(owner, screenLocation, false); }
        public void Close() { if (this.menu != null) this.menu.Close(); }
        public override string ToString() { return this.Text; }
    }

    /// <summary>Collection of bars or popup menus found by their key.</summary>
    public class BarCollection<T> : CollectionBase, IEnumerable<T> where T : class, IBarControl
    {
        private readonly BarManager owner;
        internal BarCollection(BarManager owner) { this.owner = owner; }
        public T this[int index] { get { return (T)this.List[index]; } }
        public T this[string key]
        {
            get
            {
                foreach (T t in this.List) if (KeyOf(t) == key) return t;
                return null;
            }
        }
        private static string KeyOf(T t)
        {
            DockableToolBar d = t as DockableToolBar;
            if (d != null) return d.Key;
            PopupMenu p = t as PopupMenu;
            return p != null ? p.Key : t.Text;
        }
        public int Add(T item) { return this.List.Add(item); }
        public void AddRange(T[] items) { foreach (T t in items) this.Add(t); }
        public void Remove(T item) { this.List.Remove(item); }
        public bool Contains(T item) { return this.List.Contains(item); }
        protected override void OnInsertComplete(int index, object value)
        {
            DockableToolBar d = value as DockableToolBar;
            if (d != null) { d.BarManager = this.owner; this.owner.LayoutBars(); }
            PopupMenu p = value as PopupMenu;
            if (p != null) p.BarManager = this.owner;
        }
        IEnumerator<T> IEnumerable<T>.GetEnumerator() { foreach (T t in this.List) yield return t; }
    }

    /// <summary>Keeps a host's commands, bars and popup menus, and raises the command events.</summary>
    public class BarManager : Component, ISupportInitialize
    {
        private Control host;
        private BarRenderer renderer;
        private int initializing;
        private readonly List<BarDockArea> dockAreas = new List<BarDockArea>();
        private Form keyForm;
        private Keys pendingChord = Keys.None;

        public BarManager()
        {
            this.Commands = new BarCommandCollection(this);
            this.DockableToolBars = new BarCollection<DockableToolBar>(this);
            this.PopupMenus = new BarCollection<PopupMenu>(this);
            this.CustomizeEnabled = true;
            this.QuickCustomizeEnabled = true;
        }
        public BarManager(IContainer container) : this() { if (container != null) container.Add(this); }

        public BarCommandCollection Commands { get; private set; }
        public BarCollection<DockableToolBar> DockableToolBars { get; private set; }
        public BarCollection<PopupMenu> PopupMenus { get; private set; }
        public bool CustomizeEnabled { get; set; }
        public bool QuickCustomizeEnabled { get; set; }
        public ImageList ImageList { get; set; }

        /// <summary>The menu bar among the dockable toolbars.</summary>
        public IBarControl MenuBar
        {
            get
            {
                foreach (DockableToolBar d in this.DockableToolBars) if (d is MenuBar) return d;
                return null;
            }
        }

        public BarRenderer Renderer
        {
            get { return this.renderer; }
            set { this.renderer = value; this.ApplyRenderer(); }
        }

        public Control HostContainerControl
        {
            get { return this.host; }
            set
            {
                if (this.host != null) { this.host.ParentChanged -= this.Host_ParentChanged; this.host.HandleCreated -= this.Host_ParentChanged; }
                this.host = value;
                if (this.host != null) { this.host.ParentChanged += this.Host_ParentChanged; this.host.HandleCreated += this.Host_ParentChanged; }
                this.HookKeys();
                this.LayoutBars();
            }
        }

        public event BarCommandLinkEventHandler CommandClick;
        public event BarCommandLinkEventHandler CommandPopup;

        protected internal virtual void OnCommandClick(BarCommandLinkEventArgs e) { if (this.CommandClick != null) this.CommandClick(this, e); }
        protected internal virtual void OnCommandPopup(BarCommandLinkEventArgs e) { if (this.CommandPopup != null) this.CommandPopup(this, e); }

        public void BeginInit() { this.initializing++; }
        public void EndInit()
        {
            if (this.initializing > 0) this.initializing--;
            this.LayoutBars();
        }

        internal void AddDockArea(BarDockArea area) { if (!this.dockAreas.Contains(area)) this.dockAreas.Add(area); this.LayoutBars(); }
        internal void RemoveDockArea(BarDockArea area) { this.dockAreas.Remove(area); }

        /// <summary>Puts each dockable toolbar, ordered by row, in the top dock area (or on top of the host).</summary>
        internal void LayoutBars()
        {
            if (this.initializing > 0 || this.DockableToolBars.Count == 0) return;
            Control target = null;
            foreach (BarDockArea a in this.dockAreas) if (a.Dock == DockStyle.Top) { target = a; break; }
            if (target == null) target = this.host;
            if (target == null) return;
            List<DockableToolBar> bars = new List<DockableToolBar>();
            foreach (DockableToolBar d in this.DockableToolBars) bars.Add(d);
            // Ordered by row, menu first; the last one added with Dock=Top shows topmost, so add in reverse.
            bars.Sort((a, b) => a.DockedRow != b.DockedRow ? a.DockedRow.CompareTo(b.DockedRow) : (b is MenuBar).CompareTo(a is MenuBar));
            target.SuspendLayout();
            for (int i = bars.Count - 1; i >= 0; i--)
            {
                DockableToolBar d = bars[i];
                if (d.strip == null)
                {
                    d.strip = d.CreateStrip();
                    d.strip.Text = d.Text;
                    d.strip.Dock = DockStyle.Top;
                    d.strip.Visible = d.Visible;
                    d.Refresh();
                }
                if (d.strip.Parent != target) target.Controls.Add(d.strip);
                d.strip.BringToFront();
                if (d.strip is MenuStrip && target.FindForm() != null && target.FindForm().MainMenuStrip == null)
                    target.FindForm().MainMenuStrip = (MenuStrip)d.strip;
            }
            target.ResumeLayout(true);
            BarDockArea area = target as BarDockArea;
            if (area != null) area.FitToBars();
            this.ApplyRenderer();
        }

        private void ApplyRenderer()
        {
            if (this.renderer == null) return;
            foreach (DockableToolBar d in this.DockableToolBars)
                if (d.strip != null) d.strip.Renderer = this.renderer.CreateToolStripRenderer();
        }

        /// <summary>Fills strip items from links; items the links made before are let go first.</summary>
        internal static void FillItems(ToolStripItemCollection items, BarCommandLinkCollection links, BarManager manager, bool inMenu)
        {
            foreach (ToolStripItem old in items)
            {
                BarCommandLink l = old.Tag as BarCommandLink;
                if (l != null) l.Detach(old);
            }
            List<ToolStripItem> toDispose = new List<ToolStripItem>();
            foreach (ToolStripItem old in items) toDispose.Add(old);
            items.Clear();
            foreach (ToolStripItem old in toDispose) old.Dispose();
            foreach (BarCommandLink l in links) l.AddItems(items, manager, inMenu);
        }

        // ---- keyboard shortcuts -------------------------------------------------------------------------

        private void Host_ParentChanged(object sender, EventArgs e) { this.HookKeys(); }

        private void HookKeys()
        {
            Form f = this.host == null ? null : (this.host as Form ?? this.host.FindForm());
            if (f == this.keyForm) return;
            if (this.keyForm != null) this.keyForm.KeyDown -= this.Form_KeyDown;
            this.keyForm = f;
            if (f != null)
            {
                f.KeyPreview = true;
                f.KeyDown += this.Form_KeyDown;
            }
        }

        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            if (this.host == null || !(this.host is Form || this.host.ContainsFocus)) return;
            Keys key = e.KeyData;
            if (key == Keys.ControlKey || key == Keys.ShiftKey || key == Keys.Menu ||
                (key & Keys.KeyCode) == Keys.ControlKey || (key & Keys.KeyCode) == Keys.ShiftKey || (key & Keys.KeyCode) == Keys.Menu) return;
            Keys chord = this.pendingChord;
            this.pendingChord = Keys.None;
            foreach (BarCommand c in this.Commands)
            {
                foreach (BarKeyboardShortcut s in c.KeyboardShortcuts)
                {
                    if (!s.Enabled) continue;
                    if (chord == Keys.None && s.FirstKey != Keys.None && s.FirstKey == key)
                    {
                        this.pendingChord = key;
                        e.Handled = e.SuppressKeyPress = true;
                        return;
                    }
                    if (s.FirstKey == chord && s.SecondKey == key && c.Enabled)
                    {
                        e.Handled = e.SuppressKeyPress = true;
                        BarCommandLink link = c.links.Count > 0 ? c.links[0] : c.CreateLink();
                        link.PerformClick(this);
                        return;
                    }
                }
            }
        }

        // ---- merging --------------------------------------------------------------------------------------

        /// <summary>Puts the source bar's links into the target bar: MergeOnly links merge their children into
        /// the target link of the same merge key (or full name), the others are added as copies.</summary>
        public static void Merge(IBarControl source, IBarControl target, bool mergeImages)
        {
            if (source == null || target == null) return;
            MergeLinks(source.CommandLinks, target.CommandLinks);
            RefreshBar(target);
        }

        private static void MergeLinks(BarCommandLinkCollection source, BarCommandLinkCollection target)
        {
            foreach (BarCommandLink s in source)
            {
                BarCommandLink match = null;
                foreach (BarCommandLink t in target)
                {
                    bool sameKey = !string.IsNullOrEmpty(s.MergeKey) ? s.MergeKey == t.MergeKey : s.FullName == t.FullName;
                    if (sameKey) { match = t; break; }
                }
                switch (s.MergeAction)
                {
                    case BarMergeAction.MergeOnly:
                        BarPopupButtonLink sp = s as BarPopupButtonLink, tp = match as BarPopupButtonLink;
                        if (sp != null && tp != null) MergeLinks(sp.CommandLinks, tp.CommandLinks);
                        break;
                    case BarMergeAction.Remove:
                        if (match != null) { match.Visible = false; match.MergedHidden = true; }
                        break;
                    case BarMergeAction.Replace:
                        if (match != null)
                        {
                            int i = target.IndexOf(match);
                            match.Visible = false;
                            match.MergedHidden = true;
                            BarCommandLink r = s.Clone();
                            r.Merged = true;
                            target.Insert(i + 1, r);
                        }
                        break;
                    default:
                        BarCommandLink c = s.Clone();
                        c.Merged = true;
                        target.Add(c);
                        break;
                }
            }
        }

        /// <summary>Takes out every link a merge put in the bar.</summary>
        public static void RevertAllMerges(IBarControl target)
        {
            if (target == null) return;
            RevertLinks(target.CommandLinks);
            RefreshBar(target);
        }

        private static void RevertLinks(BarCommandLinkCollection links)
        {
            for (int i = links.Count - 1; i >= 0; i--)
            {
                BarCommandLink l = links[i];
                if (l.Merged) { links.Remove(l); continue; }
                BarPopupButtonLink p = l as BarPopupButtonLink;
                if (p != null) RevertLinks(p.CommandLinks);
            }
            // Links a Remove/Replace merge hid are shown again.
            foreach (BarCommandLink l in links) if (l.MergedHidden) { l.MergedHidden = false; l.Visible = true; }
        }

        private static void RefreshBar(IBarControl bar)
        {
            DockableToolBar d = bar as DockableToolBar;
            if (d != null) d.Refresh();
            ToolBar t = bar as ToolBar;
            if (t != null) t.Rebuild();
        }

        // ---- layout files ---------------------------------------------------------------------------------

        /// <summary>Writes the toolbars' visibility and rows to an XML file.</summary>
        public void SaveBarLayoutToFile(string path, bool includeCommands)
        {
            XmlWriterSettings s = new XmlWriterSettings { Indent = true };
            using (XmlWriter w = XmlWriter.Create(path, s))
            {
                w.WriteStartElement("BarLayout");
                foreach (DockableToolBar d in this.DockableToolBars)
                {
                    w.WriteStartElement("ToolBar");
                    w.WriteAttributeString("Key", d.Key);
                    w.WriteAttributeString("Visible", d.Visible ? "true" : "false");
                    w.WriteAttributeString("DockedRow", d.DockedRow.ToString());
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
        }

        /// <summary>Reads what SaveBarLayoutToFile wrote back onto the toolbars.</summary>
        public void LoadBarLayoutFromFile(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            foreach (XmlElement e in doc.SelectNodes("/BarLayout/ToolBar"))
            {
                DockableToolBar d = this.DockableToolBars[e.GetAttribute("Key")];
                if (d == null) continue;
                d.Visible = e.GetAttribute("Visible") != "false";
                int row;
                if (int.TryParse(e.GetAttribute("DockedRow"), out row)) d.DockedRow = row;
            }
            this.LayoutBars();
        }
    }

    /// <summary>An edge of the host where the bar manager places its toolbars.</summary>
    public class BarDockArea : Panel
    {
        private BarManager barManager;
        public BarDockArea() { this.TabStop = false; }
        public BarManager BarManager
        {
            get { return this.barManager; }
            set
            {
                if (this.barManager != null) this.barManager.RemoveDockArea(this);
                this.barManager = value;
                if (value != null) value.AddDockArea(this);
            }
        }
        protected override void OnDockChanged(EventArgs e)
        {
            base.OnDockChanged(e);
            if (this.barManager != null) this.barManager.LayoutBars();
        }
        /// <summary>Sizes the area to the strips it holds.</summary>
        internal void FitToBars()
        {
            int extent = 0;
            foreach (Control c in this.Controls)
                if (c.Visible || !this.Created) extent += (this.Dock == DockStyle.Left || this.Dock == DockStyle.Right) ? c.PreferredSize.Width : c.PreferredSize.Height;
            if (this.Dock == DockStyle.Left || this.Dock == DockStyle.Right) this.Width = extent; else this.Height = extent;
        }
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.VisibleChanged += delegate { this.FitToBars(); };
            e.Control.SizeChanged += delegate { this.FitToBars(); };
        }
    }
}
