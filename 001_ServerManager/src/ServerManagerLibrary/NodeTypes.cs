/*
 * Byte enum of tree node kinds, from none at 0 to file at 24. Six areas come as a collection,
 * group and item triple, such as hosts, hostGroup, host. Values are implicit, so inserting a
 * member shifts every later number.
 */
namespace ServerManagerLibrary
{
    public enum NodeTypes : byte
    {
        none,
        hosts,
        hostGroup,
        host,
        templates,
        templateGroup,
        template,
        reports,
        reportGroup,
        report,
        schedules,
        scheduleGroup,
        schedule,
        filters,
        filterGroup,
        filter,
        actions,
        actionGroup,
        action,
        syslog,
        eventlogs,
        eventlog,
        textlog,
        digitalSignature,
        file
    }
}
