/*
 * Builds the item view models for a batch of Graph audit log monitor models. When everything is
 * selected, one item view model merges every item model from every batch model. For a single item,
 * the view model is built from all items that GetItems returns for that item's name.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class BatchGraphAuditLogMonitorViewModel : BaseGraphAuditLogsViewModel<GraphAuditLogMonitorItemModel, GraphAuditLogMonitorItemViewModel<GraphAuditLogMonitorItemModel>>
    {
        public BatchGraphAuditLogMonitorViewModel(TemplatePropertiesDocViewModel vm, List<GraphAuditLogBaseModel<GraphAuditLogMonitorItemModel>> models) 
            : base(vm, models)
        {
        }

        protected override GraphAuditLogMonitorItemViewModel<GraphAuditLogMonitorItemModel> CreateAllSelectedItemViewmodel()
        {
            var itemModels = new List<GraphAuditLogMonitorItemModel>();
            // Models comes from the base class and holds the batch models given to the
            // constructor. Items are appended in batch order, so an empty batch yields a view
            // model over an empty list.
            foreach (var model in Models)
            {
                itemModels.AddRange(model.ItemModels);
            }
            return new GraphAuditLogMonitorItemViewModel<GraphAuditLogMonitorItemModel>(itemModels);
        }

        protected override GraphAuditLogMonitorItemViewModel<GraphAuditLogMonitorItemModel> CreateItemViewModel(BaseViewModel sender, GraphAuditLogMonitorItemModel itemModel)
        {
            // Only itemModel.Name is used, so the result covers every item sharing that name
            // rather than just the one passed in.
            return new GraphAuditLogMonitorItemViewModel<GraphAuditLogMonitorItemModel>(GetItems(itemModel.Name));
        }
    }
}
