/*
 * Imports disks and shares from a CSV or text file into hosts and disk templates. Each row or line
 * names a server and a share: the host is found or created and given the selected host groups, and
 * its net names are collected per host Id. When the file is read without error, templates are
 * built from those net names, either one per host or one per net name, linked to their hosts and
 * placed in the chosen template group; licenses are checked and the host, template and link data
 * are saved. Cancelling or an error stops the run before anything is saved and clears the template
 * list.
 */
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using System;
using System.Collections.Generic;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Groups;
using ServerManager.Lib.IO;
using ServerManager.Lib.Properties;
using ServerManager.Lib.SvImporter;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.DiskMonitors;

namespace ServerManager.Lib.SvImporter.DiskImporter
{
	public class DiskImporterCfg : BaseImporterCfg
	{
		private FkIdsCfg hostGroupsCfg = new FkIdsCfg();
		private TemplateGroupCfg templateGroupCfg;
		private TemplateTypes templateType = TemplateTypes.DiskSpace;
		private bool createSingleTemplatePerHost = true;
		private List<TemplateCfg> templateCfgs = new List<TemplateCfg>();
		/// <summary>
		/// Maps a host Id to the net names collected for it; it also marks hosts already passed to
		/// HandleComputerEntry so repeat rows for that host skip it.
		/// </summary>
		private Dictionary<uint, HostNetNamesContainer> hashSet = new Dictionary<uint, HostNetNamesContainer>();
		private int numberOfHostsAdded;
		private int numberOfHostsUpdated;
		private int numberOfErrors;
		private int numberOfTemplatesAdded;
		private HostsDat hostsDat;
		private TemplatesDat templatesDat;
		private HostTemplateLinksDat hostTemplateLinksDat;
		public FkIdsCfg HostGroupsCfg
		{
			get
			{
				return this.hostGroupsCfg;
			}
		}

		public TemplateTypes TemplateType
		{
			get
			{
				return this.templateType;
			}
			set
			{
				this.templateType = value;
			}
		}

		public TemplateGroupCfg TemplateGroupCfg
		{
			get
			{
				return this.templateGroupCfg;
			}
			set
			{
				this.templateGroupCfg = value;
			}
		}

		public bool CreateSingleTemplatePerHost
		{
			get
			{
				return this.createSingleTemplatePerHost;
			}
			set
			{
				this.createSingleTemplatePerHost = value;
			}
		}

		public List<TemplateCfg> TemplateCfgs
		{
			get
			{
				return this.templateCfgs;
			}
		}

		public DiskImporterCfg(Dats dats) : base(dats)
		{
			// The import edits these wrapped dats, and only CreateTemplatesAndSave saves them.
			this.hostsDat = new HostsDat(this.dats.HostsDat);
			this.templatesDat = new TemplatesDat(this.dats.TemplatesDat);
			this.hostTemplateLinksDat = new HostTemplateLinksDat(this.dats.HostTemplateLinksDat);
		}

		public override void ValidateConfiguration()
		{
			base.ValidateConfiguration();
			// A run needs at least one host group and a template group; CreateTemplate reads the
			// group's Id and would fail with none set.
			if (this.hostGroupsCfg.Ids.Count <= 0)
			{
				throw new Exception("Please select the host group to assign imported computers.");
			}
			if (this.templateGroupCfg == null)
			{
				throw new Exception("Please select the template group to assign the new templates.");
			}
		}

		public override void Execute(IStatus observer, ref bool cancel)
		{
			this.observer = observer;
			// Counters, host map and template list are reset so each run reports only its own
			// results.
			this.numberOfHostsAdded = 0;
			this.numberOfHostsUpdated = 0;
			this.numberOfErrors = 0;
			this.numberOfTemplatesAdded = 0;
			this.hashSet.Clear();
			this.templateCfgs.Clear();
			FileTypes fileType = FileTypeHelper.GetFileType(this.FileName);
			// A CSV file goes to ExecuteCsv and a TXT file to ExecuteTxt; any other type does
			// nothing.
			if (fileType == FileTypes.CSV)
			{
				this.ExecuteCsv(ref cancel);
			}
			if (fileType != FileTypes.TXT)
			{
				return;
			}
			this.ExecuteTxt(ref cancel);
		}

