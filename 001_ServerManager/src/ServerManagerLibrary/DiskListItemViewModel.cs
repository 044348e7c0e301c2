/*
 * List row for a disk. It adds the disk result model's used and free space figures to the base
 * file system row, as raw numbers, percentages and formatted strings. It also builds a column
 * chart of used space against total size and renders the row as CSV.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class DiskListItemViewModel : FileSystemListItemViewModel
    {
        /// <summary>
        /// Typed reference to the same object the base stores as ItemVM, so the disk result model
        /// can be read without casting.
        /// </summary>
        private readonly DiskItemViewModel diskVM;
        
        public DiskListItemViewModel(DiskItemViewModel diskVM) : base(diskVM)
        {
            this.diskVM = diskVM;
            // Size is copied once here, so DisplaySize and the chart reflect the result as it
            // stood at construction.
            Size = diskVM.ResultModel.Size;
            ColumnChartVM = new BaseColumnChartItemViewModel(diskVM.Text, (long)diskVM.ResultModel.UsedSpace, (long)diskVM.ResultModel.Size);
        }

        public ulong UsedSpace
        {
            get { return diskVM.ResultModel.UsedSpace; }
        }

        public string UsedSpaceString
        {
            get { return diskVM.ResultModel.UsedSpaceString; }
        }

        public int PercentUsed
        {
            get { return diskVM.ResultModel.PercentUsed; }
        }

        public string PercentUsedString
        {
            get { return diskVM.ResultModel.PercentUsedString; }
        }

        public ulong FreeSpace
        {
            get { return diskVM.ResultModel.FreeSpace; }
        }

        public string FreeSpaceString
        {
            get { return diskVM.ResultModel.FreeSpaceString; }
        }

        public int PercentFree
        {
            get { return diskVM.ResultModel.PercentFree; }
        }

        public string PercentFreeString
        {
            get { return diskVM.ResultModel.PercentFreeString; }
        }

        public override string ToString()
        {
            // Columns come out in this order: name, free, free percent, used, used percent, size.
            return DictionaryExtensions.ToCsv(
                new Dictionary<string, object>
                {
                    { Resources.NAME, Text },
                    { Resources.FREE, FreeSpaceString },
                    { Resources.FREE_PERCENT, PercentFreeString },
                    { Resources.USED, UsedSpaceString },
                    { Resources.USED_PERCENT, PercentUsedString },
                    { Resources.SIZE, DisplaySize }
                });
        }
    }
}
