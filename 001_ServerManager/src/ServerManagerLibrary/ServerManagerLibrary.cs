/*
 * Defines three persisted configuration models and a locale helper: SNMP client settings, a
 * connection profile for a server reached either directly or through an Azure relay, and an index
 * of log names kept per host. Each model records edits in the inherited isDirty flag, and its
 * property setters raise that flag only when a value actually changes. SerializeIn reads a
 * format-version byte after the base-class data and fills in fields that older streams lack, while
 * SerializeOut always writes the newest layout. Credentials pass through CryptographyCommands when
 * written and read, and per-field checks feed a column-name indexer and, for the server profile, a
 * throwing Validate method.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using XPlatformShared.Configuration;
using XPlatformShared.Permissions;

namespace ServerManagerLibrary {
  #region SnmpClientModel

  /// <summary>
  /// SNMP client settings: port, timeout, protocol version, SNMPv3 credentials, community strings
  /// and engine ids, with dirty tracking, a versioned binary form and field validation.
  /// </summary>
  [Serializable]
  public class SnmpClientModel : BaseModel {
    #region Members

    /// <summary>
    /// Layout versions of the serialized form. Version 0 streams hold credentials that need
    /// LegacyDecrypt, version 2 adds EngineId, and version 3 adds TrapEngineId. SerializeOut always
    /// writes VERSION_3.
    /// </summary>
    private const byte VERSION_0 = 0x00;
    private const byte VERSION_1 = 0x01;
    private const byte VERSION_2 = 0x02;
    private const byte VERSION_3 = 0x03;

    /// <summary>
    /// Values that SetDefaultValues applies to a newly constructed model.
    /// </summary>
    public const ushort DEFAULT_PORT = 161;
    public const ushort DEFAULT_TIMEOUT = 15;
    public const string DEFAULT_COMMUNITY_GET = "public";
    public const string DEFAULT_COMMUNITY_SET = "private";

    /// <summary>
    /// Backing fields. Copy, Equals and both serializers use them directly and bypass the setters,
    /// so none of those paths raise isDirty.
    /// </summary>
    private bool enabled;
    private ushort port;
    private ushort timeout;
    private SnmpVersionTypes versionCode;
    private AuthenticationMethodTypes authMethod;
    private string userName;
    private string authenticationPassphrase;
    private PrivacyMethodTypes privacyMethod;
    private string privacyPassphrase;
    private string communityGet;
    private string communitySet;
    private string engineId;
    private string trapEngineId;

    #endregion

    #region Constructors

    /// <summary>
    /// Defaults are assigned through the property setters. Port moves from 0 to 161, for example,
    /// so a new instance finishes construction with isDirty already true.
    /// </summary>
    public SnmpClientModel() {
      SetDefaultValues();
    }

    /// <summary>
    /// Only the base constructor runs here and SetDefaultValues is not called, so every field keeps
    /// whatever the base constructor leaves in place.
    /// </summary>
    public SnmpClientModel(BinaryReader br) : base(br) { }
    public SnmpClientModel(SnmpClientModel model) {
      Copy(model);
    }

    /// <summary>
    /// Runs the base copy first, then copies every SNMP field when the source is also a
    /// SnmpClientModel. For any other BaseModel, only the base-class state is copied.
    /// </summary>
    public override void Copy(BaseModel baseModel) {
      base.Copy(baseModel);

      SnmpClientModel model = baseModel as SnmpClientModel;

      if (model != null) {
        enabled = model.enabled;
        port = model.port;
        timeout = model.timeout;
        versionCode = model.versionCode;
        authMethod = model.authMethod;
        userName = model.userName;
        authenticationPassphrase = model.authenticationPassphrase;
        privacyMethod = model.privacyMethod;
        privacyPassphrase = model.privacyPassphrase;
        communityGet = model.communityGet;
        communitySet = model.communitySet;
        engineId = model.engineId;
        trapEngineId = model.trapEngineId;
      }
    }

    /// <summary>
    /// EngineId and TrapEngineId are not set here, so they stay null until assigned or read from a
    /// stream.
    /// </summary>
    private void SetDefaultValues() {
      Enabled = false;
      Port = DEFAULT_PORT;
      Timeout = DEFAULT_TIMEOUT;
      Version = SnmpVersionTypes.V2;
      AuthenticationMethod = AuthenticationMethodTypes.NONE;
      UserName = string.Empty;
      AuthPswd = string.Empty;
      PrivacyMethod = PrivacyMethodTypes.NONE;
      PrivacyPswd = string.Empty;
      CommunityGet = DEFAULT_COMMUNITY_GET;
      CommunitySet = DEFAULT_COMMUNITY_SET;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Every setter in this class follows the same pattern: compare, assign, then mark dirty.
    /// Assigning the current value leaves isDirty unchanged, and nothing in this class clears the
    /// flag.
    /// </summary>
    public bool Enabled {
      get { return enabled; }
      set {
        if (enabled != value) {
          enabled = value;
          isDirty = true;
        }
      }
    }

    public ushort Port {
      get { return port; }
      set {
        if (port != value) {
          port = value;
          isDirty = true;
        }
      }
    }

    public ushort Timeout {
      get { return timeout; }
      set {
        if (timeout != value) {
          timeout = value;
          isDirty = true;
        }
      }
    }

    /// <summary>
    /// Timeout multiplied by 1000. The default of 15 gives 15000, and the largest ushort, 65535,
    /// gives 65,535,000, which still fits in an int.
    /// </summary>
    public int TimeoutTicks => 1000 * timeout;

    public SnmpVersionTypes Version {
      get { return versionCode; }
      set {
        if (versionCode != value) {
          versionCode = value;
          isDirty = true;
        }
      }
    }

    public AuthenticationMethodTypes AuthenticationMethod {
      get { return authMethod; }
      set {
        if (authMethod != value) {
          authMethod = value;
          isDirty = true;
        }
      }
    }

    public string UserName {
      get { return userName; }
      set {
        if (userName != value) {
          userName = value;
          isDirty = true;
        }
      }
    }

    public string AuthPswd {
      get { return authenticationPassphrase; }
      set {
        if (authenticationPassphrase != value) {
          authenticationPassphrase = value;
          isDirty = true;
        }
      }
    }

    public PrivacyMethodTypes PrivacyMethod {
      get { return privacyMethod; }
      set {
        if (privacyMethod != value) {
          privacyMethod = value;
          isDirty = true;
        }
      }
    }

    public string PrivacyPswd {
      get { return privacyPassphrase; }
      set {
        if (privacyPassphrase != value) {
          privacyPassphrase = value;
          isDirty = true;
        }
      }
    }

    public string CommunityGet {
      get { return communityGet; }
      set {
        if (communityGet != value) {
          communityGet = value;
          isDirty = true;
        }
      }
    }

    public string CommunitySet {
      get { return communitySet; }
      set {
        if (communitySet != value) {
          communitySet = value;
          isDirty = true;
        }
      }
    }

    public string EngineId {
      get { return engineId; }
      set {
        if (engineId != value) {
          engineId = value;
          isDirty = true;
        }
      }
    }

    public string TrapEngineId {
      get { return trapEngineId; }
      set {
        if (trapEngineId != value) {
          trapEngineId = value;
          isDirty = true;
        }
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Reads the fields in the same order SerializeOut writes them. The format-version byte decides
    /// the decryption method and which trailing strings are present.
    /// </summary>
    public override void SerializeIn(BinaryReader br) {
      base.SerializeIn(br);

      int version = br.ReadByte();

      // Accepts only versions 0 through 3. A stream written by any newer layout is rejected with
      // VersionException before any field is read.
      if (version < VERSION_0 || version > VERSION_3) {
        throw new VersionException(this, version);
      }

      enabled = br.ReadBoolean();
      port = br.ReadUInt16();
      timeout = br.ReadUInt16();
      versionCode = (SnmpVersionTypes)br.ReadByte();

      // The credential block exists in the stream only for SNMPv3. For other versions, authMethod,
      // userName, the passphrases and privacyMethod keep their previous values.
      if (versionCode == SnmpVersionTypes.V3) {
        authMethod = (AuthenticationMethodTypes)br.ReadByte();

        // Version 0 streams stored the credentials for LegacyDecrypt, and every later version uses
        // Decrypt. The field order is the same in both branches.
        if (version <= VERSION_0) {
          userName = CryptographyCommands.LegacyDecrypt.Invoke(br.ReadString());
          authenticationPassphrase = CryptographyCommands.LegacyDecrypt.Invoke(br.ReadString());
          privacyMethod = (PrivacyMethodTypes)br.ReadByte();
          privacyPassphrase = CryptographyCommands.LegacyDecrypt.Invoke(br.ReadString());
        }
        else {
          userName = CryptographyCommands.Decrypt.Invoke(br.ReadString());
          authenticationPassphrase = CryptographyCommands.Decrypt.Invoke(br.ReadString());
          privacyMethod = (PrivacyMethodTypes)br.ReadByte();
          privacyPassphrase = CryptographyCommands.Decrypt.Invoke(br.ReadString());
        }
      }

      communityGet = br.ReadString();
      communitySet = br.ReadString();
      // EngineId is present only from version 2 and TrapEngineId only from version 3. With an
      // older stream, for example version 1, both fields keep their previous values.
      if (version > VERSION_1) {
        engineId = br.ReadString();
      }
      if (version > VERSION_2) {
        trapEngineId = br.ReadString();
      }
    }

    /// <summary>
    /// Writes the version-3 layout: the version byte, enabled, port, timeout and protocol version
    /// byte. The encrypted SNMPv3 block follows only for V3, then the two community strings and
    /// both engine ids.
    /// </summary>
    public override void SerializeOut(BinaryWriter bw) {
      base.SerializeOut(bw);

      bw.Write(VERSION_3);
      bw.Write(enabled);
      bw.Write(port);
      bw.Write(timeout);
      bw.Write((byte)Version);

      // This gate must match the versionCode test in SerializeIn, or the reader would consume the
      // credential bytes as community strings.
      if (Version == SnmpVersionTypes.V3) {
        bw.Write((byte)authMethod);
        bw.WriteString(CryptographyCommands.Encrypt.Invoke(userName));
        bw.WriteString(CryptographyCommands.Encrypt.Invoke(authenticationPassphrase));
        bw.Write((byte)privacyMethod);
        bw.WriteString(CryptographyCommands.Encrypt.Invoke(privacyPassphrase));
      }

      bw.WriteString(communityGet);
      bw.WriteString(communitySet);
      bw.WriteString(engineId);
      bw.WriteString(trapEngineId);
    }

    /// <summary>
    /// Returns a localized error message for a property name, or null when the value is valid or
    /// the name has no rule.
    /// </summary>
    public override string this[string columnName] {
      get {
        if (columnName == "AuthPswd") {
          return ValidateAuthPswd();
        }
        else if (columnName == "PrivacyPswd") {
          return ValidatePrivacyPswd();
        }
        else if (columnName == "CommunityGet") {
          return ValidateCommunityGet();
        }
        else if (columnName == "CommunitySet") {
          return ValidateCommunitySet();
        }
        return null;
      }
    }

    /// <summary>
    /// A user name is required only when the model is enabled, uses SNMPv3 and has an
    /// authentication method other than NONE. In every other state any value passes.
    /// </summary>
    public bool IsUserNameValid() {
      if (enabled && versionCode == SnmpVersionTypes.V3 && authMethod != AuthenticationMethodTypes.NONE && string.IsNullOrEmpty(userName)) {
        return false;
      }
      return true;
    }

    private string ValidateAuthPswd() {
      if (!IsAuthPswdValid()) {
        return Resources.VALIDATION_ERROR_PSWD;
      }
      return null;
    }

    public bool IsAuthPswdValid() {
      if (enabled && versionCode == SnmpVersionTypes.V3 && authMethod != AuthenticationMethodTypes.NONE && string.IsNullOrEmpty(authenticationPassphrase)) {
        return false;
      }
      return true;
    }

    private string ValidatePrivacyPswd() {
      if (!IsPrivacyPswdValid()) {
        return Resources.VALIDATION_ERROR_PSWD;
      }
      return null;
    }

    /// <summary>
    /// A privacy passphrase is required only when authentication is also active. For example, an
    /// enabled V3 model with authentication NONE and a privacy method set still passes with an
    /// empty passphrase.
    /// </summary>
    public bool IsPrivacyPswdValid() {
      if (enabled && versionCode == SnmpVersionTypes.V3 && authMethod != AuthenticationMethodTypes.NONE && privacyMethod != PrivacyMethodTypes.NONE && string.IsNullOrEmpty(privacyPassphrase)) {
        return false;
      }
      return true;
    }

    private string ValidateCommunityGet() {
      if (!IsCommunityGetValid()) {
        return Resources.VALIDATION_ERROR_VALUE;
      }
      return null;
    }

    /// <summary>
    /// Community strings are required whenever the model is enabled, whatever the SNMP version.
    /// </summary>
    public bool IsCommunityGetValid() {
      if (enabled && string.IsNullOrEmpty(communityGet)) {
        return false;
      }
      return true;
    }

    private string ValidateCommunitySet() {
      if (!IsCommunitySetValid()) {
        return Resources.VALIDATION_ERROR_VALUE;
      }
      return null;
    }

    public bool IsCommunitySetValid() {
      if (enabled && string.IsNullOrEmpty(communitySet)) {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Compares every SNMP field, including passphrases, by value. Base-class state is not part of
    /// the comparison.
    /// </summary>
    public override bool Equals(object obj) {
      SnmpClientModel m = obj as SnmpClientModel;
      return m != null
      && enabled == m.enabled
      && port == m.port
      && timeout == m.timeout
      && versionCode == m.versionCode
      && authMethod == m.authMethod
      && userName == m.userName
      && authenticationPassphrase == m.authenticationPassphrase
      && privacyMethod == m.privacyMethod
      && privacyPassphrase == m.privacyPassphrase
      && communityGet == m.communityGet
      && communitySet == m.communitySet
      && engineId == m.engineId
      && trapEngineId == m.trapEngineId;
    }
    public override int GetHashCode() {
      return base.GetHashCode();
    }
    #endregion
  }

  #endregion

  #region I18N

  /// <summary>
  /// Helpers that map between I18NTypes and display names or the current culture.
  /// </summary>
  public static class I18NTypesExtensions {
    /// <summary>
    /// Tags a name with a non-English locale. For example, "Server" with de gives "Server (de)",
    /// while en returns the name unchanged.
    /// </summary>
    public static string GenerateName(this I18NTypes locale, string name) {
      if (locale == I18NTypes.en) {
        return name;
      }
      return string.Format("{0} ({1})", name, locale);
    }

    /// <summary>
    /// Maps the two-letter language of the current culture to a supported locale. Any language not
    /// listed, such as "ja", falls back to en.
    /// </summary>
    public static I18NTypes GetCurrentType() {
      string language = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
      switch (language) {
        case "en":
          return I18NTypes.en;
        case "de":
          return I18NTypes.de;
        case "fr":
          return I18NTypes.fr;
        case "it":
          return I18NTypes.it;
        case "es":
          return I18NTypes.es;
        default:
          return I18NTypes.en;
      }
    }
  }

  #endregion

  #region IpcServerModel

  /// <summary>
  /// Connection profile for a server. Host, port, TLS and Azure relay settings live in a wrapped
  /// ServerConfiguration, while login credentials, login flags and theme are held in this class.
  /// </summary>
  public class IpcServerModel : BasePkNameModel {
    #region Members

    /// <summary>
    /// Holds the Host, Port, Encrypt, Certificate and Azure properties. Those properties forward
    /// straight to this object and hold no copies of their own.
    /// </summary>
    private XPlatformShared.Configuration.ServerConfiguration serverConfiguration;
    private string user;
    private string pswd;
    private string domain;
    private bool rememberPassword;
    private bool autoLogin;
    private ThemeTypes theme;

    private const byte VERSION_0 = 0x00;
    private const byte VERSION_1 = 0x01;
    private const byte VERSION_2 = 0x02;
    private const byte VERSION_3 = 0x03;

    #endregion

    #region Constructors

    /// <summary>
    /// Returns the wrapped instance itself, so changes made through it take effect here but never
    /// raise isDirty.
    /// </summary>
    public XPlatformShared.Configuration.ServerConfiguration InternalModel => serverConfiguration;

    /// <summary>
    /// The configuration is created before the setters and Iniialize run, because they depend on
    /// it. RememberPswd and AutoLogin start true and mark the new instance dirty.
    /// </summary>
    public IpcServerModel() {
      serverConfiguration = new XPlatformShared.Configuration.ServerConfiguration();
      RememberPswd = true;
      AutoLogin = true;
      Iniialize();
    }

    /// <summary>
    /// Wraps the caller's configuration without copying it, so both sides share one object, and
    /// Iniialize overwrites its timeout and certificate flags.
    /// </summary>
    public IpcServerModel(XPlatformShared.Configuration.ServerConfiguration serverConfiguration) {
      this.serverConfiguration = serverConfiguration;
      RememberPswd = true;
      AutoLogin = true;
      Iniialize();
    }

    /// <summary>
    /// Iniialize runs after the base constructor and dereferences serverConfiguration, so the base
    /// construction must already have set that field.
    /// </summary>
    public IpcServerModel(BinaryReader br) : base(br) {
      Iniialize();
    }

    /// <summary>
    /// Builds a fresh ServerConfiguration instead of sharing the source's. Host, port, TLS enabled
    /// and certificate are copied, along with each Azure setting, so later edits to either model do
    /// not affect the other.
    /// </summary>
    public override void Copy(BaseModel baseModel) {
      base.Copy(baseModel);

      IpcServerModel ipcServerModel = baseModel as IpcServerModel;

      if (ipcServerModel != null) {
        serverConfiguration = new XPlatformShared.Configuration.ServerConfiguration {
          Host = ipcServerModel.Host,
          Port = ipcServerModel.Port,
        };
        serverConfiguration.TlsConfiguration.Enabled = ipcServerModel.Encrypt;
        serverConfiguration.TlsConfiguration.Certificate = ipcServerModel.Certificate;
        // A new AzureConfiguration object is assigned, so the copy never shares relay settings
        // with the source model.
        serverConfiguration.AzureConfiguration = new XPlatformShared.Configuration.AzureConfiguration();
        serverConfiguration.AzureConfiguration.Enabled = ipcServerModel.serverConfiguration.AzureConfiguration.Enabled;
        serverConfiguration.AzureConfiguration.RelayNamespace = ipcServerModel.serverConfiguration.AzureConfiguration.RelayNamespace;
        serverConfiguration.AzureConfiguration.ConnectionName = ipcServerModel.serverConfiguration.AzureConfiguration.ConnectionName;
        serverConfiguration.AzureConfiguration.KeyName = ipcServerModel.serverConfiguration.AzureConfiguration.KeyName;
        serverConfiguration.AzureConfiguration.Key = ipcServerModel.serverConfiguration.AzureConfiguration.Key;
        user = ipcServerModel.user;
        pswd = ipcServerModel.pswd;
        domain = ipcServerModel.domain;
        rememberPassword = ipcServerModel.rememberPassword;
        autoLogin = ipcServerModel.autoLogin;
      }
    }

    /// <summary>
    /// Applies fixed connection settings: a receive timeout of 30, certificate-chain errors
    /// rejected and self-signed certificates allowed.
    /// </summary>
    private void Iniialize() {
      serverConfiguration.ReceiveTimeout = 30;
      serverConfiguration.TlsConfiguration.AllowCertificateChainErrors = false;
      serverConfiguration.TlsConfiguration.AllowSelfSignedCertificate = true;
    }

    #endregion

    #region Properties

    /// <summary>
    /// The forwarding properties compare against the wrapped configuration and raise isDirty only
    /// on a real change, in the same way as the plain fields.
    /// </summary>
    public string Host {
      get {
        return serverConfiguration.Host;
      }
      set {
        if (serverConfiguration.Host != value) {
          serverConfiguration.Host = value;
          isDirty = true;
        }
      }
    }

    public ushort Port {
      get {
        return serverConfiguration.Port;
      }
      set {
        if (serverConfiguration.Port != value) {
          serverConfiguration.Port = value;
          isDirty = true;
        }
      }
    }

    public bool Encrypt {
      get {
        return serverConfiguration.TlsConfiguration.Enabled;
      }
      set {
        if (serverConfiguration.TlsConfiguration.Enabled != value) {
          serverConfiguration.TlsConfiguration.Enabled = value;
          isDirty = true;
        }
      }
    }

    public string Certificate {
      get {
        return serverConfiguration.TlsConfiguration.Certificate;
      }
      set {
        if (serverConfiguration.TlsConfiguration.Certificate != value) {
          serverConfiguration.TlsConfiguration.Certificate = value;
          isDirty = true;
        }
      }
    }

    /// <summary>
    /// When true, direct Host and Port become optional in validation, and relay namespace,
    /// connection name, key name and key become required.
    /// </summary>
    public bool AzureEnabled {
      get => serverConfiguration.AzureConfiguration.Enabled;
      set {
        if (serverConfiguration.AzureConfiguration.Enabled != value) {
          serverConfiguration.AzureConfiguration.Enabled = value;
          isDirty = true;
        }
      }
    }

    public string RelayNamespace {
      get => serverConfiguration.AzureConfiguration.RelayNamespace;
      set {
        if (serverConfiguration.AzureConfiguration.RelayNamespace != value) {
          serverConfiguration.AzureConfiguration.RelayNamespace = value;
          isDirty = true;
        }
      }
    }

    public string ConnectionName {
      get => serverConfiguration.AzureConfiguration.ConnectionName;
      set {
        if (serverConfiguration.AzureConfiguration.ConnectionName != value) {
          serverConfiguration.AzureConfiguration.ConnectionName = value;
          isDirty = true;
        }
      }
    }

    public string KeyName {
      get => serverConfiguration.AzureConfiguration.KeyName;
      set {
        if (serverConfiguration.AzureConfiguration.KeyName != value) {
          serverConfiguration.AzureConfiguration.KeyName = value;
          isDirty = true;
        }
      }
    }

    public string Key {
      get => serverConfiguration.AzureConfiguration.Key;
      set {
        if (serverConfiguration.AzureConfiguration.Key != value) {
          serverConfiguration.AzureConfiguration.Key = value;
          isDirty = true;
        }
      }
    }

    public string User {
      get {
        return user;
      }
      set {
        if (user != value) {
          user = value;
          isDirty = true;
        }
      }
    }

    public string Pswd {
      get {
        return pswd;
      }
      set {
        if (pswd != value) {
          pswd = value;
          isDirty = true;
        }
      }
    }

    public string Domain {
      get {
        return domain;
      }
      set {
        if (domain != value) {
          domain = value;
          isDirty = true;
        }
      }
    }

    public bool RememberPswd {
      get {
        return rememberPassword;
      }
      set {
        if (rememberPassword != value) {
          rememberPassword = value;
          isDirty = true;
        }
      }
    }

    public bool AutoLogin {
      get {
        return autoLogin;
      }
      set {
        if (autoLogin != value) {
          autoLogin = value;
          isDirty = true;
        }
      }
    }

    /// <summary>
    /// Falls back to the operating-system account name when no user is stored. An empty string
    /// counts as absent.
    /// </summary>
    private string DisplayUser {
      get {
        if (string.IsNullOrEmpty(user)) {
          return Environment.UserName;
        }
        return user;
      }
    }

    public ThemeTypes Theme {
      get { return theme; }
      set {
        if (theme != value) {
          theme = value;
          isDirty = true;
        }
      }
    }

    /// <summary>
    /// Displays the host, which may be null or empty for an unconfigured or relay-only profile.
    /// </summary>
    public override string ToString() {
      return Host;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Resets a profile for a new server with port 21843 and empty credentials and certificate.
    /// AutoLogin, Theme and the Azure settings are left as they were.
    /// </summary>
    public void SetDefaultValues(string name, string host, string domain) {
      Name = name;
      Host = host;
      Port = 21843;
      User = string.Empty;
      Pswd = string.Empty;
      Domain = domain;

      Encrypt = false;
      Certificate = string.Empty;
      RememberPswd = false;
    }

    /// <summary>
    /// Reads the fields in the same order SerializeOut writes them, accepting versions 0 through 3.
    /// Older streams get their missing fields filled in below.
    /// </summary>
    public override void SerializeIn(BinaryReader br) {
      base.SerializeIn(br);

      int version = br.ReadByte();

      if (version < VERSION_0 || version > VERSION_3) {
        throw new VersionException(this, version);
      }
      // Replaces the configuration with a fresh one. This relies on the ServerConfiguration
      // constructor providing TlsConfiguration and AzureConfiguration objects, and drops any
      // values Iniialize set on the previous instance.
      serverConfiguration = new XPlatformShared.Configuration.ServerConfiguration {
        Host = br.ReadString(),
        Port = br.ReadUInt16(),
      };
      serverConfiguration.TlsConfiguration.Enabled = br.ReadBoolean();
      serverConfiguration.TlsConfiguration.Certificate = br.ReadString();
      serverConfiguration.AzureConfiguration.Enabled = br.ReadBoolean();
      serverConfiguration.AzureConfiguration.RelayNamespace = br.ReadString();
      serverConfiguration.AzureConfiguration.ConnectionName = br.ReadString();
      serverConfiguration.AzureConfiguration.KeyName = br.ReadString();
      serverConfiguration.AzureConfiguration.Key = br.ReadString();
      // Version 0 stored the user and password for LegacyDecrypt, and every later version uses
      // Decrypt.
      if (version > VERSION_0) {
        user = CryptographyCommands.Decrypt.Invoke(br.ReadString());
        pswd = CryptographyCommands.Decrypt.Invoke(br.ReadString());
      }
      else {
        user = CryptographyCommands.LegacyDecrypt.Invoke(br.ReadString());
        pswd = CryptographyCommands.LegacyDecrypt.Invoke(br.ReadString());
      }
      domain = br.ReadString();
      rememberPassword = br.ReadBoolean();
      if (version > VERSION_1) {
        theme = (ThemeTypes)br.ReadByte();
      }
      // Streams older than version 3 have no autoLogin byte, so it inherits rememberPassword. For
      // example, a version 2 stream with rememberPassword false yields autoLogin false. A theme
      // byte exists only from version 2, otherwise theme keeps its previous value.
      if (version > VERSION_2) {
        autoLogin = br.ReadBoolean();
      }
      else {
        autoLogin = rememberPassword;
      }
    }

    /// <summary>
    /// Always writes the version-3 layout. The user and password are encrypted, while the Azure key
    /// and the other strings are written as they are.
    /// </summary>
    public override void SerializeOut(BinaryWriter bw) {
      base.SerializeOut(bw);

      bw.Write(VERSION_3);
      bw.WriteString(Host);
      bw.Write(Port);
      bw.Write(Encrypt);
      bw.WriteString(Certificate);
      bw.Write(AzureEnabled);
      bw.WriteString(RelayNamespace);
      bw.WriteString(ConnectionName);
      bw.WriteString(KeyName);
      bw.WriteString(Key);
      bw.WriteString(CryptographyCommands.Encrypt.Invoke(user));
      bw.WriteString(CryptographyCommands.Encrypt.Invoke(pswd));
      bw.WriteString(domain);
      bw.Write(rememberPassword);
      bw.Write((byte)theme);
      bw.Write(autoLogin);
    }

    /// <summary>
    /// Maps a property name to its error message, or to null when the value is valid or the name
    /// has no rule.
    /// </summary>
    public override string this[string columnName] {
      get {
        if (columnName == "Name") {
          return ValidateName();
        }
        else if (columnName == "Host") {
          return ValidateHost();
        }
        else if (columnName == "Port") {
          return ValidatePort();
        }
        else if (columnName == "User") {
          return ValidateUser();
        }
        else if (columnName == "Pswd") {
          return ValidatePswd();
        }
        else if (columnName == "Certificate") {
          return ValidateCertificate();
        }
        else if (columnName == "RelayNamespace") {
          return ValidateRelayNamespace();
        }
        else if (columnName == "ConnectionName") {
          return ValidateConnectionName();
        }
        else if (columnName == "KeyName") {
          return ValidateKeyName();
        }
        else if (columnName == "Key") {
          return ValidatKey();
        }
        return null;
      }
    }

    public string ValidateName() {
      if (!IsNameValid()) {
        return Resources.VALIDATION_ERROR_NAME;
      }
      return null;
    }

    /// <summary>
    /// Checks the fields in a fixed order and throws ArgumentException with the message for the
    /// first failure. Name is not checked here.
    /// </summary>
    public void Validate() {
      if (!IsHostValid()) {
        throw new ArgumentException(ValidateHost());
      }
      if (!IsPortValid()) {
        throw new ArgumentException(ValidatePort());
      }
      if (!IsUserValid()) {
        throw new ArgumentException(ValidateUser());
      }
      if (!IsPswdValid()) {
        throw new ArgumentException(ValidatePswd());
      }
      if (!IsCertificateValid()) {
        throw new ArgumentException(ValidateCertificate());
      }
      if (!IsRelayNamespaceValid()) {
        throw new ArgumentException(ValidateRelayNamespace());
      }
      if (!IsConnectionNameValid()) {
        throw new ArgumentException(ValidateConnectionName());
      }
      if (!IsKeyNameValid()) {
        throw new ArgumentException(ValidateKeyName());
      }
      if (!IsKeyValid()) {
        throw new ArgumentException(ValidatKey());
      }
    }

    /// <summary>
    /// A host is required only for a direct connection. With AzureEnabled, any value, including
    /// empty, passes.
    /// </summary>
    public bool IsHostValid() {
      if (!AzureEnabled && string.IsNullOrEmpty(Host)) {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Port is a ushort, so the only failing value is 0, and only when Azure is disabled.
    /// </summary>
    public bool IsPortValid() {
      if (!AzureEnabled && Port <= 0) {
        return false;
      }
      return true;
    }

    public bool IsUserValid() {
      if (string.IsNullOrEmpty(user)) {
        return false;
      }
      return true;
    }

    public bool IsPswdValid() {
      if (string.IsNullOrEmpty(pswd)) {
        return false;
      }
      return true;
    }

    public string ValidateHost() {
      if (!IsHostValid()) {
        return Resources.VALIDATION_ERROR_SERVER;
      }
      return null;

    }

    public string ValidatePort() {
      if (!IsPortValid()) {
        return Resources.VALIDATION_ERROR_USHORT;
      }
      return null;
    }

    public string ValidateUser() {
      if (!IsUserValid()) {
        return Resources.VALIDATION_ERROR_USERNAME;
      }
      return null;
    }

    public string ValidatePswd() {
      if (!IsPswdValid()) {
        return Resources.VALIDATION_ERROR_PSWD;
      }
      return null;
    }

    public string ValidateCertificate() {
      return null;
    }

    /// <summary>
    /// A certificate is required only for a direct connection with Encrypt on. Azure mode skips the
    /// check entirely.
    /// </summary>
    public bool IsCertificateValid() {
      if (!AzureEnabled && Encrypt && string.IsNullOrEmpty(Certificate)) {
        return false;
      }
      return true;
    }

    /// <summary>
    /// The four relay checks apply only with AzureEnabled, and any empty or null value fails.
    /// </summary>
    public bool IsRelayNamespaceValid() {
      if (AzureEnabled && string.IsNullOrEmpty(RelayNamespace)) {
        return false;
      }
      return true;
    }

    public bool IsConnectionNameValid() {
      if (AzureEnabled && string.IsNullOrEmpty(ConnectionName)) {
        return false;
      }
      return true;
    }

    public bool IsKeyNameValid() {
      if (AzureEnabled && string.IsNullOrEmpty(KeyName)) {
        return false;
      }
      return true;
    }

    public bool IsKeyValid() {
      if (AzureEnabled && string.IsNullOrEmpty(Key)) {
        return false;
      }
      return true;
    }

    private string ValidateRelayNamespace() {
      if (!IsRelayNamespaceValid()) {
        return Resources.VALIDATION_ERROR_AZURE_RELAY_NAMESPACE;
      }
      return null;
    }
    private string ValidateConnectionName() {
      if (!IsConnectionNameValid()) {
        return Resources.VALIDATION_ERROR_AZURE_CONNECTION_NAME;
      }
      return null;
    }
    private string ValidateKeyName() {
      if (!IsKeyNameValid()) {
        return Resources.VALIDATION_ERROR_AZURE_KEY_NAME;
      }
      return null;
    }
    private string ValidatKey() {
      if (!IsKeyValid()) {
        return Resources.VALIDATION_ERROR_AZURE_KEY;
      }
      return null;
    }

    #endregion
  }

  #endregion

  #region LogIndexModel

  /// <summary>
  /// Maps each host name to the distinct log names recorded for it, and stores the index in a
  /// versioned binary form.
  /// </summary>
  public class LogIndexModel : BaseModel {
    private const byte VERSION_0 = 0x00;

    /// <summary>
    /// Public and mutable. The field initializer runs before every constructor body, so the
    /// host-list constructor can add to it straight away.
    /// </summary>
    public Dictionary<string, List<string>> Index = new Dictionary<string, List<string>>();

    public LogIndexModel() { }
    /// <summary>
    /// Stores the caller's dictionary itself, so later changes on either side are seen by both.
    /// </summary>
    public LogIndexModel(Dictionary<string, List<string>> index) {
      Index = index;
    }

    /// <summary>
    /// Adds the log to every non-null host and skips a log that host already has. For example,
    /// hosts ["a", null, "a"] with log "x" produce {"a": ["x"]}.
    /// </summary>
    public LogIndexModel(List<string> hosts, string log) {
      foreach (string host in hosts) {
        if (host != null) {
          List<string> logs;
          if (!Index.ContainsKey(host)) {
            logs = new List<string>();
            Index.Add(host, logs);
          }
          else {
            logs = Index[host];
          }
          if (!logs.Contains(log)) {
            logs.Add(log);
          }
        }
      }
    }

    /// <summary>
    /// Reads version 0 only: a host count, then for each host its name, a log count and that many
    /// log names. Entries are appended to the existing Index.
    /// </summary>
    public override void SerializeIn(BinaryReader br) {
      base.SerializeIn(br);
      byte version = br.ReadByte();
      if (version > VERSION_0) {
        throw new VersionException(this, version);
      }
      int hostCount = br.ReadInt32();
      for (int i = 0; i < hostCount; i++) {
        string host = br.ReadString();
        List<string> logs = new List<string>();
        int logCount = br.ReadInt32();
        for (int j = 0; j < logCount; j++) {
          string log = br.ReadString();
          logs.Add(log);
        }
        // Dictionary.Add throws ArgumentException if the stream repeats a host, or if a host is
        // already in Index before reading.
        Index.Add(host, logs);
      }
    }

    /// <summary>
    /// Writes the version byte, the host count, then each host name, its log count and its log
    /// names, in dictionary enumeration order.
    /// </summary>
    public override void SerializeOut(BinaryWriter bw) {
      base.SerializeOut(bw);
      bw.Write(VERSION_0);
      bw.Write(Index.Count);
      foreach (KeyValuePair<string, List<string>> entry in Index) {
        bw.WriteString(entry.Key);
        bw.Write(entry.Value.Count);
        foreach (string log in entry.Value) {
          bw.Write(log);
        }
      }
    }
  }

  #endregion
}
