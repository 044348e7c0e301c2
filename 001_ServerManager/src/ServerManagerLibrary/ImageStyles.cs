/*
 * Central table of string constants that name visual styles, grouped by naming pattern:
 * document-sized images, tree-node images, toolbar buttons, menu items, status icons, grid rows,
 * image labels, flags, tray icons and audit states. Code refers to a style through these names
 * instead of repeating the literal, so each value lives in one place. Every member is a const
 * string, so the compiler copies each value into every assembly that uses it; after a value
 * changes, dependent assemblies must be rebuilt or they keep the old text.
 */
namespace ServerManagerLibrary
{
    /// <summary>
    /// Static class holding only constants, so it cannot be instantiated and has no state. The
    /// compiler does not catch a misspelled value because the values are plain strings. Constant
    /// names and values often differ, for example HostsLargeDark holds LargeHostsImageStyle, so
    /// trace a style by its value rather than by its name.
    /// </summary>
    public static class ImageStyles
    {
        /// <summary>
        /// LoadingSmall and InfoSmall hold the same text, InfoTreeNodeStyle, so they cannot be told
        /// apart wherever the string is used; give LoadingSmall its own value if the two must
        /// differ.
        /// </summary>
        public const string LoadingSmall = "InfoTreeNodeStyle";
        /// <summary>
        /// Pattern used for most object kinds below: Large holds a value ending in DocumentStyle or
        /// DocStyle, Small one ending in TreeNodeStyle, LargeDark the form Large...ImageStyle, and
        /// DisabledSmall the form ...TreeNodeDisabledStyle. The LightVCenter entries stand outside
        /// this pattern.
        /// </summary>
        public const string HostsLarge = "HostsDocumentStyle";
        public const string HostsLargeDark = "LargeHostsImageStyle";
        public const string HostsSmall = "HostsTreeNodeStyle";
        public const string HostSmallLightVCenter = "HostSmallLightVCenterStyle";
        public const string HostLarge = "HostDocumentStyle";
        public const string HostSmall = "HostTreeNodeStyle";
        public const string HostDisabledSmall = "HostTreeNodeDisabledStyle";
        public const string ReportLarge = "ReportDocumentStyle";
        public const string ReportLargeReportDark = "LargeReportImageStyle";
        public const string ReportSmall = "ReportTreeNodeStyle";
        public const string ReportDisabledSmall = "ReportTreeNodeDisabledStyle";
        public const string TemplateLarge = "TemplateDocumentStyle";
        public const string TemplateLargeDark = "LargeTemplateImageStyle";
        /// <summary>
        /// The monitor-kind template images from here to TemplateEmailMonitorLargeDark put the kind
        /// first and end in ImageLargeStyle, unlike the Large...ImageStyle form above.
        /// TemplateSnmpMonitorLargeDark further down uses yet another order,
        /// SnmpMonitorLargeImageStyle.
        /// </summary>
        public const string TemplateLogManagementLargeDark = "LogManagementImageLargeStyle";
        public const string TemplateDirectoryMonitorLargeDark = "DirectoryMonitorImageLargeStyle";
        public const string TemplateServerMonitorLargeDark = "ServerMonitorImageLargeStyle";
        public const string TemplateApplicationMonitorLargeDark = "ApplicationMonitorImageLargeStyle";
        public const string TemplateCertificateMonitorLargeDark = "CertificateMonitorImageLargeStyle";
        public const string TemplateEmailMonitorLargeDark = "EmailMonitorImageLargeStyle";
        public const string TemplateSmall = "TemplateTreeNodeStyle";
        public const string TemplateDisabledSmall = "TemplateTreeNodeDisabledStyle";
        public const string TemplateSmallLightVCenter = "TemplateSmallLightVCenterStyle";
        public const string AutoConfigLarge = "AutoConfigDocumentStyle";
        public const string AutoConfigLargeDark = "LargeAutoConfigImageStyle";
        public const string AutoConfigSmall = "AutoConfigTreeNodeStyle";
        public const string AutoConfigDisabledSmall = "AutoConfigTreeNodeDisabledStyle";
        public const string ActionLarge = "ActionDocumentStyle";
        public const string ActionLargeDark = "LargeActionImageStyle";
        public const string ActionSmall = "ActionTreeNodeStyle";
        public const string FilterLarge = "FilterDocumentStyle";
        public const string FilterLargeDark = "LargeFilterImageStyle";
        public const string FilterSmall = "FilterTreeNodeStyle";
        public const string ScheduleLarge = "ScheduleDocumentStyle";
        public const string ScheduleLargeDark = "LargeScheduleImageStyle";
        public const string ScheduleSmall = "ScheduleTreeNodeStyle";
        public const string DataProviderLarge = "DataProviderDocumentStyle";
        public const string DataProviderLargeDark = "LargeDataProviderImageStyle";
        public const string DataProviderSmall = "DataProviderTreeNodeStyle";
        /// <summary>
        /// Directory service values are abbreviated to DS, for example DSTreeNodeStyle, so a search
        /// for the spelled-out name finds only the constant names and not these values.
        /// </summary>
        public const string DirectoryServiceLarge = "DSDocumentStyle";
        public const string DirectoryServiceLargeDark = "LargeDSImageStyle";
        public const string DirectoryServiceSmall = "DSTreeNodeStyle";
        /// <summary>
        /// In the KeyValue entries and ImageLabelKeyValueStyle, the constant name is identical to
        /// its value.
        /// </summary>
        public const string KeyValueLargeStyle = "KeyValueLargeStyle";
        public const string KeyValueLargeDarkStyle = "KeyValueLargeDarkStyle";
        public const string KeyValueSmallStyle = "KeyValueSmallStyle";
        public const string ImageLabelKeyValueStyle = "ImageLabelKeyValueStyle";
        /// <summary>
        /// From here to SecurityPropertiesSmall, most kinds define only Large and Small. Email and
        /// Log also have a LargeDark entry, while ServiceLogSmall and TemplateSnmpMonitorLargeDark
        /// each stand alone. Large values here end in either DocStyle or DocumentStyle.
        /// </summary>
        public const string AutoUpdateLarge = "AutoUpdateDocStyle";
        public const string AutoUpdateSmall = "AutoUpdateTreeNodeStyle";
        public const string DashboardLarge = "DashboardDocumentStyle";
        public const string DashboardSmall = "DashboardTreeNodeStyle";
        public const string EmailLarge = "EmailPropertiesDocumentStyle";
        public const string EmailLargeDark = "LargeEmailPropertiesImageStyle";
        public const string EmailSmall = "EmailPropertiesTreeNodeStyle";
        public const string ErrorLarge = "ErrorsDocumentStyle";
        public const string ErrorSmall = "ErrorTreeNodeStyle";
        public const string LicenseLarge = "LicenseDocumentStyle";
        public const string LicenseSmall = "LicenseTreeNodeStyle";
        public const string LogLarge = "LogDocumentStyle";
        public const string LogLargeDark = "LargeLogImageStyle";
        public const string LogSmall = "LogTreeNodeStyle";
        public const string OptionsLarge = "OptionsDocStyle";
        public const string OptionsSmall = "OptionsTreeNodeStyle";
        public const string PushServerLarge = "PushDocStyle";
        public const string PushServerSmall = "PushTreeNodeStyle";
        public const string ServiceLogSmall = "ServiceLogTreeNodeStyle";
        public const string SnmpTrapServerLarge = "SnmpTrapServerDocStyle";
        public const string SnmpTrapServerSmall = "SnmpTrapServerTreeNodeStyle";
        public const string TemplateSnmpMonitorLargeDark = "SnmpMonitorLargeImageStyle";
        public const string SyslogServerLarge = "SyslogServerDocumentStyle";
        public const string SyslogServerSmall = "SyslogServerTreeNodeStyle";
        public const string WebProxyLarge = "WebProxyDocStyle";
        public const string WebProxySmall = "WebProxyTreeNodeStyle";
        public const string SecurityPropertiesLarge = "SecurityPropertiesDocStyle";
        public const string SecurityPropertiesSmall = "SecurityPropertiesTreeNodeStyle";
        /// <summary>
        /// DownloadLargeDark and ServiceLargeDark have no Large or Small partner.
        /// </summary>
        public const string DownloadLargeDark = "LargeDownloadImageStyle";
        public const string ServiceLargeDark = "LargeServiceImageStyle";

