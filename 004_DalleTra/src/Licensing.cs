/*
 * Reads signed license XML from disk or from the license server, parses it with
 * XSigClient.GetLicense, and writes the server's XML back to the license file. Existing files are
 * checked locally against the machine's MAC list and then re-registered through
 * LicenseWebApiClient, and accepted licenses pass CheckBuildDate. Server errors arrive as
 * exception messages: Errors.StringToEnum turns recognized ones into IxteRoException codes, and
 * unrecognized ones are rethrown or, during verification, tolerated. Each operation opens and
 * disposes its own client.
 */
#region Using Directives

using ZalroTro;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

#endregion

namespace DalleTra
{
    public static class Licensing
    {
        #region Verify

        /// <summary>
        /// Runs the local checks synchronously and returns the file's license at once. The server
        /// round trip runs on a background task whose result reaches the caller only through
        /// OnLicenseVerified. An unparsable file returns null and starts no task.
        /// </summary>
        public static ITALicense Verify(FileInfo fi, string host, string localIp, List<string> macs, Func<Tuple< FileInfo, ITALicense, Exception>, Task> OnLicenseVerified)
        {
            string xml = FileToString(fi.FullName);
            ITALicense license = XSigClient.GetLicense(xml);
            
            if (license == null)
                return null;

            license.FileName = fi.FullName;

            // The license's MAC must be one of this machine's MACs and must also have a
            // registration entry inside the license, and either failure throws before the server
            // is contacted.
            if (!Utils.MacListContains(macs, license.Mac))
                throw new IxteRoException(Err.InvalidMacAddress,
                    string.Format(Errors.EnumToString(Err.InvalidMacAddress), license.Mac), license);

            if (license.GetRegistrationItem(license.Mac) == null)
                throw new IxteRoException(Err.InvalidMacAddress,
                    string.Format(Errors.EnumToString(Err.InvalidMacAddress), license.Mac), license);

            // The task is not observed, so the callback is the only channel for its outcome.
            Task.Run(() =>
            {
                Verify(fi, host, localIp, license, OnLicenseVerified);
            });
            return license;
        }

        /// <summary>
        /// Re-registers with verify set to true, and on success replaces the file with the server's
        /// XML and reports the new license with a null exception.
        /// </summary>
        private static void Verify(FileInfo fi, string host, string localIp, ITALicense license, Func<Tuple< FileInfo, ITALicense, Exception>, Task> OnLicenseVerified)
        {

            try
            {
                using (LicenseWebApiClient client = new LicenseWebApiClient())
                {
                    string xml = client.Register(license.Customer.Email, license.SerialNumber, license.Mac, host, localIp, true);

                    license = XSigClient.GetLicense(xml);

                    if (license == null)
                        throw new IxteRoException(Err.InvalidSerialNumber);

                    // The build date is checked before the file is written, so an expired reply
                    // never replaces the existing file.
                    CheckBuildDate(license);

                    license.FileName = fi.FullName;
                    StringToFile(xml, fi.FullName);
                    OnLicenseVerified(new Tuple<FileInfo, ITALicense, Exception>(fi, license, null));
                }
            }
            catch (HttpRequestException)
            {
                // if cannot connect to licensing server, only check build date
                try
                {
                    // Register threw before the reassignment, so license here is still the copy
                    // parsed from the file.
                    CheckBuildDate(license);
                    OnLicenseVerified(new Tuple<FileInfo, ITALicense, Exception>(fi, license, null));
                }
                catch (Exception ex2)
                {
                    OnLicenseVerified(new Tuple<FileInfo, ITALicense, Exception>(fi, license, ex2));
                }

            }
            catch (Exception ex)
            {
                // A message that Errors.StringToEnum maps to Err.None is handled like the offline
                // case, and a recognized code goes to the callback with the original exception.
                Err errCode = Errors.StringToEnum(ex.Message);
                if (errCode == Err.None)
                {
                    try
                    {
                        CheckBuildDate(license);
                        OnLicenseVerified(new Tuple<FileInfo, ITALicense, Exception>(fi, license, null));
                    }
                    catch (Exception ex2)
                    {
                        OnLicenseVerified(new Tuple<FileInfo, ITALicense, Exception>(fi, license, ex2));
                    }
                }
                else
                    OnLicenseVerified(new Tuple<FileInfo, ITALicense, Exception>(fi, license, ex));
            }
        }

