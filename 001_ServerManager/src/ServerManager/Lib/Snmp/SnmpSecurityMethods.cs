namespace ServerManager.Lib.Snmp
{
    /// <summary>
    /// How SNMPv3 messages are authenticated. Stored as a byte.
    /// </summary>
    public enum AuthenticationMethods : byte
    {
        NONE = 0,
        MD5 = 1,
        SHA1 = 2,
    }

    /// <summary>
    /// How SNMPv3 messages are encrypted. Stored as a byte.
    /// </summary>
    public enum PrivacyMethods : byte
    {
        NONE = 0,
        DES = 1,
        AES = 2,
    }
}