        /// <summary>
        /// Large images for wizard, browser, hierarchy and merge views; MergeDocumentStyle, like
        /// the KeyValue entries, is named after its own value.
        /// </summary>
        public const string StartupWizardLarge = "StartupWizardDocumentStyle";
        public const string FileSystemBrowserLarge = "FileSystemBrowserDocumentStyle";
        public const string RegistryBrowserLarge = "FileSystemBrowserDocumentStyle";
        public const string MonitorHierarchySmall = "MonitorHierarchyTreeNodeStyle";
        public const string MonitorHierarchyLarge = "MonitorHierarchyDocumentStyle";
        public const string MergeDocumentStyle = "MergeDocumentStyle";

        /// <summary>
        /// Toolbar button styles: the transport and refresh buttons use Vector...Style values,
        /// while the severity buttons use Level...Style values.
        /// </summary>
        public const string DownloadButton = "VectorDownloadStyle";
        public const string CancelButton = "VectorCancelStyle";
        public const string RefreshButton = "VectorRefreshStyle";
        public const string PlayButton = "VectorPlayStyle";
        public const string PauseButton = "VectorPauseStyle";
        public const string DebugButton = "LevelDebugStyle";
        public const string NoticeButton = "LevelNoticeStyle";
        public const string CriticalButton = "LevelCriticalStyle";
        public const string ErrorButton = "LevelErrorStyle";

