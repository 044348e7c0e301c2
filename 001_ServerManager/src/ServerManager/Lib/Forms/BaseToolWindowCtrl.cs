/*
 * Base user control for content hosted in a dock tool window, which restores and saves that
 * window's layout through LoadSettings and SaveSettings under the "Layout" section, keyed by the
 * tool window's Key. Show reads the saved State, DockStyle and Rectangle entries. It then either
 * detaches the control into a DetachedForm or docks, auto-hides, floats or tabs the window, and
 * falls back to a default placement when the entries are incomplete. Close writes the same three
 * entries back, with the rectangle in the "x,y,w,h" form that Show splits. While the control has
 * focus, the main form's copy, paste and delete shortcuts are switched off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ActiproSoftware.UIStudio.Bar;
using ActiproSoftware.UIStudio.Dock;
using ServerManager.Lib.Forms;
using ServerManager.Lib.ObjectExplorer;
using ServerManager.Lib.Ipc.Client;

namespace ServerManager.Lib.Forms
{
	public class BaseToolWindowCtrl : BaseDetachableCtrl
	{
		/// <summary>
		/// Tool window hosting this control, read by Close and both Detach overloads; Show does not
		/// assign it because its own tw parameter hides this field, so the ToolWindow property must
		/// be set before Close or Detach run.
		/// </summary>
		protected ToolWindow tw = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Settings section under which every layout entry for this control is stored.
		/// </summary>
		private const string SECTION = "Layout";

		/// <summary>
		/// Key names of the entries Show reads and Close writes; DETACHED is a value of the STATE
		/// entry, not a key.
		/// </summary>
		private const string STATE = "State";
		private const string DOCKSTYLE = "DockStyle";
		private const string RECTANGLE = "Rectangle";
		private const string DETACHED = "Detached";

		public BaseToolWindowCtrl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region Properties
		public ToolWindow ToolWindow
		{
			get { return tw; }
			set { tw = value; }
		}
		#endregion

		#region ToolBarManager and Menu Events
		/// <summary>
		/// The base handler returns false for every command; derived controls override it to handle
		/// their own commands.
		/// </summary>
		public virtual bool MainBarManager_CommandClick(object sender, BarCommandLinkEventArgs e)
		{
			return false;
		}
		#endregion

		#region Events
		/// <summary>
		/// While focus is inside the control, paste and delete shortcuts on the main form are
		/// disabled, and copy as well unless this is a LoggerCtrl, which keeps copy enabled.
		/// </summary>
		private void BaseDocumentViewCtrl_Enter(object sender, System.EventArgs e)
		{
				if (!(this is LoggerCtrl))
				{
					MainFormHelper.IMainForm.EnableCopyKeyboardShortCut(false);
				}
				MainFormHelper.IMainForm.EnablePasteKeyboardShortCut(false);
				MainFormHelper.IMainForm.EnableDeleteKeyboardShortCut(false);
		}

		/// <summary>
		/// Re-enables all three shortcuts on leaving, including copy, which a LoggerCtrl never
		/// disabled.
		/// </summary>
		private void BaseDocumentViewCtrl_Leave(object sender, System.EventArgs e)
		{
                MainFormHelper.IMainForm.EnableCopyKeyboardShortCut(true);
                MainFormHelper.IMainForm.EnablePasteKeyboardShortCut(true);
                MainFormHelper.IMainForm.EnableDeleteKeyboardShortCut(true);
		}
		#endregion

		/// <summary>
		/// Applies the saved layout to the given tool window and returns a DetachedForm only when
		/// the saved state is DETACHED; every other path returns null.
		/// </summary>
		public DetachedForm Show(DockManager dockManager, ToolWindow tw)
		{
			Dictionary<string, string> info = LoadSettings(tw.Key, SECTION);

			// All three entries are required; a missing one, or no settings at all, sends control
			// to the default placement in the else branch.
			if (info != null && info.ContainsKey(STATE) && info.ContainsKey(DOCKSTYLE) && info.ContainsKey(RECTANGLE))
			{
					// Defaults used when the rectangle does not split into exactly four parts:
					// size is the control's current size and the point is (0,0).
					Size size = new Size(this.Width, this.Height);

					Point point = new Point();
					// For example "10,20,300,200" gives point (10,20) and size 300x200; a
					// non-numeric part makes Convert.ToInt32 throw FormatException.
					string[] pt = info[RECTANGLE].Split(',');
					if (pt.Length == 4)
					{
						point.X = Convert.ToInt32(pt[0]);
						point.Y = Convert.ToInt32(pt[1]);
						size = new Size();
						size.Width = Convert.ToInt32(pt[2]);
						size.Height = Convert.ToInt32(pt[3]);
					}

					string state = info[STATE];
					if (state == DETACHED)
					{
						return Detach(tw.Text, point, size);
					}
					
					// Enum.Parse throws ArgumentException if either saved text is not a member
					// name, so the stored values must be enum names as Close writes them.
					ToolWindowState tStatem = (ToolWindowState)Enum.Parse(typeof(ToolWindowState), state);
					DockStyle dockStyle = (DockStyle)Enum.Parse(typeof(DockStyle), info[DOCKSTYLE]);

					tw.State = tStatem;
					switch (tStatem)
					{
						case ToolWindowState.AutoHidden:
							switch (dockStyle)
							{
								case DockStyle.Left:
									{
										// A saved height larger than the MDI root container's
										// client height selects the spanning variant: height 500
										// against a client height of 400 gives LeftSpan, height
										// 300 gives Left. Top and Bottom compare widths the same
										// way.
										DockOperationType type = (size.Height > dockManager.TabbedMdiRootContainer.ClientSize.Height) ?
											DockOperationType.LeftSpan : DockOperationType.Left;
										tw.DockTo(new DockObject(dockManager, DockObjectType.DockingStrip), type);
										// The window is docked to the chosen side first and then
										// collapsed to auto-hide.
										tw.AutoHide();
										break;
									}
								case DockStyle.Top:
									{
										DockOperationType type = (size.Width > dockManager.TabbedMdiRootContainer.ClientSize.Width) ?
											DockOperationType.TopSpan : DockOperationType.Top;
										tw.DockTo(new DockObject(dockManager, DockObjectType.DockingStrip), type);
										tw.AutoHide();
										break;
									}
								case DockStyle.Right:
									{
										DockOperationType type = (size.Height > dockManager.TabbedMdiRootContainer.ClientSize.Height) ?
											DockOperationType.RightSpan : DockOperationType.Right;
										tw.DockTo(new DockObject(dockManager, DockObjectType.DockingStrip), type);
										tw.AutoHide();
										break;
									}
								case DockStyle.Bottom:
									{
										DockOperationType type = (size.Width > dockManager.TabbedMdiRootContainer.ClientSize.Width) ?
											DockOperationType.BottomSpan : DockOperationType.Bottom;
										tw.DockTo(new DockObject(dockManager, DockObjectType.DockingStrip), type);
										tw.AutoHide();
										break;
									}
							}

							// An empty 0x0 size is not applied, leaving the docked size as it is.
							if (!size.IsEmpty)
							{
								tw.DockedSize = size;
							}
							break;
						case ToolWindowState.Docked:
							switch (dockStyle)
							{
								case DockStyle.Left:
									{
										DockOperationType type = (size.Height > dockManager.TabbedMdiRootContainer.ClientSize.Height) ?
											DockOperationType.LeftSpan : DockOperationType.Left;
										tw.DockTo(new DockObject(dockManager, DockObjectType.DockingStrip), type);
										break;
									}
								case DockStyle.Top:
									{
										DockOperationType type = (size.Width > dockManager.TabbedMdiRootContainer.ClientSize.Width) ?
											DockOperationType.TopSpan : DockOperationType.Top;
										tw.DockTo(new DockObject(dockManager, DockObjectType.DockingStrip), type);
										break;
									}
								case DockStyle.Right:
									{
										DockOperationType type = (size.Height > dockManager.TabbedMdiRootContainer.ClientSize.Height) ?
											DockOperationType.RightSpan : DockOperationType.Right;
										tw.DockTo(new DockObject(dockManager, DockObjectType.DockingStrip), type);
										break;
									}
								case DockStyle.Bottom:
									{
										DockOperationType type = (size.Width > dockManager.TabbedMdiRootContainer.ClientSize.Width) ?
											DockOperationType.BottomSpan : DockOperationType.Bottom;
										tw.DockTo(new DockObject(dockManager, DockObjectType.DockingStrip), type);
										break;
									}
							}

							// For a docked window both the stored docked size and the live
							// container size are set.
							if (!size.IsEmpty)
							{
								tw.DockedSize = size;
								tw.ToolWindowContainer.Size = size;
							}
							tw.Activate(false);
							break;
						case ToolWindowState.Floating:
							// Floating is the only state that uses the saved location as well as
							// the size.
							tw.FloatingLocation = point;
							tw.FloatingSize = size;
							tw.Activate(false);
							break;
						case ToolWindowState.Tabbed:
							tw.Activate(false);
							break;
					}					
			}
			else
			{
                // Without a complete saved layout, LoggerCtrl and FindAllCtrl dock to the bottom
                // strip and every other control opens as a tabbed document.
                LoggerCtrl loggerCtrl = this as LoggerCtrl;
				FindAllCtrl findAllCtrl = this as FindAllCtrl;
				if (loggerCtrl != null)
					tw.DockTo(new DockObject(dockManager, DockObjectType.DockingStrip), DockOperationType.Bottom);
				else if (findAllCtrl != null)
					tw.DockTo(new DockObject(dockManager, DockObjectType.DockingStrip), DockOperationType.Bottom);
				else
					tw.State = ToolWindowState.Tabbed;
			}
			return null;
		}

		/// <summary>
		/// Saves the current layout; a null e marks the detached case, where the rectangle comes
		/// from the bounds of the hosting DetachedForm.
		/// </summary>
		public override void Close(TabbedMdiWindowClosingEventArgs e)
		{
			Dictionary<string, string> info = new Dictionary<string, string>();
			string rect = null;
			if (e == null)
			{
				info.Add(STATE, DETACHED);
				info.Add(DOCKSTYLE, DockStyle.None.ToString());
				DetachedForm form = this.ParentForm as DetachedForm;  // Where it was detached to
				if (form != null)
				{
					rect = string.Format("{0},{1},{2},{3}", form.Left, form.Top, form.Width, form.Height);
				}
			}
			else
			{
				// Show reads this state text back; each rectangle below uses the four-part format
				// that Show splits.
				info.Add(STATE, tw.State.ToString());
				switch (tw.State)
				{
					case ToolWindowState.AutoHidden:
						info.Add(DOCKSTYLE, tw.AutoHideContainer.RootDock.ToString());
						// Auto-hidden and docked windows store (0,0) as the location, since Show
						// uses only the size for those states.
						rect = string.Format("{0},{1},{2},{3}", 0, 0, tw.DockedSize.Width, tw.DockedSize.Height);
						break;
					case ToolWindowState.Docked:
						// If the container is gone, the method returns without calling
						// SaveSettings.
						if (tw.ToolWindowContainer == null)
							return;

						info.Add(DOCKSTYLE, tw.ToolWindowContainer.RootDock.ToString());
						rect = string.Format("{0},{1},{2},{3}", 0, 0, tw.ToolWindowContainer.Width, tw.ToolWindowContainer.Height);
						break;
					case ToolWindowState.Floating:
						info.Add(DOCKSTYLE, DockStyle.None.ToString());
						rect = string.Format("{0},{1},{2},{3}", tw.FloatingLocation.X, tw.FloatingLocation.Y, tw.FloatingSize.Width, tw.FloatingSize.Height);
						break;
					case ToolWindowState.Tabbed:
						if (tw.TabbedMdiContainer == null)
							return;

						// Tabbed windows are stored as Fill; for this state Show ignores the dock
						// style and rectangle and only activates the window.
						info.Add(DOCKSTYLE, DockStyle.Fill.ToString());
						rect = string.Format("{0},{1},{2},{3}", tw.TabbedMdiContainer.Location.X, tw.TabbedMdiContainer.Location.Y, tw.TabbedMdiContainer.Width, tw.TabbedMdiContainer.Height);
						break;
				}
			}
			// When rect stays null, for example a detached control whose parent is not a
			// DetachedForm, no Rectangle entry is written, and Show later treats the layout as
			// missing and uses the default placement.
			if (!String.IsNullOrEmpty(rect))
				info.Add(RECTANGLE, rect);
			SaveSettings(tw.Key, SECTION, info);
		}

		/// <summary>
		/// Detaches at the tool window's location converted to screen coordinates, keeping the
		/// control's current size.
		/// </summary>
		public override DetachedForm Detach()
		{
			string text = tw.Text;
            Point point = this.PointToScreen(tw.Location);
			return Detach(text, point, this.Size);
		}

		public override DetachedForm Detach(string text, Point pt, Size size)
		{
			// The control is taken out of the tool window before the window closes, so it is no
			// longer its child when handed to the new DetachedForm.
			tw.Controls.Remove(this);
			tw.Close();
			DetachedForm form = new DetachedForm(dats, tw.Key, pt, size, text, this);
			form.Show();
			return form;
		}

 		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are disposed only on explicit disposal, not when called from a
			// finalizer.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BaseDocumentViewCtrl
            // 
            this.Name = "BaseDocumentViewCtrl";
            this.Leave += new System.EventHandler(this.BaseDocumentViewCtrl_Leave);
            this.Enter += new System.EventHandler(this.BaseDocumentViewCtrl_Enter);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
