/*
 * Draws an optional bold title line, then rows of two columns: an attribute label and its value.
 * The label column is as wide as the widest label, and values wrap within the width left over.
 * Every paint measures all rows again, so the layout follows the control's current width.
 * SetAttributeValues keeps the caller's list and adds a colon to each label. It and the Text and
 * alignment setters all request a repaint. Mouse-up events are passed to the parent when it
 * implements IOnMouseUp.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ServerManager.Lib.Forms
{
	public class AttributeValueListCtrl : BaseNoFocusCtrl, IDisposable
	{
		private StringAlignment _attributeStringAlignment;
		/// <summary>
		/// Pixel gap between the label column and the value column.
		/// </summary>
		private const int BUF = 8;
		private List<string[]> attributeValues;
		private string text = "Title";
		private StringAlignment _valueStringAlignment = StringAlignment.Far;

		public AttributeValueListCtrl()
		{
			// UserPaint with double buffering lets OnPaint draw everything without flicker.
			// ResizeRedraw repaints on resize, so value wrapping is recomputed for the new width.
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			this.TabStop = false;
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			IOnMouseUp onMouseUp = Parent as IOnMouseUp;
			if (onMouseUp != null)
				onMouseUp.CBOnMouseUp(e);
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue("Title")]
		public override string Text
		{
			get	{ return text; }
			set
			{
				text = value;
				Invalidate();
			}
		}
		[DefaultValue(StringAlignment.Near)]
		public StringAlignment AttributeStringAlignment
		{
			get { return _attributeStringAlignment; }
			set
			{
				_attributeStringAlignment = value;
				Invalidate();
			}
		}
		[DefaultValue(StringAlignment.Far)]
		public StringAlignment ValueStringAlignment
		{
			get { return _valueStringAlignment; }
			set
			{
				_valueStringAlignment = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Each array needs at least two elements: index 0 is the label and index 1 is the value.
		/// Labels are edited in place, so the caller's arrays gain the colon. Passing the same list
		/// again does not add a second colon.
		/// </summary>
		public void SetAttributeValues(List<string[]> attributeValues)
		{
			this.attributeValues = attributeValues;
			foreach (string[] values in attributeValues)
				if (!values[0].EndsWith(":"))
					values[0] += ":";
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			int y = 0;

			using (Brush brush = new SolidBrush(ForeColor))
			{
				if (!String.IsNullOrEmpty(text))
				{
					using (Font txtFont = new Font("Arial", 8.25F, FontStyle.Bold))
					{
						SizeF size = e.Graphics.MeasureString(text, txtFont);
						e.Graphics.DrawString(text, txtFont, brush, 0, 0);
						// The title takes its measured height plus a 1 px gap before the first
						// row.
						y += (int) size.Height + 1;
					}
				}

				int[] widths = GetAttributeColumnWidths(e.Graphics);
				// A label cell is one text line of the control's font plus 1 px.
				int h = (int) e.Graphics.MeasureString("X", this.Font).Height + 1;
				int valueOffset = widths[0] + BUF;
				// The value width is capped by the space right of the label column. For example,
				// widths {60, 200} in a 180 px client give min(200, 180 - 60 - 8) = 112.
				int valueWidth = Math.Min(widths[1], this.ClientSize.Width - widths[0] - BUF);

				StringFormat attributeLeftStringFormat = new StringFormat();
				attributeLeftStringFormat.Alignment = _attributeStringAlignment;
				// Labels stay on one line and are cut with an ellipsis if they overrun the label
				// column.
				attributeLeftStringFormat.FormatFlags = StringFormatFlags.NoWrap;
				attributeLeftStringFormat.Trimming = StringTrimming.EllipsisCharacter;

				StringFormat valueStringFormat = new StringFormat();
				valueStringFormat.Alignment = _valueStringAlignment;

				if (attributeValues != null)
				{
					foreach (string[] attributeValue in attributeValues)
					{
						RectangleF rec1 = new RectangleF(0, y, widths[0], h);
						e.Graphics.DrawString(attributeValue[0], this.Font, brush, rec1, attributeLeftStringFormat);

						// The value is measured against valueWidth as its wrap width, so a value
						// that wraps to several lines makes its row taller.
						SizeF size = e.Graphics.MeasureString(attributeValue[1], this.Font, valueWidth);
						RectangleF rec2 = new RectangleF(valueOffset, y, valueWidth, size.Height);
						e.Graphics.DrawString(attributeValue[1], this.Font, brush, rec2, valueStringFormat);

						y += (int) size.Height + 1;
					}
				}
			}
		}

		/// <summary>
		/// Returns {widest label, widest value}, each measured width truncated and increased by 1.
		/// Both are 0 when no list has been set.
		/// </summary>
		private int[] GetAttributeColumnWidths(Graphics g)
		{
			int col1Width = 0, col2Width = 0;
			if (attributeValues != null)
			{
				foreach (string[] values in attributeValues)
				{
					SizeF size = g.MeasureString(values[0], this.Font);
					col1Width = Math.Max(col1Width, ((int) size.Width) + 1);
					size = g.MeasureString(values[1], this.Font);
					col2Width = Math.Max(col2Width, ((int) size.Width) + 1);
				}
			}
			return new int[] { col1Width, col2Width };
		}
	}
}