        /// <summary>
        /// Menu item styles, mostly of the form Vector...MenuItemStyle. The constant names describe
        /// the action while the values name the drawn shape, for example PropertiesMenu uses Pencil
        /// and HistoryMenu uses Explore, so match by value when changing an icon. ExportMenu and
        /// MergeMenuStyle lack the Vector prefix.
        /// </summary>
        public const string CopyMenu = "VectorCopyMenuItemStyle";
        public const string PropertiesMenu = "VectorPencilMenuItemStyle";
        public const string UnassignMenu = "VectorMinusBoxOutlineMenuItemStyle";
        public const string DeleteMenu = "VectorDeleteMenuItemStyle";
        public const string RefreshMenu = "VectorRefreshMenuItemStyle";
        public const string OpenFolderMenu = "VectorFolderOpenMenuItemStyle";
        public const string HistoryMenu = "VectorExploreMenuItemStyle";
        public const string StopMenu = "VectorStopMenuItemStyle";
        public const string StartMenu = "VectorPlayMenuItemStyle";
        public const string RenameMenu = "VectorTextBoxMenuItemStyle";
        public const string NewMenu = "VectorPlusMenuItemStyle";
        public const string NewGroupMenu = "VectorFolderPlusMenuItemStyle";
        public const string ClearAlertMenu = "VectorCheckBoxOutlineMenuItemStyle";
        public const string UpMenu = "VectorChevronUpMenuItemStyle";
        public const string DownMenu = "VectorChevronDownMenuItemStyle";
        public const string ClearMenu = "VectorCollapseAllMenuItemStyle";
        public const string AssignMenu = "VectorPlusBoxOutlineMenuItemStyle";
        public const string WatchMenu = "VectorBinocularsMenuItemStyle";
        public const string ViewLogEntriesMenu = "VectorFileDocumentOutlineMenuItemStyle";
        public const string ViewDataPropertiesMenu = "VectorTableMenuItemStyle";
        public const string FilterMenu = "VectorFilterMenuItemStyle";
        public const string ExportMenu = "ExportMenuItemStyle";
        public const string MergeMenuStyle = "MergeMenuStyle";

        /// <summary>
        /// Small status and file-system icons. Most end in TreeNodeStyle, but ConnectedSmall and
        /// DisconnectedSmall use vector WiFi styles, StatusSmall uses StatusImageStyle, and
        /// FolderOpenSmall puts Open after Style rather than before it.
        /// </summary>
        public const string CheckSmall = "CheckTreeNodeStyle";
        public const string InfoSmall = "InfoTreeNodeStyle";
        public const string NoticeSmall = "NoticeTreeNodeStyle";
        public const string CriticalSmall = "CriticalTreeNodeStyle";
        public const string StatusSmall = "StatusImageStyle";
        public const string ConnectedSmall = "VectorWiFiStyle";
        public const string DisconnectedSmall = "VectorWiFiOffStyle";
        public const string DiskSmall = "DiskTreeNodeStyle";
        public const string FolderSmall = "FolderTreeNodeStyle";
        public const string FileSmall = "FileTreeNodeStyle";
        public const string FolderOpenSmall = "FolderTreeNodeStyleOpen";
        public const string FolderHostSmall = "FolderHostTreeNodeStyle";
        public const string FolderTemplateSmall = "FolderTemplateTreeNodeStyle";
        public const string FolderReportSmall = "FolderReportTreeNodeStyle";

