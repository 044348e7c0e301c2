using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Logs.Entries;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.EventLogs.Filters;
using ServerManager.Lib.Logs.Filters;
using Xunit;
using ServerManager.Tests.Service;
using ListControl = BinaryComponents.SuperList.ListControl;
using Timer = System.Windows.Forms.Timer;

namespace ServerManager.Tests.Core
{
    /// <summary>
    /// Event log filters (job 28): which entries a simple filter lets through, the same after it is
    /// converted to a complex filter, and after it is exported and imported; the editor's criteria list.
    /// </summary>
    public class EventLogFilterTests
    {
        private static CBEventLogEntry Entry(string host, EventLogEntryType level, string source, uint eventId, string message, EntryFlags flag = EntryFlags.None)
        {
            return new CBEventLogEntry("System", host, message) { Level = level, Source = source, EventIdentifier = eventId, Flag = flag };
        }

        // Matched by the filter below: disk errors, or logon events whose text says "logon", but
        // never from a test host or when flagged.
        private static readonly CBEventLogEntry[] Matching =
        {
            Entry("web01", EventLogEntryType.Error, "Disk", 7, "Bad block"),
            Entry("web01", EventLogEntryType.Error, "disk.sys", 11, "Controller error"),
            Entry("dc1", EventLogEntryType.SuccessAudit, "Security", 4624, "An account LOGON succeeded"),
            Entry("dc1", EventLogEntryType.FailureAudit, "Security", 4625, "logon failure"),
        };

        private static readonly CBEventLogEntry[] NotMatching =
        {
            Entry("web01", EventLogEntryType.Warning, "Disk", 7, "Bad block"),           // level
            Entry("web01", EventLogEntryType.Error, "Ntfs", 55, "Bad block"),            // source
            Entry("dc1", EventLogEntryType.SuccessAudit, "Security", 4634, "logoff"),    // event id and text
            Entry("dc1", EventLogEntryType.SuccessAudit, "Security", 4626, "logon"),     // event id range
            Entry("testweb", EventLogEntryType.Error, "Disk", 7, "Bad block"),           // excluded host
            Entry("web01", EventLogEntryType.Error, "Disk", 7, "Bad block", EntryFlags.Flag), // excluded flag
        };

        private static FilterCfg NewSimpleFilter(Dats dats)
        {
            FilterCfg filterCfg = new FilterCfg(dats, FilterTypes.EventLogSimple, 0) { Name = "Disk and logons" };
            SimpleFilterCfg simple = (SimpleFilterCfg)filterCfg.BaseCfg;
            simple.AddItem(new SimpleFilterCriteriaCfg(new SimpleFilterCriteriaCfg
            {
                EventLogEntryTypes = EventLogEntryType.Error, Source = "disk*",
            }));
            simple.AddItem(new SimpleFilterCriteriaCfg(new SimpleFilterCriteriaCfg
            {
                Event = "4624-4625", Message = "logon",
            }));
            simple.AddItem(new SimpleFilterCriteriaCfg(new SimpleFilterCriteriaCfg
            {
                Visibility = CriteriaVisibility.Exclude, Host = "test*",
            }));
            simple.AddItem(new SimpleFilterCriteriaCfg(new SimpleFilterCriteriaCfg
            {
                Visibility = CriteriaVisibility.Exclude, Flag = CriteriaFlag.Flagged,
            }));
            dats.FiltersDat.SetItem(filterCfg, true);
            return filterCfg;
        }

        private static void AssertMatches(BaseFilterCfg filter)
        {
            Assert.All(Matching, e => Assert.True(filter.IsMatch(e), e.Host + " " + e.Source + " " + e.EventId));
            Assert.All(NotMatching, e => Assert.False(filter.IsMatch(e), e.Host + " " + e.Source + " " + e.EventId));
        }

        // A new configuration gets the default filters, the security ones included, and reads them back.
        [Fact]
        public void NewConfiguration_HasTheDefaultSecurityFilters()
        {
            using (new ServiceDataFolder())
            {
                new Dats();
                FiltersDat read = new Dats().FiltersDat;
                Assert.Equal(FilterTypes.EventLogAccountManagementUserAccount, read.GetItem("Account Management").BaseCfg.Type);
                Assert.Equal(FilterTypes.EventLogFailedLogon, read.GetItem("Failed Logon Attempts").BaseCfg.Type);
                Assert.Equal(FilterTypes.EventLogSuccessLogon, read.GetItem("Successful Logons").BaseCfg.Type);
            }
        }

        // A successful logon filter with only "Logon Summary" checked lets through the logons that table counts.
        [Fact]
        public void SuccessLogonFilter_WithTheLogonSummaryChecked_MatchesTheLogonsItCounts()
        {
            using (new ServiceDataFolder())
            {
                SuccessLogonFilterCfg filter = (SuccessLogonFilterCfg)new FilterCfg(new Dats(), FilterTypes.EventLogSuccessLogon, 0).BaseCfg;
                filter.Types = SM.LogManager.Lib.Reports.SuccessLogonReportTypes.LOGON_SUMMARY;

                Assert.True(filter.IsMatch(Entry("dc1", EventLogEntryType.SuccessAudit, "Security", 4624, "An account was successfully logged on.")));
                Assert.False(filter.IsMatch(Entry("dc1", EventLogEntryType.SuccessAudit, "Security", 4634, "An account was logged off.")));
            }
        }

