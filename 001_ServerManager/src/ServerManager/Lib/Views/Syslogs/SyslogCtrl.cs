/*
 * Shows syslog entries pushed by the IPC client in a live list, either for one host or, when no
 * host is set, for all devices. Each entry arrives through IpcClient_OnHostLogEntryReceived, is
 * moved to the UI thread and passed to AddEntry. AddEntry keeps a bounded cache of raw entries and
 * adds to the list only those that pass the selected filter and the three priority toggles. When
 * the filter, a toggle or the preview mode changes, Populate rebuilds the list from that cache.
 * Watch creates the view, Initialize runs before SetCfg subscribes the client, and Close
 * unsubscribes and saves layout and preferences.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using ActiproSoftware.UIStudio.Dock;
using BinaryComponents.SuperList;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.Entries;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Views.Syslogs
{
	public partial class SyslogCtrl : BaseDocumentViewCtrl, ISyslogCtrl, IOnFiltersUpdated
	{
		/// <summary>
		/// Base name of the XML file that holds the list's saved state; see CtrlFileName.
		/// </summary>
		private const string KEY = "SyslogCtrl";
		/// <summary>
		/// Row limit for the list. Populate stops after this many matches, and AddEntry truncates
		/// once the list reaches it.
		/// </summary>
		private const int MAX_ROWS = 2000;
		/// <summary>
		/// Number of rows with the lowest entry Id that one truncation removes, so a list at 2000
		/// rows drops to 1800.
		/// </summary>
		private const int TRUNCATE_COUNT = 200;
		/// <summary>
		/// Cap applied separately to entryCache and pausedEntries; adding the 10001st entry removes
		/// the one at index 0.
		/// </summary>
		private const int MAX_CACHE_ROWS = 10000;

		/// <summary>
		/// Set at the end of Initialize. Until then the toggle and preview setters only store
		/// values and sync toolbar checks, without calling Populate.
		/// </summary>
		private bool initialized;
		/// <summary>
		/// Null means all devices. Incoming entries are matched against its Id, and it is passed to
		/// subscribe and unsubscribe.
		/// </summary>
		private HostCfg hostCfg;
		private bool messagePreview;
		private FilterCfg selectedFilterCfg;
		private bool showInfo;
		private bool showWarning;
		private bool showError;
		/// <summary>
		/// While true, AddEntry queues entries in pausedEntries instead of the cache and the list.
		/// </summary>
		private bool paused;

		/// <summary>
		/// Entries received while not paused, in arrival order; Populate reads it from the end,
		/// newest first.
		/// </summary>
		private List<SyslogEntry> entryCache = new List<SyslogEntry>();
		/// <summary>
		/// Entries received during a pause, replayed in arrival order by Resume.
		/// </summary>
		private List<SyslogEntry> pausedEntries = new List<SyslogEntry>();

		/// <summary>
		/// Kept so Close can remove the same delegate, and so a repeated Initialize does not
		/// subscribe twice.
		/// </summary>
		private IpcClient.OnHostLogEntryReceivedHandler onHostLogEntryReceived;

		public SyslogCtrl()
		{
			InitializeComponent();
			this.HelpTopic = 137;

			BinaryComponents.SuperList.Column priorityImageColumn = SyslogViewHelper.CreatePriorityIconColumn();

			BinaryComponents.SuperList.Column priorityColumn = new BinaryComponents.SuperList.Column("pri",
				"Priority", 100,
				delegate(object item)
				{
					return ((MyListItem)item).Entry.Priority;
				});
			BinaryComponents.SuperList.Column hostNameColumn = new BinaryComponents.SuperList.Column("host",
				"Host", 100,
				delegate(object item)
				{
					return ((MyListItem)item).Entry.Host;
				});
			BinaryComponents.SuperList.Column logTimeColumn = new BinaryComponents.SuperList.Column("dateTime",
				"Date and Time", 150,
				delegate(object item)
				{
					return ((MyListItem)item).Entry.DateTime;
				});
			// Gives each row its bucket label when the list is grouped by the date column.
			logTimeColumn.GroupItemAccessor = GroupByTime;
			logTimeColumn.MoveBehaviour = BinaryComponents.SuperList.Column.MoveToGroupBehaviour.Move;

			BinaryComponents.SuperList.Column categoryColumn = new BinaryComponents.SuperList.Column("fac",
				"Facility", 100,
				delegate(object item)
				{
					return ((MyListItem)item).Entry.Facility;
				});

			BinaryComponents.SuperList.Column markColumn = new BinaryComponents.SuperList.Column("mark",
				"Mark", 20,
				delegate(object item)
				{
					// Shows MyListItem.Mark, which FindAll sets and ClearMarks resets.
					return ((MyListItem)item).Mark;
				});
			markColumn.IsFixedWidth = true;
			markColumn.ShowHeaderSortArrow = false;
			markColumn.ShowHeaderText = false;
			markColumn.HeaderIcon = Resources.mark;

			// The list shows its columns in the order of these Add calls.
			lst.Columns.Add(priorityImageColumn);
			lst.Columns.Add(priorityColumn);
			lst.Columns.Add(markColumn);
			lst.Columns.Add(hostNameColumn);
			lst.Columns.Add(logTimeColumn);
			lst.Columns.Add(categoryColumn);
		}

		public void Initialize(Dats dats, bool showInfo, bool showWarning, bool showError, FilterCfg filterCfg, DateTime initialDate)
		{
			this.dats = dats;

			// Restoring the layout, the list state and the font is best effort: any exception here
			// is swallowed and the view opens with its defaults.
			try
			{
				FileInfo dockState = new FileInfo(DockManagerStateFileName);
				// An empty layout file is skipped instead of being loaded.
				if (dockState.Exists && dockState.Length > 0)
				{
					dockManager.LoadToolWindowLayoutFromFile(dockState.FullName);
				}
				lst.DeSerializeState(CtrlFileName);
				System.Drawing.Font font = UserPreferencesDat.SyslogFont;
				if (font != null)
				{
					lst.Font = font;
					txtMessage.Font = font;
				}
			}
			catch (Exception) { }

			// Because initialized is still false, this only stores the flag, so SetSectionFactory
			// is called explicitly next to install a matching factory.
			MessagePreview = UserPreferencesDat.MessagePreview;

			this.SetSectionFactory();
			((BarButtonCommand)ctrlBarManager.Commands["View.Message"]).Checked = twMessage.Active;

			// The combo must be filled before SelectFilter can search it by name.
			SyslogViewHelper.PopulateToolbarComboBox(dats, ctrlBarManager);

			if (filterCfg != null)
			{
				SelectFilter(filterCfg.Name);
			}

			// The field is read back from the combo, not taken from the argument, so it always
			// matches what the toolbar shows.
			BarComboBoxCommand filterCommand = (BarComboBoxCommand)ctrlBarManager.Commands["Filter.SelectedFilter"];
			this.selectedFilterCfg = filterCommand.SelectedItem as FilterCfg;

			// These only store the flags and set the button checks; no Populate runs yet.
			this.ShowInformation = showInfo;
			this.ShowWarning = showWarning;
			this.ShowError = showError;

			if (onHostLogEntryReceived == null)
			{
				onHostLogEntryReceived = new IpcClient.OnHostLogEntryReceivedHandler(IpcClient_OnHostLogEntryReceived);
				dats.IpcClient.OnHostLogEntryReceived += onHostLogEntryReceived;
			}
			// A view opened in a background tab has no handle yet; without one its entries were dropped.
			if (!this.IsHandleCreated)
				this.CreateHandle();

			// From here on, each setter change rebuilds the list.
			this.initialized = true;
		}

		/// <summary>
		/// A null hostCfg shows the all-devices title and image. In every case the view is set to
		/// running and subscribed, so this must follow Initialize, which sets dats and the entry
		/// handler.
		/// </summary>
		public void SetCfg(HostCfg hostCfg)
		{
			this.hostCfg = hostCfg;
			if (hostCfg == null)
			{
				this.Image = Resources.syslog_server_32;
				this.Title = string.Format("Real-Time Syslog Viewer (ALL Devices)", hostCfg);
			}
			else
			{
				this.Title = string.Format("{0} (Real-Time Syslog Viewer)", hostCfg);
			}

			// Refreshes the "Messages:" count shown as Detail.
			this.UpdatePageInformation();
			BarButtonCommand resume = (BarButtonCommand)ctrlBarManager.Commands["RealTime.Resume"];
			BarButtonCommand pause = (BarButtonCommand)ctrlBarManager.Commands["RealTime.Pause"];
			resume.Checked = true;
			pause.Checked = false;
			// pausedEntries is not cleared here; entries queued before this call stay queued until
			// the next Resume.
			this.paused = false;

			dats.IpcClient.SubscribeToSyslog(hostCfg);
		}

		/// <summary>
		/// Unsubscribes and removes the handler before saving, so no entry arrives while state is
		/// written. Any failure is shown, but base.Close still runs.
		/// </summary>
		public override void Close(TabbedMdiWindowClosingEventArgs e)
		{
			try
			{
				dats.IpcClient.UnSubscribeFromSyslog(hostCfg);

				if (onHostLogEntryReceived != null)
				{
					dats.IpcClient.OnHostLogEntryReceived -= onHostLogEntryReceived;
					onHostLogEntryReceived = null;
				}

				// The tool window layout is saved only when the control is not being disposed.
				if (!isDisposing)
				{
					dockManager.SaveToolWindowLayoutToFile(DockManagerStateFileName);
				}
				lst.SerializeState(CtrlFileName);

				UserPreferencesDat.MessagePreview = messagePreview;
				// Id 0 stands for no filter. Watch passes the saved id to FiltersDat.GetItem on
				// the next open.
				if (selectedFilterCfg == null)
				{
					UserPreferencesDat.SelectedSyslogFilterId = 0;
				}
				else
				{
					UserPreferencesDat.SelectedSyslogFilterId = selectedFilterCfg.Id;
				}
				UserPreferencesDat.ShowInformation = showInfo;
				UserPreferencesDat.ShowWarning = showWarning;
				UserPreferencesDat.ShowError = showError;
				UserPreferencesDat.Instance.Save();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}

			base.Close(e);
		}

		public BinaryComponents.SuperList.ListControl ListControl
		{
			get
			{
				return lst;
			}
		}

		/// <summary>
		/// Commands from the main form's bar manager. The base class gets the first chance, and
		/// true tells the caller the command was handled.
		/// </summary>
		public override bool MainBarManager_CommandClick(object sender, BarCommandLinkEventArgs e)
		{
			if (base.MainBarManager_CommandClick(sender, e))
			{
				return true;
			}
			switch (e.Command.FullName)
			{
				case "Filter.FilterSelectedEvent":
					this.FilterSelectedEntry();
					return true;
				case "Edit.Find":
					this.Find();
					return true;
				case "Edit.FindNext":
					this.FindNext();
					return true;
				case "Edit.Copy":
					this.Copy();
					return true;
			}
			return false;
		}
		/// <summary>
		/// Handles toolbar and popup commands by full name under a wait cursor. A thrown exception
		/// is shown, and the cursor is reset after the catch, so it returns to normal on failure
		/// too.
		/// </summary>
		private void ctrlBarManager_CommandClick(object sender, BarCommandLinkEventArgs e)
		{
			try
			{
				this.SetWaitCursor();
				switch (e.Command.FullName)
				{
					case "Filter.FilterSelectedEntry":
						this.FilterSelectedEntry();
						break;
					case "Filter.SelectedFilter":
						this.SelectedFilterChanged(false);
						break;
					case "Filter.ClearFilter":
						this.ClearFilter();
						break;
					case "Filter.ConfigureFilters":
						this.ConfigureFilters();
						break;
					case "Filter.Information":
						this.ShowInformationChanged();
						break;
					case "Filter.Warning":
						this.ShowWarningChanged();
						break;
					case "Filter.Error":
						this.ShowErrorChanged();
						break;
					case "Edit.Find":
						this.Find();
						break;
					case "Edit.FindNext":
						this.FindNext();
						break;
					case "Edit.Copy":
						this.Copy();
						break;
					case "Edit.ClearView":
						this.ClearView();
						break;
					case "View.MessagePreview":
						this.PreviewMessage();
						break;
					case "View.Message":
						this.ViewMessage();
						break;
					case "RealTime.Resume":
						this.Resume();
						break;
					case "RealTime.Pause":
						this.Pause();
						break;
					case "Flag.FollowUp":
						this.FollowUp();
						break;
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			this.SetDefaultCursor();
		}

		protected override bool OnF1Pressed()
		{
			// Same topic number as HelpTopic set in the constructor.
			CBHelpNavigator.Show(137);
			return true;
		}
		private void lst_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				if (e.Button == System.Windows.Forms.MouseButtons.Right)
				{
					// The popup offers filtering by the selected entries and Copy.
					ctrlBarManager.PopupMenus["Syslog Popup"].Show(this, Control.MousePosition, false);
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void lst_RowFocusChanged(object sender, BinaryComponents.SuperList.ListControl.RowFocusChangedEventArgs eventArgs)
		{
			try
			{
				// Only a data row with at least one item fills the message box. A group header or
				// no focus clears it.
				if (eventArgs.NewFocus != null && eventArgs.NewFocus is BinaryComponents.SuperList.Sections.ListSection.NonGroupRow && eventArgs.NewFocus.Items.Length > 0)
				{
					MyListItem myItem = eventArgs.NewFocus.Items[0] as MyListItem;
					txtMessage.Text = myItem.Entry.Message;
					if (txtMessage.Visible)
					{
						txtMessage.Refresh();
					}
					// Keeps an open entry form in step with the focused row.
					MainFormHelper.IMainForm.SyslogEntryForm.Update(myItem);
				}
				else
				{
					txtMessage.Text = string.Empty;
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void lst_RowDoubleClicked(object sender, EventArgs e)
		{
			try
			{
				// The row section raising the event is the sender, and its Item holds the list
				// item.
				if (sender is BinaryComponents.SuperList.Sections.RowSection)
				{
					BinaryComponents.SuperList.Sections.RowSection rs = (BinaryComponents.SuperList.Sections.RowSection)sender;
					MyListItem myItem = rs.Item as MyListItem;
					if (myItem != null)
					{
						MainFormHelper.IMainForm.SyslogEntryForm.Show(myItem);
					}
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// Called when the filters data changes. It refills the combo, then repopulates only if the
		/// selection no longer equals the active filter.
		/// </summary>
		public void OnFiltersDatUpdated()
		{
			try
			{
				this.SetWaitCursor();

				SyslogViewHelper.PopulateToolbarComboBox(dats, ctrlBarManager);
				this.SelectedFilterChanged(false);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			this.SetDefaultCursor();
		}
		/// <summary>
		/// An empty name selects index 0. Otherwise items are matched by ToString, and when nothing
		/// matches the selection is left as it was.
		/// </summary>
		private void SelectFilter(string filterName)
		{
			BarComboBoxCommand comboCommand = (BarComboBoxCommand)ctrlBarManager.Commands["Filter.SelectedFilter"];
			if (string.IsNullOrEmpty(filterName))
			{
				comboCommand.SelectedIndex = 0;
				return;
			}
			for (int i = 0; i < comboCommand.Items.Count; i++)
			{
				if (comboCommand.Items[i].ToString() == filterName)
				{
					comboCommand.SelectedIndex = i;
					return;
				}
			}
		}
		/// <summary>
		/// Both null does nothing, and a cleared filter repopulates. Otherwise it repopulates when
		/// force is set or the new filter differs by Equals, so an edited filter that still
		/// compares equal is applied through force.
		/// </summary>
		private void SelectedFilterChanged(bool force)
		{
			FilterCfg filter = ((BarComboBoxCommand)ctrlBarManager.Commands["Filter.SelectedFilter"]).SelectedItem as FilterCfg;
			if (filter == null && this.selectedFilterCfg == null)
			{
				// do nothing
			}
			else if (filter == null && this.selectedFilterCfg != null)
			{
				this.selectedFilterCfg = filter;
				this.Populate();
			}
			else if (force || !filter.Equals(this.selectedFilterCfg))
			{
				this.selectedFilterCfg = filter;
				this.Populate();
			}
			// Keeps the field equal to the combo selection whichever branch ran.
			this.selectedFilterCfg = filter;
		}
		private void ClearFilter()
		{
			BarComboBoxCommand comboCommand = (BarComboBoxCommand)ctrlBarManager.Commands["Filter.SelectedFilter"];
			// Selects the first combo entry and applies it.
			comboCommand.SelectedIndex = 0;
			this.SelectedFilterChanged(false);
		}
		/// <summary>
		/// On OK the combo is refilled, the filter returned by the dialog is selected by name, and
		/// it is applied with force.
		/// </summary>
		private void ConfigureFilters()
		{
			ConfigureFiltersForm confForm = new ConfigureFiltersForm(dats, FilterTypesHelper.SyslogFilterTypes, selectedFilterCfg);
			if (DialogResult.OK == confForm.ShowDialog(this))
			{
				SyslogViewHelper.PopulateToolbarComboBox(dats, ctrlBarManager);
				SelectFilter(confForm.Value.Name);
				SelectedFilterChanged(true);
			}
		}
		private void ShowInformationChanged()
		{
			this.ShowInformation = ((BarButtonCommand)ctrlBarManager.Commands["Filter.Information"]).Checked;
		}
		/// <summary>
		/// Write-only setter. A change updates the field and repopulates once initialized; the
		/// check is set again so the button matches even when the value is unchanged. Populate
		/// throws when all three toggles end up off, and ctrlBarManager_CommandClick shows that
		/// error.
		/// </summary>
		private bool ShowInformation
		{
			set
			{
				if (value != showInfo)
				{
					showInfo = value;
					if (initialized)
					{
						Populate();
					}
				}
				((BarButtonCommand)ctrlBarManager.Commands["Filter.Information"]).Checked = value;
			}
		}
		private void ShowWarningChanged()
		{
			this.ShowWarning = ((BarButtonCommand)ctrlBarManager.Commands["Filter.Warning"]).Checked;
		}
		private bool ShowWarning
		{
			set
			{
				if (value != showWarning)
				{
					showWarning = value;
					if (initialized)
					{
						Populate();
					}
				}
				((BarButtonCommand)ctrlBarManager.Commands["Filter.Warning"]).Checked = value;
			}
		}
		private void ShowErrorChanged()
		{
			this.ShowError = ((BarButtonCommand)ctrlBarManager.Commands["Filter.Error"]).Checked;
		}
		private bool ShowError
		{
			set
			{
				if (value != showError)
				{
					showError = value;
					if (initialized)
					{
						Populate();
					}
				}
				((BarButtonCommand)ctrlBarManager.Commands["Filter.Error"]).Checked = value;
			}
		}

		private void PreviewMessage()
		{
			this.MessagePreview = ((BarButtonCommand)ctrlBarManager.Commands["View.MessagePreview"]).Checked;
		}
		/// <summary>
		/// Same pattern as the toggles. Once initialized, a change swaps the section factory and
		/// then rebuilds the rows.
		/// </summary>
		public bool MessagePreview
		{
			set
			{
				if (value != messagePreview)
				{
					messagePreview = value;
					if (initialized)
					{
						SetSectionFactory();
						Populate();
					}
				}
				((BarButtonCommand)ctrlBarManager.Commands["View.MessagePreview"]).Checked = value;
			}
		}

		/// <summary>
		/// The preview factory is used when messagePreview is set, the plain one otherwise.
		/// Invalidate is skipped before initialization because nothing is drawn yet.
		/// </summary>
		private void SetSectionFactory()
		{
			if (this.messagePreview)
			{
				lst.SectionFactory = new MyPreviewSectionFactory();
			}
			else
			{
				lst.SectionFactory = new MySectionFactory();
			}
			if (initialized)
			{
				lst.Invalidate();
			}
		}
		/// <summary>
		/// Unchecks View.Message when the user closes the tool window directly, so the toggle
		/// matches the window.
		/// </summary>
		private void twMessage_Closed(object sender, TabbedMdiWindowEventArgs e)
		{
			try
			{
				((BarButtonCommand)ctrlBarManager.Commands["View.Message"]).Checked = false;
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}
		/// <summary>
		/// Follows the check state the click has just set: checked opens the window, unchecked
		/// closes it.
		/// </summary>
		private void ViewMessage()
		{
			if (((BarButtonCommand)ctrlBarManager.Commands["View.Message"]).Checked)
			{
				twMessage.Activate(true);
			}
			else
			{
				twMessage.Close();
			}
		}

		/// <summary>
		/// Same as twMessage_Closed, for the View.Data toggle.
		/// </summary>
		private void twData_Closed(object sender, TabbedMdiWindowEventArgs e)
		{
			try
			{
				((BarButtonCommand)ctrlBarManager.Commands["View.Data"]).Checked = false;
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// One line per selected row, from the first item's ToString. Rows with no items are
		/// skipped, and an empty selection leaves the clipboard untouched.
		/// </summary>
		private void Copy()
		{
			StringBuilder text = new StringBuilder();
			foreach (RowIdentifier row in lst.SelectedItems)
			{
				if (row.Items.Length > 0)
				{
					text.AppendLine(row.Items[0].ToString());
				}
			}
			if (text.Length > 0)
			{
				Clipboard.SetDataObject(text.ToString());
			}
		}
		/// <summary>
		/// Buckets are tested from newest to oldest against midnight boundaries with a strict
		/// "&lt;", so the first boundary the entry is later than decides. A zero DateTime gives
		/// "Never".
		/// </summary>
		private string GroupByTime(object o)
		{
			long checkTicks = ((MyListItem)o).Entry.DateTime.Ticks;

			if (checkTicks == 0)
			{
				return "Never";
			}

			DateTime now = DateTime.Now;
			DateTime today = new DateTime(now.Year, now.Month, now.Day);

			if (today.Ticks < checkTicks)
			{
				return "Today";
			}

			DateTime time = today.AddDays(-1);
			if (time.Ticks < checkTicks)
			{
				return "Yesterday";
			}

			// Goes back to the Sunday of this week, since Sunday is 0: on a Wednesday, DayOfWeek 3
			// gives Sunday 00:00.
			time = today.AddDays(-(int)today.DayOfWeek);
			if (time.Ticks < checkTicks)
			{
				return "This Week";
			}

			time = today.AddDays(-(int)today.DayOfWeek);
			time = time.AddDays(-7D);
			if (time.Ticks < checkTicks)
			{
				return "Last Week";
			}

			time = today.AddDays(-today.Day);
			if (time.Ticks < checkTicks)
			{
				return "This Month";
			}

			time = today.AddDays(-today.Day);
			time = time.AddMonths(-1);
			if (time.Ticks < checkTicks)
			{
				return "Last Month";
			}

			return "Older";
		}

		/// <summary>
		/// Collects the entries of the selected rows. With none it throws, and the caller's catch
		/// shows the message.
		/// </summary>
		private void FilterSelectedEntry()
		{
			List<SyslogEntry> selectedEntries = new List<SyslogEntry>();
			foreach (RowIdentifier row in lst.SelectedItems)
			{
				if (row.Items.Length > 0)
				{
					MyListItem item = row.Items[0] as MyListItem;
					if (item != null)
					{
						selectedEntries.Add(item.Entry);
					}
				}
			}

			if (selectedEntries.Count == 0)
			{
				throw new Exception("Please select an entry.");
			}

			FilterSelectedEntryForm form = new FilterSelectedEntryForm(dats, selectedEntries, selectedFilterCfg);
			if (DialogResult.OK == form.ShowDialog(this))
			{
				// Apply uses the proposed filter at once. Review first opens it for editing and
				// applies it only if that dialog returns a filter.
				if (form.Apply)
				{
					SyslogViewHelper.PopulateToolbarComboBox(dats, ctrlBarManager);
					SelectFilter(form.Filter.Name);
					SelectedFilterChanged(true);
				}
				else if (form.Review)
				{
					FilterCfgForm filterForm = new FilterCfgForm(dats, form.Filter);
					if (DialogResult.OK == filterForm.ShowDialog(this))
					{
						if (filterForm.Value != null)
						{
							SyslogViewHelper.PopulateToolbarComboBox(dats, ctrlBarManager);
							SelectFilter(filterForm.Value.Name);
							SelectedFilterChanged(true);
						}
					}
				}
			}
		}
		/// <summary>
		/// Empties the list and both entry lists, so a later Populate or Resume brings nothing
		/// back.
		/// </summary>
		private void ClearView()
		{
			lst.ClearItems();
			entryCache.Clear();
			pausedEntries.Clear();
			this.UpdatePageInformation();
		}
		/// <summary>
		/// The path is built only from KEY, so every SyslogCtrl instance reads and writes the same
		/// file.
		/// </summary>
		private string CtrlFileName
		{
			get
			{
				return string.Format(@"{0}\{1}.xml", FileSystemHelper.UserApplicationDataPath, KEY);
			}
		}
		/// <summary>
		/// Walks the cache newest first and stops at MAX_ROWS matches. Debug and Info pass under
		/// showInfo, Notice and Warning under showWarning, and Alert, Critical, Emergency and Error
		/// under showError. Any other priority is never shown.
		/// </summary>
		private void Populate()
		{
			if (!showInfo && !showWarning && !showError)
			{
				throw new Exception(Resources.STR_VIEW_LEVEL_ERROR);
			}
			List<MyListItem> entries = new List<MyListItem>();
			for (int i = entryCache.Count - 1; i >= 0; i--)
			{
				if (entries.Count == MAX_ROWS)
				{
					break;
				}
				SyslogEntry entry = entryCache[i];
				if (selectedFilterCfg == null || selectedFilterCfg.BaseCfg.IsMatch(entry))
				{
					if (showInfo && (entry.Priority == Priority.Debug || entry.Priority == Priority.Info) ||
						showError && (entry.Priority == Priority.Alert || entry.Priority == Priority.Critical ||
						entry.Priority == Priority.Emergency || entry.Priority == Priority.Error) ||
						showWarning && (entry.Priority == Priority.Notice || entry.Priority == Priority.Warning))
					{
						entries.Add(new MyListItem(entry));
					}
				}
			}
			lst.AddItems(entries, true);

			this.UpdatePageInformation();
		}
		private void FollowUp()
		{
			// Only shows a message; nothing is flagged.
			CBMessageBox.ShowInformation(Resources.STR_LVRT_FLAG_PROMPT);
		}
		/// <summary>
		/// Sorts by entry Id, removes the first TRUNCATE_COUNT, and remembers the item at position
		/// MAX_ROWS - 1. With 2000 rows, the 200 lowest Ids are removed and the highest Id is
		/// selected afterwards if it is still in the list.
		/// </summary>
		private void TruncateListViewItems()
		{
			var items = lst.Items.ToArray().OrderBy(n => ((MyListItem)n).Entry.Id);
			int count = 0;
			List<MyListItem> marked = new List<MyListItem>();
			MyListItem selectedItem = null;
			int lastRow = MAX_ROWS - 1;
			foreach (MyListItem entry in items)
			{
				if (count < TRUNCATE_COUNT)
				{
					marked.Add(entry);
				}
				if (count == lastRow)
				{
					selectedItem = entry;
				}
				count++;
			}
			lst.RemoveItems(marked);
			if (selectedItem != null && lst.Items.IndexOf(selectedItem) >= 0)
			{
				lst.SelectItem(selectedItem);
			}
		}
		/// <summary>
		/// "Selected" is added only when more than one row is selected.
		/// </summary>
		private void UpdatePageInformation()
		{
			this.Detail = "Messages: " + lst.Items.Count;
			if (lst.SelectedItems.Count > 1)
			{
				this.Detail += "  Selected: " + lst.SelectedItems.Count;
			}
		}
		private void Find()
		{
			// Both find commands delegate to the main form's find dialog, which calls back into
			// Find or FindAll below.
			MainFormHelper.IMainForm.FindSyslogEntryForm.Show();
			MainFormHelper.IMainForm.FindSyslogEntryForm.Focus();
		}
		private void FindNext()
		{
			MainFormHelper.IMainForm.FindSyslogEntryForm.FindNext();
		}

		/// <summary>
		/// Clears marks, then searches from the first selected item. When nothing is selected the
		/// index is -1: a downward search starts at row 0 and an upward one finds nothing.
		/// </summary>
		public void Find(FindSyslogEntryForm findForm, bool searchUp, Filter filter)
		{
			this.ClearMarks();
			int itemIndex = -1;
			if (lst.SelectedItems.Count > 0 && lst.SelectedItems[0].Items.Length > 0)
			{
				itemIndex = lst.Items.IndexOf(lst.SelectedItems[0].Items[0]);
				// When the selected row is not a data row, such as a group header, a downward
				// search steps back one so it starts at that item itself. For a header whose first
				// item is at index 5, the loop starts at 5.
				if (!searchUp && !(lst.SelectedItems[0] is BinaryComponents.SuperList.Sections.ListSection.NonGroupRow))
				{
					itemIndex--;
				}
			}
			if (!searchUp)
			{
				for (int i = itemIndex + 1; i < lst.Items.Count; i++)
				{
					MyListItem item = (MyListItem)lst.Items[i];
					if (filter.IsMatch(item.Entry))
					{
						lst.SelectItem(item);
						return;
					}
				}
				CBMessageBox.ShowInformation("The end of the view reached.");
			}
			else
			{
				for (int i = itemIndex - 1; i >= 0; i--)
				{
					MyListItem item = (MyListItem)lst.Items[i];
					if (filter.IsMatch(item.Entry))
					{
						lst.SelectItem(item);
						return;
					}
				}
				CBMessageBox.ShowInformation("The beginning of the view reached.");
			}
		}

		/// <summary>
		/// Marks every matching item and redraws so the mark column shows them. With no match a
		/// message appears, and the marks stay cleared.
		/// </summary>
		public void FindAll(FindSyslogEntryForm findForm, bool searchUp, Filter filter)
		{
			this.ClearMarks();
			List<MyListItem> matches = new List<MyListItem>();
			foreach (MyListItem item in lst.Items.ToArray())
			{
				if (filter.IsMatch(item.Entry))
				{
					matches.Add(item);
				}
			}
			if (matches.Count == 0)
			{
				CBMessageBox.ShowInformation("No matching events were found.");
			}
			else
			{
				foreach (MyListItem item in matches)
				{
					item.Mark = true;
				}
				lst.Invalidate();
			}
		}
		public void ClearMarks()
		{
			foreach (MyListItem item in lst.Items.ToArray())
			{
				item.Mark = false;
			}
			lst.Invalidate();
		}

		/// <summary>
		/// Unpauses before replaying, so AddEntry sends each queued entry to the cache and the list
		/// instead of queuing it again. The queue is cleared only after the replay.
		/// </summary>
		private void Resume()
		{
			BarButtonCommand resume = (BarButtonCommand)ctrlBarManager.Commands["RealTime.Resume"];
			BarButtonCommand pause = (BarButtonCommand)ctrlBarManager.Commands["RealTime.Pause"];
			resume.Checked = true;
			pause.Checked = false;
			this.paused = false;
			foreach (SyslogEntry entry in pausedEntries)
			{
				this.AddEntry(entry);
			}
			pausedEntries.Clear();
		}
		private void Pause()
		{
			BarButtonCommand resume = (BarButtonCommand)ctrlBarManager.Commands["RealTime.Resume"];
			BarButtonCommand pause = (BarButtonCommand)ctrlBarManager.Commands["RealTime.Pause"];
			pause.Checked = true;
			resume.Checked = false;
			this.paused = true;
		}

		/// <summary>
		/// When not paused, each entry enters the cache, but the list receives it only if it passes
		/// the same filter and priority test as Populate. When the list reaches MAX_ROWS it is
		/// truncated.
		/// </summary>
		private void AddEntry(SyslogEntry entry)
		{
			if (paused)
			{
				pausedEntries.Add(entry);
				if (pausedEntries.Count > MAX_CACHE_ROWS)
				{
					pausedEntries.RemoveAt(0);
				}
			}
			else
			{
				entryCache.Add(entry);
				if (entryCache.Count > MAX_CACHE_ROWS)
				{
					entryCache.RemoveAt(0);
				}
				if (selectedFilterCfg == null || selectedFilterCfg.BaseCfg.IsMatch(entry))
				{
					if (showInfo && (entry.Priority == Priority.Debug || entry.Priority == Priority.Info) ||
						showError && (entry.Priority == Priority.Alert || entry.Priority == Priority.Critical ||
						entry.Priority == Priority.Emergency || entry.Priority == Priority.Error) ||
						showWarning && (entry.Priority == Priority.Notice || entry.Priority == Priority.Warning))
					{
						lst.AddItem(new MyListItem(entry), true);
						if (lst.Items.Count >= MAX_ROWS)
						{
							this.TruncateListViewItems();
						}
						this.UpdatePageInformation();
					}
				}
			}
		}

		private void IpcClient_OnHostLogEntryReceived(object sender, HostLogEntry hostLogEntry)
		{
			// A host view ignores entries whose host Id differs; the all-devices view accepts
			// every host.
			if (hostCfg != null && hostLogEntry.HostCfg.Id != hostCfg.Id)
			{
				return;
			}
			SyslogEntry entry = hostLogEntry.BaseEntry as SyslogEntry;
			if (entry == null)
			{
				return;
			}
			// BeginInvoke calls this method again on the UI thread with the same arguments, so the
			// host and type checks run once more there.
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new IpcClient.OnHostLogEntryReceivedHandler(IpcClient_OnHostLogEntryReceived), sender, hostLogEntry);
			}
			else
			{
				// Initialize creates the handle, so only an entry that comes before it is dropped.
				if (!this.IsHandleCreated)
				{
					return;
				}
				try
				{
					this.AddEntry(entry);
				}
				catch (Exception ex)
				{
					CBMessageBox.Show(ex);
				}
			}
		}

		/// <summary>
		/// All-devices view, registered under a fixed key. It is created only when no view with
		/// that key exists, gets the saved toggles and saved filter id, and subscribes through
		/// SetCfg(null).
		/// </summary>
		public static void Watch(Dats dats, bool activate)
		{
			string hostName = "LVRTSYS";
			SyslogCtrl instance = MainFormHelper.IMainForm.GetDocumentView(hostName, true) as SyslogCtrl;
			if (instance == null)
			{
				instance = new SyslogCtrl();
				instance.Initialize(dats, UserPreferencesDat.ShowInformation, UserPreferencesDat.ShowWarning, UserPreferencesDat.ShowError, dats.FiltersDat.GetItem(UserPreferencesDat.SelectedSyslogFilterId), DateTime.Now);
				MainFormHelper.IMainForm.AddDocumentView(hostName, "Syslog Viewer", Resources.syslog_server, instance, activate);
				instance.SetCfg(null);
			}
		}

		/// <summary>
		/// One view per host, keyed by host Id. With PromptForFilter set, the dialog supplies the
		/// toggles and filter, and cancelling opens nothing. Otherwise the saved toggles are used
		/// with no filter.
		/// </summary>
		public static void Watch(Dats dats, HostCfg hostCfg, IWin32Window owner)
		{
			string hostName = string.Format("LVRTSYS_{0}", hostCfg.Id);
			SyslogCtrl instance = MainFormHelper.IMainForm.GetDocumentView(hostName, true) as SyslogCtrl;
			if (instance == null)
			{
				if (UserPreferencesDat.PromptForFilter)
				{
					SelectFiltersForm filterForm = new SelectFiltersForm(dats, false);
					if (DialogResult.OK != filterForm.ShowDialog(owner))
					{
						return;
					}
					instance = new SyslogCtrl();
					instance.Initialize(dats, filterForm.ShowInfo, filterForm.ShowWarning, filterForm.ShowError, filterForm.FilterCfg, filterForm.InitialDate);
				}
				else
				{
					instance = new SyslogCtrl();
					instance.Initialize(dats, UserPreferencesDat.ShowInformation, UserPreferencesDat.ShowWarning, UserPreferencesDat.ShowError, null, DateTime.Now);
				}
				MainFormHelper.IMainForm.AddDocumentView(hostName, hostCfg.Host + @"\Syslog", Resources.log_realtime, instance);
				instance.SetCfg(hostCfg);
			}
		}
	}
}
