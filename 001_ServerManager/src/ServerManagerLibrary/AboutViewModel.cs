using System.Diagnostics;
using System.Reflection;

namespace ServerManagerLibrary {
    public class AboutViewModel : BaseViewModel {
        public static string MANAGEMENT_CONSOLE_TITLE = "Contoso Management Console";

        public string Title {
            get {
                return Resources.ABOUT_TITLE + " " + ProductName;
            }
        }

        public static string ProductName {
            get {
                // Reads the product name from the entry assembly's file version resource, not from
                // the executing library.
                var v = FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location);
                return v.ProductName;
            }
        }

        public static string AssemblyTitle {
            get {
                var v = FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location);
                return v.FileDescription;
            }
        }

        public static string Version {
            get {
                // Assembly version, which can differ from the file version resource.
                var v = Assembly.GetEntryAssembly().GetName().Version;
                return v.ToString();
            }
        }

        public string Copyright {
            get {
                var v = (Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false)[0] as AssemblyCopyrightAttribute);
                return v.Copyright;
            }
        }
    }
}
