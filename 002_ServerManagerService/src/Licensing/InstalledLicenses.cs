/*
 * Holds the licences in effect for the service in the shared static list Items. Initialize
 * rebuilds that list from the XML files in the licence folder and passes every accepted licence
 * through AddLicense. Each file is verified against this machine's host name, IP address and MAC
 * addresses, and otherwise read as a legacy licence. When nothing is accepted, a trial licence is
 * built from an install date kept in HKEY_CLASSES_ROOT and written on first use. An expired trial
 * throws out of Initialize and leaves the list empty. The GetLicense overloads and IsDemoExpired
 * then read the list.
 */
using System;
using System.Collections.Generic;
using System.IO;

using ServerManager.Lib.IO;
using ServerManager.Lib.Licensing;
using ServerManager.Lib.Net;
using ServerManager.Lib.RegistrationWS;
using ServerManager.Lib.Logging;
using Microsoft.Win32;
using ZalroTro;

namespace ServerManager.Service.Licensing
{
    /// <summary>
    /// Collection of Licenses that have been installed.
    /// </summary>
    public static class InstalledLicenses
    {
        const string EVAL_KEY = "{09BD2742-9AD6-431A-80F7-84730578336B}";
        /// <summary>
        /// Registry location of the install-date value; KEY_VALUE is the name of that value.
        /// </summary>
        const string EVAL_KEY_PATH = @"clsid\{09BD2742-9AD6-431A-80F7-84730578336B}";
        const string KEY_VALUE = "id";

        /// <summary>
        /// Public and mutable: Initialize clears it, and AddLicense both removes from and adds to
        /// it.
        /// </summary>
        public static List<License> Items = new List<License>();

        /// <summary>
        /// Set when the last Initialize found no licence and refused the trial as expired.
        /// </summary>
        private static bool demoExpired;

