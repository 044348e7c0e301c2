// Stand-in for ActiproSoftware UIStudio Bar command links, which no package registry serves here: each link
// places its command in a bar or menu as a real WinForms ToolStrip item and keeps that item up to date.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ActiproSoftware.UIStudio.Bar
{
    /// <summary>A place of a command in a bar or menu.</summary>
    public abstract class BarCommandLink
    {
        private bool visible = true, enabled = true, beginAGroup;
        private string text;
        private BarCommandLinkDisplayStyle displayStyle = BarCommandLinkDisplayStyle.Default;
        private readonly List<ToolStripItem> items = new List<ToolStripItem>();
        private readonly List<ToolStripSeparator> separators = new List<ToolStripSeparator>();

        protected BarCommandLink(BarCommand command)
        {
            if (command == null) throw new ArgumentNullException("command");
            this.Command = command;
            command.links.Add(this);
        }

        public BarCommand Command { get; private set; }
        public string FullName { get { return this.Command.FullName; } }
        public string MergeKey { get; set; }
        public BarMergeAction MergeAction { get; set; }
        public object Tag { get; set; }
        /// <summary>True for links a merge put in place; reverting the merge takes them out.</summary>
        internal bool Merged { get; set; }
        /// <summary>True for links a Remove or Replace merge hid.</summary>
        internal bool MergedHidden { get; set; }
        public bool BeginAGroup { get { return this.beginAGroup; } set { this.beginAGroup = value; this.UpdateItems(); } }
        public bool Visible { get { return this.visible; } set { this.visible = value; this.UpdateItems(); } }
        public bool Enabled { get { return this.enabled; } set { this.enabled = value; this.UpdateItems(); } }
        /// <summary>Text of this link only; null shows the command's text.</summary>
        public string Text { get { return this.text ?? this.Command.Text; } set { this.text = value; this.UpdateItems(); } }
        public BarCommandLinkDisplayStyle DisplayStyle { get { return this.displayStyle; } set { this.displayStyle = value; this.UpdateItems(); } }

        public virtual BarCommandLink Clone()
        {
            BarCommandLink c = this.Command.CreateLink();
            c.visible = this.visible;
            c.enabled = this.enabled;
            c.beginAGroup = this.beginAGroup;
            c.text = this.text;
            c.displayStyle = this.displayStyle;
            c.MergeKey = this.MergeKey;
            c.MergeAction = this.MergeAction;
            c.Tag = this.Tag;
            return c;
        }

        /// <summary>Adds the link's items (a separator first when it begins a group) to the strip items.</summary>
        internal void AddItems(ToolStripItemCollection target, BarManager manager, bool inMenu)
        {
            ToolStripSeparator sep = new ToolStripSeparator();
            sep.Visible = false;
            this.separators.Add(sep);
            target.Add(sep);
            ToolStripItem item = this.CreateItem(manager, inMenu);
            item.Tag = this;
            item.Disposed += delegate { this.items.Remove(item); };
            sep.Disposed += delegate { this.separators.Remove(sep); };
            this.items.Add(item);
            target.Add(item);
            this.UpdateItem(item, inMenu);
            sep.Visible = this.beginAGroup && this.IsShown && target.IndexOf(sep) > 0;
        }

        /// <summary>Forgets the items the link made for a strip that is being rebuilt.</summary>
        internal void Detach(ToolStripItem item)
        {
            this.items.Remove(item);
            ToolStripSeparator s = item as ToolStripSeparator;
            if (s != null) this.separators.Remove(s);
        }

        internal bool IsShown { get { return this.visible && this.Command.Visible; } }

        internal void UpdateItems()
        {
            foreach (ToolStripItem item in this.items.ToArray())
                this.UpdateItem(item, item.Owner is ToolStripDropDown);
            foreach (ToolStripSeparator sep in this.separators)
                sep.Visible = this.beginAGroup && this.IsShown && sep.Owner != null && sep.Owner.Items.IndexOf(sep) > 0;
        }

        protected virtual void UpdateItem(ToolStripItem item, bool inMenu)
        {
            BarCommand c = this.Command;
            item.Visible = this.IsShown;
            item.Enabled = this.enabled && c.Enabled;
            item.Text = this.Text;
            item.Image = c.Image;
            item.ToolTipText = c.ToolTipText;
            if (!inMenu)
            {
                switch (this.displayStyle)
                {
                    case BarCommandLinkDisplayStyle.ShowOnlyImage:
                        item.DisplayStyle = c.Image != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text; break;
                    case BarCommandLinkDisplayStyle.ShowOnlyText: item.DisplayStyle = ToolStripItemDisplayStyle.Text; break;
                    case BarCommandLinkDisplayStyle.ImageAndText:
                    case BarCommandLinkDisplayStyle.GlyphAndLabel: item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText; break;
                    default:
                        // Toolbar buttons with an image show only the image by default, as menu items show both.
                        item.DisplayStyle = c.Image != null && !(item is ToolStripDropDownItem && item.Owner is MenuStrip)
                            ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.ImageAndText;
                        break;
                }
            }
            ToolStripMenuItem mi = item as ToolStripMenuItem;
            BarButtonCommand bc = c as BarButtonCommand;
            if (bc != null)
            {
                if (mi != null) mi.Checked = bc.Checked;
                ToolStripButton tb = item as ToolStripButton;
                if (tb != null) tb.Checked = bc.Checked;
            }
            if (mi != null && c.KeyboardShortcuts.Count > 0)
                mi.ShortcutKeyDisplayString = c.KeyboardShortcuts[0].ToString();
        }

        internal abstract ToolStripItem CreateItem(BarManager manager, bool inMenu);

        /// <summary>What a click on the link's item does: check the command when it checks, then raise CommandClick.</summary>
        internal void PerformClick(BarManager manager)
        {
            BarButtonCommand bc = this.Command as BarButtonCommand;
            if (bc != null && bc.Checkable)
                bc.Checked = string.IsNullOrEmpty(bc.CheckGroupName) ? !bc.Checked : true;
            BarManager m = manager ?? this.Command.BarManager;
            if (m != null) m.OnCommandClick(new BarCommandLinkEventArgs(this));
        }

        public override string ToString() { return this.FullName; }
    }

    public class BarButtonLink : BarCommandLink
    {
        public BarButtonLink(BarButtonCommand command) : base(command) { }
        internal override ToolStripItem CreateItem(BarManager manager, bool inMenu)
        {
            ToolStripItem item = inMenu ? new ToolStripMenuItem() : new ToolStripButton();
            item.Click += delegate { this.PerformClick(manager); };
            return item;
        }
    }

    public class BarLabelLink : BarCommandLink
    {
        public BarLabelLink(BarLabelCommand command) : base(command) { }
        internal override ToolStripItem CreateItem(BarManager manager, bool inMenu) { return new ToolStripLabel(); }
    }

    /// <summary>A link that opens a menu of further links.</summary>
    public class BarPopupButtonLink : BarCommandLink
    {
        public BarPopupButtonLink(BarPopupButtonCommand command) : base(command)
        {
            this.CommandLinks = new BarCommandLinkCollection();
        }
        public BarCommandLinkCollection CommandLinks { get; private set; }

        public override BarCommandLink Clone()
        {
            BarPopupButtonLink c = (BarPopupButtonLink)base.Clone();
            foreach (BarCommandLink l in this.CommandLinks) c.CommandLinks.Add(l.Clone());
            return c;
        }

        internal override ToolStripItem CreateItem(BarManager manager, bool inMenu)
        {
            ToolStripDropDownItem item = inMenu ? new ToolStripMenuItem() : new ToolStripDropDownButton();
            // A placeholder keeps the arrow shown until the real items are made on opening.
            item.DropDownItems.Add(new ToolStripMenuItem());
            item.DropDownOpening += delegate
            {
                BarManager m = manager ?? this.Command.BarManager;
                if (m != null) m.OnCommandPopup(new BarCommandLinkEventArgs(this));
                BarCommandLinkCollection links = this.CommandLinks.Count > 0 ? this.CommandLinks : ((BarPopupButtonCommand)this.Command).DefaultCommandLinks;
                BarManager.FillItems(item.DropDownItems, links, m, true);
            };
            return item;
        }
    }

    public class BarComboBoxLink : BarCommandLink
    {
        public BarComboBoxLink(BarComboBoxCommand command) : base(command) { }

        internal override ToolStripItem CreateItem(BarManager manager, bool inMenu)
        {
            ToolStripComboBox box = new ToolStripComboBox();
            BarComboBoxCommand c = (BarComboBoxCommand)this.Command;
            box.SelectedIndexChanged += delegate
            {
                if (box.Tag == null || box.SelectedIndex == c.SelectedIndex) return;
                c.SelectedIndex = box.SelectedIndex;
                this.PerformClick(manager);
            };
            // Text typed into an editable box is the command's value too.
            box.TextUpdate += delegate { if (box.Tag != null) c.SetTypedValue(box.Text); };
            return box;
        }

        protected override void UpdateItem(ToolStripItem item, bool inMenu)
        {
            ToolStripComboBox box = item as ToolStripComboBox;
            if (box == null) { base.UpdateItem(item, inMenu); return; }
            BarComboBoxCommand c = (BarComboBoxCommand)this.Command;
            object tag = box.Tag;
            box.Tag = null; // no change events while the box is refilled
            box.Visible = this.IsShown;
            box.Enabled = this.Enabled && c.Enabled;
            box.ToolTipText = c.ToolTipText;
            box.DropDownStyle = c.Style == BarComboBoxCommandStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
            box.Size = new Size(c.Width, box.Height);
            if (c.DropDownWidth > 0) box.DropDownWidth = c.DropDownWidth;
            box.Items.Clear();
            foreach (object o in c.Items) box.Items.Add(o);
            box.SelectedIndex = c.SelectedIndex;
            if (c.SelectedIndex < 0 && box.DropDownStyle == ComboBoxStyle.DropDown) box.Text = c.ControlValue ?? string.Empty;
            box.Tag = tag ?? this;
        }
    }

    /// <summary>Links of a bar, menu or popup link, found by index or by their command's full name.</summary>
    public class BarCommandLinkCollection : CollectionBase
    {
        internal event EventHandler Changed;
        public BarCommandLink this[int index] { get { return (BarCommandLink)this.List[index]; } }
        public BarCommandLink this[string fullName]
        {
            get
            {
                foreach (BarCommandLink l in this.List) if (l.FullName == fullName) return l;
                return null;
            }
        }
        public int Add(BarCommandLink link) { return this.List.Add(link); }
        public void AddRange(BarCommandLink[] links) { foreach (BarCommandLink l in links) this.List.Add(l); }
        public void Insert(int index, BarCommandLink link) { this.List.Insert(index, link); }
        public void Remove(BarCommandLink link) { this.List.Remove(link); }
        public bool Contains(BarCommandLink link) { return this.List.Contains(link); }
        public int IndexOf(BarCommandLink link) { return this.List.IndexOf(link); }
        public BarCommandLink[] ToArray()
        {
            BarCommandLink[] a = new BarCommandLink[this.Count];
            this.List.CopyTo(a, 0);
            return a;
        }
        /// <summary>Copies of the links, to be placed in another bar.</summary>
        public BarCommandLink[] CloneToArray()
        {
            BarCommandLink[] a = new BarCommandLink[this.Count];
            for (int i = 0; i < a.Length; i++) a[i] = this[i].Clone();
            return a;
        }
        private void Raise() { if (this.Changed != null) this.Changed(this, EventArgs.Empty); }
        protected override void OnInsertComplete(int index, object value) { this.Raise(); }
        protected override void OnRemoveComplete(int index, object value) { this.Raise(); }
        protected override void OnClearComplete() { this.Raise(); }
        protected override void OnSetComplete(int index, object oldValue, object newValue) { this.Raise(); }
    }
}
