/*
 * A file node for text logs. It adds watch, view top, view and merge commands, and its Properties
 * targets the repository log rather than the file. Repository ids are built fresh from the primary
 * data provider, the host and the full file name.
 */
using System.Collections.Generic;

using ActiproSoftware.UIStudio.Bar;

using ServerManager.Lib.Monitors;

using ServerManager.Lib.Data;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Views.TextLogs;

namespace ServerManager.Lib.TreeNodes
{
	public class TextLogMonitorMaskItemTreeNode: BaseFileMonitorMaskItemTreeNode
	{
		public TextLogMonitorMaskItemTreeNode(IMainForm mainForm, HostTemplateContainer container, BaseCollectionMonitorStateDat state, IKeyCaptionPair userData, string fileName)
		: base(mainForm, container, state, userData, fileName)
		{}
		
		/* Command Implementation */

		public override bool CommandClick(ActiproSoftware.UIStudio.Bar.BarCommandLinkEventArgs e)
		{
			if (base.CommandClick(e))
				return (true);
			
			// These log commands run only when the base handler, including Edit.FileProperties,
			// has not already claimed the command.
			switch (e.Command.FullName)
			{
				case "Logs.Watch":
					this.WatchLog();
					return (true);
				case "Logs.ViewTop":
					this.ViewTop();
					return (true);
				case "Logs.View":
					this.View();
					return (true);
				case "Logs.Merge":
					this.Merge();
					return (true);
				default:
					return (false);
			}
		}
		
		public override void ShowPopupMenu()
		{
			// The menu starts with MonitorDetail and optional ClearAlert, then a log group, a
			// properties group, and TemplateProperties and FileProperties.
			List<BarCommandLink> barCommandLinks = new List<BarCommandLink>();
			barCommandLinks.Add(this.mainForm.GetBarButtonLink("View.MonitorDetail"));
			if (this.ShowClearAlertCommand())
				barCommandLinks.Add(this.mainForm.GetBarButtonLink("Edit.ClearAlert"));
			barCommandLinks.Add(this.mainForm.GetBeginBarButtonLink("Logs.Watch"));
			barCommandLinks.Add(this.mainForm.GetBarButtonLink("Logs.ViewTop"));
			barCommandLinks.Add(this.mainForm.GetBarButtonLink("Logs.View"));
			barCommandLinks.Add(this.mainForm.GetBarButtonLink("Logs.Merge"));
			barCommandLinks.Add(mainForm.GetBeginBarButtonLink("Edit.Properties"));
			barCommandLinks.Add(this.mainForm.GetBarButtonLink("Edit.TemplateProperties"));
			barCommandLinks.Add(mainForm.GetBarButtonLink("Edit.FileProperties"));

			if (barCommandLinks.Count > 0)
				this.mainForm.ShowPopup(barCommandLinks);
		}
		
		private void WatchLog()
		{
			// Watching uses the host cfg and file name directly rather than a repository log id.
			TextLogCtrl.Watch(this.dats, this.container.HostCfg, this.fileName, this.TreeView);
		}
		
		private RepositoryTextLogId GetRepositoryLog()
		{
			// A new id is built on every call, so it always reflects the current primary data
			// provider.
			return new RepositoryTextLogId(this.dats.DataProvidersDat.PrimaryDataProviderCfg, this.container.HostCfg.Host, this.fileName);
		}
		
		private void ViewTop()
		{
			TextLogConsolidationMaxRowsCtrl.Open(this.dats, GetRepositoryLog(), this.TreeView);
		}

		private void View()
		{
			TextLogConsolidationCtrl.Open(this.dats, GetRepositoryLog(), this.TreeView);
		}

		private void Merge()
		{
			// This calls the Merge overload that takes no list of log ids, unlike the mask node's
			// Merge, which passes one id per file.
			TextLogConsolidationCtrl.Merge(this.dats, this.TreeView);
		}

		public override bool ViewProperties()
		{
			// Properties opens the repository log's own properties rather than the base's.
			GetRepositoryLog().ViewProperties();
			return (true);
		}
	}
}
