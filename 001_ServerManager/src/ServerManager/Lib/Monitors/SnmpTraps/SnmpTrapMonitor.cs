/*
 * Watches SNMP traps for one host by listening to the shared trap server event instead of polling.
 * Start subscribes and records an OK "Listening..." state. Each trap from this host is counted;
 * one whose OID the template matches fires the trigger actions, unless the state is already
 * Critical with suppression on. The trap is then saved as a Critical result and pushed to
 * listeners. A failure while handling a trap becomes an error result governed by the error action
 * rules, optionally under the host mutex; SignalStop unsubscribes, and Execute only reports the
 * last stored result.
 */
using System;
using System.Collections.Generic;

using ServerManager.Lib;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Export;
using ServerManager.Lib.IO;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Snmp;
using OnTrapReceived = ServerManager.Lib.Snmp.SnmpServerHelper.OnTrapReceived;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.SnmpTraps;

using Lextm.SharpSnmpLib;

namespace ServerManager.Lib.Monitors.SnmpTraps
{
    public class SnmpTrapMonitor : BaseMonitor
    {
        private object synchObject = new object();

        private SnmpTrapTemplateCfg typeCfg;
        private StateDat typeState;
        private OnTrapReceived onTrapReceived;
        /// <summary>
        /// Holds the trap counters and the current state; loaded from the state data in Initialize
        /// and replaced by a new result on each matching trap or failure.
        /// </summary>
        private SnmpTrapResult result;
        private Dats dats;

        public SnmpTrapMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer)
            : base(hostCfg, templateCfg, startDateTime, observer)
        {
            this.dats = hostCfg.Dats;
            // Loads the template configuration, the state data and its last result before any trap
            // can arrive.
            this.Initialize(false);
        }

        #region Configuration Methods
        protected override void Initialize(bool controlThread)
        {
            this.typeCfg = (SnmpTrapTemplateCfg)this.templateCfg.BaseCfg;
            this.typeState = (StateDat)TemplateFactory.GetState(hostCfg, templateCfg);
            // The cast requires the state data's result to be an SnmpTrapResult.
            this.result = (SnmpTrapResult)typeState.Result;
        }
        #endregion

        protected override MonitorStates GetMonitorState()
        {
            return typeState.MonitorState;
        }
        /// <summary>
        /// Trigger, Warning and Critical are cleared with the trigger action rules, and Error with the
        /// error action rules. Any other state is left unchanged.
        /// </summary>
        public override void ClearMonitorState(DateTime now)
        {
            switch (typeState.MonitorState)
            {
                case MonitorStates.Trigger:
                case MonitorStates.Warning:
                case MonitorStates.Critical:
                    ClearMonitorState(typeCfg.TriggerActionsCfg.ActionRulesCfg, typeState, now);
                    break;
                case MonitorStates.Error:
                    ClearMonitorState(typeCfg.ErrorActionsCfg.ActionRulesCfg, typeState, now);
                    break;
            }
        }

        public override void SignalStop()
        {
            base.SignalStop();
            // The stored delegate is the same instance added in Start, so removing it detaches
            // this monitor; clearing it makes a second stop skip the removal.
            if (onTrapReceived != null)
            {
                SnmpServerHelper.ISnmpServer.OnSnmpTrapReceived -= onTrapReceived;
                onTrapReceived = null;
            }
            Status(Priority.Info, "Shutdown");
            observer.Complete(this);
            isRunning = false;
        }

        public override void Start()
        {
            // Kept in a field so SignalStop can unsubscribe the same delegate.
            onTrapReceived += new OnTrapReceived(OnTrapReceived);
            SnmpServerHelper.ISnmpServer.OnSnmpTrapReceived += onTrapReceived;
            isRunning = true;
            // A fresh OK result marks the monitor as listening; it is saved without pending
            // actions and then shown to listeners.
            SnmpTrapResult r = new SnmpTrapResult();
            r.MonitorState = MonitorStates.OK;
            r.Message = "Listening...";
            r.EndTime = r.StartTime = DateTime.Now;
            SaveState(typeState, r, false, false);
            NotifyListeners(typeState);
        }

        /// <summary>
        /// Traps arrive through the trap server's event; running the monitor now only reports the
        /// state the traps left.
        /// </summary>
        public override MonitorResult Execute(object e, bool saveStateAndFireActions, bool updateNextTime)
        {
            // Any argument except a boolean false counts as synchronous: null gives true, and
            // false gives false.
            bool synchronousCall = !(e is bool) || (bool)e;
            MonitorResult r = typeState.Result;
            // Completion is reported to the observer only for synchronous calls that ask to save
            // state.
            if (synchronousCall && saveStateAndFireActions) observer.Complete(this);
            return r;
        }

        public void OnTrapV1Received(HostCfg sender, Lextm.SharpSnmpLib.Pipeline.TrapV1MessageReceivedEventArgs e)
        {
            // Both trap versions are reduced to the enterprise OID and the PDU variables, then
            // handled by the same code.
            OnTrapReceived(sender, e.TrapV1Message.Enterprise, e.TrapV1Message.Scope.Pdu.Variables);
        }
        public void OnTrapV2Received(HostCfg sender, Lextm.SharpSnmpLib.Pipeline.TrapV2MessageReceivedEventArgs e)
        {
            OnTrapReceived(sender, e.TrapV2Message.Enterprise, e.TrapV2Message.Scope.Pdu.Variables);
        }

        protected override void SaveState(BaseMonitorStateDat state, MonitorResult result, bool pendingActions, bool updateNextTime)
        {
            // Once a stop is signalled, nothing more is written, either to history or to the state
            // data.
            if (signalStop == true) return;
            // History first, then the state data, stamped with the current time.
            SaveToHistory(result);
            state.SaveState(DateTime.Now, result, pendingActions);
        }

