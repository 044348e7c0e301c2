using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ServerManager.Lib.Licensing;
using Xunit;

namespace ServerManager.Tests.Licensing
{
  // Job 49: the Register dialog opened from the evaluation notice is disposed once it closes (here cancelled, as
  // after a refusal), not left to Mono's finalizer, whose exception ended the client.
  [Collection(LicensingCollection.Name)]
  public class RegisterDialogTests
  {
    [Fact]
    public void RegisterDialog_IsDisposedWhenItCloses()
    {
      RegisterForm shown = null;
      using (var t = new ServerManager.Tests.Monitors.TempDats())
      using (var timer = new Timer { Interval = 200 })
      {
        t.Dats.Licenses = new System.Collections.Generic.List<License> { new License(DateTime.Now, "001A2B3C4D5E") };   // the trial
        timer.Tick += (s, e) => {
          shown = Application.OpenForms.OfType<RegisterForm>().FirstOrDefault();
          if (shown != null) { timer.Stop(); shown.Close(); }
        };
        timer.Start();
        using (var notice = new EvaluationForm(t.Dats, null))
        {
          notice.Show();
          typeof(EvaluationForm).GetMethod("Register_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(notice, new object[] { null, EventArgs.Empty });
          Assert.True(shown.IsDisposed);
        }
      }
    }
  }
}
