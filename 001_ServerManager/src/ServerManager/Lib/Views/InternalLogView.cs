//--------------------------------------------------------------


namespace ServerManager.Lib.Views
   {
    /// <summary>
    /// Backed by a byte; Ask is 0 and is therefore the default value.
    /// </summary>
    public enum AutoAdvanceOptions : byte
        {
        Ask,
        Advance,
        DoNotAdvance
        }


    /// <summary>
    /// Unnumbered members take the values 0 to 3 in declaration order.
    /// </summary>
    public enum Cmds
        {
        READ,
        READ_STATUS,
        READ_COMPLETE,
        ERROR,
        }
    }
