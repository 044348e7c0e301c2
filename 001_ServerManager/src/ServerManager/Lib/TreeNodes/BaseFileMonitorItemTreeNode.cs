using System.Collections.Generic;
using System.Linq;

using Renci.SshNet;

using ActiproSoftware.UIStudio.Bar;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.Security;
using ServerManager.Lib.IO;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.TreeNodes
{
	/// <summary>
	/// One configured mask. When the name is a wildcard mask, the node expands into one child per
	/// matching file.
	/// </summary>
	public class BaseFileMonitorItemTreeNode: BaseCollectionMonitorItemTreeNodeEx
	{
		protected BaseCollectionMonitorStateDat state;
		
		public BaseFileMonitorItemTreeNode(IMainForm mainForm, HostTemplateContainer container, BaseCollectionMonitorStateDat state, IMaskCfg maskCfg)
		: base(mainForm, container, state, maskCfg)
		{
			// Creates an empty child node if it's a mask
			if (CBFile.IsMask(maskCfg.Name))
				this.Nodes.Add(new EmptyTreeNode());
		}

		/* Methods */

		protected virtual BaseFileMonitorMaskItemTreeNode CreateMaskItemTreeNode(string fileName)
		{
			return new BaseFileMonitorMaskItemTreeNode(mainForm, container, state, userData, fileName);
		}
		
		/// <summary>
		/// The summary is looked up by this node's Key, which is the mask name. No recorded result
		/// shows as Initialized, and the message becomes the tooltip only for states above
		/// OK.
		/// </summary>
		protected override MonitorStates GetSavedMonitorState(BaseCollectionMonitorStateDat state, ref string tooltip)
		{
			MonitorResult mr = state.GetLastItemResultSummary(this.Key);
			if (mr == null)
				return MonitorStates.Initialized;
			else
			{
				if (mr.MonitorState > MonitorStates.OK)
					tooltip = mr.Message;
				return mr.MonitorState;
			}
		}
		
		public override void RefreshChildren()
		{
			// The userData passed to the constructor is always the IMaskCfg.
			IMaskCfg maskCfg = (IMaskCfg) this.userData;
			
			if (this.state == null)
			{
				this.state = (BaseCollectionMonitorStateDat) this.dats.IpcClient.GetMonitorStateDat(this.container.HostCfg, this.container.TemplateCfg);
			}
			List<string> fileNames;
			BaseCollectionMonitorResult rcspr = (BaseCollectionMonitorResult) state.Result;
			// When the monitor has collected results, the file list comes from those results with
			// no remote access. Otherwise the files are listed over SFTP or through Windows
			// impersonation.
			if (rcspr.Items.Count > 0)
			{
				fileNames = new List<string>();
				foreach (BaseFileResultItem rcspri in rcspr.Items)
				{
					if (rcspri.Key == maskCfg.Name)
					{
						fileNames.Add(rcspri.FileName);
					}
				}
			}
			else if (this.HostCfg.SftpClientCfg.Enabled)
			{
				using (SftpClient sftpClient = this.HostCfg.CreateSftpClient())
				{
					// The using block disposes the SFTP client even when listing throws.
					fileNames = maskCfg.GetMatchingFiles(sftpClient, true);
				}
			}
			else
			{
				try
				{
					using (new Impersonation(this.HostCfg))
					{
						fileNames = maskCfg.GetMatchingFiles(this.HostCfg, true);
					}
				}
				catch (System.UnauthorizedAccessException uae)
				{
					// An access failure leaves the existing children untouched and stops the
					// refresh.
					this.HandleAccessViolation(uae);
					return;
				}
			}

			List<BaseTreeNode> treeNodes = null;
			// Looks for nodes to remove
			foreach (object o in this.Nodes)
			{
				BaseFileMonitorMaskItemTreeNode itiTn = o as BaseFileMonitorMaskItemTreeNode;
				if (itiTn != null)
				{
					bool exists = false;
					// Nodes whose file no longer appears in the current list are removed.
					foreach (string fileName in fileNames)
					{
						if (fileName == itiTn.FileName)
						{
							exists = true;
							break;
						}
					}
					if (!exists)
					{
						if (treeNodes == null)
							treeNodes = new List<BaseTreeNode>();
						treeNodes.Add(itiTn);
					}
				}
			}

			if (treeNodes != null)
				this.RemoveNodes(treeNodes);

			List<BaseFileMonitorMaskItemTreeNode> newNodes = null;
			// Looks for new nodes to add
			if (state != null && fileNames != null)
			{
				foreach (string fileName in fileNames)
				{
					// Empty file names are skipped so that no node is created without a name.
					if (!string.IsNullOrEmpty(fileName))
					{
						if (!this.ContainsRepresentative(fileName))
						{
							if (newNodes == null)
								newNodes = new List<BaseFileMonitorMaskItemTreeNode>();
							newNodes.Add(this.CreateMaskItemTreeNode(fileName));
						}
					}
				}
				// Adds the new nodes
				if (newNodes != null)
				{
					IEnumerable<BaseTreeNode> newNodesTreeNodes = newNodes.Select<BaseFileMonitorMaskItemTreeNode, BaseTreeNode>(i => i);
					this.AddNodeRange(newNodesTreeNodes.ToList());
				}
			}
		}

		/// <summary>
		/// Stores the parent's state snapshot first so that the refresh below uses it and does not
		/// fetch a new one.
		/// </summary>
		public override void RefreshChildren(BaseCollectionMonitorStateDat state)
		{
			this.state = state;
			this.RefreshChildren();
		}
		
		protected override void SetImage(BaseCollectionMonitorStateDat state)
		{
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

			// Expanded per-file children get the same state so their icons stay in step with this
			// node.
			if (this.Expanded)
			{
				foreach (object o in this.Nodes)
				{
					BaseFileMonitorMaskItemTreeNode itiTn = o as BaseFileMonitorMaskItemTreeNode;
					if (itiTn != null)
					{
						itiTn.RefreshState(state);
					}
				}
			}
		}
	
		/* Command Implementation */
		
		public override void ShowPopupMenu()
		{
			List<BarCommandLink> barCommandLinks = new List<BarCommandLink>();
			barCommandLinks.Add(this.mainForm.GetBarButtonLink("View.MonitorDetail"));
			if (this.ShowClearAlertCommand())
				barCommandLinks.Add(this.mainForm.GetBarButtonLink("Edit.ClearAlert"));
			barCommandLinks.Add(mainForm.GetBeginBarButtonLink("Edit.TemplateProperties"));

			if (barCommandLinks.Count > 0)
				this.mainForm.ShowPopup(barCommandLinks);
		}

	}
}