        /// <summary>
        /// Row styles, one per level or audit outcome, all prefixed RowLevel; they are separate
        /// keys from the Level...Style button values even where the level name matches.
        /// </summary>
        public const string DebugRow = "RowLevelDebugStyle";
        public const string InfoRow = "RowLevelInfoStyle";
        public const string NoticeRow = "RowLevelNoticeStyle";
        public const string CriticalRow = "RowLevelCriticalStyle";
        public const string ErrorRow = "RowLevelErrorStyle";
        public const string SuccessAuditRow = "RowLevelSuccessAuditStyle";
        public const string FailureAuditRow = "RowLevelFailureAuditStyle";

        /// <summary>
        /// Image label styles come in two spellings, KindImageLabelStyle such as
        /// InfoImageLabelStyle and ImageLabelKind such as ImageLabelRegExStyle, and only
        /// ImageLabelUser lacks the Style suffix. In this block each constant name equals its
        /// value.
        /// </summary>
        public const string InfoImageLabelStyle = "InfoImageLabelStyle";
        public const string NoticeImageLabelStyle = "NoticeImageLabelStyle";
        public const string CriticalImageLabelStyle = "CriticalImageLabelStyle";
        public const string ErrorImageLabelStyle = "ErrorImageLabelStyle";
        public const string HostImageLabelStyle = "HostImageLabelStyle";
        public const string HostsImageLabelStyle = "HostsImageLabelStyle";
        public const string TemplateImageLabelStyle = "TemplateImageLabelStyle";
        public const string ReportImageLabelStyle = "ReportImageLabelStyle";
        public const string ScheduleImageLabelStyle = "ScheduleImageLabelStyle";
        public const string ScheduleExclusionImageLabelStyle = "ScheduleExclusionImageLabelStyle";
        public const string ActionImageLabelStyle = "ActionImageLabelStyle";
        public const string FilterImageLabelStyle = "FilterImageLabelStyle";
        public const string GroupImageLabelStyle = "GroupImageLabelStyle";
        public const string DSImageLabelStyle = "DSImageLabelStyle";
        public const string DPImageLabelStyle = "DPImageLabelStyle";
        public const string ImageLabelUser = "ImageLabelUser";
        public const string ImageLabelMetaDataStyle = "ImageLabelMetaDataStyle";
        public const string ImageLabelTableStyle = "ImageLabelTableStyle";
        public const string ImageLabelCogSyncStyle = "ImageLabelCogSyncStyle";
        public const string LogImageLabelStyle = "LogImageLabelStyle";
        public const string EvtxImageLabelStyle = "EvtxImageLabelStyle";
        public const string ImageLabelPagingStyle = "ImageLabelPagingStyle";
        public const string ImageLabelColumnStyle = "ImageLabelColumnStyle";
        public const string ImageLabelRegExStyle = "ImageLabelRegExStyle";
        public const string ImageLabelExecuteStyle = "ImageLabelExecuteStyle";
        public const string ImageLabelPortStyle = "ImageLabelPortStyle";
        public const string ImageLabelDuplicatesStyle = "ImageLabelDuplicatesStyle";

        /// <summary>
        /// Large images for new, login and import, plus disabled Large variants for templates,
        /// reports and auto configs that sit alongside the DisabledSmall entries above.
        /// </summary>
        public const string NewLarge = "NewDocumentStyle";
        public const string LoginLarge = "LoginDocumentStyle";
        public const string ImportLarge = "ImportDocumentStyle";
        public const string TemplateDisabledLargeStyle = "TemplateDisabledLargeStyle";
        public const string ReportDisabledLargeStyle = "ReportDisabledLargeStyle";
        public const string AutoConfigDisabledLargeStyle = "AutoConfigDisabledLargeStyle";

