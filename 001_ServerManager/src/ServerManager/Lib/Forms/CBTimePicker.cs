using System.Windows.Forms;

namespace ServerManager.Lib.Forms
{
	/// <summary>
	/// The time picker of the schedule forms. Callers use it as a plain DateTimePicker.
	/// </summary>
	public class CBTimePicker : DateTimePicker
	{
	}
}
