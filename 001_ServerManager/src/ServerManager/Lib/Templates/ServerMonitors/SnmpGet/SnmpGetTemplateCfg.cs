/*
 * Holds the settings of one SNMP GET monitor template: the OID to query, a display name, a data
 * type, a comparison operand with one typed value field per data type, and text-matching flags.
 * Each property setter marks the object dirty only when the value changes, and SerializeOut clears
 * isNew and isDirty after writing. The BinaryReader constructor reads fields in the order
 * SerializeOut writes them, and a version byte fills in defaults for fields that older records
 * lack. The class also acts as a factory for the monitor, state, result and view controls of this
 * template type.
 */
using System;
using System.IO;

using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.SnmpGet;
using ServerManager.Lib.Properties;


namespace ServerManager.Lib.Templates.ServerMonitors.SnmpGet
{
  [Serializable]
  public class SnmpGetTemplateCfg : BaseServerMonitorTemplateCfg
  {
    /// <summary>
    /// Defaults go through the setters, and then isNew and isDirty are forced true so a fresh
    /// template always counts as unsaved.
    /// </summary>
    public SnmpGetTemplateCfg(TemplateCfg templateCfg) :
      base(templateCfg)
    {
      SetDefaultValues();

      isNew = true;
      isDirty = true;
    }

    /// <summary>
    /// Copies each SNMP field into its backing field directly, bypassing the setters, so this
    /// constructor never sets isDirty itself; the base constructor copies the shared fields.
    /// </summary>
    public SnmpGetTemplateCfg(TemplateCfg templateCfg,
      SnmpGetTemplateCfg cfg) :
      base(templateCfg, cfg)
    {
      oid = cfg.oid;
      name = cfg.name;
      dataType = cfg.dataType;
      trigger = cfg.trigger;
      operand = cfg.operand;
      int32Value = cfg.int32Value;
      uint32Value = cfg.uint32Value;
      uint64Value = cfg.uint64Value;
      strValue = cfg.strValue;
      timeSpanValue = cfg.timeSpanValue;
      matchCase = cfg.matchCase;
      useRegEx = cfg.useRegEx;
    }

    public SnmpGetTemplateCfg(TemplateCfg templateCfg,
      BinaryReader br) :
      base(templateCfg, br)
    {
      // A version of 0 or above VERSION_3 is rejected. Versions 1 to 3 differ only in which fields
      // are present: a version 1 record has neither the trigger flag nor the TimeSpan ticks.
      byte version = br.ReadByte();
      if ((version > VERSION_3) || (version == 0))
      {
        throw new Exception("SnmpGetTemplateCfg: Invalid version");
      }

      oid = br.ReadString();
      name = br.ReadString();
      dataType = (DataTypes)br.ReadByte();

      if (version > VERSION_1)
      {
        // The trigger flag exists from version 2 on, and older records get true, the same default
        // as SetDefaultValues.
        trigger = br.ReadBoolean();
      }
      else
      {
        trigger = true;
      }

      operand = br.ReadString();
      int32Value = br.ReadInt32();
      uint32Value = br.ReadUInt32();
      uint64Value = br.ReadUInt64();
      strValue = br.ReadString();

      if (version > VERSION_2)
      {
        // From version 3 on, the TimeSpan is stored as Int64 ticks, and earlier records get a zero
        // TimeSpan.
        timeSpanValue = new TimeSpan(br.ReadInt64());
      }
      else
      {
        timeSpanValue = new TimeSpan();
      }

      matchCase = br.ReadBoolean();
      useRegEx = br.ReadBoolean();
    }

    public override void SetDefaultValues()
    {
      base.SetDefaultValues();

      // Most fields are set through their setters, which can set isDirty, but name is assigned to
      // its field directly.
      Oid = string.Empty;
      name = string.Empty;
      DataType = DataTypes.Int32;
      Trigger = true;
      Operand = ">";
      Int32Value = 0;
      UInt32Value = 0;
      UInt64Value = 0;
      StrValue = string.Empty;
      TimeSpanValue = new TimeSpan(0);
      MatchCase = false;
      UseRegEx = false;
    }

    public override TemplateTypes Type
    {
      get
      {
        return (TemplateTypes.SnmpGet);
      }
    }

