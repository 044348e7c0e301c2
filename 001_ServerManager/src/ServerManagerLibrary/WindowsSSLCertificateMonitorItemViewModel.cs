/*
 * Tree node for a Windows SSL certificate monitor, holding the host, a key and an optional path.
 * The node text is the caption derived from the path, or the key when the path is null.
 */
#region Using Directives

using PortableXPlatform;
using Shared;
using XPlatformShared;

#endregion

namespace ServerManagerLibrary
{
    public class WindowsSSLCertificateMonitorItemViewModel : MonitorItemViewModel
    {
        /// <summary>
        /// Style name handed to the base node.
        /// </summary>
        private const string IMAGE_STYLE = "LogTreeNodeStyle";

        private readonly TemplateModel templateModel;
        private readonly string key;

        public HostModel HostModel { get; private set; }

        public string Path { get; private set; }

        #region Constructors

        public WindowsSSLCertificateMonitorItemViewModel(TreeNodeViewModel parent, HostModel hostModel, string key, string path,
            BaseKeyResultModel resultModel = null, TemplateModel templateModel = null)
            : base(parent, IMAGE_STYLE, resultModel)
        {
            HostModel = hostModel;
            this.key = key;
            Path = path;
            // When path is null, the text falls back to Key, which reads the key field. That field
            // must therefore be assigned before this line.
            Text = path == null ? Key : Share.GetCaptionFromUnc(path);

            this.templateModel = templateModel;
        }

        #endregion

        #region Public Properties

        public override string Key
        {
            get { return key; }
        }

        #endregion
    }
}
