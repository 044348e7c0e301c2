/*
 * Handles client requests over the SMP channel for state and configuration data files, monitor
 * history, license management, service log messages and live SMART, CPU and memory readings. Each
 * handler reads its arguments from the shared reader br for the current request, does its work,
 * and replies through plp with a packet from GetBinaryWriter. Packets are tagged with commandId,
 * or with 0 for GET_DATS and log pushes. History reads and clears read their arguments on the
 * calling thread. They then move the slow work to the thread pool, passing every input plus
 * commandId in an object array. The pooled workers report failures with SendError where they can
 * and otherwise log them. License handlers call the licensing library, and after a first
 * ServerManager registration they disable templates and reports the new license does not cover.
 */
using Renci.SshNet;
using ServerManager.Lib;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.History;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Ipc.Protocols.Plp;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Licensing;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Net;
using ServerManager.Lib.RegistrationWS;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Smart;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Wmi;
using ServerManager.Service.Licensing;
using ServerManager.Service.Properties;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Management;
using System.Reflection;
using System.Security.Principal;
using System.ServiceProcess;
using System.Threading;
using DalleTra;
using ZalroTro;

namespace ServerManager.Service.Ipc
{
    public partial class SmpImpl : BaseSmp, IClientObserver, IStatus, IClientObserverEx
    {
        #region Ordered

        #region dat-framworks

        /// <summary>
        /// Reads a file-type byte and replies with the state of the configuration that follows it
        /// in the request. The configuration is read by the matching Get*Cfg helper, so the helpers
        /// consume the request in a fixed order. Any failure is sent to the client as an error for
        /// this commandId.
        /// </summary>
        private void GetStateDat()
        {
            try
            {
                DatFileTypes type = (DatFileTypes)br.ReadByte();
                // A type not listed here falls through the switch and no reply is sent.
                switch (type)
                {
                    // Auto-config and report state come from SystemStatus; template state needs
                    // both the host and the template, so it goes through TemplateFactory instead.
                    case DatFileTypes.AutoConfigsStateDat:
                        AutoConfigCfg autoConfigCfg = GetAutoConfigCfg();
                        SendStateDat(commandId, SystemStatus.GetState(autoConfigCfg));
                        break;
                    case DatFileTypes.ReportStateDat:
                        ReportCfg reportCfg = GetReportCfg();
                        SendStateDat(commandId, SystemStatus.GetState(reportCfg));
                        break;
                    case DatFileTypes.TemplatesDat:
                        HostCfg hostCfg = GetHostCfg();
                        TemplateCfg templateCfg = GetTemplateCfg();
                        SendStateDat(commandId, TemplateFactory.GetState(hostCfg, templateCfg));
                        break;
                }
            }
            catch (Exception ex)
            {
                SendError(commandId, ex);
            }
        }

        /// <summary>
        /// Reads one file-type byte, fetches that data file from the IpcServer's Dats and hands it
        /// to Fire; no reply packet is built here.
        /// </summary>
        private void GetDat()
        {
            DatFileTypes type = (DatFileTypes)br.ReadByte();
            BaseDat baseDat = IpcServer.Dats.GetBaseDat(type);
            Fire(baseDat);
        }

        /// <summary>
        /// Replies with the configuration data files: an Int32 count followed by each file's own
        /// packet serialization, tagged with command id 0.
        /// </summary>
        private void GetDats()
        {
            BinaryWriter bw = GetBinaryWriter(DatConstants.GET_DATS, 0);
            List<BaseDat> baseDatList = new List<BaseDat>();
            foreach (DatFileTypes name in Enum.GetValues(typeof(DatFileTypes)))
            {
                // Only the configuration files are sent: their codes lie below
                // AutoConfigsStateDat, where the state files begin.
                if (name < DatFileTypes.AutoConfigsStateDat)
                    baseDatList.Add(IpcServer.Dats.GetBaseDat(name));
            }
            // The count is written before the files so the reader knows how many serialized files
            // follow.
            bw.Write(baseDatList.Count);
            foreach (BaseDat baseDat in baseDatList)
                baseDat.SerializeToPacket(bw);
            plp.Send((MemoryStream)bw.BaseStream);
        }

        #endregion

        #region HistoryRead

        /// <summary>
        /// Reads the auto-config plus a range flag and an Int32 period from br now, because the
        /// worker runs after this method returns and cannot read the request stream then.
        /// </summary>
        private void GetAutoConfigHistory()
        {
            AutoConfigCfg autoConfigCfg = GetAutoConfigCfg();
            bool inRange = br.ReadBoolean();
            int period = br.ReadInt32();
            // commandId is stored in the argument array so the worker replies with this request's
            // id whatever the member holds by the time it runs.
            ThreadPool.QueueUserWorkItem(new WaitCallback(GetAutoConfigHistory), new object[4]
            {
        autoConfigCfg,
        inRange,
        period,
        commandId
            });
        }

