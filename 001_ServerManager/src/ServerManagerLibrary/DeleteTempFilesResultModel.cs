/*
 * Records how many temporary files were deleted and how many bytes they took, split into system
 * and user totals. Each of the four values is nullable, so "not measured" stays distinct from
 * zero. Combined totals and display strings are derived from these fields. ActionMetaData turns
 * them into labelled entries, and DisplayMessage renders those entries when no Message is set and
 * the data is valid. SerializeOut and SerializeOutToHistory append the same block after the base
 * data: a version byte, then the four nullable values. SerializeIn reads that block back in the
 * same order.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ServerManagerLibrary
{
  public class DeleteTempFilesResultModel : ResultModel
  {
    #region Version Tracking

    /// <summary>
    /// Single format version for this class's block; SerializeIn rejects any other byte.
    /// </summary>
    private const byte VERSION_0 = 0x00;

    #endregion

    #region Main Properties

    /// <summary>
    /// Null means the count was not recorded, which ActionMetaData and the totals treat differently
    /// from 0.
    /// </summary>
    public ulong? NumberOfSystemFilesDeleted;

    public ulong? NumberOfUserFilesDeleted;

    public ulong? SizeOfSystemFilesDeleted;

    public ulong? SizeOfUserFilesDeleted;

    #endregion

    #region Constructors

    public DeleteTempFilesResultModel()
    {
    }

    public DeleteTempFilesResultModel(DateTime startTime) : base(startTime)
    {
    }

    public DeleteTempFilesResultModel(BinaryReader br) : base(br)
    {
    }

    public DeleteTempFilesResultModel(DeleteTempFilesResultModel model) : base(model)
    {
    }

    #endregion

    #region Common Model Functions that Should Not Change

    public override ResultModel  CreateCopy()
    {
      return new DeleteTempFilesResultModel(this);
    }

    /// <summary>
    /// The four counters are copied only when the source is a DeleteTempFilesResultModel; for any
    /// other BaseModel only the base fields are copied and these stay unchanged.
    /// </summary>
    public override void Copy(BaseModel model)
    {
      base.Copy(model);

      DeleteTempFilesResultModel defaultModel = model as DeleteTempFilesResultModel;

      if (defaultModel != null)
      {
        NumberOfSystemFilesDeleted = defaultModel.NumberOfSystemFilesDeleted;
        NumberOfUserFilesDeleted = defaultModel.NumberOfUserFilesDeleted;
        SizeOfSystemFilesDeleted = defaultModel.SizeOfSystemFilesDeleted;
        SizeOfUserFilesDeleted = defaultModel.SizeOfUserFilesDeleted;
      }
    }

    #endregion

    #region Custom Model Functions

    #region Custom Display

      /// <summary>
      /// Null only when both parts are null; otherwise it starts at 0 and adds each part that has a
      /// value. Example: system 3 and user null gives 3; system 3 and user 4 gives 7.
      /// </summary>
      public ulong? NumberOfFilesDeleted
      {
        get
        {
          ulong? numberOfFilesDeleted = null;

          if (NumberOfSystemFilesDeleted.HasValue || NumberOfUserFilesDeleted.HasValue)
          {
            numberOfFilesDeleted = 0UL;
          }

          if (NumberOfSystemFilesDeleted.HasValue)
          {
            numberOfFilesDeleted += NumberOfSystemFilesDeleted;
          }

          if (NumberOfUserFilesDeleted.HasValue)
          {
            numberOfFilesDeleted += NumberOfUserFilesDeleted;
          }

          return numberOfFilesDeleted;
        }
      }

      /// <summary>
      /// Same rule as NumberOfFilesDeleted, applied to byte sizes: a single known size is returned
      /// as is, and two nulls give null.
      /// </summary>
      public ulong? SizeOfFilesDeleted
      {
        get
        {
          ulong? sizeOfFilesDeleted = null;

          if (SizeOfSystemFilesDeleted.HasValue || SizeOfUserFilesDeleted.HasValue)
          {
            sizeOfFilesDeleted = 0UL;
          }

          if (SizeOfSystemFilesDeleted.HasValue)
          {
            sizeOfFilesDeleted += SizeOfSystemFilesDeleted;
          }

          if (SizeOfUserFilesDeleted.HasValue)
          {
            sizeOfFilesDeleted += SizeOfUserFilesDeleted;
          }

          return sizeOfFilesDeleted;
        }
      }

      /// <summary>
      /// Null passes through instead of being formatted, so callers can tell an absent total from
      /// zero.
      /// </summary>
      public string NumberOfFilesDeletedString
      {
        get
        {
          ulong? numberOfFilesDeleted = NumberOfFilesDeleted;

          return numberOfFilesDeleted.HasValue ? numberOfFilesDeleted.Value.ToIntegerString() : null;
        }
      }

      /// <summary>
      /// Sizes use ToFileSystemString while counts use ToIntegerString.
      /// </summary>
      public string SizeOfFilesDeletedString
      {
        get
        {
          ulong? sizeOfFilesDeleted = SizeOfFilesDeleted;

          return sizeOfFilesDeleted.HasValue ? sizeOfFilesDeleted.Value.ToFileSystemString() : null;
        }
      }

      public string NumberOfSystemFilesDeletedString
    {
      get
      {
        return NumberOfSystemFilesDeleted.HasValue ? NumberOfSystemFilesDeleted.Value.ToIntegerString() : null;
      }
    }

    public string SizeOfSystemFilesDeletedString
    {
      get
      {
        return SizeOfSystemFilesDeleted.HasValue ? SizeOfSystemFilesDeleted.Value.ToFileSystemString() : null;
      }
    }

      public string NumberOfUserFilesDeletedString
    {
      get
      {
        return NumberOfUserFilesDeleted.HasValue ? NumberOfUserFilesDeleted.Value.ToIntegerString() : null;
      }
    }

    public string SizeOfUserFilesDeletedString
    {
      get
      {
        return SizeOfUserFilesDeleted.HasValue ? SizeOfUserFilesDeleted.Value.ToFileSystemString() : null;
      }
    }

    /// <summary>
    /// Builds a new dictionary on each read. Combined entries appear only when both the system and
    /// user counts are present; each per-part entry is added on its own. Example: only a system
    /// count of 2 yields just the FILES_DELETED_SYSTEM entry.
    /// </summary>
    public Dictionary<string, object> ActionMetaData
    {
      get
      {
        Dictionary<string, object> actionMetaData = new Dictionary<string, object>();

        if(NumberOfSystemFilesDeleted.HasValue && NumberOfUserFilesDeleted.HasValue)
        {
          if (NumberOfFilesDeleted.HasValue)
          {
            actionMetaData.Add(Resources.FILES_DELETED, NumberOfFilesDeletedString);
          }

          if (SizeOfFilesDeleted.HasValue)
          {
            actionMetaData.Add(Resources.FILES_DELETED_SIZE, SizeOfFilesDeletedString);
          }
        }

        if (NumberOfSystemFilesDeleted.HasValue)
        {
          actionMetaData.Add(Resources.FILES_DELETED_SYSTEM, NumberOfSystemFilesDeletedString);
        }

        if (SizeOfSystemFilesDeleted.HasValue)
        {
          actionMetaData.Add(Resources.FILES_DELETED_SYSTEM_SIZE, SizeOfSystemFilesDeletedString);
        }

        if (NumberOfUserFilesDeleted.HasValue)
        {
          actionMetaData.Add(Resources.FILES_DELETED_USER, NumberOfUserFilesDeletedString);
        }

        if (SizeOfUserFilesDeleted.HasValue)
        {
          actionMetaData.Add(Resources.FILES_DELETED_USER_SIZE, SizeOfUserFilesDeletedString);
        }

        return actionMetaData;
      }
    }

    /// <summary>
    /// HTML rows carry the raw State object as an extra leading column. Counts are added as raw
    /// nullable numbers, while sizes are added as formatted strings, so readers of the row must
    /// expect both types.
    /// </summary>
    public object[] ToRow(bool isHtml)
    {
      List<object> items = new List<object>();

      if (isHtml)
      {
        items.Add(State);
      }

      items.Add(State.ToString());
      items.Add(NumberOfFilesDeleted);
      items.Add(SizeOfFilesDeletedString);
      items.Add(NumberOfSystemFilesDeleted);
      items.Add(SizeOfSystemFilesDeletedString);
      items.Add(NumberOfUserFilesDeleted);
      items.Add(SizeOfUserFilesDeletedString);
      items.Add(TriggerMessage);

      return items.ToArray();
    }

    /// <summary>
    /// Priority order: an explicit Message, then the metadata lines when IsDataValid, then the base
    /// text.
    /// </summary>
    public override string DisplayMessage
    {
      get
      {
        if (!string.IsNullOrEmpty(Message))
        {
          return Message;
        }

        if (IsDataValid)
        {
          return ActionMetaData.ToMultiLine();
        }

        return base.DisplayMessage;
      }
    }

    #endregion

    #region Serialization

    /// <summary>
    /// Reads after the base data. The field order (system count, system size, user count, user
    /// size) must match SerializeOutCommon exactly.
    /// </summary>
    public override void SerializeIn(BinaryReader br)
    {
      base.SerializeIn(br);

      int version = br.ReadByte();

      // Since there is only one version, this accepts exactly VERSION_0.
      if (version < VERSION_0 || version > VERSION_0)
      {
        throw new VersionException(this, version);
      }

      NumberOfSystemFilesDeleted = br.ReadNullableUInt64();
      SizeOfSystemFilesDeleted = br.ReadNullableUInt64();
      NumberOfUserFilesDeleted = br.ReadNullableUInt64();
      SizeOfUserFilesDeleted = br.ReadNullableUInt64();
    }

    public override void SerializeOut(BinaryWriter bw)
    {
      base.SerializeOut(bw);
      SerializeOutCommon(bw);
    }

    /// <summary>
    /// The history stream differs from the normal stream only in its base part; this class's
    /// trailing block is identical in both.
    /// </summary>
    public override void SerializeOutToHistory(BinaryWriter bw)
    {
      base.SerializeOutToHistory(bw);
      SerializeOutCommon(bw);
    }

    /// <summary>
    /// Shared by both writers, so the normal stream and the history stream keep one layout.
    /// </summary>
    private void SerializeOutCommon(BinaryWriter bw)
    {
      bw.Write(VERSION_0);

      bw.Write(NumberOfSystemFilesDeleted);
      bw.Write(SizeOfSystemFilesDeleted);
      bw.Write(NumberOfUserFilesDeleted);
      bw.Write(SizeOfUserFilesDeleted);
    }

    #endregion

    #endregion

    public override ResultTypes ResultType
    {
      get
      {
        return ResultTypes.DeleteTempFiles;
      }
    }
  }
}
