/*
 * A mask node for text log monitors. It keeps the base refresh but creates text log file nodes,
 * and adds Logs.Merge, which merges the logs of every file child from the primary data provider.
 */
using System.Collections.Generic;

using ActiproSoftware.UIStudio.Bar;

using ServerManager.Lib.Data;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Views.TextLogs;

namespace ServerManager.Lib.TreeNodes
{
	public class TextLogMonitorItemTreeNode: BaseFileMonitorItemTreeNode
	{
		public TextLogMonitorItemTreeNode(IMainForm mainForm, HostTemplateContainer container, BaseCollectionMonitorStateDat state, IMaskCfg userData)
		: base(mainForm, container, state, userData)
		{
		}
				
		protected override BaseFileMonitorMaskItemTreeNode CreateMaskItemTreeNode(string fileName)
		{
			// Each file child is created as a TextLogMonitorMaskItemTreeNode, which supplies the
			// log view commands.
			return new TextLogMonitorMaskItemTreeNode(mainForm, container, this.state, userData, fileName);
		}

		/* Command Implementation */
		
		public override bool CommandClick(ActiproSoftware.UIStudio.Bar.BarCommandLinkEventArgs e)
		{
			if (base.CommandClick(e))
				return (true);

			// Logs.Merge is handled only if the base did not already handle the command.
			switch (e.Command.FullName)
			{
				case "Logs.Merge":
					this.Merge();
					return (true);
				default:
					return (false);
			}
		}

		public override void ShowPopupMenu()
		{
			List<BarCommandLink> barCommandLinks = new List<BarCommandLink>();
			barCommandLinks.Add(this.mainForm.GetBarButtonLink("View.MonitorDetail"));
			if (this.ShowClearAlertCommand())
				barCommandLinks.Add(this.mainForm.GetBarButtonLink("Edit.ClearAlert"));
			barCommandLinks.Add(this.mainForm.GetBarButtonLink("Logs.Merge"));
			barCommandLinks.Add(mainForm.GetBeginBarButtonLink("Edit.TemplateProperties"));

			if (barCommandLinks.Count > 0)
				this.mainForm.ShowPopup(barCommandLinks);
		}

		private void Merge()
		{
			// One repository log id is built per file child, all against the primary data provider
			// and this host.
			List<RepositoryTextLogId> rlis = new List<RepositoryTextLogId>();
			DataProviderCfg dpCfg = dats.DataProvidersDat.PrimaryDataProviderCfg;
			// The foreach casts every child to TextLogMonitorMaskItemTreeNode, so every child in
			// Nodes must be of that type.
			foreach (TextLogMonitorMaskItemTreeNode etiTn in this.Nodes)
			{
				// The id here uses HostCfg.Host, as the file node's own id does.
				rlis.Add(new RepositoryTextLogId(dpCfg, container.HostCfg.Host, etiTn.FileName));
			}

			// With no file children there is nothing to merge, so an exception carrying the
			// resource message is thrown before any merge view opens.
			if (rlis.Count == 0)
				throw new System.Exception(ServerManager.Lib.Properties.Resources.STR_NO_ENTRIES_FOUND);
			
			TextLogConsolidationCtrl.Merge(this.dats, rlis, this.TreeView);
		}
	}
}
