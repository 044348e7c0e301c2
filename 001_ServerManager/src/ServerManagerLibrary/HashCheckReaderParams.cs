/*
 * Reader parameters for hash-check logs that add nothing to the base; each constructor hands its
 * arguments, including the optional start date, straight to BaseLogReaderParams.
 */
using System.IO;

namespace ServerManagerLibrary
{
    public class HashCheckReaderParams : BaseLogReaderParams
    {
        public HashCheckReaderParams() { }
        public HashCheckReaderParams(LogReaderStates state, LogViewerPageTypes type, int moveToPage, int daysPerPage, bool? autoAdvance, System.DateTime? startDate = null)
            : base(state, type, moveToPage, daysPerPage, autoAdvance, startDate) { }
        public HashCheckReaderParams(BinaryReader br) : base(br) { }
    }
}
