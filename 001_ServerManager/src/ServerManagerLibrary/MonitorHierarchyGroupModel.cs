/*
 * Group entry in a monitor hierarchy that carries two flags for dropping trigger or recovery
 * actions. The setters mark the model dirty only when a flag actually changes, while Copy and
 * deserialization write the fields directly and leave isDirty alone.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
  public class MonitorHierarchyGroupModel : BasePkIdModel
  {
    #region constants

    // version
    private const byte VERSION_0 = 0;

    #endregion

    private bool dropTriggerActions;
    private bool dropRecoveryActions;

    public MonitorHierarchyGroupModel()
    {
    }

    public MonitorHierarchyGroupModel(BinaryReader br) 
      : base(br)
    {
    }

    /// <summary>
    /// Only the group's Id is taken; both flags start false.
    /// </summary>
    public MonitorHierarchyGroupModel(GroupModel groupModel)
    {
      this.Id = groupModel.Id;
    }

    public MonitorHierarchyGroupModel(MonitorHierarchyGroupModel model)
      : this()
    {
      // this() runs first, then Copy brings over the base fields and both flags.
      this.Copy(model);
    }

    public override void Copy(BaseModel baseModel)
    {
      base.Copy(baseModel);

      var model = baseModel as MonitorHierarchyGroupModel;

      if (model != null)
      {
        this.dropTriggerActions = model.dropTriggerActions;
        this.dropRecoveryActions = model.dropRecoveryActions;
      }
    }

    public bool DropTriggerActions
    {
      get
      {
        return this.dropTriggerActions;
      }

      set
      {
        if (this.dropTriggerActions != value)
        {
          this.dropTriggerActions = value;

          this.isDirty = true;
        }
      }
    }

    public bool DropRecoveryActions
    {
      get
      {
        return this.dropRecoveryActions;
      }

      set
      {
        if (this.dropRecoveryActions != value)
        {
          this.dropRecoveryActions = value;

          this.isDirty = true;
        }
      }
    }

    #region Serialization Implementations

    public override void SerializeIn(BinaryReader br)
    {
      base.SerializeIn(br);

      // fetch byte version
      Int32 version = br.ReadByte();

      // Only versions above zero are rejected; a byte cannot be negative, so zero is the single
      // accepted value.
      if (version > VERSION_0)
        // throw version exception if not in current version
        throw new VersionException(this, version);

      // The read order must match SerializeOut: trigger flag first, then recovery flag.
      dropTriggerActions = br.ReadBoolean();
      dropRecoveryActions = br.ReadBoolean();
    }

    public override void SerializeOut(BinaryWriter bw)
    {
      base.SerializeOut(bw);

      // write byte version
      bw.Write(VERSION_0);

      bw.Write(this.dropTriggerActions);
      bw.Write(this.dropRecoveryActions);
    }

    #endregion
  }
}
