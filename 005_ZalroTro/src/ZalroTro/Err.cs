namespace ZalroTro
{
    /// <summary>
    /// Licensing error codes. Errors maps each one to the message the user sees, and
    /// Errors.StringToEnum maps a message that comes back from the licence server to its code;
    /// a message it does not know gives None.
    /// </summary>
    public enum Err
    {
        None,
        InvalidEmail,
        InvalidSerialNumber,
        InvalidEmailSerialNumber,
        InvalidMacAddress,
        LicenseUnPaid,
        LicenseDisabled,
        ServerNotRegistered,
        MaximumNodesAlreadyRegistered,
        MaximumNodeCountExceeded,
        OffLineAccessDenied,
        EvalExpired,
        Expired
    }
}
