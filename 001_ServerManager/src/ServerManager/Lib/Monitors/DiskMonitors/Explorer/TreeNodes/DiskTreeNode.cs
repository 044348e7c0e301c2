/*
 * Root node for one drive or share in the disk explorer, labelled with the drive caption and
 * pointing at the share path. Its icon follows the directory rules: the no-monitor icon without a
 * container, the disabled icon when the container is disabled, and otherwise an icon from the
 * monitor state, read live when recursed and saved otherwise. Unlike directory nodes, the disabled
 * and no-monitor disk icons do not vary with recursed. Subclasses supply real states by overriding
 * the two state lookups.
 */
using System.IO;
using System.Windows.Forms;

using ServerManager.Lib.Dat;
using ServerManager.Lib.IO;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes
{
    public abstract class DiskTreeNode : FileSystemTreeNode
    {
        protected HostTemplateContainer container;

        public DiskTreeNode( Dats dats, MyDriveInfo di )
            : base( dats, di, true )
        {
            Text = di.Caption;
            // The share's string form is used as the directory path, and MyDirectoryInfo is built
            // without network calls.
            DirectoryInfo directoryInfo = new DirectoryInfo(di.Share.ToString());
            myDirectoryInfo = new MyDirectoryInfo(directoryInfo, false);
            // With container still null, this class's SetImage shows the no-monitor disk icon.
            SetImage();
        }

        /// <summary>
        /// Setting this does not redraw; call SetImage afterwards.
        /// </summary>
        public virtual HostTemplateContainer Container
        {
            get { return container; }
            set { container = value; }
        }

        public override void SetImage()
        {
            if (container == null)
            {
                ImageIndex = SelectedImageIndex = (int)ExplorerImages.DISK_NO_MONITOR_IMAGE;
            }
            else
            {
                int imageIndex = ImageIndex;

                string tooltip = null;

                if ((container.TemplateCfg.EnableDisableCfg.Enabled == false) || 
                     (container.TemplateCfg.EnableDisableCfg.Disabled == true))
                {
                    imageIndex = (int)ExplorerImages.DISABLED_DISK_IMAGE;
                    tooltip = container.TemplateCfg.EnableDisableCfg.EnabledStateString;
                }
                else
                {
                    MonitorStates ms;
                    if (recursed == true)
                    {
                        ms = GetLocalMonitorState(ref tooltip);
                    }
                    else
                    {
                        ms = GetSavedMonitorState(ref tooltip);
                    }

                    imageIndex = ImageIndexHelper.GetDiskImageIndex(ms, recursed);
                }

                SetImageAndToolTip(imageIndex, tooltip);
            }
        }

        /// <summary>
        /// Returns Initialized unless a subclass overrides it with the live state and a tooltip.
        /// </summary>
        protected virtual MonitorStates GetLocalMonitorState(ref string tooltip)
        {
            return MonitorStates.Initialized;
        }

        /// <summary>
        /// Returns Initialized unless a subclass overrides it with the saved state and a tooltip.
        /// </summary>
        protected virtual MonitorStates GetSavedMonitorState(ref string tooltip)
        {
            return MonitorStates.Initialized;
        }

    } // end of class DiskTreeNode

} // end of namespace
