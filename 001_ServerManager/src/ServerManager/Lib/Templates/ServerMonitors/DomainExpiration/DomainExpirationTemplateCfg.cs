/*
 * Holds the domain-expiration monitor's settings on top of the shared server-monitor template
 * settings: the WHOIS server to query and how many days before expiry to alert. A new template
 * gets default values and, when a schedule named "Daily" exists, that schedule. Other instances
 * are copied, read from a binary stream, or converted from a legacy DomainExpirationCfg, which
 * also receives a generated name. SerializeOut writes the base data, a version byte, the server
 * string and a 16-bit day count, in the order the stream constructor reads them. Setters flag
 * isDirty only on a real change, and saving clears isNew and isDirty.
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
using ServerManager.Lib.Monitors.ServerMonitors.DomainExpiration;
using ServerManager.Lib.Schedules;

using SM.ISM.Lib.Monitors9;
using SM.ISM.Lib.Monitors9.DomainExpiration;

#endregion

namespace ServerManager.Lib.Templates.ServerMonitors.DomainExpiration
{
  [Serializable]
  public class DomainExpirationTemplateCfg : BaseServerMonitorTemplateCfg
  {
    #region Constants

    private const byte VERSION_1             = 1;

    /// <summary>
    /// Alert threshold in days used for new templates; as a ushort, the setting ranges from 0 to
    /// 65535.
    /// </summary>
    public const ushort DEFAULT_DAYS         = 30;
    public const String DEFAULT_WHOIS        = "whois.crsnic.net";

    #endregion

    #region Variables

    /// <summary>
    /// Initialized to the defaults, so constructors that do not call SetDefaultValues start from
    /// these values until they overwrite them.
    /// </summary>
    private String whoIsServer               = DEFAULT_WHOIS;
    private ushort days                      = DEFAULT_DAYS;

    #endregion

    #region Constructors

    public DomainExpirationTemplateCfg( TemplateCfg templateCfg ) : 
      base( templateCfg )
    {
      SetDefaultValues();

      // isDirty is forced on after the defaults so a new template is treated as unsaved, whether
      // or not the setters saw a change.
      isNew   = true;
      isDirty = true;
    }

    public DomainExpirationTemplateCfg( TemplateCfg templateCfg, 
      DomainExpirationTemplateCfg cfg ) : base( templateCfg, cfg )
    {
      whoIsServer  = cfg.WhoIsServer;
      days         = cfg.Days;
    }

    public DomainExpirationTemplateCfg( TemplateCfg templateCfg,
      BinaryReader br ) : base( templateCfg, br )
    {
      byte version = br.ReadByte();
      // Only version 1 is accepted; this byte follows the data the base constructor has already
      // read.
      if( version > VERSION_1 || version == 0 )
      {
        throw new Exception( "DomainExpirationTemplateCfg: Invalid version" );
      }

      whoIsServer  = br.ReadString();
      days         = br.ReadUInt16();
    }

    public DomainExpirationTemplateCfg( TemplateCfg templateCfg, 
      DomainExpirationCfg legacyCfg, TemplatesDat templatesDat, SchedulesDat schedulesDat, 
      ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> triggerActionMappings,
      Dictionary<uint, ActionCfg> recoveryActionMappings )
      : base( templateCfg, legacyCfg, schedulesDat, scheduleGroupCfg, triggerActionMappings, 
      recoveryActionMappings )
    {
      whoIsServer = legacyCfg.WhoIsServer;
      // The legacy day count is narrowed to ushort by an explicit cast.
      days        = (ushort) legacyCfg.Days;

      // The proposed name joins the definition name and the legacy host, so host example.com gives
      // "Domain Expiration (example.com)"; that string is passed to
      // templatesDat.GetNextAvailableName.
      templateCfg.Name = templatesDat.GetNextAvailableName( string.Format(
        "{0} ({1})", Definition.Name, legacyCfg.Host ) );
    }

    #endregion

    #region Public Methods

    public override void SetDefaultValues()
    {
      base.SetDefaultValues();

      // Looks up the schedule by name through templateCfg.Dats; if no schedule named "Daily"
      // exists, the schedule id is left as the base defaults set it.
      ScheduleCfg scheduleCfg = templateCfg.Dats.SchedulesDat.GetItem( "Daily" );
      if( scheduleCfg != null )
      {
        this.SchedulesCfg.ScheduleId = scheduleCfg.Id;
      }
      
      WhoIsServer               = DEFAULT_WHOIS;
      Days                      = DEFAULT_DAYS;
    }

    #endregion

    #region Public Properties

    public override TemplateTypes Type
    {
      get { return TemplateTypes.DomainExpiration; }
    }

    public override ITemplateDefinition Definition
    {
      get { return new DomainExpirationDefinition(); }
    }

    public String WhoIsServer
    {
      get { return whoIsServer; }
      set
      {
        if( whoIsServer != value )
        {
          whoIsServer = value;
          
          isDirty = true;
        }
      }
    }

    public ushort Days
    {
      get { return days; }
      set
      {
        if( days != value )
        {
          days = value;
          
          isDirty = true;
        }
      }
    }

    #endregion

    #region BaseServerMonitorTemplateCfg Overrides

    //----------------------------------------------------------------------------------
    public override BaseServerMonitorTemplateCfgCtrl CreateServerMonitorTemplateCfgCtrl()
    {
      return new DomainExpirationTemplateCfgCtrl();
    }

    //----------------------------------------------------------------------------------
    public override BaseMonitor CreateMonitor( HostCfg hostCfg, DateTime startDateTime,
      IMonitorObserver observer )
    {
      return new DomainExpirationMonitor( hostCfg, templateCfg, startDateTime, observer );
    }

    //----------------------------------------------------------------------------------
    public override void SerializeOut( BinaryWriter bw )
    {
      base.SerializeOut( bw );

      bw.Write( VERSION_1 );
      bw.Write( whoIsServer );
      // days is written as a two-byte UInt16, matching ReadUInt16 in the stream constructor.
      bw.Write( days );
      
      isNew     = false;
      isDirty   = false;
    }

    //----------------------------------------------------------------------------------
    public override void ValidateMonitor()
    {
      // Only the server name is checked; Days is not, so any ushort value, including 0, is
      // accepted.
      if( String.IsNullOrEmpty( whoIsServer ) )
      {
        throw new Exception( "Please specify the WHOIS server to use." );
      }
    }

    //----------------------------------------------------------------------------------
    public override bool Equals( object obj )
    {
      // Base settings are compared first, then the type, then the server name (ordinally) and the
      // day count.
      if( !base.Equals( obj ) )
      {
        return false;
      }

      DomainExpirationTemplateCfg cfg = obj as DomainExpirationTemplateCfg;
      if( cfg == null )
      {
        return false;
      }

      if( whoIsServer != cfg.whoIsServer )
      {
        return false;
      }

      if( days != cfg.days )
      {
        return false;
      }

      return true;
    }

    //----------------------------------------------------------------------------------
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    #endregion
  }
}
