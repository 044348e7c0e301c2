/*
 * Defines the view model for one criterion in an SNMP trap complex filter. It adds only the list
 * of criteria types that such a criterion can take, and its constructor passes both arguments
 * straight to CriteriaViewModel.
 */
using System;
using System.Linq;

namespace ServerManagerLibrary
{
    public class SnmpTrapComplexCriteriaViewModel : CriteriaViewModel
    {
        #region Properties

        /// <summary>
        /// Static and expression-bodied, so every read builds a new array of 15 pairs, each tying a
        /// CriteriaType to a resource label, then sorts it by Name with a stable OrderBy. Two reads
        /// return different array instances with the same content. Host, Message, Flag, TimeOfDay
        /// and DayOfWeek use the same resources as in the syslog list. The order in the listing
        /// below does not decide the order callers see.
        /// </summary>
        public static PolymorphicType<CriteriaType>[] AvailableCriteriaTypes => new PolymorphicType<CriteriaType>[]
            {
                new PolymorphicType<CriteriaType>(CriteriaType.Host, Resources.HOST),
                new PolymorphicType<CriteriaType>(CriteriaType.Message, Resources.MESSAGE),
                new PolymorphicType<CriteriaType>(CriteriaType.VariableValueType, Resources.DATA_TYPE),
                new PolymorphicType<CriteriaType>(CriteriaType.VariableSnmpTrapOID, Resources.SNMP_TRAP_OID),
                new PolymorphicType<CriteriaType>(CriteriaType.VariableSnmpOID, Resources.SNMP_VARIABLE_OID),
                new PolymorphicType<CriteriaType>(CriteriaType.VariableValueTypeOID, Resources.DATA_TYPE_OID),
                new PolymorphicType<CriteriaType>(CriteriaType.VariableValueTypeString, Resources.DATA_TYPE_STRING),
                new PolymorphicType<CriteriaType>(CriteriaType.VariableValueTypeIP, Resources.DATA_TYPE_IP),
                new PolymorphicType<CriteriaType>(CriteriaType.VariableValueTypeInt32, Resources.DATA_TYPE_INT32),
                new PolymorphicType<CriteriaType>(CriteriaType.VariableValueTypeUInt32, Resources.DATA_TYPE_UINT32),
                new PolymorphicType<CriteriaType>(CriteriaType.VariableValueTypeUInt64, Resources.DATA_TYPE_UINT64),
                new PolymorphicType<CriteriaType>(CriteriaType.VariableValueTypeTimeSpan, Resources.DATA_TYPE_TIMESPAN),
                new PolymorphicType<CriteriaType>(CriteriaType.Flag, Resources.FLAG),
                new PolymorphicType<CriteriaType>(CriteriaType.TimeOfDay, Resources.TIME_OF_DAY_LABEL),
                new PolymorphicType<CriteriaType>(CriteriaType.DayOfWeek, Resources.DAY_OF_WEEK_LABEL),
            }.OrderBy(x => x.Name).ToArray();

        #endregion


        public SnmpTrapComplexCriteriaViewModel(BaseComplexFilterViewModel filterVM, Criteria criteria) : base(filterVM, criteria)
        {
        }
    }
}
