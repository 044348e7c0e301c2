/*
 * Applies client-sent updates for templates, reports and whole dat files to the live
 * IpcServer.Dats, then replies and cleans up. Each handler reads its payload from br. For
 * templates and license-relevant dats it first applies the change to a scratch dat, so
 * CheckLicenses can judge the result before the live dat changes. The live dat is then updated and
 * saved, the reply goes out through plp, and IpcServer.Instance.DatsChanged is raised for each
 * changed dat. Bulk updates pass a snapshot of the previous items to a HouseKeep overload, which
 * clears the state of removed items and logs enable/disable transitions through SetEnabledState or
 * the history and subscription calls.
 */
using ServerManager.Lib;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.History;
using ServerManager.Lib.IO;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Ipc.Protocols.Plp;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Templates;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;

namespace ServerManager.Service.Ipc
{
	public partial class SmpImpl : BaseSmp, IClientObserverEx
	{
		#region Message Handlers

		/// <summary>
		/// Stores one template sent by the client, after a license check against a scratch copy. It
		/// compares the template's active state (Enabled and not Disabled) before and after the
		/// update and pushes the matching state to every host in the template's assigned host tree.
		/// It then replies with the template id.
		/// </summary>
		private void SetTemplate()
		{
			TemplateCfg newTemplateCfg = new TemplateCfg(IpcServer.Dats, br);
			// Ids start at 1: a template the client has not stored yet comes with id 0 and is added.
			newTemplateCfg.IsNew = newTemplateCfg.Id == 0;
			// The scratch TemplatesDat holds the proposed template so CheckLicenses can see it
			// together with the live hosts, groups and links. The license check runs before any
			// live dat is modified.
			TemplatesDat tmpTemplatesDat = new TemplatesDat(IpcServer.Dats);
			tmpTemplatesDat.SetItem(newTemplateCfg, false);
			IpcServer.Dats.CheckLicenses(IpcServer.Dats.HostsDat, tmpTemplatesDat,
				IpcServer.Dats.HostGroupsDat, IpcServer.Dats.TemplateGroupsDat,
				IpcServer.Dats.HostTemplateLinksDat, IpcServer.Dats.HostTemplateExclusionLinksDat,
				IpcServer.Dats.HostTemplateGroupLinksDat, IpcServer.Dats.HostGroupTemplateLinksDat,
				IpcServer.Dats.HostGroupTemplateGroupLinksDat);
			// The previous copy must be read before SetItem replaces it. After SetItem, GetItem
			// returns the new template, and every change would then look like no change.
			TemplateCfg previousTemplateCfg = IpcServer.Dats.TemplatesDat.GetItem(
				newTemplateCfg.Id);
			IpcServer.Dats.TemplatesDat.SetItem(newTemplateCfg, true);
			// A template with no stored predecessor gets no state transition here, so only
			// existing templates push states to hosts.
			if (previousTemplateCfg != null)
			{
				// Active to inactive: for example, Enabled=true, Disabled=false before and
				// Enabled=true, Disabled=true after. Each assigned host gets Unknown with the
				// EnabledStateString text.
				if (previousTemplateCfg.EnableDisableCfg.Enabled && (
					!previousTemplateCfg.EnableDisableCfg.Disabled))
				{
					if (!newTemplateCfg.EnableDisableCfg.Enabled || (
						newTemplateCfg.EnableDisableCfg.Disabled))
					{
						string message = newTemplateCfg.EnableDisableCfg.EnabledStateString;
						Status(Priority.Info, string.Format("{0} {1}", newTemplateCfg, message));
						foreach (HostCfg hostCfg in newTemplateCfg.GetAssignedHostTree())
						{
							this.SetEnabledState(hostCfg, newTemplateCfg,
								MonitorStates.Unknown, message);
						}
					}
				}
				// Inactive to active: for example, Disabled=true before and Enabled=true,
				// Disabled=false after. Each assigned host gets OK with "Enabled". The two outer
				// tests are mutually exclusive, so at most one branch runs.
				if (!previousTemplateCfg.EnableDisableCfg.Enabled || (
					previousTemplateCfg.EnableDisableCfg.Disabled))
				{
					if (newTemplateCfg.EnableDisableCfg.Enabled && (
						!newTemplateCfg.EnableDisableCfg.Disabled))
					{
						string message = "Enabled";
						Status(Priority.Info, string.Format("{0} {1}", newTemplateCfg, message));
						foreach (HostCfg hostCfg in newTemplateCfg.GetAssignedHostTree())
						{
							this.SetEnabledState(hostCfg, newTemplateCfg,
								MonitorStates.OK, message);
						}
					}
				}
			}
			BinaryWriter writer = GetBinaryWriter();
			// The id is written as it stands after SetItem. The reply is sent before DatsChanged
			// is raised.
			writer.Write(newTemplateCfg.Id);
			this.plp.Send((MemoryStream) writer.BaseStream);
			IpcServer.Instance.DatsChanged(IpcServer.Dats.TemplatesDat);
		}

