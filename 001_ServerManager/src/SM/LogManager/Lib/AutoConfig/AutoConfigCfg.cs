/*
 * Reads the auto-configuration settings and resolves each stored template name to a template
 * object through the matching static template store. The base constructor reads its fields first.
 * This class then reads an optional inner version byte, followed by template names for event logs
 * and syslogs, and, for inner version 2 or later, for text logs and text log directories. Each
 * *TemplateName property gives an empty string when its template is missing.
 */
#region Using directives

using System;
using System.IO;
using System.Net.Mail;

using SM;
using SM.AutoConfig;
using SM.Dat;
using SM.Cfg;
using SM.IO;
using SM.LogManager.Lib.Filters;
using SM.LogManager.Lib.Logs;
using SM.LogManager.Lib.Consolidation;
using SM.LogManager.Lib.Logs.EventLogs.Templates;
using SM.LogManager.Lib.Logs.Syslogs.Templates;
using SM.LogManager.Lib.Logs.TextLogs.Templates;
using SM.LogManager.Lib.Logs.TextLogDirectories.Templates;

using SM.LogManager.Lib.Dat;

using EventLogTemplateCfg = SM.LogManager.Lib.Logs.EventLogs.Templates.ComputerTemplateCfg;
using SyslogTemplateCfg = SM.LogManager.Lib.Logs.Syslogs.Templates.LogTemplateCfg;
using TextLogTemplateCfg = SM.LogManager.Lib.Logs.TextLogs.Templates.ComputerTemplateCfg;
using TextLogDirectoryTemplateCfg = SM.LogManager.Lib.Logs.TextLogDirectories.Templates.ComputerTemplateCfg;

#endregion

namespace SM.LogManager.Lib.AutoConfig
{
	public class AutoConfigCfg : BaseAutoConfigCfg
	{
        // Changes
        //  Version 3: 11.1.0
        //      Added Failover
		private const string DEFAULT_EMAIL_SUBJECT = "EvriVio Log Manager Active Directory Scan Results";
		private const byte VERSION_1 = 1;
        private const byte VERSION_2 = 2;

		/// <summary>
		/// These stay null when the stored name is not in the store when the constructor runs.
		/// Lookups happen only once, so a template added to the store later is not picked up.
		/// </summary>
		private EventLogTemplateCfg eventLogTemplate;
		private SyslogTemplateCfg syslogTemplate;
        private TextLogTemplateCfg textLogTemplate;
        private TextLogDirectoryTemplateCfg textLogDirectoryTemplate;


        public AutoConfigCfg(uint id, byte baseVersion, BinaryReader br)
            : base(id, baseVersion, br)
		{
            // The inner version byte exists only when the base version is 3 or higher. Older data
            // is read as inner version 1. For example, base version 2 means no byte is read and
            // only two template names follow.
            byte version = VERSION_1;
            if (baseVersion >= 3) version = br.ReadByte();

			// Get returns null for an unknown name. The two reads must stay in this order: event
			// log name first, then syslog name.
			eventLogTemplate = EventLogTemplatesDat.Get(br.ReadString());
			syslogTemplate = SyslogTemplatesDat.Get(br.ReadString());

            // With inner version 1, no text log names are stored, so both text template fields
            // stay null and their name properties return an empty string.
            if (version >= VERSION_2)
            {
                textLogTemplate = TextLogTemplatesDat.Get(br.ReadString());
                textLogDirectoryTemplate = TextLogDirectoryTemplatesDat.Get(br.ReadString());
            }
		}

		public EventLogTemplateCfg EventLogTemplate
		{
			get
			{
				return eventLogTemplate;
			}
		}
        
		public string EventLogTemplateName
		{
			get
			{
				// Gives an empty string instead of null so callers can show or compare the name
				// without checking for null.
				if (eventLogTemplate == null)
					return String.Empty;
				else
					return eventLogTemplate.Name;
			}
		}

		public SyslogTemplateCfg SyslogTemplate
		{
			get
			{
				return syslogTemplate;
			}
		}

		public string SyslogTemplateName
		{
			get
			{
                if (syslogTemplate == null)
					return String.Empty;
				else
					return syslogTemplate.Name;
			}
		}

        public TextLogTemplateCfg TextLogTemplate
        {
            get
            {
                return textLogTemplate;
            }
        }

        public string TextLogTemplateName
        {
            get
            {
                if (textLogTemplate == null)
                    return string.Empty;
                else
                    return textLogTemplate.Name;
            }
        }

        public TextLogDirectoryTemplateCfg TextLogDirectoryTemplate
        {
            get
            {
                return textLogDirectoryTemplate;
            }
        }

        public string TextLogDirectoryTemplateName
        {
            get
            {
                if (textLogDirectoryTemplate == null)
                    return string.Empty;
                else
                    return textLogDirectoryTemplate.Name;
            }
        }
	}
}
