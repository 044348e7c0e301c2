/*
 * Picks the allowed page-size list for a paging mode: day counts for Days and entry counts for
 * Entries.
 */
namespace ServerManagerLibrary
{
    public static class LogViewerPageTypesExtensions
    {
        public static int[] AvailableValues(this LogViewerPageTypes type)
        {
            switch (type)
            {
                case LogViewerPageTypes.Days:
                    return LogViewerPageTypeAvailableValues.DaysPerPage;
                case LogViewerPageTypes.Entries:
                    return LogViewerPageTypeAvailableValues.EntriesPerPage;
            }
            // Any other mode gets null, so callers must check the result before using it.
            return null;
        }
    }
}
