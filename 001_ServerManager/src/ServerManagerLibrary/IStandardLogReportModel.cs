/*
 * Log report contract that adds duplicate hiding, a collapse order and a lookup of the frequency
 * rule for each filter id.
 */
namespace ServerManagerLibrary
{
    public interface IStandardLogReportModel : ILogReportModel
    {
        bool HideDuplicates { get; }
        CollapseOrderTypes CollapseOrder { get; }
        FrequencyRuleModel GetFrequencyRuleModel(uint filterId);
    }
}
