using System;
using System.IO;

namespace ServerManagerLibrary
{
  /// <summary>
  /// Class containing the <see cref="ScheduleModel"/> of a <see cref="DeviceModel"/> or a
  /// <see cref="GroupModel"/>.
  /// </summary>
  [Serializable]
  public class SchedulesModel : BaseModel
  {
    #region Member Variables

    // serialization version number...

    /// <summary>
    /// Holds version number for serialization and deserialization.
    /// </summary>
    private const   byte  VERSION_1                 = 1;

    // member variables...

    /// <summary>
    /// Database record ID for the scheduled event model.
    /// </summary>
    private uint    scheduleId            = 0;

    /// <summary>
    /// This flag is true if error schedule is enabled and false if disabled.
    /// </summary>
    private bool    errorFrequencyEnabled = false;

    /// <summary>
    /// Database record ID for the error scheduled event model.
    /// </summary>
    private uint    errorScheduleId       = 0;

    #endregion  // End of Member Variables

    #region Constructors

    /// <summary>
    /// Constructor.
    /// </summary>
    public SchedulesModel()
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="br"><see cref="BinaryReader"/> containing the serialized data.</param>
    public SchedulesModel(BinaryReader br) : base(br)
    {
    }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="model"></param>
    public SchedulesModel(SchedulesModel model)
    {
      // Fields are copied directly rather than through the setters, so copying does not itself set
      // isDirty.
      scheduleId            = model.scheduleId;
      errorFrequencyEnabled = model.errorFrequencyEnabled;
      errorScheduleId       = model.errorScheduleId;
    }

    #endregion  // End of Constructors

    #region Member Functions

    #region Properties

    /// <summary>
    /// This property marks this model object as dirty or clean. Setting it will cascade to all sub models owned by this model.
    /// </summary>
    public override bool IsDirty
    {
      get
      {
        if(isDirty==true)
          return(true);
        return(isDirty);
      }
      set
      {
        // Setting goes through the base implementation, which, per the summary, cascades to owned
        // sub models.
        base.IsDirty=value;
      }
    }

    /// <summary>
    /// Accessor for the "ScheduleId" member. Setting this will mark this model object as dirty.
    /// </summary>
    public uint ScheduleId
    {
      get
      {
        return(scheduleId);
      }
      set
      {
        if(scheduleId!=value)
        {
          scheduleId=value;
          // Dirty is set only on a real change. Assigning the current value leaves the dirty state
          // untouched.
          isDirty=true;
        }
      }
    }

    /// <summary>
    /// Accessor for the "ErrorFrequencyEnabled" member. Setting this will mark this model object as dirty.
    /// </summary>
    public bool ErrorFrequencyEnabled
    {
      get
      {
        return(errorFrequencyEnabled);
      }
      set
      {
        if(errorFrequencyEnabled!=value)
        {
          errorFrequencyEnabled=value;
          // Turning the error schedule off also zeros errorScheduleId directly. Turning it on
          // leaves the id as it is, so a previously set id can still be present.
          isDirty=true;

          // clear out the error schedule since it's being set to false...
          if(errorFrequencyEnabled==false)
            errorScheduleId=0;
        }
      }
    }

    /// <summary>
    /// Accessor for the "ErrorScheduleId" member. Setting this will mark this model object as dirty.
    /// </summary>
    public uint ErrorScheduleId
    {
      get
      {
        return(errorScheduleId);
      }
      set
      {
        if(errorScheduleId!=value)
        {
          // This setter does not check errorFrequencyEnabled, so an id can be stored while the
          // error schedule is disabled.
          errorScheduleId=value;
          isDirty=true;
        }
      }
    }
    #endregion

    /// <summary>
    /// Scans all references for a particular <see cref="ScheduleModel"/>.
    /// </summary>
    /// <param name="scheduleModel">The <see cref="ScheduleModel"/> to search for.</param>
    /// <returns>True if the <see cref="ScheduleModel"/> is referenced in the <see cref="SchedulesModel"/>.<br></br>False otherwise.</returns>
    public bool References(ScheduleModel scheduleModel)
    {
      // check schedule id...
      if(scheduleId==scheduleModel.Id)
        return(true);

      // check error schedule id...
      if(errorScheduleId==scheduleModel.Id)
        return(true);

      // no refs to the specified schedule...
      return(false);
    }