		/// <summary>
		/// Replaces the template list with the one sent by the client. The payload is an Int32
		/// count followed by that many templates. Host and host-group links are updated from the
		/// same list, and the previous templates are then housekept.
		/// </summary>
		private void SetTemplates()
		{
			Dats dats = IpcServer.Dats;
			// A count of zero or less skips the loop, and an empty list is applied.
			int templateCount = br.ReadInt32();
			List<TemplateCfg> templateCfgList = new List<TemplateCfg>();
			for (int i = 0; i < templateCount; i++)
			{
				templateCfgList.Add(new TemplateCfg(IpcServer.Dats, br, true, true));
			}
			// Scratch copies built from the live dats take the whole change set, so the license
			// check covers the new templates and their links together.
			TemplatesDat tmpTemplatesDat = new TemplatesDat(dats.TemplatesDat);
			HostTemplateLinksDat tmpHostTemplateLinksDat = new HostTemplateLinksDat(dats.HostTemplateLinksDat);
			HostGroupTemplateLinksDat tmpHostGroupTemplateLinksDat = new HostGroupTemplateLinksDat(dats.HostGroupTemplateLinksDat);
			tmpTemplatesDat.SetItems(templateCfgList, false);
			tmpHostTemplateLinksDat.ReplaceHosts(templateCfgList, false);
			tmpHostGroupTemplateLinksDat.ReplaceHostGroups(templateCfgList, false);
			IpcServer.Dats.CheckLicenses(dats.HostsDat, tmpTemplatesDat, dats.HostGroupsDat,
				dats.TemplateGroupsDat, tmpHostTemplateLinksDat, dats.HostTemplateExclusionLinksDat,
				dats.HostTemplateGroupLinksDat, tmpHostGroupTemplateLinksDat,
				dats.HostGroupTemplateGroupLinksDat);
			List<TemplateCfg> previousTemplateCfgList = dats.TemplatesDat.Items;
			dats.TemplatesDat.SetItems(templateCfgList, false);
			// Each dirty flag is read right after its own update and kept in a local. The same
			// decision then drives both the saves and the notifications sent after the reply.
			bool tDirty = dats.TemplatesDat.IsDirty;
			dats.HostTemplateLinksDat.ReplaceHosts(templateCfgList, false);
			bool rDirty = dats.HostTemplateLinksDat.IsDirty;
			dats.HostGroupTemplateLinksDat.ReplaceHostGroups(templateCfgList, false);
			bool hgtDirty = dats.HostGroupTemplateLinksDat.IsDirty;
			if (tDirty)
			{
				dats.TemplatesDat.Save();
			}
			if (rDirty)
			{
				dats.HostTemplateLinksDat.Save();
			}
			if (hgtDirty)
			{
				dats.HostGroupTemplateLinksDat.Save();
			}
			// The reply carries no data. It is sent after all saves and before the notifications
			// and house keeping.
			plp.Send(GetMemoryStream());
			if (tDirty)
			{
				IpcServer.Instance.DatsChanged(IpcServer.Dats.TemplatesDat);
			}
			if (rDirty)
			{
				IpcServer.Instance.DatsChanged(IpcServer.Dats.HostTemplateLinksDat);
			}
			if (hgtDirty)
			{
				IpcServer.Instance.DatsChanged(IpcServer.Dats.HostGroupTemplateLinksDat);
			}
			// HouseKeep compares this snapshot with the now-live TemplatesDat to find removed
			// templates and state changes.
			HouseKeep(previousTemplateCfgList.ToArray());
		}

