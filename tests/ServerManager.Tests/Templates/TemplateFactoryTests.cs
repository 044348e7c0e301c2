using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ServerManager.Lib;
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
            Type[] types;
            try { types = typeof(BaseResult).Assembly.GetTypes(); }
            catch (System.Reflection.ReflectionTypeLoadException ex) { types = ex.Types; }   // Mono lacks the event log reader types
            return types
                .Where(t => t != null && t.Name.Contains("Result") && !t.Name.StartsWith("Base") && typeof(BaseResult).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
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

            Assert.Equal(result.Type, read.Type);
            MemoryStream again = new MemoryStream();
            read.SerializeOut(new BinaryWriter(again));
            Assert.Equal(written, again.ToArray());
        }
    }
}
