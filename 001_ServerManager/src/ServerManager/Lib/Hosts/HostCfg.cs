/*
 * Holds one monitored host's settings and works out which templates and reports reach that host
 * through direct links, template groups and the host-group hierarchy. The settings are logon
 * credentials, domain, alias, enable state, SNMP and SFTP client settings, notification addresses
 * and an auto-configuration flag. SerializeOut writes them under a version byte, and the
 * BinaryReader constructor reads them back: it accepts versions 1 to 5 and creates defaults for
 * fields that older versions lack. Property setters raise the host's own dirty flag, IsDirty
 * combines it with the child settings' flags, and SerializeOut clears it. Monitor state comes from
 * walking the resolved template tree, while the named mutex, SFTP connection and access-denied
 * dialog helpers serve run-time work against the host.
 */
using System;
using System.Security.Principal;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Collections.Generic;

using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Cryptography;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Sftp;
using ServerManager.Lib.Snmp;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.EventLog;
using ServerManager.Lib.Templates.LogMonitors.EventLog.Consolidation;
using ServerManager.Lib.Templates.LogMonitors.LogRepositoryRetentionPolicy;
using ServerManager.Lib.Templates.LogMonitors.Syslog.Consolidation;
using ServerManager.Lib.Templates.LogMonitors.TextLog.Consolidation;

using System.Threading;

using System.Linq;

namespace ServerManager.Lib.Hosts
{
  /// <summary>
  /// Besides the explicit SerializeOut and BinaryReader pair, the runtime formatter can serialize
  /// the object; the mutex and WMI quota fields are excluded from that and come back null.
  /// </summary>
  [Serializable]
  public class HostCfg : BaseGroupAssignmentCfg
  {
    /// <summary>
    /// Notification addresses in insertion order. SerializeOut writes their count as a single byte,
    /// which is why AddEmailAddress stops at 255.
    /// </summary>
    private List<string> emailAddresses = new List<string>();

    private string user;
    private string pswd;
    private string domain;
    private string alias;
    private EnableDisableCfg enableDisableCfg;
    private SnmpClientCfg snmpClientCfg;
    private SftpClientCfg sftpClientCfg;

    private bool managedByAutoConfigurator;

    /// <summary>
    /// Not carried through serialization and null until CreateMutex runs; WaitForMutex and
    /// ReleaseMutex do nothing while it is null.
    /// </summary>
    [NonSerialized]
    private Mutex m;

    /// <summary>
    /// Built only by CreateWmiQuotaCfg and, being non-serialized, null again after a runtime round
    /// trip.
    /// </summary>
    [NonSerialized]
    private WmiQuotaCfg wmiQuotaCfg;

    /// <summary>
    /// Record format versions. Each later version appends its fields after those of the previous
    /// one, so the reader checks version &gt; VERSION_n before reading each added block.
    /// </summary>
    private const byte VERSION_1 = 1; //Initial version
    private const byte VERSION_2 = 2; // Add Snmp
    private const byte VERSION_3 = 3; // Add Sftp
    private const byte VERSION_4 = 4; // Add email addresses
    private const byte VERSION_5 = 5; // Add managed by auto configurator

    #region Constructors

    #region Constructor 1