		/// <summary>
		/// Stores one report sent by the client. There is no license check. Only the transition
		/// from active to inactive is logged, as ReportStates.Unknown in the report's history.
		/// </summary>
		private void SetReport()
		{
			ReportCfg newReportCfg = new ReportCfg(IpcServer.Dats, br);
			// As in SetTemplate, a report with id 0 is new and is added.
			newReportCfg.IsNew = newReportCfg.Id == 0;
			new ReportsDat(IpcServer.Dats).SetItem(newReportCfg, false);
			// The previous copy is read before SetItem overwrites it, as in SetTemplate.
			ReportCfg previousReportCfg = IpcServer.Dats.ReportsDat.GetItem(
				newReportCfg.Id);
			IpcServer.Dats.ReportsDat.SetItem(newReportCfg, true);
			if (previousReportCfg != null)
			{
				if (previousReportCfg.EnableDisableCfg.Enabled && (
					!previousReportCfg.EnableDisableCfg.Disabled))
				{
					if (!newReportCfg.EnableDisableCfg.Enabled || (
						newReportCfg.EnableDisableCfg.Disabled))
					{
						Status(Priority.Info, string.Format("{0} {1}", newReportCfg, 
							newReportCfg.EnableDisableCfg.EnabledStateString));
						HistoryFactory.Create(newReportCfg, this).Log(ReportStates.Unknown,
							newReportCfg.EnableDisableCfg.EnabledStateString);
					}
				}
			}
			// Unlike SetTemplate, the reply header is built from SET_REPORT and the request's
			// commandId before the report id is written.
			BinaryWriter writer = GetBinaryWriter(ReportsConstants.SET_REPORT, 
				this.commandId);
			writer.Write(newReportCfg.Id);
			this.plp.Send((MemoryStream) writer.BaseStream);
			IpcServer.Instance.DatsChanged(IpcServer.Dats.ReportsDat);
		}

		/// <summary>
		/// Replaces the report list from an Int32 count followed by that many reports. It updates
		/// the host and host-group report links from the same list, saves only the dats that became
		/// dirty, replies, notifies, then housekeeps the previous reports.
		/// </summary>
		private void SetReports()
		{
			Dats dats = IpcServer.Dats;
            int reportCount = this.br.ReadInt32();
			List<ReportCfg> reportCfgList = new List<ReportCfg>();
			for (int i = 0; i < reportCount; i++)
			{
                ReportCfg newReportCfg = new ReportCfg(IpcServer.Dats, this.br, true, true);
                reportCfgList.Add(newReportCfg);
			}
            ReportsDat tmpReportsDat = new ReportsDat(dats.ReportsDat);
            HostReportLinksDat tmpHostReportLinksDat = new HostReportLinksDat(
                dats.HostReportLinksDat);
            HostGroupReportLinksDat tmpHostGroupReportLinksDat = new HostGroupReportLinksDat(
                dats.HostGroupReportLinksDat);
            tmpReportsDat.SetItems(reportCfgList, false);
			// Snapshot of the reports before the live update, passed to HouseKeep at the end.
			List<ReportCfg> previousReportCfgList = dats.ReportsDat.Items;
			dats.ReportsDat.SetItems(reportCfgList, false);
			bool rDirty = dats.ReportsDat.IsDirty;
			dats.HostReportLinksDat.ReplaceHosts(reportCfgList, false);
			bool hrDirty = dats.HostReportLinksDat.IsDirty;
			dats.HostGroupReportLinksDat.ReplaceHostGroups(reportCfgList, false);
			bool hgrDirty = dats.HostGroupReportLinksDat.IsDirty;
			if (rDirty)
			{
				dats.ReportsDat.Save();
			}
			if (hrDirty)
			{
				dats.HostReportLinksDat.Save();
			}
			if (hgrDirty)
			{
				dats.HostGroupReportLinksDat.Save();
			}
			// As in SetTemplates, the reply goes out after the saves and before DatsChanged and
			// HouseKeep.
			plp.Send(GetMemoryStream(ReportsConstants.SET_REPORTS, this.commandId));
			if (rDirty)
			{
				IpcServer.Instance.DatsChanged(IpcServer.Dats.ReportsDat);
			}
			if (hrDirty)
			{
				IpcServer.Instance.DatsChanged(IpcServer.Dats.HostReportLinksDat);
			}
			if (hgrDirty)
			{
				IpcServer.Instance.DatsChanged(IpcServer.Dats.HostGroupReportLinksDat);
			}
			HouseKeep(previousReportCfgList.ToArray());
		}

