/*
 * Paints a BaseListItem's status icon in its cell. It looks up the item's ImageIndex in the main
 * form's tree view image list and draws that image 2 pixels in from the cell's left edge, at the
 * cell's top.
 */
namespace ServerManager.Lib.Reports.Summary
{
	using System.Windows.Forms;
	using System.Drawing;
	using BinaryComponents.SuperList.Sections;
	using ServerManager.Lib.Reports.Summary;
	using ServerManager.Lib;
	using ServerManager.Lib.Monitors;

	public class MonitorStateCellSection : CellSection
	{
		public MonitorStateCellSection(BinaryComponents.SuperList.Sections.ISectionHost host, 
			BinaryComponents.SuperList.Sections.HeaderColumnSection hcs, object item) :
			base(host,hcs,item)
		{
			
		}
		public override void Paint(GraphicsSettings gs, Rectangle clipRect)
		{		
			Image i = MainFormHelper.IMainForm.TreeViewImageList.Images[((BaseListItem)this.Item).ImageIndex];
			gs.Graphics.DrawImage(i, this.HostBasedRectangle.X+2, this.HostBasedRectangle.Y);
		}
	}
}
