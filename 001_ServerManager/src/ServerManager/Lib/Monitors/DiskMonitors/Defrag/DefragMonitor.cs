using System;
using System.Management;

using ServerManager.Lib.Export;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.DiskMonitors.Defrag;
using ServerManager.Lib.Wmi;

namespace ServerManager.Lib.Monitors.DiskMonitors.Defrag
{
    /// <summary>
    /// Defragments the volume behind each configured disk share of the host through WMI: the
    /// share's path (Win32_Share) gives the drive letter (off Windows the disk's mount point), whose
    /// Win32_Volume is told to Defrag.
    /// </summary>
    public class DefragMonitor : BaseFunctionMonitor
    {
        private DefragTemplateCfg typeCfg;

        public DefragMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer) : base(hostCfg, templateCfg, startDateTime, observer) { }

        public override bool RequiresManagementScope
        {
            get { return true; }
        }

        protected override void Initialize(bool controlThread)
        {
            base.Initialize(controlThread);
            typeCfg = (DefragTemplateCfg)templateCfg.BaseCfg;
        }

        protected override MonitorActionData CreateCompleteActionData(MonitorResult result) { return new DefragActionData(this, (DefragResult)result); }
        protected override MonitorActionData CreateErrorActionData(MonitorResult result) { return new DefragActionData(this, (DefragResult)result); }
        protected override HtmlTemplateCfg GetCompleteHtmlTemplate() { return templateCfg.Dats.CommonHtmlTemplatesDat.DefragmentationStarted; }

        protected override MonitorResult Execute()
        {
            DefragResult result = new DefragResult();

            if (managementScope == null || !managementScope.IsConnected)
            {
                managementScope = WmiHelper.GetManagementScope(hostCfg);
                managementScope.Connect();
            }

            foreach (NetNameCfg netNameCfg in typeCfg.NetNameCfgs)
            {
                foreach (MyDriveInfo di in netNameCfg.GetConfiguredNetNames(hostCfg, typeCfg.IgnoreNetNameNotFoundErrors, typeCfg.Exclusions, this))
                {
                    if (signalStop)
                    {
                        throw new Exception(CANCELED_MSG);
                    }

                    string netName = di.Share.NetName;
                    try
                    {
                        Status(Priority.Info, string.Format("Defragmenting '{0}'...", netName));
                        Defrag(netName);
                        DefragResultItem item = new DefragResultItem(netName);
                        item.MonitorState = MonitorStates.OK;
                        item.EndTime = DateTime.Now;
                        result.Add(item);
                    }
                    catch (Exception ex)
                    {
                        Status(Priority.Error, string.Format("'{0}': {1}", netName, ex.Message));
                        result.Add(netName, ex);
                    }
                }
            }

            result.SetMonitorState();

            return result;
        }

        private void Defrag(string netName)
        {
            string path = null;
            using (ManagementObjectCollection shares = WmiHelper.GetCollection(managementScope, string.Format("SELECT Path FROM Win32_Share WHERE Name='{0}'", netName.Replace("'", "\\'"))))
            {
                foreach (ManagementObject share in shares)
                {
                    path = (string)share["Path"];
                }
            }
            if (string.IsNullOrEmpty(path) || (path.Length < 2 || path[1] != ':') && !path.StartsWith("/"))
            {
                throw new MonitorException(string.Format("The share '{0}' is not on a local drive.", netName));
            }

            // "C:"; off Windows a disk's mount point ("/"), which is its volume's DriveLetter.
            string driveLetter = path.StartsWith("/") ? path : path.Substring(0, 2);
            using (ManagementObjectCollection volumes = WmiHelper.GetCollection(managementScope, string.Format("SELECT * FROM Win32_Volume WHERE DriveLetter='{0}'", driveLetter)))
            {
                foreach (ManagementObject volume in volumes)
                {
                    ManagementBaseObject outParams = volume.InvokeMethod("Defrag", volume.GetMethodParameters("Defrag"), null);
                    uint rc = Convert.ToUInt32(outParams["ReturnValue"]);
                    if (rc != 0)
                    {
                        throw new MonitorException(string.Format("Defrag of {0} returned {1}.", driveLetter, rc));
                    }
                    return;
                }
            }
            throw new MonitorException(string.Format("No volume found for {0}.", driveLetter));
        }
    }
}
