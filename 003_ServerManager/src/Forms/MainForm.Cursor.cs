/*
 * Implements the two cursor methods of IMainForm explicitly by forwarding each to the inherited
 * form method of the same name, so code holding only the interface can switch the wait cursor.
 */
using System.Security.Principal;
using System.ServiceProcess;
using System.Timers;
using System.Windows.Forms;
using Ionic.Zip;
using ServerManager.Lib;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Net;

namespace ServerManager.Forms
{
    public partial class MainForm : CBForm, IMainForm
    {
        bool IMainForm.SetWaitCursor()
        {
            return base.SetWaitCursor();
        }
        void IMainForm.SetDefaultCursor()
        {
            base.SetDefaultCursor();
        }
    }
}
