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

        public static SYRERIXLicense Verify(FileInfo fi, string host, string localIp, List<string> macs, Func<Tuple< FileInfo, SYRERIXLicense, Exception>, Task> OnLicenseVerified)
        {
            string xml = FileToString(fi.FullName);
            SYRERIXLicense license = XSigClient.GetLicense(xml);
            
            if (license == null)
                return null;

            license.FileName = fi.FullName;

            if (!Utils.MacListContains(macs, license.Mac))
                throw new IxteRoException(Err.LicenseInvalidMachine,
                    string.Format(Errors.EnumToString(Err.LicenseInvalidMachine), license.Mac), license);

            if (license.GetRegistrationItem(license.Mac) == null)
                throw new IxteRoException(Err.LicenseInvalidMachine,
                    string.Format(Errors.EnumToString(Err.LicenseInvalidMachine), license.Mac), license);

            Task.Run(() =>
            {
                Verify(fi, host, localIp, license, OnLicenseVerified);
            });
            return license;
        }

        private static void Verify(FileInfo fi, string host, string localIp, SYRERIXLicense license, Func<Tuple< FileInfo, SYRERIXLicense, Exception>, Task> OnLicenseVerified)
        {

            try
            {
                using (LicenseWebApiClient client = new LicenseWebApiClient())
                {
                    string xml = client.Register(license.Customer.Email, license.SerialNumber, license.Mac, host, localIp, true);

                    license = XSigClient.GetLicense(xml);

                    if (license == null)
                        throw new IxteRoException(Err.LicenseVerificationFailed);

                    CheckBuildDate(license);

                    license.FileName = fi.FullName;
                    StringToFile(xml, fi.FullName);
                    OnLicenseVerified(new Tuple<FileInfo, SYRERIXLicense, Exception>(fi, license, null));
                }
            }
            catch (HttpRequestException)
            {
                // if cannot connect to licensing server, only check build date
                try
                {
                    CheckBuildDate(license);
                    OnLicenseVerified(new Tuple<FileInfo, SYRERIXLicense, Exception>(fi, license, null));
                }
                catch (Exception ex2)
                {
                    OnLicenseVerified(new Tuple<FileInfo, SYRERIXLicense, Exception>(fi, license, ex2));
                }

            }
            catch (Exception ex)
            {
                Err errCode = Errors.StringToEnum(ex.Message);
                if (errCode == Err.OtherError)
                {
                    try
                    {
                        CheckBuildDate(license);
                        OnLicenseVerified(new Tuple<FileInfo, SYRERIXLicense, Exception>(fi, license, null));
                    }
                    catch (Exception ex2)
                    {
                        OnLicenseVerified(new Tuple<FileInfo, SYRERIXLicense, Exception>(fi, license, ex2));
                    }
                }
                else
                    OnLicenseVerified(new Tuple<FileInfo, SYRERIXLicense, Exception>(fi, license, ex));
            }
        }

        public static SYRERIXLicense Verify(FileInfo fi, string host, string localIp, List<string> macs)
        {
            string xml = FileToString(fi.FullName);
            SYRERIXLicense license = XSigClient.GetLicense(xml);

            if (license == null)
                return null;

            license.FileName = fi.FullName;

            if (!Utils.MacListContains(macs, license.Mac))
                throw new IxteRoException(Err.LicenseInvalidMachine, 
                    string.Format(Errors.EnumToString(Err.LicenseInvalidMachine), license.Mac), license);

            if (license.GetRegistrationItem(license.Mac) == null)
                throw new IxteRoException(Err.LicenseInvalidMachine,
                    string.Format(Errors.EnumToString(Err.LicenseInvalidMachine), license.Mac), license);
           
            try
            {
                using (LicenseWebApiClient client = new LicenseWebApiClient())
                {
                    xml = client.Register(license.Customer.Email, license.SerialNumber, license.Mac, host, localIp, true);

                    license = XSigClient.GetLicense(xml);

                    if (license == null)
                        throw new IxteRoException(Err.LicenseVerificationFailed);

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
                Err errCode = Errors.StringToEnum(ex.Message);
                if (errCode == Err.OtherError)
                {
                    return license;
                }
               
               
                throw new IxteRoException(errCode, ex.Message, license);
             }
        }

        #endregion Verify

        #region RegisterX

        public static SYRERIXLicense Register(string email, string key, string mac, string host, string localIp, string outputPath)
        {
            try
            {
                using (LicenseWebApiClient client = new LicenseWebApiClient())
                {
                    SYRERIXLicense license = CreateLicenseFromXml(client.Register(email, key, mac, host, localIp, false), outputPath);
                    CheckBuildDate(license);
                    return license;
                }
            }
            catch (Exception ex)
            {
                Err errCode = Errors.StringToEnum(ex.Message);
                if (errCode == Err.OtherError)
                    throw;

                throw new IxteRoException(errCode, ex.Message);
            }
        }

        public static SYRERIXLicense RegisterEx(string email, string key, string mac, string host, string localIp,int nodeCount, string outputPath)
        {
            try
            {
                using (LicenseWebApiClient client = new LicenseWebApiClient())
                {
                    SYRERIXLicense license = CreateLicenseFromXml(client.RegisterEx(email, key, mac, host, localIp, nodeCount), outputPath);
                    CheckBuildDate(license);
                    return license;
                }
            }
            catch (Exception ex)
            {
                Err errCode = Errors.StringToEnum(ex.Message);
                if (errCode == Err.OtherError)
                    throw;

                throw new IxteRoException(errCode, ex.Message);
            }
        }

        private static void CheckBuildDate(SYRERIXLicense license)
        {
            FileInfo fi = new FileInfo(Assembly.GetEntryAssembly().Location);

            if (fi.LastWriteTime.Ticks > license.ExpDate.Ticks)
            {
                throw new IxteRoException(Err.LicenseReleaseDate,
                    string.Format(Errors.EnumToString(Err.LicenseReleaseDate), license.SerialNumber,
                        fi.LastWriteTime, license.ExpDate), license);
            }
        }

        public static SYRERIXLicense RegisterOffline(string email, string key, string mac, int nodeCount, string outputPath)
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
                if (errCode == Err.OtherError)
                    throw;
                
                throw new IxteRoException(errCode, ex.Message);
            }
        }



        private static SYRERIXLicense CreateLicenseFromXml(string xml, string outputPath)
        {
            SYRERIXLicense license = XSigClient.GetLicense(xml);
            if (license == null)
                throw new IxteRoException(Err.LicenseVerificationFailed);

            string fileName;
            switch (license.Product)
            {
                case Product.DesktopManager:
                    fileName = "dm_license.xml";
                    break;
                case Product.IOInterfaceManager:
                    fileName = "ism_license.xml";
                    break;
                case Product.ElevatorManager:
                    fileName = "elm_license.xml";
                    break;
                case Product.ToolMonitor:
                    fileName = "tlm_license.xml";
                    break;
                case Product.ScriptMonitor:
                    fileName = "slm_license.xml";
                    break;
                default:
                    fileName = "sm_license.xml";
                    break;
            }

            license.FileName = $@"{outputPath}\{fileName}";

            StringToFile(xml, license.FileName);
            return license;
        }

        public static SYRERIXLicense UpgradeLegacyLicenseFile(FileInfo fi, string email, string key, string mac, string host, string localIp)
        {
            try
            {
                using (LicenseWebApiClient client = new LicenseWebApiClient())
                {
                    string xml = client.Register(email, key, mac, host, localIp, false);
                    SYRERIXLicense license = XSigClient.GetLicense(xml);
                    
                    if (license == null)
                        throw new IxteRoException(Err.LicenseVerificationFailed);

                    CheckBuildDate(license);

                    license.FileName = fi.FullName;
                    StringToFile(xml, license.FileName);
                    return license;
                }
            }
            catch (Exception ex)
            {
                Err errCode = Errors.StringToEnum(ex.Message);
                if (errCode == Err.OtherError)
                    throw;

                throw new IxteRoException(errCode, ex.Message);
            }
        }

        #endregion RegisterX

        #region Upgrade

        public static SYRERIXLicense SetNodeCount(SYRERIXLicense license, string mac, int nodeCount)
        {
            try
            {
                string licenseFileName = license.FileName;

                using (LicenseWebApiClient client = new LicenseWebApiClient())
                {
                    string xml = client.SetNodeCount(license.Customer.Email, license.SerialNumber, license.Mac, mac, nodeCount);

                    license = XSigClient.GetLicense(xml);
                    if (license == null)
                        throw new IxteRoException(Err.LicenseVerificationFailed);

                    CheckBuildDate(license);

                    license.FileName = licenseFileName;
                    StringToFile(xml, license.FileName);
                    return license;
                }
            }
            catch (Exception ex)
            {
                Err errCode = Errors.StringToEnum(ex.Message);
                if (errCode == Err.OtherError)
                    throw;


                throw new IxteRoException(errCode, ex.Message);
            }

        }

        #endregion

        #region UnRegister

        public static SYRERIXLicense UnRegister(SYRERIXLicense license, string mac)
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
                            throw new IxteRoException(Err.LicenseVerificationFailed);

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
                if (errCode == Err.OtherError)
                    throw;

                throw new IxteRoException(errCode, ex.Message);
            }
        }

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

        private static string FileToString(string fileName)
        {
            using (StreamReader sr = File.OpenText(fileName))
            {
                return sr.ReadToEnd();
            }
        }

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
