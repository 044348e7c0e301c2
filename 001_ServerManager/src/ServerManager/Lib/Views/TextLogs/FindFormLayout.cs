using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ServerManager.Lib.Views.TextLogs
{
	/// <summary>
	/// The common layout of the find windows: the message box, Match case, Regular expression and
	/// Search up, then the Find Next, Mark All and Clear Marks buttons; AddField adds a labelled
	/// box below the message.
	/// </summary>
	internal static class FindFormLayout
	{
		private const int ROW = 28;

		public static void Build(Form form, TextBox txtMessage, CheckBox chkMatchCase, CheckBox chkUseRegEx,
			CheckBox chkSearchUp, EventHandler findNext, EventHandler markAll, EventHandler clearMarks)
		{
			form.SuspendLayout();
			form.ClientSize = new Size(432, 120);
			form.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			form.ShowInTaskbar = false;
			AddField(form, "Find &what:", txtMessage);
			AddCheck(form, chkMatchCase, "Match &case", 8);
			AddCheck(form, chkUseRegEx, "Regular e&xpression", 112);
			AddCheck(form, chkSearchUp, "Search u&p", 248);
			Button btnFind = AddButton(form, "&Find Next", 0, findNext);
			AddButton(form, "&Mark All", 1, markAll);
			AddButton(form, "C&lear Marks", 2, clearMarks);
			form.AcceptButton = btnFind;
			form.ResumeLayout(false);
		}

		/// <summary>Adds a labelled box in the next row, moving the check boxes down.</summary>
		public static void AddField(Form form, string label, TextBox txt)
		{
			int rows = form.Controls.OfType<TextBox>().Count();
			int top = 8 + rows * ROW;
			Label lbl = new Label();
			lbl.AutoSize = true;
			lbl.Location = new Point(8, top + 3);
			lbl.Text = label;
			txt.Location = new Point(80, top);
			txt.Size = new Size(240, 20);
			txt.TabIndex = rows;
			form.Controls.Add(lbl);
			form.Controls.Add(txt);
			foreach (Control c in form.Controls)
			{
				if (c is CheckBox)
					c.Top = 8 + (rows + 1) * ROW;
			}
			form.ClientSize = new Size(form.ClientSize.Width, Math.Max(120, 8 + (rows + 2) * ROW + 8));
		}

		private static void AddCheck(Form form, CheckBox chk, string text, int left)
		{
			int rows = form.Controls.OfType<TextBox>().Count();
			chk.AutoSize = true;
			chk.Location = new Point(left, 8 + rows * ROW);
			chk.Text = text;
			form.Controls.Add(chk);
		}

		private static Button AddButton(Form form, string text, int index, EventHandler click)
		{
			Button btn = new Button();
			btn.Location = new Point(336, 8 + index * ROW);
			btn.Size = new Size(88, 23);
			btn.Text = text;
			btn.TabIndex = 20 + index;
			btn.Click += click;
			form.Controls.Add(btn);
			return btn;
		}
	}
}
