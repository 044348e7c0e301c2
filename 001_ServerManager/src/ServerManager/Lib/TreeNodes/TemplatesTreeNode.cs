/*
 * The root node of the template tree, built on the template group the store returns for key 0. It
 * shows the closed folder icon and cannot be renamed.
 */
using ActiproSoftware.UIStudio.Bar;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;

namespace ServerManager.Lib.TreeNodes
{
    public class TemplatesTreeNode : TemplateGroupTreeNode
    {
        #region Constructors
        public TemplatesTreeNode(Dats dats, IMainForm mainForm)
            : base(mainForm, (TemplateGroupCfg)dats.TemplateGroupsDat.GetItem(0))
        {
            this.SelectedImageIndex = ImageIndex = (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.FOLDER_CLOSED;
        }
        #endregion // Constructors

        public override bool SupportsLabelEdit()
        {
            return false;
        }
    }
}
