using System.Windows.Forms;

namespace ServerManager.Lib.Forms
{
    /// <summary>
    /// Fills rich text boxes from the RTF text kept in the resources.
    /// </summary>
    public static class RtfHelper
    {
        /// <summary>
        /// Shows the RTF document rtf (a resource string) in ctrl.
        /// </summary>
        public static void LoadRtfCtrlFromResource(RichTextBox ctrl, string rtf)
        {
            ctrl.Rtf = rtf;
        }
    }
}
