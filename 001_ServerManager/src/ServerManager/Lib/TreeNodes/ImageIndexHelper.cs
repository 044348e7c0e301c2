/*
 * Maps a monitor state to a position in the main form's tree view image list, or to a GIF file
 * name, for hosts, plain monitors, disks, shares, directories and logs. Each family takes seven
 * consecutive positions in the same state order: Disabled, Initialized, OK, Clear, Warning,
 * Critical, Error. A switch picks the family member, with a set fallback for any other state
 * value. Two offsets shift a chosen index: MONITOR_THREAD for running or dedicated-thread
 * templates, and DIRECTORY_RECURSED for recursed directories. The Image getters read the list
 * through MainFormHelper.IMainForm, so that form must be set before they are called.
 */
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;
using System.Drawing;

namespace ServerManager.Lib.TreeNodes
{
    public static class ImageIndexHelper
    {
        /// <summary>
        /// This is added to a plain monitor index to get the running or dedicated-thread variant.
        /// OK gives 42 + 6 = 48 and Error gives 46 + 6 = 52. The result is used as a list position
        /// even though no enum member names it.
        /// </summary>
        public const int MONITOR_THREAD = 6;
        /// <summary>
        /// This is added to a files index for a recursed directory. MONITOR_FILES gives 80 + 8 =
        /// 88, and MONITOR_FILES_ERROR gives 84 + 8 = 92.
        /// </summary>
        private const int DIRECTORY_RECURSED = 8;

        /// <summary>
        /// Positions of the images in the main form's tree view image list (MainForm's imgTvwNav);
        /// the plain monitor, disk, share, files and log names are the OK images.
        /// </summary>
        public enum TreeViewIcons
        {
            /// <summary>
            /// The values must match the order of the image list. Every family keeps the Disabled,
            /// Initialized, OK, Clear, Warning, Critical, Error order in consecutive positions, and
            /// the two offsets above are added to these values. Moving images in the list means
            /// changing these numbers and checking the offset results.
            /// </summary>
            FOLDER_CLOSED = 4,
            HOST_DISABLED = 8,
            HOST_INITIALIZED = 9,
            MONITOR_HOST = 10,
            HOST_CLEAR = 11,
            HOST_WARNING = 12,
            HOST_CRITICAL = 13,
            HOST_ERROR = 14,
            /// <summary>
            /// FilterTreeNode uses this single image for every filter, whatever its type.
            /// </summary>
            TYPE_FILTER = 20,
            MONITOR_DISABLED = 40,
            MONITOR_INITIALIZED = 41,
            MONITOR = 42,
            MONITOR_CLEAR = 43,
            MONITOR_WARNING = 44,
            MONITOR_CRITICAL = 45,
            MONITOR_ERROR = 46,
            MONITOR_DISK_DISABLED = 62,
            MONITOR_DISK_INITIALIZED = 63,
            MONITOR_DISK = 64,
            MONITOR_DISK_CLEAR = 65,
            MONITOR_DISK_WARNING = 66,
            MONITOR_DISK_CRITICAL = 67,
            MONITOR_DISK_ERROR = 68,
            MONITOR_SHARE_DISABLED = 70,
            MONITOR_SHARE_INITIALIZED = 71,
            MONITOR_SHARE = 72,
            MONITOR_SHARE_CLEAR = 73,
            MONITOR_SHARE_WARNING = 74,
            MONITOR_SHARE_CRITICAL = 75,
            MONITOR_SHARE_ERROR = 76,
            MONITOR_FILES_DISABLED = 78,
            MONITOR_FILES_INITIALIZED = 79,
            MONITOR_FILES = 80,
            MONITOR_FILES_CLEAR = 81,
            MONITOR_FILES_WARNING = 82,
            MONITOR_FILES_CRITICAL = 83,
            MONITOR_FILES_ERROR = 84,
            MONITOR_LOG_DISABLED = 98,
            MONITOR_LOG_INITIALIZED = 99,
            MONITOR_LOG = 100,
            MONITOR_LOG_CLEAR = 101,
            MONITOR_LOG_WARNING = 102,
            MONITOR_LOG_CRITICAL = 103,
            MONITOR_LOG_ERROR = 104,
        }

