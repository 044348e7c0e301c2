/*
 * Concrete Graph audit log monitor item that adds nothing of its own and passes type, copy and
 * stream construction straight to the base class.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
  [Serializable]
  public class GraphAuditLogMonitorItemModel : GraphAuditLogMonitorBaseItemModel
  {
    public GraphAuditLogMonitorItemModel(GraphAuditLogTypes type)
      : base(type)
    {
    }

    public GraphAuditLogMonitorItemModel(GraphAuditLogMonitorItemModel model)
      : base((GraphAuditLogMonitorBaseItemModel) model)
    {
    }

    public GraphAuditLogMonitorItemModel(BinaryReader br)
      : base(br)
    {
    }
  }
}
