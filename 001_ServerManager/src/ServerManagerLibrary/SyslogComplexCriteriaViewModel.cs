/*
 * Defines the view model for one criterion in a syslog complex filter. It adds the syslog-specific
 * list of criteria types that can be selected, and otherwise relies on CriteriaViewModel.
 */
using System;
using System.Linq;

namespace ServerManagerLibrary
{
    public class SyslogComplexCriteriaViewModel : CriteriaViewModel
    {
        #region Properties

        /// <summary>
        /// Unlike the SNMP trap list, this is an instance property, though it reads no instance
        /// state. Each get builds a new array of 12 type-and-label pairs and sorts it by Name, so
        /// the order callers see follows Name and not the listing below.
        /// </summary>
        public PolymorphicType<CriteriaType>[] AvailableCriteriaTypes => new PolymorphicType<CriteriaType>[]
            {
                new PolymorphicType<CriteriaType>(CriteriaType.Host, Resources.HOST),
                new PolymorphicType<CriteriaType>(CriteriaType.Message, Resources.MESSAGE),
                new PolymorphicType<CriteriaType>(CriteriaType.FacilityString, Resources.FACILITY),
                new PolymorphicType<CriteriaType>(CriteriaType.PriorityString, Resources.PRIORITY),
                new PolymorphicType<CriteriaType>(CriteriaType.MessageApplication, Resources.APPLICATION),
                new PolymorphicType<CriteriaType>(CriteriaType.MessageProcessId, Resources.PROCESS_ID),
                new PolymorphicType<CriteriaType>(CriteriaType.MessageMessageId, Resources.MESSAGE_ID),
                new PolymorphicType<CriteriaType>(CriteriaType.MessageData, Resources.DATA),
                new PolymorphicType<CriteriaType>(CriteriaType.Flag, Resources.FLAG),
                new PolymorphicType<CriteriaType>(CriteriaType.TimeOfDay, Resources.TIME_OF_DAY_LABEL),
                new PolymorphicType<CriteriaType>(CriteriaType.DayOfWeek, Resources.DAY_OF_WEEK_LABEL),
                new PolymorphicType<CriteriaType>(CriteriaType.SyslogStructDataKey, Resources.FILTER_COMPLEX_AVP_NAME),
            }.OrderBy(x => x.Name).ToArray();

        #endregion

        /// <summary>
        /// Passes both arguments unchanged to CriteriaViewModel and adds no state of its own.
        /// </summary>
        public SyslogComplexCriteriaViewModel(BaseComplexFilterViewModel filterVM, Criteria criteria) : base(filterVM, criteria)
        {
        }
    }
}
