/*
 * Holds the settings of an SSL certificate expiration template: a day count, a chain validation
 * flag, a list of excluded certificates and separate warning and critical action sets. It can be
 * built with defaults, copied from another instance or read from a versioned binary stream, and
 * SerializeOut writes the newest layout that the stream constructor reads back. Exclusions are
 * matched by thumbprint, ignoring case, and changes through the setters and exclusion methods mark
 * the object dirty. The remaining overrides supply this template's monitor, result, state, editor
 * control and summary header objects.
 */
using System;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Monitors.WindowsSslCertExpiration;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Actions;
using System.IO;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Formatting;
using System.Collections.Generic;
using ServerManager.Lib.Schedules;
using System.Security.Cryptography.X509Certificates;

namespace ServerManager.Lib.Templates.WindowsSslCertExpiration
{
  [Serializable]
  public class WindowsSslCertExpirationTemplateCfg : BaseTemplateTypeCfg
  {
    #region Constants
    /// <summary>
    /// Stream layout versions: 1 holds days and actions only, 2 adds the exclusion list, and 3 adds
    /// the chain validation flag before that list.
    /// </summary>
    private const byte VERSION_1 = 1;
    private const byte VERSION_2 = 2;
    private const byte VERSION_3 = 3;
    public const ushort DEFAULT_DAYS = 30;
    public const ushort DEFAULT_HISTORY_DAYS = 30;
    #endregion

    #region Member Variables
    private ushort days = DEFAULT_DAYS;
    /// <summary>
    /// Stays false when an older stream without the flag is read; SetDefaultValues sets it to true
    /// for new templates.
    /// </summary>
    private bool validateChain = false;
    private List<X509Certificate2> exclusions;
    private ActionsCfg warningActionsCfg;
    private ActionsCfg criticalActionsCfg;
    
    #endregion

    #region Constructors
    public WindowsSslCertExpirationTemplateCfg(TemplateCfg templateCfg)
      : base(templateCfg)
    {
      // Defaults are applied through the property setters, and the new object is then flagged as
      // new and dirty.
      this.SetDefaultValues(); 

      isNew = true;
      isDirty = true;
    }

    public WindowsSslCertExpirationTemplateCfg(TemplateCfg templateCfg, WindowsSslCertExpirationTemplateCfg cfg)
      : base(templateCfg, cfg)
    {
      days = cfg.Days;
      validateChain = cfg.validateChain; 
      // The list itself is new, so adding or removing exclusions on the copy leaves the source
      // list untouched, but both lists hold the same certificate objects.
      exclusions = new List<X509Certificate2>(cfg.Exclusions);
      warningActionsCfg = new ActionsCfg(cfg.warningActionsCfg);
      criticalActionsCfg = new ActionsCfg(cfg.criticalActionsCfg);
     }

    public WindowsSslCertExpirationTemplateCfg(TemplateCfg templateCfg, BinaryReader br)
      : base(templateCfg, br)
    {
      byte version = br.ReadByte();
      // Version 0 and anything above 3 are rejected; fields absent from older versions keep their
      // defaults, with the exclusion list left empty.
      if (version > VERSION_3 || version == 0)
      {
        throw new Exception("WindowsSslCertTemplateCfg: Invalid version"); 
      }

      days = br.ReadUInt16(); 
      if (version > VERSION_2)
      {
        validateChain = br.ReadBoolean(); 
      }
      exclusions = new List<X509Certificate2>(); 
      if (version > VERSION_1)
      {
        UInt16 certCount = br.ReadUInt16(); 
        for (UInt16 i = 0; i < certCount; i ++)
        {
          // Each certificate is stored as an Int32 byte length, the raw certificate bytes and then
          // the friendly name, which is put back on the rebuilt certificate.
          X509Certificate2 cert = new X509Certificate2(br.ReadBytes( br.ReadInt32() )); 
          WindowsSslCertificateHelper.SetFriendlyName(cert, br.ReadString());
          exclusions.Add(cert); 
        }
      }

      warningActionsCfg = new ActionsCfg(br);
      criticalActionsCfg = new ActionsCfg(br);
    }
    #endregion

    #region Public Properties
    /// <summary>
    /// Dirty when the base, either action set or this object's own flag reports a change.
    /// </summary>
    public override bool IsDirty
    {
      get
      {
        if (base.IsDirty)
        {
          return true;
        }
        if (warningActionsCfg.IsDirty)
        {
          return true;
        }
        if (criticalActionsCfg.IsDirty)
        {
          return true;
        }
        return isDirty;
      }
    }

    public override TemplateTypes Type
    {
      get
      {
        return TemplateTypes.WindowsSslCertExpiration;
      }
    }

    public override ITemplateDefinition Definition
    {
        get { return new WindowsSslCertExpirationDefinition(); }
    }