    /// <summary>
    /// Creates a new, unsaved host from a bare name. A name starting with a backslash loses its
    /// first two characters, so "\\srv01" becomes "srv01". User and password stay null until set,
    /// and isNew and isDirty make the first save write the host.
    /// </summary>
    public HostCfg(Dats dats, string host)
      : base(dats, dats.HostGroupsDat, 0)
    {
      if (host.StartsWith(@"\"))
        host = host.Remove(0, 2);

      name = host;

      domain = string.Empty;
      alias = string.Empty;

      enableDisableCfg = new EnableDisableCfg();
      snmpClientCfg = new SnmpClientCfg();
      sftpClientCfg = new SftpClientCfg();

      isNew = true;
      isDirty = true;
    }
    #endregion

    #region Constructor 2
    /// <summary>
    /// Shorthand for the copying constructor with copy set to false, so no duplicate-host check is
    /// made.
    /// </summary>
    public HostCfg(Dats dats, HostCfg cfg) : this(dats, cfg, false) { }

    /// <summary>
    /// With copy true the host is being duplicated into dats, so a host already present in
    /// dats.HostsDat is rejected with an exception naming the target IPC client.
    /// </summary>
    public HostCfg(Dats dats, HostCfg cfg, bool copy)
      : base(dats, dats.HostGroupsDat, cfg, copy)
    {
      if (copy && dats.HostsDat.Contains(cfg.Host))
        throw new Exception(string.Format("The host '{0}' already exists on '{1}'.", cfg.Host, dats.IpcClient.Name));

      name = cfg.Host;

      user = cfg.User;
      pswd = cfg.Pswd;
      domain = cfg.Domain;
      alias = cfg.Alias;

      // Child settings are rebuilt through their own copy constructors rather than shared with the
      // source host.
      enableDisableCfg = new EnableDisableCfg(cfg.EnableDisableCfg);
      snmpClientCfg = new SnmpClientCfg(cfg.SnmpClientCfg);
      sftpClientCfg = new SftpClientCfg(cfg.SftpClientCfg);

      // ToList gives the new host its own list, so later address edits on either host do not reach
      // the other.
      emailAddresses = cfg.emailAddresses.ToList<string>();

      managedByAutoConfigurator = cfg.ManagedByAutoConfigurator;
    }
    #endregion

    #region Constructor 3
    /// <summary>
    /// Reads fields in exactly the order SerializeOut writes them, after the base class has read
    /// its own part of the stream. A version of 0 or above VERSION_5 is refused before anything
    /// else is read.
    /// </summary>
    public HostCfg(Dats dats, BinaryReader br)
      : base(dats, dats.HostGroupsDat, br)
    {
      byte version = br.ReadByte();
      if (version > VERSION_5 || version == 0)
        throw new Exception("HostCfg: Invalid version");

      // Credentials are stored encrypted and decrypted here in the same order SerializeOut
      // encrypts them.
      user = CryptographyHelper.Decrypt(br.ReadString());
      pswd = CryptographyHelper.Decrypt(br.ReadString());

      domain = br.ReadString();
      alias = br.ReadString();

      // SNMP settings exist in the stream from version 2 on; for a version 1 record a default
      // instance is created instead.
      enableDisableCfg = new EnableDisableCfg(br);
      if (version > VERSION_1)
        snmpClientCfg = new SnmpClientCfg(br);
      else
      {
        snmpClientCfg = new SnmpClientCfg();
        // Cleared so that creating a default does not make a freshly loaded host report IsDirty,
        // since the getter also checks this child's flag.
        snmpClientCfg.IsDirty = false;
      }

      // SFTP settings start at version 3; earlier records get a default instance, with its flag
      // cleared for the same reason as SNMP.
      if (version > VERSION_2)
        sftpClientCfg = new SftpClientCfg(br);
      else
      {
        sftpClientCfg = new SftpClientCfg();
        sftpClientCfg.IsDirty = false;
      }

      if (version > VERSION_3)
      {
        // Version 4 adds a one-byte count followed by that many strings, so at most 255 addresses
        // can be read back.
        byte count = br.ReadByte();
        for (byte i = 0; i < count; i++)
        {
          emailAddresses.Add(br.ReadString());
        }
      }

      // Only version 5 stores this flag; older records leave it false.
      if (version > VERSION_4)
        managedByAutoConfigurator = br.ReadBoolean();
    }
    #endregion

    #endregion

    #region Dats
    /// <summary>
    /// Rebinds the group data source whenever the host is attached to another Dats, using the same
    /// HostGroupsDat that the constructors hand to the base. It reads the dats field after the base
    /// setter has run.
    /// </summary>
    public override Dats Dats
    {
      set
      {
        base.Dats = value;
        datInstance = dats.HostGroupsDat;
      }
    }
    #endregion

    #region IsDirty
    /// <summary>
    /// True when the host's own flag, or the base, enable/disable, SNMP or SFTP settings report
    /// changes. The setter touches only the host's own flag, so assigning false does not clear the
    /// child flags, and the getter may still return true afterwards.
    /// </summary>
    public override bool IsDirty
    {
      get
      {
        if (base.IsDirty)
          return true;

        if (enableDisableCfg.IsDirty)
          return true;

        if (snmpClientCfg.IsDirty)
          return true;

        if (sftpClientCfg.IsDirty)
          return true;

        return isDirty;
      }
      set
      {
        isDirty = value;
      }
    }
    #endregion

    #region Host
    /// <summary>
    /// Host name or IP Address only.  No user name or password.
    /// </summary>
    public string Host
    {
      get
      {
        return name;
      }
    }

    public string Key
    {
      get
      {
        // Upper-cased name, so hosts whose names differ only in case, such as "srv01" and "SRV01",
        // yield the same key.
        return name.ToUpper();
      }
    }
    #endregion

    #region User
    /// <summary>
    /// This is the user attribute of the logon as account or the WMI user.
    /// </summary>
    public string User
    {
      get { return user; }
      set
      {
        // Only a real change marks the host dirty; assigning the current value leaves isDirty
        // alone. The other scalar setters follow the same rule.
        if (user != value)
        {
          user = value;
          isDirty = true;
        }
      }
    }
    #endregion

    #region Pswd
    /// <summary>
    /// This is the password attribute of the logon as account or the WMI password.
    /// </summary>
    public string Pswd
    {
      get { return pswd; }
      set
      {
        if (pswd != value)
        {
          pswd = value;
          isDirty = true;
        }
      }
    }
    #endregion

    #region Domain
    /// <summary>
    /// This is the domain attribute of the logon as account or the WMI domain.
    /// </summary>
    public string Domain
    {
      get { return domain; }
      set
      {
        // The comparison ignores case, so changing "CORP" to "corp" is no change. Otherwise null
        // becomes empty and the value is stored upper-cased, so "corp" is saved as "CORP".
        if (string.Compare(domain, value, true) != 0)
        {
          domain = value;

          if (domain == null)
            domain = string.Empty;

          domain = domain.ToUpper();

          isDirty = true;
        }
      }
    }
    #endregion

    #region Alias
    public string Alias
    {
      get { return alias; }
      set
      {
        if (this.alias != value)
        {
          this.alias = value;
          isDirty = true;
        }
      }
    }
    #endregion

    #region EnableDisableCfg
    public EnableDisableCfg EnableDisableCfg
    {
      get { return enableDisableCfg; }
      set
      {
        // Change is judged by reference. Assigning a different object with identical settings
        // still marks the host dirty, while edits inside the current object show up through its
        // own IsDirty.
        if (!object.ReferenceEquals(enableDisableCfg, value))
        {
          enableDisableCfg = value;
          this.isDirty = true;
        }
      }
    }
    #endregion

    #region SnmpClientCfg
    public SnmpClientCfg SnmpClientCfg
    {
      get { return snmpClientCfg; }
      set
      {
        if (!object.ReferenceEquals(snmpClientCfg, value))
        {
          snmpClientCfg = value;
          this.isDirty = true;
        }
      }
    }
    #endregion

    #region SftpClientCfg
    public SftpClientCfg SftpClientCfg
    {
      get { return sftpClientCfg; }
      set
      {
        if (!object.ReferenceEquals(sftpClientCfg, value))
        {
          sftpClientCfg = value;
          this.isDirty = true;
        }
      }
    }
    #endregion

    #region EmailAddresses
    public bool ContainsEmailAddress(string address)
    {
      address = address.Trim();

      foreach (string a in this.emailAddresses)
      {
        if (string.Compare(a, address, true) == 0)
          return true;
      }

      return false;
    }

    public void AddEmailAddresses(string value)
    {
      string[] vs = value.Split(new char[] { ',', ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);

      foreach (string v in vs)
        AddEmailAddress(v);
    }

    public void AddEmailAddress(string address)
    {
      address = address.Trim();

      // The duplicate check uses List.Contains, which is case-sensitive, unlike
      // ContainsEmailAddress. An exact repeat is ignored and does not mark the host dirty.
      if (!emailAddresses.Contains(address))
      {
        // 255 is the largest count the single-byte field in SerializeOut can hold.
        if (emailAddresses.Count == 255)
          throw new Exception("Maximum number of addresses already in use.");

        emailAddresses.Add(address);

        isDirty = true;
      }
    }

    public void RemoveEmailAddress(string address)
    {
      address = address.Trim();

      // Removal also needs an exact, case-sensitive match after trimming; an unknown address is
      // ignored.
      if (emailAddresses.Contains(address))
      {
        emailAddresses.Remove(address);

        isDirty = true;
      }
    }

    /// <summary>
    /// Returns the live list itself, so changes made through it bypass both the dirty flag and the
    /// 255 limit.
    /// </summary>
    public List<string> EmailAddresses
    {
      get { return emailAddresses; }
    }

    /// <summary>
    /// Marks the host dirty only when there was something to clear.
    /// </summary>
    public void ClearEmailAddresses()
    {
      if (this.emailAddresses.Count > 0)
      {
        emailAddresses.Clear();
        isDirty = true;
      }
    }
    #endregion

    #region ManagedByAutoConfigurator
    public bool ManagedByAutoConfigurator
    {
      get
      {
        return managedByAutoConfigurator;
      }
      set
      {
        if (this.managedByAutoConfigurator != value)
        {
          this.managedByAutoConfigurator = value;
          this.isDirty = true;
        }
      }
    }
    #endregion

    #region MonitorState
    /// <summary>
    /// Disabled when the host itself is switched off. Otherwise it is the highest state, by enum
    /// value, among the enabled templates in the assigned tree, starting from OK. An empty tree
    /// yields OK.
    /// </summary>
    public MonitorStates MonitorState
    {
      get
      {
        MonitorStates result = MonitorStates.OK;

        if (!enableDisableCfg.Enabled || enableDisableCfg.Disabled)
          result = MonitorStates.Disabled;
        else
          foreach (TemplateCfg tc in GetAssignedTemplateTree())
          {
            if (tc.EnableDisableCfg.Enabled && !tc.EnableDisableCfg.Disabled)
            {
              // TemplateFactory supplies the state record kept for this host and template pair.
              BaseMonitorStateDat bmsd = TemplateFactory.GetState(this, tc);

              if (bmsd.MonitorState > result)
                result = bmsd.MonitorState;
            }
          }

        return result;
      }
    }
    #endregion

    #region GetMonitorState
    /// <summary>
    /// Applies the same state rule as MonitorState and also builds a message. A disabled host
    /// carries the enable/disable description. Otherwise each enabled template whose state is at
    /// least the current result, and is neither OK nor Initialized, adds its trigger message.
    /// </summary>
    public HostState GetMonitorState()
    {
      HostState result = new HostState();
      result.HostId = id;
      result.MonitorState = MonitorStates.OK;

      if (!enableDisableCfg.Enabled || enableDisableCfg.Disabled)
      {
        result.MonitorState = MonitorStates.Disabled;
        result.Message = enableDisableCfg.EnabledStateString;
      }
      else
        foreach (TemplateCfg tc in GetAssignedTemplateTree())
        {
          if (tc.EnableDisableCfg.Enabled && !tc.EnableDisableCfg.Disabled)
          {
            BaseMonitorStateDat bmsd = TemplateFactory.GetState(this, tc);

            // Uses >= rather than >, so templates tied with the current worst state also add
            // messages. Messages added earlier for lower states are kept, not replaced.
            if (bmsd.MonitorState >= result.MonitorState)
            {
              result.MonitorState = bmsd.MonitorState;

              if (bmsd.MonitorState != MonitorStates.OK && bmsd.MonitorState != MonitorStates.Initialized)
              {
                string message = bmsd.TriggerMessage;

                if (!string.IsNullOrEmpty(message))
                {
                  // A single-line message is added as "Host (template) text" on one line, and each
                  // further entry starts on a new line.
                  if (!message.Contains("\r\n"))
                  {
                    if (string.IsNullOrEmpty(result.Message))
                      result.Message = string.Format("{0} ({1}) {2}", Name, tc, bmsd.TriggerMessage);
                    else
                      result.Message += "\r\n" + string.Format("{0} ({1}) {2}", Name, tc, bmsd.TriggerMessage);
                  }
                  else
                  {
                    // A multi-line message goes below a "Host (template)" header with every line
                    // indented by two spaces, so "a\r\nb" becomes "  a\r\n  b".
                    message = "  " + message;
                    message = message.Replace("\r\n", "\r\n  ");

                    if (string.IsNullOrEmpty(result.Message))
                      result.Message = string.Format("{0} ({1})\r\n{2}", Name, tc, message);
                    else
                      result.Message += "\r\n" + string.Format("{0} ({1})\r\n{2}", Name, tc, message);
                  }
                }
              }
            }
          }
        }

      // Callers get an empty string rather than null when no message was produced.
      if (result.Message == null)
        result.Message = string.Empty;

      return result;
    }
    #endregion

    #region GetStateFileName
    /// <summary>
    /// State files are named by numeric ids, so host 12 with template 7 maps to State\12-7.state
    /// under the common application data path.
    /// </summary>
    public string GetStateFileName(TemplateCfg templateCfg)
    {
      return GetStateFileName(id, templateCfg.Id);
    }

    public static string GetStateFileName(uint hostId, uint templateId)
    {
      return string.Format(@"{0}\State\{1}-{2}.state", FileSystemHelper.CommonApplicationDataPath, hostId, templateId);
    }
    #endregion

    #region SerializeOut
    /// <summary>
    /// Writes the base part, then a version byte that is always VERSION_5, then the fields in the
    /// order the reading constructor expects. Afterwards the host counts as saved.
    /// </summary>
    public override void SerializeOut(BinaryWriter bw)
    {
      base.SerializeOut(bw);

      bw.Write(VERSION_5);

      // User and password are written encrypted (as the SNMP and SFTP entries write their own
      // secrets) and everything else here in plain form. The reading constructor decrypts the same
      // two fields in the same order.
      bw.Write(CryptographyHelper.Encrypt(user));
      bw.Write(CryptographyHelper.Encrypt(pswd));

      bw.Write(domain);

      bw.Write(alias);

      enableDisableCfg.SerializeOut(bw);

      snmpClientCfg.SerializeOut(bw);

      sftpClientCfg.SerializeOut(bw);

      // The cast keeps the full count because AddEmailAddress holds it at or below 255.
      bw.Write((byte)emailAddresses.Count);
      foreach (string address in emailAddresses)
      {
        bw.Write(address);
      }

      bw.Write(managedByAutoConfigurator);

      // Resets only the host's own flags; the IsDirty getter still consults the base and child
      // settings.
      isNew = false;
      isDirty = false;
    }
    #endregion

    #region Attributes

    #region LogOnAs
    /// <summary>
    /// Returns true if this device has a user name to logon as.
    /// </summary>
    public bool LogonAs
    {
      // Any non-empty user counts as a logon account; the password is not checked.
      get { return !string.IsNullOrEmpty(user); }
    }
    #endregion

    #region LongDisplay
    /// <summary>
    /// Props back host name or ip address and the alias
    /// </summary>
    public string LongDisplay
    {
      get
      {
        // With alias "Web" on host "srv01" this gives "Web (srv01)"; with no alias it gives just
        // the name.
        if (string.IsNullOrEmpty(alias))
          return name;
        else
          return string.Format("{0} ({1})", this.alias, this.name);
      }
    }
    #endregion

    #region ShortDisplay
    /// <summary>
    /// Props back host name or ip address if the alias is blank.  
    /// </summary>
    public string ShortDisplay
    {
      get
      {
        if (string.IsNullOrEmpty(alias))
          return name;
        else
          return alias;
      }
    }
    #endregion

    #region ToString
    /// <summary>
    /// Props back the alias, or the host name or ip address if the alias is blank.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      if (!string.IsNullOrEmpty(alias))
        return alias;
      else
        return name;
    }
    #endregion

    #region IsAssignedToTemplate
    /// <summary>
    /// Checks all templates assigned a host for the specified template.
    /// </summary>
    /// <param name="templateCfg">The template to look for.</param>
    /// <returns>True if the specified template is assigned, otherwise false.</returns>
    public bool IsAssignedToTemplate(TemplateCfg templateCfg)
    {
      // Matches by Id rather than by reference, across the full tree from GetAssignedTemplateTree,
      // with exclusions already applied.
      foreach (TemplateCfg tpcfg in GetAssignedTemplateTree())
      {
        if (tpcfg.Id == templateCfg.Id)
          return true;
      }

      return false;
    }
    #endregion

    #region GetAssignedTemplateTree
    /// <summary>
    /// Retrieves all templates assigned to this host inclusive of :
    /// All template group templates assigned to this host,
    /// All host group templates assigned to this hosts host groups,
    /// All template group templates assigned to host group template groups,
    /// All templates assigned.
    /// </summary>
    /// <returns></returns>
    public List<TemplateCfg> GetAssignedTemplateTree()
    {
      // Builds the list in layers. First come templates linked directly to the host, then
      // templates in the host's template groups and all their child groups, then those reached
      // through each assigned host group, its ancestor groups and group 0. Each step skips
      // templates already present.
      List<TemplateCfg> results = dats.HostTemplateLinksDat.GetAssignedTemplates(this);

      foreach (TemplateGroupCfg tgc in dats.HostTemplateGroupLinksDat.GetAssignedTemplateGroups(this))
        RecurseTemplateGroups(tgc, results);

      // Tracks host groups already processed, so a group shared by several assignments, or an
      // ancestor reached twice, is walked only once.
      List<HostGroupCfg> hostGroupCfgs = new List<HostGroupCfg>();

      foreach (uint groupId in GroupAssignmentsCfg.Ids)
      {
        HostGroupCfg hgc = (HostGroupCfg)dats.HostGroupsDat.GetItem(groupId);

        // Ids of groups that can no longer be found are skipped.
        if (hgc == null)
          continue;

        if (!hostGroupCfgs.Contains(hgc))
        {
          hostGroupCfgs.Add(hgc);

          RecurseHostGroups(hgc, results);

          uint id = hgc.ParentId;
          // Climbs parent links until id 0. Meeting a group already processed stops the climb,
          // since that group's ancestors were handled with it.
          while (id > 0)
          {
            HostGroupCfg phgc = (HostGroupCfg)dats.HostGroupsDat.GetItem(id);

            if (hostGroupCfgs.Contains(phgc))
              break;

            hostGroupCfgs.Add(phgc);

            RecurseHostGroups(phgc, results);

            id = phgc.ParentId;
          }

          // Group 0 is walked after each assigned group's chain unless it was processed as a group
          // in its own right. It is not recorded, so it can be visited more than once, and the
          // Contains checks keep results unique.
          HostGroupCfg pHgc = (HostGroupCfg)dats.HostGroupsDat.GetItem(0);
          if (!hostGroupCfgs.Contains(pHgc))
            RecurseHostGroups(pHgc, results);              
        }
      }

      #region Add Log Repository Retention Policies
      // A first pass only checks whether any consolidation template is present, so the
      // type-specific casts below run only when needed.
      bool foundConsolidation = false;
      foreach (TemplateCfg tc in results)
      {
        switch (tc.BaseCfg.Type)
        {
          case TemplateTypes.EventLogConsolidation:
          case TemplateTypes.SyslogConsolidation:
          case TemplateTypes.TextLogConsolidation:
            foundConsolidation = true;
            break;

          default:
            break;
        }

        if (foundConsolidation)
          break;
      }

      if (foundConsolidation)
      {
        // Enumerates a ToArray snapshot because retention policy templates are added to results
        // inside the loop, and changing a List during foreach throws InvalidOperationException.
        foreach (TemplateCfg tc in results.ToArray())
        {
          switch (tc.BaseCfg.Type)
          {
            // Retention policies hang off each log for event logs, off the template itself for
            // syslog, and off each mask for text logs. Each distinct policy template is added
            // once.
            case TemplateTypes.EventLogConsolidation:
              EventLogConsolidationTemplateCfg elcTemplateCfg = (EventLogConsolidationTemplateCfg)tc.BaseCfg;

              foreach (LogCfg log in elcTemplateCfg.LogCfgs)
                foreach (LogRepositoryRetentionPolicyTemplateCfg lrrptCfg in log.LogRepositoryRetentionPolicyTemplateCfgs)
                {
                  if (!results.Contains(lrrptCfg.TemplateCfg))
                    results.Add(lrrptCfg.TemplateCfg);
                }
              break;

            case TemplateTypes.SyslogConsolidation:
              SyslogConsolidationTemplateCfg slcTemplateCfg = (SyslogConsolidationTemplateCfg)tc.BaseCfg;

              foreach (LogRepositoryRetentionPolicyTemplateCfg lrrptCfg in slcTemplateCfg.LogRepositoryRetentionPolicyTemplateCfgs)
              {
                if (!results.Contains(lrrptCfg.TemplateCfg))
                  results.Add(lrrptCfg.TemplateCfg);
              }
              break;

            case TemplateTypes.TextLogConsolidation:
              TextLogConsolidationTemplateCfg tlcTemplateCfg = (TextLogConsolidationTemplateCfg)tc.BaseCfg;

              foreach (MaskCfg maskCfg in tlcTemplateCfg.MaskCfgs)
                foreach (LogRepositoryRetentionPolicyTemplateCfg lrrptCfg in maskCfg.LogRepositoryRetentionPolicyTemplateCfgs)
                {
                  if (!results.Contains(lrrptCfg.TemplateCfg))
                    results.Add(lrrptCfg.TemplateCfg);
                }
              break;

            default:
              break;
          }
        }
      }
      #endregion

      #region Remove host template exclusions
      // Exclusions are applied last, so an excluded template is removed however it was reached,
      // including retention policies added above.
      foreach (TemplateCfg tc in dats.HostTemplateExclusionLinksDat.GetAssignedTemplates(this))
      {
        results.Remove(tc);
      }
      #endregion

      return results;
    }

    /// <summary>
    /// Adds the group's templates, then recurses depth-first into every child group.
    /// </summary>
    private void RecurseTemplateGroups(TemplateGroupCfg templateGroupCfg, List<TemplateCfg> results)
    {
      foreach (TemplateCfg tc in dats.TemplatesDat.GetTemplateGroupItems(templateGroupCfg.Id))
        if (!results.Contains(tc))
          results.Add(tc);

      foreach (TemplateGroupCfg childCfg in templateGroupCfg.Children)
        RecurseTemplateGroups(childCfg, results);
    }

    /// <summary>
    /// Adds the templates linked directly to one host group and those in its template groups and
    /// their children; the caller handles parent groups.
    /// </summary>
    private void RecurseHostGroups(HostGroupCfg hostGroupCfg, List<TemplateCfg> results)
    {
      foreach (TemplateCfg tc in dats.HostGroupTemplateLinksDat.GetAssignedTemplates(hostGroupCfg))
        if (!results.Contains(tc))
          results.Add(tc);

      foreach (TemplateGroupCfg tgc in dats.HostGroupTemplateGroupLinksDat.GetAssignedTemplateGroups(hostGroupCfg))
        RecurseTemplateGroups(tgc, results);
    }
    #endregion

    #region GetAssignedTemplates
    public TemplateCfg[] GetAssignedTemplateCfgs(TemplateTypes type)
    {
      // Filters the full tree by type without regard to enabled state.
      return GetAssignedTemplateTree().Where(i => i.BaseCfg.Type == type).ToArray();
    }

    public TemplateCfg GetActiveTemplateCfg(TemplateTypes type)
    {
      // Returns the first enabled, not-disabled match in tree order, so direct host links come
      // before group-derived ones. Returns null when there is none.
      foreach (TemplateCfg tc in GetAssignedTemplateCfgs(type))
      {
        if (tc.EnableDisableCfg.Enabled && !tc.EnableDisableCfg.Disabled)
          return tc;
      }
      return null;
    }

    public List<TemplateCfg> GetActiveTemplateCfgs(TemplateTypes type)
    {
      List<TemplateCfg> results = new List<TemplateCfg>();

      foreach (TemplateCfg tc in GetAssignedTemplateCfgs(type))
      {
        if (tc.EnableDisableCfg.Enabled && !tc.EnableDisableCfg.Disabled)
          results.Add(tc);
      }
      return results;
    }

    /// <summary>
    /// Finds the template holding the named log, searching in order of precedence: templates linked
    /// directly to the host, then those linked to each of its host groups, then those in its own
    /// template groups, and finally the full assigned tree. The first active template of the
    /// requested type whose logs include logName wins, and its log settings come back through
    /// baseLogCfg.
    /// </summary>
    public TemplateCfg GetActiveEventLogTemplateCfg(TemplateTypes type, string logName, out ILogCfg baseLogCfg)
    {
      TemplateCfg results = null;
      baseLogCfg = null;

      ILogCfg eventLogCfg = null;

      List<TemplateCfg> tls = dats.HostTemplateLinksDat.GetAssignedTemplates(this);
      tls = GetActiveTemplateCfgs(type, tls);
      results = GetTemplateCfg(logName, tls, out eventLogCfg);
      if (results != null)
      {
        baseLogCfg = eventLogCfg;
        return results;
      }

      foreach (HostGroupCfg hostGroupCfg in AssignedGroupCfgs)
      {
        tls = dats.HostGroupTemplateLinksDat.GetAssignedTemplates(hostGroupCfg);
        tls = GetActiveTemplateCfgs(type, tls);
        results = GetTemplateCfg(logName, tls, out eventLogCfg);
        if (results != null)
        {
          baseLogCfg = eventLogCfg;
          return results;
        }
      }

      // Only templates placed directly in each template group are checked here; child template
      // groups are left to the final stage.
      foreach (TemplateGroupCfg templateGroupCfg in dats.HostTemplateGroupLinksDat.GetAssignedTemplateGroups(this))
      {
        tls = dats.TemplatesDat.GetAssignedTemplates(templateGroupCfg);
        tls = GetActiveTemplateCfgs(type, tls);
        results = GetTemplateCfg(logName, tls, out eventLogCfg);
        if (results != null)
        {
          baseLogCfg = eventLogCfg;
          return results;
        }
      }

      // This stage also covers ancestor groups, nested template groups and retention policies. It
      // is the only stage with host exclusions applied, since the earlier stages read the link
      // tables directly.
      tls = GetAssignedTemplateTree();
      tls = GetActiveTemplateCfgs(type, tls);
      results = GetTemplateCfg(logName, tls, out eventLogCfg);
      if (results != null)
      {
        baseLogCfg = eventLogCfg;
        return results;
      }

      return null;
    }

    /// <summary>
    /// Returns null rather than an empty list when nothing matches; GetTemplateCfg accepts that
    /// null.
    /// </summary>
    private List<TemplateCfg> GetActiveTemplateCfgs(TemplateTypes type, List<TemplateCfg> cfgs)
    {
      List<TemplateCfg> results = null;

      foreach (TemplateCfg tc in cfgs)
      {
        if (tc.BaseCfg.Type == type && tc.EnableDisableCfg.Enabled && !tc.EnableDisableCfg.Disabled)
        {
          if (results == null)
            results = new List<TemplateCfg>();

          results.Add(tc);
        }
      }

      return results;
    }

    private TemplateCfg GetTemplateCfg(string logName, List<TemplateCfg> cfgs, out ILogCfg logCfg)
    {
      logCfg = null;

      if (cfgs == null)
        return null;

      foreach (TemplateCfg tls in cfgs)
      {
        // Templates whose settings do not implement ILogsCfg are skipped, and the first one whose
        // GetLog finds logName is returned.
        ILogsCfg ilc = tls.BaseCfg as ILogsCfg;

        if (ilc != null)
        {
          logCfg = ilc.GetLog(logName);
          if (logCfg != null)
            return tls;
        }
      }

      return null;
    }
    #endregion

    #region GetAssignedReports
    /// <summary>
    /// Mirrors GetAssignedTemplateTree for reports: direct report links, the host's report groups
    /// with their children, then each assigned host group, its ancestors and group 0. No exclusion
    /// step applies.
    /// </summary>
    public List<ReportCfg> GetAssignedReportTree()
    {
      List<ReportCfg> results = dats.ReportsDat.GetItems(dats.HostReportLinksDat.GetAssignedReportIds(this));

      foreach (ReportGroupCfg rgc in dats.HostReportGroupLinksDat.GetAssignedReportGroups(this))
        RecurseReportGroups(rgc, results);

      List<HostGroupCfg> hostGroupCfgs = new List<HostGroupCfg>();

      foreach (uint groupId in this.GroupAssignmentsCfg.Ids)
      {
        HostGroupCfg hgc = (HostGroupCfg)dats.HostGroupsDat.GetItem(groupId);

        if (hgc == null)
          continue;

        if (!hostGroupCfgs.Contains(hgc))
        {
          hostGroupCfgs.Add(hgc);

          // Resolves to the ReportCfg overload of RecurseHostGroups because results is a
          // List<ReportCfg>.
          RecurseHostGroups(hgc, results);

          uint id = hgc.ParentId;
          while (id > 0)
          {
            HostGroupCfg phgc = (HostGroupCfg)dats.HostGroupsDat.GetItem(id);

            if (hostGroupCfgs.Contains(phgc))
              break;

            hostGroupCfgs.Add(phgc);

            RecurseHostGroups(phgc, results);

            id = phgc.ParentId;
          }

          HostGroupCfg pHgc = (HostGroupCfg)dats.HostGroupsDat.GetItem(0);
          if (!hostGroupCfgs.Contains(pHgc))
            RecurseHostGroups(pHgc, results);
        }
      }

      return results;
    }

    /// <summary>
    /// Adds each report of the group not yet present, then recurses into the child groups.
    /// </summary>
    private void RecurseReportGroups(ReportGroupCfg reportGroupCfg, List<ReportCfg> results)
    {
      foreach (ReportCfg rc in dats.ReportsDat.GetReportGroupItems(reportGroupCfg.Id))
        if (!results.Contains(rc))
          results.Add(rc);

      foreach (ReportGroupCfg childCfg in reportGroupCfg.Children)
        RecurseReportGroups(childCfg, results);
    }

    /// <summary>
    /// Adds reports linked directly to one host group and those in its report groups and their
    /// children.
    /// </summary>
    private void RecurseHostGroups(HostGroupCfg hostGroupCfg, List<ReportCfg> results)
    {
      foreach (ReportCfg rc in dats.HostGroupReportLinksDat.GetAssignedReports(hostGroupCfg))
        if (!results.Contains(rc))
          results.Add(rc);

      foreach (ReportGroupCfg rgc in dats.HostGroupReportGroupLinksDat.GetAssignedReportGroups(hostGroupCfg))
        RecurseReportGroups(rgc, results);
    }
    #endregion

    #region Mutex
    /// <summary>
    /// The Global\ prefix makes the named mutex visible across Windows sessions, so each process
    /// that calls this for the same host name shares one mutex. It is created unowned, and
    /// createdNew is not used. Use it as CreateMutex once, then WaitForMutex and ReleaseMutex in
    /// pairs.
    /// </summary>
    public void CreateMutex()
    {
      string tempName = string.Format(@"Global\CBSMMonitor_{0}", name);

      bool createdNew = false;

      m = new Mutex(false, tempName, out createdNew);
    }

    public void WaitForMutex()
    {
      try
      {
        // Blocks with no timeout until the mutex is acquired.
        if (m != null)
          m.WaitOne();
      }
      catch (AbandonedMutexException ex)
      {
        // The wait still acquires an abandoned mutex, so after logging, the caller holds it and
        // must release it as usual.
        Logger.LogUnhandledException(ex);
      }
    }

    /// <summary>
    /// Must be called by the thread that acquired the mutex in WaitForMutex; releasing a mutex the
    /// thread does not own throws ApplicationException.
    /// </summary>
    public void ReleaseMutex()
    {
      if (m != null)
        m.ReleaseMutex();
    }
    #endregion

    #region WmiQuotaCfg
    /// <summary>
    /// Builds quota settings for this host; the WmiQuotaCfg property stays null until this runs.
    /// </summary>
    public void CreateWmiQuotaCfg()
    {
      wmiQuotaCfg = new WmiQuotaCfg(this);
    }

    public WmiQuotaCfg WmiQuotaCfg
    {
      get { return wmiQuotaCfg; }
    }
    #endregion

    #endregion

    #region IsServer
    /// <summary>
    /// Static, and reads ProductType from the registry of the machine running the code, not from
    /// this host. ServerNT and LanmanNT, compared case-insensitively, count as server editions, and
    /// a missing key gives false.
    /// </summary>
    public static bool IsServer
    {
      get
      {
        bool isServer = false;

        RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Control\\ProductOptions");
        if (registryKey != null)
        {
          string productType = (string)registryKey.GetValue("ProductType");

          if (productType.ToLower() == "servernt")
          {
            isServer = true;
          }
          else if (productType.ToLower() == "lanmannt")
          {
            isServer = true;
          }
        }
        return isServer;
      }
    }
    #endregion

    #region HandleSecurityException
    /// <summary>
    /// Only exceptions whose message contains 0x80070005 lead to the credentials dialog; all others
    /// return DialogResult.No without showing anything.
    /// </summary>
    public DialogResult HandleSecurityException(Exception ex)
    {
      if (ex.Message.Contains("0x80070005"))
        return HandleAccessViolation(ex);

      return DialogResult.No;
    }
    #endregion

    #region HandleAccessViolation
    /// <summary>
    /// Shows the error, then opens the host settings form for this host. On OK the user, password,
    /// domain and alias are taken from the form's host.
    /// </summary>
    private DialogResult HandleAccessViolation(Exception ex)
    {
      CBMessageBox.Show(ex);

      HostsCfgForm hostsCfgForm = new HostsCfgForm(dats, this, 1);

      DialogResult dialogResult = hostsCfgForm.ShowDialog();

      if (DialogResult.OK == dialogResult)
      {
        // Fields are assigned directly, bypassing the setters, so isDirty is not raised and the
        // domain is not upper-cased here.
        this.user = hostsCfgForm.HostCfg.User;
        this.pswd = hostsCfgForm.HostCfg.Pswd;
        this.domain = hostsCfgForm.HostCfg.Domain;
        this.alias = hostsCfgForm.HostCfg.alias;
      }

      return dialogResult;
    }
    #endregion

    #region ParseHostValue
    /// <summary>
    /// Splits at the last colon, so "srv01:8080" returns "srv01" and sets port to 8080. With no
    /// colon, or only one at index 0, value is returned whole and port is untouched; an unparsable
    /// port becomes 0 through TryParse.
    /// </summary>
    public static string ParseHostValue(string value, ref ushort port)
    {
      string result = value;
      int index = value.LastIndexOf(':');

      if (index > 0)
      {
        result = value.Substring(0, index);
        ushort.TryParse(value.Substring(index + 1, value.Length - index - 1), out port);
      }

      return result;
    }

    /// <summary>
    /// Splits the same way at the last backslash, so "srv01\inst1" returns "srv01" with instance
    /// "inst1". With no backslash after the first character, instance keeps its value.
    /// </summary>
    public static string ParseHostValue(string value, ref string instance)
    {
      string result = value;
      int index = value.LastIndexOf('\\');

      if (index > 0)
      {
        result = value.Substring(0, index);
        instance = value.Substring(index + 1, value.Length - index - 1);
      }

      return result;
    }
    #endregion

    #region CreateSftpClient

    /// <summary>
    /// Tries password authentication first. If constructing or connecting throws for any reason, it
    /// retries with keyboard-interactive authentication answered by SftpAuthenticationPrompt. A
    /// failure in the second attempt reaches the caller, and a returned client is already
    /// connected.
    /// </summary>
    public Renci.SshNet.SftpClient CreateSftpClient()
    {
      Renci.SshNet.SftpClient result;

      try
      {
        result = new Renci.SshNet.SftpClient(this.name, this.SftpClientCfg.Port, SftpClientCfg.User, SftpClientCfg.Pswd);
        result.Connect();
      }
      catch (Exception)
      {
        Renci.SshNet.KeyboardInteractiveConnectionInfo iconnInfo = new Renci.SshNet.KeyboardInteractiveConnectionInfo(name, this.SftpClientCfg.Port, SftpClientCfg.User);
        iconnInfo.AuthenticationPrompt += SftpAuthenticationPrompt;
        result = new Renci.SshNet.SftpClient(iconnInfo);
        result.Connect();
      }

      return result;
    }

    /// <summary>
    /// Answers keyboard-interactive prompts, and throws unless both user and password are set. Each
    /// prompt is logged until one whose text ends with "password: ", in any case, receives the
    /// stored SFTP password; later prompts are left unanswered.
    /// </summary>
    private void SftpAuthenticationPrompt(object sender, Renci.SshNet.Common.AuthenticationPromptEventArgs e)
    {
      if (string.IsNullOrEmpty(SftpClientCfg.User))
        throw new Exception("Access denied. Please specify a username.");
      
      if (string.IsNullOrEmpty(SftpClientCfg.Pswd))
        throw new Exception("Access denied. Please specify a password.");

      foreach (Renci.SshNet.Common.AuthenticationPrompt prompt in e.Prompts)
      {
        Logger.Log(Priority.Info, "SFTP Prompt: " + prompt.Request);

        if (prompt.Request.ToLower().EndsWith("password: "))
        {
          prompt.Response = this.SftpClientCfg.Pswd;
          break;
        }
      }
    }
    #endregion
  }
}
