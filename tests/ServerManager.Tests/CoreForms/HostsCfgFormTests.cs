using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Tests.Core;
using Xunit;
using ServerManager.Tests.Service;

namespace ServerManager.Tests.CoreForms
{
    /// <summary>
    /// Batch update of hosts' logon credentials (job 23, HostsCfgForm): a field shows a value only
    /// where all hosts agree, and OK writes only the fields the user changed to every host.
    /// </summary>
    public class HostsCfgFormTests
    {
        private static TextBox Field(HostsCfgForm form, string name)
        {
            return (TextBox)typeof(HostsCfgForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void NewPassword_IsWrittenToEveryHost_KeepingEachUser()
        {
            using (new ServiceDataFolder())
            {
                Dats dats = new Dats();
                dats.HostsDat.SetItems(new[] { new HostCfg(dats, "srv1") { User = "alice", Domain = "CORP" },
                    new HostCfg(dats, "srv2") { User = "bob", Domain = "CORP" } }.ToList(), true);

                using (HostsCfgForm form = new HostsCfgForm(dats, dats.HostsDat.Items.Where(h => h.Host.StartsWith("srv")).ToList()))
                {
                    Assert.Equal("", Field(form, "txtUser").Text);
                    Assert.Equal("CORP", Field(form, "txtDomain").Text);
                    Field(form, "txtPswd").Text = "n3w";
                    typeof(HostsCfgForm).GetMethod("btnOK_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(form, new object[] { null, EventArgs.Empty });
                    Assert.Equal(DialogResult.OK, form.DialogResult);
                }

                Dats read = new Dats();
                Assert.Equal("alice n3w CORP", string.Join(" ", read.HostsDat.GetItem("srv1").User, read.HostsDat.GetItem("srv1").Pswd, read.HostsDat.GetItem("srv1").Domain));
                Assert.Equal("bob n3w CORP", string.Join(" ", read.HostsDat.GetItem("srv2").User, read.HostsDat.GetItem("srv2").Pswd, read.HostsDat.GetItem("srv2").Domain));
            }
        }

        [Fact]
        public void EmailAddresses_TypedAsShown_AreStoredWithoutEmptyOnes()
        {
            using (new ServiceDataFolder())
            {
                Dats dats = new Dats();
                dats.HostsDat.SetItems(new[] { new HostCfg(dats, "srv1") }.ToList(), true);

                using (HostsCfgForm form = new HostsCfgForm(dats, dats.HostsDat.Items.Where(h => h.Host == "srv1").ToList()))
                {
                    Field(form, "txtEmail").Text = "ops@corp.example, dba@corp.example";
                    typeof(HostsCfgForm).GetMethod("btnOK_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(form, new object[] { null, EventArgs.Empty });
                }

                Assert.Equal(new[] { "ops@corp.example", "dba@corp.example" }, new Dats().HostsDat.GetItem("srv1").EmailAddresses);
            }
        }
    }
}
