// Stand-in for ActiproSoftware UIStudio Bar (commands, links, bars and menus), which no package registry serves
// here. Written from what this suite's code calls: commands shown as real WinForms menu and toolbar items.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ActiproSoftware.UIStudio.Bar
{
    public enum BarCommandLinkDisplayStyle { Default, ImageAndText, ShowOnlyImage, ShowOnlyText, GlyphAndLabel }
    public enum BarComboBoxCommandStyle { DropDown, DropDownList }
    public enum BarMergeAction { Add, MergeOnly, Remove, Replace }
    /// <summary>Key values the designers pass to keyboard shortcuts.</summary>
    public static class BarKeyboardConstants
    {
        /// <summary>Stands in the first-key place of a shortcut that has no chord key.</summary>
        public const Keys Alt0 = Keys.None;
    }

    public delegate void BarCommandLinkEventHandler(object sender, BarCommandLinkEventArgs e);

    /// <summary>Names the command (and the link it came through) that was clicked or opened.</summary>
    public class BarCommandLinkEventArgs : EventArgs
    {
        public BarCommandLinkEventArgs(BarCommandLink commandLink)
            : this(commandLink, commandLink != null ? commandLink.Command : null) { }
        public BarCommandLinkEventArgs(BarCommandLink commandLink, BarCommand command)
        {
            this.CommandLink = commandLink;
            this.Command = command;
        }
        public BarCommandLink CommandLink { get; private set; }
        public BarCommand Command { get; private set; }
    }

    /// <summary>A key (optionally after a first chord key) that runs a command.</summary>
    public class BarKeyboardShortcut
    {
        public BarKeyboardShortcut(object context, Keys firstKey, Keys secondKey)
        {
            this.Context = context;
            // With no chord the shortcut is the single key given second.
            this.FirstKey = firstKey;
            this.SecondKey = secondKey;
            this.Enabled = true;
        }
        public BarKeyboardShortcut(Keys key) : this(null, Keys.None, key) { }
        public object Context { get; set; }
        public Keys FirstKey { get; private set; }
        public Keys SecondKey { get; private set; }
        public bool Enabled { get; set; }
        public override string ToString()
        {
            KeysConverter kc = new KeysConverter();
            string s = kc.ConvertToString(this.SecondKey);
            return this.FirstKey == Keys.None ? s : kc.ConvertToString(this.FirstKey) + ", " + s;
        }
    }

    public class BarKeyboardShortcutCollection : List<BarKeyboardShortcut> { }

    /// <summary>An action the bars offer; links show it in menus and toolbars.</summary>
    [ToolboxItem(false)]
    public abstract class BarCommand : Component
    {
        private string text, toolTipText;
        private Image image;
        private bool enabled = true, visible = true;
        internal readonly List<BarCommandLink> links = new List<BarCommandLink>();

        protected BarCommand(string category, string name, string text, int imageIndex)
        {
            this.Category = category;
            this.Name = name;
            this.text = text;
            this.ImageIndex = imageIndex;
            this.KeyboardShortcuts = new BarKeyboardShortcutCollection();
        }
        protected BarCommand(string category, string name) : this(category, name, name, -1) { }

        public string Category { get; set; }
        public string Name { get; set; }
        public string FullName { get { return this.Category + "." + this.Name; } }
        public int ImageIndex { get; set; }
        public object Tag { get; set; }
        public string Description { get; set; }
        public BarManager BarManager { get; internal set; }
        public BarKeyboardShortcutCollection KeyboardShortcuts { get; private set; }
        public string Text { get { return this.text; } set { this.text = value; this.OnChanged(); } }
        public string ToolTipText { get { return this.toolTipText; } set { this.toolTipText = value; this.OnChanged(); } }
        public Image Image { get { return this.image; } set { this.image = value; this.OnChanged(); } }
        public bool Enabled { get { return this.enabled; } set { this.enabled = value; this.OnChanged(); } }
        public bool Visible { get { return this.visible; } set { this.visible = value; this.OnChanged(); } }

        /// <summary>Brings every shown item of every link up to date with the command.</summary>
        protected internal void OnChanged()
        {
            foreach (BarCommandLink link in this.links.ToArray()) link.UpdateItems();
        }

        internal abstract BarCommandLink CreateLink();
        public override string ToString() { return this.FullName; }
    }

    public class BarButtonCommand : BarCommand
    {
        private bool isChecked;
        public BarButtonCommand(string category, string name, string text, int imageIndex) : base(category, name, text, imageIndex) { }
        public BarButtonCommand(string category, string name) : base(category, name) { }
        public bool Checkable { get; set; }
        /// <summary>Commands sharing a group name check one at a time.</summary>
        public string CheckGroupName { get; set; }
        public bool Checked
        {
            get { return this.isChecked; }
            set
            {
                this.isChecked = value;
                if (value && !string.IsNullOrEmpty(this.CheckGroupName) && this.BarManager != null)
                {
                    foreach (BarCommand c in this.BarManager.Commands)
                    {
                        BarButtonCommand b = c as BarButtonCommand;
                        if (b != null && b != this && b.CheckGroupName == this.CheckGroupName && b.isChecked)
                        {
                            b.isChecked = false;
                            b.OnChanged();
                        }
                    }
                }
                this.OnChanged();
            }
        }
        internal override BarCommandLink CreateLink() { return new BarButtonLink(this); }
    }

    public class BarPopupButtonCommand : BarCommand
    {
        public BarPopupButtonCommand(string category, string name, string text, int imageIndex) : base(category, name, text, imageIndex)
        {
            this.DefaultCommandLinks = new BarCommandLinkCollection();
        }
        public BarPopupButtonCommand(string category, string name) : this(category, name, name, -1) { }
        /// <summary>The links the command's popup shows when its link holds none of its own.</summary>
        public BarCommandLinkCollection DefaultCommandLinks { get; private set; }
        internal override BarCommandLink CreateLink() { return new BarPopupButtonLink(this); }
    }

    public class BarLabelCommand : BarCommand
    {
        public BarLabelCommand(string category, string name, string text, int imageIndex) : base(category, name, text, imageIndex) { }
        public BarLabelCommand(string category, string name) : base(category, name) { }
        internal override BarCommandLink CreateLink() { return new BarLabelLink(this); }
    }

    /// <summary>A drop-down list of items on a bar.</summary>
    public class BarComboBoxCommand : BarCommand
    {
        private int selectedIndex = -1;
        private BarComboBoxCommandStyle style = BarComboBoxCommandStyle.DropDown;
        private int width = 120;
        public BarComboBoxCommand(string category, string name, string text, int imageIndex) : base(category, name, text, imageIndex)
        {
            this.Items = new ComboBoxItemCollection(this);
        }
        public BarComboBoxCommand(string category, string name) : this(category, name, name, -1) { }

        public ComboBoxItemCollection Items { get; private set; }
        public BarComboBoxCommandStyle Style { get { return this.style; } set { this.style = value; this.OnChanged(); } }
        public int Width { get { return this.width; } set { this.width = value; this.OnChanged(); } }
        public int DropDownWidth { get; set; }
        /// <summary>The text shown in the box (the selected item's text for a drop-down list).</summary>
        public string ControlValue { get; set; }
        public int SelectedIndex
        {
            get { return this.selectedIndex; }
            set
            {
                if (value < -1 || value >= this.Items.Count) throw new ArgumentOutOfRangeException("value");
                if (this.selectedIndex == value) return;
                this.selectedIndex = value;
                this.ControlValue = value >= 0 ? Convert.ToString(this.Items[value]) : null;
                this.OnChanged();
                if (this.SelectedIndexChanged != null) this.SelectedIndexChanged(this, EventArgs.Empty);
            }
        }
        public object SelectedItem
        {
            get { return this.selectedIndex >= 0 && this.selectedIndex < this.Items.Count ? this.Items[this.selectedIndex] : null; }
            set { this.SelectedIndex = this.Items.IndexOf(value); }
        }
        public event EventHandler SelectedIndexChanged;
        internal override BarCommandLink CreateLink() { return new BarComboBoxLink(this); }

        public class ComboBoxItemCollection : CollectionBase
        {
            private readonly BarComboBoxCommand owner;
            internal ComboBoxItemCollection(BarComboBoxCommand owner) { this.owner = owner; }
            public object this[int index] { get { return this.List[index]; } set { this.List[index] = value; } }
            public int Add(object item) { return this.List.Add(item); }
            public void AddRange(object[] items) { foreach (object o in items) this.List.Add(o); }
            public void Remove(object item) { this.List.Remove(item); }
            public void Insert(int index, object item) { this.List.Insert(index, item); }
            public bool Contains(object item) { return this.List.Contains(item); }
            public int IndexOf(object item) { return this.List.IndexOf(item); }
            protected override void OnClearComplete() { this.owner.selectedIndex = -1; this.owner.OnChanged(); }
            protected override void OnInsertComplete(int index, object value) { this.owner.OnChanged(); }
            protected override void OnRemoveComplete(int index, object value)
            {
                if (this.owner.selectedIndex >= this.Count) this.owner.selectedIndex = this.Count - 1;
                this.owner.OnChanged();
            }
        }
    }

    /// <summary>The commands of a bar manager, found by full name ("Category.Name").</summary>
    public class BarCommandCollection : CollectionBase
    {
        private readonly BarManager owner;
        internal BarCommandCollection(BarManager owner) { this.owner = owner; }
        public BarCommand this[int index] { get { return (BarCommand)this.List[index]; } }
        public BarCommand this[string fullName]
        {
            get
            {
                foreach (BarCommand c in this.List) if (c.FullName == fullName) return c;
                return null;
            }
        }
        public int Add(BarCommand command) { return this.List.Add(command); }
        public void AddRange(BarCommand[] commands) { foreach (BarCommand c in commands) this.Add(c); }
        public void Remove(BarCommand command) { this.List.Remove(command); }
        public bool Contains(BarCommand command) { return this.List.Contains(command); }
        public bool Contains(string fullName) { return this[fullName] != null; }
        protected override void OnInsertComplete(int index, object value) { ((BarCommand)value).BarManager = this.owner; }
    }
}
