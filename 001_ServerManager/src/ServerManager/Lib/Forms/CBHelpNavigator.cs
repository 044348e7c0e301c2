using System;
using System.IO;
using System.Windows.Forms;

namespace ServerManager.Lib.Forms
{
	/// <summary>
	/// Opens the program's help file: at its contents, at a numbered topic (see HelpTopics), or at
	/// a named page. The help file itself does not ship with this build (see README); when it is
	/// missing the user is told so instead.
	/// </summary>
	public static class CBHelpNavigator
	{
		/// <summary>Named help pages; the name, with '_' read as a space, is looked up in the index.</summary>
		public enum HelpTopic
		{
			AssigngMultipleHostsToGroup,
			Dialogs_NewReport,
			Reports_AccessPermissions_Configuration,
			Reports_AccountLockout_Configuration,
			Reports_AccountManagement_Configuration,
			Reports_DuplicateFiles_Configuration,
			Reports_EventLog_Configuration,
			Reports_FailedLogons_Configuration,
			Reports_FileExtension_Configuration,
			Reports_LargestFiles_Configuration,
			Reports_LeastAccessedFiles_Configuration,
			Reports_LogonSessions_Configuration,
			Reports_NewAccounts_Configuration,
			Reports_ObjectAccess_Configuration,
			Reports_RecentlyAccessedFiles_Configuration,
			Reports_SecurityGroupManagement_Configuration,
			Reports_SuccessLogons_Configuration,
			Reports_Syslog_Configuration,
			Reports_TextLog_Configuration,
			Templates_AllTemplates_TemplateType_Summary_Configuration,
			Options
		}

		/// <summary>Help units outside the main topics.</summary>
		public enum UnitID
		{
			Registration
		}

		private static string helpFile = Path.Combine(Application.StartupPath, "ServerManager.chm");

		/// <summary>The compiled help file; by default ServerManager.chm beside the program.</summary>
		public static string HelpFile
		{
			get { return helpFile; }
			set { helpFile = value; }
		}

		/// <summary>Opens the help at its table of contents.</summary>
		public static void Show()
		{
			Open(HelpNavigator.TableOfContents, null);
		}

		/// <summary>Opens the numbered topic (one of HelpTopics).</summary>
		public static void Show(int topic)
		{
			Open(HelpNavigator.TopicId, topic.ToString());
		}

		public static void Show(HelpTopic topic)
		{
			Open(HelpNavigator.KeywordIndex, topic.ToString().Replace('_', ' '));
		}

		public static void Show(UnitID unit)
		{
			Open(HelpNavigator.KeywordIndex, unit.ToString());
		}

		private static void Open(HelpNavigator navigator, string parameter)
		{
			if (!File.Exists(helpFile))
			{
				CBMessageBox.ShowWarning(string.Format("The help file '{0}' was not found.", helpFile));
				return;
			}
			if (parameter == null)
				Help.ShowHelp(null, helpFile, navigator);
			else
				Help.ShowHelp(null, helpFile, navigator, parameter);
		}
	}
}
