using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BinaryComponents.SuperList;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.TextLog;
using ServerManager.Tests.Monitors;
using Xunit;

namespace ServerManager.Tests.Templates
{
    /// <summary>
    /// Jobs 3, 12, 40: a file of this machine added in the text log editors' file picker is stored
    /// as the picker stores it (\\host\/path) and read at its own path; the Assigned Files list shows
    /// it once after Apply hands the masks back.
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

                typeof(AssignMasksCtrl).GetMethod("OnMaskAdded", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ctrl, new object[] { ctrl, log });
                ctrl.Values = new List<IMasksCfg> { cfg };

                Assert.Equal(new List<string> { log }, ((BaseMaskCfg)cfg.IMaskCfgs[0]).GetMatchingFiles(host, true));
                ListControl lst = (ListControl)typeof(AssignMasksCtrl).GetField("lst", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctrl);
                Assert.Equal(1, lst.Items.Count);
            }
        }
    }
}
