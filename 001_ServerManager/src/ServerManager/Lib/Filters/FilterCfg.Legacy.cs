using System;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Logs.EventLogs.Filters;
using ServerManager.Lib.Logs.TextLogs.Filters;

namespace ServerManager.Lib.Filters
{
    /// <summary>
    /// Import of a filter of the older log product into the given filter group.
    /// </summary>
    public partial class FilterCfg
    {
        public FilterCfg(Dats dats, FilterGroupCfg filterGroupCfg, SM.LogManager.Lib.Filters.BaseFilterCfg legacyCfg)
            : base(dats, dats.FilterGroupsDat, filterGroupCfg == null ? 0 : filterGroupCfg.Id)
        {
            name = legacyCfg.Name;

            if (legacyCfg is SM.LogManager.Lib.Filters.EventLog.SimpleFilterCfg)
                baseCfg = new SimpleFilterCfg(this, (SM.LogManager.Lib.Filters.EventLog.SimpleFilterCfg)legacyCfg);
            else if (legacyCfg is SM.LogManager.Lib.Filters.EventLog.SuccessLogonFilterCfg)
                baseCfg = new SuccessLogonFilterCfg(this, (SM.LogManager.Lib.Filters.EventLog.SuccessLogonFilterCfg)legacyCfg);
            else if (legacyCfg is SM.LogManager.Lib.Filters.EventLog.ComplexFilterCfg)
                baseCfg = new Logs.EventLogs.Filters.ComplexFilterCfg(this, (SM.LogManager.Lib.Filters.EventLog.ComplexFilterCfg)legacyCfg);
            else if (legacyCfg is SM.LogManager.Lib.Filters.TextLog.TableFilterCfg)
                baseCfg = new TableFilterCfg(this, (SM.LogManager.Lib.Filters.TextLog.TableFilterCfg)legacyCfg);
            else
                throw new Exception(String.Format("The filter '{0}' is of a type that cannot be imported.", legacyCfg.Name));

            isNew = true;
            isDirty = true;
        }

        /// <summary>
        /// Import of a directory (Active Directory) filter of the older products.
        /// </summary>
        public FilterCfg(Dats dats, FilterGroupCfg filterGroupCfg, SM.DirectoryServices.Filters.FilterCfg legacyCfg)
            : base(dats, dats.FilterGroupsDat, filterGroupCfg == null ? 0 : filterGroupCfg.Id)
        {
            name = legacyCfg.Name;
            description = legacyCfg.Description;
            baseCfg = new ServerManager.Lib.DirectoryServices.Filters.DirectoryServiceFilterCfg(this, legacyCfg);

            isNew = true;
            isDirty = true;
        }
    }
}