    /// <summary>
    /// Cleans up all references to specified <see cref="ScheduleModel"/> found in the <see cref="SchedulesModel"/>.<br></br>For example,
    /// this method will clean up the appropriate entries for a deleted ScheduleModel.
    /// </summary>
    /// <param name="scheduleModel">The <see cref="ScheduleModel"/> to scan for and remove in the <see cref="SchedulesModel"/>.</param>
    public void RemoveReferences(ScheduleModel scheduleModel)
    {
      // check to see of the id is used as a schedule id...
      if(scheduleId==scheduleModel.Id)
        ScheduleId=0;   // clear out the reference...

      // check to see of the id is used as an error schedule id...
      if(errorScheduleId==scheduleModel.Id)
        ErrorScheduleId=0;    // clear out the reference...
    }

    /// <summary>
    /// Deserializes from a byte buffer (compact version).
    /// </summary>
    /// <param name="br"><see cref="BinaryReader"/> containing the serialized data.</param>
    public override void SerializeIn(BinaryReader br)
    {
      // The base class data comes before this class's version tag, matching SerializeOut. The base
      // must consume exactly what it wrote, or the version byte read next will be wrong.
      base.SerializeIn(br);

      // version tag...
      byte _version=br.ReadByte();
      // Only version 1 is accepted. Any other tag throws before any field is read, so the member
      // values are left as they were.
      if(_version<VERSION_1 || _version>VERSION_1)
        throw(new VersionException(this,_version));

      // member values...
      scheduleId            = br.ReadUInt32();
      // Fields must be read in exactly the order SerializeOut writes them: a uint, a one-byte
      // bool, then a uint. Reordering either side shifts every later value in the stream.
      errorFrequencyEnabled = br.ReadBoolean();
      errorScheduleId       = br.ReadUInt32();
    }

    /// <summary>
    /// Serializes to a byte buffer (compact version).
    /// </summary>
    /// <param name="bw"><see cref="BinaryWriter"/> for the serialized output.</param>
    public override void SerializeOut(BinaryWriter bw)
    {
      base.SerializeOut(bw);

      // version tag...
      bw.Write(VERSION_1);

      // member values...
      bw.Write(scheduleId);
      // Written in the same order SerializeIn reads them. A new field should go after these under
      // a new version number, so version 1 streams still read.
      bw.Write(errorFrequencyEnabled);
      bw.Write(errorScheduleId);
    }

    /// <summary>
    /// Property used by WPF for error checking.
    /// </summary>
    public override string this[string columnName]
    {
      get
      {
        switch(columnName)
        {
          case "ScheduleId":
            // Only the ScheduleId column is validated. Every other column name returns null, which
            // means no error.
            return(ValidateSchedule());
        }
        return(null);
      }
    }

    /// <summary>
    /// Validates that the schedule is valid.
    /// </summary>
    /// <returns>Null if the schedule is valid or contains a suitable error.</returns>
    public string ValidateSchedule()
    {
      if(!IsScheduleValid)
        return(Resources.VALIDATION_ERROR_SCHEDULE);

      // no error...
      return(null);
    }

    /// <summary>
    /// Method tells if schedule is valid
    /// </summary>
    /// <returns>True if schedule is valid.</returns>
    public bool IsScheduleValid
    {
      get
      {
        // A zero id means no regular schedule is assigned. RemoveReferences writes zero, so
        // deleting the referenced schedule makes this model fail validation.
        return(scheduleId != 0);
      }
    }

    /// <summary>
    /// Tests if the objects passed in is equal to <see cref="SchedulesModel"/>
    /// </summary>
    /// <param name="obj">Object to be tested if it is equal to <see cref="SchedulesModel"/></param>
    /// <returns>True if the objects are equal</returns>
    public override bool Equals(Object obj)
    {
      // If this and obj do refer to the same object, then return true.
      if(this==obj)
      {
        return(true);
      }
      SchedulesModel model = obj as SchedulesModel;

      // Return false if the object is not a SchedulesModel.
      if(model==null)
      {
        return(false);
      }

      // Equality compares only these three fields. Two models with the same schedule settings are
      // equal whatever their base class state.
      if(scheduleId != model.scheduleId)
      {
        return(false);
      }

      if(errorFrequencyEnabled != model.errorFrequencyEnabled)
      {
        return(false);
      }

      if(errorScheduleId != model.errorScheduleId)
      {
        return(false);
      }

      return(true);
    }

    /// <summary>
    /// Calculates and returns the hash code for the object.
    /// </summary>
    /// <returns>The hash code for the object.</returns>
    public override int GetHashCode()
    {
      unchecked
      {
        int hash = 17;
        hash = hash*31 + scheduleId.GetHashCode();
        hash = hash*31 + errorFrequencyEnabled.GetHashCode();
        hash = hash*31 + errorScheduleId.GetHashCode();
        return(hash);
      }
    }

    #endregion  // End of Member Functions
  }
}
