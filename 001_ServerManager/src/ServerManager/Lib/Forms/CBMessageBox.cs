using System;
using System.Windows.Forms;

namespace ServerManager.Lib.Forms
{
	/// <summary>
	/// The program's message boxes: errors, warnings, information and questions, all under the
	/// application's name.
	/// </summary>
	public static class CBMessageBox
	{
		/// <summary>
		/// Shows the exception's message as an error.
		/// </summary>
		public static DialogResult Show(Exception ex)
		{
			return Show(ex.Message);
		}

		/// <summary>
		/// Shows the text as an error.
		/// </summary>
		public static DialogResult Show(string message)
		{
			return MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public static DialogResult ShowInformation(string message)
		{
			return MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public static DialogResult ShowWarning(string message)
		{
			return MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>
		/// Yes, No or Cancel, with No as the default answer.
		/// </summary>
		public static DialogResult AskQuestion(string question)
		{
			return MessageBox.Show(question, Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
		}

		/// <summary>
		/// Yes, No or Cancel, with Yes as the default answer.
		/// </summary>
		public static DialogResult AskYesQuestion(string question)
		{
			return MessageBox.Show(question, Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
		}
	}
}
