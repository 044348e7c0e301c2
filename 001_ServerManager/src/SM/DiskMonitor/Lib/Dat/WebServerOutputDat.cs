using System;
using System.IO;
using SM.Cfg;
using SM.DiskMonitor.Lib;
using SM.Dat;
using SM.IO;

namespace SM.DiskMonitor.Lib.Dat
{
  //=============================================================================
  /// <summary>
  /// WebServerOutputDat stores all local 
  /// </summary>
  public class WebServerOutputDat : BaseDat
  {
    #region Protected Fields
    protected static WebServerOutputDat instance;
    private static string path;
    private static bool enabled;
    protected static object synchObject = new object();
    #endregion Protected Fields

    #region Private Fields
    // file type:
    private static string FILE_TYPE = "CCB1CF6141D54C54836B84CB9390E9EF";
    private static byte VERSION_1 = 1;
    #endregion Private Fields

    #region Public Methods
    //-------------------------------------------------------------------------
    public static void Initialize(LegacyApplication legacyApplication)
    {
      lock (synchObject)
      {
        instance = new WebServerOutputDat(legacyApplication);
      }
    }
    /// <summary>
    /// Private constructor.
    /// </summary>
    private WebServerOutputDat(LegacyApplication legacyApplication) : base("webserveroutput.dat", legacyApplication) { }
    #endregion Public Methods

    #region Public Properties
    /// <summary>
    /// Report Dat Singleton
    /// </summary>
    public static WebServerOutputDat Instance
    {
      get { return instance; }
    }
    #endregion Public Properties

    #region Protected Properties
    /// <summary>
    /// Version of this Dat.
    /// </summary>
    protected override byte Version
    {
      get { return VERSION_1; }
    }
    /// <summary>
    /// File type of this Dat.
    /// </summary>
    protected override string FileType
    {
      get { return FILE_TYPE; }
    }
    #endregion Protected Properties

    #region Protected Methods
    /// <summary>
    /// Synchronize:
    /// </summary>  
    protected override void Synchronize()
    {
      lock (synchObject)
      {
        SerializeIn();
      }
    }
    #endregion Protected Methods

    #region Public Static Members
    public static bool IsNew { get { return instance._IsNew; } }
    public static bool Enabled { get { return enabled; } }
    public static string Path { get { return path; } }
    #endregion Public Static Members

    #region Persistent Storage
    //     file type                                   version
    //     ----|----|----|----|----|----|----|----|----|----
    // char[32]                                           BYTE
    #region VERSION_1
    // rpt length (excluding length)                      DWORD
    // 
    // lock settings                                      BOOL
    // path to settings                                   STRING
    #endregion VERSION_1
    protected override void SerializeIn()
    {
      try
      {
        base.BeginReadTransaction();
        // A wrong version or file type throws here, but the catch below swallows it, so the
        // earlier values are kept.
        if (this.version != VERSION_1)
          throw new Exception("WebServerOutputDat: Invalid version");
        else
        {
          if (fileType != FILE_TYPE)
            throw new Exception("WebServerOutputDat: Invalid file type.");
          // ok, let's read it in:
          enabled = br.ReadBoolean();
          path = br.ReadString();
        }
      }
      catch(Exception)
      {
        // we don't want this dat to invalidate anything if there 
        // is a problem with it.
      }
      finally
      {
        base.ReleaseReadTransaction();
      }
    }
    #endregion Persistent Storage
  }
}
