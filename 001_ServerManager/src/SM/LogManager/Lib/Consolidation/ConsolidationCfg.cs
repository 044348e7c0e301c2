/*
 * Reads the shared part of a consolidation setup: an enabled flag, a filter id and a nested data
 * management block. Before version 4, legacy error email fields sit between the filter id and the
 * data management block. They are read and passed over so the stream stays aligned. Subclasses
 * call the versioned constructor and then read their own fields from the same reader.
 */
#region Using directives

using System;
using System.IO;
using System.Net.Mail;
using System.Collections.Generic;

using SM.LogManager.Lib.Dat;
using SM.Cfg;
using SM.Schedule;
using SM.Dat;
using SM.IO;


#endregion

namespace SM.LogManager.Lib.Consolidation
{
	public class ConsolidationCfg : BaseCfg
	{
		#region Class members
		// Changes
		//	Version 4: 11.4.0
		//	- Removed DefaultEmailSubject, replaced with db admin.
		private const string DEFAULT_EMAIL_ERROR_SUBJECT = "!!!Log Management Error!!!";

		protected bool enabled;
		protected uint filterId;
		protected DataManagementCfg dataManagementCfg;

		protected const byte VERSION_1 = 1;
		protected const byte VERSION_2 = 2;
        protected const byte VERSION_3 = 3;
		protected const byte VERSION_4 = 4;
		#endregion
		
		#region Constructors
		/// <summary>
		/// With no version given, the stream is read as version 1: it has the legacy email fields
		/// and an unversioned data management block.
		/// </summary>
		public ConsolidationCfg(BinaryReader br, BaseCfg parentCfg) : this(VERSION_1, br, parentCfg)
		{
		}

		public ConsolidationCfg(byte version, BinaryReader br, BaseCfg parentCfg)
		{
			// Accepts versions 1 through 4. A zero or a larger version throws before anything is
			// read.
			if ((version > VERSION_4) || (version == 0))
				throw new Exception("ConsolidationCfg: Invalid version");

			enabled = br.ReadBoolean();
			filterId = br.ReadUInt32();
			// These three legacy values (a flag, a recipient string, a string) must be read even
			// though they are not stored, or every field after them would be misaligned.
			if (version < VERSION_4)
				ConvertErrorEmail(br, parentCfg);

			// From version 2, the nested block has its own version byte. Older data builds it as
			// version 1.
			if (version >= VERSION_2)
				dataManagementCfg = new DataManagementCfg(br.ReadByte(), br);
			else
				dataManagementCfg = new DataManagementCfg(br);

		}
		#endregion

		#region Public Methods
		public bool Enabled
		{
			get
			{
				return enabled;
			}
		}

		public uint FilterId
		{
			get
			{
				return filterId;
			}
		}

		public SM.LogManager.Lib.Filters.BaseFilterCfg FilterCfg
		{
			get
			{
				// Looked up on each access rather than stored, so it reflects the current
				// FiltersDat contents for filterId.
				return FiltersDat.GetItem(filterId);
			}
		}
		
		public DataManagementCfg DataManagementCfg
		{
			get
			{
				return dataManagementCfg;
			}
		}
		#endregion

		/// <summary>
		/// Reads and passes over the legacy fields. The recipient string is split on commas, spaces
		/// and semicolons into a local list.
		/// </summary>
		private void ConvertErrorEmail(BinaryReader br, BaseCfg parentCfg)
		{
			br.ReadBoolean();
			string emailErrorTo = br.ReadString();
			br.ReadString();

			List<string> emails = new List<string>();
			foreach (string item in emailErrorTo.Split(new char[] { ',', ' ', ';' }))
				emails.Add(item);
		}

	}
}
