/*
 * Base list item that wraps a log entry, gives a one-line preview of its message and sorts by
 * entry Id.
 */
using System;
using ServerManager.Lib.Logs.Entries;

namespace ServerManager.Lib.Views
{
  public abstract class BaseMyListItem : IComparable
  {
    protected BaseEntry entry;
    public Boolean Mark;

    public BaseMyListItem(BaseEntry entry)
    {
      this.entry = entry;
    }

    protected BaseMyListItem() { }

    public BaseEntry Entry {
      get {
        return entry;
      }
    }

    public String MessagePreview
    {
      get {
        String val = entry.Message;
        // CRLF is replaced first so a Windows line break becomes two spaces, not four: "a\r\nb"
        // yields "a  b".
        if (val.Contains("\r\n")) val = val.Replace("\r\n", "  ");
        if (val.Contains("\r")) val = val.Replace("\r", "  ");
        if (val.Contains("\n")) val = val.Replace("\n", "  ");
        if (val.Contains("\t")) val = val.Replace("\t", "    ");
        return val.Trim();
      }
    }

    public virtual int CompareTo( object obj )
    {
      BaseMyListItem cfg = obj as BaseMyListItem;
      if (ReferenceEquals(this, cfg)) return 0;

      // Sorts ascending by Id: ids 5 and 8 give -3, so 5 comes first.
      return entry.Id - cfg.Entry.Id;
    }

    public override String ToString()
    {
      return entry.ToString();
    }
  }
}
