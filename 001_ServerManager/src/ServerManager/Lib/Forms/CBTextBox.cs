using System.Windows.Forms;

namespace ServerManager.Lib.Forms
{
	/// <summary>
	/// The text box of the program's forms. Callers use it as a plain TextBox.
	/// </summary>
	public class CBTextBox : TextBox
	{
	}
}
