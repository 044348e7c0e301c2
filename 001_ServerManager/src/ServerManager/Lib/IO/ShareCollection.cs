using System;
using System.Collections;
using System.Collections.Generic;
using System.Management;

namespace ServerManager.Lib.IO
{
    /// <summary>
    /// The shares a computer offers, read from its Win32_Share objects over WMI with the caller's
    /// own (possibly impersonated) credentials. Where WMI cannot be reached (or, under Mono, is not
    /// implemented) GetShares throws.
    /// </summary>
    public class ShareCollection : IEnumerable
    {
        private readonly List<Share> shares = new List<Share>();

        public int Count
        {
            get { return shares.Count; }
        }

        public Share this[int index]
        {
            get { return shares[index]; }
        }

        public IEnumerator GetEnumerator()
        {
            return shares.GetEnumerator();
        }

        public static ShareCollection GetShares(string server)
        {
            ShareCollection collection = new ShareCollection();
            ManagementScope scope = new ManagementScope(String.Format(@"\\{0}\root\cimv2", server));
            scope.Connect();
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope,
                new ObjectQuery("SELECT Name, Path, Type, Description FROM Win32_Share")))
            using (ManagementObjectCollection objects = searcher.Get())
            {
                foreach (ManagementObject mo in objects)
                {
                    // Win32_Share.Type: 0 disk, 1 print queue, 2 device, 3 IPC; the high bit marks
                    // an administrative share. ShareType holds the same values.
                    uint type = Convert.ToUInt32(mo["Type"]);
                    collection.shares.Add(new Share(server,
                        Convert.ToString(mo["Name"]),
                        Convert.ToString(mo["Path"]),
                        (ShareType)unchecked((int)type),
                        Convert.ToString(mo["Description"])));
                }
            }
            return collection;
        }
    }
}
