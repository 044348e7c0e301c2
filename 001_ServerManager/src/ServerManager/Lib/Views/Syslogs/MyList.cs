/*
 * Provides the row model and drawing factories for showing syslog entries in a SuperList.
 * MyListItem wraps a SyslogEntry that is either built in memory, optionally with its repository
 * log, or read from a binary stream. MySectionFactory chooses a cell renderer by column name, and
 * MyPreviewSectionFactory adds its own row sections. PriorityCellSection draws the entry's
 * priority icon.
 */
using System.IO;
using System.Drawing;
using System.Windows.Forms;

using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;

using ServerManager.Lib;
using ServerManager.Lib.Views.Syslogs;
using ServerManager.Lib.Logging;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.LogRepository.FileSystem;
using ServerManager.Lib.Logs.Entries;
using ServerManager.Lib.Logs.Syslogs.Entries;

namespace ServerManager.Lib.Views.Syslogs
{
	public class MyListItem : BaseMyListItem
	{
		SyslogEntry syslogEntry = null;
		public IRepositorySyslog RepLog = null;
		public RepositorySyslogId RepLogId = null;

		public MyListItem(SyslogEntry entry) : base(entry)
		{
			syslogEntry = entry;
		}

		public MyListItem(SyslogEntry entry, IRepositorySyslog repLog) : this(entry)
		{
			this.RepLog = repLog;
		}

		/// <summary>
		/// Reads in a fixed order: an int id, the entry in the given version's format, then an int
		/// count. The base entry and syslogEntry refer to the same object.
		/// </summary>
		public MyListItem(RepositorySyslogId repLogId, SLFVersion version, BinaryReader br)
		{
			RepLogId = repLogId;

			int id = br.ReadInt32();
			base.entry = syslogEntry = new SyslogEntry(version, br);
			base.entry.Id = id;
			base.entry.Count = br.ReadInt32();
		}

		public SyslogEntry Entry
		{
			get
			{
				return syslogEntry;
			}
		}

		/// <summary>
		/// Delegates entirely to the entry's packet serializer.
		/// </summary>
		public void SerializeOut(BinaryWriter bw)
		{
			syslogEntry.SerializeOutToPacket(bw);
		}

		public int FrequencyCount {
			get {
				return syslogEntry.Count;
			}
		}

		/// <summary>
		/// A count of zero shows as an empty cell; a count of 3 shows "3".
		/// </summary>
		public string DisplayFrequencyCount {
			get {
				int count = FrequencyCount;
				return count == 0 ? string.Empty : count.ToString();
			}
		}

		public override string ToString()
		{
			return syslogEntry.ToString();
		}

	}


	public class MySectionFactory : SectionFactory
	{
		/// <summary>
		/// Chooses the renderer by column name; any column not listed gets a plain CellSection.
		/// </summary>
		public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
		{
			if (hcs.Column.Name == "priIcon")
			{
				return new PriorityCellSection(host, hcs, item);
			}
			else if (hcs.Column.Name == "mark")
			{
				return new MarkCellSection(host, hcs, item);
			}
			else if (hcs.Column.Name == "flag")
			{
				return new FlagCellSection(host, hcs, item);
			}
			else
			{
				return new CellSection(host, hcs, item);
			}
		}
	}

	internal class MyPreviewSectionFactory : MySectionFactory
	{
		public override RowSection CreateRowSection(ListControl listControl, RowIdentifier rowIdenifier, HeaderSection headerSection, int position)
		{
			return new MyRowSection(listControl, rowIdenifier, headerSection, position);
		}
	}

	public class PriorityCellSection : CellSection
	{
		public PriorityCellSection(ISectionHost host, HeaderColumnSection hcs, object item) : base(host, hcs, item)
		{
		}

		/// <summary>
		/// Casts Item to MyListItem, so rows must hold that type. The icon is drawn 2 pixels in
		/// from the cell's left edge, at its top.
		/// </summary>
		public override void Paint(GraphicsSettings gs, Rectangle clipRect)
		{
			Icon icon = Logger.GetIcon(((MyListItem)Item).Entry.Priority);
			gs.Graphics.DrawIcon(icon, HostBasedRectangle.X + 2, HostBasedRectangle.Y);
		}
	}

}
