using System.Collections.Generic;

using ActiproSoftware.UIStudio.Bar;

using ServerManager.Lib.Data;
using ServerManager.Lib.IO;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Wmi;

namespace ServerManager.Lib.TreeNodes
{
	/// <summary>
	/// One concrete file matched by a mask. The full path is kept in fileName and only the short
	/// name is shown.
	/// </summary>
	public class BaseFileMonitorMaskItemTreeNode: BaseCollectionMonitorItemTreeNode
	{
		protected string fileName;

		public BaseFileMonitorMaskItemTreeNode(IMainForm mainForm, HostTemplateContainer container, BaseCollectionMonitorStateDat state, IKeyCaptionPair userData, string fileName)
		: base(mainForm, container, userData)
		{
			// Wrinting fileName variable
			this.fileName = fileName;

			// FileInfo is used only to take the file name part of the path for display.
			System.IO.FileInfo fi = new System.IO.FileInfo(fileName);
			this.Text = fi.Name;
			// Set after fileName is assigned, because SetImage returns early while fileName is
			// null.
			this.SetImage(state);
		}

		/* Properties */
		
		public string FileName
		{
			get {return (this.fileName);}
		}

		/* Methods */

		public override bool IsRepresentativeOf(object obj)
		{
			// Matches on the full path by exact, case-sensitive string comparison, so the same
			// file spelled differently becomes a separate node.
			string fn = obj as string;
			if (fn == null)
				return (false);
			return (this.fileName == fn);
		}
		
		protected override void SetImage(BaseCollectionMonitorStateDat state)
		{
			if (this.fileName == null)
				return;
			
			int arcImageIndex = this.ImageIndex;
			string tooltip = null;

			BaseTemplateCfg btCfg = this.container.TemplateCfg.BaseCfg;

			// Check if the template is enabled
			if (!btCfg.TemplateCfg.EnableDisableCfg.Enabled || btCfg.TemplateCfg.EnableDisableCfg.Disabled)
			{
				arcImageIndex = 98;
				tooltip = btCfg.TemplateCfg.EnableDisableCfg.EnabledStateString;
			}
			else
			{
				this.monitorState = this.GetSavedMonitorState(state, ref tooltip);
			
				arcImageIndex = ImageIndexHelper.GetLogImageIndex(this.monitorState);
			}

			this.SetImageAndToolTip(arcImageIndex, tooltip);
		}

		protected override MonitorStates GetSavedMonitorState(BaseCollectionMonitorStateDat state, ref string tooltip)
		{
			// Only state objects that implement IFileResultItem carry per-file results. For any
			// other state, and when no result exists, the file shows as Initialized.
			IFileResultItem ifri = state as IFileResultItem;
			if (ifri == null)
				return MonitorStates.Initialized;
			
			MonitorResult mr = ifri.GetLastItemResult(this.Key, this.fileName);
			if (mr == null)
				return MonitorStates.Initialized;
			else
			{
				if (mr.MonitorState > MonitorStates.OK)
					tooltip = mr.Message;
				return mr.MonitorState;
			}
		}

		/* Command Implementation */

		public override bool CommandClick(ActiproSoftware.UIStudio.Bar.BarCommandLinkEventArgs e)
		{
			if (base.CommandClick(e))
				return (true);
			
			string commandName = e.Command.FullName;
			if (commandName == "Edit.FileProperties")
			{
				this.ViewFileProperties();
				return (true);
			}
			return (false);
		}

		public override void ShowPopupMenu()
		{
			List<BarCommandLink> barCommandLinks = new List<BarCommandLink>();
			barCommandLinks.Add(this.mainForm.GetBarButtonLink("View.MonitorDetail"));
			if (this.ShowClearAlertCommand())
				barCommandLinks.Add(this.mainForm.GetBarButtonLink("Edit.ClearAlert"));
			barCommandLinks.Add(this.mainForm.GetBeginBarButtonLink("Edit.TemplateProperties"));
			barCommandLinks.Add(mainForm.GetBeginBarButtonLink("Edit.FileProperties"));

			if (barCommandLinks.Count > 0)
				this.mainForm.ShowPopup(barCommandLinks);
		}

		protected override void ClearAlert()
		{
			// Clears the alert for this mask and file only, not for the whole template.
			this.dats.IpcClient.ClearAlert(this.container.HostCfg, this.container.TemplateCfg, Key, fileName);
		}
		
		private void ViewFileProperties()
		{
			WindowsPropertiesHelper.ViewFileProperties(this.container.HostCfg, this.fileName);
		}
	}
}
