using System;
using System.Drawing;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.ListItems;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes;

namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer.CellSections
{
    /// <summary>
    /// The image column of the explorer's list: a disk or directory row draws its tree node's
    /// image, a file row its type's icon, 2 pixels in from the cell's left edge.
    /// </summary>
    public class ImageCellSection : CellSection
    {
        public ImageCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
            : base(host, hcs, item)
        {
        }

        public override void Paint(GraphicsSettings gs, Rectangle clipRect)
        {
            BaseTreeNodeListItem bli = this.Item as BaseTreeNodeListItem;
            if (bli != null)
            {
                Image img = bli.Image;
                if (img != null)
                {
                    gs.Graphics.DrawImage(img, this.HostBasedRectangle.X + 2, this.HostBasedRectangle.Y);
                }
                return;
            }

            FileListItem fli = this.Item as FileListItem;
            if (fli != null)
            {
                Icon icon = fli.Icon;
                if (icon != null)
                {
                    gs.Graphics.DrawIcon(icon, new Rectangle(this.HostBasedRectangle.X + 2, this.HostBasedRectangle.Y, 16, 16));
                }
            }
        }
    }

    /// <summary>
    /// A cell drawn as a gauge bitmap that fills the cell; rows without a gauge stay empty.
    /// </summary>
    public abstract class BaseGaugeCellSection : CellSection
    {
        protected BaseGaugeCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
            : base(host, hcs, item)
        {
        }

        protected abstract Bitmap GetBitmap(Graphics g, Rectangle rect);

        public override void Paint(GraphicsSettings gs, Rectangle clipRect)
        {
            Rectangle rect = new Rectangle(
                this.HostBasedRectangle.X + 2,
                this.HostBasedRectangle.Y + 2,
                Math.Max(0, this.HostBasedRectangle.Width - 4),
                Math.Max(0, this.HostBasedRectangle.Height - 4));
            if (rect.Width == 0 || rect.Height == 0) return;

            Bitmap bmp = GetBitmap(gs.Graphics, rect);
            if (bmp != null)
            {
                using (bmp)
                {
                    gs.Graphics.DrawImage(bmp, rect.X, rect.Y);
                }
            }
        }
    }

    /// <summary>
    /// "% of Parent": a directory row's size as a share of the directory shown in the tree.
    /// </summary>
    public class DirectoryChartCellSection : BaseGaugeCellSection
    {
        public DirectoryChartCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
            : base(host, hcs, item)
        {
        }

        protected override Bitmap GetBitmap(Graphics g, Rectangle rect)
        {
            DirectoryListItem item = this.Item as DirectoryListItem;
            if (item == null) return null;
            FileSystemTreeNode parent = item.TreeNode.Parent as FileSystemTreeNode;
            if (parent == null || parent.MyDirectoryInfo == null) return null;
            return UtilizationBar.GetBitmap(g, rect, parent.MyDirectoryInfo.Size, item.Size, item.TreeNode.Color);
        }
    }

    /// <summary>
    /// The disk space monitor's load gauge of a disk row, with its warning and critical marks.
    /// </summary>
    public class DiskSpaceChartCellSection : BaseGaugeCellSection
    {
        public DiskSpaceChartCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
            : base(host, hcs, item)
        {
        }

        protected override Bitmap GetBitmap(Graphics g, Rectangle rect)
        {
            DiskSpaceListItem item = this.Item as DiskSpaceListItem;
            if (item == null || item.MonitorResultItem == null) return null;
            return BarGaugeHelper.GenerateDiskSpaceBitmap(g, rect, ((DiskSpaceTreeNode)item.TreeNode).DiskSpaceTemplateCfg, item.ResultItem);
        }
    }

    /// <summary>
    /// The directory size monitor's gauge of a folder row against its size thresholds.
    /// </summary>
    public class DirectorySizeGaugeCellSection : BaseGaugeCellSection
    {
        public DirectorySizeGaugeCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
            : base(host, hcs, item)
        {
        }

        protected override Bitmap GetBitmap(Graphics g, Rectangle rect)
        {
            DirectorySizeListItem item = this.Item as DirectorySizeListItem;
            if (item == null || item.ResultItem == null) return null;
            return BarGaugeHelper.GenerateDirectorySizeBitmap(g, rect, ((DirectorySizeTreeNode)item.TreeNode).DirectorySizeTemplateCfg, item.ResultItem);
        }
    }

    /// <summary>
    /// The file count monitor's gauge of a folder row against its count thresholds.
    /// </summary>
    public class FileCountGaugeCellSection : BaseGaugeCellSection
    {
        public FileCountGaugeCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
            : base(host, hcs, item)
        {
        }

        protected override Bitmap GetBitmap(Graphics g, Rectangle rect)
        {
            FileCountListItem item = this.Item as FileCountListItem;
            if (item == null || item.ResultItem == null) return null;
            return BarGaugeHelper.GenerateFileCountBitmap(g, rect, ((FileCountTreeNode)item.TreeNode).FileCountTemplateCfg, item.ResultItem);
        }
    }
}
