/*
 * Wraps one hash check result for display, exposing the entry's database, table, log type and
 * status text. It also maps the hash status to a row style name: ok rows get the info style and
 * every other status gets the critical style.
 */
using XPlatformUILib;

namespace ServerManagerLibrary
{
    public class HashCheckEntryViewModel : BaseEntryViewModel<HashCheckEntry>
    {
        public HashCheckEntryViewModel(IBaseLogEntryCollectionDetailViewModel parentVM, HashCheckEntry model)
            : base(parentVM, model)
        {
        }

        public string Database
        {
            get { return Model.Database; }
        }

        public string Table
        {
            get { return Model.Table; }
        }

        public string LogType
        {
            get { return Model.LogTypeString; }
        }

        public HashStatusTypes HashStatus
        {
            get { return Model.HashStatus; }
        }

        public string ImageStyle
        {
            get
            {
                // Any status other than ok falls to the critical style.
                switch(HashStatus)
                {
                    case HashStatusTypes.ok:
                        return "RowLevelInfoStyle";
                        
                    default:
                        return "RowLevelCriticalStyle";
                }
            }
        }

        public string Status
        {
            get { return Model.Status; }
        }
    }
}
