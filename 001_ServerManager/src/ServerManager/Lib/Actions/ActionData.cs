/*
 * Holds the data for one action run: its id, a full message, a short message and the shared Dats.
 * Export writes that data to a CSV, text or HTML target, and ReplaceTags fills a message template
 * from it. Subclasses can override Message, Priority and MessageBoxIcon to change what gets
 * exported and how it is shown, with Alert and Exclamation as the defaults.
 */
using ServerManager.Lib.Dat;
using ServerManager.Lib.Export;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using System;
using System.IO;
using System.Windows.Forms;

namespace ServerManager.Lib.Actions
{
	///
	/// <summary>
	/// This class holds the action execution data. Primarily the action message information.
	/// </summary>
	public class ActionData
	{
		///
		/// <summary>
		/// <para>Holds the id of the action being executed.</para>
		/// </summary>
		///
		public uint ActionId;

		///
		/// <summary>
		/// <para>Holds the message</para>
		/// </summary>
		///
		protected string message;

		///
		/// <summary>
		/// <para>Holds the short message</para>
		/// </summary>
		///
		protected string shortMessage;

		/// <summary>
		/// Shared data sets, reached through the read-only Dats property; set only by the public
		/// constructor.
		/// </summary>
		protected Dats dats;

		public ActionData(Dats dats)
		{
			this.dats = dats;
		}

		/// <summary>
		/// Leaves dats null, so subclasses built through this constructor get null from Dats unless
		/// they assign the field themselves.
		/// </summary>
		protected ActionData()
		{
		}

		public Dats Dats
		{
			get
			{
				return dats;
			}
		}

		public virtual string Message
		{
			get
			{
				return message;
			}
			set
			{
				message = value;
			}
		}

		public string ShortMessage
		{
			get
			{
				return shortMessage;
			}
			set
			{
				shortMessage = value;
			}
		}

		public virtual void Export(bool unicode, SaveOptions saveOptions, Csv csv)
		{
			// The timestamp is the local time when Export runs, not when the action fired, so two
			// exports of the same data give different dates and times.
			System.DateTime dt = System.DateTime.Now;
			using (StreamWriter sw = csv.GetStreamWriter(unicode, saveOptions)) {
				// Writes one row of three escaped fields: date, time and the short message. It
				// reads the shortMessage field directly, so an override of Message has no effect
				// on CSV output.
				sw.WriteLine(string.Format("{0},{1},{2}", CsvHelper.Escape(dt.ToShortDateString()), CsvHelper.Escape(dt.ToShortTimeString()), CsvHelper.Escape(shortMessage)));
			}
		}

		public virtual void Export(bool unicode, SaveOptions saveOptions, Txt txt)
		{
			using (StreamWriter sw = txt.GetStreamWriter(unicode, saveOptions)) {
				// Goes through the virtual Message property, so a subclass override is what gets
				// written. The empty WriteLine that follows separates this entry from the next
				// one.
				sw.WriteLine(Message);
				sw.WriteLine();
			}
		}

		public virtual string ReplaceTags(string buf)
		{
			TextMessageParser parser = new TextMessageParser(buf);
			// The parser receives this whole instance, so any tag it resolves can read this
			// object's members, including subclass overrides.
			return parser.ReplaceTags(this);
		}

		public virtual void Export(Html html)
		{
			// Passes this instance to the Html target, which decides how the entry is rendered.
			html.Export(this);
		}

		public virtual Priority Priority
		{
			get
			{
				// Default priority for every action run unless a subclass overrides it.
				return Priority.Alert;
			}
		}

		public virtual MessageBoxIcon MessageBoxIcon
		{
			get
			{
				// Default icon shown with the message unless a subclass overrides it.
				return MessageBoxIcon.Exclamation;
			}
		}
	}
}
