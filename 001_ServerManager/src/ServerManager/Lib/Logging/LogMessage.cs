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
		private static int globalId;
		/// <summary>
		/// Only a value ending in CRLF is trimmed, and then every trailing CR and LF goes, so
		/// "a\n\r\n" becomes "a". A lone trailing LF is kept.
		/// </summary>
		public string Message
		{
			set 
			{ 
				message = value;
				if (message.EndsWith("\r\n"))
				{
					message = message.TrimEnd(new Char[]{'\r', '\n'});
				}
			}
			get { return message; }
		}

		public LogMessage(Priority priority, string message)
		{
			// The id records creation order; CompareTo sorts by it, not by DateTime.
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
			this.DateTime = System.DateTime.Now;
		}

		/// <summary>
		/// SerializeOut always writes ticks, so its output must be read with readDateTime true.
		/// </summary>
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
			LogMessage obj2 = obj as LogMessage;
			if (obj2 == null)
			{
				return -1;
			}
			return (this.id - obj2.id);
		}

		public void SerializeOut(System.IO.BinaryWriter bw)
		{
			bw.Write((byte)priority);
			bw.Write(Message);
			bw.Write(DateTime.Ticks);
		}

		/// <summary>
		/// A fixed culture keeps ToString and CreateInstance agreeing on the date layout whatever
		/// the machine culture.
		/// </summary>
		static System.Globalization.CultureInfo usCulture =
			new System.Globalization.CultureInfo(1033); // US English

		public override string ToString()
		{
			return String.Format("<{0}> {1} {2}",
				Priority,
				DateTime.ToString("MM/dd/yyyy HH:mm:ss", usCulture),
				Message);
		}

		/// <summary>
		/// Returns null for any line not matching ToString's layout. The priority token must equal
		/// the enum name exactly.
		/// </summary>
		public static LogMessage CreateInstance(string line)
		{
			int i = line.IndexOf(' '); // first space
			if (i == -1)
			{
				return null;
			}
			string str1 = line.Substring(0, i);
			Priority pri;
			if (str1 == "<" + Priority.Debug.ToString() + ">")
			{
				pri = Priority.Debug;
			}
			else if (str1 == "<" + Priority.Info.ToString() + ">")
			{
				pri = Priority.Info;
			}
			else if (str1 == "<" + Priority.Notice.ToString() + ">")
			{
				pri = Priority.Notice;
			}
			else if (str1 == "<" + Priority.Warning.ToString() + ">")
			{
				pri = Priority.Warning;
			}
			else if (str1 == "<" + Priority.Error.ToString() + ">")
			{
				pri = Priority.Error;
			}
			else if (str1 == "<" + Priority.Critical.ToString() + ">")
			{
				pri = Priority.Critical;
			}
			else if (str1 == "<" + Priority.Alert.ToString() + ">")
			{
				pri = Priority.Alert;
			}
			else if (str1 == "<" + Priority.Emergency.ToString() + ">")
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
				// "MM/dd/yyyy HH:mm:ss" is 19 characters: the timestamp runs from i+1 to i+19, a
				// space sits at i+20 and the message starts at i+21.
				string str2 = line.Substring(i + 1, 19);
				time = Convert.ToDateTime(str2, usCulture);
			}
			catch (Exception)
			{
				return null;
			}

			string csg;
			try
			{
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