        /// <summary>
        /// Pooled worker for an auto-config history read. The argument order must match the array
        /// built above: cfg, inRange, period, commandId.
        /// </summary>
        private void GetAutoConfigHistory(object userData)
        {
            try
            {
                object[] args = (object[])userData;
                AutoConfigCfg cfg = (AutoConfigCfg)args[0];
                bool inRange = (bool)args[1];
                int period = (int)args[2];
                ushort commandId = (ushort)args[3];
                SendHistory(commandId, HistoryFactory.Create(cfg, this).GetHistory(inRange, period));
            }
            catch (Exception ex)
            {
                // Unlike the host history workers, this catch only logs, so a failed read sends
                // the client no error reply.
                Logger.LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Same pattern as the auto-config history read, but for a report configuration.
        /// </summary>
        private void GetReportHistory()
        {
            ReportCfg reportCfg = GetReportCfg();
            bool inRange = br.ReadBoolean();
            int period = br.ReadInt32();
            ThreadPool.QueueUserWorkItem(new WaitCallback(GetReportHistory), new object[4]
            {
        reportCfg,
        inRange,
        period,
        commandId
            });
        }

        /// <summary>
        /// Pooled worker for a report history read; any failure is only logged, and the client gets
        /// no reply.
        /// </summary>
        private void GetReportHistory(object userData)
        {
            try
            {
                object[] args = (object[])userData;
                ReportCfg cfg = (ReportCfg)args[0];
                bool inRange = (bool)args[1];
                int period = (int)args[2];
                ushort commandId = (ushort)args[3];
                SendHistory(commandId, HistoryFactory.Create(cfg, this).GetHistory(inRange, period));
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Reads host, template, range flag and period in that order, then queues the history read
        /// with commandId as the fifth array item.
        /// </summary>
        private void GetHistory()
        {
            
            HostCfg hostCfg = GetHostCfg();
            TemplateCfg templateCfg = GetTemplateCfg();
            bool range = br.ReadBoolean();
            int period = br.ReadInt32();
            ThreadPool.QueueUserWorkItem(new WaitCallback(GetHistory), new object[5]
            {
        hostCfg,
        templateCfg,
        range,
        period,
        commandId
            });
        }

        /// <summary>
        /// Two try levels are used here. The inner catch reports to the client, and the outer catch
        /// logs anything SendError itself throws, so no exception escapes onto the thread-pool
        /// thread.
        /// </summary>
        private void GetHistory(object userData)
        {
            try
            {
                // Starts at 0 so an error thrown before args[4] is read is still sent, tagged with
                // id 0.
                ushort commandId = 0;
                try
                {
                    object[] args = (object[])userData;
                    HostCfg hostCfg = (HostCfg)args[0];
                    TemplateCfg templateCfg = (TemplateCfg)args[1];
                    bool inRange = (bool)args[2];
                    int period = (int)args[3];
                    commandId = (ushort)args[4];
                    SendHistory(commandId, HistoryFactory.Create(hostCfg, templateCfg, this).GetHistory(inRange, period));
                }
                catch (Exception ex)
                {
                    SendError(commandId, ex);
                }
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Reads host, template and a date-criteria block, and queues a history read bounded by
        /// those dates instead of a range flag and period.
        /// </summary>
        private void GetHistoryRange()
        {
            HostCfg hostCfg = GetHostCfg();
            TemplateCfg templateCfg = GetTemplateCfg();
            DateCriteriaCfg dateCriteriaCfg = GetDateCriteriaCfg();
            ThreadPool.QueueUserWorkItem(new WaitCallback(GetHistoryRange), new object[4]
            {
        hostCfg,
        templateCfg,
        dateCriteriaCfg,
        commandId
            });
        }

        /// <summary>
        /// Pooled worker for the date-range history read; args are host, template, criteria,
        /// commandId.
        /// </summary>
        private void GetHistoryRange(object userData)
        {
            try
            {
                ushort commandId = 0;
                try
                {
                    object[] args = (object[])userData;
                    HostCfg hostCfg = (HostCfg)args[0];
                    TemplateCfg templateCfg = (TemplateCfg)args[1];
                    DateCriteriaCfg dateCriteriaCfg = (DateCriteriaCfg)args[2];
                    commandId = (ushort)args[3];
                    SendHistory(commandId, HistoryFactory.Create(hostCfg, templateCfg, this).GetHistory(dateCriteriaCfg));
                }
                catch (Exception ex)
                {
                    SendError(commandId, ex);
                }
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Reply layout: an Int32 count and, only when the count is non-zero, one type byte
        /// followed by each result's own serialization. An empty list produces just the count 0.
        /// </summary>
        private void SendHistory(ushort commandId, List<BaseResult> results)
        {
            BinaryWriter binaryWriter = GetBinaryWriter(HistoryConstants.GET_HISTORY, commandId);
            binaryWriter.Write(results.Count);
            if (results.Count > 0)
            {
                // The type is written once, taken from the first result, and stands for the whole
                // list.
                binaryWriter.Write((byte)(int)results[0].Type);
                foreach (BaseResult baseResult in results)
                    baseResult.SerializeOut(binaryWriter);
            }
            plp.Send((MemoryStream)binaryWriter.BaseStream);
        }

        /// <summary>
        /// Reads host, template, disk name, range flag and period, and queues a per-disk history
        /// read.
        /// </summary>
        private void GetDiskHistory()
        {
            HostCfg hostCfg = GetHostCfg();
            TemplateCfg templateCfg = GetTemplateCfg();
            string diskName = br.ReadString();
            bool inRange = br.ReadBoolean();
            int period = br.ReadInt32();
            ThreadPool.QueueUserWorkItem(new WaitCallback(GetDiskHistory), new object[6]
            {
        hostCfg,
        templateCfg,
        diskName,
        inRange,
        period,
        commandId
            });
        }

        /// <summary>
        /// Uses the collection history from HistoryFactory, filtered by the disk name, rather than
        /// the single-monitor history.
        /// </summary>
        private void GetDiskHistory(object userData)
        {
            try
            {
                ushort commandId = 0;
                try
                {
                    object[] args = (object[])userData;
                    HostCfg hostCfg = (HostCfg)args[0];
                    TemplateCfg templateCfg = (TemplateCfg)args[1];
                    string name = (string)args[2];
                    bool range = (bool)args[3];
                    int period = (int)args[4];
                    commandId = (ushort)args[5];
                    SendHistory(commandId, HistoryFactory.CreateCollectionHistory(hostCfg, templateCfg, this).GetHistory(name, range, period));
                }
                catch (Exception ex)
                {
                    SendError(commandId, ex);
                }
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Like GetDiskHistory, but the date-criteria block is read after the disk name and
        /// replaces the range flag and period.
        /// </summary>
        private void GetDiskHistoryRange()
        {
            HostCfg hostCfg = GetHostCfg();
            TemplateCfg templateCfg = GetTemplateCfg();
            string diskName = br.ReadString();
            DateCriteriaCfg dateCriteriaCfg = GetDateCriteriaCfg();
            ThreadPool.QueueUserWorkItem(new WaitCallback(GetDiskHistoryRange), new object[5]
            {
        hostCfg,
        templateCfg,
        diskName,
        dateCriteriaCfg,
        commandId
            });
        }

        /// <summary>
        /// Pooled worker for the per-disk date-range read; args are host, template, disk name,
        /// criteria, commandId.
        /// </summary>
        private void GetDiskHistoryRange(object userData)
        {
            try
            {
                ushort commandId = 0;
                try
                {
                    object[] args = (object[])userData;
                    HostCfg hostCfg = (HostCfg)args[0];
                    TemplateCfg templateCfg = (TemplateCfg)args[1];
                    string name = (string)args[2];
                    DateCriteriaCfg dateCriteriaCfg = (DateCriteriaCfg)args[3];
                    commandId = (ushort)args[4];
                    SendHistory(commandId, HistoryFactory.CreateCollectionHistory(hostCfg, templateCfg, this).GetRange(name, dateCriteriaCfg));
                }
                catch (Exception ex)
                {
                    SendError(commandId, ex);
                }
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Overload chosen for collection results. It writes the same count-then-type-then-items
        /// layout as the other overload, under GET_DISK_HISTORY.
        /// </summary>
        private void SendHistory(ushort commandId, List<BaseCollectionMonitorResultItem> results)
        {
            BinaryWriter binaryWriter = GetBinaryWriter(HistoryConstants.GET_DISK_HISTORY, commandId);
            binaryWriter.Write(results.Count);
            if (results.Count > 0)
            {
                // Same layout as the other SendHistory overload, but with the collection response
                // type. BaseResult supplies the type byte and the serializer.
                binaryWriter.Write((byte)(int)results[0].Type);
                foreach (BaseResult baseResult in results)
                    baseResult.SerializeOut(binaryWriter);
            }
            plp.Send((MemoryStream)binaryWriter.BaseStream);
        }

        #endregion

        #region HistoryClear

        /// <summary>
        /// Reads host and template and queues the clear so the request handler does not wait on the
        /// history store.
        /// </summary>
        private void ClearHistory()
        {
            HostCfg hostCfg = GetHostCfg();
            TemplateCfg templateCfg = GetTemplateCfg();
            ThreadPool.QueueUserWorkItem(new WaitCallback(ClearHistoryThread), new object[3]
            {
        hostCfg,
        templateCfg,
        commandId
            });
        }

        /// <summary>
        /// Clears the host/template history. The Notice status line naming the host/template pair
        /// and userName is posted before the acknowledgement.
        /// </summary>
        private void ClearHistoryThread(object userData)
        {
            try
            {
                ushort commandId = 0;
                try
                {
                    object[] args = (object[])userData;
                    HostCfg hostCfg = (HostCfg)args[0];
                    TemplateCfg templateCfg = (TemplateCfg)args[1];
                    commandId = (ushort)args[2];
                    HistoryFactory.Create(hostCfg, templateCfg, this).Clear();
                    Status(Priority.Notice, string.Format("{0} - History manually cleared by {1}", new HostTemplateContainer(hostCfg, templateCfg), userName));
                    // The acknowledgement carries no data, only the CLEAR_HISTORY code and the
                    // request's commandId.
                    plp.Send(GetMemoryStream(HistoryConstants.CLEAR_HISTORY, commandId));
                }
                catch (Exception ex)
                {
                    SendError(commandId, ex);
                }
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Queues a clear of the auto-config history; no status line is posted for it, unlike the
        /// host history clear.
        /// </summary>
        private void ClearAutoConfigHistory()
        {
            AutoConfigCfg autoConfigCfg = GetAutoConfigCfg();
            ThreadPool.QueueUserWorkItem(new WaitCallback(ClearAutoConfigHistoryThread), new object[2]
            {
        autoConfigCfg,
        commandId
            });
        }

        /// <summary>
        /// Pooled worker that clears the auto-config history and sends an empty CLEAR_HISTORY
        /// acknowledgement, or the error for this commandId.
        /// </summary>
        private void ClearAutoConfigHistoryThread(object userData)
        {
            try
            {
                ushort commandId = 0;
                try
                {
                    object[] args = (object[])userData;
                    AutoConfigCfg cfg = (AutoConfigCfg)args[0];
                    commandId = (ushort)args[1];
                    HistoryFactory.Create(cfg, this).Clear();
                    plp.Send(GetMemoryStream(HistoryConstants.CLEAR_HISTORY, commandId));
                }
                catch (Exception ex)
                {
                    SendError(commandId, ex);
                }
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Queues a clear of the report history.
        /// </summary>
        private void ClearReportHistory()
        {
            ReportCfg reportCfg = GetReportCfg();
            ThreadPool.QueueUserWorkItem(new WaitCallback(ClearReportHistoryThread), new object[2]
            {
        reportCfg,
        commandId
            });
        }

        /// <summary>
        /// Pooled worker that clears the report history and acknowledges with CLEAR_HISTORY, or
        /// sends the error for this commandId.
        /// </summary>
        private void ClearReportHistoryThread(object userData)
        {
            try
            {
                ushort commandId = 0;
                try
                {
                    object[] args = (object[])userData;
                    ReportCfg cfg = (ReportCfg)args[0];
                    commandId = (ushort)args[1];
                    HistoryFactory.Create(cfg, this).Clear();
                    plp.Send(GetMemoryStream(HistoryConstants.CLEAR_HISTORY, commandId));
                }
                catch (Exception ex)
                {
                    SendError(commandId, ex);
                }
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
            }
        }

        #endregion

        #region HistoryLocation
        /// <summary>
        /// Runs synchronously on the request thread and replies with the storage location reported
        /// by the host/template history.
        /// </summary>
        private void GetHistoryLocation()
        {
            HostCfg hostCfg = GetHostCfg();
            TemplateCfg templateCfg = GetTemplateCfg();
            SendLocation(HistoryFactory.Create(hostCfg, templateCfg, this).Location);
        }

        /// <summary>
        /// Same as GetHistoryLocation, but the history is built from an auto-config.
        /// </summary>
        private void GetAutoConfigHistoryLocation()
        {
            AutoConfigCfg autoConfigCfg = GetAutoConfigCfg();
            SendLocation(HistoryFactory.Create(autoConfigCfg, this).Location);
        }

        /// <summary>
        /// Same as GetHistoryLocation, but the history is built from a report configuration.
        /// </summary>
        private void GetReportHistoryLocation()
        {
            ReportCfg reportCfg = GetReportCfg();
            SendLocation(HistoryFactory.Create(reportCfg, this).Location);
        }

        /// <summary>
        /// Reads commandId at send time, which is only correct because the location handlers above
        /// call it synchronously.
        /// </summary>
        private void SendLocation(string location)
        {
            BinaryWriter binaryWriter = GetBinaryWriter(HistoryConstants.GET_HISTORY_LOCATION, commandId);
            binaryWriter.Write(location);
            plp.Send((MemoryStream)binaryWriter.BaseStream);
        }

        #endregion
        #region Licensing

        /// <summary>
        /// Waits for the installed licenses to finish loading before replying with an Int32 count
        /// and each license's serialization.
        /// </summary>
        private void GetLicenses()
        {
            if (!IpcServer.Dats.LicenseLoadComplete)
            {
                DateTime now = DateTime.Now;
                // Polls every 100 ms. DateTime ticks are 100 ns, so 300000000 ticks is 30 seconds:
                // a request arriving at 10:00:00 throws if loading is still unfinished after
                // 10:00:30.
                while (!Session.PendingShutdown && !IpcServer.Dats.LicenseLoadComplete)
                {
                    if (now.Ticks + 300000000L < DateTime.Now.Ticks)
                        throw new Exception("The service is still initializing.  Please try again in a few moments.");
                    Thread.Sleep(100);
                }
                // During shutdown the handler returns without sending any reply.
                if (Session.PendingShutdown)
                    return;
            }
            BinaryWriter binaryWriter = GetBinaryWriter();
            List<License> items = InstalledLicenses.Items;
            binaryWriter.Write(items.Count);
            foreach (License license in items)
                license.SerializeOut(binaryWriter);
            plp.Send((MemoryStream)binaryWriter.BaseStream);
        }

        /// <summary>
        /// Reads email then serial from the request, trimmed of surrounding whitespace, and
        /// registers them together with this computer's domain, host name and MAC address.
        /// </summary>
        private void RegisterLicense()
        {
            string email = br.ReadString().Trim();
            string serial = br.ReadString().Trim();
            Logger.Log(Priority.Info, "[Licensing] Registering license...");
            Logger.Log(Priority.Info, "[Licensing] Using WMI to retrieve MAC address...");
            string domain = string.Empty;
            string hostName = string.Empty;
            string hostMac = string.Empty;
            List<string> hostIps = new List<string>();
            // Domain, host name, MAC and the IP list are filled in through the ref and list
            // arguments.
            DnsHelper.GetComputerInformation(ref domain, ref hostName, ref hostMac, hostIps);
            Logger.Log(Priority.Info, string.Format("[Licensing] MAC address '{0}' retrieved.", (object)hostMac));
            // The license directory is created first because it is passed to the registration
            // call.
            if (!Directory.Exists(FileSystemHelper.LicensePath))
                Directory.CreateDirectory(FileSystemHelper.LicensePath);
            
            Logger.Log(Priority.Info, "[Licensing] Calling service...");
            ITALicense license = DalleTra.Licensing.Register(serial, email, hostMac, domain, hostName, FileSystemHelper.LicensePath);
            if (license.IsInGracePeriod)
                Status(Priority.Info, string.Format("[Licensing] Grace Period.  Serial Number: '{0}'", (object)license.SerialNumber));
            // The entry assembly's last write time is treated as the build date. A build written
            // after the license expiry date is refused: for example, a license that expires on the
            // first of a month does not run a build written on the second.
            FileInfo fileInfo1 = new FileInfo(Assembly.GetEntryAssembly().Location);
            if (fileInfo1.LastWriteTime > license.ExpDate)
            {
                BinaryWriter bw = GetBinaryWriter(LicensingConstants.REGISTER_LICENSE, commandId);
                // The refusal reply is a REGISTER_LICENSE packet with marker byte 1 and a readable
                // message; the license is not installed on this path.
                bw.Write((byte)1);
                bw.Write(string.Format("The {0} serial number expired on {1}.  This build was generated after this license expired.  In order to run this version of the software you must have a current maintenance contact.  Please renew your maintenance contract now.", (object)license.SerialNumber, (object)license.ExpDate));
                plp.Send((MemoryStream)bw.BaseStream);
            }
            else
            {
                // On success the license is wrapped, added to the installed set and sent back as
                // the reply.
                License licenseXml = new License(license);
                InstalledLicenses.AddLicense(licenseXml, true);
                BinaryWriter binaryWriter = GetBinaryWriter();
                license.SerializeOut(binaryWriter);
                plp.Send((MemoryStream)binaryWriter.BaseStream);
                Logger.Log(Priority.Info, string.Format("[Licensing] Registered.  Email: {0}  Serial Number: {1}  MAC: {2}  Expiration Date: {3}", (object)serial, (object)email, (object)hostMac, (object)license.ExpDate));
                // Only when this ServerManager license is the sole installed license are existing
                // templates and reports checked against what it covers.
                if (licenseXml.Product == Product.ServerManager && InstalledLicenses.Items.Count == 1)
                {
                    Dats dats = IpcServer.Dats;
                    // The loop disables unlicensed templates on dat1's items, which are then
                    // handed to the live templates file through SetItems.
                    TemplatesDat dat1 = new TemplatesDat(dats.TemplatesDat);
                    // items1 is taken from the live file before SetItems, and that earlier list is
                    // what HouseKeep receives.
                    List<TemplateCfg> items1 = dats.TemplatesDat.Items;
                    foreach (TemplateCfg template in dat1.Items)
                    {
                        if (!dats.IsTemplateLicensed(template.BaseCfg.Type))
                            template.EnableDisableCfg.Enabled = false;
                    }
                    dats.TemplatesDat.SetItems((List<TemplateCfg>)dat1.Items, false);
                    // The file is saved, and the change announced to IpcServer, only if SetItems
                    // left it dirty.
                    if (((BaseDat)dats.TemplatesDat).IsDirty)
                    {
                        ((BaseDat)dats.TemplatesDat).Save();
                        IpcServer.Instance.DatsChanged(IpcServer.Dats.TemplatesDat);
                    }
                    HouseKeep(items1.ToArray());

                    // The same disabling pass for reports: unlicensed report types are disabled,
                    // then saved and announced if anything changed.
                    ReportsDat dat2 = new ReportsDat(dats.ReportsDat);
                    List<ReportCfg> items2 = dats.ReportsDat.Items;
                    foreach (ReportCfg report in dat2.Items)
                    {
                        if (!dats.IsReportLicensed(report.BaseCfg.Type))
                            report.EnableDisableCfg.Enabled = false;
                    }
                    dats.ReportsDat.SetItems((List<ReportCfg>)dat2.Items, false);
                    if (((BaseDat)dats.ReportsDat).IsDirty)
                    {
                        ((BaseDat)dats.ReportsDat).Save();
                        IpcServer.Instance.DatsChanged(IpcServer.Dats.ReportsDat);
                    }
                    HouseKeep(items2.ToArray());
                }
            }
        }

        /// <summary>
        /// Reads serial, MAC and the new Int32 maximum. The license must already be installed, or
        /// ERR_NOT_FOUND is thrown before the licensing library is called.
        /// </summary>
        private void SetLicenseMaxNodesCount()
        {
            string serialNumber = br.ReadString();
            string mac = br.ReadString();
            int newMax = br.ReadInt32();
            License license = InstalledLicenses.GetLicense(serialNumber);
            if (license == null)
                throw new Exception(Resources.ERR_NOT_FOUND);
            Logger.Log(Priority.Info, string.Format("[Licensing] Setting maximum node count.  Serial Number: {0}  MAC: {1}  New Count: {2}", (object)serialNumber, (object)mac, (object)newMax));
            // The library returns the updated license, which replaces the installed entry and is
            // serialized back to the client.
            ITALicense updatedLicense = DalleTra.Licensing.SetNodeCount(license.license, mac, newMax);
            if (updatedLicense.IsInGracePeriod)
                Status(Priority.Info, string.Format("[Licensing] Grace Period.  Serial Number: '{0}'", (object)updatedLicense.SerialNumber));
            InstalledLicenses.AddLicense(new License(updatedLicense), true);
            BinaryWriter binaryWriter = GetBinaryWriter();
            updatedLicense.SerializeOut(binaryWriter);
            plp.Send((MemoryStream)binaryWriter.BaseStream);
            Logger.Log(Priority.Info, string.Format("[Licensing] Updated maximum node count.  Serial Number: {0}  MAC: {1}  New Count: {2}", (object)serialNumber, (object)mac, (object)newMax));
        }

        /// <summary>
        /// Reads serial and MAC and returns the license through the licensing library; an unknown
        /// serial throws ERR_NOT_FOUND.
        /// </summary>
        private void ReturnLicense()
        {
            string serialNumber = br.ReadString();
            string mac = br.ReadString();
            License license = InstalledLicenses.GetLicense(serialNumber);
            if (license == null)
                throw new Exception(Resources.ERR_NOT_FOUND);
            Logger.Log(Priority.Info, string.Format("[Licensing] Returning license.  Serial Number: {0}  MAC: {1}", (object)serialNumber, (object)mac));
            ITALicense updatedLicense = DalleTra.Licensing.UnRegister(license.license, mac);
            // A null result means the license file was deleted, so it is removed from the
            // installed list and the service is told through OnLicenseReturned. A non-null result
            // is an updated license that stays installed.
            if (updatedLicense != null)
                Logger.Log(Priority.Info, string.Format("[Licensing] License file '{0}' returned and updated.", (object)license.FileName));
            else
            {
                Logger.Log(Priority.Notice, string.Format("[Licensing] License file '{0}' returned and deleted.", (object)license.FileName));
                InstalledLicenses.Items.Remove(license);
                Program.WindowsService.OnLicenseReturned();
            }
            BinaryWriter binaryWriter = GetBinaryWriter();
            // Reply layout: a bool telling whether a license follows, then the updated license
            // only when that bool is true.
            binaryWriter.Write(updatedLicense != null);
            if (updatedLicense != null)
                updatedLicense.SerializeOut(binaryWriter);
            plp.Send((MemoryStream)binaryWriter.BaseStream);
            // The serial is removed from the email data file in both cases, after the reply has
            // been sent.
            IpcServer.Dats.EmailDat.RemoveLicense(serialNumber);
        }

        /// <summary>
        /// Installs a license from its XML text for the given application. It uses the same
        /// build-date check as RegisterLicense, but compares raw ticks against the license's own
        /// expiry date.
        /// </summary>
        private void InstallLicense(ApplicationName appName, string xml)
        {
            Logger.Log(Priority.Info, "[Licensing] Decyphering data...");
            // Decodes the XML into license details before any decision is made.
            LegacyLicense license = CBXSigClient.GetCustomerOrderLicenseInfo(appName, null, xml);
            Logger.Log(Priority.Info, "[Licensing] Data decyphered.");
            FileInfo fileInfo = new FileInfo(Assembly.GetEntryAssembly().Location);
            BinaryWriter bw;
            if (fileInfo.LastWriteTime.Ticks > license.DateExpires.Ticks)
            {
                // The refusal reply has the same shape as in RegisterLicense: a REGISTER_LICENSE
                // code, marker byte 1 and a message.
                bw = GetBinaryWriter(LicensingConstants.REGISTER_LICENSE, commandId);
                bw.Write((byte)1);
                bw.Write(string.Format("The {0} key expired on {1}.  This build was generated after this license expired.  In order to run this version of the software you must have a current maintenance contact.  Please register your maintenance contract now.", (object)license.Key, (object)license.DateExpires));
            }
            else
            {
                Logger.Log(Priority.Info, "[Licensing] Generating license file...");
                // The license file is produced from the XML and wrapped together with the decoded
                // details.
                License licenseXml = new License(CBXSigClient.StringToFile(appName, xml), license);
                Logger.Log(Priority.Info, string.Format("[Licensing] License file '{0}' generated.", (object)licenseXml.FileName));
                // The License returned by AddLicense is the one serialized in the reply, not
                // necessarily the instance that was passed in.
                licenseXml = InstalledLicenses.AddLicense(licenseXml, true);
                bw = GetBinaryWriter((ushort)SmpCommands.RecvLicenseImported, commandId);
                licenseXml.SerializeOut(bw);
            }
            // Both branches leave their packet in bw, so a single send covers either outcome.
            plp.Send((MemoryStream)bw.BaseStream);
        }
        #endregion
        #region Utilities
        /// <summary>
        /// Reads license.xml from the Disk Monitor folder under the common application data
        /// directory and installs it; a missing file throws before any reading.
        /// </summary>
        private void ImportlDmLicense()
        {
            string xml = CBFile.FileToString(GetLicenseFileInfo(DmLicenseFileName).FullName);
            InstallLicense(ApplicationName.DiskMonitor, xml);
        }
        /// <summary>
        /// The path is built from the machine-wide application data folder, so it does not depend
        /// on the user running the service.
        /// </summary>
        private string DmLicenseFileName
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\EvriVio\\Disk Monitor\\license.xml";
            }
        }

        /// <summary>
        /// Same import as the Disk Monitor one, reading the Internet Server Monitor folder's
        /// license.xml and installing it for that application.
        /// </summary>
        private void ImportlIsmLicense()
        {
            string xml = CBFile.FileToString(GetLicenseFileInfo(IsmLicenseFileName).FullName);
            InstallLicense(ApplicationName.InternetMonitor, xml);
        }

        private string IsmLicenseFileName
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\EvriVio\\Internet Server Monitor\\license.xml";
            }
        }

        /// <summary>
        /// Same import as the Disk Monitor one, reading the Log Manager folder's license.xml and
        /// installing it for that application.
        /// </summary>
        private void ImportlLmLicense()
        {
            string xml = CBFile.FileToString(GetLicenseFileInfo(LmLicenseFileName).FullName);
            InstallLicense(ApplicationName.LogManager, xml);
        }

        private string LmLicenseFileName
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\EvriVio\\Log Manager\\license.xml";
            }
        }

        /// <summary>
        /// Throws with the full resolved path when the file is absent, so the client's error shows
        /// exactly where the file was looked for.
        /// </summary>
        private FileInfo GetLicenseFileInfo(string fileName)
        {
            FileInfo fileInfo = new FileInfo(fileName);
            if (!fileInfo.Exists)
                throw new Exception(string.Format("License file not found at '{0}'.", (object)fileInfo.FullName));
            return fileInfo;
        }

        #endregion

        #region Logging

        /// <summary>
        /// Forwards the message to the session status with an "(SMP) " prefix.
        /// </summary>
        public void Status(Priority pri, string msg)
        {
            Session.Status(pri, string.Format("(SMP) {0}", msg));
        }

        /// <summary>
        /// Pushes each log message to the client as it arrives, tagged with command id 0 because it
        /// answers no request. The priority is written as one byte, followed by the text.
        /// </summary>
        private void Logger_OnLogMessageReceived(LogMessage logMessage)
        {
            BinaryWriter bw = GetBinaryWriter((ushort)SmpCommands.LogMessageReceived, 0);
            bw.Write((byte)(int)logMessage.Priority);
            bw.Write(logMessage.Message);
            plp.Send((MemoryStream)bw.BaseStream);
        }

        /// <summary>
        /// Reads a range flag and a previous date-time string, passes both to the logger, and
        /// replies with an Int32 count followed by each message.
        /// </summary>
        private void GetLogFile()
        {
            bool inRange = br.ReadBoolean();
            string previousDateTime = br.ReadString();
            List<LogMessage> logMessages = Logger.GetLogMessages(inRange, previousDateTime);
            BinaryWriter bw = GetBinaryWriter();
            bw.Write(logMessages.Count);
            foreach (LogMessage logMessage in logMessages)
                logMessage.SerializeOut(bw);
            plp.Send((MemoryStream)bw.BaseStream);
        }
        #endregion
        #region Late 2016
        /// <summary>
        /// Reads the host and then the disk name, builds the SMART detail for that disk, and
        /// replies with its serialization.
        /// </summary>
        private void GetSmartData()
        {
            HostCfg hostCfg = GetHostCfg();
            string diskName = br.ReadString();
            SmartDetail smartDetail = new SmartDetail(hostCfg, diskName);
            BinaryWriter binaryWriter = GetBinaryWriter();
            smartDetail.SerializeOut(binaryWriter);
            plp.Send((MemoryStream)binaryWriter.BaseStream);
        }

        /// <summary>
        /// Connects to the host's WMI scope before querying, and replies with one entry per item
        /// returned by CpuHelper.GetEx.
        /// </summary>
        private void GetCpuLoad()
        {
            ManagementScope managementScope = WmiHelper.GetManagementScope(GetHostCfg());
            managementScope.Connect();
            List<object[]> exList = CpuHelper.GetEx(managementScope);
            BinaryWriter binaryWriter = GetBinaryWriter();
            // The count is written as a single byte, so the list is expected to stay within 255
            // entries.
            binaryWriter.Write((byte)exList.Count);
            // Each entry is expected to hold two strings and a boxed ushort at indexes 0 to 2. Any
            // other boxed type throws on the cast.
            foreach (object[] entry in exList)
            {
                binaryWriter.Write((string)entry[0]);
                binaryWriter.Write((string)entry[1]);
                binaryWriter.Write((ushort)entry[2]);
            }
            plp.Send((MemoryStream)binaryWriter.BaseStream);
        }

        /// <summary>
        /// Connects to the host's WMI scope and replies with total memory followed by free memory,
        /// in the order the client reads them.
        /// </summary>
        private void GetMemoryLoad()
        {
            ManagementScope managementScope = WmiHelper.GetManagementScope(GetHostCfg());
            managementScope.Connect();
            MemoryLoad memory = OperatingSystemHelper.GetMemory(managementScope);
            BinaryWriter binaryWriter = GetBinaryWriter();
            binaryWriter.Write(memory.Total);
            binaryWriter.Write(memory.Free);
            plp.Send((MemoryStream)binaryWriter.BaseStream);
        }
        #endregion
        #endregion
    }
}
