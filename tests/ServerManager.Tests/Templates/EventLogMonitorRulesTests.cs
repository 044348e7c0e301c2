using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BinaryComponents.SuperList;
using ServerManager.Lib.Templates.LogMonitors;
using ServerManager.Lib.Templates.LogMonitors.EventLog;
using ServerManager.Lib.Templates.LogMonitors.EventLog.Monitor;
using ServerManager.Tests.Client;
using Xunit;

namespace ServerManager.Tests.Templates
{
    /// <summary>
    /// The event log monitor's Monitoring tab: each visit (and the rebind after Apply) hands the
    /// selected log's rules to the rule list again, which shows each rule once.
    /// </summary>
    public class EventLogMonitorRulesTests
    {
        [Fact]
        public void ShowingTheLogAgainListsEachRuleOnce()
        {
            using (TempDats temp = new TempDats())
            using (MonitorActionsCtrl ctrl = new MonitorActionsCtrl())
            {
                ctrl.Initialize(temp.Dats);
                LogCfg log = new LogCfg(temp.Dats, "Application", false);
                log.FilterActionAssignmentCfgCollection.Add(new EventLogFilterActionAssignmentCfg(temp.Dats));
                ctrl.Values = new List<LogCfg> { log };
                ctrl.Values = new List<LogCfg> { log };

                ListControl lst = (ListControl)typeof(MonitorActionsCtrl)
                    .GetField("lst", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctrl);
                Assert.Equal(1, lst.Items.Count);
            }
        }

        // Move To Top on the middle rule keeps the order numbers gapless, so Move Up on the last rule then swaps it
        // with the rule above it.
        [Fact]
        public void MoveUpAfterMoveToTopSwapsWithTheRuleAbove()
        {
            using (TempDats temp = new TempDats())
            {
                BaseFilterActionAssignmentCfgCollection rules = new LogCfg(temp.Dats, "Application", false).FilterActionAssignmentCfgCollection;
                for (uint i = 0; i < 3; i++)
                    rules.Add(new EventLogFilterActionAssignmentCfg(temp.Dats) { FilterId = i + 1, SortValue = (int)i });
                rules.MoveToTop(rules[1]);
                rules.MoveUp(rules[2]);
                Assert.Equal(new uint[] { 2, 3, 1 }, rules.Items.Select(r => r.FilterId));
            }
        }
    }
}
