using System;
using System.IO;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.DirectoryServices.Filters;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Logs.EventLogs.Filters;
using ServerManager.Lib.Logs.EventLogs.Filters.AccountManagement.SecurityGroup;
using ServerManager.Lib.Logs.EventLogs.Filters.AccountManagement.UserAccount;
using ServerManager.Lib.Logs.TextLogs.Filters;

namespace ServerManager.Lib.Filters
{
    /// <summary>
    /// A stored filter: name, description and group assignments (base class), plus the settings of
    /// its kind (BaseCfg). Written after the base fields as a version byte, the type byte and the
    /// kind's settings.
    /// </summary>
    [Serializable]
    public partial class FilterCfg : BaseGroupAssignmentCfg
    {
        private const byte VERSION_1 = 1;

        private BaseFilterCfg baseCfg;

        /// <summary>
        /// A new filter in no group whose settings the caller sets through BaseCfg.
        /// </summary>
        public FilterCfg(Dats dats)
            : base(dats, dats.FilterGroupsDat, 0)
        {
            isNew = true;
            isDirty = true;
        }

        public FilterCfg(Dats dats, FilterTypes type, uint groupId)
            : base(dats, dats.FilterGroupsDat, groupId)
        {
            baseCfg = CreateBaseCfg(type);
            isNew = true;
            isDirty = true;
        }

        public FilterCfg(FilterCfg cfg)
            : this(cfg.Dats, cfg, false)
        {
        }

        public FilterCfg(Dats dats, FilterCfg cfg)
            : this(dats, cfg, false)
        {
        }

        /// <summary>
        /// The kind's settings are rebuilt from the source, so editing one never changes the other.
        /// A copy takes the next free name when its name is already used.
        /// </summary>
        public FilterCfg(Dats dats, FilterCfg cfg, bool copy)
            : base(dats, dats.FilterGroupsDat, cfg, copy)
        {
            if (copy && dats.FiltersDat != null && dats.FiltersDat.Contains(name))
            {
                name = dats.FiltersDat.GetNextAvailableName(name);
            }
            baseCfg = CopyBaseCfg(cfg.BaseCfg, copy);
        }

        public FilterCfg(Dats dats, BinaryReader br)
            : this(dats, dats.FilterGroupsDat, br)
        {
        }

        public FilterCfg(Dats dats, FilterGroupsDat filterGroupsDat, BinaryReader br)
            : base(dats, filterGroupsDat, br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("FilterCfg: Invalid version");
            }

            FilterTypes type = (FilterTypes)br.ReadByte();
            baseCfg = ReadBaseCfg(type, br);
        }

        public FilterTypes Type
        {
            get { return baseCfg.Type; }
        }

        public BaseFilterCfg BaseCfg
        {
            get { return baseCfg; }
            set { if (baseCfg != value) { baseCfg = value; isDirty = true; } }
        }

        public override bool IsDirty
        {
            get { return base.IsDirty || (baseCfg != null && baseCfg.IsDirty); }
            set { base.IsDirty = value; }
        }

        /// <summary>
        /// Two filters are equivalent when they are of the same kind with the same settings,
        /// whatever their names.
        /// </summary>
        public bool IsEquivelent(FilterCfg cfg)
        {
            return cfg != null && cfg.Type == Type && baseCfg.Equals(cfg.BaseCfg);
        }

        public override void ValidateConfiguration()
        {
            baseCfg.ValidateConfiguration();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(VERSION_1);
            bw.Write((byte)Type);
            baseCfg.SerializeOut(bw);
            isNew = false;
            isDirty = false;
        }

        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Saves this filter to an export file the user picks.
        /// </summary>
        public void Export()
        {
            FilterExportDat.Export(dats, new System.Collections.Generic.List<FilterCfg> { this }, name);
        }

        #region kinds of filter
        private BaseFilterCfg CreateBaseCfg(FilterTypes type)
        {
            switch (type)
            {
                case FilterTypes.ActiveDirectory:
                    return new DirectoryServiceFilterCfg(this);
                case FilterTypes.EventLogSimple:
                    return new SimpleFilterCfg(this);
                case FilterTypes.EventLogComplex:
                    return new Logs.EventLogs.Filters.ComplexFilterCfg(this);
                case FilterTypes.Syslog:
                    return new Logs.Syslogs.Filters.ComplexFilterCfg(this);
                case FilterTypes.TextLog:
                    return new Logs.TextLogs.Filters.ComplexFilterCfg(this);
                case FilterTypes.EventLogSuccessLogon:
                    return new SuccessLogonFilterCfg(this);
                case FilterTypes.EventLogAccountManagementSecurityGroup:
                    return new AccountManagementSecurityGroupFilterCfg(this);
                case FilterTypes.EventLogAccountManagementUserAccount:
                    return new AccountManagementUserAccountFilterCfg(this);
                case FilterTypes.EventLogFailedLogon:
                    return new FailedLogonFilterCfg(this);
                case FilterTypes.CSV:
                    return new TableFilterCfg(this);
                default:
                    throw new NotImplementedException(String.Format("No filter settings of type {0}.", type));
            }
        }

