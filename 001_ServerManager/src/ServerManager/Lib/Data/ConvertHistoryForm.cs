/*
 * Moves stored history and log-repository data from one configured data provider to another, then
 * hands the source's role to the target. The dialog fills both combo boxes with the same
 * MyListItem wrappers and records the chosen source and target. On OK it opens a
 * GenericObserverForm with itself as the background task. RunAsync starts Run on a new thread; Run
 * picks a conversion by the target's role, reports through owner, and ends with owner.OnComplete
 * or owner.OnError. Every conversion loop polls the cancel flag set by Cancel, and the provider
 * list is saved only after the conversion methods return.
 */
namespace ServerManager.Lib.Data
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.IO;
	using System.Threading;
	using System.Windows.Forms;
	using ServerManager.Lib.AutoConfigs;
	using ServerManager.Lib.Dat;
	using ServerManager.Lib.Forms;
	using ServerManager.Lib.History;
	using ServerManager.Lib.Hosts;
	using ServerManager.Lib.Logging;
	using ServerManager.Lib.LogRepository;
	using ServerManager.Lib.Logs.EventLogs.Entries;
	using ServerManager.Lib.Logs.Syslogs.Entries;
	using ServerManager.Lib.Logs.TextLogs.Entries;
	using ServerManager.Lib.Monitors;
	using ServerManager.Lib.Properties;
	using ServerManager.Lib.Reports;
	using ServerManager.Lib.Templates;

	public class ConvertHistoryForm : CBForm, IGenericBackgroundStatus, IStatus
	{
		/// <summary>
		/// Wraps a DataProviderCfg so the combo boxes show its name, type and role; ToString
		/// supplies that text.
		/// </summary>
		public class MyListItem
		{
			public DataProviderCfg Cfg;
			public MyListItem(DataProviderCfg cfg)
			{
				Cfg = cfg;
			}

			public override string ToString()
			{
				return string.Format("Name: {0}  Type: {1}  Role: {2}", new object[]
				{
					Cfg.Name,
					Cfg.Type,
					Cfg.Role
				});
			}
		}

		private Dats dats;
		private DataProviderCfg src;
		private DataProviderCfg dest;
		/// <summary>
		/// Provider list edited and saved by Run, then assigned back to dats.DataProvidersDat.
		/// </summary>
		private DataProvidersDat dataProvidersDat;

		/// <summary>
		/// Set by Cancel and polled by the worker thread; also passed by ref to CommitSession.
		/// </summary>
		private bool cancel;
		private GenericObserverForm owner;
		private Thread t;

		private const string CANCELED = "Canceled";
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label lblTarget;
		private System.Windows.Forms.Label lblSrc;
		private System.Windows.Forms.Button btnOK;
		private ServerManager.Lib.Forms.TitleCtrl hdr;
		private ServerManager.Lib.Forms.LineControl lineControl3;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ComboBox cbxSource;
		private System.Windows.Forms.ComboBox cbxTarget;
		private System.Windows.Forms.Label lblSrcConnectionString;
		private System.Windows.Forms.Label lblTargetConnectionString;

		public ConvertHistoryForm(Dats dats)
		{
			this.dats = dats;

			InitializeComponent();

			dataProvidersDat = new DataProvidersDat(dats.DataProvidersDat);

			foreach (DataProviderCfg cfg in dataProvidersDat.Items)
			{
				// Each MyListItem is shared by both combo boxes, so choosing the same entry in
				// both makes src and dest the same reference, which btnConvert_Click rejects.
				MyListItem item = new MyListItem(cfg);
				cbxSource.Items.Add(item);
				cbxTarget.Items.Add(item);
			}
		}

		private void cbxSource_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				MyListItem item = cbxSource.SelectedItem as MyListItem;

				if (item != null)
				{
					src = item.Cfg;
					lblSrcConnectionString.Text = item.Cfg.BaseCfg.ConnectionString;
				}
				else
				{
					src = null;
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void cbxTarget_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				MyListItem item = cbxTarget.SelectedItem as MyListItem;

				if (item != null)
				{
					dest = item.Cfg;
					lblTargetConnectionString.Text = item.Cfg.BaseCfg.ConnectionString;
				}
				else
				{
					item = null;
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void btnConvert_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Reset so a previous cancel does not stop this run.
				cancel = false;

				if (src == null)
				{
					throw new Exception("Please select the source data provider.");
				}
				if (dest == null)
				{
					throw new Exception("Please select the target data provider.");
				}
				if (src == dest)
				{
					throw new Exception("The target must be different than the source.");
				}

				// This form is passed as the IGenericBackgroundStatus task; an OK result closes
				// this dialog as well.
				GenericObserverForm frm = new GenericObserverForm(this);
				frm.Icon = Resources.service_logon_as_alpha;
				frm.Text = "Converting Data...";

				if (DialogResult.OK == frm.ShowDialog())
				{
					this.Close();
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void Form_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			ServerManager.Lib.Forms.CBHelpNavigator.Show(45);
		}

		#region Background Threading Logic
		public bool Canceled
		{
			get
			{
				return cancel;
			}
		}

		/// <summary>
		/// Stores owner before starting the thread, because Run reports through it from its first
		/// line.
		/// </summary>
		public void RunAsync(GenericObserverForm owner)
		{
			this.owner = owner;
			t = new Thread(new ThreadStart(Run));
			t.Start();
		}

		/// <summary>
		/// Runs on the thread started by RunAsync. Example: a LogRepository source and an Undefined
		/// target make the target LogRepository, and ConvertLogRepository copies the event, syslog
		/// and text data. The source then becomes Undefined, both entries are saved, and
		/// owner.OnComplete runs. Any exception, including a cancel, ends in owner.OnError.
		/// </summary>
		private void Run()
		{
			try
			{
				owner.Status(Priority.Info, string.Format("Initializing '{0}' for the '{1}' role...", new object[]
				{
					dest.Name,
					dest.Role
				}));

				int errorCount = 0;

				// Only these three source roles are copied onto the target; for any other source
				// role the target keeps its own role, which alone selects the conversion below.
				switch (src.Role)
				{
					case DataProviderRoles.History:
					case DataProviderRoles.LogRepository:
					case DataProviderRoles.AuxilaryLogRepository:

						owner.Status(Priority.Info, string.Format("Setting destination role to '{0}...", new object[] { src.Role }));
						dest.Role = src.Role;
						break;
				}

				// ArchiveLogRepository is handled here only when the target already has that role,
				// since the switch above never assigns it.
				switch (dest.Role)
				{
					case DataProviderRoles.History:
						ConvertHistory(ref errorCount);
						break;

					case DataProviderRoles.LogRepository:
					case DataProviderRoles.ArchiveLogRepository:
					case DataProviderRoles.AuxilaryLogRepository:
						ConvertLogRepository(ref errorCount);
						break;

					case DataProviderRoles.ActionOutput:
						throw new Exception("'Action Output' roles cannot be converted.");
					case DataProviderRoles.Undefined:
						throw new Exception("'Undefined' roles cannot be converted.");
					default:
						throw new NotImplementedException();
				}

				// A cancel seen by ConvertHistory only stops its loops without throwing, so it is
				// turned into an exception here, before the source role is changed or anything is
				// saved.
				if (cancel)
				{
					throw new Exception(CANCELED);
				}

				// Only History, LogRepository, ArchiveLogRepository and AuxilaryLogRepository sources
				// are set to Undefined and saved here, together with the target's new role. For other roles
				// nothing is written to dataProvidersDat in this method.
				switch (src.Role)
				{
					case DataProviderRoles.History:
					case DataProviderRoles.LogRepository:
					case DataProviderRoles.ArchiveLogRepository:
					case DataProviderRoles.AuxilaryLogRepository:
						owner.Status(Priority.Info, string.Format("Setting source role to '{0}'...", new object[] { DataProviderRoles.Undefined }));
						src.Role = DataProviderRoles.Undefined;
						dataProvidersDat.SetItem(src, false);
						dataProvidersDat.SetItem(dest, false);
						dataProvidersDat.Save();
						dats.DataProvidersDat = dataProvidersDat;
						break;
				}

				// Errors counted by ConvertHistory are raised only after the roles were saved, so
				// the role change stands even when some items failed.
				if (errorCount > 0)
				{
					throw new Exception("Conversion completed with errors.");
				}

				// Checked again because Cancel may have been called while the roles were being
				// saved.
				if (cancel)
				{
					throw new Exception(CANCELED);
				}

				owner.OnComplete();
			}
			catch (Exception ex)
			{
				owner.OnError(ex);
			}
		}

		/// <summary>
		/// Only sets the flag; the worker stops at its next check, and data already moved stays
		/// moved.
		/// </summary>
		public void Cancel()
		{
			cancel = true;
		}
		#endregion

		/// <summary>
		/// Moves history for each host and template pair, then each auto config, then each report.
		/// For each item it reads the source history and imports it into the target. It clears the
		/// source only after the import returns, and an item with no records is left untouched. A
		/// failure adds to errorCount and is logged, and the loop goes on with the next item. A
		/// cancel leaves the loops without an exception, so Run checks the flag afterwards.
		/// </summary>
		private void ConvertHistory(ref int errorCount)
		{
			foreach (HostCfg hostCfg in dats.HostsDat.Items)
			{
				if (cancel)
				{
					break;
				}

				foreach (TemplateCfg templateCfg in dats.TemplatesDat.Items)
				{
					if (cancel)
					{
						break;
					}

					// Example: 3 hosts and 4 templates give 12 containers, each queried
					// separately.
					HostTemplateContainer container = new HostTemplateContainer(hostCfg, templateCfg);

					try
					{
						owner.Status(Priority.Info, string.Format("Querying history for '{0}'...", new object[] { container.ToString() }));
						IHistory srcHistory = HistoryFactory.Create(src, container, this);
						List<BaseResult> results = srcHistory.GetHistory();

						if ((results != null) && (results.Count > 0))
						{
							owner.Status(Priority.Info, string.Format("Importing '{0}' records...", new object[] { results.Count }));
							HistoryFactory.Create(dest, container, this).Import(results);

							owner.Status(Priority.Info, string.Format("Deleting the source records...", new object[] { results.Count }));
							srcHistory.Clear();
						}
					}
					catch (Exception ex)
					{
						++errorCount;
						owner.Status(Priority.Error, ex.Message);
					}
				}
			}

			foreach (AutoConfigCfg autoConfigCfg in dats.AutoConfigsDat.Items)
			{
				if (cancel)
				{
					break;
				}

				try
				{
					owner.Status(Priority.Info, string.Format("Querying history for '{0}'...", new object[] { autoConfigCfg.ToString() }));
					IHistory srcHistory = HistoryFactory.Create(src, autoConfigCfg, this);
					List<BaseResult> results = srcHistory.GetHistory();

					if ((results != null) && (results.Count > 0))
					{
						owner.Status(Priority.Info, string.Format("Importing '{0}' records...", new object[] { results.Count }));
						HistoryFactory.Create(dest, autoConfigCfg, this).Import(results);

						owner.Status(Priority.Info, string.Format("Deleting the source records...", new object[] { results.Count }));
						srcHistory.Clear();
					}
				}
				catch (Exception ex)
				{
					++errorCount;
					owner.Status(Priority.Error, ex.Message);
				}
			}

			foreach (ReportCfg reportCfg in dats.ReportsDat.Items)
			{
				// Return here has the same effect as break in the earlier loops, as this loop is
				// last.
				if (cancel)
				{
					return;
				}

				try
				{
					owner.Status(Priority.Info, string.Format("Querying history for '{0}'...", new object[] { reportCfg.ToString() }));
					IHistory srcHistory = HistoryFactory.Create(src, reportCfg, this);
					List<BaseResult> results = srcHistory.GetHistory();

					if ((results != null) && (results.Count > 0))
					{
						owner.Status(Priority.Info, string.Format("Importing '{0}' records...", new object[] { results.Count }));
						HistoryFactory.Create(dest, reportCfg, this).Import(results);

						owner.Status(Priority.Info, string.Format("Deleting the source records...", new object[] { results.Count }));
						srcHistory.Clear();
					}
				}
				catch (Exception ex)
				{
					++errorCount;
					owner.Status(Priority.Error, ex.Message);
				}
			}
		}

		/// <summary>
		/// Runs the three kinds in turn. Unlike ConvertHistory, a failure in any of them is
		/// rethrown, so the remaining logs and kinds are skipped and Run reports the error.
		/// </summary>
		private void ConvertLogRepository(ref int errorCount)
		{
			ConvertEventLogs(ref errorCount);
			ConvertSyslogs(ref errorCount);
			ConvertTextLogs(ref errorCount);
		}

		/// <summary>
		/// The source map pairs each host key with its event log names; each log is copied entry by
		/// entry into a fresh target log, and the source log is then deleted.
		/// </summary>
		private void ConvertEventLogs(ref int errorCount)
		{
			Dictionary<string, List<string>> map = RepositoryFactory.Create(src).GetEventLogs();

			foreach (KeyValuePair<string, List<string>> kvp1 in map)
			{
				if (cancel)
				{
					throw new Exception(CANCELED);
				}

				foreach (string logName in kvp1.Value)
				{
					if (cancel)
					{
						throw new Exception(CANCELED);
					}

					IRepositoryEventLog dstLog = null;

					try
					{
						owner.Status(Priority.Info, string.Format("Converting...  Host: {0}  Log: {1}", new object[] { kvp1.Key, logName }));

						IRepositoryEventLog srcLog = EventLogRepositoryFactory.Create(kvp1.Key, logName, src);
						srcLog.Open();

						int rowCount = 0;
						int tempCount = 0;
						CBEventLogEntry entry = srcLog.GetNext();

						while (entry != null)
						{
							if (cancel)
							{
								throw new Exception(CANCELED);
							}

							++rowCount;
							++tempCount;

							// The target log is deleted and recreated only once the first source
							// entry is read, so an empty source log leaves the target as it was;
							// the source is still deleted below.
							if (dstLog == null)
							{
								EventLogRepositoryFactory.Create(kvp1.Key, logName, dest).Delete();
								dstLog = EventLogRepositoryFactory.Create(kvp1.Key, logName, dest);
								dstLog.StartSession();
							}

							dstLog.WriteToSession(entry);

							// Progress every 1000 entries: with 2500 entries, reports show 1000
							// and 2000, then the final count 2500.
							if (tempCount == 1000)
							{
								owner.Status(Priority.Info, string.Format("Converting...  Entries: {0}", new object[] { rowCount }));
								tempCount = 0;
							}

							entry = srcLog.GetNext();
						}

						if (dstLog != null)
						{
							// Passes the cancel field itself by reference rather than its current
							// value.
							dstLog.CommitSession(ref cancel);
							dstLog = null;
							owner.Status(Priority.Info, string.Format("Converted '{0}' entries.", new object[] { rowCount }));
						}

						owner.Status(Priority.Info, string.Format("Deleting source log entries...", new object[] { }));
						// Reached only after the commit returns, so the source is deleted only
						// once its entries went through the target session.
						srcLog.Delete();
						srcLog = null;

						owner.Status(Priority.Info, string.Format("Removed data from source Log Repository.", new object[] { }));
					}
					catch (Exception)
					{
						// Closes a started target session before rethrowing, including on a cancel
						// thrown inside the loop.
						if (dstLog != null)
						{
							dstLog.CloseSession();
						}

						throw;
					}
				}
			}
		}

		/// <summary>
		/// Same copy pattern as ConvertEventLogs, with one syslog per entry of the source's syslog
		/// list and no log name.
		/// </summary>
		private void ConvertSyslogs(ref int errorCount)
		{
			List<string> syslogs = RepositoryFactory.Create(src).GetSyslogs();

			foreach (string ip in syslogs)
			{
				if (cancel)
				{
					throw new Exception(CANCELED);
				}

				IRepositorySyslog dstSyslog = null;

				try
				{
					owner.Status(Priority.Info, string.Format("Converting...  Host: {0}  Log: Syslog", new object[] { ip }));

					IRepositorySyslog srcSyslog = SyslogRepositoryFactory.Create(ip, src);
					srcSyslog.Open();

					int rowCount = 0;
					int tempCount = 0;
					SyslogEntry entry = srcSyslog.GetNext();

					while (entry != null)
					{
						if (cancel)
						{
							throw new Exception(CANCELED);
						}

						++rowCount;
						++tempCount;

						if (dstSyslog == null)
						{
							// As with event logs, the target syslog is reset only when the source
							// has at least one entry.
							SyslogRepositoryFactory.Create(ip, dest).Delete();
							dstSyslog = SyslogRepositoryFactory.Create(ip, dest);
							dstSyslog.StartSession();
						}

						dstSyslog.WriteToSession(entry);

						if (tempCount == 1000)
						{
							owner.Status(Priority.Info, string.Format("Converting...  Entries: {0}", new object[] { rowCount }));
							tempCount = 0;
						}

						entry = srcSyslog.GetNext();
					}

					if (dstSyslog != null)
					{
						dstSyslog.CommitSession(ref cancel);
						dstSyslog = null;
						owner.Status(Priority.Info, string.Format("Converted '{0}' entries.", new object[] { rowCount }));
					}

					owner.Status(Priority.Info, string.Format("Deleting source log entries...", new object[] { }));
					srcSyslog.Delete();
					srcSyslog = null;

					owner.Status(Priority.Info, string.Format("Removed data from source Log Repository.", new object[] { }));
				}
				catch (Exception)
				{
					if (dstSyslog != null)
					{
						dstSyslog.CloseSession();
					}

					throw;
				}
			}
		}

		/// <summary>
		/// Same copy pattern as ConvertEventLogs, using the host-to-text-log-name map.
		/// </summary>
		private void ConvertTextLogs(ref int errorCount)
		{
			Dictionary<string, List<string>> map = RepositoryFactory.Create(src).GetTextLogs();

			foreach (KeyValuePair<string, List<string>> kvp1 in map)
			{
				if (cancel)
				{
					throw new Exception(CANCELED);
				}

				foreach (string logName in kvp1.Value)
				{
					if (cancel)
					{
						throw new Exception(CANCELED);
					}

					IRepositoryTextLog dstLog = null;

					try
					{
						owner.Status(Priority.Info, string.Format("Converting...  Host: {0}  Log: {1}", new object[] { kvp1.Key, logName }));

						IRepositoryTextLog srcLog = TextLogRepositoryFactory.Create(kvp1.Key, logName, src);
						srcLog.Open();

						int rowCount = 0;
						int tempCount = 0;
						TextLogEntry entry = srcLog.GetNext();

						while (entry != null)
						{
							if (cancel)
							{
								throw new Exception(CANCELED);
							}

							++rowCount;
							++tempCount;

							if (dstLog == null)
							{
								TextLogRepositoryFactory.Create(kvp1.Key, logName, dest).Delete();
								dstLog = TextLogRepositoryFactory.Create(kvp1.Key, logName, dest);
								dstLog.StartSession();
							}

							dstLog.WriteToSession(entry);

							if (tempCount == 1000)
							{
								owner.Status(Priority.Info, string.Format("Converting...  Entries: {0}", new object[] { rowCount }));
								tempCount = 0;
							}

							entry = srcLog.GetNext();
						}

						if (dstLog != null)
						{
							dstLog.CommitSession(ref cancel);
							dstLog = null;
							owner.Status(Priority.Info, string.Format("Converted '{0}' entries.", new object[] { rowCount }));
						}

						owner.Status(Priority.Info, string.Format("Deleting source log entries...", new object[] { }));
						srcLog.Delete();
						srcLog = null;

						owner.Status(Priority.Info, string.Format("Removed data from source Log Repository.", new object[] { }));
					}
					catch (Exception)
					{
						if (dstLog != null)
						{
							dstLog.CloseSession();
						}

						throw;
					}
				}
			}
		}

		/// <summary>
		/// Empty; RequestSent, RequestError and Status forward to owner, so they are usable only
		/// after RunAsync has set it.
		/// </summary>
		public void RequestInitialize()
		{
		}

		public void RequestSent(string message)
		{
			owner.Status(Priority.Info, message);
		}

		public void RequestError(string message)
		{
			owner.Status(Priority.Error, message);
		}

		public void Status(Priority pri, string msg)
		{
			owner.Status(pri, msg);
		}

		#region Windows Form Designer generated code
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer layout; OK is wired to btnConvert_Click, and Cancel closes the dialog through
		/// its DialogResult and the form's CancelButton.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConvertHistoryForm));
			this.lblTarget = new System.Windows.Forms.Label();
			this.lblSrc = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cbxSource = new System.Windows.Forms.ComboBox();
			this.cbxTarget = new System.Windows.Forms.ComboBox();
			this.lblSrcConnectionString = new System.Windows.Forms.Label();
			this.lblTargetConnectionString = new System.Windows.Forms.Label();
			this.lineControl3 = new ServerManager.Lib.Forms.LineControl();
			this.hdr = new ServerManager.Lib.Forms.TitleCtrl();
			this.SuspendLayout();
			// 
			// lblTarget
			// 
			this.lblTarget.AutoSize = true;
			this.lblTarget.Location = new System.Drawing.Point(16, 160);
			this.lblTarget.Name = "lblTarget";
			this.lblTarget.Size = new System.Drawing.Size(106, 13);
			this.lblTarget.TabIndex = 3;
			this.lblTarget.Text = "&Target data provider:";
			// 
			// lblSrc
			// 
			this.lblSrc.AutoSize = true;
			this.lblSrc.Location = new System.Drawing.Point(16, 88);
			this.lblSrc.Name = "lblSrc";
			this.lblSrc.Size = new System.Drawing.Size(109, 13);
			this.lblSrc.TabIndex = 0;
			this.lblSrc.Text = "&Source data provider:";
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(456, 424);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 6;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnConvert_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(544, 424);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 8;
			this.btnCancel.Text = "Cancel";
			// 
			// cbxSource
			// 
			this.cbxSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxSource.FormattingEnabled = true;
			this.cbxSource.Location = new System.Drawing.Point(16, 104);
			this.cbxSource.Name = "cbxSource";
			this.cbxSource.Size = new System.Drawing.Size(600, 21);
			this.cbxSource.TabIndex = 1;
			this.cbxSource.SelectedIndexChanged += new System.EventHandler(this.cbxSource_SelectedIndexChanged);
			// 
			// cbxTarget
			// 
			this.cbxTarget.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxTarget.FormattingEnabled = true;
			this.cbxTarget.Location = new System.Drawing.Point(16, 176);
			this.cbxTarget.Name = "cbxTarget";
			this.cbxTarget.Size = new System.Drawing.Size(600, 21);
			this.cbxTarget.TabIndex = 4;
			this.cbxTarget.SelectedIndexChanged += new System.EventHandler(this.cbxTarget_SelectedIndexChanged);
			// 
			// lblSrcConnectionString
			// 
			this.lblSrcConnectionString.AutoEllipsis = true;
			this.lblSrcConnectionString.Location = new System.Drawing.Point(16, 128);
			this.lblSrcConnectionString.Name = "lblSrcConnectionString";
			this.lblSrcConnectionString.Size = new System.Drawing.Size(600, 13);
			this.lblSrcConnectionString.TabIndex = 2;
			// 
			// lblTargetConnectionString
			// 
			this.lblTargetConnectionString.AutoEllipsis = true;
			this.lblTargetConnectionString.Location = new System.Drawing.Point(16, 200);
			this.lblTargetConnectionString.Name = "lblTargetConnectionString";
			this.lblTargetConnectionString.Size = new System.Drawing.Size(600, 13);
			this.lblTargetConnectionString.TabIndex = 5;
			// 
			// lineControl3
			// 
			this.lineControl3.Location = new System.Drawing.Point(8, 416);
			this.lineControl3.Name = "lineControl3";
			this.lineControl3.Size = new System.Drawing.Size(616, 2);
			this.lineControl3.TabIndex = 14;
			// 
			// hdr
			// 
			this.hdr.DetailImage = global::ServerManager.Lib.Properties.Resources.information_alpha;
			this.hdr.DetailText = "Use this dialog to convert previously saved data from one provider to another. On" +
    "ce complete, the target provider\'s role is replaced with the source provider\'s r" +
    "ole.";
			this.hdr.Dock = System.Windows.Forms.DockStyle.Top;
			this.hdr.Location = new System.Drawing.Point(0, 0);
			this.hdr.Margin = new System.Windows.Forms.Padding(8);
			this.hdr.MaximumDetailWidth = 680;
			this.hdr.Name = "hdr";
			this.hdr.Size = new System.Drawing.Size(634, 64);
			this.hdr.Text = "Convert Log Repository and/or History Data to Another Type";
			this.hdr.TitleFont = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.hdr.WrapText = true;
			// 
			// ConvertHistoryForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(634, 455);
			this.Controls.Add(this.lblTargetConnectionString);
			this.Controls.Add(this.lblSrcConnectionString);
			this.Controls.Add(this.cbxTarget);
			this.Controls.Add(this.cbxSource);
			this.Controls.Add(this.lineControl3);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.hdr);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblSrc);
			this.Controls.Add(this.lblTarget);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConvertHistoryForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Convert Data Wizard";
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
