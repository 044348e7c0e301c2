/*
 * Holds a placeholder token used by the LM actions.
 */
namespace ServerManager.Lib.Legacy.LM.Actions
{
	public class Tag
	{
		public const string ENTRIES = "{ENTRIES}";
	}
}
