/*
 * Hosts one control, expected at Controls[0], in its own resizable top-level window placed at a
 * given point and size. Closing the window by any route calls that control's Close. The system
 * close command also clears the control's settings under Key, empties the form and notifies the
 * main form. Activation is passed on when the control is a document view.
 */
#region using

using System;
using System.Windows.Forms;
using System.Drawing;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Properties;

#endregion

namespace ServerManager.Lib.Forms
{
	public class DetachedForm : Form
	{
		public Dats Dats;
		private string key;
		public string Key
		{
			get
			{
				return key;
			} 
		}

		/// <summary>
		/// The private constructor builds the window first; this one then stores the data set and
		/// key and attaches the close and activation handlers.
		/// </summary>
		public DetachedForm(Dats dats, string key, Point pt, Size size, string text, Control ctrl)
			:this(pt, size, text, ctrl)
		{
			this.Dats = dats;
			this.key = key;
			this.FormClosed += new FormClosedEventHandler(DetachedForm_FormClosed);
			this.Activated += new EventHandler(DetachedForm_Activated);
		}
		
		private DetachedForm(Point pt, Size size, string text, Control ctrl)
		{
			this.FormBorderStyle = FormBorderStyle.Sizable;
			this.Icon = Resources.App;
			this.Location = pt;
			this.Size = size;
			this.StartPosition = FormStartPosition.Manual;
			this.Text = text;
			this.Controls.Add(ctrl);
		}

		/// <summary>
		/// Runs after the window has gone; any error from the hosted control's Close is shown to
		/// the user instead of escaping the event.
		/// </summary>
		private void DetachedForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			try
			{
				if (this.Controls.Count > 0)
				{
					BaseDetachableCtrl ckc = this.Controls[0] as BaseDetachableCtrl;
					if (ckc != null)
					{
						ckc.Close(null);
					}
				}
			} 
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private const int WM_SYSCOMMAND = 0x0112; 
		private const int SC_CLOSE = 0xF060; 

		protected override void WndProc(ref Message m)
		{
			// A system close is handled before base.WndProc, which still closes the window
			// afterwards. Because Controls is emptied here, the later FormClosed handler finds no
			// control and does not call Close a second time.
			if (m.Msg == WM_SYSCOMMAND) 
			{
				int command = m.WParam.ToInt32(); 
				if (command == SC_CLOSE) 
				{
					if (this.Controls.Count > 0)
					{
						BaseDetachableCtrl ckc = this.Controls[0] as BaseDetachableCtrl;
						if (ckc != null)
						{
							ckc.Close(null);
							ckc.ClearSettings(Key);
							this.Controls.Clear();
							MainFormHelper.IMainForm.DetachedFormClosed(this);
						}
					}
				}
			}

			base.WndProc(ref m);
		}

		/// <summary>
		/// Blocks re-entry: if forwarding activation makes the form activate again, the nested
		/// event returns at once, and finally resets the flag even on an exception.
		/// </summary>
		private bool ignoreActivated = false;

		private void DetachedForm_Activated(object sender, EventArgs e)
		{
			if (ignoreActivated)
			{
				return;
			}
			try
			{
				ignoreActivated = true;
				if (this.Controls.Count > 0)
				{
					BaseDocumentViewCtrl ckc = this.Controls[0] as BaseDocumentViewCtrl;
					if (ckc != null)
					{
						ckc.OnActivated();
					}
				}
			}
			finally
			{
				ignoreActivated = false;
			}
		}
	} // DetachedForm
}
