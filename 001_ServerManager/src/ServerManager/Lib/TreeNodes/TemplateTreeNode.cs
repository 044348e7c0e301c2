/*
 * Shows one template configuration as a navigation-tree node and carries out the commands aimed at
 * it. The node holds a TemplateCfg, which SynchronizePointerObject swaps for the stored item with
 * the same id; edits are made on new TemplateCfg or link-store objects built from the current ones
 * and then sent or saved. RefreshChildren rebuilds the host and host-group children from the
 * host/template and host-group/template link stores. CommandClick dispatches context-menu commands
 * to private handlers. Drag-drop (Link, Move) and Paste create or move links, and Link and Move
 * hand any unhandled source to the parent node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Templates;
using ActiproSoftware.UIStudio.Bar;

namespace ServerManager.Lib.TreeNodes
{
  public class TemplateTreeNode: BaseGroupAssignmentTreeNode, INameTreeNode, IDropDownTreeViewCtrlItem, IBasePkIdCfgTreeNode
  {
    /// <summary>
    /// The template shown; SynchronizePointerObject replaces it with the stored item, so read it
    /// through Cfg rather than caching the instance.
    /// </summary>
    protected TemplateCfg cfg;
    /// <summary>
    /// For subclasses: cfg stays null until they set it, yet most members here dereference it.
    /// </summary>
    protected TemplateTreeNode(Dats dats, IMainForm mainForm): base(dats, mainForm)
    {
    }
    public TemplateTreeNode(IMainForm mainForm, TemplateCfg cfg): this(mainForm, cfg, null)
    {
    }
    /// <summary>
    /// The two-argument constructor passes a null parentTN, so such nodes get no place-holder child
    /// and show no expand arrow.
    /// </summary>
    public TemplateTreeNode(IMainForm mainForm, TemplateCfg cfg, BaseTreeNode parentTN): base(cfg.Dats, mainForm)
    {
      this.cfg = cfg;
      SetImage();
      Text = cfg.Name;
      //Add place holder node so we can display the children arrow but don't load the children 
      //until the node is expanded. Only add if not being used as a drop-down.
      if ((mainForm != null) && (parentTN != null) && (parentTN.Branch is TemplateGroupTreeNode)) Nodes.Add(new EmptyTreeNode(mainForm)); 
    }
    public TemplateCfg Cfg
    {
      get { return cfg; }
    }
    public object Value
    {
      get { return cfg; }
    }
    /// <summary>
    /// Lets a parent's ContainsRepresentative find this node for a given object; matching uses
    /// TemplateCfg.Equals.
    /// </summary>
    public override bool IsRepresentativeOf(object obj)
    {
      return cfg.Equals(obj);
    }
    public BasePkIdCfg BasePkIdCfg
    {
      get { return cfg; }
    }
    public override BaseGroupAssignmentCfg BaseGroupAssignmentCfg
    {
      get { return cfg; }
    }
    /// <summary>
    /// The rename is saved as a new TemplateCfg built from the current one; this node's cfg and
    /// Text are not changed here.
    /// </summary>
    public void AfterLabelEdit(NodeLabelEditEventArgs e)
    {
      // A cancelled edit (e.Label null) never gets here: MainForm.tvwNav_AfterLabelEdit skips it.
      var curCfg = new TemplateCfg(cfg);
      curCfg.Name = e.Label;
      cfg.Dats.TemplatesDat.SetItem(curCfg, true);
    }
    public override void CloseReferences()
    {
      // The view key comes from the cfg, so every node for one template resolves to the same view;
      // only a node in a template-group branch closes it.
      if (Branch is TemplateGroupTreeNode) mainForm.CloseDocumentView(cfg.PropertiesDocumentViewKey);
    }
    public override void SynchronizePointerObject()
    {
      // If the template is no longer in the store, the node keeps its old cfg and nothing else
      // changes.
      TemplateCfg curCfg = cfg.Dats.TemplatesDat.GetItem(cfg.Id);
      if (curCfg == null) return;
      cfg = curCfg;
      if (Text != cfg.Name) Text = cfg.Name;
      SetImage();
      //if the properties window is open, refresh it.
      if (mainForm != null)
      {
        var tcv = mainForm.GetDocumentView(cfg.PropertiesDocumentViewKey, false) as TemplateCfgDocumentViewCtrl;
        if (tcv != null) tcv.SetTitle(cfg);
      }
    }
    private void SetImage()
    {
      int image = ImageIndex;
      string toolTip = null;
      // The template counts as disabled when Enabled is false or Disabled is true; it then gets
      // image 39 and its enabled-state string as the tooltip, otherwise image 38 and no tooltip.
      if ((!cfg.EnableDisableCfg.Enabled) || cfg.EnableDisableCfg.Disabled)
      {
        image = 39;
        toolTip = cfg.EnableDisableCfg.EnabledStateString;
      }
      else
      {
        image = 38;
      }
      SetImageAndToolTip(image, toolTip);
    }
    /// <summary>
    /// Refuses drops from another IPC server's tree. A dropped host or host group is linked to this
    /// template and the node is expanded to show it; any other source goes to the parent node.
    /// </summary>
    public override void Link(BaseTreeNode srcTN)
    {
      if (srcTN.Dats.Id != dats.Id) throw new Exception(Resources.POPUP_UNABLE_TO_LINK_BETWEEN_IPC);

      var hostTN = srcTN as HostTreeNode;
      if (hostTN != null)
      {
        var lr = new HostTemplateLinksDat(cfg.Dats.HostTemplateLinksDat);
        lr.AddItem(hostTN.Cfg, cfg, true);
        Expand();
        return;
      }

      var hgTN = srcTN as HostGroupTreeNode;
      if (hgTN != null)
      {
        var lr = new HostGroupTemplateLinksDat(cfg.Dats.HostGroupTemplateLinksDat);
        lr.AddItem(hgTN.HostGroupCfg, cfg, true);
        Expand();
        return;
      }
      ((BaseTreeNode)Parent).Link(srcTN);//indirectly calls CopyTo in other nodes.
    }
    /// <summary>
    /// Like Link, but it moves the assignment. If the dragged node sits under a template node, that
    /// template is the source; otherwise srcCfg is null and MoveHost/MoveHostGroup get null as the
    /// source.
    /// </summary>
    public override void Move(BaseTreeNode srcTN)
    {
      if (srcTN.Dats.Id != dats.Id) throw new Exception(Resources.POPUP_UNABLE_TO_COPY_BETWEEN_IPC);
      var srcTemplateN = srcTN.Parent as TemplateTreeNode;
      var srcCfg = srcTemplateN != null ? srcTemplateN.Cfg : null;
      var hostTN = srcTN as HostTreeNode;
      if (hostTN != null)
      {
        var ld = new HostTemplateLinksDat(cfg.Dats.HostTemplateLinksDat);
        ld.MoveHost(srcCfg, Cfg, hostTN.Cfg);
        Expand();
        return;
      }

      var hgTN = srcTN as HostGroupTreeNode;
      if (hgTN != null)
      {
        var ld = new HostGroupTemplateLinksDat(cfg.Dats.HostGroupTemplateLinksDat);
        ld.MoveHostGroup(srcCfg, Cfg, hgTN.HostGroupCfg);
        Expand();
        return;
      }
      ((BaseTreeNode)Parent).Move(srcTN);//indirectly calls CopyTo in other nodes.
    }
    public override void RefreshChildren()
    {
      // Host and host-group children are rebuilt only in template-group or schedule-group
      // branches.
      SynchronizeChildren();
      if ((Branch is TemplateGroupTreeNode) || (Branch is ScheduleGroupTreeNode))
      {
        RefreshHostGroupLinks();
        RefreshHostLinks();
      }
    }
    /// <summary>
    /// First removes host children whose host is no longer linked to this template, then reloads
    /// the assignments and adds a node for each host that has none. New nodes are sorted by Text
    /// before insertion: hosts B, A, C are added as A, B, C. Lists stay null until needed, so
    /// RemoveNodes gets null when nothing is stale.
    /// </summary>
    private void RefreshHostLinks()
    {
      List<BaseTreeNode> toRemove = null;
      foreach (object n in Nodes)
      {
        var cn = n as HostTreeNode;
        if ((cn != null) && (!cfg.Dats.HostTemplateLinksDat.IsAssigned(cn.Cfg, cfg)))
        {
          if (toRemove == null) toRemove = new List<BaseTreeNode>();
          toRemove.Add(cn);
        }
      }
      RemoveNodes(toRemove);

      List<BaseTreeNode> toAdd = null;
      cfg.LoadHostAssignments();
      foreach (HostCfg hCfg in cfg.AssignedHostsCfgs)
      {
        if (!ContainsRepresentative(hCfg))
        {
          if (toAdd == null) toAdd = new List<BaseTreeNode>();
          toAdd.Add(new HostTreeNode(mainForm, hCfg, this));
        }
      }
      if (toAdd != null)
      {
        var nodes = toAdd.OrderBy(i => i.Text);
        AddNodeRange(nodes.ToList());
        // The notification receives the unsorted list, not the sorted one that was inserted.
        if (mainForm != null) IpcServerTreeNode.OnTreeNodeRangeAdded(toAdd);
      }

      //Refresh the HostState tooltips and host's ImageList indexes. 
      if (mainForm != null)
      {
        // States are fetched once for the whole template and matched to nodes by HostId; a host
        // without a matching state is not updated here.
        List<HostState> hostStates = dats.IpcClient.GetHostStates(cfg);
        foreach (object n in Nodes)
        {
          var hTN = n as HostTreeNode;
          if (hTN != null)
          {
            foreach (HostState s in hostStates)
            {
              if (s.HostId == hTN.Cfg.Id)
              {
                hTN.OnStateReceived(s);
                break;
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// Same remove-then-add pass as RefreshHostLinks, but driven by HostGroupTemplateLinksDat. New
    /// nodes get no parent argument, and no state refresh follows.
    /// </summary>
    private void RefreshHostGroupLinks()
    {
      List<BaseTreeNode> toRemove = null;
      foreach (object n in Nodes)
      {
        var cn = n as HostGroupTreeNode;
        if ((cn != null) && (!cfg.Dats.HostGroupTemplateLinksDat.IsAssigned(cn.HostGroupCfg, cfg)))
        {
          if (toRemove == null) toRemove = new List<BaseTreeNode>();
          toRemove.Add(cn);
        }
      }
      RemoveNodes(toRemove);

      var hgCfgs = cfg.Dats.HostGroupTemplateLinksDat.GetAssignedHostGroups(cfg);
      List<BaseTreeNode> toAdd = null;
      foreach (HostGroupCfg hgCfg in hgCfgs)
      {
        if (!ContainsRepresentative(hgCfg))
        {
          if (toAdd == null) toAdd = new List<BaseTreeNode>();
          toAdd.Add(new HostGroupTreeNode(mainForm, hgCfg));
        }
      }
      if (toAdd != null)
      {
        var nodes = toAdd.OrderBy(i => i.Text);
        AddNodeRange(nodes.ToList());
        if (mainForm != null) IpcServerTreeNode.OnTreeNodeRangeAdded(toAdd);
      }
    }
    public override bool CommandClick(BarCommandLinkEventArgs e)
    {
      // The base class gets the first chance; a handled name returns true, and an unknown name
      // returns false so the caller can go on. Each pair of execute commands shares one handler.
      if (base.CommandClick(e)) return true;
      switch (e.Command.FullName)
      {
        case "Edit.TemplateProperties":
          ViewTemplateProperties();
          return true;
        case "Edit.Enable":
          Enable();
          return true;
        case "Edit.Disable":
          Disable();
          return true;
        case "Edit.Copy":
          Copy();
          return true;
        case "Edit.Paste":
          Paste();
          return true;
        case "Edit.Unassign":
          Unassign();
          return true;
        case "Edit.UnassignAll":
          UnassignAll();
          return true;
        case "Edit.Delete":
          Delete();
          return true;
        case "View.SummaryReport":
          ViewSummaryReport();
          return true;
        case "Assign.HostToTemplates":
          AssignHost();
          return true;
        case "Tools.Execute":
        case "Tools.ExecuteAllMonitors":
          ExecuteMonitors();
          return true;
        case "Tools.ExecuteV":
        case "Tools.ExecuteAllMonitorsV":
          ExecuteMonitorsV();
          return true;
        default:
          return false;
      }
    }
    /// <summary>
    /// Menu items depend on where the node sits. Assign and execute items appear only in a
    /// template-group branch, and execute only when GetAssignedHostTree is non-empty. New-host
    /// needs a template-group parent. Under a host or host group the menu offers Unassign;
    /// elsewhere it offers Delete, plus UnassignAll under a template group.
    /// </summary>
    public override void ShowPopupMenu()
    {
      var barCommands = new List<BarCommandLink>();
      barCommands.Add(mainForm.GetBarButtonLink("View.SummaryReport"));
      barCommands.Add(mainForm.GetBarButtonLink("Edit.TemplateProperties"));
      if (Branch is TemplateGroupTreeNode)
      {
        BarPopupButtonLink pbl = mainForm.GetBeginBarPopupButtonLink("Assign.Assign");
        pbl.CommandLinks.Add(mainForm.GetBarButtonLink("Assign.HostToTemplates"));
        barCommands.Add(pbl);
        if (cfg.GetAssignedHostTree().Count > 0)
        {// Only add these commands if something is actually assigned.
          barCommands.Add(mainForm.GetBeginBarButtonLink("Tools.ExecuteAllMonitors"));
          barCommands.Add(mainForm.GetBarButtonLink("Tools.ExecuteAllMonitorsV"));
        }
      }
      if (Parent is TemplateGroupTreeNode) barCommands.Add(mainForm.GetBeginBarButtonLink("File.NewHost"));
      if (cfg.EnableDisableCfg.Enabled && (!cfg.EnableDisableCfg.Disabled))
      {
        barCommands.Add(mainForm.GetBeginBarButtonLink("Edit.Disable"));
      }
      else
      {
        barCommands.Add(mainForm.GetBeginBarButtonLink("Edit.Enable"));
      }
      barCommands.Add(mainForm.GetBeginBarButtonLink("Edit.Copy"));
      if (ShowPasteCommand()) barCommands.Add(mainForm.GetBarButtonLink("Edit.Paste"));
      barCommands.Add(mainForm.GetBarButtonLink("Edit.Rename"));
      if (Parent is HostGroupTreeNode || Parent is HostTreeNode)
      {
        barCommands.Add(mainForm.GetBarButtonLink("Edit.Unassign"));
      }
      else
      {
        if (Parent is TemplateGroupTreeNode) barCommands.Add(mainForm.GetBarButtonLink("Edit.UnassignAll"));
        barCommands.Add(mainForm.GetBarButtonLink("Edit.Delete"));
      }
      mainForm.ShowPopup(barCommands);
    }
    private bool ShowPasteCommand()
    {
      // A null clipboard object is replaced by an empty DataObject so each type check simply
      // fails.
      var dataObj = Clipboard.GetDataObject() ?? new DataObject();
      if (dataObj.GetData(typeof(HostCfg)) is HostCfg) return true;
      if (dataObj.GetData(typeof(HostGroupCfg)) is HostGroupCfg) return true;
      if (dataObj.GetData(typeof(TemplateCfg)) is TemplateCfg) return true;
      if (dataObj.GetData(typeof(HostTemplateContainer)) is HostTemplateContainer) return true;
      return false;
    }
    protected virtual void Copy()
    {
      // Stored under the type's name, the format the type-based lookups in ShowPasteCommand and
      // Paste read back.
      Clipboard.SetData(typeof(TemplateCfg).ToString(), cfg);
    }
    /// <summary>
    /// Tries host, then host group, then template, stopping at the first hit. A host or host group
    /// must belong to this IPC client and not already be linked, otherwise an exception carrying
    /// the message is thrown. A template is pasted only when this node's parent is a template
    /// group.
    /// </summary>
    private void Paste()
    {
      var hCfg = Clipboard.GetData(typeof(HostCfg).ToString()) as HostCfg;
      if (hCfg != null)
      {
        if (hCfg.IpcServerCfgId != dats.IpcClient.Id) throw new Exception(Resources.POPUP_UNABLE_TO_COPY_BETWEEN_IPC);
        if (cfg.Dats.HostTemplateLinksDat.IsAssigned(hCfg, cfg))
          throw new Exception(string.Format("'{1}' is already assigned to the '{0}' template.", cfg.Name, hCfg.LongDisplay));
        var lr = new HostTemplateLinksDat(cfg.Dats.HostTemplateLinksDat);
        lr.AddItem(hCfg, cfg, true);
        Expand();
        return;
      }

      var hgCfg = Clipboard.GetData(typeof(HostGroupCfg).ToString()) as HostGroupCfg;
      if (hgCfg != null)
      {
        if (hgCfg.IpcServerCfgId != dats.IpcClient.Id) throw new Exception(Resources.POPUP_UNABLE_TO_COPY_BETWEEN_IPC);
        if (cfg.Dats.HostGroupTemplateLinksDat.IsAssigned(hgCfg, cfg))
          throw new Exception(string.Format("The '{1}' host group is already assigned to the '{0}' template.", cfg.Name, hgCfg.Name));
        var lr = new HostGroupTemplateLinksDat(cfg.Dats.HostGroupTemplateLinksDat);
        lr.AddItem(hgCfg, cfg, true);
        Expand();
        return;
      }

      var parentTGroupTN = Parent as TemplateGroupTreeNode;
      if (parentTGroupTN != null)
      {
        var tmpCfg = ClipboardHelper.GetTemplateCfg();
        if (tmpCfg != null)
        {
          if (tmpCfg.IpcServerCfgId != dats.IpcClient.Id) throw new Exception(Resources.POPUP_UNABLE_TO_COPY_BETWEEN_IPC);
          tmpCfg = dats.TemplatesDat.GetItem(tmpCfg.Id) ?? tmpCfg;   // the one this client holds, not the clipboard's copy
          bool makeCopy = false;
          //don't bother re-assigning to parent group.
          if (tmpCfg.GroupAssignmentsCfg.IsLinkedToGroup(parentTGroupTN.Cfg.Id)) makeCopy = true;
          else
          {
            // Yes makes a copy, No links the existing template, and any other result cancels the
            // paste.
            switch (CBMessageBox.AskYesQuestion(string.Format("Would you like to create a copy of the '{1}' template or would you like to link the '{1}' template to the '{0}' group.  Click Yes to create a copy or No to create a link.", parentTGroupTN.Cfg.Name, tmpCfg.Name)))
            {
              case DialogResult.Yes:
                makeCopy = true;
                break;
              case DialogResult.No:
                break;
              default:
                return;
            }
          }
          if (makeCopy)
          {
            DialogResult result;
            //copy properties and ids, but assign a new Id and host found.
            var newCfg = new TemplateCfg(cfg.Dats, tmpCfg, true);
            newCfg.GroupAssignmentsCfg.MoveGroup(parentTGroupTN.Cfg.Id);
            // The copy is sent before the assignment prompt, so declining that prompt still leaves
            // the new template saved, without hosts.
            cfg.Dats.IpcClient.SetTemplate(newCfg);
            // Asks only when the source template has host-group or host links; on Yes both kinds
            // are copied to the new template.
            if (cfg.Dats.HostGroupTemplateLinksDat.ContainsHostGroups(tmpCfg) || cfg.Dats.HostTemplateLinksDat.ContainsHosts(tmpCfg))
            {
              result = CBMessageBox.AskYesQuestion(Resources.CONFIRM_COPY_TEMPLATE_ASSIGNMENTS);
              if (result != DialogResult.Yes) return;
              var hgld = new HostGroupTemplateLinksDat(dats.HostGroupTemplateLinksDat);
              hgld.CopyHostGroups(newCfg, tmpCfg, true);
              var ld = new HostTemplateLinksDat(dats.HostTemplateLinksDat);
              ld.CopyHosts(newCfg, tmpCfg, true);
            }
          }
          else
          {
            // Linking adds the parent group to the existing template, which is sent only if
            // AddGroup marked it dirty.
            tmpCfg.GroupAssignmentsCfg.AddGroup(parentTGroupTN.Cfg.Id);
            if (tmpCfg.IsDirty) dats.IpcClient.SetTemplate(tmpCfg);
          }
        }
      }
    }
    /// <summary>
    /// Passes the parent's TemplateGroupCfg when the parent is a template group, otherwise null.
    /// </summary>
    protected virtual void Delete()
    {
      var trCfg = Parent as TemplateGroupTreeNode;
      if (trCfg != null)
      {
        new DeleteObjectHelper(cfg.Dats).DeleteTemplate(trCfg.TemplateGroupCfg, cfg);
        return;
      }
      new DeleteObjectHelper(cfg.Dats).DeleteTemplate(null, cfg);
    }
    /// <summary>
    /// Removes only the link between this template and its parent host or host group; under any
    /// other parent it does nothing.
    /// </summary>
    protected virtual void Unassign()
    {
      var hTN = Parent as HostTreeNode;
      if (hTN != null)
      {
        new DeleteObjectHelper(cfg.Dats).DeleteLink(hTN.Cfg, cfg);
        return;
      }
      var hgTN = Parent as HostGroupTreeNode;
      if (hgTN != null)
      {
        new DeleteObjectHelper(cfg.Dats).DeleteLink(hgTN.HostGroupCfg, cfg);
        return;
      }
    }
    /// <summary>
    /// Works only under a template group and after confirmation; it clears this template's host
    /// links, and host-group links are untouched.
    /// </summary>
    private void UnassignAll()
    {
      if (Parent is TemplateGroupTreeNode)
      {
        if (DialogResult.Yes == CBMessageBox.AskQuestion("Are you sure you want to unassign all directly assigned Hosts?"))
          dats.HostTemplateLinksDat.RemoveTemplate(cfg, true);
      }
    }
    /// <summary>
    /// Both flags must be reset, because the template counts as disabled when Enabled is false or
    /// Disabled is true.
    /// </summary>
    private void Enable()
    {
      var etCfg = new TemplateCfg(dats, cfg, false);
      etCfg.EnableDisableCfg.Enabled = true;
      etCfg.EnableDisableCfg.Disabled = false;
      dats.IpcClient.SetTemplate(etCfg);
    }
    /// <summary>
    /// Nothing is sent directly: a copy with Disabled set goes to EnableDisableCfgForm, shown
    /// modally over the tree view.
    /// </summary>
    private void Disable()
    {
      var cTemplateCfg = new TemplateCfg(dats, cfg, false);
      cTemplateCfg.EnableDisableCfg.Disabled = true;
      var cfgs = new List<TemplateCfg>();
      cfgs.Add(cTemplateCfg);
      var form = new EnableDisableCfgForm(dats, cfgs);
      form.ShowDialog(TreeView);
    }
    /// <summary>
    /// Adds each selected host not yet linked, passing false to AddItem, then saves once with Save,
    /// unlike the single-item paths that pass true.
    /// </summary>
    private void AssignHost()
    {
      var f = new SelectHostsForm(dats);
      if (DialogResult.OK == f.ShowDialog(TreeView))
      {
        var ld = new HostTemplateLinksDat(cfg.Dats.HostTemplateLinksDat);
        foreach (HostCfg hCfg in f.Values)
        {
          if (!ld.IsAssigned(hCfg, cfg)) ld.AddItem(hCfg, cfg, false);
        }
        ld.Save();
        Expand();
      }
    }
    /// <summary>
    /// Under a host, runs the template against that host only; anywhere else, runs the template's
    /// monitors without a host.
    /// </summary>
    private void ExecuteMonitors()
    {
      if (Parent is HostTreeNode)
      {
        var hTN = Parent as HostTreeNode;
        if (hTN != null)
        {
          dats.IpcClient.Execute(hTN.Cfg, cfg);
          return;
        }
      }
      dats.IpcClient.ExecuteMonitors(cfg);
    }
    /// <summary>
    /// Visible variant: the same host-or-template choice, run by a MonitorBackgroundWorker inside a
    /// modal FunctionObserverForm owned by the application main form.
    /// </summary>
    private void ExecuteMonitorsV()
    {
      MonitorBackgroundWorker worker = null;
      if (Parent is HostTreeNode)
      {
        var hTN = Parent as HostTreeNode;
        if (hTN != null) worker = new MonitorBackgroundWorker(hTN.Cfg, cfg);
      }
      if (worker == null) worker = new MonitorBackgroundWorker(cfg);
      var form = new FunctionObserverForm(worker);
      form.ShowDialog(MainFormHelper.IMainForm.ApplicationMainForm);
    }
    public override bool ViewProperties()
    {
      ViewTemplateProperties();
      return true;
    }
    private void ViewTemplateProperties()
    {
      cfg.ViewProperties();
    }
    /// <summary>
    /// Builds a summary report grouped by template and filtered to this template's id, named after
    /// it (template 'Web' gives 'Web Summary Report'), and opens it.
    /// </summary>
    private void ViewSummaryReport()
    {
      var rCfg = new ReportCfg(dats);
      var sCfg = new SummaryReportCfg(rCfg);
      rCfg.BaseCfg = sCfg;
      rCfg.Name = string.Format("{0} Summary Report", cfg.Name);
      sCfg.GroupBy = GroupBys.Template;
      sCfg.TemplatesCfg.AddId(cfg.Id);
      ReportFactory.ViewReport(rCfg);
    }
  }
}
