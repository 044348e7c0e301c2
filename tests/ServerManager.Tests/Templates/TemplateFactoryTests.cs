using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ServerManager.Lib;
using System.Reflection;
using System.Windows.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;
using ServerManager.Tests.Monitors;
using Xunit;

namespace ServerManager.Tests.Templates
{
    public class TemplateFactoryTests
    {
        // Every monitor type a template can hold (FileSizeMonitor is the licence list's name of FileSize).
        public static IEnumerable<object[]> Types()
        {
            return Enum.GetValues(typeof(TemplateTypes)).Cast<TemplateTypes>()
                .Where(t => t != TemplateTypes.None && t != TemplateTypes.All && t != TemplateTypes.FileSizeMonitor)
                .Select(t => new object[] { t });
        }

        private static byte[] Write(TemplateCfg cfg)
        {
            MemoryStream ms = new MemoryStream();
            cfg.SerializeOut(new BinaryWriter(ms));
            return ms.ToArray();
        }

        // Job 24: a new template of each type is saved with its own writer and read back by the
        // factory as the same type with the same settings (written again, the bytes are equal), and
        // so is the copy that the properties and batch-update editors work on.
        // Job 3: the factory then makes that type's monitor for a host.
        [Theory]
        [MemberData(nameof(Types))]
        public void NewTemplate_RoundTripsAndMakesItsMonitor(TemplateTypes type)
        {
            using (TempDats t = new TempDats())
            {
                HostCfg host = t.AddHost();
                TemplateCfg cfg = t.AddTemplate(host, type);
                byte[] written = Write(cfg);

                TemplateCfg read = new TemplateCfg(t.Dats, new BinaryReader(new MemoryStream(written)));

                Assert.Equal(type, read.BaseCfg.Type);
                Assert.Equal(written, Write(read));
                Assert.Equal(written, Write(new TemplateCfg(t.Dats, read))); // the copy an editor works on

                BaseMonitor monitor = TemplateFactory.CreateMonitor(host, cfg, DateTime.Now, null);
                Assert.Equal(type, monitor.Type);
                Assert.Same(cfg, monitor.TemplateCfg);
            }
        }

        // Every result class the service can send in a history reply (a new one of each; the Base* classes are
        // only the others' bases).
        public static IEnumerable<object[]> ResultClasses()
        {
            return typeof(BaseResult).Assembly.GetTypes()
                .Where(t => t.Name.Contains("Result") && !t.Name.StartsWith("Base") && typeof(BaseResult).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                .Select(t => new object[] { t });
        }

        // Job 34: a result as SmpImpl's SendHistory writes it (its type byte, then the result) is read
        // back by the client's factory as a result of that type with the same content.
        [Theory]
        [MemberData(nameof(ResultClasses))]
        public void Result_IsReadBackAsItsType(Type resultClass)
        {
            BaseResult result = (BaseResult)Activator.CreateInstance(resultClass);
            MemoryStream ms = new MemoryStream();
            result.SerializeOut(new BinaryWriter(ms));
            byte[] written = ms.ToArray();

            BaseResult read = TemplateFactory.CreateResult(result.Type, new BinaryReader(new MemoryStream(written)));

            Assert.IsType(resultClass, read);
            Assert.Equal(result.Type, read.Type);
            MemoryStream again = new MemoryStream();
            read.SerializeOut(new BinaryWriter(again));
            Assert.Equal(written, again.ToArray());
        }

        // Job 24: File > New > Template... lists every template type (the form finds the library's definitions among
        // all of its types, which all load).
        [Fact]
        public void NewTemplateForm_ListsEveryType()
        {
            using (TempDats t = new TempDats())
            using (SelectTemplateTypeForm form = new SelectTemplateTypeForm(t.Dats))
            {
                t.Dats.Licenses = new List<ServerManager.Lib.Licensing.License>(); // as the service sends them: none installed
                typeof(SelectTemplateTypeForm).GetMethod("SelectTemplateTypeForm_Shown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });

                var listed = ((ListView)form.Controls["lvw"]).Items.Cast<ListViewItem>().Select(i => ((ITemplateDefinition)i.Tag).Type);
                Assert.Equal(Types().Select(o => (TemplateTypes)o[0]).OrderBy(x => x), listed.OrderBy(x => x));
            }
        }
    }
}