    public ushort Days
    {
      get
      {
        return days;
      }
      set
      {
        if (days != value)
        {
          days = value; 
          isDirty = true; 
        }
      }
    }

    public bool ValidateChain
    {
      get
      {
        return validateChain; 
      }
      set
      {
        if (validateChain != value)
        {
          validateChain = value;
          isDirty = true;
        }
      }
    }

    /// <summary>
    /// The getter hands out the live list, so changes made directly on it do not set the dirty
    /// flag; the exclusion methods below do.
    /// </summary>
    public List<X509Certificate2> Exclusions
    {
      get
      {
        return exclusions;
      }
      set
      {
        exclusions = value;
        isDirty = true;
      }
    }

    /// <summary>
    /// Linear search comparing thumbprints without regard to case; Exclude performs the same test.
    /// </summary>
    public bool ContainsExclusion(X509Certificate2 cert)
    {
      foreach (X509Certificate2 exclCert in exclusions)
      {
        if (String.Compare(exclCert.Thumbprint, cert.Thumbprint, true) == 0)
        {
          return true; 
        }
      }
      return false; 
    }

    /// <summary>
    /// Returns false and changes nothing when a certificate with the same thumbprint is already
    /// present.
    /// </summary>
    public bool AddExclusion(X509Certificate2 cert)
    {
      if (!ContainsExclusion(cert))
      {
        // SerializeOut writes the count as a UInt16, so the list is capped at 65535 entries.
        if (exclusions.Count == UInt16.MaxValue)
        {
          throw new Exception("Maximum number of exclusions already in use."); 
        }
        exclusions.Add(cert); 
        isDirty = true;
        return true;
      }
      return false; 
    }

    /// <summary>
    /// Removes only the first match; the break leaves the loop right after Remove, before the
    /// altered list would be enumerated again.
    /// </summary>
    public void RemoveExclusion(X509Certificate2 cert)
    {
      foreach (X509Certificate2 exclCert in exclusions)
      {
        if (String.Compare(exclCert.Thumbprint, cert.Thumbprint, true) == 0)
        {
          exclusions.Remove(exclCert); 
          isDirty = true; 
          break; 
        }
      }
    }

    /// <summary>
    /// Marks the object dirty only when something was actually removed.
    /// </summary>
    public void ClearExclusions()
    {
      if (exclusions.Count > 0)
      {
        exclusions.Clear();
        isDirty = true; 
      }
    }

    /// <summary>
    /// Returns true when a certificate with the same thumbprint, ignoring case, is in the exclusion
    /// list.
    /// </summary>
    public bool Exclude(X509Certificate2 cert)
    {
      foreach (X509Certificate2 exclCert in exclusions)
      {
        if (String.Compare(exclCert.Thumbprint, cert.Thumbprint, true) == 0)
        {
          return true;
        }
      }
      return false; 
    }

    public ActionsCfg WarningActionsCfg
    {
      get
      {
        return warningActionsCfg;
      }
      set
      {
        warningActionsCfg = value;
        isDirty = true;
      }
    }

