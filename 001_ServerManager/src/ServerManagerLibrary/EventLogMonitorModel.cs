/*
 * Holds a set of monitored event log items together with the template collection that owns it, and
 * answers filter and action reference questions for the whole set. Each reference query or update
 * walks ItemModels and hands the work to every EventLogMonitorItemModel, so the set references a
 * filter or action exactly when at least one item does. The three CreateItemModel overrides supply
 * the concrete item type for new, stream-read and copied entries. Parent is set only by the
 * constructors that take it and is kept out of formatter serialization.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace ServerManagerLibrary
{
  [Serializable]
  public class EventLogMonitorModel : EventLogBaseModel<EventLogMonitorItemModel>, IFilterAssignment, IAssignment<FilterModel>, IActionAssignment, IAssignment<ActionModel>
  {
    /// <summary>
    /// Marked NonSerialized, so a formatter-serialized copy comes back with Parent null and the
    /// owner has to set it again.
    /// </summary>
    [NonSerialized]
    public BaseTemplateLogCollectionModel Parent;

    public EventLogMonitorModel()
    {
    }

    public EventLogMonitorModel(BaseTemplateLogCollectionModel parent) => this.Parent = parent;

    public EventLogMonitorModel(BaseTemplateLogCollectionModel parent, BinaryReader br)
      : base(br)
    {
      this.Parent = parent;
    }

    /// <summary>
    /// Item copying is left to the base constructor; only the owner link is set here, and it points
    /// to the given parent rather than to the source model's parent.
    /// </summary>
    public EventLogMonitorModel(BaseTemplateLogCollectionModel parent, EventLogMonitorModel model)
      : base((EventLogBaseModel<EventLogMonitorItemModel>) model)
    {
      this.Parent = parent;
    }

    protected override EventLogMonitorItemModel CreateItemModel(
      string name,
      bool isApplicationLog)
    {
      return new EventLogMonitorItemModel(name, isApplicationLog);
    }

    protected override EventLogMonitorItemModel CreateItemModel(BinaryReader br)
    {
      return new EventLogMonitorItemModel(br);
    }

    protected override EventLogMonitorItemModel CreateItemModel(EventLogMonitorItemModel model)
    {
      return new EventLogMonitorItemModel(model);
    }

    /// <summary>
    /// Lazily chains each item's ids without deduplication, so an id used by two items is yielded
    /// twice.
    /// </summary>
    public IEnumerable<uint> GetReferencedFilterIds()
    {
      foreach (EventLogMonitorItemModel itemModel in this.ItemModels)
      {
        foreach (uint num in itemModel.GetReferencedFilterIds())
          yield return num;
      }
    }

    public void ReplaceReferencedFilterIds(Dictionary<uint, FilterModel> kvps)
    {
      foreach (EventLogMonitorItemModel itemModel in this.ItemModels)
        itemModel.ReplaceReferencedFilterIds(kvps);
    }

    public bool References(FilterModel model)
    {
      foreach (EventLogMonitorItemModel itemModel in this.ItemModels)
      {
        if (itemModel.References(model))
          return true;
      }
      return false;
    }

    /// <summary>
    /// Only items that report a reference are asked to remove it; items without one are left
    /// untouched.
    /// </summary>
    public void RemoveReferences(FilterModel model)
    {
      foreach (EventLogMonitorItemModel itemModel in this.ItemModels)
      {
        if (itemModel.References(model))
          itemModel.RemoveReferences(model);
      }
    }

    public IEnumerable<uint> GetReferencedActionIds()
    {
      foreach (EventLogMonitorItemModel itemModel in this.ItemModels)
      {
        foreach (uint num in itemModel.GetReferencedActionIds())
          yield return num;
      }
    }

    public void ReplaceReferencedActionIds(Dictionary<uint, ActionModel> kvps)
    {
      foreach (EventLogMonitorItemModel itemModel in this.ItemModels)
        itemModel.ReplaceReferencedActionIds(kvps);
    }

    public bool References(ActionModel model)
    {
      foreach (EventLogMonitorItemModel itemModel in this.ItemModels)
      {
        if (itemModel.References(model))
          return true;
      }
      return false;
    }

    public void RemoveReferences(ActionModel model)
    {
      foreach (EventLogMonitorItemModel itemModel in this.ItemModels)
      {
        if (itemModel.References(model))
          itemModel.RemoveReferences(model);
      }
    }
  }
}
