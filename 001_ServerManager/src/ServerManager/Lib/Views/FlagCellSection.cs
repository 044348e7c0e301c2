/*
 * Draws a list cell's flag icon: reads the row entry's Flag, paints the completed-flag or flag
 * icon at the cell's top-left corner, and paints nothing for any other value.
 */
using System.Drawing;
using BinaryComponents.SuperList.Sections;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Logs.Entries;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Views
{
    public class FlagCellSection : CellSection
    {
        public FlagCellSection(ISectionHost host, HeaderColumnSection hcs, object item) : base(host, hcs, item)
        {
        }

        public override void Paint(GraphicsSettings gs, Rectangle clipRect)
        {
            Icon icon = null;

            // The cast assumes every row hosting this cell is a BaseMyListItem; any other item
            // type throws here.
            EntryFlags flag = ((BaseMyListItem) this.Item).Entry.Flag;
            if (flag == EntryFlags.FlagComplete)
            {
                icon = Resources.flag_complete;
            }
            else if (flag == EntryFlags.Flag)
            {
                icon = Resources.flag;
            }

            if (icon != null)
            {
                gs.Graphics.DrawIcon(icon, this.HostBasedRectangle.X, this.HostBasedRectangle.Y);
            }
        }
    }
}
