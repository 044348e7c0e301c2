using System;
using System.IO;
using System.Linq;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Export;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logs.Syslogs.Entries;

namespace ServerManager.Lib.Views.Syslogs
{
	/*==========================================================================================================================
	|	CLASS:	SyslogViewerActionData
	|
	==========================================================================================================================*/ 
	public class SyslogViewerActionData : ActionData
	{
		// Field(s)
		public SyslogEntry[]				Entries;
		public long							FromTicks;
		public long							ToTicks;
		public string						Host;
		public string						Filter;
		public string						Name;


		// Constructor(s)
		/*===========================================================================
		|	METHOD:	SyslogViewerActionData()
		|	
		|	PURPOSE:	Constructor for the action data.
		|	
		===========================================================================*/
		public SyslogViewerActionData(Dats dats) : base(dats)
		{
		}


		// Method(s)
		/*===========================================================================
		|	METHOD:	Export()
		|	
		|	PURPOSE:	Exports the entries to a text file.
		|	
		===========================================================================*/
		public override void Export(bool unicode, SaveOptions saveOptions, Txt txt)
		{
			// Open the stream
			using (StreamWriter sw = txt.GetStreamWriter(unicode, saveOptions))
			{
				// Write the header when the file is new
				if (sw.BaseStream.Length == 0)
				{
					// The header is written only while the stream is empty, so a writer over a
					// non-empty file adds entries without a second header. A null Host or Filter
					// concatenates as empty text.
					sw.WriteLine("Computer: " + Host);
					sw.WriteLine("Log:      Syslog");
					sw.WriteLine("Filter:   " + this.Filter);
					sw.WriteLine();
				}

				// Write the entries
				if (Entries != null)
				{
					// Text export keeps the array order, unlike the CSV export.
					foreach (SyslogEntry e in Entries)
						sw.WriteLine(e.ToString());
				}
			}

			// Return to caller
			return;
		}


		/*===========================================================================
		|	METHOD:	Export()
		|	
		|	PURPOSE:	Exports the entries to a CSV file.
		|	
		===========================================================================*/
		public override void Export(bool unicode, SaveOptions saveOptions, Csv csv)
		{
			// Open the stream
			using (StreamWriter sw = csv.GetStreamWriter(unicode, saveOptions))
			{
				// See if the entries carry a count
				bool includeCount = Entries != null && Entries.Length > 0 && Entries[0].Count > 0;

				// Write the header when the file is new
				if (sw.BaseStream.Length == 0)
				{
					sw.WriteLine("Computer," + CsvHelper.Escape(Host));
					sw.WriteLine("Log,Syslog");
					sw.WriteLine("Filter," + CsvHelper.Escape(this.Filter));
					sw.WriteLine();
					// The count column is chosen from the first entry alone. When appending, it
					// isn't checked against the existing file's header.
					if (includeCount == false)
						sw.WriteLine("Date,Time,Computer,Log,Priority,Facility,Message");
					else
						sw.WriteLine("Date,Time,Computer,Log,Priority,Facility,Message,Count");
				}

				// Write the entries sorted by time and message
				if (Entries != null)
				{
					// Sorted by time, then message. Ties keep their array order because OrderBy is
					// stable, and Entries itself is not reordered.
					foreach (SyslogEntry e in Entries.OrderBy(x => x.DateTime).ThenBy(x => x.Message))
						WriteCsvEntry(sw, e, includeCount);
				}
			}

			// Return to caller
			return;
		}


		/*===========================================================================
		|	METHOD:	WriteCsvEntry()
		|	
		|	PURPOSE:	Writes a single entry as a CSV line.
		|	
		===========================================================================*/
		private void WriteCsvEntry(StreamWriter sw, SyslogEntry e, bool includeCount)
		{
			// Write the columns
			sw.Write(CsvHelper.Escape(e.DateTime.ToShortDateString()));
			// Date and time use the current culture's formats, so both are escaped.
			sw.Write("," + CsvHelper.Escape(e.DateTime.ToLongTimeString()));
			sw.Write("," + CsvHelper.Escape(e.Host));
			sw.Write(",Syslog");
			// Priority and facility are written unescaped, as enum names.
			sw.Write("," + e.Priority.ToString());
			sw.Write("," + e.Facility.ToString());
			sw.Write("," + CsvHelper.Escape(e.Message));
			// Count is written only when the header has the Count column, so every row has the
			// same width.
			if (includeCount == true)
				sw.Write("," + e.Count);
			sw.WriteLine();

			// Return to caller
			return;
		}


		/*===========================================================================
		|	METHOD:	Export()
		|	
		|	PURPOSE:	Exports the entries to an HTML file.
		|	
		===========================================================================*/
		public override void Export(Html html)
		{
			// Let the exporter do the work
			html.Export(this);
		}
	}
}
