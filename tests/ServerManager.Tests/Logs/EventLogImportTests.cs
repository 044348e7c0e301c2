using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.EventLogs.Filters;
using ServerManager.Lib.Logs.Evt;
using Xunit;

namespace ServerManager.Tests.Logs
{
  // File > Import of saved .evt files into the log repository (job 46): the records of each file are parsed and
  // stored under the host (or the host the user gives) and the log type the user picks; "clear" replaces what an
  // earlier import stored.
  public class EventLogImportTests : IDisposable
  {
    private readonly string dir = Path.Combine(Path.GetTempPath(), "ei-" + Guid.NewGuid().ToString("N"));
    private readonly Dats dats;
    private static readonly DateTime T0 = new DateTime(2024, 3, 1, 8, 0, 0, DateTimeKind.Utc);

    public EventLogImportTests()
    {
      Directory.CreateDirectory(dir);
      dats = LogRepositoryTests.NewDats(dir);
    }

    public void Dispose()
    {
      Directory.Delete(dir, true);
    }

    // Runs the import on this thread, as the status form's worker would, and keeps its messages.
    private class Importer : EventLogImporter
    {
      public readonly List<string> Messages = new List<string>();

      public Importer(Dats dats, string file, string host, bool clear, FilterCfg filter = null)
        : base(dats, new[] { file }, host != null, host, "System", clear, filter)
      {
        t = new BackgroundWorker { WorkerReportsProgress = true };
        t.ProgressChanged += (s, e) => Messages.Add(((LogMessage)e.UserState).Message);
        DoWork(null, null);
      }
    }

    private static byte[] Utf16z(string s)
    {
      return Encoding.Unicode.GetBytes(s + "\0");
    }

    // An .evt file: the header, one record per (event id, type, insertion string), the end-of-file record.
    private string WriteEvt(string name, params Tuple<uint, ushort, string>[] records)
    {
      string file = Path.Combine(dir, name);
      using (var bw = new BinaryWriter(File.Create(file)))
      {
        new EventLogHeader().SerializeOut(bw);
        uint n = 1;
        foreach (var r in records)
        {
          byte[] names = Utf16z("Disk");
          names = Combine(names, Utf16z("OLDPC"));
          byte[] strings = Utf16z(r.Item3);
          var rec = new EventLogRecord
          {
            RecordNumber = n, TimeGenerated = (uint)(T0.AddMinutes(n) - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds,
            EventID = r.Item1, EventType = r.Item2, NumStrings = 1,
            StringOffset = (uint)(EventLogRecord.SIZE + names.Length), DataOffset = (uint)(EventLogRecord.SIZE + names.Length + strings.Length)
          };
          rec.TimeWritten = rec.TimeGenerated;
          rec.Length = rec.DataOffset + 4;
          rec.SerializeOut(bw);
          bw.Write(names);
          bw.Write(strings);
          bw.Write(rec.Length);
          n++;
        }
        new EventLogFooter().SerializeOut(bw);
      }
      return file;
    }

    private static byte[] Combine(byte[] a, byte[] b)
    {
      var r = new byte[a.Length + b.Length];
      a.CopyTo(r, 0);
      b.CopyTo(r, a.Length);
      return r;
    }

    private List<CBEventLogEntry> Stored(string host)
    {
      var list = new List<CBEventLogEntry>();
      IRepositoryEventLog rep = EventLogRepositoryFactory.Create(dats, host, "System");
      rep.Open();
      for (CBEventLogEntry e = rep.GetNext(); e != null; e = rep.GetNext())
        list.Add(e);
      rep.Close();
      return list;
    }

    [Fact]
    public void EvtRecordsAreStoredUnderTheGivenHostAndLog()
    {
      string file = WriteEvt("old.evt", Tuple.Create(7u, (ushort)1, "bad block"), Tuple.Create(9u, (ushort)4, "started"));

      var importer = new Importer(dats, file, "web1", false);
      Assert.Contains("old.evt - Imported '2' entries.", importer.Messages);

      List<CBEventLogEntry> stored = Stored("web1");
      Assert.Equal(new uint[] { 9, 7 }, stored.ConvertAll(e => e.EventIdentifier));   // newest first, as collected
      Assert.Equal(EventLogEntryType.Error, stored[1].Level);
      Assert.Equal("Disk", stored[1].Source);
      Assert.Equal(new[] { "bad block" }, stored[1].InsertionStrings);
      Assert.Equal(T0.AddMinutes(1).ToLocalTime(), stored[1].DateTime);
      Assert.Empty(Stored("OLDPC"));
    }

    // With a filter, the entries it lets through are imported and the rest counted as filtered out.
    [Fact]
    public void FilteredImportReportsTheImportedAndFilteredOutCounts()
    {
      string file = WriteEvt("old.evt", Tuple.Create(7u, (ushort)1, "bad block"), Tuple.Create(9u, (ushort)4, "started"), Tuple.Create(11u, (ushort)1, "reset"));
      var filter = new FilterCfg(dats, FilterTypes.EventLogSimple, 0);
      ((SimpleFilterCfg)filter.BaseCfg).AddItem(new SimpleFilterCriteriaCfg(new SimpleFilterCriteriaCfg { Event = "7" }));

      var importer = new Importer(dats, file, null, false, filter);

      Assert.Contains("old.evt - Imported '1' entries.  Filtered out '2' entries.", importer.Messages);
      Assert.Single(Stored("OLDPC"));
    }

    [Theory]
    [InlineData(false, 3)]
    [InlineData(true, 1)]
    public void SecondImportAddsOrWithClearReplaces(bool clear, int expected)
    {
      new Importer(dats, WriteEvt("a.evt", Tuple.Create(7u, (ushort)1, "x"), Tuple.Create(8u, (ushort)1, "y")), null, false);
      new Importer(dats, WriteEvt("b.evt", Tuple.Create(5u, (ushort)2, "z")), null, clear);

      Assert.Equal(expected, Stored("OLDPC").Count);
    }

    // The Log Type list of an .evt import offers this machine's event logs (here Mono's store).
    [Fact]
    public void EvtImportOffersThisMachinesLogs()
    {
      using (new TempEventLogStore())
      using (var form = new ImportEvtLogOptionsForm(dats, WriteEvt("old.evt")))
      {
        var types = (System.Windows.Forms.ComboBox)typeof(ImportEvtLogOptionsForm).GetField("cbxType", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
        Assert.Contains("Application", types.Items.Cast<object>().Select(o => o.ToString()));
      }
    }

    // An .evtx file (the Windows event log's binary format) is refused with the reason, not taken as empty.
    [Fact]
    public void EvtxImportSaysTheFormatCannotBeRead()
    {
      string file = Path.Combine(dir, "new.evtx");
      File.WriteAllBytes(file, Encoding.ASCII.GetBytes("ElfFile\0"));

      var importer = new Importer(dats, file, null, false);

      Assert.Contains(importer.Messages, m => m.Contains("new.evtx - Unable to import.") && m.Contains("(.evtx) cannot be read on this machine"));
    }
  }
}
