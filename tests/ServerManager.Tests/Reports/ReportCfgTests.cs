using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Reports;
using Xunit;

namespace ServerManager.Tests.Reports
{
  // Reports new / save (job 36): a report of each type made as the new-report form makes it is saved in
  // ReportsDat, read back by a fresh configuration and copied, keeping its type.
  public class ReportCfgTests
  {
    public static IEnumerable<object[]> Types()
    {
      return Enum.GetValues(typeof(ReportTypes)).Cast<ReportTypes>()
        .Where(t => t != ReportTypes.None && t != ReportTypes.ErrorSummary).Select(t => new object[] { t });
    }

    [Theory]
    [MemberData(nameof(Types))]
    public void NewReportIsSavedReadBackAndCopied(ReportTypes type)
    {
      using (var data = new ReportTestData())
      {
        var report = data.NewReport(type);
        data.Dats.ReportsDat.SetItem(report, true);

        var loaded = new Dats().ReportsDat.GetItem(report.Id);
        Assert.Equal(type, loaded.BaseCfg.Type);
        Assert.Equal(report.Name, loaded.Name);

        var copy = new ReportCfg(loaded.Dats, loaded, true);
        Assert.Equal(type, copy.BaseCfg.Type);
        Assert.NotEqual(loaded.Name, copy.Name);
      }
    }
  
    // Unsaved reports (ad-hoc disk reports, the Error Report; job 37) each open their own view, saved ones one each (job 35).
    [Fact]
    public void UnsavedReportsHaveTheirOwnViewKeys()
    {
      using (var data = new ReportTestData())
      {
        ReportCfg first = data.NewReport(ReportTypes.LargestFiles), second = data.NewReport(ReportTypes.LargestFiles);
        Assert.NotEqual(first.ExplorerDocumentViewKey, second.ExplorerDocumentViewKey);
        data.Dats.ReportsDat.SetItem(first, true);
        Assert.Equal(first.ExplorerDocumentViewKey, new Dats().ReportsDat.GetItem(first.Id).ExplorerDocumentViewKey);
      }
    }

    // The new-report form (the type's editor controls) opens without an error box for each type.
    [Theory]
    [MemberData(nameof(Types))]
    public void NewReportFormOpensWithoutAnError(ReportTypes type)
    {
      var boxes = new List<string>();
      using (var timer = new Timer { Interval = 200 })
      using (var data = new ReportTestData())
      using (var form = new ReportCfgForm(data.Dats, 0, type))
      {
        timer.Tick += (s, e) => {
          foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name.Contains("MessageBox")).ToList())
          { boxes.Add(string.Join(" ", f.Controls.Cast<Control>().Select(c => c.Text))); f.Close(); }
        };
        timer.Start();
        form.Show();
        for (int i = 0; i < 5; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
        form.DialogResult = DialogResult.Cancel;
        form.Close();
      }
      Assert.True(boxes.Count == 0, string.Join("\n", boxes));
    }
  }
}