		/// <summary>
		/// Replaces a whole dat from the payload: a command byte, a DatFileTypes byte, then the dat
		/// data read by Load. The live dat is always saved here, whatever its dirty state.
		/// </summary>
		private void SetDat()
		{
			Dats dats = IpcServer.Dats;
			byte datCommandId = br.ReadByte();
			DatFileTypes datFileType = (DatFileTypes)this.br.ReadByte();
            BaseCfg[] previousBaseCfgArray = null;
			// When GetBaseDat returns null, the rest of the request is left unread and no reply is
			// sent.
			BaseDat baseDat = dats.GetBaseDat(datFileType);
			if (baseDat != null)
			{
				// The stream position is saved because the license dry run consumes the dat data.
				// Each case seeks back so that baseDat.Load below reads the same bytes
				// again.
				long datPosition = br.BaseStream.Position;
				// Only the template- and host-related dats take part in the license dry run. Each
				// case loads the payload into a scratch dat and passes it to CheckLicenses in that
				// dat's own argument slot. Other dat types go straight to the load below.
				switch (datFileType)
				{
					case DatFileTypes.HostsDat:
						HostsDat tmpHostsDat = new HostsDat(dats);
						tmpHostsDat.Load(datCommandId, br, false);
						IpcServer.Dats.CheckLicenses(tmpHostsDat, dats.TemplatesDat, dats.HostGroupsDat,
							dats.TemplateGroupsDat, dats.HostTemplateLinksDat,
							dats.HostTemplateExclusionLinksDat, dats.HostTemplateGroupLinksDat,
							dats.HostGroupTemplateLinksDat, dats.HostGroupTemplateGroupLinksDat);
						br.BaseStream.Seek(datPosition, SeekOrigin.Begin);
						break;
					case DatFileTypes.TemplatesDat:
						TemplatesDat tmpTemplatesDat = new TemplatesDat(dats);
						tmpTemplatesDat.Load(datCommandId, br, false);
						IpcServer.Dats.CheckLicenses(dats.HostsDat, tmpTemplatesDat, dats.HostGroupsDat,
							dats.TemplateGroupsDat, dats.HostTemplateLinksDat,
							dats.HostTemplateExclusionLinksDat, dats.HostTemplateGroupLinksDat,
							dats.HostGroupTemplateLinksDat, dats.HostGroupTemplateGroupLinksDat);
						br.BaseStream.Seek(datPosition, SeekOrigin.Begin);
						break;
					case DatFileTypes.HostGroupsDat:
						HostGroupsDat tmpHostGroupsDat = new HostGroupsDat(dats);
						tmpHostGroupsDat.Load(datCommandId, br, false);
						IpcServer.Dats.CheckLicenses(dats.HostsDat, dats.TemplatesDat, tmpHostGroupsDat,
							dats.TemplateGroupsDat, dats.HostTemplateLinksDat,
							dats.HostTemplateExclusionLinksDat, dats.HostTemplateGroupLinksDat,
							dats.HostGroupTemplateLinksDat, dats.HostGroupTemplateGroupLinksDat);
						br.BaseStream.Seek(datPosition, SeekOrigin.Begin);
						break;
					case DatFileTypes.TemplateGroupsDat:
						TemplateGroupsDat tmpTemplateGroupsDat = new TemplateGroupsDat(dats);
						tmpTemplateGroupsDat.Load(datCommandId, br, false);
						IpcServer.Dats.CheckLicenses(dats.HostsDat, dats.TemplatesDat, dats.HostGroupsDat,
							tmpTemplateGroupsDat, dats.HostTemplateLinksDat,
							dats.HostTemplateExclusionLinksDat, dats.HostTemplateGroupLinksDat,
							dats.HostGroupTemplateLinksDat, dats.HostGroupTemplateGroupLinksDat);
						br.BaseStream.Seek(datPosition, SeekOrigin.Begin);
						break;
					case DatFileTypes.HostTemplateLinksDat:
						HostTemplateLinksDat tmpHostTemplateLinksDat = new HostTemplateLinksDat(dats);
						tmpHostTemplateLinksDat.Load(datCommandId, br, false);
						IpcServer.Dats.CheckLicenses(dats.HostsDat, dats.TemplatesDat, dats.HostGroupsDat,
							dats.TemplateGroupsDat, tmpHostTemplateLinksDat, dats.HostTemplateExclusionLinksDat,
							dats.HostTemplateGroupLinksDat, dats.HostGroupTemplateLinksDat,
							dats.HostGroupTemplateGroupLinksDat);
						br.BaseStream.Seek(datPosition, SeekOrigin.Begin);
						break;
					case DatFileTypes.HostTemplateGroupLinksDat:
						HostTemplateGroupLinksDat tmpHostTemplateGroupLinksDat = new HostTemplateGroupLinksDat(
							dats);
						tmpHostTemplateGroupLinksDat.Load(datCommandId, br, false);
						IpcServer.Dats.CheckLicenses(dats.HostsDat, dats.TemplatesDat, dats.HostGroupsDat,
							dats.TemplateGroupsDat, dats.HostTemplateLinksDat,
							dats.HostTemplateExclusionLinksDat, tmpHostTemplateGroupLinksDat,
							dats.HostGroupTemplateLinksDat, dats.HostGroupTemplateGroupLinksDat);
						br.BaseStream.Seek(datPosition, SeekOrigin.Begin);
						break;
					case DatFileTypes.HostGroupTemplateLinksDat:
						HostGroupTemplateLinksDat tmpHostGroupTemplateLinksDat = new HostGroupTemplateLinksDat(
							dats);
						tmpHostGroupTemplateLinksDat.Load(datCommandId, br, false);
						IpcServer.Dats.CheckLicenses(dats.HostsDat, dats.TemplatesDat, dats.HostGroupsDat,
							dats.TemplateGroupsDat, dats.HostTemplateLinksDat,
							dats.HostTemplateExclusionLinksDat, dats.HostTemplateGroupLinksDat,
							tmpHostGroupTemplateLinksDat, dats.HostGroupTemplateGroupLinksDat);
						br.BaseStream.Seek(datPosition, SeekOrigin.Begin);
						break;
					case DatFileTypes.HostGroupTemplateGroupLinksDat:
						HostGroupTemplateGroupLinksDat tmpHostGroupTemplateGroupLinksDat = 
							new HostGroupTemplateGroupLinksDat(dats);
						tmpHostGroupTemplateGroupLinksDat.Load(datCommandId, br, false);
						IpcServer.Dats.CheckLicenses(dats.HostsDat, dats.TemplatesDat, dats.HostGroupsDat,
							dats.TemplateGroupsDat, dats.HostTemplateLinksDat,
							dats.HostTemplateExclusionLinksDat, dats.HostTemplateGroupLinksDat,
							dats.HostGroupTemplateLinksDat, tmpHostGroupTemplateGroupLinksDat);
						br.BaseStream.Seek(datPosition, SeekOrigin.Begin);
						break;
				}
				// ToArray copies the current items before Load replaces them. Only these four
				// types have a HouseKeep overload. For other types the snapshot stays null and is
				// not used.
				switch (datFileType)
				{
					case DatFileTypes.HostsDat:
						previousBaseCfgArray = dats.HostsDat.Items.ToArray();
						break;
					case DatFileTypes.TemplatesDat:
						previousBaseCfgArray = dats.TemplatesDat.Items.ToArray();
						break;
					case DatFileTypes.AutoConfigsDat:
						previousBaseCfgArray = dats.AutoConfigsDat.Items.ToArray();
						break;
					case DatFileTypes.ReportsDat:
						previousBaseCfgArray = dats.ReportsDat.Items.ToArray();
						break;
				}
				// The reader was rewound above, so this Load reads the same bytes the dry run
				// read.
				baseDat.Load(datCommandId, br);
				baseDat.Save();
				plp.Send(GetMemoryStream());
				IpcServer.Instance.DatsChanged(baseDat);
				// The casts succeed because ToArray on, for example, a List<HostCfg> creates a
				// HostCfg[]. That array is held in the BaseCfg[] variable through array
				// covariance, and its runtime type matches the case.
				switch (datFileType)
				{
					case DatFileTypes.HostsDat:
                        this.HouseKeep((HostCfg[]) previousBaseCfgArray);
						break;
					case DatFileTypes.TemplatesDat:
                        this.HouseKeep((TemplateCfg[]) previousBaseCfgArray);
						break;
					case DatFileTypes.AutoConfigsDat:
                        this.HouseKeep((AutoConfigCfg[]) previousBaseCfgArray);
						break;
					case DatFileTypes.ReportsDat:
                        this.HouseKeep((ReportCfg[]) previousBaseCfgArray);
						break;
					// After the syslog server dat is replaced, the UDP syslog server's cache is
					// flushed.
					case DatFileTypes.SyslogServerDat:
						Program.WindowsService.UdpSyslogServer.FlushCache();
						break;
				}
			}
		}