        /// <summary>
        /// All licensing log messages in this class pass through here with the "Licensing: "
        /// prefix.
        /// </summary>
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
            // CreateSubKey opens the key if it exists or creates it. A null result becomes an
            // exception that propagates out of GetInstallDate and Initialize.
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(EVAL_KEY_PATH))
            {
                if (key == null)
                {
                    throw new Exception("Unable to create registry key.");
                }
                // Stored as DateTime ticks, which GetInstallDate converts back with
                // Convert.ToInt64.
                key.SetValue(InstalledLicenses.KEY_VALUE, installDate.Ticks);
            }
        }

        private static void ApplyDemoLicense(DateTime installDate, string mac)
        {
            // The trial licence is bound to the primary MAC only.
            License license = new License(installDate, mac);
            // Recorded before the throw, so IsDemoExpired reports true even though the expired
            // trial is never added to Items.
            demoExpired = license.DaysRemaining <= 0;
            if (demoExpired)
            {
                throw new Exception("Demo license expired.  Shutting down...");
            }
            Status(Priority.Info,
                string.Format("Applying demo license.  Product: {0}  Available Hosts: {1}  Expiration Date: {2}",
                license.ProductName, license.MaxInstanceNodeCount, license.DateExpires));
            Items.Add(license);
        }

        /// <summary>
        /// Loads the licences in the licence folder: registered licence files are verified for
        /// this machine, the others are read as imported licences of the older products. Without
        /// any licence the trial applies, counted from the date stored at the first start; an
        /// expired trial throws.
        /// </summary>
        public static void Initialize()
        {
            string hostName = string.Empty;
            string ipAddress = string.Empty;
            string mac = string.Empty;
            List<string> macs = new List<string>();
            // Fills the host name, IP address, primary MAC and a list of MACs. The primary MAC is
            // added to the list when missing, so verification always has it to compare against.
            DnsHelper.GetComputerInformation(ref hostName, ref ipAddress, ref mac, macs);
            if (!macs.Contains(mac))
            {
                macs.Add(mac);
            }

            // Resetting both makes Initialize repeatable: a second call starts from an empty list
            // and an unexpired state.
            Items.Clear();
            demoExpired = false;
            DirectoryInfo dirInfo = new DirectoryInfo(FileSystemHelper.LicensePath);
            if (dirInfo.Exists)
            {
                foreach (FileInfo fi in dirInfo.GetFiles("*.xml"))
                {
                    try
                    {
                        // Registered licence files are tried first. A non-null result is accepted,
                        // and the legacy check is skipped for that file.
                        ITALicense license = DalleTra.Licensing.Verify(fi, hostName, ipAddress, macs);
                        if (license != null)
                        {
                            AddLicense(new License(license), false);
                            continue;
                        }
                        // Otherwise the file is checked as a legacy order licence against every
                        // ApplicationName value. A null result drops the file without any log
                        // entry.
                        LegacyLicense legacyLicense = CBXSigClient.GetCustomerOrderLicenseInfo(fi,
                            (ApplicationName[])Enum.GetValues(typeof(ApplicationName)));
                        if (legacyLicense != null)
                        {
                            AddLicense(new License(fi.FullName, legacyLicense), false);
                        }
                    }
                    catch (IxteRoException ex)
                    {
                        // An invalid licence is logged as critical and reported by e-mail, while
                        // any other failure is only logged as a warning. Either way the loop moves
                        // on to the next file.
                        Status(Priority.Critical, string.Format("Invalid license.  File: {0}  Error: {1}", fi.Name, ex.Message));
                        Program.WindowsService.SendInvalidRegistationEmail(ex);
                    }
                    catch (Exception ex)
                    {
                        Status(Priority.Warning, string.Format("Unable to load license.  File: {0}  Error: {1}", fi.Name, ex.Message));
                    }
                }
            }

            // The trial applies only when no file produced a licence. Any licence added through
            // AddLicense afterwards removes it, because its OrderId check drops licences with
            // OrderId <= 0.
            if (Items.Count == 0)
            {
                ApplyDemoLicense(GetInstallDate(), mac);
            }
        }

        /// <summary>
        /// The date the trial started, stored at the first start without a licence.
        /// </summary>
        private static DateTime GetInstallDate()
        {
            // A missing key or value means no trial has started, so the current time is stored and
            // returned. Later calls return that same stored time.
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(EVAL_KEY_PATH))
            {
                object value = key != null ? key.GetValue(KEY_VALUE) : null;
                if (value != null)
                {
                    return new DateTime(Convert.ToInt64(value));
                }
            }
            DateTime installDate = DateTime.Now;
            StartEvaluation(installDate);
            return installDate;
        }

        public static bool IsDemoExpired
        {
            get
            {
                // Returns true if any demo licence has passed its expiry time, or the trial was
                // refused as expired (it is then not among the licences). Non-demo licences are
                // never checked.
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
                return demoExpired;
            }
        }

        /// <summary>
        /// Key match ignores case; the first match is returned, and null means none matched.
        /// </summary>
        public static License GetLicense(string key)
        {
            foreach (License license in Items)
            {
                if (string.Compare(license.Key, key, true) == 0)
                {
                    return license;
                }
            }
            return null;
        }

        /// <summary>
        /// First removes every licence with OrderId &lt;= 0, then resolves a clash with an existing
        /// licence of the same product. With overwrite, the old licence is always replaced. Without
        /// it, the old one is replaced when the new licence expires later or has a different
        /// MaxNodeCount, higher or lower. Otherwise the old one is kept and returned, and the new
        /// one is not added.
        /// </summary>
        public static License AddLicense(License license, bool overwrite)
        {
            //check if previous demo installation
            foreach (License existingLicense in Items.ToArray())
            {
                //remove previous demo licenses
                if (existingLicense.OrderId <= 0)
                {
                    // Removing inside the loop works because the loop walks a copy made by
                    // ToArray.
                    Items.Remove(existingLicense);
                    continue;
                }

                if (existingLicense.Product == license.Product)
                {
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
                            // Example: same product, same expiry date and same node count. Items
                            // is left holding the existing licence, which is returned, so a
                            // duplicate file loaded later changes nothing.
                            return existingLicense;
                        }
                    }
                    // Reached when overwrite is true, or when the new licence expires later or has
                    // another node count. The loop continues, so every same-product licence is
                    // removed.
                    Items.Remove(existingLicense);
                }

            }

            Status(Priority.Info,
                string.Format("Applying...  Product: {0}  Key: {1}  Instance Max Node Count: {2}  Maximum Node Count: {3}  Expiration Date: {4}",
                license.ProductName, license.Key, license.MaxInstanceNodeCount, license.MaxNodeCount, license.DateExpires));
            Items.Add(license);
            return license;
        }

        /// <summary>
        /// Like GetLicense(key), but also requires a non-empty mac that has a registration in the
        /// licence. A null or empty mac always yields null.
        /// </summary>
        public static License GetLicense(string key, string mac) 
        {
            foreach (License license in Items)
            {
                if (string.Compare(license.Key, key, true) == 0)
                {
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
