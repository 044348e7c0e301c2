/*
 * Reads a disk auto-configuration record: BaseAutoConfigCfg's constructor reads the shared fields
 * first, then this class reads the list of template ids. AutoConfigFactory wraps the constructor
 * so callers can create one from a reader.
 */
using System.IO;
using System.Collections.Generic;
using SM.AutoConfig;
using SM.Cfg;
using SM.IO;

namespace SM.DiskMonitor.Lib.AutoConfig
{
  //==============================================================================
  /// <summary>
  /// Disk AutoConfigCfg.
  /// </summary>
  public class AutoConfigCfg : BaseAutoConfigCfg
  {
    #region Private Fields
    /// <summary>
    /// Template ids in stream order; duplicates are kept as read.
    /// </summary>
    private List<uint> templates = new List<uint>();
    // version
    private const byte VERSION_1 = 1;
    private const byte VERSION_2 = 2;
    private const byte VERSION_3 = 3;    
    #endregion Private Fields

    #region Constructor
    /// <summary>
    /// Constructor: 
    /// </summary>
    public AutoConfigCfg(uint id, byte baseVersion, BinaryReader br)
      : base(id, baseVersion, br)
    {
      // The extra byte exists only from version 3 and is read and discarded to keep the reader
      // aligned; for versions 1 and 2 the count byte comes next.
      if (baseVersion >= VERSION_3)
      {
        /* subType = */ br.ReadByte();
      }
      // The count is a single byte, so at most 255 ids; zero leaves the list empty.
      byte cnt = br.ReadByte();
      for (byte ix = 0; ix < cnt; ix++)
        templates.Add(br.ReadUInt32());
    }
    #endregion Constructor

    #region Public Properties
    /// <summary>
    /// List of Template Ids:
    /// </summary>
    public List<uint> Templates { get { return templates; } }
    #endregion Public Properties
  }

  //------------------------------------------------------------------------------
  /// <summary>
  /// AutoConfigFactory.
  /// </summary>
  public class AutoConfigFactory : IAutoConfigFactory
  {
    #region IAutoConfigFactory Interface Support
    /// <summary>
    /// Create a BaseAutoConfigCfg from the data output from DeploymentHelper.
    /// </summary>
    public BaseAutoConfigCfg CreateCfgInstance(uint id, byte version, System.IO.BinaryReader br)
    {
      // The version is passed through unchanged as the base version.
      return new AutoConfigCfg(id, version, br);
    }
    #endregion IAutoConfigFactory Interface Support
  }
}
