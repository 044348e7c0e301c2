/*
 * A document view that shows one report cfg and answers the main window's File.Save, File.Print,
 * File.Email, Report.Options and View.Refresh commands. Initialize stores the cfg and sets the
 * title. Options and Refresh both just call Initialize again with the same dats and cfg. Save and
 * Print share one flow: a FileTypeForm filled from UserPreferencesDat, the choices written back,
 * then the virtual Export writing a file that is opened with the shell. NotifyReportCfgUpdated
 * only records a newer cfg; the reload prompt waits until the view is entered and OnActivated
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using ActiproSoftware.UIStudio.Dock;
using ActiproSoftware.UIStudio.Bar;
using ActiproSoftware.WinUICore;

using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Reports;

namespace ServerManager.Lib.Reports
{
	/// <summary>
	///  Default implementation of the view control for report cfgs.
	/// Implements basic menu items to allow printing, emailing and save as in common formats
	/// </summary>
	public partial class BaseReportDocumentViewCtrl : BaseDocumentViewCtrl, IStatus
	{
		/// <summary>
		/// The cfg shown; Initialize and SynchronizePointerObject replace it, and SetTitle,
		/// OnF1Pressed and Options read it.
		/// </summary>
		protected ReportCfg cfg;
		/// <summary>
		/// A newer cfg waiting to be offered when the view is entered; null means nothing is
		/// pending.
		/// </summary>
		private ReportCfg updatedCfg;
		public ReportCfg ReportCfg
		{
			get { return cfg; }
		}

		public BaseReportDocumentViewCtrl()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// BaseReportDocumentViewCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Detail = "";
			this.Image = ServerManager.Lib.Properties.Resources.report;
			this.Name = "BaseReportDocumentViewCtrl";
			this.Enter += new System.EventHandler(this.BaseReportDocumentViewCtrl_Enter);
			this.ResumeLayout(false);

		}
		public override void Initialize(Dats dats)
		{
			base.Initialize(dats);
		}

		public override void Initialize(Dats dats, BaseCfg baseCfg)
		{
			// Cleared first so that a reload started from OnActivated with the pending cfg does
			// not ask the same question again.
			updatedCfg = null;
			base.Initialize(dats, baseCfg);
			// The cast throws InvalidCastException when the cfg is not a ReportCfg.
			this.cfg = (ReportCfg)baseCfg;
            
			// SetTitle reads this.cfg, so it must run after the assignment above.
			SetTitle();
		}
		// called when the cfg is saved to have an opportunity to update any references to the old pointer
		public virtual void SynchronizePointerObject(ReportCfg cfg)
		{
			this.cfg = cfg;
			dw.Text = cfg.Name;
			// A detached window takes the new name as its caption too.
			if (Parent is DetachedForm)
			{
				((DetachedForm)Parent).Text = cfg.Name;
			}
			this.SetTitle();
		}
		public void NotifyReportCfgUpdated(ReportCfg cfg)
		{
			this.updatedCfg = cfg;
		}
		protected override bool OnF1Pressed()
		{
			// Help is chosen by the cfg's type, so Initialize must have set cfg before F1 is
			// pressed.
			ReportFactory.HelpRequested(cfg.BaseCfg.Type, this);
			return true;
		}
		#region Misc Protected Methods

		public override bool MainBarManager_CommandClick(object sender, ActiproSoftware.UIStudio.Bar.BarCommandLinkEventArgs e)
		{
			// The base handler goes first; if it claims the command, none of the report branches
			// run. Unknown commands fall through to return false.
			if (base.MainBarManager_CommandClick(sender, e))
			{
				return true;
			}

			if (e.Command.FullName == "File.Save")
			{
				Save();
				return true;
			}
			else if (e.Command.FullName == "File.Print")
			{
				Print();
				return true;
			}
			else if (e.Command.FullName == "Report.Options")
			{
				Options();
				return true;
			}
			else if (e.Command.FullName == "View.Refresh")
			{
				RefreshState();
				return true;
			}
			else if (e.Command.FullName == "File.Email")
			{
				Email();
				return true;
			}
			return false;
		}

		private void SetTitle()
		{
			// Example: "Sales" becomes "Sales (Report)", while "Daily Report" stays unchanged;
			// Contains is case-sensitive, so "daily report" still gets the suffix.
			Title = this.cfg.Name;
			if (!cfg.Name.Contains("Report"))
			{
				Title += " (Report)";
			}
		}

		/// <summary>
		/// Empty here; Save and Print call it and then open fileName, so a view must override it to
		/// produce any output.
		/// </summary>
		protected virtual void Export(FileTypes fileType, SaveOptions saveOption, bool unicode, string fileName)
		{
		}

		/// <summary>
		/// Like Export, does nothing here; the report views override it to mail their output.
		/// </summary>
		protected virtual void Email()
		{
		}

		/// <summary>
		/// Messages of an export started from the view go to the client's log under the report's name.
		/// </summary>
		public void Status(Priority pri, string msg)
		{
			// Falls back to Title when no cfg has been set.
			Logger.Log(pri, string.Format("[Report: {0}] {1}", cfg != null ? cfg.Name : Title, msg));
		}

		/// <summary>
		/// Options and RefreshState do the same thing: rerun Initialize with the current dats and
		/// cfg, which also discards any pending updated cfg.
		/// </summary>
		private void Options()
		{
			Initialize(dats, cfg);
		}

		private void RefreshState()
		{
			Initialize(dats, cfg);
		}

		protected void Print()
		{
			// The dialog starts from the last choices stored in the user preferences.
			FileTypeForm fileTypeForm = new FileTypeForm(UserPreferencesDat.OutputFileType, UserPreferencesDat.OutputSaveOption, UserPreferencesDat.OutputUnicode);
			fileTypeForm.ShowSaveOptions = false;
			if (DialogResult.OK == fileTypeForm.ShowDialog(this))
			{
				this.SetWaitCursor();
				try
				{
					UserPreferencesDat.OutputFileType = fileTypeForm.FileType;
					UserPreferencesDat.OutputSaveOption = fileTypeForm.SaveOption;
					UserPreferencesDat.OutputUnicode = fileTypeForm.Unicode;
					// The preferences are saved before the export, so the choices are kept even if
					// Export throws; the finally block restores the cursor in either case.
					UserPreferencesDat.Instance.Save();
					string tempFileName = CBFile.GetTempFileName(FileTypeHelper.ToString(fileTypeForm.FileType));
					this.Export(fileTypeForm.FileType, fileTypeForm.SaveOption, fileTypeForm.Unicode, tempFileName);
					// The temp file is opened with the shell's associated program rather than sent
					// to a printer by this code.
					System.Diagnostics.Process.Start(tempFileName);
				}
				finally
				{
					this.SetDefaultCursor();
				}
			}
		}
		protected void Save()
		{

			FileTypeForm fileTypeForm = new FileTypeForm(UserPreferencesDat.OutputFileType, UserPreferencesDat.OutputSaveOption, UserPreferencesDat.OutputUnicode);
			if (DialogResult.OK == fileTypeForm.ShowDialog(this))
			{
				this.SetWaitCursor();
				try
				{
					UserPreferencesDat.OutputFileType = fileTypeForm.FileType;
					UserPreferencesDat.OutputSaveOption = fileTypeForm.SaveOption;
					UserPreferencesDat.OutputUnicode = fileTypeForm.Unicode;
					UserPreferencesDat.Instance.Save();
					string fileName = CBFile.GetFileName(fileTypeForm.FileType);
					// When GetFileName returns null, nothing is exported and no question is asked.
					if (fileName != null)
					{
						this.Export(fileTypeForm.FileType, fileTypeForm.SaveOption, fileTypeForm.Unicode, fileName);
						if (DialogResult.Yes == CBMessageBox.AskYesQuestion("Would you like to view the output now?"))
						{
							Process.Start(fileName);
						}

					}
				}
				finally
				{
					this.SetDefaultCursor();
				}
			}

		}

		protected void InitializeToolbar(ActiproSoftware.UIStudio.Bar.ToolBar toolbar)
		{
			// The one-argument overload gives Options on, Delete off and Explore off.
			InitializeToolbar(toolbar, false);
		}
		protected void InitializeToolbar(ActiproSoftware.UIStudio.Bar.ToolBar toolbar, bool includeDeleteButton)
		{
			InitializeToolbar(toolbar, true, includeDeleteButton, false);
		}
		protected void InitializeToolbar(ActiproSoftware.UIStudio.Bar.ToolBar toolbar, bool includeOptionsButton, bool includeDeleteButton, bool includeExploreButton)
		{
			// Add items to the toolbars
			if (toolbar.CommandLinks.Count == 0)
			{
				// Only an empty toolbar is filled, so calling this again on the same toolbar adds
				// no duplicate buttons.
				toolbar.Renderer = MainFormHelper.IMainForm.BarManager.Renderer;

				List<BarCommandLink> links = new List<BarCommandLink>();
				if (includeOptionsButton)
				{
					links.Add(MainFormHelper.IMainForm.GetBarButtonLink("Report.Options"));
				}
				links.Add(MainFormHelper.IMainForm.GetBeginBarButtonLink("File.Save"));
				links.Add(MainFormHelper.IMainForm.GetBarButtonLink("File.Print"));
				links.Add(MainFormHelper.IMainForm.GetBarButtonLink("File.Email"));
				if (includeDeleteButton)
				{
					links.Add(MainFormHelper.IMainForm.GetBeginBarButtonLink("Edit.Delete"));
				}
				if (includeExploreButton)
				{
					links.Add(MainFormHelper.IMainForm.GetBeginBarButtonLink("Report.Explore"));
				}
				toolbar.BarManager = MainFormHelper.IMainForm.BarManager;
				toolbar.CommandLinks.AddRange(links.ToArray());
				toolbar.Invalidate(InvalidationLevels.All, InvalidationTypes.All);
			}
		}


		#endregion


		private void BaseReportDocumentViewCtrl_Enter(object sender, System.EventArgs e)
		{
			// Entering the control is what lets a pending cfg update be offered.
			OnActivated();
		}
		public override void OnActivated()
		{
			try
			{
				if (updatedCfg != null)
				{
					if (DialogResult.Yes == CBMessageBox.AskYesQuestion(Resources.CONFIRM_REPORT_REFRESH))
					{
						// Reloads from the updated cfg's own Dats; Initialize then clears
						// updatedCfg.
						Initialize(updatedCfg.Dats, updatedCfg);
					}
					else
					{
						// Declining drops the update, so the question is not asked again until the
						// next notification.
						updatedCfg = null;
					}
				}
			}
			catch (Exception ex)
			{
				// Errors from the prompt or the reload are shown to the user instead of escaping
				// the Enter handler.
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// Turns the main window's copy, paste and delete shortcuts on or off; a view that handles
		/// them itself turns them back on when it gains focus (the base view turns them off).
		/// </summary>
		protected void EnableShortCutKeys(bool enable)
		{
			MainFormHelper.IMainForm.EnableCopyKeyboardShortCut(enable);
			MainFormHelper.IMainForm.EnablePasteKeyboardShortCut(enable);
			MainFormHelper.IMainForm.EnableDeleteKeyboardShortCut(enable);
		}
	}

}
