using System;

namespace ServerManager.Lib.Dat
{
    /// <summary>
    /// A store whose subclass keeps its own file open and reads and writes the record in place
    /// (state files), using the header helpers of BaseDat.
    /// </summary>
    public abstract class BaseHeaderDat : BaseDat
    {
        protected BaseHeaderDat()
        {
        }
    }
}
