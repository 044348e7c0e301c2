/*
 * Hands out 16-bit ids from one counter shared by all callers, locked so concurrent reads each
 * advance it.
 */
namespace ServerManager.Lib.Ipc
{
	public static class CommandId
	{
        private static ushort nextId = 0;
        private static object synchObject = new object();

        public static ushort NextId
        {
            get
            {
                lock (synchObject)
                {
                    // 65535 wraps to 0 instead of overflowing, so the first id is 1 and 0 only
                    // appears after a wrap.
                    if (nextId == ushort.MaxValue)
                        nextId = 0;
                    else
                        nextId++;

                    return nextId;
                }
            }
        }
	}
}