		#endregion

		#region HouseKeeping

		/// <summary>
		/// Housekeeps hosts after a HostsDat replacement. It finds hosts from previousCfgs whose id
		/// no longer resolves in HostsDat. For those it clears per-template state and management
		/// scopes. Every current host that is new or was active and is now inactive gets Unknown
		/// logged for each assigned template. Example: previous ids {1,2,3}, current {2,3,4}. Host
		/// 1 is removed. Host 4 is new and is marked only if disabled.
		/// </summary>
		private void HouseKeep(HostCfg[] previousCfgs)
		{
			List<HostCfg> cfgs = IpcServer.Dats.HostsDat.Items;
			List<HostCfg> removedCfgs = null;
			// removedCfgs is created only on the first removal, so it stays null when nothing was
			// removed.
			foreach (HostCfg previousHostCfg in previousCfgs)
			{
				if (IpcServer.Dats.HostsDat.GetItem(previousHostCfg.Id) == null)
				{
					if (removedCfgs == null)
					{
						removedCfgs = new List<HostCfg>();
					}
					removedCfgs.Add(previousHostCfg);
				}
			}
			if (removedCfgs != null)
			{
				// All steps sit inside the loop over current templates. When TemplatesDat is
				// empty, none of them run for a removed host.
				foreach (HostCfg hostCfg in removedCfgs)
				{
					foreach (TemplateCfg templateCfg in IpcServer.Dats.TemplatesDat.Items)
					{
						// A failure skips the remaining steps for this host/template pair only,
						// and the loop moves on to the next pair.
						try
						{
							CBFile.Delete(HostCfg.GetStateFileName(hostCfg.Id, templateCfg.Id));
							HistoryFactory.Create(hostCfg, templateCfg, this).Clear();
							SystemStatus.RemoveState(hostCfg, templateCfg);
                            Program.WindowsService.RemoveManagementScope(hostCfg);
							Program.WindowsService.RemoveRootDefaultManagementScope(hostCfg);
						}
						catch (Exception)
						{}
					}
				}
			}
			// The previous copy is found by a linear search over previousCfgs for each current
			// host. This side handles only the move to inactive and does not call SetEnabledState.
			foreach (HostCfg hostCfg in cfgs)
			{
				HostCfg previousHostCfg = null;
				foreach (HostCfg tmpHostCfg in previousCfgs)
				{
					if (hostCfg.Id == tmpHostCfg.Id)
					{
						previousHostCfg = tmpHostCfg;
						break;
					}
				}
				if (previousHostCfg == null || (previousHostCfg.EnableDisableCfg.Enabled && (
					!previousHostCfg.EnableDisableCfg.Disabled)))
				{
					if (!hostCfg.EnableDisableCfg.Enabled || (
						hostCfg.EnableDisableCfg.Disabled))
					{
						Status(Priority.Info, string.Format("{0} {1}", hostCfg,
							hostCfg.EnableDisableCfg.EnabledStateString));
						foreach (TemplateCfg templateCfg in hostCfg.GetAssignedTemplateTree())
						{
							string message = hostCfg.EnableDisableCfg.EnabledStateString;
							HistoryFactory.Create(hostCfg, templateCfg, this).Log(
								MonitorStates.Unknown, message);
							MonitorCompleteSubscriptions.Fire(hostCfg, templateCfg,
								MonitorStates.Unknown, message);
						}
					}
				}
			}
		}

