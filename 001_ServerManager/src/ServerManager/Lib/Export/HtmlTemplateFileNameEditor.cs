using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ServerManager.Lib.Export
{
    /// <summary>
    /// The "..." button of an HTML template row in the property grid: an open-file dialog that
    /// offers .htm and .html files.
    /// </summary>
    public class HtmlTemplateFileNameEditor : FileNameEditor
    {
        protected override void InitializeDialog(OpenFileDialog openFileDialog)
        {
            base.InitializeDialog(openFileDialog);
            openFileDialog.Title = "Select HTML Template";
            openFileDialog.Filter = "HTML Files (*.htm;*.html)|*.htm;*.html|All Files (*.*)|*.*";
        }
    }
}
