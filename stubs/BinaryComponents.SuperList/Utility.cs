// Stand-in for BinaryComponents' Utility and WinFormsUtility helpers that SuperList's callers use, since no
// package registry serves the library here: a list that reports its changes, and GDI+ text drawing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace BinaryComponents.Utility.Collections
{
    /// <summary>A list that raises DataChanged after each change.</summary>
    public class EventingList<T> : IList<T>, IList
    {
        protected readonly List<T> items = new List<T>();
        public event EventHandler DataChanged;

        protected virtual void OnDataChanged() { if (this.DataChanged != null) this.DataChanged(this, EventArgs.Empty); }

        public int Count { get { return this.items.Count; } }
        public bool IsReadOnly { get { return false; } }
        public virtual T this[int index] { get { return this.items[index]; } set { this.items[index] = value; this.OnDataChanged(); } }
        public virtual void Add(T item) { this.items.Add(item); this.OnDataChanged(); }
        public virtual void AddRange(IEnumerable<T> range) { this.items.AddRange(range); this.OnDataChanged(); }
        public virtual void Insert(int index, T item) { this.items.Insert(index, item); this.OnDataChanged(); }
        public virtual bool Remove(T item) { bool r = this.items.Remove(item); if (r) this.OnDataChanged(); return r; }
        public virtual void RemoveAt(int index) { this.items.RemoveAt(index); this.OnDataChanged(); }
        public virtual void Clear() { this.items.Clear(); this.OnDataChanged(); }
        public bool Contains(T item) { return this.items.Contains(item); }
        public int IndexOf(T item) { return this.items.IndexOf(item); }
        public void CopyTo(T[] array, int arrayIndex) { this.items.CopyTo(array, arrayIndex); }
        public T[] ToArray() { return this.items.ToArray(); }
        public IEnumerator<T> GetEnumerator() { return this.items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return this.items.GetEnumerator(); }

        bool IList.IsFixedSize { get { return false; } }
        object IList.this[int index] { get { return this[index]; } set { this[index] = (T)value; } }
        int IList.Add(object value) { this.Add((T)value); return this.Count - 1; }
        bool IList.Contains(object value) { return value is T && this.Contains((T)value); }
        int IList.IndexOf(object value) { return value is T ? this.IndexOf((T)value) : -1; }
        void IList.Insert(int index, object value) { this.Insert(index, (T)value); }
        void IList.Remove(object value) { if (value is T) this.Remove((T)value); }
        bool ICollection.IsSynchronized { get { return false; } }
        object ICollection.SyncRoot { get { return this; } }
        void ICollection.CopyTo(Array array, int index) { ((ICollection)this.items).CopyTo(array, index); }
    }
}

namespace BinaryComponents.WinFormsUtility.Drawing
{
    /// <summary>Text drawing with alignment, wrapping and ampersand handling.</summary>
    public static class GdiPlusEx
    {
        public enum Alignment { Left, Center, Right }
        public enum VAlignment { Top, Center, Bottom }
        public enum TextSplitting { SingleLineEllipsis, MultiLine }
        public enum Ampersands { Display, MakeShortcut }

        public static void DrawString(Graphics g, string text, Font font, Color color, Rectangle bounds,
            Alignment alignment, VAlignment vAlignment, TextSplitting splitting, Ampersands ampersands)
        {
            if (string.IsNullOrEmpty(text) || bounds.Width <= 0 || bounds.Height <= 0) return;
            using (StringFormat sf = new StringFormat())
            using (SolidBrush b = new SolidBrush(color))
            {
                sf.Alignment = alignment == Alignment.Left ? StringAlignment.Near : alignment == Alignment.Center ? StringAlignment.Center : StringAlignment.Far;
                sf.LineAlignment = vAlignment == VAlignment.Top ? StringAlignment.Near : vAlignment == VAlignment.Center ? StringAlignment.Center : StringAlignment.Far;
                if (splitting == TextSplitting.SingleLineEllipsis)
                {
                    sf.FormatFlags |= StringFormatFlags.NoWrap;
                    sf.Trimming = StringTrimming.EllipsisCharacter;
                }
                // libgdiplus draws a line's underscores one pixel below its box, where its own clip cuts them off;
                // with NoClip it clips nothing at all, so the text is clipped here to the box and that pixel row.
                sf.FormatFlags |= StringFormatFlags.NoClip;
                sf.HotkeyPrefix = ampersands == Ampersands.Display ? System.Drawing.Text.HotkeyPrefix.None : System.Drawing.Text.HotkeyPrefix.Show;
                var state = g.Save();
                g.IntersectClip(new Rectangle(bounds.X, bounds.Y, bounds.Width, bounds.Height + 1));
                g.DrawString(text, font, b, bounds, sf);
                g.Restore(state);
            }
        }
    }
}
