/*
 * Part of the SmpImpl IPC handler that answers client requests. It forwards SNMP traps, serializes
 * lists of DataTables, reports a file's size, lists Windows SSL certificates, flushes the syslog
 * and SNMP caches, runs data-provider jobs and browses performance counters. Handlers read their
 * arguments from the shared reader br, build a reply with GetBinaryWriter and send its
 * MemoryStream through plp. Data-provider commands parse their configuration on the calling
 * thread, then queue the slow work together with the command id. The SNMP trap subscription is
 * tied to snmpWatchers: the handler is attached once and detached only when no watchers remain.
 */
using Lextm.SharpSnmpLib;
using Renci.SshNet;
using Renci.SshNet.Sftp;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Data;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.PerformanceCounter;
using ServerManager.Lib.Monitors.WindowsSslCertExpiration;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Security;
using ServerManager.Lib.Snmp;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading;

namespace ServerManager.Service.Ipc
{
	/// <summary>
	/// http://stackoverflow.com/questions/2406703/do-i-need-to-lock-on-a-variable-before-i-check-for-null?lq=1
	/// </summary>
	public partial class SmpImpl : BaseSmp, IClientObserver
	{
		private List<EventLogWatcher> eventLogWatchers = new List<EventLogWatcher>();

		private List<uint> syslogWatchers = new List<uint>();
		/// <summary>
		/// Host ids whose traps are forwarded when the client has not subscribed to all traps;
		/// OnSnmpTrapReceived compares them with hostCfg.Id.
		/// </summary>
		private List<uint> snmpWatchers = new List<uint>();

		private Dictionary<ushort, BaseMonitor> executingMonitors =
			new Dictionary<ushort, BaseMonitor>();

		private Dictionary<ushort, ReportCfg> executingReports =
			new Dictionary<ushort, ReportCfg>();

		private Dictionary<ushort, AutoConfigCfg>
			executingAutoConfigurators = new Dictionary<ushort, AutoConfigCfg>();

		private void SubscribeToSnmpServer()
		{
			// The null check makes subscribing idempotent, so a second call does not attach the
			// handler twice and send each trap twice.
			if (onSnmpTrapReceived == null)
			{
				onSnmpTrapReceived += OnSnmpTrapReceived;
				SnmpServerHelper.ISnmpServer.OnSnmpTrapReceived += onSnmpTrapReceived;
			}
		}

		private void UnSubscribeFromSnmpServer()
		{
			// The handler is detached only after the last watcher is removed. Resetting the field
			// to null lets a later SubscribeToSnmpServer attach it again.
			if (snmpWatchers.Count == 0 && onSnmpTrapReceived != null)
			{
				SnmpServerHelper.ISnmpServer.OnSnmpTrapReceived -= onSnmpTrapReceived;
				onSnmpTrapReceived = null;
			}
		}

