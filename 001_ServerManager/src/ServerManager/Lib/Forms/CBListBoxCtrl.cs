/*
 * A Windows Forms list built on SuperList's ListControl that shows each item as a row with an
 * optional check-box column and a wrapping text column. The constructor installs
 * CheckBoxSectionFactory, which gives cells of the column named "check" to CheckCellSection so
 * they paint a check-box image for the item's CheckState, while other cells use the stock
 * CellSection. Items must implement ICheckBoxItem and ITextBoxItem for the column accessors' casts
 * to succeed. The text column is sized to fill the client width at construction, on every resize
 * and whenever the check-box column is added or removed.
 */
#region Using Directives

using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using BinaryComponents.Utility.Collections;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

#endregion

namespace ServerManager.Lib.Forms
{
    public class CBListBoxCtrl : BinaryComponents.SuperList.ListControl
    {
        /// <summary>
        /// Kept even while removed from Columns, so ShowCheckBoxes can reinsert this same column at
        /// index 0.
        /// </summary>
        private Column checkClm;
        private Column textClm;
        private bool showCheckBoxes = true;
        /// <summary>
        /// Backing value for the ShowHeaderSection property, which shadows the base property and
        /// forwards each set to it.
        /// </summary>
        private bool showHeaderSection;

        public CBListBoxCtrl()
        {
            AllowSorting = false;
            ShowCustomizeSection = false;
            // Goes through this class's ShowHeaderSection setter, so the field and the base
            // property both start false.
            ShowHeaderSection = false;

            Resize += new EventHandler(lst_Resize);

            // Makes cells of the "check" column render as check-box images instead of as text
            // values.
            SectionFactory = new CheckBoxSectionFactory();

            // The name "check" is what CheckBoxSectionFactory matches on; the accessor casts to
            // ICheckBoxItem, so any other item type throws here.
            checkClm = new Column("check", string.Empty, 20, delegate(object item)
            {
                return ((ICheckBoxItem)item).CheckState;
            });

            // Fixed width keeps this column at 20 pixels, the amount the width formulas subtract
            // for it.
            checkClm.IsFixedWidth = true;

            textClm = new Column("item", "Items", 100, delegate(object item)
            {
                return ((ITextBoxItem)item).Text;
            });
            // Per-item font colour: red when an IExtendedCheckBoxItem reports IsValid false, the
            // control's ForeColor for every other item.
            textClm.ColumnItemFontColorAccessor = delegate(object item)
            {
                IExtendedCheckBoxItem checkBoxItem = item as IExtendedCheckBoxItem;

                if (checkBoxItem != null)
                {
                    if (!checkBoxItem.IsValid)
                        return Color.Red;
                    else
                        return this.ForeColor;
                }
                else
                    return this.ForeColor;
            };
            textClm.VerticalAlignment = VerticalAlignment.Top;
            // The text column takes the rest of the width less room for a vertical scroll bar;
            // e.g. a 300-pixel client with a 17-pixel scroll bar gives 300 - 20 - 17 = 263.
            textClm.Width = this.ClientSize.Width - checkClm.Width - SystemInformation.VerticalScrollBarWidth;
            textClm.WrapText = true;
            this.Columns.AddRange(new Column[] { checkClm, textClm });
        }

        [DefaultValue(true)]
        public bool ShowCheckBoxes
        {
            get { return showCheckBoxes; }
            set
            {
                showCheckBoxes = value;
                // The Contains checks stop the column from being inserted twice or removed when
                // absent, so setting the same value again changes nothing.
                if (showCheckBoxes && !Columns.Contains(checkClm))
                    Columns.Insert(0, checkClm);
                else if (!showCheckBoxes && Columns.Contains(checkClm))
                    Columns.Remove(checkClm);

                // Width is recomputed because the text column gains or loses the check column's 20
                // pixels.
                this.ResizeColumns();
                this.Invalidate();
            }
        }

        [DefaultValue("Items")]
        public string HeaderText
        {
            get { return textClm.Caption; }
            set
            {
                textClm.Caption = value;
            }
        }

        [DefaultValue(false)]
        public bool ShowHeaderSection
        {
            get { return showHeaderSection; }
            set
            {
                showHeaderSection = value;
                // Forwards to ListControl so the header is actually shown or hidden.
                base.ShowHeaderSection = showHeaderSection;
            }
        }


        private void lst_Resize(object sender, EventArgs e)
        {
            try
            {
                this.ResizeColumns();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same width formula as the constructor, dropping the check-column term while that column
        /// is hidden.
        /// </summary>
        private void ResizeColumns()
        {
            if (this.showCheckBoxes)
                this.textClm.Width = this.ClientSize.Width - checkClm.Width - SystemInformation.VerticalScrollBarWidth;
            else
                this.textClm.Width = this.ClientSize.Width - SystemInformation.VerticalScrollBarWidth;
        }
    }


    #region CheckBoxSectionFactory

    public class CheckBoxSectionFactory : SectionFactory
    {
        /// <summary>
        /// Called for each cell; only the column named "check" gets the image-painting section.
        /// </summary>
        public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
        {
            if (hcs.Column.Name == "check")
                return new CheckCellSection(host, hcs, item);
            else
                return new CellSection(host, hcs, item);
        }

    }

    #endregion

    #region CheckCellSection

    public class CheckCellSection : CellSection
    {

        public CheckCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
            : base(host, hcs, item)
        {
        }

        /// <summary>
        /// Draws one of three resource images 2 pixels in from the cell's top-left corner;
        /// Unchecked or any other state falls to the plain box. The base Paint is not called, so no
        /// text is drawn for this cell.
        /// </summary>
        public override void Paint(GraphicsSettings gs, Rectangle clipRect)
        {
            switch (((ICheckBoxItem)Item).CheckState)
            {
                case CheckState.Checked:
                    gs.Graphics.DrawImage(Properties.Resources.check_box_checked, (HostBasedRectangle.X + 2), (HostBasedRectangle.Y + 2));
                    break;
                case CheckState.Indeterminate:
                    gs.Graphics.DrawImage(Properties.Resources.check_box_intermediate, (HostBasedRectangle.X + 2), (HostBasedRectangle.Y + 2));
                    break;
                default:
                    gs.Graphics.DrawImage(Properties.Resources.check_box, (HostBasedRectangle.X + 2), (HostBasedRectangle.Y + 2));
                    break;
            }
        }
    }

    #endregion

}
