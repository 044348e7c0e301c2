/*
 * Serves the monitor-related requests of one connected client and pushes monitor events back to
 * it. Each Fire overload writes a command code through GetBinaryWriter, appends a payload and
 * sends the stream over plp. Subscribe and unsubscribe methods register this instance for
 * monitor-state, monitor-completion and auto-config broadcasts. Clear methods reset alert states
 * at host-group, host, template, collection-item or text-log level and broadcast the new state.
 * Execute methods either hand monitors to Program.WindowsService or build them locally and run
 * them on a thread-pool worker that reports progress and completion under the request's commandId.
 * Request parameters are read in sequence from the shared reader br, so each method's reads must
 * follow the packet layout.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.ServiceProcess;
using System.Threading;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Ipc.Protocols.Plp;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.Monitor;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.TextLog.Monitor;

namespace ServerManager.Service.Ipc
{
	#region SmpImpl

	/// <summary>
	/// Implementation of the Server Manager Protocol which supports commands to
	/// obtain monitor state and to execute monitors.
	/// </summary>
	public partial class SmpImpl : Lib.Ipc.Protocols.Smp.BaseSmp, IClientObserver, IStatus, IClientObserverEx
	{
		/// <summary>
		/// Sends the dat to the connected client.
		/// </summary>
		/// <param name="dat"></param>
		public override void Fire(BaseDat dat)
		{
			// Serialization or send failures are reported through Status instead of propagating,
			// unlike the other Fire overloads, whose exceptions reach their callers.
			try
			{
				// The writer starts with the RecvDat command code; the dat's own serialization
				// follows it in the same packet.
				BinaryWriter dr = GetBinaryWriter(
					(ushort)SmpCommands.RecvDat);
				dat.SerializeToPacket(dr);
				plp.Send((MemoryStream)dr.BaseStream);
			}
			catch (Exception ex)
			{
				Status(Priority.Error, $"Unable to fire dat.  {ex.Message}");
			}
		}

		/// <summary>
		/// Sends the updated BaseStateDat to the client
		/// </summary>
		public void SendStateDat(
			ushort commandId,
			BaseStateDat stateDat)
		{
			// The request's commandId is written into the header so the client can match this
			// state dat to the request that asked for it.
			BinaryWriter dr = GetBinaryWriter(
				(ushort)SmpCommands.RecvStateDat, commandId);
			stateDat.SerializeToPacket(dr);
			plp.Send((MemoryStream)dr.BaseStream);

			// Checking LogDebug first skips building the message string when debug logging is off.
			if (Logger.LogDebug)
			{
				Status(Priority.Debug,
					$"Sent {stateDat.FileType}");
			}
		}

		#region New MonitorState Code
		/// <summary>
		/// Registers this session with MonitorStateSubscriptions; the updates are delivered to the
		/// client as MonitorStateChanged packets by the Fire(MonitorStateUpdateData) overload
		/// below.
		/// </summary>
		private void SubscribeToMonitorState()
		{
			MonitorStateSubscriptions.AddSubscription(this);
			Status(Priority.Debug,
				"Subscribed to Monitor state updates");
		}
		private void UnSubscribeFromMonitorState()
		{
			MonitorStateSubscriptions.RemoveSubscription(this);
			Status(Priority.Debug,
				"Unsubscribed from Monitor state updates");
		}

		/// <summary>
		/// Forwards a monitor state update to the client as a MonitorStateChanged packet whose
		/// payload is written by the update data itself.
		/// </summary>
		public override void Fire(MonitorStateUpdateData data)
		{
			BinaryWriter dr = GetBinaryWriter(
				(ushort)SmpCommands.MonitorStateChanged);
			data.SerializeOut(dr);
			plp.Send((System.IO.MemoryStream)dr.BaseStream);
		}
		#endregion

		#region Monitor Subscribe and Unsubscribe Updates
		/// <summary>
		/// The subscription is keyed by the host and template read from the request, in that order,
		/// so only completions of that one pair are delivered here.
		/// </summary>
		private void SubscribeToMonitor()
		{
			HostCfg hcfg = GetHostCfg();
			TemplateCfg tcfg = GetTemplateCfg();
			MonitorCompleteSubscriptions.AddSubscription(hcfg, tcfg, this);
			Status(Priority.Info,
				$"Subscribed to {hcfg} ({tcfg})");
		}
		/// <summary>
		/// Reads host then template the same way as SubscribeToMonitor, so removal needs the same
		/// pair that was subscribed.
		/// </summary>
		private void UnSubscribeFromMonitor()
		{
			HostCfg hcfg = GetHostCfg();
			TemplateCfg tcfg = GetTemplateCfg();
			MonitorCompleteSubscriptions.RemoveSubscription(hcfg, tcfg, this);
			Status(Priority.Info,
				$"Unsubscribed from {hcfg} ({tcfg})");
		}

		/// <summary>
		/// Delivers a completed monitor's state to a client subscribed to that host and template
		/// pair.
		/// </summary>
		public override void Fire(BaseMonitorStateDat updatedState)
		{
			BinaryWriter dr = GetBinaryWriter(
				(ushort)SmpCommands.MonitorComplete);
			updatedState.SerializeToPacket(dr);
			plp.Send((System.IO.MemoryStream)dr.BaseStream);
		}
		#endregion

		#region Alert Management
		/// <summary>
		/// The packet carries the state dat first and the result second; the client must read them
		/// in that order.
		/// </summary>
		public override void Fire(
			BaseMonitorStateDat updatedState,
			Lib.BaseResult result)
		{
			BinaryWriter dr = GetBinaryWriter(
				(ushort)SmpCommands.ServerMonitorComplete);
			updatedState.SerializeToPacket(dr);
			result.SerializeOut(dr);
			plp.Send((System.IO.MemoryStream)dr.BaseStream);
		}
		#endregion

		/// <summary>
		/// Payload layout: host id, template id, monitor state as one byte, then the message as a
		/// length-prefixed string written by BinaryWriter.
		/// </summary>
		public override void Fire(
			HostCfg hostCfg,
			TemplateCfg templateCfg,
			MonitorStates monitorState,
			string message)
		{
			BinaryWriter dr = GetBinaryWriter(
				(ushort)SmpCommands.MonitorLog);
			dr.Write(hostCfg.Id);
			dr.Write(templateCfg.Id);
			dr.Write((byte)monitorState);
			dr.Write(message);
			plp.Send((MemoryStream)dr.BaseStream);
		}

		/// <summary>
		/// Same header layout as the MonitorLog packet, but ends with a one-byte bool telling
		/// whether the monitor is running.
		/// </summary>
		public override void Fire(
			HostCfg hostCfg,
			TemplateCfg templateCfg,
			MonitorStates monitorState,
			bool isRunning)
		{
			BinaryWriter dr = GetBinaryWriter(
				(ushort)SmpCommands.MonitorIsRunning);
			dr.Write(hostCfg.Id);
			dr.Write(templateCfg.Id);
			dr.Write((byte)monitorState);
			dr.Write(isRunning);
			plp.Send((MemoryStream)dr.BaseStream);
		}

		#region Clear Host Group Alerts
		/// <summary>
		/// Walks every host in the group's host tree and every template in each host's template
		/// tree; ClearAlert itself skips pairs that are not in an alert state, and no reply packet
		/// is sent from here.
		/// </summary>
		private void ClearHostGroupAlerts()
		{
			HostGroupCfg groupCfg = GetHostGroupCfg();

			Status(Priority.Info, "Received CLEAR_HOST_GROUP_ALERTS request.  Group: " +
				groupCfg.Name);

			foreach (HostCfg hostCfg in groupCfg.GetAssignedHostTree())
			{
				foreach (TemplateCfg templateCfg in hostCfg.GetAssignedTemplateTree())
				{
					ClearAlert(hostCfg, templateCfg);
				}
			}
		}
		#endregion

		#region Clear Monitor Alert
		/// <summary>
		/// The request carries a host id and a template id; an unknown host or template is logged
		/// as a warning and nothing is cleared.
		/// </summary>
		private void ClearMonitorAlert()
		{
			// Get host
			uint hostId = br.ReadUInt32();
			uint templateId = br.ReadUInt32();
			HostCfg hostCfg = IpcServer.Dats.HostsDat.GetItem(hostId);
			if (hostCfg == null)
			{
				Status(Priority.Warning, "Received CLEAR_ALERT request for an invalid host.  HostID: " +
					hostId);
				return;
			}

			// A template id of zero clears every template assigned to the host, e.g. host 5 with
			// template 0 clears all of host 5's templates, while template 12 clears only that
			// pair.
			if (templateId == 0)
			{
				Status(Priority.Info, "Received CLEAR_ALERT request.  Host: " + hostCfg.Host);

				foreach (TemplateCfg templateCfg in hostCfg.GetAssignedTemplateTree())
				{
					ClearAlert(hostCfg, templateCfg);
				}
			}
			else
			{
				TemplateCfg templateCfg = IpcServer.Dats.TemplatesDat.GetItem(templateId);
				if (templateCfg == null)
				{
					Status(Priority.Warning, "Received CLEAR_ALERT request for an invalid template.  TemplateID: " +
						templateId);
					return;
				}

				Status(Priority.Info, "Received CLEAR_ALERT request.  Host: " + hostCfg.Host +
					"  Template: " + templateCfg.Name);

				ClearAlert(hostCfg, templateCfg);
			}

		}

		/// <summary>
		/// Clears the alert of one host and template pair only when its state lies above Disabled
		/// in the MonitorStates ordering. Steps run in a fixed order: the running monitor is told
		/// to prepare, the stored state is reset with the user's message, the change is logged and
		/// broadcast, and only then is the monitor told the reset is done.
		/// </summary>
		private void ClearAlert(
			HostCfg hostCfg,
			TemplateCfg templateCfg)
		{
			BaseMonitorStateDat state = TemplateFactory.GetState(
				hostCfg, templateCfg);

			// States at or below Disabled are left untouched, so calling this for every template
			// of a host is harmless.
			if (state.MonitorState > MonitorStates.Disabled)
			{
				// Save time state cleared
				DateTime timeCleared = DateTime.Now;

				// Update state
				string message = "" + state.MonitorState + " alert manually cleared by " + userName +
					" at " + timeCleared.ToString();
				// Has an effect only if a monitor for this pair is currently in ExecutingMonitors;
				// otherwise the stored state is cleared on its own.
				PreClearAlert(hostCfg, templateCfg);
				state.ClearMonitorState(timeCleared, message, this);
				Status(Priority.Warning,
					templateCfg.Name + " (" + hostCfg.Host + ") - " + message);
				// The broadcast carries the host's overall state read after the clear, so
				// subscribers see the host state that results from this reset.
				ServerManager.Lib.Ipc.Protocols.Smp.MonitorStateSubscriptions.Fire(
					new MonitorStateUpdateData(
						hostCfg.GetMonitorState(), templateCfg.Id, state.MonitorState, message));

				PostClearAlert(hostCfg, templateCfg);
			}
		}
		#endregion

		#region Clear Monitor Item Alert
		/// <summary>
		/// Reads host, template, then the item key. Collection states clear just that key; any
		/// other state falls back to ClearAlert for the whole pair, and the key read from the
		/// stream is then ignored.
		/// </summary>
		private void ClearMonitorItemAlert()
		{
			HostCfg hostCfg = GetHostCfg();
			TemplateCfg templateCfg = GetTemplateCfg();
			string key = br.ReadString();

			BaseCollectionMonitorStateDat state = TemplateFactory.GetState(
				hostCfg, templateCfg) as BaseCollectionMonitorStateDat;
			if (state != null)
			{
				if (state.MonitorState > MonitorStates.Disabled)
				{
					// Save time state cleared
					DateTime timeCleared = DateTime.Now;

					// Update state
					string message = "" + state.MonitorState + " alert manually cleared by " + userName +
						" at " + timeCleared.ToString();
					PreClearAlert(hostCfg, templateCfg, key);
					// The broadcast uses the state and message returned by this call rather than
					// the locally built message.
					MonitorResult result = state.ClearMonitorState(timeCleared, key, message, this);
					Status(Priority.Warning,
						String.Format("{0} ({1}) - {2}: {3}", hostCfg.Host, templateCfg.Name, key, message));

					ServerManager.Lib.Ipc.Protocols.Smp.MonitorStateSubscriptions.Fire(
						new MonitorStateUpdateData(
						hostCfg.GetMonitorState(), templateCfg.Id, result.MonitorState, result.Message));

					PostClearAlert(hostCfg, templateCfg, key);
				}
			}
			else
			{
				ClearAlert(hostCfg, templateCfg);
			}
		}

		/// <summary>
		/// A null key means the whole monitor is being reset rather than one collection item.
		/// </summary>
		private void PreClearAlert(
			HostCfg hostCfg,
			TemplateCfg templateCfg,
			string key = null)
		{
			BaseMonitor bm = GetMonitor(hostCfg, templateCfg);
			if (bm != null)
			{
				bm.PreReset(key);
			}
		}
		private void PostClearAlert(
			HostCfg hostCfg,
			TemplateCfg templateCfg,
			string key = null)
		{
			BaseMonitor bm = GetMonitor(hostCfg, templateCfg);
			if (bm != null)
			{
				bm.PostReset(key);
			}
		}


		/// <summary>
		/// Linear search of the service's executing monitors by host and template id; returns the
		/// first match, or null when no monitor for the pair is running.
		/// </summary>
		private BaseMonitor GetMonitor(
			HostCfg hostCfg,
			TemplateCfg templateCfg)
		{
			foreach (BaseMonitor bm in 
				Program.WindowsService.ExecutingMonitors)
			{
				if (bm.HostCfg.Id == hostCfg.Id &&
					bm.TemplateCfg.Id == templateCfg.Id)
				{
					return bm;
				}
			}
			return null;
		}


		#endregion

		#region Clear Text Log Alert
		/// <summary>
		/// Reads host, template, mask and file name in that order. Text log templates clear by mask
		/// and file; other collection templates clear by mask alone and ignore the file name;
		/// non-collection states fall back to ClearAlert.
		/// </summary>
		private void ClearTextLogAlert()
		{
			HostCfg hostCfg = GetHostCfg();
			TemplateCfg templateCfg = GetTemplateCfg();
			string mask = br.ReadString();
			string fileName = br.ReadString();

			BaseCollectionMonitorStateDat state = TemplateFactory.GetState(
				hostCfg, templateCfg) as BaseCollectionMonitorStateDat;
			if (state != null)
			{
				if (state.MonitorState > MonitorStates.Disabled)
				{
					// Save time state cleared
					DateTime timeCleared = DateTime.Now;

					// Update state
					string message = "" + state.MonitorState + " alert manually cleared by " + userName +
						" at " + timeCleared.ToString();
					MonitorResult result;

					if (templateCfg.BaseCfg.Type ==
						TemplateTypes.TextLogMonitor)
					{
						// Casts here rely on a TextLogMonitor template having a StateDat state and
						// a TextLogMonitorTemplateCfg base configuration; either cast throws if
						// that does not hold.
						StateDat textLogState = (StateDat)state;
						TextLogMonitorTemplateCfg textLogTemplateCfg = 
							(TextLogMonitorTemplateCfg)templateCfg.BaseCfg;

						result = textLogState.ClearMonitorState(
							DateTime.Now, mask, fileName, message, this);

						// When mask and file name are equal the entry names a single file, e.g.
						// mask "app.log" with file "app.log" logs File: 'app.log' instead of both
						// fields.
						if (mask == fileName)
						{
							Status(Priority.Warning,
								String.Format("{0} ({1}) - File: '{2}': {3}",
								hostCfg.Host, templateCfg.Name, mask, message));
						}
						else
						{
							Status(Priority.Warning,
								String.Format("{0} ({1}) - Mask: '{2}'  File: '{3}'  {4}",
								hostCfg.Host, templateCfg.Name, mask, fileName, message));
						}
					}
					else
					{
						result = state.ClearMonitorState(
							timeCleared, mask, message, this);
						Status(Priority.Warning,
							String.Format("{0} ({1}) - Mask: '{2}': {3}", hostCfg.Host, templateCfg.Name, mask, message));
					}
					ServerManager.Lib.Ipc.Protocols.Smp.MonitorStateSubscriptions.Fire(
						new MonitorStateUpdateData(
						hostCfg.GetMonitorState(), templateCfg.Id, result.MonitorState, result.Message));
				}
			}
			else
			{
				ClearAlert(hostCfg, templateCfg);
			}
		}
		#endregion


		#region Execute Monitor
		/// <summary>
		/// The acknowledgement is sent once ExecuteMonitor returns; if it throws, no
		/// acknowledgement is sent from here.
		/// </summary>
		private void ExecuteMonitor()
		{
			HostCfg hostCfg = GetHostCfg();

			TemplateCfg templateCfg = GetTemplateCfg();

			Status(Priority.Info,
				"Queuing on demand request to execute monitor.  Host: " +
				hostCfg.Name + "  Template: " + templateCfg.Name + "  User: " + userName);
			Program.WindowsService.ExecuteMonitor(hostCfg, templateCfg);
			plp.Send(GetMemoryStream());
		}

		/// <summary>
		/// The request holds a count followed by that many host and template pairs. With exactly
		/// one pair a failure is rethrown to the caller; with more, e.g. three pairs where the
		/// second fails, the failure is logged, the third is still handed to the service and the
		/// acknowledgement is sent.
		/// </summary>
		private void ExecuteMonitors()
		{
			ushort numMonitors = br.ReadUInt16();

			for (ushort index = 0; index < numMonitors; index++)
			{
				HostCfg hostCfg = GetHostCfg();

				TemplateCfg templateCfg = GetTemplateCfg();

				Status(Priority.Info,
					"Queuing on demand request to execute monitor.  Host: " +
					hostCfg.Name + "  Template: " + templateCfg.Name + "  User: " + userName);
				try
				{
					Program.WindowsService.ExecuteMonitor(hostCfg, templateCfg);
				}
				catch (Exception e)
				{
					// If we're executing a single monitor then re-throw so the user knows the
					// error.  Otherwise, users execute all of them we log the error and continue.
					if (numMonitors == 1)
					{
						throw;
					}
					Status(Priority.Warning, e.Message);
				}
			}
			plp.Send(GetMemoryStream());
		}

		/// <summary>
		/// Rethrows only when the host has exactly one assigned template; otherwise each failing
		/// template is logged and the rest still run.
		/// </summary>
		private void ExecuteHostMonitors()
		{
			HostCfg hostCfg = GetHostCfg();

			Status(Priority.Warning,
				"Queuing on demand request to execute all host monitors.  Host: " +
				hostCfg.Name + "  User: " + userName);

			List<TemplateCfg> templates = hostCfg.GetAssignedTemplateTree();
			foreach (TemplateCfg templateCfg in templates)
			{
				try
				{
					Program.WindowsService.ExecuteMonitor(hostCfg, templateCfg);
				}
				catch (Exception e)
				{
					// If we're executing a single monitor then re-throw so the user knows the
					// error.  Otherwise, users execute all of them we log the error and continue.
					if (templates.Count == 1)
					{
						throw;
					}
					Status(Priority.Warning, e.Message);
				}
			}
			plp.Send(GetMemoryStream());
		}

		/// <summary>
		/// Rethrows only when the group holds exactly one host that has exactly one template; a
		/// single host with two templates logs failures and continues.
		/// </summary>
		private void ExecuteHostGroupMonitors()
		{
			HostGroupCfg groupCfg = GetHostGroupCfg();

			Status(Priority.Warning,
				"Queuing on demand request to execute all host group monitors.  Host Group: " +
				groupCfg.Name + "  User: " + userName);

			List<HostCfg> assignedHosts = groupCfg.GetAssignedHostTree();
			foreach (HostCfg hostCfg in assignedHosts)
			{
				List<TemplateCfg> templates = hostCfg.GetAssignedTemplateTree();
				foreach (TemplateCfg templateCfg in templates)
				{
					try
					{
						Program.WindowsService.ExecuteMonitor(
							hostCfg, templateCfg);
					}
					catch (Exception e)
					{
						// If we're executing a single monitor then re-throw so the user knows the
						// error.  Otherwise, users execute all of them we log the error and continue.
						if (assignedHosts.Count == 1 && templates.Count == 1)
						{
							throw;
						}
						Status(Priority.Warning, e.Message);
					}
				}
			}
			plp.Send(GetMemoryStream());
		}

		/// <summary>
		/// Rethrows only when the template is assigned to exactly one host.
		/// </summary>
		private void ExecuteTemplateMonitors()
		{
			TemplateCfg templateCfg = GetTemplateCfg();

			Status(Priority.Warning,
				"Queuing on demand request to execute all template monitors.  Template: " +
				templateCfg.Name + "  User: " + userName);

			List<HostCfg> assignedHosts = templateCfg.GetAssignedHostTree();
			foreach (HostCfg hostCfg in assignedHosts)
			{
				try
				{
					Program.WindowsService.ExecuteMonitor(hostCfg, templateCfg);
				}
				catch (Exception e)
				{
					// If we're executing a single monitor then re-throw so the user knows the
					// error.  Otherwise, users execute all of them we log the error and continue.
					if (assignedHosts.Count == 1)
					{
						throw;
					}
					Status(Priority.Warning, e.Message);
				}
			}
			plp.Send(GetMemoryStream());
		}

		/// <summary>
		/// Rethrows only when the group has one template and that template has one host;
		/// templates.Count and hosts.Count are checked for the current iteration.
		/// </summary>
		private void ExecuteTemplateGroupMonitors()
		{
			TemplateGroupCfg groupCfg = GetTemplateGroupCfg();

			Status(Priority.Warning,
				"Queuing on demand request to execute all template group monitors.  Template Group: " +
				groupCfg.Name + "  User: " + userName);

			List<TemplateCfg> assignedTemplates = groupCfg.GetAssignedTemplateTree();
			foreach (TemplateCfg templateCfg in assignedTemplates)
			{
				List<HostCfg> assignedHosts = templateCfg.GetAssignedHostTree();
				foreach (HostCfg hostCfg in assignedHosts)
				{
					try
					{
						Program.WindowsService.ExecuteMonitor(
							hostCfg, templateCfg);
					}
					catch (Exception e)
					{
						// If we're executing a single monitor then re-throw so the user knows the
						// error.  Otherwise, users execute all of them we log the error and continue.
						if (assignedHosts.Count == 1 && assignedTemplates.Count == 1)
						{
							throw;
						}
						Status(Priority.Warning, e.Message);
					}
				}
			}
			plp.Send(GetMemoryStream());
		}

		#endregion

		#region Execute Monitor (Verbose)
		/// <summary>
		/// Builds a fresh monitor whose UIMonitorObserver is this session and whose CommandId is
		/// this request's id, so its output goes to the requesting client. command and commandId
		/// are boxed into the array at queue time, so the worker uses this request's values even if
		/// the session handles another request meanwhile.
		/// </summary>
		private void ExecuteMonitorV()
		{
			HostCfg hostCfg = GetHostCfg();
			TemplateCfg templateCfg = GetTemplateCfg();

			BaseMonitor monitor = TemplateFactory.CreateMonitor(hostCfg, templateCfg, DateTime.Now, null);
			monitor.UIMonitorObserver = this;
			monitor.CommandId = commandId;

			List<BaseMonitor> monitors = new List<BaseMonitor>();
			monitors.Add(monitor);

			ThreadPool.QueueUserWorkItem(
				new WaitCallback(ExecuteMonitorsV), new object[]{monitors, command, commandId});
		}

		/// <summary>
		/// Reads a count and that many host and template pairs; all monitors go into one work item
		/// and run one after another on the same thread.
		/// </summary>
		private void ExecuteMonitorsV()
		{
			List <BaseMonitor> monitors = new List <BaseMonitor>();
			ushort numMonitors = br.ReadUInt16();

			for (ushort index = 0; index < numMonitors; index++)
			{
				HostCfg hostCfg = GetHostCfg();
				TemplateCfg templateCfg = GetTemplateCfg();

				BaseMonitor monitor = TemplateFactory.CreateMonitor(
					hostCfg, templateCfg, DateTime.Now, null);
				monitor.UIMonitorObserver = this;
				monitor.CommandId = commandId;

				monitors.Add(monitor);
			}

			ThreadPool.QueueUserWorkItem(
				new WaitCallback(ExecuteMonitorsV), new object[]{monitors, command, commandId});
		}

		/// <summary>
		/// One monitor per template assigned to the host, queued as a single work item.
		/// </summary>
		private void ExecuteHostMonitorsV()
		{
			HostCfg hostCfg = GetHostCfg();
			Status(Priority.Info,
				"Executing host monitors (verbose).  Host: " + hostCfg.Name + "  User: " + userName);
			List <BaseMonitor> monitors = new List <BaseMonitor>();

			foreach (TemplateCfg templateCfg in hostCfg.GetAssignedTemplateTree())
			{
				BaseMonitor monitor = TemplateFactory.CreateMonitor(
					hostCfg, templateCfg,
					DateTime.Now, null);
				monitor.UIMonitorObserver = this;
				monitor.CommandId = commandId;

				monitors.Add(monitor);
			}

			ThreadPool.QueueUserWorkItem(
				new WaitCallback(ExecuteMonitorsV), new object[]{monitors, command, commandId});
		}

		/// <summary>
		/// One monitor per host and template pair in the group's host tree.
		/// </summary>
		private void ExecuteHostGroupMonitorsV()
		{
			HostGroupCfg groupCfg = GetHostGroupCfg();
			Status(Priority.Info,
				"Executing host group monitors (verbose).  Host Group: " + groupCfg.Name + "  User: " + userName);
			List <BaseMonitor> monitors = new List <BaseMonitor>();

			foreach (HostCfg hostCfg in groupCfg.GetAssignedHostTree())
			{
				List<TemplateCfg> assignedTemplates = hostCfg.GetAssignedTemplateTree();
				foreach (TemplateCfg templateCfg in assignedTemplates)
				{
					BaseMonitor monitor = TemplateFactory.CreateMonitor(
						hostCfg, templateCfg,
						DateTime.Now, null);
					monitor.UIMonitorObserver = this;
					monitor.CommandId = commandId;

					monitors.Add(monitor);
				}
			}

			ThreadPool.QueueUserWorkItem(
				new WaitCallback(ExecuteMonitorsV), new object[]{monitors, command, commandId});
		}

		/// <summary>
		/// One monitor per host that the template is assigned to.
		/// </summary>
		private void ExecuteTemplateMonitorsV()
		{
			TemplateCfg templateCfg = GetTemplateCfg();
			Status(Priority.Info,
				"Executing template monitors (verbose).  Template: " + templateCfg.Name +
				"  User: " + userName);
			List <BaseMonitor> monitors = new List <BaseMonitor>();

			foreach (HostCfg hostCfg in templateCfg.GetAssignedHostTree())
			{
				BaseMonitor monitor = TemplateFactory.CreateMonitor(
					hostCfg, templateCfg,
					DateTime.Now, null);
				monitor.UIMonitorObserver = this;
				monitor.CommandId = commandId;

				monitors.Add(monitor);
			}

			ThreadPool.QueueUserWorkItem(
				new WaitCallback(ExecuteMonitorsV), new object[]{monitors, command, commandId});
		}

		/// <summary>
		/// One monitor per template in the group and each host that template is assigned to.
		/// </summary>
		private void ExecuteTemplateGroupMonitorsV()
		{
			TemplateGroupCfg groupCfg = GetTemplateGroupCfg();
			Status(Priority.Info,
				"Executing template group monitors (verbose).  Template Group: " + 
				groupCfg.Name + "  User: " + userName);
			List <BaseMonitor> monitors = new List <BaseMonitor>();

			foreach (TemplateCfg templateCfg in groupCfg.GetAssignedTemplateTree())
			{
				List<HostCfg> assignedHosts = templateCfg.GetAssignedHostTree();
				foreach (HostCfg hostCfg in assignedHosts)
				{
					BaseMonitor monitor = TemplateFactory.CreateMonitor(
						hostCfg, templateCfg,
						DateTime.Now, null);
					monitor.UIMonitorObserver = this;
					monitor.CommandId = commandId;

					monitors.Add(monitor);
				}
			}

			ThreadPool.QueueUserWorkItem(
				new WaitCallback(ExecuteMonitorsV), new object[]{monitors, command, commandId});
		}

		/// <summary>
		/// Thread-pool worker for verbose execution. The array must hold the monitor list, the
		/// command and the commandId in that order. Monitors run sequentially; each is entered in
		/// executingMonitors under the commandId while it executes and removed in finally even when
		/// it throws. After the last monitor a reply with the original command and commandId and no
		/// payload is sent; any exception, including cancellation, sends an error instead.
		/// </summary>
		private void ExecuteMonitorsV(
			object userData)
		{
			try
			{
				ushort command;
				// Starts at zero so SendError still has an id to report if unpacking fails before
				// the real commandId is read.
				ushort commandId = 0;
				try
				{
					object[] wrapper = (object[])userData;
					List <BaseMonitor> monitors = (List <BaseMonitor>)wrapper[0];
					command = (ushort)wrapper[1];
					commandId = (ushort)wrapper[2];

					foreach (BaseMonitor monitor in monitors)
					{
						// Monitors whose template does not support report execution are skipped
						// with a warning written through the monitor, and the remaining monitors
						// still run.
						if (!monitor.TemplateCfg.BaseCfg.SupportsReportExecution)
						{
							monitor.Status(Priority.Warning, "Monitor does not support manual execution.");
							continue;
						}

						Status(Priority.Info,
							"Executing monitor (verbose).  Host: " + monitor.HostCfg.Name + 
							"  Template: " + monitor.TemplateCfg.Name + "  User: " + userName);

						// executingMonitors is shared with other threads of this session, so every
						// add and remove is taken under its lock.
						lock(executingMonitors)
						{
							executingMonitors.Add(commandId, monitor);
						}

						try
						{
							monitor.Execute(false, true, false);
							// Cancellation is turned into an exception so the loop stops, the
							// remaining monitors are not run and the client receives an error
							// rather than the completion reply.
							if (monitor.Canceled)
							{
								throw new Exception(CANCELED_MSG);
							}
						}
						finally
						{
							lock(executingMonitors)
							{
								executingMonitors.Remove(commandId);
							}
						}
					}

					// The completion reply echoes the original command so the client knows which
					// verbose request finished.
					BinaryWriter dr = GetBinaryWriter(command, commandId);
					plp.Send((MemoryStream)dr.BaseStream);
				}
				catch (Exception e)
				{
					SendError(commandId, e);
				}
			}
			catch (Exception ex)
			{
				// Catches anything thrown while reporting the error, such as a failed send, so
				// nothing escapes the thread-pool thread unlogged.
				Logger.LogUnhandledException(ex);
			}
		}
		#endregion

		#region Subscribe and Unsubscribe state updates
		/// <summary>
		/// Registers this session for auto-config state broadcasts; UnSubscribeFromAutoConfigState
		/// removes the same registration.
		/// </summary>
		private void SubscribeToAutoConfigState()
		{
			AutoConfigStateSubscriptions.AddSubscription(this);
			Status(Priority.Debug,
				"Subscribed to AutoConfig state updates");
		}
		private void UnSubscribeFromAutoConfigState()
		{
			AutoConfigStateSubscriptions.RemoveSubscription(this);
			Status(Priority.Debug,
				"Unsubscribed from AutoConfig state updates");
		}
		#endregion
	}

	#endregion
}
