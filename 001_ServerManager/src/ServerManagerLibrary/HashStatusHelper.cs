/*
 * Turns a hash status into its display text from the Resources strings. Each of ok, one, two and
 * three has its own string.
 */
namespace ServerManagerLibrary
{
    public static class HashStatusHelper
    {
        public static string GetDescription(HashStatusTypes type)
        {
            switch (type)
            {
                case HashStatusTypes.ok:
                    return Resources.OK;
                case HashStatusTypes.one:
                    return Resources.ERROR_HASH_CHECK_ONE;
                case HashStatusTypes.two:
                    return Resources.ERROR_HASH_CHECK_TWO;
                case HashStatusTypes.three:
                    return Resources.ERROR_HASH_CHECK_THREE;
                // Any other value gives null, which HashCheckEntry.Status passes on unchanged.
                default:
                    return null;
            }
        }
    }
}