        [Fact]
        public void SimpleFilter_ConvertedToComplex_MatchesTheSameEntries()
        {
            using (new ServiceDataFolder())
            {
                Dats dats = new Dats();
                FilterCfg filterCfg = NewSimpleFilter(dats);
                AssertMatches(filterCfg.BaseCfg);

                FilterConverter.ConvertSimpleFilterToComplexFilter((SimpleFilterCfg)filterCfg.BaseCfg);

                FilterCfg stored = new Dats().FiltersDat.GetItem("Disk and logons");
                Assert.Equal(FilterTypes.EventLogComplex, stored.Type);
                AssertMatches(stored.BaseCfg);
            }
        }

        [Fact]
        public void ExportedFilter_ImportsWithItsCriteria()
        {
            using (ServiceDataFolder folder = new ServiceDataFolder())
            {
                Dats dats = new Dats();
                FilterCfg filterCfg = NewSimpleFilter(dats);
                string exportFile = Path.Combine(folder.Path, "export.dat");
                new FilterExportDat(dats, new[] { filterCfg }.ToList(), exportFile).Save();
                dats.FiltersDat.DeleteItem(filterCfg.Id, true);

                new FilterExportDat(dats, exportFile).Import(null);

                FilterCfg imported = new Dats().FiltersDat.GetItem("Disk and logons");
                AssertMatches(imported.BaseCfg);
            }
        }

        // Copy To appends this filter's criteria to another filter; editing them there leaves this filter as it was.
        [Fact]
        public void CopiedCriteria_EditedInTheOtherFilter_LeaveThisFilterAsItWas()
        {
            using (new ServiceDataFolder())
            {
                Dats dats = new Dats();
                FilterCfg filterCfg = NewSimpleFilter(dats);
                FilterCfg other = new FilterCfg(dats, FilterTypes.EventLogSimple, 0) { Name = "Other" };

                other.BaseCfg.AppendCriteria(filterCfg.BaseCfg);
                ((SimpleFilterCfg)other.BaseCfg).Criteria[0].Source = "Ntfs";
                dats.FiltersDat.SetItem(other, true);

                AssertMatches(new Dats().FiltersDat.GetItem("Disk and logons").BaseCfg);
            }
        }

        // The editor's Modify changes a criterion in place and only repaints; after a Delete the list is laid
        // out again, so a message that grew to wrap gets its full height.
        [Fact]
        public void SimpleFilterEditor_LaysOutAGrownCriterionAgainAfterADelete()
        {
            using (new ServiceDataFolder())
            using (SimpleFilterCfgCtrl ctrl = new SimpleFilterCfgCtrl())
            using (Timer timer = new Timer { Interval = 100 })
            {
                SimpleFilterCfg simple = (SimpleFilterCfg)NewSimpleFilter(new Dats()).BaseCfg;
                ctrl.Value = simple;
                ListControl lst = (ListControl)typeof(SimpleFilterCfgCtrl).GetField("lst", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctrl);
                lst.Items.SynchroniseWithUINow();
                simple.IncludeCriteria[1].Message = string.Join(" ", Enumerable.Repeat("logon", 40));
                lst.SelectItem(lst.Items[0]);
                timer.Tick += delegate
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                        foreach (Button b in f.Controls.OfType<Button>().Where(b => b.Text.Replace("&", "") == "Yes").ToList()) b.PerformClick();
                };
                timer.Start();
                typeof(SimpleFilterCfgCtrl).GetMethod("btnDelete_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ctrl, new object[] { ctrl, System.EventArgs.Empty });

                Assert.Equal(3, lst.Items.Count);
                int shown = lst.IdealHeight;
                lst.LayoutSections();
                Assert.Equal(lst.IdealHeight, shown);
            }
        }

        // Modify a criterion to a much longer message › OK: the editor changes it in place and invalidates the
        // list, whose next paint shows the row at the height of the wrapped message.
        [Fact]
        public void SimpleFilterEditor_ShowsAModifiedCriterionAtItsNewHeight()
        {
            using (new ServiceDataFolder())
            using (Form form = new Form { Width = 800, Height = 500 })
            using (SimpleFilterCfgCtrl ctrl = new SimpleFilterCfgCtrl { Dock = DockStyle.Fill })
            using (Timer timer = new Timer { Interval = 100 })
            {
                ctrl.Value = (SimpleFilterCfg)NewSimpleFilter(new Dats()).BaseCfg;
                form.Controls.Add(ctrl);
                form.Show();
                ListControl lst = (ListControl)typeof(SimpleFilterCfgCtrl).GetField("lst", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctrl);
                lst.SelectItem(lst.Items[1]);
                int before = lst.IdealHeight;
                timer.Tick += delegate
                {
                    foreach (Form f in Application.OpenForms.OfType<SimpleFilterCriteriaForm>().ToList())
                    {
                        f.Controls.Find("txtMessage", true)[0].Text = string.Join(" ", Enumerable.Repeat("logon", 40));
                        ((Button)f.Controls.Find("btnOK", true)[0]).PerformClick();
                    }
                };
                timer.Start();
                typeof(SimpleFilterCfgCtrl).GetMethod("ModifySelectedItem", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ctrl, new object[] { ctrl, System.EventArgs.Empty });
                lst.Refresh();
                Assert.True(lst.IdealHeight > before);
            }
        }
    }
}
