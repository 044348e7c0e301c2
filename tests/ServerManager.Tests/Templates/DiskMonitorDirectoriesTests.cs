using System.Reflection;
using ServerManager.Lib.Templates.DiskMonitors.Controls;
using ServerManager.Tests.Monitors;
using Xunit;

namespace ServerManager.Tests.Templates
{
    /// <summary>
    /// Job 24: a folder of this machine typed in the disk monitor editors' path box as the editor
    /// stores it (\\host\/dir) is found, so Add takes it.
    /// </summary>
    public class DiskMonitorDirectoriesTests
    {
        [Fact]
        public void ATypedRootedShareDirectoryIsFound()
        {
            using (TempDats t = new TempDats())
            using (AssignDirectoriesCtrl ctrl = new AssignDirectoriesCtrl())
            {
                ctrl.Initialize(t.Dats);
                typeof(AssignDirectoriesCtrl).GetMethod("ValidateNewItem", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(ctrl, new object[] { @"\\" + t.AddHost().Host + @"\" + t.Dir });
            }
        }
    }
}
