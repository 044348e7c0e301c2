/*
 * Contract that builds an action configuration from an id, a type name, a format version and a
 * binary reader, and maps a type name to its configuration class.
 */
using System;
using System.IO;

namespace SM.Actions
{
  public interface IActionFactory
  {
    BaseActionCfg CreateCfgInstance(uint id, string type, byte version, BinaryReader br);
    Type GetActionCfgType(string type);
  }
}
