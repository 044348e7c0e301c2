/*
 * Groups several disk monitor item models under one caption so that one view can edit them
 * together. ToString returns the caption for display in lists.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class BaseBatchDiskMonitorItemViewModel<T> : XPlatformShared.BaseViewModel, XPlatformShared.ISelectedItemViewModel where T : DiskMonitorBaseItemModel
    {
        public BaseBatchDiskMonitorItemViewModel(string name, List<T> itemModels)
        {
            this.Name = name;
            this.ItemModels = itemModels;
        }

        public string Name { get; private set; }
        public List<T> ItemModels { get; set; }

        public bool DisplayView
        {
            get
            {
                // This is false when the list is null or empty, so an empty group shows no view.
                return this.ItemModels != null && this.ItemModels.Count > 0;
            }
        }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
