/*
 * Holds the DNS monitor's per-template settings on top of the shared server-monitor template
 * settings in the base class: a host name to look up and the address it is expected to resolve to.
 * Instances are built from defaults for a new template, copied from another config, read from a
 * binary stream, or converted from a legacy DnsCfg. SerializeOut writes the base data, then a
 * version byte, then the two strings, which is the order the BinaryReader constructor reads them
 * back in. Setters raise isDirty only on a real change, and saving clears both isNew and isDirty.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Dns;
using ServerManager.Lib.Schedules;

using SM.ISM.Lib.Monitors9.CBDns;

#endregion

namespace ServerManager.Lib.Templates.ServerMonitors.Dns
{
  [Serializable]
  public class DnsTemplateCfg : BaseServerMonitorTemplateCfg
  {
    #region Constants

    private const byte VERSION_1 = 1;

    #endregion

    #region Variables

    private String testHost;
    private String testIP;

    #endregion

    #region Constructors

    public DnsTemplateCfg( TemplateCfg templateCfg ) : base( templateCfg )
    {
      // Defaults are applied first, then isNew and isDirty are forced on so a fresh template
      // counts as unsaved even if the setters saw no change.
      SetDefaultValues();

      isNew   = true;
      isDirty = true;
    }

    public DnsTemplateCfg( TemplateCfg templateCfg, DnsTemplateCfg cfg ) 
      : base( templateCfg, cfg )
    {
      testHost = cfg.TestHost;
      testIP   = cfg.TestIP;
    }

    public DnsTemplateCfg( TemplateCfg templateCfg, BinaryReader br )
      : base( templateCfg, br )
    {
      // Runs after the base constructor has read its own part of the stream; only version 1 is
      // accepted, so 0 or anything above 1 stops loading.
      byte version = br.ReadByte();
      if( version > VERSION_1 || version == 0 )
      {
        throw new Exception( "DnsTemplateCfg: Invalid version" );
      }

      testHost = br.ReadString();
      testIP   = br.ReadString();
    }

    public DnsTemplateCfg( TemplateCfg templateCfg, DnsCfg legacyCfg, 
      TemplatesDat templatesDat, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, 
      Dictionary<uint, ActionCfg> triggerActionMappings,
      Dictionary<uint, ActionCfg> recoveryActionMappings )
      : base( templateCfg, legacyCfg, schedulesDat, scheduleGroupCfg, triggerActionMappings,
      recoveryActionMappings )
    {
      testHost = legacyCfg.TestHost;
      testIP   = legacyCfg.TestIP;
    }

    #endregion

    #region Public Methods

    public override void SetDefaultValues()
    {
      base.SetDefaultValues();

      TestHost = string.Empty;
      TestIP   = string.Empty;
    }

    #endregion

    #region Public Properties

    public override TemplateTypes Type
    {
      get { return TemplateTypes.Dns; }
    }

    public override ITemplateDefinition Definition
    {
      get { return new DnsDefinition(); }
    }

    public String TestHost
    {
      get { return testHost; }
      set
      {
        if( testHost != value )
        {
          testHost = value;
          
          isDirty = true;
        }
      }
    }

    public String TestIP
    {
      get { return testIP; }
      set
      {
        if( testIP != value )
        {
          testIP = value;
          
          isDirty = true;
        }
      }
    }

    #endregion

    #region BaseServerMonitorTemplateCfg Overrides

    //-------------------------------------------------------------------------
    public override BaseServerMonitorTemplateCfgCtrl CreateServerMonitorTemplateCfgCtrl()
    {
      return new DnsTemplateCfgCtrl();
    }

    //-------------------------------------------------------------------------
    public override BaseMonitor CreateMonitor( HostCfg hostCfg, DateTime startDateTime,
      IMonitorObserver observer )
    {
      return new DnsMonitor( hostCfg, templateCfg, startDateTime, observer );
    }

    //-------------------------------------------------------------------------
    public override void SerializeOut( BinaryWriter bw )
    {
      // Base data must be written before the version byte and the fields, matching the read order
      // in the stream constructor; BinaryWriter.Write(String) throws on null, so both fields must
      // be set, as SetDefaultValues does with empty strings.
      base.SerializeOut( bw );

      bw.Write( VERSION_1 );
      bw.Write( testHost );
      bw.Write( testIP );
      
      isNew     = false;
      isDirty   = false;
    }

    //-------------------------------------------------------------------------
    public override void ValidateMonitor()
    {
      // Both fields are required; null and empty strings are rejected, but whitespace-only text
      // passes this check.
      if( String.IsNullOrEmpty( testHost ) )
      {
        throw new Exception( "Please specify the hostname to test." );
      }

      if( String.IsNullOrEmpty( testIP ) )
      {
        throw new Exception( "Please specify the host's IP address." );
      }
    }

    //-------------------------------------------------------------------------
    public override bool Equals( object obj )
    {
      // The base comparison runs first, then the type check, then an ordinal comparison of both
      // test strings.
      if( !base.Equals( obj ) )
      {
        return false;
      }

      DnsTemplateCfg cfg = obj as DnsTemplateCfg;
      if( cfg == null )
      {
        return false;
      }

      if( testHost != cfg.testHost )
      {
        return false;
      }

      if( testIP != cfg.testIP )
      {
        return false;
      }

      return true;
    }

    //-------------------------------------------------------------------------
    public override int GetHashCode()
    {
      // The test fields are left out of the hash, so configs that differ only in them hash alike.
      return base.GetHashCode();
    }

    #endregion
  }
}
