/*
 * Root tree node for reports: it wraps the report group returned by ReportGroupsDat.GetItem(0),
 * uses a fixed image and refuses label edits.
 */
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;

namespace ServerManager.Lib.TreeNodes
{
  public class ReportsTreeNode: ReportGroupTreeNode
  {
    public ReportsTreeNode(Dats dats, IMainForm mainForm): base(mainForm, (ReportGroupCfg)dats.ReportGroupsDat.GetItem(0))
    {
      SelectedImageIndex = ImageIndex = 21;
    }
    public override bool SupportsLabelEdit()
    {
      return false;
    }
  }
}
