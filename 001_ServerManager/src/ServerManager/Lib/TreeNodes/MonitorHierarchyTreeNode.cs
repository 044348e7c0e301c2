/*
 * Root tree node for the monitor-group hierarchy. It wraps the group returned by
 * MonitorGroupsDat.GetItem(0) and refuses label edits. Its context menu offers a new-group
 * command, plus paste when ShowPasteCommand allows it.
 */
using System.Collections.Generic;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ActiproSoftware.UIStudio.Bar;

namespace ServerManager.Lib.TreeNodes
{
  public class MonitorHierarchyTreeNode: MonitorGroupTreeNode
  {
    public MonitorHierarchyTreeNode(Dats dats, IMainForm mainForm): base(mainForm, (MonitorGroupCfg)dats.MonitorGroupsDat.GetItem(0))
    {
      SelectedImageIndex = ImageIndex = 105;
    }
    public override bool SupportsLabelEdit()
    {
      return false;
    }
    public override void ShowPopupMenu()
    {
      var barCommands = new List<BarCommandLink>();
      barCommands.Add(mainForm.GetBeginBarButtonLink("File.NewGroup"));
      if(ShowPasteCommand) barCommands.Add(mainForm.GetBarButtonLink("Edit.Paste"));
      mainForm.ShowPopup(barCommands);
    }
  }
}