        /// <summary>
        /// Blocking form of the same verification: it returns the refreshed license or throws.
        /// </summary>
        public static ITALicense Verify(FileInfo fi, string host, string localIp, List<string> macs)
        {
            string xml = FileToString(fi.FullName);
            ITALicense license = XSigClient.GetLicense(xml);

            if (license == null)
                return null;

            license.FileName = fi.FullName;

            if (!Utils.MacListContains(macs, license.Mac))
                throw new IxteRoException(Err.InvalidMacAddress, 
                    string.Format(Errors.EnumToString(Err.InvalidMacAddress), license.Mac), license);

            if (license.GetRegistrationItem(license.Mac) == null)
                throw new IxteRoException(Err.InvalidMacAddress,
                    string.Format(Errors.EnumToString(Err.InvalidMacAddress), license.Mac), license);
           
            try
            {
                using (LicenseWebApiClient client = new LicenseWebApiClient())
                {
                    xml = client.Register(license.Customer.Email, license.SerialNumber, license.Mac, host, localIp, true);

                    license = XSigClient.GetLicense(xml);

                    if (license == null)
                        throw new IxteRoException(Err.InvalidSerialNumber);

                    CheckBuildDate(license);

                    license.FileName = fi.FullName;
                    StringToFile(xml, fi.FullName);
                    return license;
                }
            }
            catch (HttpRequestException)
            {
                // if cannot connect to licensing server, only check build date
                CheckBuildDate(license);
                return license;
            }
            catch (Exception ex)
            {
                // Unlike the background form, an unmapped error returns the file's license without
                // a build-date check.
                Err errCode = Errors.StringToEnum(ex.Message);
                if (errCode == Err.None)
                {
                    return license;
                }
               
               
                throw new IxteRoException(errCode, ex.Message, license);
             }
        }

        #endregion Verify

        #region RegisterX

        /// <summary>
        /// Fresh registration with verify false. CreateLicenseFromXml saves the reply under
        /// outputPath before CheckBuildDate runs, so the file is already on disk when Expired is
        /// thrown.
        /// </summary>
        public static ITALicense Register(string email, string key, string mac, string host, string localIp, string outputPath)
        {
            try
            {
                using (LicenseWebApiClient client = new LicenseWebApiClient())
                {
                    ITALicense license = CreateLicenseFromXml(client.Register(email, key, mac, host, localIp, false), outputPath);
                    CheckBuildDate(license);
                    return license;
                }
            }
            catch (Exception ex)
            {
                // Messages that Errors.StringToEnum cannot map are rethrown unchanged, and mapped
                // ones become an IxteRoException with that code and the original text.
                Err errCode = Errors.StringToEnum(ex.Message);
                if (errCode == Err.None)
                    throw;

                throw new IxteRoException(errCode, ex.Message);
            }
        }

        public static ITALicense RegisterEx(string email, string key, string mac, string host, string localIp,int nodeCount, string outputPath)
        {
            try
            {
                using (LicenseWebApiClient client = new LicenseWebApiClient())
                {
                    ITALicense license = CreateLicenseFromXml(client.RegisterEx(email, key, mac, host, localIp, nodeCount), outputPath);
                    CheckBuildDate(license);
                    return license;
                }
            }
            catch (Exception ex)
            {
                Err errCode = Errors.StringToEnum(ex.Message);
                if (errCode == Err.None)
                    throw;

                throw new IxteRoException(errCode, ex.Message);
            }
        }

        /// <summary>
        /// Compares the entry assembly file's last write time with the license expiry, not the
        /// current time. An executable written one tick after ExpDate fails with Expired, and one
        /// written at or before ExpDate passes whatever today's date is.
        /// </summary>
        private static void CheckBuildDate(ITALicense license)
        {
            FileInfo fi = new FileInfo(Assembly.GetEntryAssembly().Location);

            if (fi.LastWriteTime.Ticks > license.ExpDate.Ticks)
            {
                throw new IxteRoException(Err.Expired,
                    string.Format(Errors.EnumToString(Err.Expired), license.SerialNumber,
                        fi.LastWriteTime, license.ExpDate), license);
            }
        }

        /// <summary>
        /// Unlike the other registration paths, the offline license gets no build-date check.
        /// </summary>
        public static ITALicense RegisterOffline(string email, string key, string mac, int nodeCount, string outputPath)
        {
            try
            {
                using (LicenseWebApiClient client = new LicenseWebApiClient())
                {
                    return CreateLicenseFromXml(client.RegisterOffline(email, key, mac, nodeCount), outputPath);
                }
            }
            catch (Exception ex)
            {
                Err errCode = Errors.StringToEnum(ex.Message);
                if (errCode == Err.None)
                    throw;
                
                throw new IxteRoException(errCode, ex.Message);
            }
        }



        /// <summary>
        /// A null parse throws InvalidSerialNumber before anything is written.
        /// </summary>
        private static ITALicense CreateLicenseFromXml(string xml, string outputPath)
        {
            ITALicense license = XSigClient.GetLicense(xml);
            if (license == null)
                throw new IxteRoException(Err.InvalidSerialNumber);

            string fileName;
            switch (license.Product)
            {
                case Product.DiskMonitor:
                    fileName = "dm_license.xml";
                    break;
                case Product.InternetServerMonitor:
                    fileName = "ism_license.xml";
                    break;
                case Product.EventLogManager:
                    fileName = "elm_license.xml";
                    break;
                case Product.TextLogMonitor:
                    fileName = "tlm_license.xml";
                    break;
                case Product.SyslogServer:
                    fileName = "slm_license.xml";
                    break;
                default:
                    fileName = "sm_license.xml";
                    break;
            }

            // For outputPath out and SyslogServer this gives out\slm_license.xml, and StringToFile
            // overwrites any existing file of that name.
            license.FileName = $@"{outputPath}\{fileName}";

            StringToFile(xml, license.FileName);
            return license;
        }

