/*
 * Returns the user's domain plus every non-empty host Domain known to MainViewModel, without
 * duplicates and sorted. The list is rebuilt on every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ServerManagerLibrary
{
    public static class DomainUtil
    {
        public static List<string> Items
        {
            get
            {
                List<string> Items = new List<string>();
                if(!String.IsNullOrEmpty(Environment.UserDomainName)) { 
                    Items.Add(Environment.UserDomainName);
                }
                // The Contains check also skips hosts whose domain equals the user's domain added
                // above.
                foreach(HostModel model in MainViewModel.Instance.HostVMs.GetObjectModels()) {
                    if(!String.IsNullOrEmpty(model.Domain) && !Items.Contains(model.Domain)) {
                        Items.Add(model.Domain);
                    }
                }
                Items.Sort();
                return Items;
            }
        }
    }
}
