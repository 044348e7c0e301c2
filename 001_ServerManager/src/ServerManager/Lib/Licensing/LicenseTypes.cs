/*
 * License kinds stored in a byte; Foobar is 0, the default.
 */
namespace ServerManager.Lib.Licensing
{
    public enum LicenseTypes : byte
    {
        Foobar,

        EvriVio,

        Demo
    }
}
