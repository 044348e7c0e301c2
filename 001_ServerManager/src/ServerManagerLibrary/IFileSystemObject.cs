/*
 * Declares file system operations against a host chosen by uint hostId: directory listing,
 * searching, deletion, directory creation, pattern tests and log tail reading. Tail reads and
 * directory size requests are keyed by a uint subscriptionId instead and return void.
 * EntryReceivedEvent, DatFileLinksUpdatedEvent and DirectorySizeEvent are declared beside them.
 */
using System.Threading.Tasks;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public interface IFileSystemObject
    {
        string ServiceLogFileName { get; }
        /// <summary>
        /// Read, ReadEx and ReadWithFilter form a widening series: ReadEx adds a showFiles flag,
        /// and ReadWithFilter also adds the filterr string.
        /// </summary>
        FileSystemItemModel[] Read(object sender, uint hostId, string path);
        FileSystemItemModel[] ReadEx(object sender, uint hostId, string path, bool showFiles);
        FileSystemItemModel[] ReadWithFilter(object sender, uint hostId, string path, string filterr, bool showFiles);
        FileSystemItemModel[] ReadLogicalDisks(object sender, uint hostId);
        FileSystemItemModel[] ReadTemporaryDirectories(object sender, uint hostId);
        Task Delete(object sender, uint hostId, string path);
        /// <summary>
        /// Search, SearchEx and SearchEx2 widen the same way, first with a showFiles flag and then
        /// with a usePreviousDay flag, and each returns a string array for the given mask.
        /// </summary>
        string[] Search(object sender, uint hostId, string mask);
        string[] SearchEx(object sender, uint hostId, string mask, bool showFiles);
        string[] SearchEx2(object sender, uint hostId, string mask, bool usePreviousDay, bool showFiles);
        Task Test(object sender, uint hostId, string mask, EntryPatternModel model);
        Task TestEx(object sender, uint hostId, string mask, bool usePreviousDay, EntryPatternModel model);
        /// <summary>
        /// Names the host and log as strings, unlike the uint hostId used elsewhere, and adds entry
        /// pattern and filter models, a page size and a tail flag. Its subscriptionId ties it to
        /// ReadSetFilter, ReadCancelTail and the page calls below.
        /// </summary>
        void ReadTail(object sender, uint subscriptionId, string host, string log, EntryPatternModel entryPatternModel, FilterModel filterModel, int pageSize, bool tail);
        void ReadSetFilter(object sender, uint subscriptionId, FilterModel filter);
        void ReadCancelTail(object sender, uint subscriptionId);

        event EntryReceivedEventDelegate EntryReceivedEvent;

        /// <summary>
        /// Each page call takes the subscription id and a page size and returns void.
        /// </summary>
        void GetPage(object sender, uint subscriptionId, int pageSize);
        void GetFirstPage(object sender, uint subscriptionId, int pageSize);
        void GetNextPage(object sender, uint subscriptionId, int pageSize);
        void GetPreviousPage(object sender, uint subscriptionId, int pageSize);
        void GetLastPage(object sender, uint subscriptionId, int pageSize);

        event DatFileLinksUpdatedDelegate DatFileLinksUpdatedEvent;

        /// <summary>
        /// Shares its subscriptionId with ReadCancelDirectorySize and also needs the host id and
        /// path.
        /// </summary>
        void GetDirectorySize(object sender, uint subscriptionId, uint hostId, string path);

        event DirectorySizeDelegate DirectorySizeEvent;

        void ReadCancelDirectorySize(object sender, uint subscriptionId);
        Task<TableModel> GetTopTextLogEntries(object sender, uint hostId, string fileName, bool usePreviousDay, int count, bool unicode);
        string CommonApplicationDataPath { get; }

        Task<FileSystemItemModel> CreateDirectory(object sender, uint hostId, string path, string name);
    }
}
