using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ActiproSoftware.UIStudio.Bar;
using ActiproSoftware.UIStudio.Dock;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Monitors;

namespace ServerManager.Lib.Forms
{
	/// <summary>
	/// Base of the document views: a title header (title, detail line, image, help link) above the
	/// view's own controls. F1 opens the view's help topic unless the view handles it itself.
	/// While the view has the focus, the main form's copy, paste and delete shortcuts are off.
	/// </summary>
	public class BaseDocumentViewCtrl : BaseDetachableCtrl
	{
		private readonly TitleCtrl titleCtrl = new TitleCtrl();

		public BaseDocumentViewCtrl()
		{
			this.titleCtrl.Dock = DockStyle.Top;
			this.titleCtrl.Height = 48;
			this.titleCtrl.Name = "titleCtrl";
			this.Controls.Add(this.titleCtrl);
			this.Name = "BaseDocumentViewCtrl";
			this.Enter += new EventHandler(this.BaseDocumentViewCtrl_Enter);
			this.Leave += new EventHandler(this.BaseDocumentViewCtrl_Leave);
		}

		#region Properties
		[Category("Title")]
		public string Title
		{
			get { return titleCtrl.Text; }
			set { titleCtrl.Text = value; }
		}

		[Category("Title")]
		public string Detail
		{
			get { return titleCtrl.DetailText; }
			set { titleCtrl.DetailText = value; }
		}

		[Category("Title")]
		public Image Image
		{
			get { return titleCtrl.Image; }
			set { titleCtrl.Image = value; }
		}

		/// <summary>The topic F1 and the header's help link open (see HelpTopics).</summary>
		[Category("Title")]
		public ushort HelpTopic
		{
			get { return (ushort)titleCtrl.HelpTopic; }
			set { titleCtrl.HelpTopic = value; }
		}

		[Category("Title")]
		public bool TitleCtrlAlignTexts
		{
			get { return titleCtrl.AlignTexts; }
			set { titleCtrl.AlignTexts = value; }
		}

		[Category("Title")]
		public int TitleCtrlHeight
		{
			get { return titleCtrl.Height; }
			set { titleCtrl.Height = value; }
		}

		/// <summary>The document window that holds the view; null while it is detached.</summary>
		[Browsable(false)]
		public DocumentWindow DocumentWindow
		{
			get { return this.Parent as DocumentWindow; }
		}

		protected DocumentWindow dw
		{
			get { return DocumentWindow; }
		}
		#endregion

		#region Initialize
		public virtual void Initialize(Dats dats)
		{
			this.dats = dats;
		}

		public virtual void Initialize(Dats dats, BaseCfg baseCfg)
		{
			Initialize(dats);
		}

		public virtual void Initialize(HostTemplateContainer container)
		{
			Initialize(container.Dats);
		}
		#endregion

		/// <summary>
		/// Keeps the header last in the z-order, so it is docked before the view's own controls
		/// and a control docked to fill takes the space below it.
		/// </summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if (e.Control != titleCtrl)
				titleCtrl.SendToBack();
		}

		/// <summary>Called after a saved configuration replaced the one the view points to.</summary>
		public virtual void SynchronizePointerObject()
		{
		}

		/// <summary>Called after the host/template pair the view shows was saved again.</summary>
		public virtual void SynchronizePointerObject(HostTemplateContainer container)
		{
			SynchronizePointerObject();
		}

		/// <summary>Returns true when the view handled the main bar's command.</summary>
		public virtual bool MainBarManager_CommandClick(object sender, BarCommandLinkEventArgs e)
		{
			return false;
		}

		/// <summary>Returns true when the view showed its own help.</summary>
		protected virtual bool OnF1Pressed()
		{
			return false;
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.F1)
			{
				if (!OnF1Pressed())
					CBHelpNavigator.Show(HelpTopic);
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void BaseDocumentViewCtrl_Enter(object sender, EventArgs e)
		{
			MainFormHelper.IMainForm.EnableCopyKeyboardShortCut(false);
			MainFormHelper.IMainForm.EnablePasteKeyboardShortCut(false);
			MainFormHelper.IMainForm.EnableDeleteKeyboardShortCut(false);
		}

		private void BaseDocumentViewCtrl_Leave(object sender, EventArgs e)
		{
			MainFormHelper.IMainForm.EnableCopyKeyboardShortCut(true);
			MainFormHelper.IMainForm.EnablePasteKeyboardShortCut(true);
			MainFormHelper.IMainForm.EnableDeleteKeyboardShortCut(true);
		}

		/// <summary>
		/// Reloads what the view shows; autoRefresh is set when a timer asks rather than the user.
		/// A view with nothing to reload keeps this base, which does nothing.
		/// </summary>
		public virtual void RefreshView(bool autoRefresh)
		{
		}

		/// <summary>
		/// Set once the view is being disposed, so late worker callbacks leave its controls alone.
		/// </summary>
		protected bool isDisposing;

		protected override void Dispose(bool disposing)
		{
			isDisposing = true;
			base.Dispose(disposing);
		}

		/// <summary>
		/// A message of the view (e.g. a failed read) goes to the program's log.
		/// </summary>
		public void Status(ServerManager.Lib.Logging.Priority pri, string msg)
		{
			ServerManager.Lib.Logging.Logger.Log(pri, msg);
		}
	}
}