    public override ITemplateDefinition Definition
    {
      get { return new SnmpGetDefinition(); }
    }

    public string Oid
    {
      get { return oid; }
      set
      {
        if (oid != value)
        {
          oid = value;
          isDirty = true;
        }
      }
    }

    public string Name
    {
      get { return name; }
      set
      {
        if (name != value)
        {
          name = value;
          isDirty = true;
        }
      }
    }

    public DataTypes DataType
    {
      get { return dataType; }
      set
      {
        if (dataType != value)
        {
          dataType = value;
          isDirty = true;
        }
      }
    }

    public bool Trigger
    {
      get { return trigger; }
      set
      {
        if (trigger != value)
        {
          trigger = value;
          isDirty = true;
        }
      }
    }

    public string Operand
    {
      get { return operand; }
      set
      {
        if (operand != value)
        {
          operand = value;
          isDirty = true;
        }
      }
    }
    public int Int32Value
    {
      get { return int32Value; }
      set
      {
        if (int32Value != value)
        {
          int32Value = value;
          isDirty = true;
        }
      }
    }

    public uint UInt32Value
    {
      get { return uint32Value; }
      set
      {
        if (uint32Value != value)
        {
          uint32Value = value;
          isDirty = true;
        }
      }
    }

    public ulong UInt64Value
    {
      get { return uint64Value; }
      set
      {
        if (uint64Value != value)
        {
          uint64Value = value;
          isDirty = true;
        }
      }
    }
    public string StrValue
    {
      get { return strValue; }
      set
      {
        if (strValue != value)
        {
          strValue = value;
          isDirty = true;
        }
      }
    }

    public TimeSpan TimeSpanValue
    {
      get { return timeSpanValue; }
      set
      {
        if (timeSpanValue != value)
        {
          timeSpanValue = value;
          isDirty = true;
        }
      }
    }

    public bool MatchCase
    {
      get { return matchCase; }
      set
      {
        if (matchCase != value)
        {
          matchCase = value;
          isDirty = true;
        }
      }
    }

    public bool UseRegEx
    {
      get { return useRegEx; }
      set
      {
        if (useRegEx != value)
        {
          useRegEx = value;
          isDirty = true;
        }
      }
    }

    /// <summary>
    /// Formats the comparison value that matches the current data type. For example, DataType
    /// UInt32 with UInt32Value 42 yields "42". Any data type not listed throws
    /// NotImplementedException.
    /// </summary>
    public string ValueString
    {
      get
      {
        switch (dataType)
        {
          case DataTypes.Int32:
            return (int32Value.ToString());

          case DataTypes.String:
            return (strValue);

          case DataTypes.UInt32:
            return (uint32Value.ToString());

          case DataTypes.UInt64:
            return (uint64Value.ToString());

          case DataTypes.TimeSpan:
            return (timeSpanValue.ToString());

          default:
            throw new NotImplementedException();
        }
      }
    }

    public override BaseServerMonitorTemplateCfgCtrl CreateServerMonitorTemplateCfgCtrl()
    {
      return (new SnmpGetTemplateCfgCtrl());
    }

    public override BaseMonitorStateDat GetState(HostCfg hostCfg)
    {
      // The state is built from the host and the templateCfg field passed to the base constructor,
      // not from this object.
      return new StateDat(hostCfg, templateCfg);
    }

    public override BaseMonitorStateDat GetState(HostCfg hostCfg,
      byte version, BinaryReader br)
    {
      // The caller has already read the version byte and passes it in, so StateDat reads the rest
      // of its record from br.
      return new StateDat(hostCfg, templateCfg, version, br);
    }

    public override MonitorResult ReadResult(BinaryReader br)
    {
      return new SnmpGetResult(br);
    }

    public override BaseMonitor CreateMonitor(HostCfg hostCfg,
      DateTime startDateTime, IMonitorObserver observer)
    {
      return new SnmpGetMonitor(hostCfg, templateCfg,
        startDateTime, observer);
    }

    public override BaseDocumentViewCtrl CreateMonitorDetailCtrl()
    {
      return new SnmpGetDocumentViewCtrl();
    }

    public override MonitorResult CreateResult()
    {
      return new SnmpGetResult();
    }

