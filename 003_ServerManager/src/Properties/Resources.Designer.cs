namespace ServerManager.Forms.Properties {
    /// <summary>
    ///   Strongly-typed access to the client's resources (Resources.resx).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ServerManager.Forms.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static System.Drawing.Bitmap auto_config {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("auto_config", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap log {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("log", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap object_explorer {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("object_explorer", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap report {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("report", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap template {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("template", resourceCulture))); }
        }

        internal static string NOTIFY_TOOLBAR_DISK_MONITOR_REQUIRED {
            get { return ResourceManager.GetString("NOTIFY_TOOLBAR_DISK_MONITOR_REQUIRED", resourceCulture); }
        }

        internal static string NOTIFY_TOOLBAR_EDIT_CLEAR_ALERT {
            get { return ResourceManager.GetString("NOTIFY_TOOLBAR_EDIT_CLEAR_ALERT", resourceCulture); }
        }

        internal static string NOTIFY_TOOLBAR_EDIT_FIND {
            get { return ResourceManager.GetString("NOTIFY_TOOLBAR_EDIT_FIND", resourceCulture); }
        }

        internal static string NOTIFY_TOOLBAR_EDIT_PROPERTIES {
            get { return ResourceManager.GetString("NOTIFY_TOOLBAR_EDIT_PROPERTIES", resourceCulture); }
        }

        internal static string NOTIFY_TOOLBAR_HOST_REQUIRED {
            get { return ResourceManager.GetString("NOTIFY_TOOLBAR_HOST_REQUIRED", resourceCulture); }
        }

        internal static string NOTIFY_TOOLBAR_LOG_REPOSITORY_MONITOR_REQUIRED {
            get { return ResourceManager.GetString("NOTIFY_TOOLBAR_LOG_REPOSITORY_MONITOR_REQUIRED", resourceCulture); }
        }

        internal static string NOTIFY_TOOLBAR_MONITOR_DETAIL {
            get { return ResourceManager.GetString("NOTIFY_TOOLBAR_MONITOR_DETAIL", resourceCulture); }
        }

        internal static string NOTIFY_TOOLBAR_REPORT {
            get { return ResourceManager.GetString("NOTIFY_TOOLBAR_REPORT", resourceCulture); }
        }

        internal static string NOTIFY_TOOLBAR_WATCH_LOG {
            get { return ResourceManager.GetString("NOTIFY_TOOLBAR_WATCH_LOG", resourceCulture); }
        }

        internal static string STR_GROUPING_NOT_IMPLEMENTED {
            get { return ResourceManager.GetString("STR_GROUPING_NOT_IMPLEMENTED", resourceCulture); }
        }

        internal static string STR_NOT_CONNECTED {
            get { return ResourceManager.GetString("STR_NOT_CONNECTED", resourceCulture); }
        }

        internal static string STR_SELECT_WINDOW_TO_DETACH {
            get { return ResourceManager.GetString("STR_SELECT_WINDOW_TO_DETACH", resourceCulture); }
        }
    }
}
