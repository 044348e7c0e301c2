using System;
using ServerManager.Lib;

namespace ServerManager.Lib.Filters
{
    /// <summary>
    /// Represents a find object filter.
    /// </summary>
    public class FindObjectFilter
    {
        /// <summary>
        /// Filter criteria.
        /// </summary>
        public string criteria;

        /// <summary>
        /// Whether or not the criteria should match case.
        /// </summary>
        public bool matchCase;

        /// <summary>
        /// Whether or not the criteria is a RegEx.
        /// </summary>
        public bool useRegEx;

        /// <summary>
        /// Whether or not we should search up from the selected root, or the whole computers domains.
        /// </summary>
        public bool searchUp;

        /// <summary>
        /// If we should search up within user objects or computer objects.
        /// </summary>
        public bool searchComputers;

        /// <summary>
        /// Optional AD Filter.
        /// </summary>
        public FilterCfg filterCfg;

        /// <summary>
        /// Specific server type filter.
        /// </summary>
        public NetServerInfo.SV_101_TYPES netServerInfoType;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="criteria"></param>
        /// <param name="matchCase"></param>
        /// <param name="useRegEx"></param>
        /// <param name="searchUp"></param>
        /// <param name="searchComputers"></param>
        /// <param name="filterCfg"></param>
        /// <param name="netServerInfoType"></param>
        public FindObjectFilter(string criteria, bool matchCase, bool useRegEx, bool searchUp, bool searchComputers, FilterCfg filterCfg, NetServerInfo.SV_101_TYPES netServerInfoType)
        {
            this.criteria = criteria;
            this.matchCase = matchCase;
            this.useRegEx = useRegEx;
            this.searchUp = searchUp;
            this.searchComputers = searchComputers;
            this.filterCfg = filterCfg;
            this.netServerInfoType = netServerInfoType;
        }

        /// <summary>
        /// Displays the criteria.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Plain criteria with no AD filter and the all-types server filter display as the text
            // alone. Example: "srv*" shows as "srv*".
            if (!string.IsNullOrEmpty(criteria) && filterCfg == null && netServerInfoType == NetServerInfo.SV_101_TYPES.SV_TYPE_ALL)
                return criteria;
            // searchUp and searchComputers are not part of this text. A null filterCfg prints as
            // empty.
            return string.Format("Criteria: {0}  Match Case: {1}  Use Regular Expressions: {2}  Active Directory Filter: {3}  Computer Type: {4}", criteria, matchCase, useRegEx, filterCfg, netServerInfoType);
        }
    }
}
