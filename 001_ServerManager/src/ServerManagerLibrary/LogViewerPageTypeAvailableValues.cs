/*
 * Lists the page sizes a log viewer may offer, counted in entries or in days.
 */
namespace ServerManagerLibrary
{
    public static class LogViewerPageTypeAvailableValues
    {
        public static readonly int MaxEntriesPerPage = 10000;
        /// <summary>
        /// MaxEntriesPerPage must stay declared above this array, because static initializers run
        /// in textual order.
        /// </summary>
        public static int[] EntriesPerPage { get; } = new int[] { 10, 25, 50, 100, 250, 500, 1000, 2500, 5000, MaxEntriesPerPage };
        public static int[] DaysPerPage { get; } = new int[] { 1, 2, 3, 4, 5, 6, 7, 10, 14, 30, 90, 185, 275, 365 };
    }
}