		/// <summary>
		/// Housekeeps templates after a bulk or whole-dat replacement. Each removed template loses
		/// its state file, history and status for every current host. Surviving and new templates
		/// push Unknown or OK to their assigned hosts when their active state changed, as in
		/// SetTemplate.
		/// </summary>
		private void HouseKeep(TemplateCfg[] previousCfgs)
		{
			List<TemplateCfg> cfgs = IpcServer.Dats.TemplatesDat.Items;
			List<TemplateCfg> removedCfgs = null;
			foreach (TemplateCfg previousCfg in previousCfgs)
			{
				if (IpcServer.Dats.TemplatesDat.GetItem(previousCfg.Id) == null)
				{
					if (removedCfgs == null)
					{
						removedCfgs = new List<TemplateCfg>();
					}
					removedCfgs.Add(previousCfg);
				}
			}
			// Each removed template is paired with each current host. Per pair, a failure in one
			// step skips the rest of that pair's steps.
			if (removedCfgs != null)
			{
				foreach (TemplateCfg cfg in removedCfgs)
				{
					foreach (HostCfg hostCfg in IpcServer.Dats.HostsDat.Items)
					{
						try
						{
							CBFile.Delete(HostCfg.GetStateFileName(hostCfg.Id, cfg.Id));
							HistoryFactory.Create(hostCfg, cfg, this).Clear();
							SystemStatus.RemoveState(hostCfg, cfg);
						}
						catch (Exception)
						{}
					}
				}
			}
			// A missing previous copy counts as active in the first test and inactive in the
			// second. A new template therefore enters whichever branch matches its own state.
			foreach (TemplateCfg cfg in cfgs)
			{
				TemplateCfg previousCfg = null;
				foreach (TemplateCfg tmpCfg in previousCfgs)
				{
					if (cfg.Id == tmpCfg.Id)
					{
						previousCfg = tmpCfg;
						break;
					}
				}
				if (previousCfg == null || (previousCfg.EnableDisableCfg.Enabled && (
					!previousCfg.EnableDisableCfg.Disabled)))
				{
					if (!cfg.EnableDisableCfg.Enabled || (
						cfg.EnableDisableCfg.Disabled))
					{
						string message = cfg.EnableDisableCfg.EnabledStateString;
						Status(Priority.Info, string.Format("{0} {1}", cfg, message));
						foreach (HostCfg hostCfg in cfg.GetAssignedHostTree())
						{
							this.SetEnabledState(hostCfg, cfg, MonitorStates.Unknown, message);
						}
					}
				}
				// A new template that is enabled resets all its assigned hosts to OK. A new
				// template that is disabled marks them Unknown above. So every new template
				// causes exactly one of the two.
				if (previousCfg == null || !previousCfg.EnableDisableCfg.Enabled ||
					previousCfg.EnableDisableCfg.Disabled)
				{
					if (cfg.EnableDisableCfg.Enabled && !cfg.EnableDisableCfg.Disabled)
					{
						string message = "Enabled";
						Status(Priority.Info, string.Format("{0} {1}", cfg, message));
						foreach (HostCfg hostCfg in cfg.GetAssignedHostTree())
						{
							this.SetEnabledState(hostCfg, cfg, MonitorStates.OK, message);
						}
					}
				}
			}
		}