        /// <summary>
        /// Registers with the credentials given rather than those in the old file, and overwrites
        /// fi only after the build-date check passes.
        /// </summary>
        public static ITALicense UpgradeLegacyLicenseFile(FileInfo fi, string email, string key, string mac, string host, string localIp)
        {
            try
            {
                using (LicenseWebApiClient client = new LicenseWebApiClient())
                {
                    string xml = client.Register(email, key, mac, host, localIp, false);
                    ITALicense license = XSigClient.GetLicense(xml);
                    
                    if (license == null)
                        throw new IxteRoException(Err.InvalidSerialNumber);

                    CheckBuildDate(license);

                    license.FileName = fi.FullName;
                    StringToFile(xml, license.FileName);
                    return license;
                }
            }
            catch (Exception ex)
            {
                Err errCode = Errors.StringToEnum(ex.Message);
                if (errCode == Err.None)
                    throw;

                throw new IxteRoException(errCode, ex.Message);
            }
        }

        #endregion RegisterX

        #region Upgrade

        /// <summary>
        /// Sends the license's current MAC as the source and mac as the target, and saves the
        /// returned license over the same file.
        /// </summary>
        public static ITALicense SetNodeCount(ITALicense license, string mac, int nodeCount)
        {
            try
            {
                // Captured first because license is replaced by the server's copy, which gets its
                // FileName only from this value.
                string licenseFileName = license.FileName;

                using (LicenseWebApiClient client = new LicenseWebApiClient())
                {
                    string xml = client.SetNodeCount(license.Customer.Email, license.SerialNumber, license.Mac, mac, nodeCount);

                    license = XSigClient.GetLicense(xml);
                    if (license == null)
                        throw new IxteRoException(Err.InvalidSerialNumber);

                    CheckBuildDate(license);

                    license.FileName = licenseFileName;
                    StringToFile(xml, license.FileName);
                    return license;
                }
            }
            catch (Exception ex)
            {
                Err errCode = Errors.StringToEnum(ex.Message);
                if (errCode == Err.None)
                    throw;


                throw new IxteRoException(errCode, ex.Message);
            }

        }

        #endregion

        #region UnRegister

        /// <summary>
        /// A non-null reply is the updated license and is saved like SetNodeCount. A null reply
        /// deletes the local file and returns null.
        /// </summary>
        public static ITALicense UnRegister(ITALicense license, string mac)
        {
            try
            {
                string licenseFileName = license.FileName;

                using (LicenseWebApiClient client = new LicenseWebApiClient())
                {
                    string licenseXmlModel = client.UnRegister(license.Customer.Email, license.SerialNumber, license.Mac, mac, true);

                    if (licenseXmlModel != null)
                    {
                        license = XSigClient.GetLicense(licenseXmlModel);
                        if (license == null)
                            throw new IxteRoException(Err.InvalidSerialNumber);

                        CheckBuildDate(license);

                        license.FileName = licenseFileName;
                        StringToFile(licenseXmlModel, license.FileName);
                        return license;
                    }

                    Delete(licenseFileName);
                    return null;
                }
            }
            catch (Exception ex)
            {
                Err errCode = Errors.StringToEnum(ex.Message);
                if (errCode == Err.None)
                    throw;

                throw new IxteRoException(errCode, ex.Message);
            }
        }

        /// <summary>
        /// Does nothing for a null or empty name or a missing file, so deleting twice does not
        /// throw.
        /// </summary>
        private static void Delete(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return;

            if (!File.Exists(fileName))
                return;

            File.Delete(fileName);
        }

        #endregion

        #region Filestream Functions

        /// <summary>
        /// A missing file throws here, and the Verify methods let that propagate.
        /// </summary>
        private static string FileToString(string fileName)
        {
            using (StreamReader sr = File.OpenText(fileName))
            {
                return sr.ReadToEnd();
            }
        }

        /// <summary>
        /// Rejects blank text before File.CreateText truncates the target, so an empty server reply
        /// throws and leaves the existing license file as it was.
        /// </summary>
        private static void StringToFile(string str, string fileName)
        {
            if (string.IsNullOrEmpty(str))
                throw new Exception("Received an empty string response from the server.");

            using (StreamWriter sw = File.CreateText(fileName))
            {
                sw.Write(str);
            }
        }

        #endregion Filestream Functions
    }
}
