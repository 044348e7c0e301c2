/*
 * Builds the per-disk editor entries of the disk tab when one or more templates are edited
 * together. Each entry wraps item models drawn from every template in VM.Models, so one edit
 * reaches the matching disk in all of them. The base tab calls these two factory methods while it
 * rebuilds its list of selected disks. Each template's TypeModel is cast to SmartMonitorModel, so
 * a template of another type throws InvalidCastException.
 */
using System.Collections.Generic;
using System.Linq;

namespace ServerManagerLibrary
{
    public class BatchSmartMonitorViewModel : SelectDisksTabViewModel<SmartMonitorModel, DiskMonitorBaseItemModel, ISelectedItemViewModel>
    {
        public BatchSmartMonitorViewModel(TemplatePropertiesDocViewModel vm)
            : base(vm)
        {
        }

        /// <summary>
        /// Pools the disk items of all templates. It is named "(All)" unless they share exactly
        /// one distinct name, in which case it is named after that single disk.
        /// </summary>
        public override ISelectedItemViewModel CreateAllSelectedItemViewModel()
        {
            var itemModels = new List<DiskMonitorBaseItemModel>();

            foreach(var templateModel in VM.Models)
            {
                // Copies each template's items into the pooled list. With no items at all there
                // are zero distinct names, so the entry gets the all label.
                var tempList = ((SmartMonitorModel) templateModel.TypeModel).ItemModels.Select(i => i).ToList();
                itemModels.AddRange(tempList);
            }

            var names = itemModels.Select(i => i.Name).Distinct();
            var name = names.Count() != 1 ? Resources.PARENTHESIS_ALL : names.First();

            return new BaseBatchDiskMonitorItemViewModel<DiskMonitorBaseItemModel>(name, itemModels);
        }

        public override ISelectedItemViewModel CreateDiskItemViewModel(BaseViewModel sender, DiskMonitorBaseItemModel itemModel)
        {
            var itemModels = new List<DiskMonitorBaseItemModel>();

            foreach (var templateModel in VM.Models)
            {
                // Matches by name only: if three templates each hold an item with this name, all
                // three go into one entry labelled with that name, and templates lacking it add
                // nothing.
                var tempList = ((SmartMonitorModel)templateModel.TypeModel).ItemModels.Where(i => i.Name == itemModel.Name).ToList();
                itemModels.AddRange(tempList);
            }

            return new BaseBatchDiskMonitorItemViewModel<DiskMonitorBaseItemModel>(itemModel.Name, itemModels);
        }
    }
}