		private void ExecuteTxt(ref bool cancel)
		{
			try
			{
				int lineNumber = this.startOnLineNumber - 1;
				foreach (string line in this.ReadTxtList(0, ref cancel))
				{
					++lineNumber;
					if (cancel)
					{
						// Throwing jumps to the catch, which skips CreateTemplatesAndSave, so
						// nothing from a cancelled run is saved.
						throw new Exception(CANCEL_MESSAGE);
					}
					if (!line.StartsWith("\\\\"))
					{
						this.observer.Status(Priority.Error, string.Format(Resources.DISK_IMPORTER_HOST_FORMAT_ERROR, line, lineNumber));
						this.numberOfErrors++;
					}
					else
					{
						Share share = new Share(line);
						HostCfg hostCfg = this.hostsDat.GetItem(share.Server);
						if (hostCfg == null)
						{
							hostCfg = new HostCfg(this.dats, share.Server);
							// A host unknown to hostsDat is created from the share's server name
							// and given the groups.
							this.HandleComputerEntry(hostCfg);
						}
						else if (!this.hashSet.ContainsKey(hostCfg.Id))
						{
							this.HandleComputerEntry(hostCfg);
						}
						if (!this.hashSet.ContainsKey(hostCfg.Id))
						{
							this.hashSet.Add(hostCfg.Id, new HostNetNamesContainer(hostCfg));
						}
						// Every share of a host lands in the one container for that host, so a
						// host listed on three lines collects three net names.
						this.hashSet[hostCfg.Id].AddNetName(share.NetName);
					}
				}
				this.CreateTemplatesAndSave();
			}
			catch (Exception ex)
			{
				this.observer.Status(Priority.Error, ex.Message);
				this.templateCfgs.Clear();
			}
		}

		private void ExecuteCsv(ref bool cancel)
		{
			try
			{
				int lineNumber = this.startOnLineNumber - 1;
				foreach (string[] row in this.ReadCsvList(0, ref cancel))
				{
					++lineNumber;
					if (cancel)
					{
						throw new Exception(CANCEL_MESSAGE);
					}
					RowValue rowValue = new RowValue(this, row);
					// A null host counts as one error and the row is skipped.
					HostCfg hostCfg = this.CreateHostCfg(rowValue, lineNumber);
					if (hostCfg == null)
					{
						this.numberOfErrors++;
					}
					else
					{
						HostCfg existingHostCfg = this.hostsDat.GetItem(hostCfg.Host);
						if (existingHostCfg == null)
						{
							this.HandleComputerEntry(hostCfg);
						}
						else
						{
							// The existing Id is copied so the row updates that host and shares
							// its entry in the host map.
							hostCfg.Id = existingHostCfg.Id;
							if (!this.hashSet.ContainsKey(hostCfg.Id))
							{
								this.HandleComputerEntry(hostCfg);
							}
						}
						if (!this.hashSet.ContainsKey(hostCfg.Id))
						{
							this.hashSet.Add(hostCfg.Id, new HostNetNamesContainer(hostCfg));
						}
						string columnValue = rowValue.GetColumnValue(ColumnTypes.SHARE);
						// A UNC value is reduced to its net name; any other value is used as the
						// net name as it stands.
						if (columnValue.StartsWith("\\\\"))
						{
							this.hashSet[hostCfg.Id].AddNetName(new Share(columnValue).NetName);
						}
						else
						{
							this.hashSet[hostCfg.Id].AddNetName(columnValue);
						}
					}
				}
				this.CreateTemplatesAndSave();
			}
			catch (Exception ex)
			{
				this.observer.Status(Priority.Error, ex.Message);
				this.templateCfgs.Clear();
			}
		}