        private BaseFilterCfg ReadBaseCfg(FilterTypes type, BinaryReader br)
        {
            switch (type)
            {
                case FilterTypes.ActiveDirectory:
                    return new DirectoryServiceFilterCfg(this, br);
                case FilterTypes.EventLogSimple:
                    return new SimpleFilterCfg(this, br);
                case FilterTypes.EventLogComplex:
                    return new Logs.EventLogs.Filters.ComplexFilterCfg(this, br);
                case FilterTypes.Syslog:
                    return new Logs.Syslogs.Filters.ComplexFilterCfg(this, br);
                case FilterTypes.TextLog:
                    return new Logs.TextLogs.Filters.ComplexFilterCfg(this, br);
                case FilterTypes.EventLogSuccessLogon:
                    return new SuccessLogonFilterCfg(this, br);
                case FilterTypes.EventLogAccountManagementSecurityGroup:
                    return new AccountManagementSecurityGroupFilterCfg(this, br);
                case FilterTypes.EventLogAccountManagementUserAccount:
                    return new AccountManagementUserAccountFilterCfg(this, br);
                case FilterTypes.EventLogFailedLogon:
                    return new FailedLogonFilterCfg(this, br);
                case FilterTypes.CSV:
                    return new TableFilterCfg(this, br);
                default:
                    throw new NotImplementedException(String.Format("No filter settings of type {0}.", type));
            }
        }

        private BaseFilterCfg CopyBaseCfg(BaseFilterCfg src, bool copy)
        {
            switch (src.Type)
            {
                case FilterTypes.ActiveDirectory:
                    return new DirectoryServiceFilterCfg(this, (DirectoryServiceFilterCfg)src, copy);
                case FilterTypes.EventLogSimple:
                    return new SimpleFilterCfg(this, (SimpleFilterCfg)src, copy);
                case FilterTypes.EventLogComplex:
                    return new Logs.EventLogs.Filters.ComplexFilterCfg(this, (Logs.EventLogs.Filters.ComplexFilterCfg)src, copy);
                case FilterTypes.Syslog:
                    return new Logs.Syslogs.Filters.ComplexFilterCfg(this, (Logs.Syslogs.Filters.ComplexFilterCfg)src, copy);
                case FilterTypes.TextLog:
                    return new Logs.TextLogs.Filters.ComplexFilterCfg(this, (Logs.TextLogs.Filters.ComplexFilterCfg)src, copy);
                case FilterTypes.EventLogSuccessLogon:
                    return new SuccessLogonFilterCfg(this, (SuccessLogonFilterCfg)src, copy);
                case FilterTypes.EventLogAccountManagementSecurityGroup:
                    return new AccountManagementSecurityGroupFilterCfg(this, (AccountManagementSecurityGroupFilterCfg)src, copy);
                case FilterTypes.EventLogAccountManagementUserAccount:
                    return new AccountManagementUserAccountFilterCfg(this, (AccountManagementUserAccountFilterCfg)src, copy);
                case FilterTypes.EventLogFailedLogon:
                    return new FailedLogonFilterCfg(this, (FailedLogonFilterCfg)src, copy);
                case FilterTypes.CSV:
                    return new TableFilterCfg(this, (TableFilterCfg)src, copy);
                default:
                    throw new NotImplementedException(String.Format("No filter settings of type {0}.", src.Type));
            }
        }
        #endregion
    
        /// <summary>
        /// Shows the filter's properties in a document view, reusing the open one.
        /// </summary>
        public void ViewProperties()
        {
            string key = PropertiesDocumentViewKey;
            var view = MainFormHelper.IMainForm.GetDocumentView(key, true) as FilterPropertiesDocumentViewCtrl;
            if (view == null)
            {
                view = new FilterPropertiesDocumentViewCtrl();
                MainFormHelper.IMainForm.AddDocumentView(key, name, Properties.Resources.filter, view);
                view.Initialize(dats, this);
            }
        }
    }
}