        private void OnTrapReceived(HostCfg sender, ObjectIdentifier oid, IList<Variable> variables)
        {
            // The trap server event is shared across monitors, so traps from other hosts are
            // dropped here.
            if (sender.Id != hostCfg.Id)
            {
                return;
            }

            SnmpTrapActionData data;
            bool fireActions;
            bool notify;

            try
            {
                // Counters are updated before the OID filter, so unmatched traps from this host
                // count as received but not as triggered.
                result.Received++;
                result.LastTrapDT = DateTime.Now;
                if (!typeCfg.IsMatch(oid))
                {
                    Status(Priority.Debug, String.Format("OID not configured for alerting.  OID: {0}", oid));
                    return;
                }
                result.Triggered++;
                // The monitor itself is passed as the container for the action data.
                data = new SnmpTrapActionData(this, oid, variables);
                fireActions = false;
                notify = false;

                // Only a state that is already Critical can suppress. With SuppressActions on, a
                // second trap with the same OID gives the same short message, so neither actions
                // nor the notice go out; a trap with a different OID notifies listeners but still
                // fires no actions.
                switch (result.MonitorState)
                {
                    case MonitorStates.Critical:
                        if (typeCfg.TriggerActionsCfg.ActionRulesCfg.SuppressActions)
                        {
                            Status(Priority.Notice, "Suppressing actions.");
                            if (data.ShortMessage != result.Message)
                            {
                                notify = true;
                            }
                        }
                        else
                        {
                            fireActions = true;
                            notify = true;
                        }
                        break;
                    default:
                        fireActions = true;
                        notify = true;
                        break;
                } // switch

                if (fireActions)
                {
                    typeCfg.TriggerActionsCfg.FireActions(data, Dats.CommonHtmlTemplatesDat.SnmpTrapAlert, this);
                }
                // The new result is built from the previous one and then saved as Critical with
                // pending actions, whether or not actions were fired.
                result = new SnmpTrapResult(result);
                result.MonitorState = MonitorStates.Critical;
                result.Message = data.ShortMessage;
                result.EndTime = result.StartTime = DateTime.Now;
                SaveState(typeState, result, pendingActions: true, updateNextTime: false);

                if (notify)
                {
                    NotifyListeners(templateCfg, result.MonitorState, result.ShortMessage);
                }
                // Listeners get the state data on every matching trap, but the template notice
                // only when notify is set.
                NotifyListeners(typeState);
            }
            catch (Exception ex)
            {
                // A failure anywhere in handling replaces the result with a new one carrying the
                // exception.
                result = new SnmpTrapResult(DateTime.Now);
                result.Exception = ex;
                Status(Priority.Error, ex.Message);
                bool shouldFireActions = false;
                bool shouldUpdateGui = false;

                // Actions are held back only when error suppression is on and the state data says
                // this result should not trigger; otherwise they fire and the GUI updates. When
                // they are held back, the GUI still updates if the stored message differs from the
                // new one.
                if (!(templateCfg.BaseCfg.ErrorActionsCfg.ActionRulesCfg.SuppressActions == true && typeState.ShouldTrigger(result) == false))
                {
                    Status(Priority.Notice, "Firing actions...");
                    shouldFireActions = true;
                    shouldUpdateGui = true;
                }
                else
                {
                    Status(Priority.Notice, "Suppressing actions.");
                    if (typeState.Message != result.Message)
                    {
                        shouldUpdateGui = true;
                    }
                }

                bool hostIsOk = true;
                if (shouldFireActions == true)
                {
                    // With OnlyFireWhenSiblingsAreOK, reading the host state and saving this
                    // result happen under the host mutex. hostIsOk is true when the host's state
                    // is lower in enum order than this result's, and the finally releases the
                    // mutex even if the save throws.
                    if (result.MonitorState == MonitorStates.Error && templateCfg.BaseCfg.OnlyFireWhenSiblingsAreOK == true)
                    {
                        // Synchronize the save and the read of the host state to avoid a collision with another monitor.
                        try
                        {
                            hostCfg.CreateMutex();
                            hostCfg.WaitForMutex();
                            hostIsOk = hostCfg.MonitorState < result.MonitorState;
                            SaveState(typeState, result, shouldFireActions, updateNextTime: false);
                        }
                        finally
                        {
                            hostCfg.ReleaseMutex();
                        }
                    }
                    else
                    {
                        SaveState(typeState, result, shouldFireActions, updateNextTime: false);
                    }
                }
                else
                {
                    // Without actions, the result is only set on the state data in memory, and
                    // nothing is written to history.
                    typeState.Result = result;
                }

                if (shouldFireActions == true || shouldUpdateGui == true)
                {
                    MonitorActionData ad = new MonitorActionData(this, result);
                    if (shouldFireActions == true)
                    {
                        // hostIsOk can be false only when it was computed above, so without the
                        // sibling rule this check never blocks.
                        if (this.templateCfg.BaseCfg.OnlyFireWhenSiblingsAreOK && hostIsOk == false)
                        {
                            Status(Priority.Notice, "Host state is higher or equal to monitor typeState.  Suppressing actions.");
                        }
                        else
                        {
                            // Only the Error state fires error actions; any other state fires
                            // nothing here.
                            switch (result.MonitorState)
                            {
                                case MonitorStates.Error: FireErrorActions(ad); break;
                            }
                        }
                    }
                    // Listeners receive the action data whether or not the actions fired.
                    NotifyListeners(ad);
                }

                if (shouldUpdateGui == true) NotifyListeners(typeState);
            }
        }
    }
}
