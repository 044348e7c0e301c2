/*
 * Holds up to four host names for one table row; ToString joins all four slots with commas, so
 * empty slots leave blank entries.
 */
namespace ServerManagerLibrary
{
    public class HostsTableRowViewModel : BaseViewModel
    {
        public string Host1 { get; set; }
        public string Host2 { get; set; }
        public string Host3 { get; set; }
        public string Host4 { get; set; }

        public override string ToString()
        {
            return Host1 + ", " + Host2 + ", " + Host3 + ", " + Host4;
        }
    }
}
