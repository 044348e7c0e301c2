using System.Windows.Forms;
using ServerManager.Forms;
using ServerManager.Lib.Dat;
using Xunit;

namespace ServerManager.Tests.Client
{
  // Job 48: Tools > Options shows the user's preferences and OK stores them in the user's
  // preferences file, read again at the next start.
  public class OptionsTests
  {
    [Fact]
    public void OkStoresThePreferencesForTheNextStart()
    {
      using (var t = new TempDats())
      {
        UserPreferencesDat.CreateInstance();
        using (var form = new OptionsForm())
        {
          form.Show();
          Application.DoEvents();   // Shown fills the controls from the preferences
          var dashboard = (CheckBox)form.Controls.Find("chkDisplayDashBoard", true)[0];
          dashboard.Checked = !UserPreferencesDat.DisplayDashBoard;
          bool wanted = dashboard.Checked;
          form.Controls.Find("cbxSnmpTrapViewerFontSize", true)[0].Text = "11";
          ((Button)form.Controls.Find("btnOK", true)[0]).PerformClick();
          Assert.Equal(DialogResult.OK, form.DialogResult);

          UserPreferencesDat.CreateInstance();
          Assert.Equal(wanted, UserPreferencesDat.DisplayDashBoard);
          Assert.Equal(11f, UserPreferencesDat.SnmpTrapFont.Size);
        }
      }
    }
  }
}