		#region SetEnabledState

		/// <summary>
		/// Records a forced state for one host/template pair. It logs the state to history,
		/// overwrites the stored monitor state with a fresh result, saves it, and then notifies
		/// monitor-complete subscribers.
		/// </summary>
		private void SetEnabledState(HostCfg hostCfg, TemplateCfg newCfg,
			MonitorStates monitorState, string message)
		{
			HistoryFactory.Create(hostCfg, newCfg, this).Log(
				monitorState, message);
			// The previous Result is replaced by a new one from the template's BaseCfg. Nothing of
			// the old result is kept.
			BaseMonitorStateDat state = TemplateFactory.GetState(hostCfg, newCfg);
			state.Result = newCfg.BaseCfg.CreateResult();
			state.Result.MonitorState = monitorState;
			state.Result.Message = message;
			// EndTime equals StartTime, so the forced result has zero duration. The same object
			// becomes LastHistoryResult.
			state.Result.EndTime = state.Result.StartTime;
			state.LastHistoryResult = state.Result;
			// The state is saved before subscribers are notified.
			state.Save();
			MonitorCompleteSubscriptions.Fire(hostCfg, newCfg, monitorState, message);
		}

		#endregion

		/// <summary>
		/// Housekeeps auto-configs. Removed ones lose their state file, history and status. Any
		/// current auto-config that is new or was active and is now inactive gets
		/// AutoConfigStates.Disabled logged and published. There is no path back to an enabled
		/// state here.
		/// </summary>
		private void HouseKeep(AutoConfigCfg[] previousCfgs)
		{
			List<AutoConfigCfg> cfgs = IpcServer.Dats.AutoConfigsDat.Items;
			List<AutoConfigCfg> removedCfgs = null;
			foreach (AutoConfigCfg previousCfg in previousCfgs)
			{
				if (IpcServer.Dats.AutoConfigsDat.GetItem(previousCfg.Id) == null)
				{
					if (removedCfgs == null)
					{
						removedCfgs = new List<AutoConfigCfg>();
					}
					removedCfgs.Add(previousCfg);
				}
			}
			// Each removed auto-config has its own try block. A failure stops only that item's
			// remaining steps.
			if (removedCfgs != null)
			{
				foreach (AutoConfigCfg cfg in removedCfgs)
				{
					try
					{
						CBFile.Delete(AutoConfigCfg.GetStateFileName(cfg.Id));
						HistoryFactory.Create(cfg, this).Clear();
						SystemStatus.RemoveState(cfg);
					}
					catch (Exception)
					{}
				}
			}
			// Same match by id as the other overloads. A new auto-config that is inactive is
			// reported as Disabled.
			foreach (AutoConfigCfg cfg in cfgs)
			{
				AutoConfigCfg previousCfg = null;
				foreach (AutoConfigCfg tmpCfg in previousCfgs)
				{
					if (cfg.Id == tmpCfg.Id)
					{
						previousCfg = tmpCfg;
						break;
					}
				}
				if (previousCfg == null || (previousCfg.EnableDisableCfg.Enabled && (
					!previousCfg.EnableDisableCfg.Disabled)))
				{
					if (!cfg.EnableDisableCfg.Enabled || (
						cfg.EnableDisableCfg.Disabled))
					{
						string message = cfg.EnableDisableCfg.EnabledStateString;
						Status(Priority.Info, string.Format("{0} {1}", cfg,
							message));
						HistoryFactory.Create(cfg, this).Log(AutoConfigStates.Disabled,
							message);
						AutoConfigStateSubscriptions.Fire(new AutoConfigStateUpdateData(cfg.Id,
							AutoConfigStates.Disabled, message));
					}
				}
			}
		}

