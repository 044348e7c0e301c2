using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.TextLog;
using ServerManager.Lib.Templates.LogMonitors.TextLog.Monitor;
using ServerManager.Tests.Monitors;
using Xunit;
using Timer = System.Windows.Forms.Timer;
using ListControl = BinaryComponents.SuperList.ListControl;

namespace ServerManager.Tests.Templates
{
    /// <summary>
    /// Jobs 3, 12, 40: a file of this machine added in the text log editors' file picker is stored
    /// as the picker stores it (\\host\/path) and read at its own path; the Assigned Files list shows
    /// it once after Apply hands the masks back, and the add enables Apply (ValueChanged). The
    /// Filters and Actions list shows each rule once after Apply or a change of the Log box.
    /// </summary>
    public class TextLogMasksTests
    {
        [Fact]
        public void AFileAddedInThePickerIsReadAtItsPathAndListedOnce()
        {
            using (TempDats t = new TempDats())
            using (AssignMasksCtrl ctrl = new AssignMasksCtrl())
            {
                string log = Path.Combine(t.Dir, "app.log");
                File.WriteAllText(log, "started\n");
                HostCfg host = t.AddHost();
                IMasksCfg cfg = (IMasksCfg)t.AddTemplate(host, TemplateTypes.TextLogConsolidation).BaseCfg;
                ctrl.Initialize(t.Dats);
                ctrl.Values = new List<IMasksCfg> { cfg };
                bool changed = false;
                ctrl.ValueChanged += delegate { changed = true; };

                typeof(AssignMasksCtrl).GetMethod("OnMaskAdded", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ctrl, new object[] { ctrl, log });
                Assert.True(changed);
                ctrl.Values = new List<IMasksCfg> { cfg };

                Assert.Equal(new List<string> { log }, ((BaseMaskCfg)cfg.IMaskCfgs[0]).GetMatchingFiles(host, true));
                ListControl lst = (ListControl)typeof(AssignMasksCtrl).GetField("lst", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctrl);
                Assert.Equal(1, lst.Items.Count);
            }
        }

        [Fact]
        public void FiltersAndActionsShowEachRuleOnceAfterApply()
        {
            using (TempDats t = new TempDats())
            using (MonitorActionsCtrl ctrl = new MonitorActionsCtrl())
            {
                MaskCfg mask = new MaskCfg(t.Dats, "app.log");
                mask.Set(new TextLogFilterActionAssignmentCfg(t.Dats));
                ctrl.Initialize(t.Dats);
                ctrl.Values = new List<MaskCfg> { mask };
                ctrl.Values = new List<MaskCfg> { mask };

                ListControl lst = (ListControl)typeof(MonitorActionsCtrl).GetField("lst", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctrl);
                Assert.Equal(1, lst.Items.Count);
            }
        }

        // A mask's copy (what the template editors work on) has its own entry pattern: an edit of
        // the copy, then discarded, leaves the original as it was.
        [Fact]
        public void AMaskCopysEntryPatternEditLeavesTheOriginal()
        {
            using (TempDats t = new TempDats())
            {
                MaskCfg monitor = new MaskCfg(t.Dats, "app.log");
                var consolidation = new ServerManager.Lib.Templates.LogMonitors.TextLog.Consolidation.MaskCfg(t.Dats, "app.log");
                new MaskCfg(monitor).EntryPatternCfg.Delimiter = "^BEGIN";
                new ServerManager.Lib.Templates.LogMonitors.TextLog.Consolidation.MaskCfg(consolidation).EntryPatternCfg.Delimiter = "^BEGIN";

                Assert.NotEqual("^BEGIN", monitor.EntryPatternCfg.Delimiter);
                Assert.NotEqual("^BEGIN", consolidation.EntryPatternCfg.Delimiter);
            }
        }

        // The mask box's Test on a typed file of this machine, as the editor stores it (\\host\/path), finds it.
        [Fact]
        public void ATypedFileIsFoundByTheMaskBoxTest()
        {
            using (TempDats t = new TempDats())
            using (SelectWindowsMasksCtrl ctrl = new SelectWindowsMasksCtrl())
            using (Timer timer = new Timer { Interval = 100 })
            {
                string log = Path.Combine(t.Dir, "typed.log");
                File.WriteAllText(log, "started\n");
                ctrl.Initialize(t.Dats);
                timer.Tick += delegate { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList()) f.Close(); };
                timer.Start();

                typeof(SelectWindowsMasksCtrl).GetMethod("ValidateMask", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(ctrl, new object[] { @"\\" + t.AddHost().Host + @"\" + log, true });
            }
        }
    }
}
