/*
 * Keeps host configuration records keyed by numeric id, loads and saves them through the base
 * class's binary format, and answers lookups by id, host name, group or linked template. Methods
 * that read or change the dictionary hold synchObject while doing so. SetItem gives new records an
 * id, reusing the id of an existing record with the same host string. SerializeOut clears this
 * object's dirty flag, while IsDirty also reports any host that is itself dirty.
 */
using System.IO;
using System.Linq;
using System.Collections.Generic;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Dat
{
	public class HostsDat : BaseGroupAssignmentsDat
	{
		#region VERSION_1

		private const byte VERSION_1 = 1;

		#endregion VERSION_1

		#region Private Members

		/// <summary>
		/// Keyed by each record's Id; SetItem and ReceivedSetResponse store records under their own
		/// Id so key and Id match.
		/// </summary>
		private Dictionary<uint, HostCfg> items = new Dictionary<uint, HostCfg>();

		#endregion Private Members

		#region Constructors

		public HostsDat(IpcClient ipcClient, Dats dats) : base(ipcClient, dats)
		{
		}

		public HostsDat(Dats dats) : base(dats, "hosts.dat")
		{
		}

		/// <summary>
		/// Builds a new HostCfg from each source record instead of sharing the source's instances.
		/// </summary>
		public HostsDat(HostsDat hostsDat) : base(hostsDat)
		{
			foreach (HostCfg hostCfg in hostsDat.Items)
				items.Add(hostCfg.Id, new HostCfg(hostCfg.Dats, hostCfg));
		}

		#endregion Constructors

		#region Properties

		#region Version

		protected override byte Version { get { return VERSION_1; } }

		#endregion Version

		#region FileType

		public override DatFileTypes FileType { get { return DatFileTypes.HostsDat; } }

		#endregion FileType

		#region IsDirty

		/// <summary>
		/// True when the collection itself changed or any contained host reports changes; the final
		/// return is reached only when isDirty is false.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				lock (synchObject)
				{
					if (isDirty)
						return true;
					foreach (HostCfg hostCfg in items.Values)
					{
						if (hostCfg.IsDirty)
							return true;
					}
					return isDirty;
				}
			}
		}

		#endregion IsDirty

		#endregion Properties

		#region Protected Methods

		#region SerializeIn

		/// <summary>
		/// Reads the base data first, then an Int32 count followed by that many HostCfg records,
		/// mirroring SerializeOut; a repeated Id in the stream makes Add throw.
		/// </summary>
		protected override void SerializeIn(BinaryReader br)
		{
			lock (synchObject)
			{
				base.SerializeIn(br);
				items.Clear();
				int numCfgs = br.ReadInt32();
				for (int indexCfg = 0; indexCfg < numCfgs; ++indexCfg)
				{
					HostCfg hostCfg = new HostCfg(dats, br);
					items.Add(hostCfg.Id, hostCfg);
				}
			}
		}

		#endregion SerializeIn

		#region SerializeOut

		/// <summary>
		/// Writes base data, the record count, then each record in dictionary order, the layout
		/// SerializeIn expects; only this object's isDirty is cleared here.
		/// </summary>
		protected override void SerializeOut(BinaryWriter bw)
		{
			lock (synchObject)
			{
				base.SerializeOut(bw);
				bw.Write(items.Count);
				foreach (HostCfg hostCfg in items.Values)
					hostCfg.SerializeOut(bw);
				isDirty = false;
			}
		}

		#endregion SerializeOut

		#endregion Protected Methods

		#region Public Methods

		#region Contains

		public bool Contains(string host)
		{
			lock (synchObject)
			{
				// Host names match case-insensitively, so "SRV1" finds a record stored as "srv1".
				return items.Values.Where(i => string.Compare(i.Host, host, true) == 0).Count() > 0;
			}
		}

		#endregion Contains

		#region DeleteItem

		/// <summary>
		/// Removing an unknown id leaves isDirty unchanged, yet Save still runs when requested;
		/// Save is called after the lock is released.
		/// </summary>
		public void DeleteItem(HostCfg hostCfg, bool save)
		{
			lock (synchObject)
			{
				if (items.Remove(hostCfg.Id))
					isDirty = true;
			}
			if (save)
				Save();
		}

		#endregion DeleteItem

		#region GetDisplayHost

		/// <summary>
		/// Null or empty input gives an empty string; otherwise the first matching host's alias, or
		/// the input itself when there is no match or no alias.
		/// </summary>
		public string GetDisplayHost(string host)
		{
			if (string.IsNullOrEmpty(host))
				return string.Empty;
			lock (synchObject)
			{
				IEnumerable<HostCfg> hostsCfgs = items.Values.Where(i => string.Compare(i.Host, host, true) == 0);
				if (hostsCfgs.Count() > 0)
				{
					HostCfg hostCfg = hostsCfgs.First();
					if (!string.IsNullOrEmpty(hostCfg.Alias))
						return hostCfg.Alias;
				}
				return host;
			}
		}

		#endregion GetDisplayHost

		#region GetLongDisplay

		/// <summary>
		/// The long display is used only when the matched host has an alias; otherwise the raw host
		/// string comes back.
		/// </summary>
		public string GetLongDisplay(string host)
		{
			if (string.IsNullOrEmpty(host))
				return string.Empty;
			lock (synchObject)
			{
				IEnumerable<HostCfg> hostsCfgs = items.Values.Where(i => string.Compare(i.Host, host, true) == 0);
				if (hostsCfgs.Count() > 0)
				{
					HostCfg hostCfg = hostsCfgs.First();
					if (!string.IsNullOrEmpty(hostCfg.Alias))
						return hostCfg.LongDisplay;
				}
				return host;
			}
		}

		#endregion GetLongDisplay

		#region GetItem

		public HostCfg GetItem(uint id)
		{
			lock (synchObject)
			{
				if (items.ContainsKey(id))
					return items[id];
				return null;
			}
		}

		public HostCfg GetItem(string host)
		{
			lock (synchObject)
			{
				IEnumerable<HostCfg> hostCfgs = items.Values.Where(i => string.Compare(i.Host, host, true) == 0);
				if (hostCfgs.Count() > 0)
					return hostCfgs.First();
				return null;
			}
		}

		/// <summary>
		/// Ids with no record are skipped, so the result can be shorter than ids.
		/// </summary>
		public List<HostCfg> GetItems(List<uint> ids)
		{
			lock (synchObject)
			{
				List<HostCfg> hostCfgs = new List<HostCfg>();
				foreach (uint id in ids)
					if (items.ContainsKey(id))
						hostCfgs.Add(items[id]);
				return hostCfgs;
			}
		}

		/// <summary>
		/// Linked ids come from HostTemplateLinksDat before this lock is taken; only ids still
		/// present here are returned.
		/// </summary>
		public List<HostCfg> GetReferencingItems(List<TemplateCfg> templateCfgs)
		{
			List<uint> hostIds = dats.HostTemplateLinksDat.GetAssignedHostIds(templateCfgs);
			lock (synchObject)
			{
				List<HostCfg> hostCfgs = new List<HostCfg>();
				foreach (uint hostId in hostIds)
					if (items.ContainsKey(hostId))
						hostCfgs.Add(items[hostId]);
				return hostCfgs;
			}
		}

		public List<HostCfg> Items
		{
			get
			{
				lock (synchObject)
				{
					// Returns a new list, so later adds or removes don't change it, though it
					// holds the same HostCfg instances.
					return items.Values.ToList();
				}
			}
		}

		#endregion GetItem

		#region GetGroupItems

		public override List<BasePkIdCfg> GetGroupItems(uint groupId)
		{
			lock (synchObject)
			{
				return items.Values.Where(i => i.GroupAssignmentsCfg.ContainsId(groupId)).Select(i => (BasePkIdCfg)i).ToList();
			}
		}

		public List<HostCfg> GetHostGroupItems(uint groupId)
		{
			lock (synchObject)
			{
				return items.Values.Where(i => i.GroupAssignmentsCfg.ContainsId(groupId)).ToList();
			}
		}

		public List<HostCfg> GetItems(HostGroupCfg groupCfg)
		{
			return GetHostGroupItems(groupCfg.Id);
		}

		#endregion GetGroupItems

		#region SetItem

		/// <summary>
		/// Configs that are not new and whose Id is unknown are not stored, but still get Dats set
		/// and may trigger Save.
		/// </summary>
		public void SetItem(HostCfg cfg, bool save)
		{
			lock (synchObject)
			{
				if (cfg.IsNew)
				{
					if (items.Count == int.MaxValue)
						throw new System.Exception("Maximum number of hosts already in use.");
					// This match is case-sensitive, unlike Contains and GetItem, so "SRV1" and
					// "srv1" can become separate records; a match replaces the old record under
					// its id.
					IEnumerable<HostCfg> hostCfgs = items.Where(i => i.Value.Host == cfg.Host).Select(i => i.Value);
					if (hostCfgs.Count() > 0)
					{
						HostCfg foundCfg = hostCfgs.First();
						cfg.Id = foundCfg.Id;
						items[foundCfg.Id] = cfg;
					}
					else
					{
						cfg.Id = GetNextId();
						// GetNextId is called again until it yields an id not already in use.
						while (items.ContainsKey(cfg.Id))
							cfg.Id = GetNextId();
						items.Add(cfg.Id, cfg);
					}
					isDirty = true;
				}
				else if (items.ContainsKey(cfg.Id))
				{
					items[cfg.Id] = cfg;
					isDirty = true;
				}
				cfg.Dats = dats;
			}
			if (save)
				Save();
		}

		/// <summary>
		/// Each SetItem runs with save false so the file is written at most once after the batch;
		/// the nested lock is re-entrant for the same thread.
		/// </summary>
		public void SetItems(List<HostCfg> cfgs, bool save)
		{
			lock (synchObject)
			{
				foreach (HostCfg cfg in cfgs)
					SetItem(cfg, false);
			}
			if (save)
				Save();
		}

		/// <summary>
		/// Adds or replaces the record under its own Id without assigning an id or marking the
		/// collection dirty.
		/// </summary>
		public void ReceivedSetResponse(HostCfg cfg)
		{
			lock (synchObject)
			{
				if (items.ContainsKey(cfg.Id))
					items[cfg.Id] = cfg;
				else
					items.Add(cfg.Id, cfg);
			}
		}

		#endregion SetItem

		#endregion Public Methods
	}
}
