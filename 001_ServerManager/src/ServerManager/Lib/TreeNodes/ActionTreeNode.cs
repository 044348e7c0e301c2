/*
 * Represents one ActionCfg as a node beneath an action group node, taking its Dats from the config
 * and showing the config's name. A rename builds a new ActionCfg and stores it through
 * ActionsDat.SetItem. SynchronizePointerObject then reloads the stored item by Id and updates the
 * node text, the image and the title of any open properties view. RefreshChildren lists, as child
 * nodes, the templates, reports and auto-configs that reference this action. Copy, paste and
 * delete go through the clipboard, DeleteObjectHelper and Dats, and drag-and-drop is forwarded to
 * the parent node.
 */
using System.Collections.Generic;
using System.Linq;

using ActiproSoftware.UIStudio.Bar;

using ServerManager.Lib.Actions;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Data;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Reports;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.TreeNodes
{
	public class ActionTreeNode: BaseGroupAssignmentTreeNode, INameTreeNode, IDropDownTreeViewCtrlItem
	{
		/// <summary>
		/// SynchronizePointerObject swaps this field for the instance ActionsDat currently holds
		/// under the same Id, and every other member reads through it.
		/// </summary>
		private ActionCfg cfg;

		public ActionTreeNode(IMainForm mainForm, ActionCfg cfg)
		: base(cfg.Dats, mainForm )
		{
			this.cfg = cfg;

			this.SetImage();

			this.Text = cfg.Name;

			// GUI nondependable code brach
			if (mainForm != null)
			{
				// The EmptyTreeNode child is added only when a main form is given; with a null
				// mainForm the node starts with no children.
				this.Nodes.Add(new EmptyTreeNode(mainForm));
			}
		}

		public override BaseGroupAssignmentCfg BaseGroupAssignmentCfg
		{
			get {return this.cfg;}
		}

		public ActionCfg Cfg
		{
			get {return this.cfg;}
		}

		public override bool IsRepresentativeOf(object obj)
		{
			return (this.cfg.Equals(obj));
		}

		public object Value
		{
			get
			{
				return this.cfg;
			}
		}

		public ServerManager.Lib.Groups.ActionGroupCfg ActionGroupCfg
		{
			// The node must sit under an ActionGroupTreeNode: with a null Parent or any other
			// parent type this cast throws. Delete and Paste use this property to find the target
			// group.
			get {return (ServerManager.Lib.Groups.ActionGroupCfg) ((ActionGroupTreeNode) this.Parent).Cfg;}
		}


		public void AfterLabelEdit(System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			// The edited label goes onto a new ActionCfg built from the current one, and that
			// object, not this.cfg, is what SetItem receives. This node's own cfg and Text change
			// only when SynchronizePointerObject reloads the item.
			ActionCfg actionCfg = new ActionCfg(cfg.Dats, this.cfg);
			actionCfg.Name = e.Label;
			cfg.Dats.ActionsDat.SetItem(actionCfg, true);
		}

		public override void CloseReferences()
		{
			this.mainForm.CloseDocumentView(cfg.PropertiesDocumentViewKey);
		}

		public override bool ViewProperties()
		{
			cfg.ViewProperties();
			return (true);
		}
		
		public override void SynchronizePointerObject()
		{
			// If the store no longer returns an item for this Id, the method returns and leaves
			// the node exactly as it was.
			ActionCfg actionCfg = cfg.Dats.ActionsDat.GetItem(cfg.Id);
			if (actionCfg == null)
				return;
			
			this.cfg = actionCfg;
			
			if (this.Text != this.cfg.Name)
				this.Text = this.cfg.Name;

			this.SetImage();
			
			if (this.mainForm != null)
			{
				// A properties view is retitled only if GetDocumentView returns one of type
				// ActionPropertiesDocumentViewCtrl for this key. With no main form this step is
				// skipped.
				ActionPropertiesDocumentViewCtrl viewObject = this.mainForm.GetDocumentView(this.cfg.PropertiesDocumentViewKey, false) as ActionPropertiesDocumentViewCtrl;
				if (viewObject != null)
				{
					viewObject.SetTitle(this.cfg);
				}
			}
		}
		
		/// <summary>
		/// Three kinds of link are rebuilt, in this order: templates, reports, auto-configs. Each
		/// asks its own Dat for the items referencing this cfg and hands them to the base
		/// RefreshChildren along with the child node type.
		/// </summary>
		public override void RefreshChildren()
		{
			RefreshTemplateLinks();
			RefreshReportLinks();
			RefreshAutoConfigLinks();
		}

		private void RefreshTemplateLinks()
		{
			IEnumerable<BasePkIdCfg> cfgs = cfg.Dats.TemplatesDat.GetReferencingItems(cfg);
			RefreshChildren(typeof(TemplateTreeNode), cfgs.ToList());
		}
		
		private void RefreshReportLinks()
		{
			IEnumerable<BasePkIdCfg> cfgs = cfg.Dats.ReportsDat.GetReferencingItems(cfg);
			RefreshChildren(typeof(ReportTreeNode), cfgs.ToList());
		}

		private void RefreshAutoConfigLinks()
		{
			IEnumerable<BasePkIdCfg> cfgs = cfg.Dats.AutoConfigsDat.GetReferencingItems(cfg);
			RefreshChildren(typeof(AutoConfigTreeNode), cfgs.ToList());
		}

		/* Command Implementation */
		
		public override bool CommandClick(ActiproSoftware.UIStudio.Bar.BarCommandLinkEventArgs e)
		{
			// The base handler gets the command first, and only commands it leaves unhandled reach
			// the switch. Returning false lets the caller keep looking.
			if (base.CommandClick(e))
				return (true);

			switch (e.Command.FullName)
			{
				case "Edit.Copy":
					this.Copy();
					return (true);
				case "Edit.Paste":
					this.Paste();
					return (true);
				case "Edit.Delete":
					this.Delete();
					return (true);
				default:
					return (false);
			}
		}

		public override void ShowPopupMenu()
		{
			// The menu order is Properties, Paste, Rename, Delete, Copy. Paste appears only when
			// the clipboard holds an ActionCfg.
			List<BarCommandLink> barCommandLinks = new List<BarCommandLink>();
			barCommandLinks.Add(this.mainForm.GetBarButtonLink("Edit.Properties"));
			if (this.ShowPasteCommand())
				barCommandLinks.Add(this.mainForm.GetBarButtonLink("Edit.Paste"));
			barCommandLinks.Add(this.mainForm.GetBarButtonLink("Edit.Rename"));
			barCommandLinks.Add(this.mainForm.GetBarButtonLink("Edit.Delete"));
			barCommandLinks.Add(this.mainForm.GetBarButtonLink("Edit.Copy"));

			this.mainForm.ShowPopup(barCommandLinks);
		}

		private bool ShowPasteCommand()
		{
			// GetDataObject may return null, so an empty DataObject is used instead; its GetData
			// yields null, and the is test then gives false.
			return ((System.Windows.Forms.Clipboard.GetDataObject() ?? new System.Windows.Forms.DataObject()).GetData(typeof (ActionCfg)) is ActionCfg);
		}

		private void Copy()
		{
			// The data is stored under the type's full name, the same format that
			// GetData(typeof(ActionCfg)) in ShowPasteCommand looks up.
			System.Windows.Forms.Clipboard.SetData(typeof (ActionCfg).ToString(), this.cfg);
		}

		private void Delete()
		{
			DeleteObjectHelper doh = new DeleteObjectHelper(this.cfg.Dats);
			doh.DeleteAction(this.ActionGroupCfg, this.cfg);
		}

		private void Paste()
		{
			// Pasting on an action pastes into its parent group, using the base's dats field
			// rather than cfg.Dats.
			this.dats.Paste(this.ActionGroupCfg);
		}

		/* Drag n' drop */
		
		public override void Link(BaseTreeNode srcTN)
		{
			((BaseTreeNode) this.Parent).Link(srcTN);
		}

		/// <summary>
		/// As with Link above, a drop onto an action is handed to its parent node, so it acts like
		/// a drop onto the group.
		/// </summary>
		public override void Move(BaseTreeNode srcTN)
		{
			((BaseTreeNode) this.Parent).Move(srcTN);
		}
		
		/* Image */
		
		private void SetImage()
		{
			// ImageIndex and SelectedImageIndex get the same fixed value, and they are written
			// only when ImageIndex differs from it.
			int imageIndex = 17;
			if (this.ImageIndex != imageIndex)
				this.SelectedImageIndex = this.ImageIndex = imageIndex;
		}
	}
}
