using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Actions;

namespace ServerManager.Lib.Forms
{
    /// <summary>
    /// Helpers for the property controls that edit several configurations at once: each Set method
    /// gets one value per configuration and shows it when all agree; when they differ, a check box
    /// shows Indeterminate, a text box and a combo box show nothing.
    /// </summary>
    public static class CBControl
    {
        /// <summary>Checked when all values are true, Unchecked when all are false, else Indeterminate.</summary>
        public static CheckState GetCheckState(IList<bool> values)
        {
            if (values == null || values.Count == 0) return CheckState.Unchecked;
            if (values.All(v => v)) return CheckState.Checked;
            if (values.All(v => !v)) return CheckState.Unchecked;
            return CheckState.Indeterminate;
        }

        public static void SetCheckBox(IList<bool> values, CheckBox chk)
        {
            CheckState state = GetCheckState(values);
            if (state == CheckState.Indeterminate) chk.ThreeState = true;
            chk.CheckState = state;
        }

        /// <summary>A radio button is checked only when every value is true.</summary>
        public static void SetCheckBox(IList<bool> values, RadioButton rdo)
        {
            rdo.Checked = GetCheckState(values) == CheckState.Checked;
        }

        /// <summary>Shows the common text, or an empty text when the values differ.</summary>
        public static void SetTextBox(IList<string> values, Control txt)
        {
            string text = AllEqual(values) ? values[0] ?? string.Empty : string.Empty;
            NumericUpDown num = txt as NumericUpDown;
            decimal d;
            if (num != null && decimal.TryParse(text, out d))
                num.Value = Math.Max(num.Minimum, Math.Min(num.Maximum, d));
            else
                txt.Text = text;
        }

        /// <summary>Selects the item whose text is the common value; with mixed values nothing is selected.</summary>
        public static void SetComboBox(IList<string> values, ComboBox cbx)
        {
            if (!AllEqual(values))
            {
                cbx.SelectedIndex = -1;
                if (cbx.DropDownStyle != ComboBoxStyle.DropDownList) cbx.Text = string.Empty;
                return;
            }
            string text = values[0] ?? string.Empty;
            int index = cbx.FindStringExact(text);
            if (index >= 0)
                cbx.SelectedIndex = index;
            else if (cbx.DropDownStyle != ComboBoxStyle.DropDownList)
                cbx.Text = text;
            else
                cbx.SelectedIndex = -1;
        }

        /// <summary>Selects the item at the common index (false 0, true 1); with mixed values nothing is selected.</summary>
        public static void SetComboBox<T>(IList<T> values, ComboBox cbx) where T : struct, IConvertible
        {
            int index = -1;
            if (AllEqual(values))
            {
                index = Convert.ToInt32(values[0]);
                if (index >= cbx.Items.Count) index = -1;
            }
            cbx.SelectedIndex = index;
        }

        /// <summary>Parses text as an Int32 within min..max (inclusive).</summary>
        public static bool Int32Parse(string text, int min, int max, out int value)
        {
            return int.TryParse(text, out value) && value >= min && value <= max;
        }

        /// <summary>True when the control or one of its children has the keyboard focus.</summary>
        public static bool IsFocused(this Control ctrl)
        {
            return ctrl != null && ctrl.ContainsFocus;
        }

        /// <summary>
        /// Shows the replacement tags as a menu at the mouse; the chosen tag replaces the selection of txt.
        /// </summary>
        public static void InsertTag(Control owner, TextBox txt, IReplacementTag tags)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            foreach (string tag in tags.Items)
            {
                string t = tag;
                menu.Items.Add(t, null, (s, e) =>
                {
                    txt.SelectedText = t;
                    txt.Focus();
                });
            }
            menu.Closed += (s, e) => owner.BeginInvoke(new MethodInvoker(menu.Dispose));
            Point p = owner.PointToClient(Cursor.Position);
            menu.Show(owner, p);
        }

        private static bool AllEqual<T>(IList<T> values)
        {
            if (values == null || values.Count == 0) return false;
            EqualityComparer<T> cmp = EqualityComparer<T>.Default;
            return values.All(v => cmp.Equals(v, values[0]));
        }
    }
}
