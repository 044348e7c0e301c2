using System.Collections.Generic;
using System.IO;

namespace SM.LogManager.Lib.Reports.EventLogs
{
	/// <summary>
	/// What the security event log reports hold after the event log report settings: the users to
	/// include and exclude (or only directory users), and the report's own output, by e-mail
	/// (recipients, subject, HTML or text) and to a file (name with replacement tags, backed up
	/// or overwritten).
	/// </summary>
	public abstract class BaseSecurityReportCfg : BaseEventLogReportCfg
	{
		readonly bool onlyShowADUsers;
		readonly List<string> includeUsers;
		readonly List<string> excludeUsers;

		public readonly bool email;
		public readonly List<string> emailAddresses;
		public readonly string emailSubject;
		public readonly bool useHtml;
		public readonly bool writeToFile;
		public readonly string taggedOutputFileName;
		public readonly bool backup;

		protected BaseSecurityReportCfg(byte version, uint id, BinaryReader br) : base(version, id, br)
		{
			onlyShowADUsers = br.ReadBoolean();
			includeUsers = ReadStrings(br);
			excludeUsers = ReadStrings(br);
			email = br.ReadBoolean();
			emailAddresses = ReadStrings(br);
			emailSubject = br.ReadString();
			useHtml = br.ReadBoolean();
			writeToFile = br.ReadBoolean();
			taggedOutputFileName = br.ReadString();
			backup = br.ReadBoolean();
		}

		public bool OnlyShowADUsers { get { return onlyShowADUsers; } }
		public List<string> IncludeUsers { get { return includeUsers; } }
		public List<string> ExcludeUsers { get { return excludeUsers; } }
	}
}
