/*
 * License levels 0 to 9: Demo first, then Standard, Server and Unlimited in Legacy, current and
 * Upgrade sets.
 */
namespace ServerManager.Lib.Licensing
{
    public enum LicenseLevels
    {
        Demo = 0,

        LegacyStandard = 1,
        LegacyServer = 2,
        LegacyUnlimited = 3,

        Standard = 4,
        Server = 5,
        Unlimited = 6,

        UpgradeStandard = 7,
        UpgradeServer = 8,
        UpgradeUnlimited = 9
    }
}
