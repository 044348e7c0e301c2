/*
 * Paints a list cell that shows the mark icon at its top-left corner when the row's item, read as
 * a BaseMyListItem, has Mark set, and paints nothing otherwise.
 */
using System.Drawing;
using System.Windows.Forms;

using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using BinaryComponents.WinFormsUtility.Drawing;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Views
{
    class MarkCellSection : CellSection
    {
        public MarkCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
            : base(host, hcs, item)
        {
        }

        public override void Paint(GraphicsSettings gs, Rectangle clipRect)
        {
            // The cast throws InvalidCastException if the row's item is not a BaseMyListItem.
            if (((BaseMyListItem)Item).Mark)
            {
                gs.Graphics.DrawIcon(Resources.mark, this.HostBasedRectangle.X, this.HostBasedRectangle.Y);
            }
        }
    }
}