    public ActionsCfg CriticalActionsCfg
    {
      get
      {
        return criticalActionsCfg;
      }
      set
      {
        criticalActionsCfg = value;
        isDirty = true;
      }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// True when the action is used by the base settings or by either the warning or the critical
    /// set.
    /// </summary>
    public override bool References(ActionCfg actionCfg)
    {
      if (base.References(actionCfg))
      {
        return true;
      }
      if (warningActionsCfg.References(actionCfg))
      {
        return true;
      }
      if (criticalActionsCfg.References(actionCfg))
      {
        return true;
      }
      return false;
    }

    public override void RemoveReferences(ActionCfg actionCfg)
    {
      base.RemoveReferences(actionCfg);
      warningActionsCfg.RemoveReference(actionCfg);
      criticalActionsCfg.RemoveReference(actionCfg);
    }
    #endregion

    #region BaseTemplateTypeCfg Overrides
    public override BaseTemplateCfgCtrl CreateCfgCtrl()
    {
      return new TemplateCfgCtrl();
    }

    public override BaseMonitorStateDat GetState(HostCfg hostCfg)
    {
      return new StateDat(hostCfg, this.templateCfg);
    }

    public override BaseMonitorStateDat GetState(HostCfg hostCfg, byte version, BinaryReader br)
    {
      return new StateDat(hostCfg, this.templateCfg, version, br); 
    }

    public override MonitorResult ReadResult(BinaryReader br)
    {
      return new WindowsSslCertExpirationResult(br); 
    }

    /// <summary>
    /// Packet and detail results are both read with the second constructor argument set to true,
    /// plain results without it.
    /// </summary>
    public override MonitorResult ReadResultFromPacket(BinaryReader br)
    {
      return new WindowsSslCertExpirationResult(br, true); 
    }

    public override MonitorResult ReadDetailResult(BinaryReader br)
    {
      return new WindowsSslCertExpirationResult(br, true);      
    }

    public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
    {
      return new WindowsSslCertExpirationMonitor(hostCfg, templateCfg, startDateTime, observer); 
    }

    public override BaseDocumentViewCtrl CreateMonitorDetailCtrl()
    {
      return new WindowsSslCertExpirationDocumentViewCtrl();       
    }

    public override MonitorResult CreateResult()
    {
      return new WindowsSslCertExpirationResult();       
    }

    /// <summary>
    /// Builds the nine left-aligned columns of the text summary table.
    /// </summary>
    public override AsciiTable CreateSummaryHeader()
    {
      AsciiTable header = new AsciiTable();
      header.AddColumn("Status", Alignment.LEFT); 
      header.AddColumn("Host", Alignment.LEFT);
      header.AddColumn("Issued To", Alignment.LEFT);
      header.AddColumn("Issued By", Alignment.LEFT);
      header.AddColumn("Expiration Date", Alignment.LEFT);
      header.AddColumn("Name:", Alignment.LEFT);
      header.AddColumn("Thumbprint", Alignment.LEFT);
      header.AddColumn("Message", Alignment.LEFT); 
      header.AddColumn("Time", Alignment.LEFT);

      return header; 
    }

    /// <summary>
    /// Writes the version 3 layout: base data, version byte, days, chain flag, exclusion count and
    /// certificates, then the warning and critical actions, in the order the stream constructor
    /// reads them. Afterwards only this object's own new and dirty flags are reset.
    /// </summary>
    public override void SerializeOut(BinaryWriter bw)
    {
      base.SerializeOut(bw);
      bw.Write(VERSION_3);
      bw.Write(days);
      bw.Write(validateChain); 
      bw.Write((UInt16)exclusions.Count); 
      foreach (X509Certificate2 cert in exclusions)
      {
      
        bw.WriteBytes(cert.RawData);
        bw.WriteString(cert.FriendlyName); 
      }

      warningActionsCfg.SerializeOut(bw);
      criticalActionsCfg.SerializeOut(bw);

      isNew = false;
      isDirty = false;
    }

    /// <summary>
    /// Defaults go through the setters, so each one also marks the object dirty.
    /// </summary>
    public override void SetDefaultValues()
    {
      base.SetDefaultValues();

      Days = DEFAULT_DAYS;
      ValidateChain = true; 
      Exclusions = new List<X509Certificate2>(); 

      WarningActionsCfg = new ActionsCfg();
      CriticalActionsCfg = new ActionsCfg();

      // A schedule named Daily is chosen when one exists; otherwise the schedule id is left
      // unchanged.
      ScheduleCfg scheduleCfg = templateCfg.Dats.SchedulesDat.GetItem("Daily");
      if (scheduleCfg != null)
      {
        this.SchedulesCfg.ScheduleId = scheduleCfg.Id;
      }

      RetainHistoryDays = DEFAULT_HISTORY_DAYS; 
    }

    /// <summary>
    /// Performs no checks for this template.
    /// </summary>
    public override void ValidateMonitor()
    {
    }

    #region Object Overrides
    /// <summary>
    /// Exclusion lists are compared as sets by thumbprint after checking their counts, so order
    /// does not matter: [A, B] equals [B, A], while [A, B] and [A, C] differ.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (!base.Equals(obj))
      {
        return false; 
      }
      WindowsSslCertExpirationTemplateCfg cfg = obj as WindowsSslCertExpirationTemplateCfg;  
      if (cfg == null)
      {
        return false; 
      }

      if (days != cfg.days)
      {
        return false; 
      }

      if (validateChain != cfg.validateChain)
      {
        return false; 
      }

      if (exclusions.Count != cfg.exclusions.Count)
      {
        return false; 
      }
      foreach (X509Certificate2 cert in this.exclusions)
      {
        if (!cfg.ContainsExclusion(cert))
        {
          return false; 
        }
      }

      foreach (X509Certificate2 cert in cfg.exclusions)
      {
        if (!this.ContainsExclusion(cert))
        {
          return false; 
        }
      }

      if (!warningActionsCfg.Equals(cfg.warningActionsCfg))
      {
        return false; 
      }
      if (!criticalActionsCfg.Equals(cfg.criticalActionsCfg))
      {
        return false; 
      }
      return true; 
    }

    /// <summary>
    /// The hash comes from the base alone and leaves out the fields compared here, so objects that
    /// Equals treats as equal hash alike as long as the base hash does.
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
    #endregion
    #endregion
  }
}
