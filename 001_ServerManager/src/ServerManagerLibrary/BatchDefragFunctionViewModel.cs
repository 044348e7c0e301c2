/*
 * Builds the selection view models for the batch defrag tab. One covers every disk item in all the
 * edited templates. The other gathers, for one disk name, that disk's items across all templates.
 * Each template's TypeModel is cast to DefragMonitorModel, so a template of another type throws
 * InvalidCastException.
 */
using System.Collections.Generic;
using SCConstants;
using System.Linq;
using ServerManagerLibrary;
using System;

namespace ServerManagerLibrary
{
    public class BatchDefragFunctionViewModel : SelectDisksTabViewModel<DefragMonitorModel, DiskMonitorBaseItemModel, ISelectedItemViewModel>
    {
        public BatchDefragFunctionViewModel(TemplatePropertiesDocViewModel vm)
            : base(vm)
        {
        }

        public override ISelectedItemViewModel CreateAllSelectedItemViewModel()
        {
            var itemModels = new List<DiskMonitorBaseItemModel>();

            foreach (var tm in VM.Models)
            {
                var mims = ((DefragMonitorModel)tm.TypeModel).ItemModels.Select(i => (DiskMonitorBaseItemModel)i).ToList();
                itemModels.AddRange(mims);
            }

            // With one distinct name, that name becomes the caption; otherwise an "all" caption
            // is used.
            var collection = itemModels.Select(i => i.Name).Distinct();

            // With no items at all, Count is 0, so the "all" caption is used and the result's
            // DisplayView is false.
            return new BaseBatchDiskMonitorItemViewModel<DiskMonitorBaseItemModel>(collection.Count() != 1 ? Resources.PARENTHESIS_ALL : collection.First(), itemModels);
        }

        public override ISelectedItemViewModel CreateDiskItemViewModel(XPlatformShared.BaseViewModel sender, DiskMonitorBaseItemModel itemModel)
        {
            var itemModels = new List<DiskMonitorBaseItemModel>();

            foreach (var tm in VM.Models)
            {
                // Matching by name lets one edit reach the same disk, for example every template's
                // C: entry, at once.
                var mims = ((DefragMonitorModel)tm.TypeModel).ItemModels.Where(i => i.Name == itemModel.Name).Select(i => (DiskMonitorBaseItemModel)i).ToList();
                itemModels.AddRange(mims);
            }

            return new BaseBatchDiskMonitorItemViewModel<DiskMonitorBaseItemModel>(itemModel.Name, itemModels);
        }
    }
}
