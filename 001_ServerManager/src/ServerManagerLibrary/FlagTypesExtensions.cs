using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public static class FlagTypesExtensions
    {
        /// <summary>
        /// Gets the XAML style to use to display the row
        /// </summary>
        /// <param name="flag">The flag status</param>
        /// <returns>The XAML style to use to display the row</returns>
        public static string ImageStyle(this FlagTypes flag)
        {
            switch (flag)
            {
                // Error and unknown flags get no style, so the row is shown without a flag image.
                case FlagTypes.Error:
                    return null;

                case FlagTypes.Start:
                    return "FlagStyle";

                case FlagTypes.End:
                    return "FlagCompleteStyle";

                default: return null;
            }
        }
    }
}
