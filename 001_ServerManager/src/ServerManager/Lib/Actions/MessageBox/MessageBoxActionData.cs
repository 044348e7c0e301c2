using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Reports;

namespace ServerManager.Lib.Actions.MessageBox
{
    /// <summary>
    /// Payload sent to desktop subscribers to show a message box alert: the text with its tags
    /// already replaced, the look from the action's settings, and the ids of the monitor
    /// (host and template), auto-config or report it came from (0 when none).
    /// </summary>
    public class MessageBoxActionData : BaseDesktopActionData
    {
        private const byte MESSAGE_BOX_VERSION_1 = 1;
        private static readonly CultureInfo usCulture = new CultureInfo(1033);

        private MessageBoxIcon icon;
        private string title;
        private string message;
        private Font font;
        private Color foreColor;
        private Color backColor;
        private uint hostId;
        private uint templateId;
        private uint autoConfigId;
        private uint reportId;

        public MessageBoxActionData(MessageBoxCfg cfg, MessageBoxIcon icon, string title, string message)
        {
            this.icon = icon;
            this.title = title ?? string.Empty;
            this.message = message ?? string.Empty;
            this.font = cfg.Font;
            this.foreColor = cfg.ForeColor;
            this.backColor = cfg.BackColor;
        }

        public MessageBoxActionData(MessageBoxCfg cfg, MessageBoxIcon icon, string title, string message, HostTemplateContainer container)
            : this(cfg, icon, title, message)
        {
            this.hostId = container.HostCfg.Id;
            this.templateId = container.TemplateCfg.Id;
        }

        public MessageBoxActionData(MessageBoxCfg cfg, MessageBoxIcon icon, string title, string message, AutoConfigCfg autoConfigCfg)
            : this(cfg, icon, title, message)
        {
            this.autoConfigId = autoConfigCfg.Id;
        }

        public MessageBoxActionData(MessageBoxCfg cfg, MessageBoxIcon icon, string title, string message, ReportCfg reportCfg)
            : this(cfg, icon, title, message)
        {
            this.reportId = reportCfg.Id;
        }

        /// <summary>Reads what SerializeOut writes after the base header. Version 0 or a newer version throws.</summary>
        public MessageBoxActionData(BinaryReader br)
        {
            byte version = br.ReadByte();
            if (version > MESSAGE_BOX_VERSION_1 || version == 0)
                throw new Exception("MessageBoxActionData: Invalid version");
            icon = (MessageBoxIcon)Enum.Parse(typeof(MessageBoxIcon), br.ReadString());
            title = br.ReadString();
            message = br.ReadString();
            font = (Font)TypeDescriptor.GetConverter(typeof(Font)).ConvertFromString(null, usCulture, br.ReadString());
            foreColor = ColorTranslator.FromHtml(br.ReadString());
            backColor = ColorTranslator.FromHtml(br.ReadString());
            hostId = br.ReadUInt32();
            templateId = br.ReadUInt32();
            autoConfigId = br.ReadUInt32();
            reportId = br.ReadUInt32();
        }

        protected override ActionTypes ActionType { get { return ActionTypes.MessageBox; } }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(MESSAGE_BOX_VERSION_1);
            bw.Write(icon.ToString());
            bw.Write(title);
            bw.Write(message);
            bw.Write(TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(null, usCulture, font));
            bw.Write(ColorTranslator.ToHtml(foreColor));
            bw.Write(ColorTranslator.ToHtml(backColor));
            bw.Write(hostId);
            bw.Write(templateId);
            bw.Write(autoConfigId);
            bw.Write(reportId);
        }

        public MessageBoxIcon Icon { get { return icon; } }
        public string Title { get { return title; } }
        public string Message { get { return message; } }
        public Font Font { get { return font; } }
        public Color ForeColor { get { return foreColor; } }
        public Color BackColor { get { return backColor; } }
        public uint HostId { get { return hostId; } }
        public uint TemplateId { get { return templateId; } }
        public uint AutoConfigId { get { return autoConfigId; } }
        public uint ReportId { get { return reportId; } }
    }
}
