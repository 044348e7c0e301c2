namespace ServerManager.Lib.TreeNodes {
    /// <summary>
    /// Names for the positions of the tree nodes' images in the main form's tree view image list
    /// (MainForm's imgTvwNav).
    /// </summary>
    public static class ImageTreeView {
        public enum ImageIndexType {
            Empty = 0,
            Filters = 18,
            ScheduleGroup = 32,
            Schedules = 33,
            FixedScheduleObject = 34,
            RangeScheduleObject = 35,
        }
    }
}