    public override void SerializeOut(BinaryWriter bw)
    {
      base.SerializeOut(bw);

      // Every record is written as VERSION_3, so a saved record always includes the trigger flag
      // and the TimeSpan ticks.
      byte version = VERSION_3;
      bw.Write(version);
      bw.Write(oid);
      if (string.IsNullOrEmpty(name))
      {
        name = oid;
      }

      bw.Write(name);
      bw.Write((byte)dataType);
      bw.Write(trigger);
      bw.Write(operand);
      bw.Write(int32Value);
      bw.Write(uint32Value);
      bw.Write(uint64Value);
      bw.Write(strValue);
      bw.Write(timeSpanValue.Ticks);
      bw.Write(matchCase);
      bw.Write(useRegEx);

      // After writing, the template counts as saved and unchanged until a setter changes a value.
      isNew = false;
      isDirty = false;
    }


    /// <summary>
    /// Every character must be a digit or a dot. For example, "1.3.6.1.2.1" passes and "1.3.x"
    /// throws. Only single characters are checked, not where the dots sit.
    /// </summary>
    public void ValidateOid()
    {
      if (string.IsNullOrEmpty(oid))
      {
        throw new Exception(Resources.SNMP_VALIDATE_ERROR_1);
      }

      foreach (char value in oid.ToCharArray())
      {
        if (value != '.')
        {
          if ((value < '0') || (value > '9'))
          {
            throw new Exception(string.Format(
              Resources.SNMP_VALIDATE_ERROR_2, oid));
          }
        }
      }
    }


    /// <summary>
    /// The OID is checked before the name, so a template with both empty reports the OID error.
    /// </summary>
    public override void ValidateMonitor()
    {
      ValidateOid();
      if (string.IsNullOrEmpty(name))
      {
        throw new Exception(Resources.SNMP_VALIDATE_ERROR_3);
      }
    }

    /// <summary>
    /// Base equality must hold first, and then every SNMP field is compared. Two configs that
    /// differ only in MatchCase are therefore unequal.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (!base.Equals(obj))
      {
        return (false);
      }

      SnmpGetTemplateCfg cfg = obj as SnmpGetTemplateCfg;

      if (cfg == null)
      {
        return (false);
      }

      if (this.oid != cfg.oid)
      {
        return (false);
      }

      if (this.name != cfg.name)
      {
        return (false);
      }

      if (this.dataType != cfg.dataType)
      {
        return (false);
      }

      if (this.trigger != cfg.trigger)
      {
        return (false);
      }

      if (this.operand != cfg.operand)
      {
        return (false);
      }

      if (this.int32Value != cfg.int32Value)
      {
        return (false);
      }

      if (this.uint32Value != cfg.uint32Value)
      {
        return (false);
      }

      if (this.uint64Value != cfg.uint64Value)
      {
        return (false);
      }

      if (this.strValue != cfg.strValue)
      {
        return (false);
      }

      if (this.timeSpanValue != cfg.timeSpanValue)
      {
        return (false);
      }

      if (this.matchCase != cfg.matchCase)
      {
        return (false);
      }

      if (this.useRegEx != cfg.useRegEx)
      {
        return (false);
      }

      return (true);
    }

    /// <summary>
    /// The hash comes from the base alone. Equal configs also pass base equality and so share a
    /// hash, while configs that differ only in SNMP fields may collide.
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    /// <summary>
    /// Operand texts for string matching, used alongside comparison operands such as the default
    /// "&gt;".
    /// </summary>
    public const string CONTAINS = "Contains";
    public const string DOES_NOT_CONTAIN = "Does Not Contain";

    private string oid;
    private string name;
    /// <summary>
    /// The data type selects which one of the typed value fields below ValueString reports.
    /// </summary>
    private DataTypes dataType;
    private bool trigger;
    private string operand;
    private int int32Value;
    private uint uint32Value;
    private ulong uint64Value;
    private string strValue;
    private TimeSpan timeSpanValue;
    private bool matchCase;
    private bool useRegEx;

    /// <summary>
    /// Serialization format versions: version 2 added the trigger flag and version 3 added the
    /// TimeSpan ticks.
    /// </summary>
    private const byte VERSION_1 = 1;
    private const byte VERSION_2 = 2;
    private const byte VERSION_3 = 3;
  }
}
