/*
 * Holds six read-only flags that choose which deleted-file totals a delete-temp-files summary
 * report shows. The flags are set only by SerializeIn, which reads them from a stream after the
 * group options data. Each getter simply exposes one flag.
 */
using System.IO;

namespace ServerManagerLibrary
{
  public class LegacyDeleteTempFilesSummaryReportOptionsModel : SummaryReportGroupOptionsModel
  {
    #region Version Tracking

    private const byte VERSION_0 = 0x00;

    #endregion

    #region Fields

    private bool numberOfUserFilesDeleted;
    private bool numberOfSystemFilesDeleted;
    private bool numberOfFilesDeleted;
    private bool sizeOfUserFilesDeleted;
    private bool sizeOfSystemFilesDeleted;
    private bool sizeOfFilesDeleted;

    #endregion

    #region Constructors

    public LegacyDeleteTempFilesSummaryReportOptionsModel(TemplateTypes templateType, BinaryReader br) : base(templateType, br)
    {
    }

    #endregion

    #region Getters

    public bool NumberOfFilesDeleted
    {
      get
      {
        return numberOfFilesDeleted;
      }
    }

    public bool SizeOfFilesDeleted
    {
      get
      {
        return sizeOfFilesDeleted;
      }
    }

    public bool NumberOfSystemFilesDeleted
    {
      get
      {
        return numberOfSystemFilesDeleted;
      }
    }

    public bool SizeOfSystemFilesDeleted
    {
      get
      {
        return sizeOfSystemFilesDeleted;
      }
    }

    public bool NumberOfUserFilesDeleted
    {
      get
      {
        return numberOfUserFilesDeleted;
      }
    }

    public bool SizeOfUserFilesDeleted
    {
      get
      {
        return sizeOfUserFilesDeleted;
      }
    }

    #endregion

    #region Serialization

    /// <summary>
    /// After the base data comes a version byte, where only 0 is accepted. Six booleans follow in
    /// this order: total count, total size, system count, system size, user count, user size. This
    /// order differs from the order the fields are declared in.
    /// </summary>
    public override void SerializeIn(BinaryReader br)
    {
      base.SerializeIn(br);

      byte version = br.ReadByte();

      if (version != VERSION_0)
      {
        throw new VersionException(this, version);
      }

      numberOfFilesDeleted = br.ReadBoolean();
      sizeOfFilesDeleted = br.ReadBoolean();

      numberOfSystemFilesDeleted = br.ReadBoolean();
      sizeOfSystemFilesDeleted = br.ReadBoolean();

      numberOfUserFilesDeleted = br.ReadBoolean();
      sizeOfUserFilesDeleted = br.ReadBoolean();
    }

    #endregion
  }
}
