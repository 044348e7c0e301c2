using System;
using System.Runtime.Serialization.Formatters.Binary;
using SM.LogManager.Lib.Reports;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using ServerManager.Lib.Groups;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Security;
using ServerManager.Lib.History;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Reports
{
    [Serializable]
    public class ReportCfg : BaseGroupAssignmentCfg
    {
        EnableDisableCfg enableDisableCfg;
        bool autoOpen;
        uint scheduleId;
        bool retainHistory;
        ushort retainHistoryDays;
        FkIdsCfg completeActionIdsCfg;
        ActionsCfg errorActionsCfg;
        BaseReportCfg baseCfg;
        bool dropEmptyReports = false;
        /// <summary>
        /// Assignment id lists are kept outside the dat. SerializeToPacket writes them and
        /// SerializeOut does not. Their changes are tracked by their own flags, not by IsDirty.
        /// </summary>
        List<uint> assignedHostIds; //only used server side.  This can improve
        bool assignedHostsIsDirty; //only used server side.  This can improve
        List<uint> assignedHostGroupIds; //only used server side.  This can improve
        bool assignedHostGroupsIsDirty; //only used server side.  This can improve

        //performance by being called only once in a cycle.
        const byte VERSION_1 = 1;
        const byte VERSION_2 = 2;
        const byte VERSION_3 = 3;

        const ushort DEFAULT_RETAIN_HISTORY_DAYS = 30;

        public ReportCfg(Dats dats)
            : this(dats, 0)
        {
        }

        /// <summary>
        /// SetDefaultValues runs while baseCfg is still null, so base defaults are skipped. Its
        /// property setters mark the report dirty anyway.
        /// </summary>
        public ReportCfg(Dats dats, uint parentId)
            : base(dats, dats.ReportGroupsDat, parentId)
        {
            SetDefaultValues();
            assignedHostIds = new List<uint>();
            assignedHostGroupIds = new List<uint>();

            isNew = true;
            isDirty = true;
        }

        /// <summary>
        /// Copy operation constructor.  This will call the 
        /// constructor that takes copy as false
        /// </summary>
        /// <param name="cfg"></param>
        public ReportCfg(ReportCfg cfg)
            : this(cfg.Dats, cfg, false)
        {
        }
        /// <summary>
        /// Copy operation constructor. This constructor will call the 
        /// constructor that takes the copy as false
        /// </summary>
        /// <param name="dats"></param>
        /// <param name="cfg"></param>
        public ReportCfg(Dats dats, ReportCfg cfg)
            : this(dats, cfg, false)
        {
        }
        /// <summary>
        /// Copy Operation constructor.  This constructor takes another
        /// reportCfg and copies the values of that ReportCfg into this
        /// object.  It does not copy the id of that passed in object.
        /// Also, it creates a copy of the baseCfg so if the baseCfg is
        /// edited, the original baseCfg is not edited in parallel.
        /// </summary>
        public ReportCfg(Dats dats, ReportCfg cfg, bool copy)
            : base(dats, dats.ReportGroupsDat, cfg, copy)
        {
            // A copy gets the next free name when its name is already used in ReportsDat.
            if (copy && dats.ReportsDat.Contains(name))
                name = dats.ReportsDat.GetNextAvailableName( name);

            // Nested cfgs are rebuilt from the source, so editing this report never changes the
            // source report.
            enableDisableCfg = new EnableDisableCfg(cfg.EnableDisableCfg);
            autoOpen = cfg.AutoOpen;
            scheduleId = cfg.ScheduleId;
            retainHistory = cfg.RetainHistory;
            retainHistoryDays = cfg.RetainHistoryDays;
            completeActionIdsCfg = new FkIdsCfg(cfg.CompleteActionIdsCfg);
            errorActionsCfg = new ActionsCfg(cfg.ErrorActionsCfg);
            dropEmptyReports = cfg.DropEmptyReports;
            baseCfg = ReportFactory.CreateBaseReportCopy(this, cfg.BaseCfg);
            // A plain copy takes the source's lists through getters that return new lists, so
            // nothing is shared. A named copy starts with no assignments.
            if (!copy)
            {
                assignedHostIds = cfg.AssignedHostIds;
                assignedHostGroupIds = cfg.AssignedHostGroupIds;
            }
            else
            {
                assignedHostIds = new List<uint>();
                assignedHostGroupIds = new List<uint>();
            }
        }

        /// <summary>
        /// Reads the dat format. Field order must match SerializeOut. Version 1 has no autoOpen and
        /// versions below 3 have no dropEmptyReports, so both stay false. Version 0 or above 3
        /// throws. Host and host group ids then come from the link dats, not the stream.
        /// </summary>
        public ReportCfg(Dats dats, BinaryReader br)
        : base(dats, dats.ReportGroupsDat, br)
        {
            byte reportVer = br.ReadByte();

            if (reportVer > VERSION_3 || reportVer == 0)
            {
                throw new Exception("ReportCfg: Invalid version");
            }

            enableDisableCfg = new EnableDisableCfg(br);

            if (reportVer > VERSION_1)
                autoOpen = br.ReadBoolean();

            scheduleId = br.ReadUInt32();
            retainHistory = br.ReadBoolean();
            retainHistoryDays = br.ReadUInt16();
            completeActionIdsCfg = new FkIdsCfg(br);
            errorActionsCfg = new ActionsCfg(br);

            if (reportVer > VERSION_2)
                dropEmptyReports = br.ReadBoolean();

            // The type comes before the base cfg because the factory uses it to pick which cfg to
            // read. SerializeOut writes it in the same place.
            ReportTypes type = (ReportTypes)br.ReadUInt16();

            baseCfg = ReportFactory.CreateBaseCfg(type, this, br);
            LoadHostAssignments();
            LoadHostGroupAssignments();
        }


        /// <summary>
        /// Reads the packet format written by SerializeToPacket, which writes both lists. When a
        /// flag is false, that list is not kept and stays null.
        /// </summary>
        public ReportCfg(Dats dats, BinaryReader br, bool loadHostAssignments, bool loadHostGroupAssignments)
        : base(dats, dats.ReportGroupsDat, br)
        {
            byte reportVer = br.ReadByte();

            if (reportVer > VERSION_3 || reportVer == 0)
            {
                throw new Exception("ReportCfg: Invalid version");
            }

            enableDisableCfg = new EnableDisableCfg(br);

            if (reportVer > VERSION_1)
                autoOpen = br.ReadBoolean();

            scheduleId = br.ReadUInt32();
            retainHistory = br.ReadBoolean();
            retainHistoryDays = br.ReadUInt16();
            completeActionIdsCfg = new FkIdsCfg(br);
            errorActionsCfg = new ActionsCfg(br);

            if (reportVer > VERSION_2)
                dropEmptyReports = br.ReadBoolean();

            ReportTypes type = (ReportTypes)br.ReadUInt16();

            baseCfg = ReportFactory.CreateBaseCfg(type, this, br);

            if (loadHostAssignments)
            {
                assignedHostIds = new List<uint>();

                // An Int32 count followed by that many uint ids. A count of 0 gives an empty list.
                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    uint id = br.ReadUInt32();
                    assignedHostIds.Add(id);
                }
            }
            else if (loadHostGroupAssignments)
            {
                // Step over the host ids so the group count is read from its own place.
                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                    br.ReadUInt32();
            }

            if (loadHostGroupAssignments)
            {
                assignedHostGroupIds = new List<uint>();

                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    uint id = br.ReadUInt32();
                    assignedHostGroupIds.Add(id);
                }
            }
        }

        /// <summary>
        /// Constructor that takes a SM report and converts it into
        /// the IM format.
        /// </summary>
        /// <param name="dats"></param>
        /// <param name="cfg"></param>
        /// <param name="scheduleCfg"></param>
        /// <param name="actionMappings"></param>
        public ReportCfg(Dats dats, SM.LogManager.Lib.Reports.BaseReportCfg cfg, ScheduleCfg scheduleCfg,
                         Dictionary<uint, ActionCfg> actionMappings)
            : this(dats)
        {
            name = cfg.Name;
            description = cfg.Description;
            enableDisableCfg.Enabled = cfg.Enabled;
            scheduleId = scheduleCfg.Id;
            errorActionsCfg = new ActionsCfg(cfg.ErrorCfg.ActionsCfg, cfg.ErrorCfg.ActionRulesCfg, actionMappings);
            dropEmptyReports = cfg.DropEmptyReports;

        }

        /// <summary>
        /// For report id 7 this gives "&lt;CommonApplicationDataPath&gt;\State\report-7.state".
        /// </summary>
        public string StateFileName
        {
            get { return GetStateFileName(id); }
        }

        public static string GetStateFileName(uint reportId)
        {
            return string.Format("{0}\\State\\report-{1}.state",
                             FileSystemHelper.CommonApplicationDataPath, reportId);
        }

        /// <summary>
        /// True if this report or any nested cfg has changes. The assignment flags are not
        /// included. baseCfg must be set.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (base.IsDirty)
                    return true;

                if (enableDisableCfg.IsDirty)
                    return true;

                if (completeActionIdsCfg.IsDirty)
                    return true;

                if (errorActionsCfg.IsDirty)
                    return true;

                if (baseCfg.IsDirty)
                    return true;

                return isDirty;
            }
        }

        public EnableDisableCfg EnableDisableCfg
        {
            get { return enableDisableCfg; }
            // Marks dirty only when a different instance is assigned.
            set { if (enableDisableCfg != value) { enableDisableCfg = value; isDirty = true; } }
        }

        public bool AutoOpen
        {
            get { return autoOpen; }
            set { if (autoOpen != value)  { autoOpen = value; isDirty = true;} }
        }

        public bool DropEmptyReports
        {
            get { return dropEmptyReports; }
            set { if (dropEmptyReports != value) { dropEmptyReports = value; isDirty = true; } }
        }

        public uint ScheduleId
        {
            get { return scheduleId; }
            set { if (scheduleId != value) { scheduleId = value; isDirty = true; } }
        }

        public bool RetainHistory
        {
            get { return retainHistory; }
            set { if (retainHistory != value) { retainHistory = value; isDirty = true; } }
        }

        public ushort RetainHistoryDays
        {
            get { return retainHistoryDays; }
            set { if (retainHistoryDays != value) { retainHistoryDays = value; isDirty = true; } }
        }

        public FkIdsCfg CompleteActionIdsCfg
        {
            get { return completeActionIdsCfg; }
            // Unlike the value setters, this marks dirty even when the same instance is assigned.
            set { completeActionIdsCfg = value; isDirty = true; }
        }

        public ActionsCfg ErrorActionsCfg
        {
            get { return errorActionsCfg; }
            set { errorActionsCfg = value; isDirty = true;}
        }

        public bool AssignedHostsIsDirty
        {
            get { return assignedHostsIsDirty; }
            set { assignedHostsIsDirty = value; }
        }

        public bool AssignedHostGroupsIsDirty
        {
            get { return assignedHostGroupsIsDirty; }
            set { assignedHostGroupsIsDirty = value; }
        }

        public BaseReportCfg BaseCfg
        {
            get { return baseCfg; }
            set { baseCfg = value; isDirty = true; }
        }

        /// <summary>
        /// Display text that falls back to a fixed message when SchedulesDat returns no item for
        /// scheduleId.
        /// </summary>
        public string Schedule
        {
            get
            {
                string s;
                ScheduleCfg cfg = dats.SchedulesDat.GetItem(scheduleId);

                if (cfg == null)
                    s = "No schedule assigned";
                else
                    s = cfg.ToString();

                return s;
            }
        }
        #region Override Methods from BaseCfg

        public override BaseTreeNode CreateTreeNode(IMainForm mainForm, BaseTreeNode parentTN)
        {
            return new ReportTreeNode(mainForm, this, parentTN);
        }

        /// <summary>
        /// Writes this item to the output BinaryWriter only server specific
        /// items.  Should be called before anything else.  Items edited
        /// on the client must call the base.SerializeOut(bw) to allow the
        /// base class to write this only this classes data to the stream.
        /// </summary>
        /// <param name="bw"></param>
        public override void SerializeOut(BinaryWriter bw)
        {
            // Base data goes first, then the version byte. Because VERSION_3 is always written,
            // every optional field is present and the reader's version checks pass.
            base.SerializeOut(bw);
            bw.Write(VERSION_3);

            enableDisableCfg.SerializeOut(bw);
            bw.Write(autoOpen);
            bw.Write(scheduleId);
            bw.Write(retainHistory);
            bw.Write(retainHistoryDays);
            completeActionIdsCfg.SerializeOut(bw);
            errorActionsCfg.SerializeOut(bw);
            bw.Write(dropEmptyReports);
            bw.Write((ushort)baseCfg.Type);
            baseCfg.SerializeOut(bw);

            isNew = false;
            isDirty = false;
        }

        /// <summary>
        /// Same layout as SerializeOut, followed by the host ids and then the host group ids, each
        /// as an Int32 count and that many uints. Read back by the four-argument constructor with
        /// both flags true. Also clears both assignment dirty flags.
        /// </summary>
        public void SerializeToPacket(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(VERSION_3);

            enableDisableCfg.SerializeOut(bw);
            bw.Write(autoOpen);
            bw.Write(scheduleId);
            bw.Write(retainHistory);
            bw.Write(retainHistoryDays);
            completeActionIdsCfg.SerializeOut(bw);
            errorActionsCfg.SerializeOut(bw);
            bw.Write(dropEmptyReports);
            bw.Write((ushort)baseCfg.Type);
            baseCfg.SerializeOut(bw);


            //host assignments should not be written to the dat.  These are put in the database
            bw.Write(assignedHostIds.Count);
            foreach (uint id in assignedHostIds)
            {
                bw.Write(id);
            }


            //host group assignments should not be written to the dat.  These are put in the database
            bw.Write(assignedHostGroupIds.Count);
            foreach (uint id in assignedHostGroupIds)
            {
                bw.Write(id);
            }

            isNew = false;
            isDirty = false;
            assignedHostsIsDirty = false;
            assignedHostGroupsIsDirty = false;

        }

        /// <summary>
        /// Goes through the property setters, so changed values mark the report dirty. The
        /// scheduleId is not reset here.
        /// </summary>
        public override void SetDefaultValues()
        {
            this.EnableDisableCfg = new EnableDisableCfg();
            this.RetainHistory = true;
            this.RetainHistoryDays = DEFAULT_RETAIN_HISTORY_DAYS;
            this.CompleteActionIdsCfg = new FkIdsCfg();
            this.ErrorActionsCfg = new ActionsCfg();
            this.DropEmptyReports = false;
            this.AutoOpen = false;
            if (this.baseCfg != null)
                this.baseCfg.SetDefaultValues();
        }
        
        #endregion

        #region Helper methods
        /// <summary>
        /// Loops through the Complete and Error Action Cfgs checking if this
        /// Action is in there.
        /// </summary>
        /// <param name="actionCfg"></param>
        /// <returns></returns>
        public bool References(ActionCfg actionCfg)
        {
            // An action counts as referenced when it is in either the complete actions or the
            // error actions.
            if (completeActionIdsCfg.ContainsId(actionCfg.Id))
                return true;

            if (errorActionsCfg.ActionIdsCfg.ContainsId(actionCfg.Id))
                return true;

            return false;
        }

        public void RemoveReferences(ActionCfg actionCfg)
        {
            completeActionIdsCfg.RemoveId(actionCfg.Id);
            errorActionsCfg.ActionIdsCfg.RemoveId(actionCfg.Id);
        }

        public bool ReferencesFilter(FilterCfg filterCfg)
        {
            return baseCfg.References(filterCfg);
        }

        public void RemoveFilterReferences(FilterCfg filterCfg)
        {
            baseCfg.RemoveReferences(filterCfg);
        }

        public bool References(ScheduleCfg scheduleCfg)
        {
            return scheduleId == scheduleCfg.Id;
        }

        public void RemoveReferences(ScheduleCfg scheduleCfg)
        {
            if (scheduleId == scheduleCfg.Id)
            {
                // Set through the property so the report is marked dirty. Id 0 means no schedule,
                // which ValidateSchedule rejects for enabled reports.
                ScheduleId = 0;
            }
        }


        /// <summary>
        /// Checks only the name and schedule, not the actions or base cfg.
        /// </summary>
        public void ValidateGeneral()
        {
            base.ValidateConfiguration();//valides the basecfg name requirements
            ValidateSchedule();
        }

        public override void ValidateConfiguration()
        {
            base.ValidateConfiguration(); //Validates the base cfg ( name )
            ValidateSchedule();
            ValidateActions();
            baseCfg.ValidateConfiguration();
        }

        public void ValidateSchedule()
        {
            if (enableDisableCfg.Enabled)
            {
                if (scheduleId == 0)
                    throw new Exception("Please schedule a frequency to run this report.");
            }
        }

        /// <summary>
        /// An enabled report needs at least one complete action of type Email, message box or File.
        /// Error actions do not count toward this.
        /// </summary>
        public void ValidateActions()
        {
            if (enableDisableCfg.Enabled)
            {
                bool hasEmail = false;
                foreach (uint actionId in completeActionIdsCfg.Ids)
                {
                    ActionTypes type = dats.ActionsDat.GetItem(actionId).Type;
                    switch (type)
                    {
                        case ActionTypes.Email:
                        case ActionTypes.MessageBox:
                        case ActionTypes.File:
                            hasEmail = true;
                            break;
                    }
                }

                if (!hasEmail)
                    throw new Exception("Please assign at least one email, file output or message box action type.");
            }
        }

        /// <summary>
        /// This method combines all the assigned Host Cfgs from the assigned Host Groups 
        /// and the assigned Hosts
        /// </summary>
        /// <returns></returns>
        public List<HostCfg> GetAssignedHostTree()
        {
            // Id 0 uses the in-memory assignment lists instead of querying the link dats.
            if (id == 0)//root report cfg
                return GetLocalAssignedHostTree();

            List<HostCfg> hostCfgs = new List<HostCfg>();
            hostCfgs.AddRange(dats.HostReportLinksDat.GetAssignedHosts(this));

            //get the tree based off the assigned groups ids
            foreach (ReportGroupCfg groupCfg in dats.ReportGroupsDat.GetItems(GroupAssignmentsCfg.Ids))
            {
                hostCfgs.AddRange(groupCfg.GetAssignedHostTree());
            }

            //get the assigned host group tree
            foreach (HostGroupCfg groupCfg in dats.HostGroupReportLinksDat.GetAssignedHostGroups(this))
            {
                hostCfgs.AddRange(groupCfg.GetAssignedHostTree());
            }

            // Sorted by Host, then duplicates removed under HostCfg equality. A host reached both
            // directly and through a group appears once, in the first position found.
            var hosts = hostCfgs.OrderBy(i => i.Host);
            var distinctHosts = hosts.Distinct();
            return distinctHosts.ToList();
        }

        /// <summary>
        /// This method combines all the assigned Host Cfgs from the assigned Host Groups 
        /// and the assigned Hosts in memory.  This should not query the database like
        /// the Dat methods do.
        /// </summary>
        /// <returns></returns>
        private List<HostCfg> GetLocalAssignedHostTree()
        {
            List<HostCfg> hostCfgs = new List<HostCfg>();
            hostCfgs.AddRange(this.AssignedHostsCfgs);

            foreach (HostGroupCfg groupCfg in this.AssignedHostGroupsCfgs)
                hostCfgs.AddRange(groupCfg.GetAssignedHostTree());

            var hosts = hostCfgs.OrderBy(i => i.Host);
            var distinctHosts = hosts.Distinct();
            return distinctHosts.ToList();
        }

        #endregion

        #region Host Assignment Methods
        /// <summary>
        /// Returns a list of the populated HostCfgs for the assigned Host IDs only.
        /// </summary>
        public List<HostCfg> AssignedHostsCfgs
        {
            get { return dats.HostsDat.GetItems(assignedHostIds); }
        }

        /// <summary>
        /// Returns the list of assigned Host IDs
        /// </summary>
        public List<uint> AssignedHostIds
        {
            // The getter returns a copy, so changing it does not alter the assignments or set the
            // dirty flag. The setter stores the given list itself and leaves the flag unchanged.
            get { return assignedHostIds.ToList(); }
            set { assignedHostIds = value; }
        }



        /// <summary>
        /// Takes a host cfg that is assigned and adds it
        /// to the assigned host list
        /// </summary>
        /// <param name="hostCfg"></param>
        public bool AssignHost(HostCfg hostCfg)
        {
            // Duplicates are ignored. Returns true only when the id was added.
            if (!assignedHostIds.Contains(hostCfg.Id))
            {
                assignedHostIds.Add(hostCfg.Id);
                assignedHostsIsDirty = true;
                return true;
            }

            return false;
        }

        public void AssignHosts(List<HostCfg> hostCfgs)
        {
            foreach (HostCfg hostCfg in hostCfgs)
            {
                if (!assignedHostIds.Contains(hostCfg.Id))
                {
                    assignedHostIds.Add(hostCfg.Id);
                    assignedHostsIsDirty = true;
                }
            }
        }

        /// <summary>
        /// Clears the assigned host list
        /// </summary>
        public void ClearAssignedHosts()
        {
            // Clearing an empty list does not mark it dirty.
            if (assignedHostIds.Count > 0)
            {
                assignedHostIds.Clear();
                assignedHostsIsDirty = true;
            }
        }

        /// <summary>
        /// Use the lookup dictionary in the HostReportLinksDat structure to
        /// quickly determine if the hostId is already assigned to this 
        /// ReportCfg.  Returns true if is assigned.
        /// </summary>
        /// <param name="hostId"></param>
        public bool IsHostAssigned(uint hostId)
        {
            return assignedHostIds.Contains(hostId);
        }

        /// <summary>
        /// Fills the lookup dictionary in the HostReportLinksDat structure with
        /// the assigned ReportCfgs that coorespond to this host id.  This only
        /// stores id numbers and does not store this ReportCfg since it already
        /// exists and can later be retrieved from the ReportsDat structure.
        /// </summary>
        /// <param name="hostId"></param>
        /// <returns></returns>
        public void LoadHostAssignments()
        {
            // Replaces the in-memory list with the stored links and clears the flag, so unsaved
            // assignment changes are discarded.
            assignedHostIds = dats.HostReportLinksDat.GetAssignedHostIds(this);
            assignedHostsIsDirty = false;
        }
        /// <summary>
        /// Removes the host cfg from the assigned host cfgs.
        /// </summary>
        /// <param name="hostCfg"></param>
        public void UnAssignHost(HostCfg hostCfg)
        {
            if (assignedHostIds.Remove(hostCfg.Id))
                assignedHostsIsDirty = true;
        }
        public void UnAssignHosts(List<HostCfg> hostCfgs)
        {
            foreach (HostCfg hostCfg in hostCfgs)
            {
                if (assignedHostIds.Remove(hostCfg.Id))
                    assignedHostsIsDirty = true;
            }
        }
        #endregion


        #region Host Group Assignment Methods

        /// <summary>
        /// Returns a list of the populated HostGroupCfgs for the assigned Host Group IDs.
        /// </summary>
        public List<BaseGroupCfg> AssignedHostGroupsCfgs
        {
            get { return dats.HostGroupsDat.GetItems(assignedHostGroupIds); }
        }

        /// <summary>
        /// Returns the list of assigned Host Group IDs
        /// </summary>
        public List<uint> AssignedHostGroupIds
        {
            get { return assignedHostGroupIds.ToList(); }
            set { assignedHostGroupIds = value; }
        }

        /// <summary>
        /// Takes a host cfg that is assigned and adds it
        /// to the assigned host list
        /// </summary>
        /// <param name="hostCfg"></param>
        public bool AssignHostGroup(HostGroupCfg hostGroupCfg)
        {
            // A null group is stored as id 0, the same id AssignToRootHostGroup uses.
            uint id = (hostGroupCfg == null) ? 0 : hostGroupCfg.Id;
            if (!assignedHostGroupIds.Contains(id))
            {
                assignedHostGroupIds.Add(id);
                assignedHostGroupsIsDirty = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Id 0 stands for the root host group. Returns false if it is already assigned.
        /// </summary>
        public bool AssignToRootHostGroup()
        {
            if (!assignedHostGroupIds.Contains(0))
            {
                assignedHostGroupIds.Add(0);
                assignedHostGroupsIsDirty = true;
                return true;
            }

            return false;
        }

        public void AssignHostGroups(List<HostGroupCfg> hostGroupCfgs)
        {
            foreach (HostGroupCfg hostGroupCfg in hostGroupCfgs)
            {
                if (!assignedHostGroupIds.Contains(hostGroupCfg.Id))
                {
                    assignedHostGroupIds.Add(hostGroupCfg.Id);
                    assignedHostGroupsIsDirty = true;
                }
            }
        }

        /// <summary>
        /// Clears the assigned host group list
        /// </summary>
        public void ClearAssignedHostGroups()
        {
            if (assignedHostGroupIds.Count > 0)
            {
                assignedHostGroupIds.Clear();
                assignedHostGroupsIsDirty = true;
            }
        }

        /// <summary>
        /// Use the lookup dictionary in the HostreportLinksDat structure to
        /// quickly determine if the hostGrouperId is already assigned to this 
        /// ReportCfg.  Returns true if is assigned.
        /// </summary>
        /// <param name="hostGroupId"></param>
        public bool IsHostGroupAssigned(uint hostGroupId)
        {
            return assignedHostGroupIds.Contains(hostGroupId);
        }

        /// <summary>
        /// Fills the lookup dictionary in the HostReportLinksDat structure with
        /// the assigned ReportCfgs that coorespond to this host group id.  This only
        /// stores id numbers and does not store this ReportCfg since it already
        /// exists and can later be retrieved from the ReportsDat structure.
        /// </summary>
        /// <param name="hostGroupId"></param>
        /// <returns></returns>
        public void LoadHostGroupAssignments()
        {
            // Group links are looked up by id, while host links are looked up by passing this
            // report.
            assignedHostGroupIds = dats.HostGroupReportLinksDat.GetAssignedHostGroupIds(id);
            assignedHostGroupsIsDirty = false;
        }
        /// <summary>
        /// Removes the host cfg from the assigned host cfgs.
        /// </summary>
        /// <param name="hostCfg"></param>
        public void UnAssignHostGroup(HostGroupCfg hostGroupCfg)
        {
            if (assignedHostGroupIds.Remove(hostGroupCfg.Id))
                assignedHostGroupsIsDirty = true;
        }
        public void UnAssignHostGroups(List<HostGroupCfg> hostGroupCfgs)
        {
            foreach (HostGroupCfg cfg in hostGroupCfgs)
            {
                if (assignedHostGroupIds.Remove(cfg.Id))
                    assignedHostGroupsIsDirty = true;
            }
        }
        #endregion

        /// <summary>
        /// Matches by Id, not by reference. An empty list gives false.
        /// </summary>
        public static bool ListContains(List<ReportCfg> reportCfgs, ReportCfg reportCfgToCheck)
        {
            foreach (ReportCfg cfg in reportCfgs)
            {
                if (cfg.Id == reportCfgToCheck.Id)
                    return true;
            }
            return false;
        }
    
        /// <summary>Key of the document view that shows this report's results; each unsaved report (id 0) has its own.</summary>
        public string ExplorerDocumentViewKey
        {
            get { return string.Format("E{0}_{1}", id != 0 ? id.ToString() : "0" + unsavedViewId, IpcServerCfgId); }
        }
        private readonly Guid unsavedViewId = Guid.NewGuid();
    }
}
