/*
 * Top of the computers branch: a host group node bound to group id 0, always shown with image 5,
 * and its label cannot be edited.
 */
namespace ServerManager.Lib.TreeNodes {
  using Dat;
  using Groups;
  using Hosts;
  using System.Windows.Forms;

  public class ComputersTreeNode : HostGroupTreeNode {
    public ComputersTreeNode(Dats dats, IMainForm mainForm)
      : base(mainForm, (HostGroupCfg)dats.HostGroupsDat.GetItem(0u)) {
      SelectedImageIndex = ImageIndex = 5;
    }
    #region Methods (1) 

    // Public Overrides Methods (1) 

    public override bool SupportsLabelEdit() {
      return false;
    }

    #endregion Methods 
  }
}