        /// <summary>
        /// Severity images in the Large...ImageStyle form used by the other LargeDark entries.
        /// </summary>
        public const string NoticeLargeDark = "LargeNoticeImageStyle";
        public const string CriticalLargeDark = "LargeCriticalImageStyle";
        public const string ErrorLargeDark = "LargeErrorImageStyle";

        /// <summary>
        /// Running monitors and running reports each have a Large DocumentStyle entry and a Small
        /// TreeNodeStyle entry, following the main pattern.
        /// </summary>
        public const string RunningMonitorsLarge = "RunningMonitorsDocumentStyle";
        public const string RunningMonitorsSmall = "RunningMonitorsTreeNodeStyle";
        public const string RunningReportsLarge = "RunningReportsDocumentStyle";
        public const string RunningReportsSmall = "RunningReportsTreeNodeStyle";

        /// <summary>
        /// Seed, email and audit styles whose names equal their values. EmailDocStyle is a
        /// different key from EmailLarge, which holds EmailPropertiesDocumentStyle.
        /// </summary>
        public const string SeedDocStyle = "SeedDocStyle";
        public const string EmailDocStyle = "EmailDocStyle";
        public const string AuditDocStyle = "AuditDocStyle";
        public const string AuditPropertiesDocStyle = "AuditPropertiesDocStyle";
        public const string AuditItemDocStyle = "AuditItemDocStyle";
        public const string AuditTreeNodeStyle = "AuditTreeNodeStyle";
        public const string AuditMenuStyle = "AuditMenuStyle";

        public const string SnmpBrowserLarge = "SnmpBrowserLargeStyle";

        public const string ImportLegacyDocStyle = "ImportLegacyDocStyle";

        public const string CBServerLabelStyle = "CBServerLabelStyle";

        /// <summary>
        /// Flag styles come in plain and menu forms, and clearing has only a menu form.
        /// VectorChevronUpStyle and VectorChevronDownStyle share stems with UpMenu and DownMenu but
        /// lack MenuItem, so they are different keys.
        /// </summary>
        public const string FlagStyle = "FlagStyle";
        public const string FlagCompleteStyle = "FlagCompleteStyle";
        public const string FlagMenuStyle = "FlagMenuStyle";
        public const string FlagCompleteMenuStyle = "FlagCompleteMenuStyle";
        public const string FlagClearMenuStyle = "FlagClearMenuStyle";
        public const string VectorChevronUpStyle = "VectorChevronUpStyle";
        public const string VectorChevronDownStyle = "VectorChevronDownStyle";

        /// <summary>
        /// Tray icon styles cover Debug, Info, Notice, Critical and Error, the same five levels as
        /// the RowLevel entries without the two audit rows.
        /// </summary>
        public const string TrayIconDebugStyle = "TrayIconDebugStyle";
        public const string TrayIconInfoStyle = "TrayIconInfoStyle";
        public const string TrayIconNoticeStyle = "TrayIconNoticeStyle";
        public const string TrayIconCriticalStyle = "TrayIconCriticalStyle";
        public const string TrayIconErrorStyle = "TrayIconErrorStyle";

        /// <summary>
        /// One style per audit state from New to Closed, followed by label styles for comments,
        /// assignee and audit; the names equal the values throughout.
        /// </summary>
        public const string AuditStateNewStyle = "AuditStateNewStyle";
        public const string AuditStateAssignedStyle = "AuditStateAssignedStyle";
        public const string AuditStateCompletedStyle = "AuditStateCompletedStyle";
        public const string AuditStateRejectedStyle = "AuditStateRejectedStyle";
        public const string AuditStateClosedStyle = "AuditStateClosedStyle";
        public const string ImageLabelCommentsStyle = "ImageLabelCommentsStyle";
        public const string AssignedToStyle = "AssignedToStyle";
        public const string ImageLabelAuditStyle = "ImageLabelAuditStyle";

        public const string MoreMenuStyle = "MoreMenuStyle";
        public const string ImageLabelAgentStyle = "ImageLabelAgentStyle";
    }
}
