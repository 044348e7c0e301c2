/*
 * Contract that builds an auto-configuration configuration from an id, a format version and a
 * binary reader.
 */
using System.IO;

namespace SM.AutoConfig
{
  public interface IAutoConfigFactory
  {
    BaseAutoConfigCfg CreateCfgInstance(uint id, byte version, BinaryReader br);
  }
}
