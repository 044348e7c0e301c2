/*
 * Combines the named item and columns models with a list of filter action models. It adds a lookup
 * that takes one model and a lookup by filter and proximity filter that returns a List.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public interface ILogMonitorItemModel : INameItemModel, IColumnsModel
    {
        ListModel<FilterActionModel> FilterActionModels { get; }
        FilterActionModel GetFilterActionModel(FilterActionModel model);
        List<FilterActionModel> GetFilterActionModels(FilterModel model, FilterModel proximityModel);
    }
}
