/*
 * Represents one log entry: a priority, a timestamp, a message and a sequence id taken from a
 * static counter, so entries sort in creation order. In binary form, SerializeOut writes a
 * priority byte, a string and a tick count, and the BinaryReader constructors read it back. In
 * text form, ToString writes a line '<Priority> MM/dd/yyyy HH:mm:ss message', which CreateInstance
 * parses, both through a fixed US-English culture.
 */
using System;
using System.IO;
using System.Globalization;

namespace ServerManager.Lib.Logging
{
	/// <summary>
	/// Generates the string representation of the 
	/// resultant event log output.
	/// 
	/// <PRI> <timestamp> <Message> CRLF
	/// </summary>
	public class LogMessage : IPriorityItem, IComparable
	{
		private Priority priority;
		private string message;
		public DateTime DateTime;
		private int id;
		/// <summary>
		/// Shared by all instances; each constructor takes the next value, which CompareTo uses as
		/// the ordering key.
		/// </summary>
		private static int globalId;
		public string Message
		{
			set 
			{ 
				message = value;
				// Only a trailing CRLF pair triggers trimming, but TrimEnd then strips every
				// trailing CR and LF, so 'a\r\n\r\n' becomes 'a', while 'a\n' is kept as is.
				if (message.EndsWith("\r\n"))
				{
					message = message.TrimEnd(new Char[]{'\r', '\n'});
				}
			}
			get { return message; }
		}

		public LogMessage(Priority priority, string message)
		{
			this.id = globalId++;
			this.priority = priority;
			this.Message = message;
			this.DateTime = System.DateTime.Now;
		}

		public LogMessage(Priority priority, DateTime dateTime, string message)
		{
			this.id = globalId++;
			this.priority = priority;
			this.Message = message;
			this.DateTime = dateTime;
		}

		public LogMessage(System.IO.BinaryReader br)
		{
			this.id = globalId++;
			this.priority = (Priority)br.ReadByte();
			this.Message = br.ReadString();
			// This overload reads no ticks, so it leaves the timestamp written by SerializeOut
			// unread; the overload with readDateTime true matches that layout.
			this.DateTime = System.DateTime.Now;
		}

		public LogMessage(System.IO.BinaryReader br, bool readDateTime)
		{
			this.id = globalId++;
			this.priority = (Priority)br.ReadByte();
			this.Message = br.ReadString();
			this.DateTime = (readDateTime
				? new System.DateTime(br.ReadInt64())
				: System.DateTime.Now);
		}

		public Priority Priority
		{
			set { priority = value; }
			get { return priority; }
		}

		public int CompareTo(object obj)
		{
			if (obj == this)
			{
				return 0;
			}
			LogMessage other = obj as LogMessage;
			if (other == null)
			{
				// Any object that is not a LogMessage, null included, compares as greater, so this
				// entry sorts before it.
				return -1;
			}
			return (this.id - other.id);
		}

		public void SerializeOut(System.IO.BinaryWriter bw)
		{
			bw.Write((byte)priority);
			bw.Write(Message);
			bw.Write(DateTime.Ticks);
		}

		static System.Globalization.CultureInfo usCulture =
			new System.Globalization.CultureInfo(1033); // US English

		public override string ToString()
		{
			return String.Format("<{0}> {1} {2}",
				Priority,
				DateTime.ToString("MM/dd/yyyy HH:mm:ss", usCulture),
				Message);
		}

		public static LogMessage CreateInstance(string line)
		{
			int i = line.IndexOf(' '); // first space
			if (i == -1)
			{
				return null;
			}
			string priorityTag = line.Substring(0, i);
			Priority pri;
			if (priorityTag == "<" + Priority.Debug.ToString() + ">")
			{
				pri = Priority.Debug;
			}
			else if (priorityTag == "<" + Priority.Info.ToString() + ">")
			{
				pri = Priority.Info;
			}
			else if (priorityTag == "<" + Priority.Notice.ToString() + ">")
			{
				pri = Priority.Notice;
			}
			else if (priorityTag == "<" + Priority.Warning.ToString() + ">")
			{
				pri = Priority.Warning;
			}
			else if (priorityTag == "<" + Priority.Error.ToString() + ">")
			{
				pri = Priority.Error;
			}
			else if (priorityTag == "<" + Priority.Critical.ToString() + ">")
			{
				pri = Priority.Critical;
			}
			else if (priorityTag == "<" + Priority.Alert.ToString() + ">")
			{
				pri = Priority.Alert;
			}
			else if (priorityTag == "<" + Priority.Emergency.ToString() + ">")
			{
				pri = Priority.Emergency;
			}
			else
			{
				return null;
			}

			DateTime time;
			try
			{
				// The timestamp is the 19 characters after the first space, matching ToString's
				// format; for a line starting '<Info> ', i is 6 and the timestamp spans indexes 7
				// to 25.
				string timestamp = line.Substring(i + 1, 19);
				time = Convert.ToDateTime(timestamp, usCulture);
			}
			catch (Exception)
			{
				return null;
			}

			string csg;
			try
			{
				// Skips the tag, the timestamp and one space (i + 1 + 19 + 1); a line ending right
				// after the timestamp makes Substring throw, so null is returned.
				csg = line.Substring(i + 21);
				if (csg.StartsWith("\r\n"))
				{
					csg = csg.Remove(0, 2);
				}
				if (csg.EndsWith("\r\n"))
				{
					csg = csg.Remove(csg.Length - 2, 2);
				}
			}
			catch (Exception)
			{
				return null;
			}

			return new LogMessage(pri, time, csg);
		}
	}
}
