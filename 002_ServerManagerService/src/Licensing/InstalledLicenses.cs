using System;
using System.Collections.Generic;

using ServerManager.Lib.Licensing;
using ServerManager.Lib.Logging;
using Microsoft.Win32;

namespace ServerManager.Service.Licensing
{
    /// <summary>
    /// Collection of Licenses that have been installed.
    /// </summary>
    public static class InstalledLicenses
    {
        /// <summary>
        /// EVAL_KEY_PATH holds the same identifier under clsid. Keep the two in step.
        /// </summary>
        const string EVAL_KEY = "{09BD2742-9AD6-431A-80F7-84730578336B}";
        const string EVAL_KEY_PATH = @"clsid\{09BD2742-9AD6-431A-80F7-84730578336B}";
        const string KEY_VALUE = "id";

        public static List<License> Items = new List<License>();

        private static void Status(Priority pri, string msg)
        {
            Logger.Log(pri, "Licensing: " + msg);
        }

        /// <summary>
        /// Starts the license evaluation period from the specified date.
        /// </summary>
        /// <param name="installDate">Date of installation.</param>
        private static void StartEvaluation(DateTime installDate)
        {
            // CreateSubKey opens the key if it already exists, so calling this again replaces the
            // stored start date.
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(EVAL_KEY_PATH))
            {
                if (key == null)
                {
                    throw new Exception("Unable to create registry key.");
                }
                // Stored as ticks, a 64-bit value, so reading it back must use the same unit.
                key.SetValue(InstalledLicenses.KEY_VALUE, installDate.Ticks);
            }
        }

        private static void ApplyDemoLicense(DateTime installDate, string mac)
        {
            License license = new License(installDate, mac);
            // Zero days left counts as expired as well, which stops the service from starting on
            // the last boundary day.
            if (license.DaysRemaining <= 0)
            {
                throw new Exception("Demo license expired.  Shutting down...");
            }
            Status(Priority.Information,
                string.Format("Applying demo license.  Product: {0}  Available Hosts: {1}  Expiration Date: {2}",
                license.ProductName, license.MaxInstanceNodeCount, license.DateExpires));
            Items.Add(license);
        }

        public static bool IsDemoExpired
        {
            get
            {
                // Returns true if any demo licence has passed its expiry time. Non-demo licences
                // are never checked.
                foreach (License license in Items)
                {
                    if (license.IsDemo)
                    {
                        if (license.DateExpires.Ticks < DateTime.Now.Ticks)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        public static License GetLicense(string key)
        {
            foreach (License license in Items)
            {
                // The key comparison ignores case.
                if (string.Compare(license.Key, key, true) == 0)
                {
                    return license;
                }
            }
            return null;
        }

        public static License AddLicense(License license, bool overwrite)
        {
            //check if previous demo installation
            foreach (License existingLicense in Items.ToArray())
            {
                //remove previous demo licenses
                if (existingLicense.OrderId <= 0)
                {
                    Items.Remove(existingLicense);
                    continue;
                }

                if (existingLicense.Product == license.Product)
                {
                    // Without overwrite, a licence for the same product is replaced only if it
                    // expires later or has a different node count. Otherwise the existing one is
                    // returned and nothing is added.
                    if (overwrite == false)
                    {
                        if (existingLicense.DateExpires < license.DateExpires)
                        {
                            Status(Priority.Warning,
                                string.Format("Updating license with the latest expiration date.  Removing the previously applied older license...  Previous Key: {0}  New Key: {1} New Expiration Date: {2}",
                                existingLicense.Key, license.Key, license.DateExpires.ToShortDateString()));
                        }
                        else if (existingLicense.MaxNodeCount != license.MaxNodeCount)
                        {
                            Status(Priority.Warning,
                                string.Format("Updating license with the latest maximum node count.  Removing the previously applied older license...  Previous Key: {0}  New Key: {1}  New Node Count: {2}",
                                existingLicense.Key, license.Key, license.MaxNodeCount));
                        }
                        else
                        {
                            return existingLicense;
                        }
                    }
                    // With overwrite set, every licence for the same product is replaced, whatever
                    // its dates or counts.
                    Items.Remove(existingLicense);
                }

            }

            Status(Priority.Information,
                string.Format("Applying...  Product: {0}  Key: {1}  Instance Max Node Count: {2}  Maximum Node Count: {3}  Expiration Date: {4}",
                license.ProductName, license.Key, license.MaxInstanceNodeCount, license.MaxNodeCount, license.DateExpires));
            Items.Add(license);
            return license;
        }

        public static License GetLicense(string key, string mac) 
        {
            foreach (License license in Items)
            {
                if (string.Compare(license.Key, key, true) == 0)
                {
                    // A null or empty mac never matches, even when the key is found.
                    if (string.IsNullOrEmpty(mac) == false)
                    {
                        if (license.GetRegistration(mac) != null)
                        {
                            return license;
                        }
                    }
                }
            }
            return null;
        }
    }
}