		private void OnSnmpTrapReceived(HostCfg hostCfg, ObjectIdentifier oid,
			IList<Variable> variables)
		{
			// The watcher list stays locked while it is scanned and the reply is written.
			lock (snmpWatchers)
			{
				// A client subscribed to all traps gets every trap from every host. Otherwise a
				// trap is sent only if its host id is in snmpWatchers.
				if (isSubscribedToSnmpTraps)
				{
					// Message layout: host id, a zero byte, the trap OID as numbers, the variable
					// count, then each variable's OID numbers followed by its raw data bytes.
					var bw = GetBinaryWriter((ushort) SmpCommands.SnmpTrapReceived, 0);
					bw.Write(hostCfg.Id);
					bw.Write((byte) 0);
					bw.WriteUInts(oid.ToNumerical());
					bw.Write(variables.Count);
					for (var i = 0; i < variables.Count; i++)
					{
						bw.WriteUInts(variables[i].Id.ToNumerical());
						bw.WriteBytes(variables[i].Data.ToBytes());
					}

					plp.Send((MemoryStream) bw.BaseStream);
				}
				else
				{
					foreach (var id in snmpWatchers)
					{
						if (id == hostCfg.Id)
						{
							var bw = GetBinaryWriter((ushort) SmpCommands.SnmpTrapReceived, 0);
							bw.Write(id);
							bw.Write((byte) 0);
							bw.WriteUInts(oid.ToNumerical());
							bw.Write(variables.Count);
							for (var i = 0; i < variables.Count; i++)
							{
								bw.WriteUInts(variables[i].Id.ToNumerical());
								bw.WriteBytes(variables[i].Data.ToBytes());
							}

							plp.Send((MemoryStream) bw.BaseStream);
							// Stops after the first match, so a host id listed twice still yields
							// one message per trap.
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes the table count, then for each table its name, column count, each column name
		/// with a type code, the row count and the row values in column order. Type codes are 0 for
		/// int, 1 for string and 2 for DateTime.
		/// </summary>
		private void SerializeOut(List<DataTable> dts, ushort command,
			ushort commandId)
		{
			var bw = GetBinaryWriter(command, commandId);
			bw.Write((ushort) dts.Count);
			foreach (var dt in dts)
			{
				bw.Write(dt.TableName);
				bw.Write((ushort) dt.Columns.Count);
				foreach (DataColumn dc in dt.Columns)
				{
					bw.Write(dc.ColumnName);
					if (dc.DataType == typeof(int))
					{
						bw.Write((byte) 0);
					}
					else if (dc.DataType == typeof(string))
					{
						bw.Write((byte) 1);
					}
					else if (dc.DataType == typeof(DateTime))
					{
						bw.Write((byte) 2);
					}
					else
					{
						// Nothing has been sent yet because plp.Send runs only at the end, so an
						// unsupported column aborts the whole reply.
						throw new NotSupportedException($"Unsupported column type {dc.DataType}.");
					}
				}

				bw.Write((ushort) dt.Rows.Count);
				foreach (DataRow dr in dt.Rows)
				{
					// The DBBase getters read by position, so i follows the column index across
					// each row.
					var i = 0;
					foreach (DataColumn dc in dt.Columns)
					{
						if (dc.DataType == typeof(int))
						{
							bw.Write(DBBase.GetInt(dr, i));
						}
						else if (dc.DataType == typeof(string))
						{
							bw.Write(DBBase.GetString(dr, i));
						}
						else if (dc.DataType == typeof(DateTime))
						{
							// DateTime values go out as their Ticks count, a 64-bit integer.
							bw.Write(DBBase.GetDateTime(dr, i).Ticks);
						}
						else
						{
							throw new NotSupportedException($"Unsupported column type {dc.DataType}.");
						}

						i++;
					}
				}
			}

			plp.Send((MemoryStream) bw.BaseStream);
		}

		private void GetFileSize()
		{
			// Files are reached over SFTP when the host enables it, otherwise through local or UNC
			// paths while impersonating the host's account.
			var hostCfg = GetHostCfg();
			var mask = br.ReadString();
			SftpClient sftpClient = null;
			Impersonation impersonation = null;
			try
			{
				if (hostCfg.SftpClientCfg.Enabled)
				{
					sftpClient = hostCfg.CreateSftpClient();
				}
				else
				{
					impersonation = new Impersonation(hostCfg);
				}

				var mcFile = new MaskCfg(IpcServer.Dats, mask);
				foreach (var file in hostCfg.SftpClientCfg.Enabled
					? mcFile.GetMatchingFiles(sftpClient, false)
					: mcFile.GetMatchingFiles(hostCfg, false))
				{
					ulong length;
					if (hostCfg.SftpClientCfg.Enabled)
					{
						SftpFile sftpFile;
						try
						{
							sftpFile = sftpClient.Get(file);
						}
						catch (Exception e)
						{
							// Rethrows with the file name appended so the client can see which
							// matched file failed.
							throw new Exception($"{e.Message}.  File: {file}");
						}

						length = (ulong) sftpFile.Length;
					}
					else
					{
						var fi = new FileInfo(file);
						if (!fi.Exists)
						{
							throw new Exception($"File not found.  File: {file}");
						}

						length = (ulong) fi.Length;
					}

					var bw = GetBinaryWriter();
					bw.Write(length);
					plp.Send((MemoryStream) bw.BaseStream);
					// Only the first matching file is reported; the loop ends as soon as its
					// length is sent.
					return;
				}

				// Reached only when the mask matches no file.
				throw new Exception($"File not found.  Mask: {mask}");
			}
			finally
			{
				// Runs on success and on every exception, so the impersonation is undone and the
				// SFTP session disconnected either way.
				if (impersonation != null)
				{
					impersonation.Dispose();
				}

				// ReSharper disable once UseNullPropagationWhenPossible
				if (sftpClient != null)
				{
					sftpClient.Disconnect();
				}
			}
		}

		private void GetWindowsSslCertificates()
		{
			var certs = WindowsSslCertificateHelper.GetCertificates(GetHostCfg());
			var bw = GetBinaryWriter();
			// Reply: certificate count, then each certificate's raw bytes and friendly name.
			bw.Write(certs.Length);
			foreach (var cert in certs)
			{
				bw.WriteBytes(cert.RawData);
				bw.WriteString(cert.FriendlyName);
			}

			plp.Send((MemoryStream) bw.BaseStream);
		}

		private void FlushSyslogCache()
		{
			Program.WindowsService.UdpSyslogServer.FlushCache();
		}

		private void FlushSnmpCache()
		{
			Program.WindowsService.SnmpServer.FlushCache();
		}

		private void InitializeDataProvider()
		{
			// The configuration is read from br here, on the request thread, because the worker
			// runs later. The current commandId is copied into the argument array so the worker
			// reports under this request's id.
			var dataProviderCfg = new DataProviderCfg(IpcServer.Dats, br);
			ThreadPool.QueueUserWorkItem(InitializeDataProvider,
				new object[] {dataProviderCfg, commandId});
		}

		private void InitializeDataProvider(object userData)
		{
			try
			{
				// Starts at 0, so a failure before the id is unpacked is reported with id 0.
				ushort commandId = 0;
				try
				{
					var args = (object[]) userData;
					var dataProviderCfg = (DataProviderCfg) args[0];
					commandId = (ushort) args[1];
					dataProviderCfg.Initialize(commandId, this);
					plp.Send(GetMemoryStream(DataProvidersConstants.INITIALIZE_DATA_PROVIDER,
						commandId));
				}
				catch (Exception ex)
				{
					SendError(commandId, ex);
				}
			}
			catch (Exception e)
			{
				// Catches failures of SendError itself, which would otherwise escape on a
				// thread-pool thread, and logs them.
				Logger.LogUnhandledException(e);
			}
		}

		private void TestDataProvider()
		{
			// Same pattern as InitializeDataProvider: parse now, test on the thread pool, then
			// send either an acknowledgement or an error under the captured id.
			var dataProviderCfg = new DataProviderCfg(IpcServer.Dats, br);
			ThreadPool.QueueUserWorkItem(TestDataProvider,
				new object[] {dataProviderCfg, commandId});
		}

		private void TestDataProvider(object userData)
		{
			try
			{
				ushort commandId = 0;
				try
				{
					var args = (object[]) userData;
					var dataProviderCfg = (DataProviderCfg) args[0];
					commandId = (ushort) args[1];
					dataProviderCfg.Test(commandId, this);
					plp.Send(GetMemoryStream(DataProvidersConstants.TEST_DATA_PROVIDER, commandId));
				}
				catch (Exception ex)
				{
					SendError(commandId, ex);
				}
			}
			catch (Exception e)
			{
				Logger.LogUnhandledException(e);
			}
		}

		private void ConvertDataProviderTables()
		{
			// Same queued pattern. Completion is acknowledged with the INITIALIZE_DATA_PROVIDER
			// code.
			var dataProviderCfg = new DataProviderCfg(IpcServer.Dats, br);
			ThreadPool.QueueUserWorkItem(ConvertDataProviderTables,
				new object[] {dataProviderCfg, commandId});
		}

		private void ConvertDataProviderTables(object userData)
		{
			try
			{
				ushort commandId = 0;
				try
				{
					var args = (object[]) userData;
					var dataProviderCfg = (DataProviderCfg) args[0];
					commandId = (ushort) args[1];
					dataProviderCfg.ConvertTables(commandId, this);
					plp.Send(GetMemoryStream(DataProvidersConstants.INITIALIZE_DATA_PROVIDER,
						commandId));
				}
				catch (Exception ex)
				{
					SendError(commandId, ex);
				}
			}
			catch (Exception e)
			{
				Logger.LogUnhandledException(e);
			}
		}

		private void GetPerformanceMonitorCategories()
		{
			var hostCfg = GetHostCfg();
			// Category names are read on the host's machine under its account and returned sorted
			// alphabetically.
			using (new Impersonation(hostCfg))
			{
				var values = PerformanceCounterCategory.GetCategories(PerformanceCounterHelper.MachineName(hostCfg))
					.OrderBy(i => i.CategoryName).Select(i => i.CategoryName);
				var bw = GetBinaryWriter(command, commandId);
				bw.WriteStrings(values.ToArray());
				plp.Send((MemoryStream) bw.BaseStream);
			}
		}

		private void GetPerformanceMonitorInstances()
		{
			var hostCfg = GetHostCfg();
			var category = br.ReadString();
			using (new Impersonation(hostCfg))
			{
				// Lists the category's instance names, sorted, for the host's machine.
				var pc = new PerformanceCounterCategory(category, PerformanceCounterHelper.MachineName(hostCfg));
				var values = pc.GetInstanceNames().OrderBy(i => i);
				var bw = GetBinaryWriter(command, commandId);
				bw.WriteStrings(values.ToArray());
				plp.Send((MemoryStream) bw.BaseStream);
			}
		}

		private void GetPerformanceMonitorCounters()
		{
			var hostCfg = GetHostCfg();
			var category = br.ReadString();
			var instance = br.ReadString();
			using (new Impersonation(hostCfg))
			{
				var pc = new PerformanceCounterCategory(category, PerformanceCounterHelper.MachineName(hostCfg));
				// Returns the names of the counters for the given instance, sorted by name.
				var values = pc.GetCounters(instance).OrderBy(i => i.CounterName)
					.Select(i => i.CounterName);
				var bw = GetBinaryWriter(command, commandId);
				bw.WriteStrings(values.ToArray());
				plp.Send((MemoryStream) bw.BaseStream);
			}
		}

		private void GetPerformanceMonitorCounterValue()
		{
			var hostCfg = GetHostCfg();
			// Arguments are read in the order category, counter, instance; the helper receives the
			// host configuration rather than an impersonation opened here.
			var category = br.ReadString();
			var counter = br.ReadString();
			var instance = br.ReadString();
			var value =
				PerformanceCounterHelper.Get(hostCfg, category, counter, instance, true);
			var bw = GetBinaryWriter(command, commandId);
			bw.Write(value);
			plp.Send((MemoryStream) bw.BaseStream);
		}
	}
}