        #region Methods
        #region Image Indexes
        public static int GetImageIndex(MonitorStates state)
        {
            // Any state value not listed falls through to the plain MONITOR image (42), the same
            // one OK gets.
            switch (state)
            {
                case MonitorStates.Initialized:
                    return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_INITIALIZED;
                case MonitorStates.OK:
                    return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR;
                case MonitorStates.Clear:
                    return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_CLEAR;
                case MonitorStates.Warning:
                    return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_WARNING;
                case MonitorStates.Critical:
                    return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_CRITICAL;
                case MonitorStates.Disabled:
                    return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_DISABLED;
                case MonitorStates.Error:
                    return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_ERROR;
            }
            return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR;
        }
        public static int GetHostImageIndex(MonitorStates state)
        {
            // The host family uses the same mapping. OK and any unlisted value both give
            // MONITOR_HOST (10).
            switch (state)
            {
                case MonitorStates.Initialized:
                    return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.HOST_INITIALIZED;
                case MonitorStates.OK:
                    return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_HOST;
                case MonitorStates.Clear:
                    return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.HOST_CLEAR;
                case MonitorStates.Warning:
                    return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.HOST_WARNING;
                case MonitorStates.Critical:
                    return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.HOST_CRITICAL;
                case MonitorStates.Disabled:
                    return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.HOST_DISABLED;
                case MonitorStates.Error:
                    return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.HOST_ERROR;
            }
            return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_HOST;
        }
        public static Image GetHostMonitorImage(MonitorStates state)
        {
            // The host index goes straight into the main form's image list. For example, Warning
            // reads position 12.
            return MainFormHelper.IMainForm.TreeViewImageList.Images[ImageIndexHelper.GetHostImageIndex(state)];
        }
        public static int GetDiskImageIndex(MonitorStates state, bool isDiskShare)
        {
            // isDiskShare switches every case between the disk family (62-68) and the share family
            // (70-76). For example, Critical gives 67 for a disk and 75 for a share.
            switch (state)
            {
                case MonitorStates.Disabled:
                    if(!isDiskShare)return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_DISK_DISABLED;
                    else return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_SHARE_DISABLED;
                case MonitorStates.Initialized:
                    if (!isDiskShare) return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_DISK_INITIALIZED;
                    else return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_SHARE_INITIALIZED;
                case MonitorStates.OK:
                    if (!isDiskShare) return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_DISK;
                    else return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_SHARE;
                case MonitorStates.Clear:
                    if (!isDiskShare) return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_DISK_CLEAR;
                    else return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_SHARE_CLEAR;
                case MonitorStates.Warning:
                    if (!isDiskShare) return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_DISK_WARNING;
                    else return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_SHARE_WARNING;
                case MonitorStates.Critical:
                    if (!isDiskShare) return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_DISK_CRITICAL;
                    else return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_SHARE_CRITICAL;
                case MonitorStates.Error:
                    if (!isDiskShare) return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_DISK_ERROR;
                    else return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_SHARE_ERROR;
            }
            // Unlisted states fall back to the Initialized image here, not to OK as in
            // GetImageIndex.
            if (!isDiskShare) return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_DISK_INITIALIZED;
            else return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_SHARE_INITIALIZED;
        }
        public static int GetDirectoryImageIndex(MonitorStates state)
        {
            // This overload treats the directory as not recursed, so no offset is added.
            return GetDirectoryImageIndex(state, false);
        }
        public static int GetDirectoryImageIndex(MonitorStates state, bool recursed)
        {
            int index;
            // Unlisted states fall back to MONITOR_FILES_INITIALIZED (79).
            switch (state)
            {
                case MonitorStates.Disabled:
                    index = (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_FILES_DISABLED;
                    break;
                case MonitorStates.Initialized:
                    index = (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_FILES_INITIALIZED;
                    break;
                case MonitorStates.OK:
                    index = (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_FILES;
                    break;
                case MonitorStates.Clear:
                    index = (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_FILES_CLEAR;
                    break;
                case MonitorStates.Warning:
                    index = (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_FILES_WARNING;
                    break;
                case MonitorStates.Critical:
                    index = (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_FILES_CRITICAL;
                    break;
                case MonitorStates.Error:
                    index = (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_FILES_ERROR;
                    break;
                default:
                    index = (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_FILES_INITIALIZED;
                    break;
            }
            // The offset is applied after the switch, so it covers every state. Disabled 78
            // becomes 86 and Warning 82 becomes 90.
            if (recursed) index += DIRECTORY_RECURSED;
            return index;
        }
        public static int GetLogImageIndex(MonitorStates state)
        {
            // Unlisted states fall back to MONITOR_LOG_INITIALIZED (99).
            switch (state)
            {
                case MonitorStates.Disabled:
                    return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_LOG_DISABLED;
                case MonitorStates.Initialized:
                    return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_LOG_INITIALIZED;
                case MonitorStates.OK:
                    return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_LOG;
                case MonitorStates.Clear:
                    return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_LOG_CLEAR;
                case MonitorStates.Warning:
                    return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_LOG_WARNING;
                case MonitorStates.Critical:
                    return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_LOG_CRITICAL;
                case MonitorStates.Error:
                    return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_LOG_ERROR;
            }
            return (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_LOG_INITIALIZED;
        }
        public static int GetLogImageIndex(MonitorStates state, bool isMsAppLog)
        {
            return ImageIndexHelper.GetLogImageIndex(state);
        }
        /// <summary>
        /// The temporary files template uses directory icons; other types the plain state icons.
        /// </summary>
        public static int GetImageIndex(TemplateTypes type, MonitorStates state)
        {
            // TempFiles templates get the directory family without the recursed offset. Every
            // other type, including unknown ones, gets the plain monitor family.
            switch (type)
            {
                case TemplateTypes.TempFiles:
                    return GetDirectoryImageIndex(state);
                default:
                    return GetImageIndex(state);
            }
        }
        public static int GetImageIndex(TemplateCfg templateCfg, MonitorStates monitorState)
        {
            // Get the image for the monitor state
            int iImage = GetImageIndex(monitorState);

            // Check to see if it is a background thread
            BaseTemplateTypeCfg baseTemplateCfg = templateCfg.BaseCfg;
            // If BaseCfg is null, the thread check is skipped and the plain state icon is kept.
            if (baseTemplateCfg != null && (baseTemplateCfg.Scan == false || baseTemplateCfg.RequiresDedicatedThread(monitorState)))
            {
                // The offset is added only when RequiresDedicatedThread returns true, and only for
                // OK, Clear, Warning, Critical and Error. Disabled and Initialized keep their
                // plain index. For example, Warning with a dedicated thread gives 44 + 6 = 50,
                // while Warning with Scan false and no dedicated thread stays at 44.
                if (baseTemplateCfg.RequiresDedicatedThread(monitorState))
                {
                    switch (monitorState)
                    {
                        case MonitorStates.OK:
                        case MonitorStates.Clear:
                        case MonitorStates.Warning:
                        case MonitorStates.Critical:
                        case MonitorStates.Error:
                            iImage += MONITOR_THREAD;
                            break;
                        default:
                            break;
                    }
                }
            }
            return iImage;
        }
        /// <summary>
        /// The rules match the overload above, and only MonitorState is read from the update data.
        /// </summary>
        public static int GetImageIndex(TemplateCfg templateCfg, MonitorStateUpdateData e)
        {
            // Get the image for the monitor state
            int iImage = GetImageIndex(e.MonitorState);

            // Check to see if it is a background thread
            BaseTemplateTypeCfg baseTemplateCfg = templateCfg.BaseCfg;
            if (baseTemplateCfg != null && (baseTemplateCfg.Scan == false || baseTemplateCfg.RequiresDedicatedThread(e.MonitorState)))
            {
                if (baseTemplateCfg.RequiresDedicatedThread(e.MonitorState))
                {
                    switch (e.MonitorState)
                    {
                        case MonitorStates.OK:
                        case MonitorStates.Clear:
                        case MonitorStates.Warning:
                        case MonitorStates.Critical:
                        case MonitorStates.Error:
                            iImage += MONITOR_THREAD;
                            break;
                        default:
                            break;
                    }
                }
            }
            return iImage;
        }
        /// <summary>
        /// Here the offset depends only on isRunning, with no BaseCfg check and no state filter. A
        /// running OK monitor gives 42 + 6 = 48, and a stopped one gives 42.
        /// </summary>
        public static int GetImageIndex(TemplateCfg templateCfg, MonitorStates monitorState, bool isRunning)
        {
            // Get the image for the monitor state
            int iImage = GetImageIndex(monitorState);
            // Check to see if it is a background thread
            if (isRunning) iImage += MONITOR_THREAD;
            return iImage;
        }
        #endregion // Image Indexes
        #region GIF File Names
        public static string GetHostGif(MonitorStates state)
        {
            // This returns file names only. Unlisted states get the OK name.
            switch (state)
            {
                case MonitorStates.Disabled:
                    return "host_disabled.gif";
                case MonitorStates.Initialized:
                    return "host_initialized.gif";
                case MonitorStates.OK:
                    return "host.gif";
                case MonitorStates.Clear:
                    return "host_clear.gif";
                case MonitorStates.Warning:
                    return "host_warning.gif";
                case MonitorStates.Critical:
                    return "host_critical.gif";
                case MonitorStates.Error:
                    return "host_error.gif";
                default:
                    return "host.gif";
            }
        }
        public static string GetMonitorGif(MonitorStates state)
        {
            // The pattern matches the host names. Unlisted states get the OK name, monitor.gif.
            switch (state)
            {
                case MonitorStates.Disabled:
                    return "monitor_disabled.gif";
                case MonitorStates.Initialized:
                    return "monitor_initialized.gif";
                case MonitorStates.OK:
                    return "monitor.gif";
                case MonitorStates.Clear:
                    return "monitor_clear.gif";
                case MonitorStates.Warning:
                    return "monitor_warning.gif";
                case MonitorStates.Critical:
                    return "monitor_critical.gif";
                case MonitorStates.Error:
                    return "monitor_error.gif";
                default:
                    return "monitor.gif";
            }
        }
        #endregion // GIF File Names
        #region Images
        public static Image GetDiskMonitorImage(MonitorStates state)
        {
            // This picks from the share family (70-76), the positions GetDiskImageIndex returns
            // when isDiskShare is true. Unlisted states get MONITOR_SHARE.
            switch (state)
            {
                case MonitorStates.Disabled:
                    return MainFormHelper.IMainForm.TreeViewImageList.Images[(int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_SHARE_DISABLED];
                case MonitorStates.Initialized:
                    return MainFormHelper.IMainForm.TreeViewImageList.Images[(int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_SHARE_INITIALIZED];
                case MonitorStates.OK:
                    return MainFormHelper.IMainForm.TreeViewImageList.Images[(int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_SHARE];
                case MonitorStates.Clear:
                    return MainFormHelper.IMainForm.TreeViewImageList.Images[(int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_SHARE_CLEAR];
                case MonitorStates.Warning:
                    return MainFormHelper.IMainForm.TreeViewImageList.Images[(int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_SHARE_WARNING];
                case MonitorStates.Critical:
                    return MainFormHelper.IMainForm.TreeViewImageList.Images[(int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_SHARE_CRITICAL];
                case MonitorStates.Error:
                    return MainFormHelper.IMainForm.TreeViewImageList.Images[(int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_SHARE_ERROR];
            }
            return MainFormHelper.IMainForm.TreeViewImageList.Images[(int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_SHARE];
        }
        public static Image GetDirectoryMonitorImage(MonitorStates state)
        {
            // This uses the non-recursed directory index.
            return MainFormHelper.IMainForm.TreeViewImageList.Images[ImageIndexHelper.GetDirectoryImageIndex(state)];
        }
        public static Image GetMonitorImage(MonitorStates state)
        {
            // This uses the plain state mapping, with no thread offset.
            return MainFormHelper.IMainForm.TreeViewImageList.Images[ImageIndexHelper.GetImageIndex(state)];
        }
        #endregion // Images
        #endregion // Methods
    }
}
