/*
 * Defines brace-wrapped placeholder token strings as public constants, one for each named value
 * such as host, group, date, time and message.
 */
namespace ServerManager.Lib.Legacy.ISM.Actions
{
	public class Tag
	{
		public const string FULLNAME = "{FULLNAME}";
		public const string GROUP = "{GROUP}";
		public const string NAME = "{NAME}";
		public const string HOST = "{HOST}";
		public const string TYPE = "{TYPE}";
		public const string DATE = "{DATE}";
		public const string TIME = "{TIME}";
		public const string DURATION = "{DURATION}";
		public const string MESSAGE = "{MESSAGE}";
	}
}
