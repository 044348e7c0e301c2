/*
 * Defines the start, stop and restart Windows service action. ManageServiceCfg stores a service
 * key, a display name and a function, keeps them in a versioned binary form, and carries them out
 * on a host through a WMI Service object. The key selects the service, while the name appears only
 * in default names and messages. Test builds synthetic monitor data and calls Execute without an
 * observer, so failures throw. Setters mark the config dirty on change, and SerializeOut clears
 * the new and dirty flags.
 */
using System;
using System.IO;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using System.Management;
using ServerManager.Lib.Monitors;
using System.Threading;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Wmi.WindowsService;
using ServerManager.Lib.Wmi;

namespace ServerManager.Lib.Actions.ManageService
    {
    /// <summary>
    /// Configuration for one service action bound to a host.
    /// </summary>
    [Serializable()]
    public class ManageServiceCfg : BaseHostActionCfg
        {
        /// <summary>
        /// In 100 ns ticks, 300,000,000 gives a restarted service 30 seconds to reach Stopped. The
        /// field is public and static, so changing it affects every instance at once.
        /// </summary>
        public static int TIMEOUT = 300000000;
        const byte VERSION_1 = 1;

        string key;
        string name;
        ServiceFunction function;


        /// <summary>
        /// A new configuration gets its defaults and is flagged new and dirty until it is
        /// serialized.
        /// </summary>
        public ManageServiceCfg(ActionCfg actionCfg) : base(actionCfg)
            {
            SetDefaultValues();
            this.isNew = true;
            this.isDirty = true;
            }

        /// <summary>
        /// Takes the key, name and function from cfg and passes the copy flag on to the base
        /// constructor.
        /// </summary>
        public ManageServiceCfg(ActionCfg actionCfg, ManageServiceCfg cfg, bool copy) : base(actionCfg, cfg, copy)
            {
            key = cfg.Key;
            name = cfg.Name;
            function = cfg.Function;
            }

        /// <summary>
        /// Reads after the base fields, in SerializeOut order: key, name, then the function byte.
        /// Only version 1 exists, so 0 or any higher value throws.
        /// </summary>
        public ManageServiceCfg(ActionCfg actionCfg, BinaryReader br) : base(actionCfg, br)
            {
            byte version;

            version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
                throw(new Exception("ManageServiceCfg: Invalid version"));
            key = br.ReadString();
            name = br.ReadString();
            function = (ServiceFunction)br.ReadByte();
            }

        /// <summary>
        /// Assigns through the setters, so changed values also set isDirty. The default function is
        /// Restart, with an empty key and name.
        /// </summary>
        public override void SetDefaultValues()
            {
            base.SetDefaultValues();
 
            Key = string.Empty;
            Name = string.Empty;
            Function = ServiceFunction.Restart;
            }

        public override ActionTypes Type { get { return ActionTypes.ManageService; } }

        /// <summary>
        /// Example: name Worker with function Restart gives "Restart Worker". An empty name gives
        /// "Restart Service".
        /// </summary>
        public override string DefaultName
            {
            get
                {
                if (!string.IsNullOrEmpty(name))
                    return(string.Format("{0} {1}", function, name));
                return(string.Format("{0} Service", function));
                }
            }

        /// <summary>
        /// Each setter sets isDirty only when the value actually changes.
        /// </summary>
        public string Key
            {
            get { return(key); }
            set
                {
                if (key != value)
                    {
                    key = value;
                    isDirty = true;
                    }
                }
            }

        public string Name
            {
            get { return(name); }
            set
                {
                if (name != value)
                    {
                    name = value;
                    isDirty = true;
                    }
                }
            }

        public ServiceFunction Function
            {
            get { return(function); }
            set
                {
                if (function != value)
                    {
                    function = value;
                    isDirty = true;
                    }
                }
            }

        /// <summary>
        /// Delegates to the IPC client when one exists and skips the local checks. Locally only the
        /// key must be non-empty; the name is not checked. With a host selected, the host must
        /// exist. Connect is called explicitly so a connection failure throws here, before a
        /// Service is built for the key.
        /// </summary>
        public override void ValidateConfiguration()
            {
            if (actionCfg.Dats.IpcClient != null)
                {
                ActionCfg _actionCfg;

                _actionCfg = new ActionCfg(actionCfg.Dats, actionCfg, false);
                actionCfg.Dats.IpcClient.ValidateAction(_actionCfg);
                return;
                }

            if (string.IsNullOrEmpty(key))
                throw(new Exception(string.Format("Please specify the service to {0}.", function)));

            if (isHostValid == true)
                {
                HostCfg hostCfg;
                ManagementScope scope;
                Wmi.WindowsService.Service service;

                hostCfg = actionCfg.Dats.HostsDat.GetItem(hostId);
                if (hostCfg == null)
                    throw(new Exception("Please select the computer."));

                scope = ServerManager.Lib.Wmi.WmiHelper.GetManagementScope(hostCfg);
                scope.Connect();
                service = new Wmi.WindowsService.Service(scope, key);
                }
            }

        /// <summary>
        /// Writes version 1 and then the fields in the order the BinaryReader constructor reads
        /// them. Clearing isNew and isDirty marks the config as saved.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
            {
            base.SerializeOut(bw);

            bw.Write(VERSION_1);
            bw.Write(key);
            bw.Write(name);
            bw.Write((byte)function);

            this.isNew = false;
            this.isDirty = false;
            }

        /// <summary>
        /// Compares only key, name and function, not the base host fields.
        /// </summary>
        public override bool Equals(object obj)
            {
            if (object.ReferenceEquals(this, obj))	return(true);

            ManageServiceCfg that = obj as ManageServiceCfg;
            if (that == null)	return(false);

            if (key != that.key)	return(false);
            if (name != that.name)	return(false);
            if (function != that.function)	return(false);

            return(true);
            }

        public override int GetHashCode()
            {
            return base.GetHashCode();
            }

        /// <summary>
        /// The key is checked after GetTestHostCfg and before any IPC call. Over IPC the remote
        /// result string is returned as is; locally, a null observer makes Execute throw on
        /// failure.
        /// </summary>
        public override string Test()
            {
            HostCfg hostCfg;
            ActionCfg _actionCfg;

            hostCfg = GetTestHostCfg();

            if (string.IsNullOrEmpty(key))
                throw(new Exception(string.Format("Please specify the service to {0}.", function)));

            if (actionCfg.Dats.IpcClient != null)
                {
                _actionCfg = new ActionCfg(actionCfg.Dats, actionCfg, false);
                return(actionCfg.Dats.IpcClient.TestAction(_actionCfg));
                }

            MonitorActionData _ad = new MonitorActionData(new HostTemplateContainer(hostCfg, null), new MonitorResult(MonitorStates.OK, "Manage Service Test"));

            _ad.ActionId = this.actionCfg.Id;
            _ad.Message = "Manage Service Test";
            _ad.ShortMessage = "Manage Service Test";

            Execute(_ad, null, null);

            switch (function)
                {
                case ServiceFunction.Start:
                    return(string.Format("Successfully started the '{0}' service on {1}.", name, hostCfg.Host));
                case ServiceFunction.Stop:
                    return(string.Format("Successfully stopped the '{0}' service on {1}.", name, hostCfg.Host));
                case ServiceFunction.Restart:
                    return(string.Format("Successfully restarted the '{0}' service on {1}.", name, hostCfg.Host));
                }

            throw(new NotImplementedException());
            }

        /// <summary>
        /// Every function runs on a Service built from the host's WMI scope and the key. There is
        /// no tag replacement, and no progress messages are sent before the work.
        /// </summary>
        public override void Execute(ActionData actionData, object overrideData, IStatus observer)
            {
            HostCfg hostCfg = GetHostCfg(actionData);

            try
                {
                ManagementScope scope = ServerManager.Lib.Wmi.WmiHelper.GetManagementScope(hostCfg);
                Wmi.WindowsService.Service service = new Wmi.WindowsService.Service(scope, key);

                switch (function)
                    {
                    // Restart stops the service, then every 100 ms builds a fresh Service so State
                    // is read again, until it reports "Stopped". After TIMEOUT (30 s) it throws,
                    // and the start is never attempted.
                    case ServiceFunction.Restart:
                        service.StopService();

                        DateTime start = DateTime.Now;

                        while (service.State != "Stopped")
                            {
                            DateTime now = DateTime.Now;
                            if (((start.Ticks) + TIMEOUT) < now.Ticks)
                                throw(new Exception("Timedout waiting for the service to stop."));
                            Thread.Sleep(100);
                            service = new Wmi.WindowsService.Service(scope, key);
                            }

                        service.StartService();
                        break;
                    case ServiceFunction.Stop:
                        service.StopService();
                        break;
                    case ServiceFunction.Start:
                        service.StartService();
                        break;
                    }

                // Success is reported only when the switch finished without throwing.
                if (observer != null)
                    {
                    switch (function)
                        {
                        case ServiceFunction.Start:
                            observer.Status(Priority.Notice, string.Format("Successfully started the '{0}' service on {1}.  Action: {2}", name, hostCfg.Host, actionCfg.Name));
                            break;
                        case ServiceFunction.Stop:
                            observer.Status(Priority.Notice, string.Format("Successfully stopped the '{0}' service on {1}.  Action: {2}", name, hostCfg.Host, actionCfg.Name));
                            break;
                        case ServiceFunction.Restart:
                            observer.Status(Priority.Notice, string.Format("Successfully restarted the '{0}' service on {1}.  Action: {2}", name, hostCfg.Host, actionCfg.Name));
                            break;
                        }
                    }
                }
            catch (Exception e)
                {
                // Without an observer the exception reaches the caller, which is how Test reports
                // failures. With one, it becomes an Error status and is swallowed.
                if (observer == null)	throw;
                observer.Status(Priority.Error, string.Format("Failed to {2} the '{0}' service on {1}.  Action: {3}  Error: {4}", name, hostCfg.Name, function.ToString().ToLower(), actionCfg.Name, e.Message));
                }
            }
        }
    }
