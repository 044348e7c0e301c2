/*
 * Holds the settings for an action that pops up a message box on subscribed desktops: the icon,
 * title, message template, font and colors, plus the target hosts kept by the base class. Settings
 * come from defaults, from a copy, from a binary stream, or from one of four legacy
 * configurations, and SerializeOut writes them in the same order the stream constructor reads
 * them. Execute resolves tags and the icon, wraps the result in a MessageBoxActionData and fires
 * it to the subscriptions of the target hosts. On the receiving side, the static DisplayMessage
 * adds each alert to one shared MessageBoxForm and brings that form forward.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.AutoConfigs;
using System.Threading;

namespace ServerManager.Lib.Actions.MessageBox
{
    [Serializable()]
    public class MessageBoxCfg : BaseHostsActionCfg
    {
        public const string DEFAULT_NAME = "Display Message Box";

        public const MessageBoxIcon DEFAULT_ICON = MessageBoxIcon.Warning;

        /// <summary>
        /// When true, the configured icon is always used; when false, Execute takes the icon from
        /// the incoming action data, which can come from the state-based Map methods below.
        /// </summary>
        private bool setIcon;

        private MessageBoxIcon icon;

        private string title;

        private string message;

        public Font font;
        public Color foreColor;
        public Color backColor;

        /// <summary>
        /// LCID 1033 is US English. Font strings are written and read with this fixed culture, so a
        /// size such as "8.25pt" round-trips the same on machines whose culture uses a comma as the
        /// decimal separator.
        /// </summary>
        private CultureInfo usCulture = new CultureInfo(1033);

        // Defaults
        private const string DEFAULT_FONT = "Courier New, 8.25pt";
        private const string DEFAULT_FORECOLOR = "White";
        private const string DEFAULT_BACKCOLOR = "Black";
        private const string DEFAULT_TITLE = "!!! Fabrikam ALERT !!! [{SM_NAME}]";
        private const string DEFAULT_MESSAGE = "{DATE} {TIME}\r\n\r\n{MESSAGE}";

        /// <summary>
        /// The stream constructor accepts only versions 1 and 2. Adding a field means adding a new
        /// version constant, writing it in SerializeOut and accepting it in the reader.
        /// </summary>
        private const byte VERSION_1 = 1; // Initial version
        private const byte VERSION_2 = 2; // Added setIcon

        public MessageBoxCfg(ActionCfg actionCfg)
            : base(actionCfg)
        {
            // A new config starts from the defaults and is marked new and dirty so it is treated
            // as unsaved; SerializeOut clears both flags.
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        public MessageBoxCfg(ActionCfg actionCfg, MessageBoxCfg cfg, bool copy)
            : base(actionCfg, cfg, copy)
        {
            // The Font is a reference type, so the copy shares the same Font instance as the
            // source config.
            this.setIcon = cfg.setIcon;
            this.icon = cfg.Icon;
            this.title = cfg.Title;
            this.message = cfg.Message;
            this.font = cfg.Font;
            this.foreColor = cfg.ForeColor;
            this.backColor = cfg.BackColor;
        }

        public MessageBoxCfg(ActionCfg actionCfg, BinaryReader br)
            : base(actionCfg, br)
        {
            // Reads must follow exactly the order SerializeOut writes: version, setIcon (version 2
            // only), icon name, title, message, font string, then fore and back colors as HTML
            // color strings.
            byte version = br.ReadByte();
            if (version > VERSION_2 || version == 0)
            {
                throw new Exception("MessageBoxCfg: Invalid version");
            }
            // Version 1 streams carry no setIcon flag. Such configs load with setIcon true, so
            // they keep showing their stored icon rather than a state-derived one.
            if (version > VERSION_1)
            {
                setIcon = br.ReadBoolean();
            }
            else
            {
                setIcon = true;
            }
            // The icon is stored by enum name, and Enum.Parse throws if the name does not match a
            // MessageBoxIcon member.
            icon = (MessageBoxIcon)Enum.Parse(typeof(MessageBoxIcon), br.ReadString());
            title = br.ReadString();
            message = br.ReadString();
            string fontStr = br.ReadString();
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
            font = (Font)converter.ConvertFromString(null, usCulture, fontStr);
            foreColor = ColorTranslator.FromHtml(br.ReadString());
            backColor = ColorTranslator.FromHtml(br.ReadString());
        }

        /// <summary>
        /// Chaining to this(actionCfg) first applies the defaults, including font and colors that
        /// the legacy config does not supply; only the icon, title and message are then
        /// overwritten.
        /// </summary>
        public MessageBoxCfg(HostsDat hostsDat, HostGroupCfg hostGroupCfg, ActionCfg actionCfg, SM.Actions.MessageBox.MessageBoxCfg legacyCfg) : this(actionCfg)
        {
            AddLocalHost(hostsDat, hostGroupCfg);

            setIcon = true;
            icon = legacyCfg.Icon;
            title = ReplacementTag.ReplaceLegacyTags(legacyCfg.Title);
            message = ReplacementTag.ReplaceLegacyTags(legacyCfg.Message);
        }

        public MessageBoxCfg(HostsDat hostsDat, HostGroupCfg hostGroupCfg, ActionCfg actionCfg, SM.Actions.TrayPopup.TrayPopupCfg legacyCfg) : this(actionCfg)
        {
            AddLocalHost(hostsDat, hostGroupCfg);

            setIcon = true;
            icon = ConvertToMessageBoxIcon(legacyCfg.Icon);
            title = ReplacementTag.ReplaceLegacyTags(legacyCfg.Title);
            message = ReplacementTag.ReplaceLegacyTags(legacyCfg.Message);
        }

        /// <summary>
        /// The createRecoveryActionCfg flag picks the Ok texts and icon for a recovery action and
        /// the Error ones otherwise. Both messages get a "{DATE} {TIME}" line and a blank line
        /// prepended, matching the layout of DEFAULT_MESSAGE.
        /// </summary>
        public MessageBoxCfg(HostsDat hostsDat, HostGroupCfg hostGroupCfg, ActionCfg actionCfg, SM.ISM.Lib.Actions.MessageBox.MessageBoxCfg legacyCfg, bool createRecoveryActionCfg) : this(actionCfg)
        {
            AddLocalHost(hostsDat, hostGroupCfg);

            setIcon = true;
            if (!createRecoveryActionCfg)
            {
                icon = legacyCfg.ErrorIcon;
                title = ReplacementTag.ReplaceISMTags(legacyCfg.ErrorTitle);
                message = "{DATE} {TIME}" + "\r\n\r\n" + ReplacementTag.ReplaceISMTags(legacyCfg.ErrorMessage);
            }
            else
            {
                icon = legacyCfg.OkIcon;
                title = ReplacementTag.ReplaceISMTags(legacyCfg.OkTitle);
                message = "{DATE} {TIME}" + "\r\n\r\n" + ReplacementTag.ReplaceISMTags(legacyCfg.OkMessage);
            }
        }

        public MessageBoxCfg(HostsDat hostsDat, HostGroupCfg hostGroupCfg, ActionCfg actionCfg, SM.ISM.Lib.Actions.TrayPopup.TrayPopupCfg legacyCfg, bool createRecoveryActionCfg) : this(actionCfg)
        {
            AddLocalHost(hostsDat, hostGroupCfg);

            setIcon = true;
            if (!createRecoveryActionCfg)
            {
                icon = ConvertToMessageBoxIcon(legacyCfg.ErrorIcon);
                title = ReplacementTag.ReplaceISMTags(legacyCfg.ErrorTitle);
                message = "{DATE} {TIME}" + "\r\n\r\n" + ReplacementTag.ReplaceISMTags(legacyCfg.ErrorMessage);
            }
            else
            {
                icon = ConvertToMessageBoxIcon(legacyCfg.OkIcon);
                title = ReplacementTag.ReplaceISMTags(legacyCfg.OkTitle);
                message = "{DATE} {TIME}" + "\r\n\r\n" + ReplacementTag.ReplaceISMTags(legacyCfg.OkMessage);
            }
        }

        /// <summary>
        /// Maps tray-balloon icons onto message box icons: Error becomes Hand, Info becomes
        /// Asterisk, Warning becomes Exclamation, and None or any other value falls through to
        /// Asterisk.
        /// </summary>
        private MessageBoxIcon ConvertToMessageBoxIcon(ToolTipIcon val)
        {
            switch (val)
            {
                case ToolTipIcon.Error:
                    return MessageBoxIcon.Hand;
                case ToolTipIcon.Info:
                    return MessageBoxIcon.Asterisk;
                case ToolTipIcon.Warning:
                    return MessageBoxIcon.Exclamation;
            }
            return MessageBoxIcon.Asterisk;
        }

        /// <summary>
        /// Runs through the property setters, so it also marks the config dirty whenever a value
        /// changes. With setIcon false, the icon comes from the action data when it is present.
        /// </summary>
        public override void SetDefaultValues()
        {
            SetIcon = false;
            Icon = DEFAULT_ICON;
            Title = DEFAULT_TITLE;
            Message = DEFAULT_MESSAGE;
            TypeConverter tc = TypeDescriptor.GetConverter(typeof(Font));
            Font = (Font)tc.ConvertFromString(DEFAULT_FONT);
            tc = TypeDescriptor.GetConverter(typeof(Color));
            ForeColor = (Color)tc.ConvertFromString(DEFAULT_FORECOLOR);
            BackColor = (Color)tc.ConvertFromString(DEFAULT_BACKCOLOR);
        }

        public override ActionTypes Type
        {
            get
            {
                return ActionTypes.MessageBox;
            }
        }

        /// <summary>
        /// Override base classes method that generates a default name
        /// </summary>
        public override string DefaultName
        {
            get
            {
                // With no target hosts the name is just DEFAULT_NAME. Otherwise the host names are
                // appended; for example, hosts "web1" and "db2" give "Display Message Box on:
                // web1, db2".
                if (hostIds.Count <= 0)
                {
                    return DEFAULT_NAME;
                }

                // Build list of target computers
                List<HostCfg> hostCfgs = actionCfg.Dats.HostsDat.GetItems(hostIds);
                List<string> hostNames = new List<string>();
                foreach (HostCfg hostCfg in hostCfgs)
                {
                    hostNames.Add(hostCfg.Host);
                }

                return string.Format("{0} on: {1}", DEFAULT_NAME, string.Join(", ", hostNames.ToArray()));
            }
        }

        /// <summary>
        /// Each setter below sets isDirty only when the new value differs, so assigning the current
        /// value leaves an unchanged config clean.
        /// </summary>
        public bool SetIcon
        {
            set
            {
                if (setIcon != value)
                {
                    this.setIcon = value;
                    this.isDirty = true;
                }
            }
            get
            {
                return this.setIcon;
            }
        }

        public MessageBoxIcon Icon
        {
            get { return this.icon; }
            set
            {
                if (this.icon != value)
                {
                    this.icon = value;
                    this.isDirty = true;
                }
            }
        }

        public string Title
        {
            get { return this.title; }
            set
            {
                if (this.title != value)
                {
                    this.title = value;
                    this.isDirty = true;
                }
            }
        }

        public string Message
        {
            get { return this.message; }
            set
            {
                if (this.message != value)
                {
                    this.message = value;
                    this.isDirty = true;
                }
            }
        }

        public Font Font
        {
            get { return this.font; }
            set
            {
                if (this.font != value)
                {
                    this.font = value;
                    this.isDirty = true;
                }
            }
        }

        public Color ForeColor
        {
            get { return this.foreColor; }
            set
            {
                if (this.foreColor != value)
                {
                    this.foreColor = value;
                    this.isDirty = true;
                }
            }
        }

        public Color BackColor
        {
            get { return this.backColor; }
            set
            {
                if (this.backColor != value)
                {
                    this.backColor = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Only the title and message are checked here; font, colors and icon always hold a value
        /// after construction.
        /// </summary>
        public override void ValidateConfiguration()
        {
            if (string.IsNullOrEmpty(title))
            {
                throw new Exception("Please specify a title.");
            }

            if (string.IsNullOrEmpty(message))
            {
                throw new Exception("Please specify a message.");
            }
        }

        /// <summary>
        /// The base data is written first, then this class's fields under VERSION_2. Writing clears
        /// isNew and isDirty, because the stored copy now matches memory.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(VERSION_2);
            bw.Write(setIcon);
            bw.Write(icon.ToString());
            bw.Write(title);
            bw.Write(message);
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
            bw.Write(converter.ConvertToString(null, usCulture, font));
            bw.Write(ColorTranslator.ToHtml(foreColor));
            bw.Write(ColorTranslator.ToHtml(backColor));
            isNew = false;
            isDirty = false;
        }

        public override bool Equals(object obj)
        {
            // Equals compares only this class's fields: the icon mode, icon, texts, font and
            // colors.
            if (this == obj)
                return true;

            MessageBoxCfg cfg = obj as MessageBoxCfg;
            if (cfg == null)
                return false;

            if (setIcon != cfg.setIcon)
                return false;
            if (icon != cfg.icon)
                return false;
            if (title != cfg.title)
                return false;
            if (message != cfg.message)
                return false;
            if (!font.Equals(cfg.font))
                return false;
            if (foreColor != cfg.foreColor)
                return false;
            if (backColor != cfg.backColor)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// With an IPC client, the test is delegated to the connected service after validation and
        /// a check that at least one target host resolves. Without one, the alert is fired locally.
        /// </summary>
        public override string Test()
        {
            // Ipc?
            if (actionCfg.Dats.IpcClient != null)
            {
                actionCfg.ValidateConfiguration();

                // Is there at least one target?
                if (actionCfg.Dats.HostsDat.GetItems(hostIds).Count == 0)
                {
                    throw new Exception("Please select at least one target computer.");
                }

                return actionCfg.Dats.IpcClient.TestAction(actionCfg);
            }

            // Else, desktop alert
            try
            {
                // Passing a null observer makes Execute rethrow any failure, including the
                // no-subscriber case, so it reaches the catch below and is wrapped with a readable
                // prefix.
                Execute(null, null, null);
                return "Notified subscribers.";
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Failed to notify subscribers.  {0}", ex.Message));
            }
        }

        public override void Execute(ActionData actionData, object overrideData, IStatus observer)
        {
            try
            {
                // Parse parameters
                MessageBoxIcon messageBoxIcon = icon;
                // The icon from the action data overrides the configured one only when data is
                // present and setIcon is false. A test call with null data always uses the
                // configured icon.
                if (actionData != null && setIcon == false)
                {
                    messageBoxIcon = actionData.MessageBoxIcon;
                }

                // With action data, its own tag replacement is used, which can fill in
                // source-specific values; without data, only the common tags are replaced.
                string title = actionData != null ? actionData.ReplaceTags(this.title) : ReplacementTag.ReplaceCommonTags(this.title);
                string message = actionData != null ? actionData.ReplaceTags(this.message) : ReplacementTag.ReplaceCommonTags(this.message);

                MessageBoxActionData mad = null;
                // The source object attached to the alert depends on the action data's runtime
                // type: a monitor container, an auto-config or a report. If none of these matches,
                // the alert carries no source at all.
                MonitorActionData monitorActionData = actionData as MonitorActionData;
                if (monitorActionData != null)
                {
                    mad = new MessageBoxActionData(this, messageBoxIcon, title, message, monitorActionData.Container);
                }
                AutoConfigActionData autoConfigActionData = actionData as AutoConfigActionData;
                if (autoConfigActionData != null)
                {
                    mad = new MessageBoxActionData(this, messageBoxIcon, title, message, autoConfigActionData.AutoConfigCfg);
                }
                ReportActionData reportActionData = actionData as ReportActionData;
                if (reportActionData != null)
                {
                    mad = new MessageBoxActionData(this, messageBoxIcon, title, message, reportActionData.ReportCfg);
                }

                if (mad == null)
                {
                    mad = new MessageBoxActionData(this, messageBoxIcon, title, message);
                }

                // Fire returns how many subscribers received the alert. Zero is treated as a
                // failure, so a test or run with nobody listening reports an error instead of
                // silently succeeding.
                int count = ActionSubscriptions.Fire(actionCfg.Dats.HostsDat.GetItems(HostIds), mad);
                if (count == 0)
                {
                    throw new Exception(Resources.STR_DESKTOP_ALERT_ERROR);
                }

                if (observer != null)
                {
                    observer.Status(Priority.Notice, string.Format("Notified {1} subscriber(s) to display a message box alert.  Action: {0}", actionCfg.Name, count));
                }
            }
            catch (Exception exception)
            {
                // Without an observer, the exception propagates to the caller. With one, the
                // failure is reported as an error status and swallowed.
                if (observer == null)
                {
                    throw;
                }
                observer.Status(Priority.Error, string.Format("Failed to notify subscribers to display a message box alert.  Action: {0}  Error: {1}", actionCfg.Name, exception.Message));
            }
        }

        /// <summary>
        /// Runs on the receiving side for each alert that comes from an IPC connection. All alerts
        /// go into one static MessageBoxForm, created on first use and reused afterwards.
        /// </summary>
        public static void DisplayMessage(IpcClient ipcClient, MessageBoxActionData mad, IWin32Window owner, IStatus observer)
        {
            // Initialize messagebox form if not already
            // do this only once so that the buttons are not flashing each time a new message is received.
            if (messageBoxForm == null)
            {
                messageBoxForm = new MessageBoxForm();
            }

            // replacement tag based on source
            string replacement = null;
            // The replacement string identifies the alert's source for the form, checked in a
            // fixed order: host plus template, then auto-config, then report. For example, IPC id
            // 3, host 5 and template 7 give "-ipc 3 -h 5 -t 7". When no id is positive, it stays
            // null.
            if (mad.HostId > 0 && mad.TemplateId > 0)
            {
                replacement = string.Format("-ipc {0} -h {1} -t {2}", ipcClient.Id, mad.HostId, mad.TemplateId);
            }
            else if (mad.AutoConfigId > 0)
            {
                replacement = string.Format("-ipc {0} -a {1}", ipcClient.Id, mad.AutoConfigId);
            }
            else if (mad.ReportId > 0)
            {
                replacement = string.Format("-ipc {0} -r {1}", ipcClient.Id, mad.ReportId);
            }

            // Add message
            // {SM_NAME} is the name of the Server Manager connection the alert came from
            messageBoxForm.AddMessage(ipcClient.Name,
                                        mad.Message.Replace(ReplacementTag.SM_NAME, ipcClient.Name),
                                        mad.Title.Replace(ReplacementTag.SM_NAME, ipcClient.Name),
                                        mad.Icon,
                                        mad.Font,
                                        mad.ForeColor,
                                        mad.BackColor,
                                        replacement);
            // Each new message also re-shows, restores and focuses the form, so a hidden or
            // minimized alert window comes back.
            ShowMessageBox(owner);
        }

        /// <summary>
        /// Does nothing until DisplayMessage has created the form. Show is called only when the
        /// form is hidden, and a minimized window is restored before it is brought to the front and
        /// focused.
        /// </summary>
        public static void ShowMessageBox(IWin32Window parent)
        {
            if (messageBoxForm != null)
            {
                if (!messageBoxForm.Visible)
                {
                    // show message box form
                    messageBoxForm.Show(parent);
                }

                if (messageBoxForm.WindowState == FormWindowState.Minimized)
                {
                    messageBoxForm.WindowState = FormWindowState.Normal;
                }

                messageBoxForm.BringToFront();
                messageBoxForm.Focus();
            }
        }

        /// <summary>
        /// Used when SetIcon is false. Warnings get Exclamation, errors and critical states get
        /// Hand, and every other state gets Asterisk.
        /// </summary>
        public static MessageBoxIcon Map(MonitorStates state)
        {
            switch (state)
            {
                case MonitorStates.Warning:
                    return MessageBoxIcon.Exclamation;
                case MonitorStates.Error:
                case MonitorStates.Critical:
                    return MessageBoxIcon.Hand;
                case MonitorStates.OK:
                default:
                    return MessageBoxIcon.Asterisk;
            }
        }

        /// <summary>
        /// Report errors get Hand, and every other report state gets Asterisk.
        /// </summary>
        public static MessageBoxIcon Map(ReportStates state)
        {
            switch (state)
            {
                case ReportStates.Error:
                    return MessageBoxIcon.Hand;
                default:
                    return MessageBoxIcon.Asterisk;
            }
        }

        /// <summary>
        /// Auto-config errors get Hand, and every other auto-config state gets Asterisk.
        /// </summary>
        public static MessageBoxIcon Map(AutoConfigStates state)
        {
            switch (state)
            {
                case AutoConfigStates.Error:
                    return MessageBoxIcon.Hand;
                default:
                    return MessageBoxIcon.Asterisk;
            }
        }

        /// <summary>
        /// Shared by all instances and threads that call DisplayMessage or ShowMessageBox, so every
        /// connection's alerts go into the same window.
        /// </summary>
        private static MessageBoxForm messageBoxForm;
    }
}
