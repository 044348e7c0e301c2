/*
 * Reads a TemplateCfg stored on the clipboard under its type name. If none is found, it falls back
 * to the TemplateCfg inside a clipboard HostTemplateContainer, and it returns null when neither is
 * there.
 */
using ServerManager.Lib.Monitors;
using System.Windows.Forms;
using ServerManager.Lib.Templates;
namespace ServerManager.Lib.Forms
{
    public static class ClipboardHelper
    {
        public static TemplateCfg GetTemplateCfg()
        {
            var result = Clipboard.GetData(typeof(TemplateCfg).ToString()) as TemplateCfg;
            if (result == null)
            {
                var container = Clipboard.GetData(typeof(HostTemplateContainer).ToString()) as HostTemplateContainer;
                if (container != null)
                    result = container.TemplateCfg;
            }
            return result;
        }
    }
}