		/// <summary>
		/// Housekeeps reports the same way as auto-configs. Removed reports lose their state file,
		/// history and status, and a move to inactive is logged and published as
		/// ReportStates.Unknown.
		/// </summary>
		private void HouseKeep(ReportCfg[] previousCfgs)
		{
			List<ReportCfg> cfgs = IpcServer.Dats.ReportsDat.Items;
			List<ReportCfg> removedCfgs = null;
			foreach (ReportCfg previousCfg in previousCfgs)
			{
				if (IpcServer.Dats.ReportsDat.GetItem(previousCfg.Id) == null)
				{
					if (removedCfgs == null)
					{
						removedCfgs = new List<ReportCfg>();
					}
					removedCfgs.Add(previousCfg);
				}
			}
			if (removedCfgs != null)
			{
				foreach (ReportCfg cfg in removedCfgs)
				{
					try
					{
						CBFile.Delete(ReportCfg.GetStateFileName(cfg.Id));
						HistoryFactory.Create(cfg, this).Clear();
						SystemStatus.RemoveState(cfg);
					}
					catch (Exception)
					{}
				}
			}
			foreach (ReportCfg cfg in cfgs)
			{
				ReportCfg previousCfg = null;
				foreach (ReportCfg tmpCfg in previousCfgs)
				{
					if (cfg.Id == tmpCfg.Id)
					{
						previousCfg = tmpCfg;
						break;
					}
				}
				// A report with no previous copy counts as previously active. A new report that
				// arrives inactive is therefore reported as Unknown.
				if (previousCfg == null || (previousCfg.EnableDisableCfg.Enabled && (
					!previousCfg.EnableDisableCfg.Disabled)))
				{
					if (!cfg.EnableDisableCfg.Enabled || (
						cfg.EnableDisableCfg.Disabled))
					{
						string message = cfg.EnableDisableCfg.EnabledStateString;
						Status(Priority.Info, string.Format("{0} {1}", cfg,
							message));
						HistoryFactory.Create(cfg, this).Log(ReportStates.Unknown,
							message);
						ReportStateSubscriptions.Fire(new ReportStateUpdateData(cfg.Id,
							ReportStates.Unknown, message));
					}
				}
			}
		}

		#endregion
	}
}
