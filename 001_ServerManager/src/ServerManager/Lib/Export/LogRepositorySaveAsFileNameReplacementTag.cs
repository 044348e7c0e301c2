/*
 * Lists the tags offered for file names when saving a log repository; each get returns a new
 * array.
 */
using ServerManager.Lib.Actions;

namespace ServerManager.Lib.Export
{
	public class LogRepositorySaveAsFileNameReplacementTag : IReplacementTag
	{
		public string[] Items
		{
			get
			{
				return new string[]
				{
					"{HOST}",
					"{IPv4}",
					"{IPv6}",
					"{LOG}",
					"{DATE}",
					"{TIME}"
				};
			}
		}
	}
}
