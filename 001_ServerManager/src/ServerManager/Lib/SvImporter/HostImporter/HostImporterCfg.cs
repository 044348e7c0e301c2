/*
 * Imports hosts from a CSV or plain-text file, assigning each one to the selected host groups,
 * template groups and templates. Execute resets the counters, keeps the observer and dispatches by
 * file type. Each run method builds or finds a HostCfg for every row from startOnLineNumber on and
 * hands it to HandleComputerEntry. After all rows, the license check runs and the host store and
 * both link stores are saved. Any exception before the saves, including cancellation, skips them
 * and is reported as a single error.
 */
using System;
using System.Collections.Generic;

using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.SvImporter.HostImporter
{
	public class HostImporterCfg : BaseImporterCfg, IHostAssignmentContainer
	{
		/// <summary>
		/// The Ids are filled in elsewhere; ValidateConfiguration requires at least one host group.
		/// </summary>
		readonly FkIdsCfg templateGroupsCfg = new FkIdsCfg();
		readonly FkIdsCfg hostGroupsCfg = new FkIdsCfg();
		readonly FkIdsCfg templatesCfg = new FkIdsCfg();
		private int numberOfHostsAdded = 0;
		private int numberOfHostsUpdated = 0;
		private int numberOfErrors = 0;
		private readonly HostsDat hostsDat;
		private readonly HostTemplateGroupLinksDat hostTemplateGroupLinksDat;
		private readonly HostTemplateLinksDat hostTemplateLinksDat;

		#region constructors/destructor
		public HostImporterCfg(Dats dats) : base(dats)
		{
			// The import works on its own HostsDat and link stores built from those in dats; only
			// these three are saved at the end.
			this.hostsDat = new HostsDat(dats.HostsDat);
            this.hostTemplateGroupLinksDat = new HostTemplateGroupLinksDat(dats.HostTemplateGroupLinksDat);
			this.hostTemplateLinksDat = new HostTemplateLinksDat(dats.HostTemplateLinksDat);
		}
		#endregion constructors/destructor

		#region properties
		public FkIdsCfg HostGroupsCfg
		{
			get
			{
				return this.hostGroupsCfg;
			}
		}
		public FkIdsCfg TemplateGroupsCfg
		{
			get
			{
				return this.templateGroupsCfg;
			}
		}
		public FkIdsCfg TemplatesCfg
		{
			get
			{
				return this.templatesCfg;
			}
		}
		#endregion properties

		#region public methods
		public override void ValidateConfiguration()
		{
			if (this.hostGroupsCfg.Ids.Count <= 0)
			{
				throw new Exception("Please select the host group to assign imported computers.");
			}
		}

		public override void Execute(IStatus observer, ref bool cancel)
		{
			this.observer = observer;
			numberOfHostsAdded = 0;
			numberOfHostsUpdated = 0;
			numberOfErrors = 0;
			// File types other than CSV and TXT do nothing and report nothing.
			switch (FileTypeHelper.GetFileType(this.FileName))
			{
				case FileTypes.CSV:
					ExecuteCsv(ref cancel);
					break;
				case FileTypes.TXT:
					ExecuteTxt(ref cancel);
					break;
			}
		}
		#endregion public methods

		#region private methods
		private void ExecuteTxt(ref bool cancel)
		{
			try
			{
				int i = startOnLineNumber - 1;
				foreach (string host in ReadTxtList(0, ref cancel))
				{
					++i;
					if (cancel)
					{
						throw new Exception(CANCEL_MESSAGE);
					}
					// Each text line is a whole host name. A line containing a space is reported,
					// counted as an error and skipped.
					if (host.Contains(" "))
					{
						observer.Status(Priority.Error, string.Format(Properties.Resources.HOST_IMPORTER_HOST_FORMAT_ERROR, host, i));
						numberOfErrors++;
					}
					else
					{
						// An existing host is reused, so the selected groups and links are added
						// to it; otherwise a new HostCfg is created.
						HostCfg hostCfg = hostsDat.GetItem(host);
						if (hostCfg == null)
						{
							hostCfg = new HostCfg(dats, host);
						}
						// Computer
						HandleComputerEntry(hostCfg);
					}
				}
				dats.CheckLicenses(
                    hostsDat,
					dats.TemplatesDat,
					dats.HostGroupsDat,
                    dats.TemplateGroupsDat,
					hostTemplateLinksDat,
                    dats.HostTemplateExclusionLinksDat,
					hostTemplateGroupLinksDat,
					dats.HostGroupTemplateLinksDat,
					dats.HostGroupTemplateGroupLinksDat);
				hostsDat.Save();
				hostTemplateGroupLinksDat.Save();
				hostTemplateLinksDat.Save();
				observer.Status(Priority.Info, string.Format("========== Import complete: {0} added, {1} updated, {2} errored ==========", numberOfHostsAdded, numberOfHostsUpdated, numberOfErrors));
			}
			catch (Exception ex)
			{
				observer.Status(Priority.Error, ex.Message);
			}
		}

		private void ExecuteCsv(ref bool cancel)
		{
			try
			{
				int i = startOnLineNumber - 1;
				foreach (string[] columnValues in ReadCsvList(0, ref cancel))
				{
					i++;
					if (cancel)
					{
						throw new Exception(CANCEL_MESSAGE);
					}
					RowValue rowValue = new RowValue(this, columnValues);
					HostCfg hostCfg = CreateHostCfg(rowValue, i);
					// A null config is counted as an error. CreateHostCfg reports most of its
					// reasons itself, but a row with no host, no IP and no \\ share returns null
					// silently.
					if (hostCfg == null)
					{
						numberOfErrors++;
						continue;
					}
					HostCfg existingHostCfg = hostsDat.GetItem(hostCfg.Host);
					if (existingHostCfg != null)
					{
						// The config built from the row takes the stored host's Id, so it stands
						// for that host while carrying the row's user, password, domain and alias.
						hostCfg.Id = existingHostCfg.Id;
					}
					// Computer
					HandleComputerEntry(hostCfg);
				}
                dats.CheckLicenses(
                    hostsDat,
                    dats.TemplatesDat,
                    dats.HostGroupsDat,
                    dats.TemplateGroupsDat,
                    hostTemplateLinksDat,
                    dats.HostTemplateExclusionLinksDat,
                    hostTemplateGroupLinksDat,
                    dats.HostGroupTemplateLinksDat,
                    dats.HostGroupTemplateGroupLinksDat);
				hostsDat.Save();
				hostTemplateGroupLinksDat.Save();
				hostTemplateLinksDat.Save();
				observer.Status(Priority.Info, string.Format("========== Import complete: {0} added, {1} updated, {2} errored ==========", numberOfHostsAdded, numberOfHostsUpdated, numberOfErrors));
			}
			catch (Exception ex)
			{
				observer.Status(Priority.Error, ex.Message);
			}
		}

		/// <summary>
		/// A new host has its group assignments replaced by the selected host groups; an existing
		/// host gets each group added, and every group AddGroup accepts counts as an update. The
		/// host is stored only when dirty and counted as added only when new. Any new
		/// template-group or template link also counts as an update, so a host can be counted as
		/// both added and updated. An exception here counts one error for this host and does not
		/// stop the run.
		/// </summary>
		private void HandleComputerEntry(HostCfg hostCfg)
		{
			try
			{
				bool updated = false;
				List<BaseGroupCfg> hostGroupCfgs = dats.HostGroupsDat.GetItems(this.hostGroupsCfg.Ids);
				if (hostGroupCfgs.Count > 0)
				{
					if (hostCfg.IsNew)
					{
						hostCfg.GroupAssignmentsCfg.ReplaceGroups(hostGroupCfgs);
					}
					else
					{
						foreach (HostGroupCfg g in hostGroupCfgs)
						{
							if (hostCfg.GroupAssignmentsCfg.AddGroup(g.Id))
							{
								updated = true;
								observer.Status(Priority.Info, string.Format("Assigned.  Host: {0}  Host Group: {1}", hostCfg.Host, g.Name));
							}
						}
					}
				}
				if (hostCfg.IsDirty)
				{
					if (hostCfg.IsNew)
					{
						numberOfHostsAdded++;
						observer.Status(Priority.Info, string.Format("Added '{0}'", hostCfg.Host));
					}
					hostsDat.SetItem(hostCfg, false);
				}
                foreach (TemplateGroupCfg g in dats.TemplateGroupsDat.GetItems(this.templateGroupsCfg.Ids))
				{
					if (hostTemplateGroupLinksDat.AddItem(hostCfg, g, false))
					{
						updated = true;
						observer.Status(Priority.Info, string.Format("Assigned.  Host: {0}  Template Group: {1}", hostCfg.Host, g.Name));
					}
				}
				foreach (TemplateCfg t in dats.TemplatesDat.GetItems(this.templatesCfg.Ids))
				{
					if (hostTemplateLinksDat.AddItem(hostCfg, t, false))
					{
						updated = true;
						observer.Status(Priority.Info, string.Format("Assigned.  Host: {0}  Template: {1}", hostCfg.Host, t.Name));
					}
				}
				if (updated)
				{
					numberOfHostsUpdated++;
					observer.Status(Priority.Info, string.Format("Updated '{0}'", hostCfg.Host));
				}
			}
			catch (Exception ex)
			{
				numberOfErrors++;
				observer.Status(Priority.Error, string.Format("{0} - {1}", hostCfg.Host, ex.Message));
			}
		}
		#endregion private methods
	}
}