		private void HandleComputerEntry(HostCfg hostCfg)
		{
			try
			{
				bool groupAdded = false;
				List<BaseGroupCfg> items = this.dats.HostGroupsDat.GetItems(this.hostGroupsCfg.Ids);
				if (items.Count > 0)
				{
					if (hostCfg.IsNew)
					{
						// A new host gets exactly the selected groups; an existing one keeps its
						// groups and gains any it lacks.
						hostCfg.GroupAssignmentsCfg.ReplaceGroups(items);
					}
					else
					{
						foreach (HostGroupCfg group in items)
						{
							// AddGroup returns true only for a newly added group, so only real
							// changes count as an update.
							if (hostCfg.GroupAssignmentsCfg.AddGroup(group.Id))
							{
								groupAdded = true;
								this.observer.Status(Priority.Info, string.Format("Assigned.  Host: {0}  Host Group: {1}", hostCfg.Host, group.Name));
							}
						}
					}
				}
				if (hostCfg.IsDirty)
				{
					if (hostCfg.IsNew)
					{
						this.numberOfHostsAdded++;
						this.observer.Status(Priority.Info, string.Format("Added '{0}'", hostCfg.Host));
					}
					// Only changed hosts are stored; a host counts as added only when new, and as
					// updated only when a group was added.
					this.hostsDat.SetItem(hostCfg, false);
				}
				if (groupAdded)
				{
					this.numberOfHostsUpdated++;
					this.observer.Status(Priority.Info, string.Format("Updated '{0}'", hostCfg.Host));
				}
			}
			catch (Exception ex)
			{
				// A failure for one host is counted and reported, and the import goes on with the
				// next row.
				this.numberOfErrors++;
				this.observer.Status(Priority.Error, string.Format("{0} - {1}", hostCfg.Host, ex.Message));
			}
		}

		private void CreateTemplatesAndSave()
		{
			foreach (HostNetNamesContainer container in this.hashSet.Values)
			{
				if (this.createSingleTemplatePerHost)
				{
					// With two net names for a host, the single-template mode makes one template
					// and the other mode makes two.
					this.CreateTemplate(container.HostCfg, container.NetNames);
				}
				else
				{
					foreach (string netName in container.NetNames)
					{
						List<string> list = new List<string>();
						list.Add(netName);
						this.CreateTemplate(container.HostCfg, list);
					}
				}
			}
			// License checks run before any save; if they throw, the caller's catch reports it and
			// nothing is saved.
			this.dats.CheckLicenses(this.hostsDat, this.templatesDat, this.dats.HostGroupsDat, this.dats.TemplateGroupsDat, this.hostTemplateLinksDat, this.dats.HostTemplateExclusionLinksDat, this.dats.HostTemplateGroupLinksDat, this.dats.HostGroupTemplateLinksDat, this.dats.HostGroupTemplateGroupLinksDat);
			this.hostsDat.Save();
			this.templatesDat.Save();
			this.hostTemplateLinksDat.Save();
			this.observer.Status(Priority.Info, string.Format("========== Import complete: {0} hosts added, {1} host updated, {2} templates added, {3} errored ==========", new object[4]
			{
				this.numberOfHostsAdded,
				this.numberOfHostsUpdated,
				this.numberOfTemplatesAdded,
				this.numberOfErrors
			}));
		}

		private void CreateTemplate(HostCfg hostCfg, List<string> netNames)
		{
			// An empty list makes no template and leaves the counter as it is.
			if (netNames.Count <= 0)
			{
				return;
			}
			TemplateCfg templateCfg = new TemplateCfg(this.dats, this.templateGroupCfg.Id);
			TemplateFactory.CreateBaseCfg(this.templateType, templateCfg);
			// The base config of the chosen template type must implement INetNamesCfg, or this
			// cast throws.
			INetNamesCfg baseCfg = (INetNamesCfg)templateCfg.BaseCfg;
			if (this.createSingleTemplatePerHost)
			{
				// GetNextAvailableName keeps the name unique; single mode names the template after
				// the host, the other mode after the full \\host\netName path.
				templateCfg.Name = this.templatesDat.GetNextAvailableName(string.Format("{0} ({1})", templateCfg.BaseCfg.Definition.Name, hostCfg.Host));
			}
			else
			{
				templateCfg.Name = this.templatesDat.GetNextAvailableName(string.Format("{0} (\\\\{1}\\{2})", templateCfg.BaseCfg.Definition.Name, hostCfg.Host, netNames[0]));
			}
			// Turning off scanning of all disk shares leaves the template with only the net names
			// added below.
			baseCfg.ScanAllDiskShares = false;
			foreach (string netName in netNames)
			{
				baseCfg.AddNetName(netName);
			}
			this.templatesDat.SetItem(templateCfg, false);
			this.templateCfgs.Add(templateCfg);
			this.hostTemplateLinksDat.AddItem(hostCfg, templateCfg, false);
			this.observer.Status(Priority.Info, string.Format("Added '{0}' template.", templateCfg.Name));
			++this.numberOfTemplatesAdded;
		}
	}
}
