/*
 * Shows a paged list of consolidated syslog entries for one repository log inside a tabbed
 * document. Open reuses or creates the tab. Initialize restores the saved layout and filter
 * settings, and SetCfg queues the first read through dats.IpcClient. Results arrive on another
 * thread through OnStatusReceived, are marshalled to the UI thread and passed to ReadStatus and
 * UpdateList, which fill the list and update the paging fields. Toolbar commands change the
 * filter, priority levels, page size or page position, and each change works by queueing a new
 * read; Close writes the settings back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using BinaryComponents.SuperList;
using ActiproSoftware.UIStudio.Bar;
using ActiproSoftware.UIStudio.Dock;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logs.Entries;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Reports.LogMonitors.Syslogs.Standard;
using ServerManager.Lib.Schedules;

namespace ServerManager.Lib.Views.Syslogs {
/// <summary>
/// The two observer interfaces are how the IPC client reports read progress and log messages back
/// to this control; dats.IpcClient receives `this` as the observer on every queued read.
/// </summary>
public class SyslogConsolidationMaxRowsCtrl : BaseSyslogViewCtrl, ISyslogReaderCtrl, IOnFiltersUpdated,
	ISyslogMaxRowReaderObserver, ILogMessageObserver {

	/// <summary>
	/// Used both as the control's Name and as the file name that stores the list state under the
	/// user's application data folder.
	/// </summary>
	public const string KEY="SyslogConsolidationMaxRowsCtrl";

	/// <summary>
	/// Stays false until Initialize finishes. While it is false, the ShowInfo, ShowWarning and
	/// ShowError setters update only fields and checkboxes without queueing a read, and
	/// SetSectionFactory skips repainting.
	/// </summary>
	private bool initialized = false;

	private bool messagePreview = false;
	private FilterCfg selectedFilterCfg = null;
	private DayTimeXCfg dayTimeXCfg = null;
	private bool showInfo, showWarning,
		showError;
	private DateTime initialDate;
	private AutoAdvanceOptions autoAdvanceOption;

	/// <summary>
	/// Positions of the newest and oldest entries on the current page, as reported by the last
	/// response. While both are zero nothing has loaded yet, and ViewNextPage and ViewLastPage then
	/// do nothing.
	/// </summary>
	private int pageLatestPosition=0, pageOldestPosition=0;
	/// <summary>
	/// Number of entries per read. Initialize resets it to 10000 no matter what it held before.
	/// </summary>
	private int pageSize=10000;
	/// <summary>
	/// Total number of consolidated entries reported by the server. The paging methods and
	/// DisplayCurrentPageInfo treat pageOldestPosition equal to this value as being on the last
	/// page.
	/// </summary>
	private int totalEntryCount=0;

	private RepositorySyslogId repLogId;
	private string reportName;

	private System.ComponentModel.IContainer components;
	private BarManager ctrlBarManager;
	private ActiproSoftware.UIStudio.Bar.ToolBar toolbarPage;
	private System.Windows.Forms.Panel pnlHdr;
	private System.Windows.Forms.Label lblPage;
	private BinaryComponents.SuperList.ListControl lst;
	private DockManager dockManager;
	private CBTextBox txtMessage;
	private ToolWindow twMessage;
	private System.Windows.Forms.Panel pnlNotes;
	private ToolWindow twNotes;
	private ActiproSoftware.UIStudio.Bar.ToolBar toolbarNotes;
	private CBTextBox txtNotes;
	private BarDockArea barDockArea3;
	private BarDockArea barDockArea1;
	private BarDockArea barDockArea4;
	private BarDockArea barDockArea2;
	private System.Windows.Forms.StatusStrip statusStrip;
	private System.Windows.Forms.ToolStripStatusLabel tsReadStatus;
	private System.Windows.Forms.ToolStripStatusLabel tsEntryCount;
	private ToolWindowContainer toolWindowContainer1;
	private ActiproSoftware.UIStudio.Bar.ToolBar toolBar1;
	/// <summary>
	/// lc.Active is set before every read and cleared only by READ_COMPLETE or ERROR. It also
	/// serves as the pending-read flag: RePopulate warns when it is set, and the paging methods
	/// return silently.
	/// </summary>
	private LoadingCircle lc;


	// ******************************   ======================
	// *****************   Constructor   ******************
	// ******************************   ======================

	public SyslogConsolidationMaxRowsCtrl() {
		// ListControl can only be assigned after InitializeComponent, because lst is created
		// there.
		InitializeComponent();
		ListControl=lst;

		Column priorityIconColumn=SyslogViewHelper.CreatePriorityIconColumn();
		// Each accessor casts the row object to MyListItem, so an item of any other type would
		// throw when its cell is read.
		Column priorityColumn=new Column("pri", "Priority", 100, new ColumnItemValueAccessor(delegate(object item) { return ((MyListItem)item).Entry.Priority; } ) );
		Column hostColumn=new Column("host", "Host", 100, new ColumnItemValueAccessor(delegate(object item) { return ((MyListItem)item).Entry.DisplayHost; } ) );
		Column dateColumn=new Column("dateTime", "Date and Time", 150, new ColumnItemValueAccessor(delegate(object item) { return ((MyListItem)item).Entry.DateTime; } ) );
		// The date column groups through GroupByTime, and MoveBehaviour Never keeps the user from
		// dragging it into the grouping area.
		dateColumn.GroupItemAccessor=new ColumnItemValueAccessor(GroupByTime);
		dateColumn.MoveBehaviour=Column.MoveToGroupBehaviour.Never;
		Column facilityColumn=new Column("fac", "Facility", 100, new ColumnItemValueAccessor(delegate(object item) { return ((MyListItem)item).Entry.Facility; } ) );
		Column flagIconColumn=new Column("flag", "Flag", 20, new ColumnItemValueAccessor(delegate(object item) { return ((MyListItem)item).Entry.Flag; } ) );
		flagIconColumn.IsFixedWidth=true;
		flagIconColumn.ShowHeaderSortArrow=false;
		flagIconColumn.ShowHeaderText=false;
		flagIconColumn.HeaderIcon=Properties.Resources.flag;
        // Unlike the other columns, Mark is read from the list item itself rather than from its
        // Entry.
        Column markIconColumn = new Column("mark", "Mark", 20, new ColumnItemValueAccessor(delegate(object item) { return ((MyListItem)item).Mark; }));
        markIconColumn.IsFixedWidth = true;
        markIconColumn.ShowHeaderSortArrow = false;
        markIconColumn.ShowHeaderText = false;
        markIconColumn.HeaderIcon = Properties.Resources.mark;


		// The order of these Add calls is the initial column order. A state file loaded later by
		// DeSerializeState may rearrange it.
		lst.Columns.Add(priorityIconColumn);
		lst.Columns.Add(priorityColumn);
        lst.Columns.Add(flagIconColumn);
        lst.Columns.Add(markIconColumn);
		lst.Columns.Add(hostColumn);
		lst.Columns.Add(dateColumn);
		lst.Columns.Add(facilityColumn);
	}

	// ******************************   ==========================
	// *****************   Public - Methods   *****************
	// ******************************   ==========================

	public void Initialize(Dats dats, bool showInfo, bool showWarning,
		bool showError, FilterCfg filterCfg,
		DateTime initialDate) {

		// dats is stored first because PopulateToolbarComboBox and every later read use it.
		this.dats=dats;

		// Restore settings if we can
		try {
			// The dock layout is loaded only from an existing, non-empty file. Any failure in this
			// block goes to the silent catch below, and the designer defaults are kept.
			FileInfo dockLayoutFile=new FileInfo(DockManagerStateFileName);
			if (dockLayoutFile.Exists && dockLayoutFile.Length>0) {
				dockManager.LoadToolWindowLayoutFromFile(dockLayoutFile.FullName);
			}
			lst.DeSerializeState(CtrlFileName);
			Font font=UserPreferencesDat.SyslogFont;
			if (font!=null) {
				lst.Font=font;
				txtMessage.Font=font;
			}
			autoAdvanceOption=UserPreferencesDat.AutoAdvanceOption;
	
			// The combo box shows the reset page size even if the user picked a different size in
			// an earlier session.
			pageSize=10000;
			((BarComboBoxCommand)ctrlBarManager.Commands["Page.DaysPerPage"]).ControlValue="" + pageSize;
		} catch(Exception ex) { // If unable to restore, just blow them away without stressing the user about it
		}
		// This runs while initialized is still false, so SetSectionFactory swaps the row factory
		// without invalidating the list.
		MessagePreview=UserPreferencesDat.MessagePreview;
		BarButtonCommand viewMessageCommand=(BarButtonCommand)ctrlBarManager.Commands["View.Message"];
		BarButtonCommand viewNotesCommand=(BarButtonCommand)ctrlBarManager.Commands["View.Notes"];
		// Brings the View.Message and View.Notes check marks into line with the tool-window state
		// restored from the layout file.
		viewMessageCommand.Checked=twMessage.Active;
		viewNotesCommand.Checked=twNotes.Active;

		SyslogViewHelper.PopulateToolbarComboBox(dats, ctrlBarManager);

		// Set up initial filtering
		if (filterCfg!=null) {
			// SelectFilter matches by display name. If no entry matches, the combo keeps its
			// current selection.
			SelectFilter(filterCfg.Name);
		}
		BarComboBoxCommand selectedFilterCommand=(BarComboBoxCommand)ctrlBarManager.Commands["Filter.SelectedFilter"];
		// The field is read straight from the combo rather than through SelectedFilterChanged, so
		// no read is queued during initialization.
		selectedFilterCfg=selectedFilterCommand.SelectedItem as FilterCfg;
		// Because initialized is false, these setters only validate and set fields and checkboxes.
		// The first actual read comes from SetCfg.
		ShowInfo=showInfo;
		ShowWarning=showWarning;
		ShowError=showError;
		this.initialDate=initialDate;

		// Set the initialized flag
		initialized=true;
	}

	public void SetCfg(RepositorySyslogId repLogId) {
		this.repLogId=repLogId;
		// The title always says 10000, whatever pageSize later becomes.
		Title=string.Format("{0} (Top 10000 Consolidated Log Entries)", repLogId.FullName);
		Detail=string.Format("Database:  {0}", repLogId.DataProviderCfg.Name);
		// Zeroes the paging fields and disables all four paging buttons until the first response
		// arrives.
		ResetPaging();
		lc.Active=true;
		SyslogInputData d=new SyslogInputData(Cmds.READ, 1, pageSize, true, showInfo, showWarning, showError, selectedFilterCfg, dayTimeXCfg);
		DateTime now=DateTime.Now;
		// initialDate becomes the start only when it falls on an earlier day than today. For
		// example, yesterday at 23:00 sets StartDateTime, while any time today or later leaves the
		// read starting at the newest entry.
		if (initialDate.Year<now.Year || (initialDate.Year==now.Year && initialDate.DayOfYear<now.DayOfYear)) {
			d.StartDateTime=initialDate;
		}
		// The response comes back through OnStatusReceived, which reaches ReadStatus on the UI
		// thread.
		dats.IpcClient.QueueGetTopSyslogEntries(repLogId, d, this);
	}

	// ******************************   =======================
	// *****************   Public - Events   *****************
	// ******************************   =======================

	public override void Close(TabbedMdiWindowClosingEventArgs e) {
		// Save subcontrol settings
		try {
			// isDisposing is inherited. The dock layout is written only when the control is not
			// being torn down, but the list state and preferences are still saved.
			if (!isDisposing) {
				dockManager.SaveToolWindowLayoutToFile(DockManagerStateFileName);
			}
			lst.SerializeState(CtrlFileName);
			UserPreferencesDat.MessagePreview=messagePreview;
			// Filter id 0 is stored when no filter is selected.
			if (selectedFilterCfg==null) {
				UserPreferencesDat.SelectedSyslogFilterId=0;
			} else {
				UserPreferencesDat.SelectedSyslogFilterId=selectedFilterCfg.Id;
			}
			UserPreferencesDat.ShowInformation=showInfo;
			UserPreferencesDat.ShowWarning=showWarning;
			UserPreferencesDat.ShowError=showError;
			UserPreferencesDat.Instance.Save();
		} catch(Exception ex) {  CBMessageBox.Show(ex);
		}

		// Runs even when saving failed, because the catch above only shows the error.
		base.Close(e);
	}

	public override bool MainBarManager_CommandClick(object sender, BarCommandLinkEventArgs e) {
		// The base class gets the first chance at the command. Only if it declines are the four
		// commands below handled here.
		if (base.MainBarManager_CommandClick(sender, e)) {
			return true;
		}

		// Any other command returns false so the caller can route it elsewhere.
		switch(e.Command.FullName) {
			case "Edit.Find":
				Find();
				return true;
			case "Edit.FindNext":
				FindNext();
				return true;
			case "Edit.Copy":
				Copy();
				return true;
			case "View.Refresh":
				RefreshView(false);
				return true;
			default:
				return false;
		}
	}

	private void ctrlBarManager_CommandClick(object sender, BarCommandLinkEventArgs e) {
		try {
			// Exceptions thrown by the handlers below, such as the "Please select an entry." check
			// in FilterSelectedEntry, are shown by the catch. The default cursor is restored after
			// the catch, so it comes back on both success and failure.
			SetWaitCursor();
			switch(e.Command.FullName) {
				case "File.Email":
					Email();
					break;
				case "File.EmailSelectedEntries":
					EmailSelectedEntries();
					break;
				case "File.Export":
					Export();
					break;
				case "File.Print":
					Print();
					break;
				case "File.PrintSelectedEntries":
					PrintSelectedEntries();
					break;
				case "File.SaveNotes":
					SaveNotes();
					break;
				case "File.SaveAsView":
					SaveAsView();
					break;
				case "Filter.ConfigureFilters":
					ConfigureFilters();
					break;
				case "Filter.FilterSelectedEntry":
					FilterSelectedEntry();
					break;
				case "Filter.SelectedFilter":
					SelectedFilterChanged(false);
					break;
				case "Filter.ClearFilter":
					ClearFilter();
					break;
				case "Filter.Information":
					ShowInfoChanged();
					break;
				case "Filter.Warning":
					ShowWarningChanged();
					break;
				case "Filter.Error":
					ShowErrorChanged();
					break;

				case "Edit.Find":
					Find();
					break;
				case "Edit.FindNext":
					FindNext();
					break;
				case "Edit.Copy":
					Copy();
					break;

				case "View.MessagePreview":
					MessagePreviewClicked();
					break;
				case "View.Message":
					ViewMessage();
					break;
				case "View.Notes":
					ViewNotes();
					break;
				case "Page.DaysPerPage":
					DaysPerPageChanged();
					break;
				case "Page.NextPage":
					ViewNextPage();
					break;
				case "Page.PreviousPage":
					ViewPreviousPage();
					break;
				case "Page.FirstPage":
					ViewFirstPage();
					break;
				case "Page.LastPage":
					ViewLastPage();
					break;
				case "Page.Goto":
					GotoPage();
					break;
				case "Flag.FollowUp":
					FollowUp();
					break;
				case "Flag.FlagComplete":
					FlagComplete();
					break;
				case "Flag.ClearFlag":
					ClearFlag();
					break;
			}
		} catch(Exception ex) {  CBMessageBox.Show(ex);
		}
		SetDefaultCursor();
	}


	private void lst_MouseUp(object sender, MouseEventArgs e) {
		try {
			if (e.Button==MouseButtons.Right) {
				// Only a right button release opens the context menu, at the current mouse
				// position.
				ctrlBarManager.PopupMenus["Popup"].Show(this, MousePosition, false);
			}
		} catch(Exception ex) {  CBMessageBox.Show(ex);
		}
	}

	private void lst_RowFocusChanged(object sender, ListControl.RowFocusChangedEventArgs eventArgs) {
		try {
			// Group header rows and empty rows clear the message and notes panes instead of
			// showing an entry.
			if (eventArgs.NewFocus!=null && eventArgs.NewFocus is BinaryComponents.SuperList.Sections.ListSection.NonGroupRow &&  eventArgs.NewFocus.Items.Length>0) {
				MyListItem item=eventArgs.NewFocus.Items[0] as MyListItem;
				txtMessage.Text=item.Entry.Message;
				// Refresh is forced only on visible text boxes, so hidden tool windows are not
				// repainted.
				if (txtMessage.Visible) {
					txtMessage.Refresh();
				}
				txtNotes.Text=item.Entry.Notes;
				if (txtNotes.Visible) {
					txtNotes.Refresh();
				}

				// Keeps the shared entry form in step with the focused row.
				MainFormHelper.IMainForm.SyslogEntryForm.Update(item);
			} else {
				txtMessage.Text=String.Empty;
				txtNotes.Text=String.Empty;
			}
		} catch(Exception ex) {  CBMessageBox.Show(ex);
		}
	}

	private void lst_MouseClickedCell(object sender, ListControl.CellEventArgs e) {
		try {
			// A click on the flag cell cycles the flag: None becomes Flag, Flag becomes
			// FlagComplete, and FlagComplete becomes None.
			if (e.Cell is FlagCellSection) {
				MyListItem listItem=(MyListItem)e.Cell.Item;
				switch(listItem.Entry.Flag) {
					case EntryFlags.None:
						listItem.Entry.Flag=EntryFlags.Flag;
						break;
					case EntryFlags.Flag:
						listItem.Entry.Flag=EntryFlags.FlagComplete;
						break;
					case EntryFlags.FlagComplete:
						listItem.Entry.Flag=EntryFlags.None;
						break;
					default:
						// Any other flag value leaves the entry untouched and makes no server
						// call. The finally block still restores the cursor.
						return;
				}
				SetWaitCursor();
				// The new flag is sent to the server before the list repaints it.
				dats.IpcClient.SetEntryFlag(listItem.RepLogId, listItem.Entry);
				lst.Invalidate();
			}
		} catch(Exception ex) { CBMessageBox.Show(ex);
		} finally {
			SetDefaultCursor();
		}
	}

	private void lst_RowDoubleClicked(object sender, EventArgs e) {
		try {
			// The double-clicked row arrives as the sender, not in the event arguments.
			BinaryComponents.SuperList.Sections.RowSection rowSection=sender as BinaryComponents.SuperList.Sections.RowSection;
			if (rowSection!=null) {
				MyListItem item=rowSection.Item as MyListItem;
				if (item!=null) {
					MainFormHelper.IMainForm.SyslogEntryForm.Show(item);
				}
			}
		} catch(Exception ex) {  CBMessageBox.Show(ex);
		}
	}

	public void OnFiltersDatUpdated() {
		try {
			SetWaitCursor();
			// The combo is rebuilt first. SelectedFilterChanged(false) then queues a read only if
			// the combo's selection differs from selectedFilterCfg.
			SyslogViewHelper.PopulateToolbarComboBox(dats, ctrlBarManager);
			SelectedFilterChanged(false);
		} catch(Exception ex) {  CBMessageBox.Show(ex);
		}
		SetDefaultCursor();
	}

	private void SelectFilter(string filterName) {
		BarComboBoxCommand selectedFilterCommand=(BarComboBoxCommand)ctrlBarManager.Commands["Filter.SelectedFilter"];
		// A null or empty name selects the first combo entry.
		if (string.IsNullOrEmpty(filterName)) {
			selectedFilterCommand.SelectedIndex=0;
		} else {
			// Entries are compared by ToString, and the first match wins.
			for (int i=0; i<selectedFilterCommand.Items.Count; ++i) {
				if (selectedFilterCommand.Items[i].ToString()==filterName) {
					selectedFilterCommand.SelectedIndex=i;
					break;
				}
			}
		}
	}

	private void SelectedFilterChanged(bool force) {
		BarComboBoxCommand selectedFilterCommand=(BarComboBoxCommand)ctrlBarManager.Commands["Filter.SelectedFilter"];
		FilterCfg newValue=selectedFilterCommand.SelectedItem as FilterCfg;
		FilterCfg originalValue=selectedFilterCfg;
		// Nothing was selected before and nothing is selected now, so no read is queued.
		if (newValue==null && selectedFilterCfg==null) {
			return;
		}
		// The filter was cleared. If a read is already pending, the field and the combo text are
		// restored to the previous filter.
		if (newValue==null && selectedFilterCfg != null) {
			selectedFilterCfg=newValue;
			if (!RePopulate()) {
				selectedFilterCfg=originalValue;
				((BarCommand)selectedFilterCommand).Text=originalValue.Name;
				return;
			}
		} else {
			// In this branch newValue is never null. force skips the equality check, so the filter
			// dialogs always cause a reread.
			if (!force && newValue.Equals(selectedFilterCfg)) { // It wasn't actually changed; user just selected the same value
				return;
			}
			selectedFilterCfg=newValue;
			// On a pending read the old filter is restored. If there was none, the combo goes back
			// to its first entry.
			if (!RePopulate()) {
				selectedFilterCfg=originalValue;
				if (originalValue==null) {
					selectedFilterCommand.SelectedIndex=0;
				} else {
					((BarCommand)selectedFilterCommand).Text=originalValue.Name;
				}
				return;
			}
		}
	}

	private void ClearFilter() {
		BarComboBoxCommand selectedFilterCommand=(BarComboBoxCommand)ctrlBarManager.Commands["Filter.SelectedFilter"];
		// The question is asked only when past the first page. Cancel keeps everything as it is.
		if (pageLatestPosition>1) {
			DialogResult yesNoCancel=CBMessageBox.AskYesQuestion("Would you like to display the first page of entries?");
			if (yesNoCancel==DialogResult.Cancel) {
				return;
			} else if (yesNoCancel==DialogResult.Yes) {
				// Yes clears the filter and reads from position 1. No falls through and rereads
				// from the current pageLatestPosition through SelectedFilterChanged.
				selectedFilterCommand.SelectedIndex=0;
				selectedFilterCfg=null;
				ViewFirstPage();
				return;
			}
		}
		selectedFilterCommand.SelectedIndex=0;
		SelectedFilterChanged(false);
	}

	private void ConfigureFilters() {
		// The current filter is passed in so the dialog can start from it. The combo is rebuilt
		// afterwards because filters may have been added or removed.
		ConfigureFiltersForm form=new ConfigureFiltersForm(dats, FilterTypesHelper.SyslogFilterTypes, selectedFilterCfg);
		if (DialogResult.OK==form.ShowDialog(this)) {
			SyslogViewHelper.PopulateToolbarComboBox(dats, ctrlBarManager);
			SelectFilter(form.Value.Name);
			SelectedFilterChanged(true);
		}
	}

	private void ValidatePriorityFilters() {
		// At least one priority level must stay visible. The setters catch this exception and turn
		// the level back on.
		if (!showInfo && !showWarning && !showError) {
			throw new Exception(Properties.Resources.STR_VIEW_LEVEL_ERROR);
		}
	}

	private void ShowInfoChanged() {
		ShowInfo=((BarButtonCommand)ctrlBarManager.Commands["Filter.Information"]).Checked;
	}
	private bool ShowInfo {
		set {
			BarButtonCommand infoCommand=(BarButtonCommand)ctrlBarManager.Commands["Filter.Information"];
			// Example: with Information and Warning already off, unchecking Error sets showError
			// false, validation throws, and showError and its checkbox are forced back to true.
			if (value!=showInfo) {
				showInfo=value;
				try {
					if (!showInfo) {
						ValidatePriorityFilters();
					}
				} catch(Exception ex) {
					showInfo=true;
					infoCommand.Checked=true;
					CBMessageBox.Show(ex);
					return;
				}
				// If a read is already pending, RePopulate refuses and the toggle is undone so the
				// field matches the data shown.
				if (initialized && !RePopulate()) {
					showInfo=!showInfo;
					infoCommand.Checked=showInfo;
					return;
				}
			}
			// Also runs when the value is unchanged, so the checkbox always matches the field.
			infoCommand.Checked=value;
		}
	}

	private void ShowWarningChanged() {
		ShowWarning=((BarButtonCommand)ctrlBarManager.Commands["Filter.Warning"]).Checked;
	}
	/// <summary>
	/// Follows the same validate, reread and roll-back sequence as ShowInfo.
	/// </summary>
	private bool ShowWarning {
		set {
			BarButtonCommand warningCommand=(BarButtonCommand)ctrlBarManager.Commands["Filter.Warning"];
			if (value!=showWarning) {
				showWarning=value;
				try {
					if (!showWarning) {
						ValidatePriorityFilters();
					}
				} catch(Exception ex) {
					showWarning=true;
					warningCommand.Checked=true;
					CBMessageBox.Show(ex);
					return;
				}
				if (initialized && !RePopulate()) {
					showWarning=!showWarning;
					warningCommand.Checked=showWarning;
					return;
				}
			}
			warningCommand.Checked=value;
		}
	}

	private void ShowErrorChanged() {
		ShowError=((BarButtonCommand)ctrlBarManager.Commands["Filter.Error"]).Checked;
	}
	/// <summary>
	/// Follows the same validate, reread and roll-back sequence as ShowInfo.
	/// </summary>
	private bool ShowError {
		set {
			BarButtonCommand errorCommand=(BarButtonCommand)ctrlBarManager.Commands["Filter.Error"];
			if (value!=showError) {
				showError=value;
				try {
					if (!showError) {
						ValidatePriorityFilters();
					}
				} catch(Exception ex) {
					showError=true;
					errorCommand.Checked=true;
					CBMessageBox.Show(ex);
					return;
				}
				if (initialized && !RePopulate()) {
					showError=!showError;
					errorCommand.Checked=showError;
					return;
				}
			}
			errorCommand.Checked=value;
		}
	}

	private void MessagePreviewClicked() {
		MessagePreview=((BarButtonCommand)ctrlBarManager.Commands["View.MessagePreview"]).Checked;
	}
	private bool MessagePreview {
		set {
			// The field is set before SetSectionFactory because that method reads it.
			messagePreview=value;
			SetSectionFactory();
			((BarButtonCommand)ctrlBarManager.Commands["View.MessagePreview"]).Checked=value;
		}
	}
	private void SetSectionFactory() {
		// Replacing SectionFactory changes how rows are drawn; with preview on, rows use
		// MyPreviewSectionFactory.
		if (messagePreview) {
			lst.SectionFactory=new MyPreviewSectionFactory();
		} else {
			lst.SectionFactory=new MySectionFactory();
		}
		if (initialized) {
			lst.Invalidate();
		}
	}

	/// <summary>
	/// Closing a tool window through its own caption unchecks the matching View command, so the
	/// next click reopens it.
	/// </summary>
	private void twMessage_Closed(object sender, TabbedMdiWindowEventArgs e) {
		try {
			BarButtonCommand viewMessageCommand=(BarButtonCommand)ctrlBarManager.Commands["View.Message"];
			viewMessageCommand.Checked=false;
		} catch(Exception ex) {  CBMessageBox.Show(ex);
		}
	}

	private void twNotes_Closed(object sender, TabbedMdiWindowEventArgs e) {
		try {
			BarButtonCommand viewNotesCommand=(BarButtonCommand)ctrlBarManager.Commands["View.Notes"];
			viewNotesCommand.Checked=false;
		} catch(Exception ex) {  CBMessageBox.Show(ex);
		}
	}

	private void ViewMessage() {
		BarButtonCommand viewMessageCommand=(BarButtonCommand)ctrlBarManager.Commands["View.Message"];
		// The command's Checked state has already toggled when this runs, so it states the desired
		// visibility.
		if (viewMessageCommand.Checked) {
			twMessage.Activate(true);
		} else {
			twMessage.Close();
		}
	}

	private void ViewNotes() {
		BarButtonCommand viewNotesCommand=(BarButtonCommand)ctrlBarManager.Commands["View.Notes"];
		if (viewNotesCommand.Checked) {
			twNotes.Activate(true);
		} else {
			twNotes.Close();
		}
	}

	private void SaveNotes() {
		// The same notes text is written to every selected entry, with one SetEntryNotes call per
		// entry.
		for (int i=0; i<lst.SelectedItems.Count; ++i) {
			if (lst.SelectedItems[i].Items.Length>0) {
				MyListItem item=lst.SelectedItems[i].Items[0] as MyListItem;
				if (item!=null) {
					item.Entry.Notes=txtNotes.Text;
					dats.IpcClient.SetEntryNotes(item.RepLogId, item.Entry);
				}
			}
		}
	}

	private void FilterSelectedEntry() {
		List<SyslogEntry> entries=new List<SyslogEntry>();
		for (int i=0; i<lst.SelectedItems.Count; ++i) {
			if (lst.SelectedItems[i].Items.Length>0) {
				MyListItem item=lst.SelectedItems[i].Items[0] as MyListItem;
				if (item!=null) {
					entries.Add(item.Entry);
				}
			}
		}
		// The exception is shown by the catch in ctrlBarManager_CommandClick.
		if (entries.Count==0) {
			throw new Exception("Please select an entry.");
		}
		FilterSelectedEntryForm form=new FilterSelectedEntryForm(dats, entries, selectedFilterCfg);
		if (DialogResult.OK==form.ShowDialog(this)) {
			// Apply selects the filter built by the form right away. Review first opens it for
			// editing, and only an OK with a value selects it.
			if (form.Apply) {
				SyslogViewHelper.PopulateToolbarComboBox(dats, ctrlBarManager);
				SelectFilter(form.Filter.Name);
				SelectedFilterChanged(true);
			} else if (form.Review) {
				FilterCfgForm frm = new FilterCfgForm(dats, form.Filter);
				if (DialogResult.OK == frm.ShowDialog(this) && frm.Value!=null) {
					SyslogViewHelper.PopulateToolbarComboBox(dats, ctrlBarManager);
					SelectFilter(frm.Value.Name);
					SelectedFilterChanged(true);
				}
			}
		}
	}

	private string CtrlFileName {
		get {
			// Stored as KEY.xml under the user's application data folder.
			return string.Format("{0}\\{1}.xml", FileSystemHelper.UserApplicationDataPath, KEY);
		}
	}

	private bool RePopulate() {
		// Returns false while a read is pending. Every caller uses false to roll back the change
		// it just made.
		if (lc.Active) {
			CBMessageBox.ShowWarning(Properties.Resources.STR_READ_PENDING_ERROR);
			return false;
		}
		lc.Active=true;
		// Rereads from pageLatestPosition, so a filter or level change keeps the current starting
		// position instead of jumping to the first page.
		SyslogInputData d=new SyslogInputData(Cmds.READ, pageLatestPosition, pageSize, true, showInfo, showWarning, showError, selectedFilterCfg, dayTimeXCfg);
		dats.IpcClient.QueueGetTopSyslogEntries(repLogId, d, this);
		return true;
	}

	private void DaysPerPageChanged() {
		BarComboBoxCommand daysPerPageCommand=(BarComboBoxCommand)ctrlBarManager.Commands["Page.DaysPerPage"];
		int val;
		try {
			// Text such as "abc" or "0" ends up in the catch, which rethrows with a
			// positive-number message formatted with Int32.MaxValue.
			val=Convert.ToInt32(daysPerPageCommand.ControlValue);
			if (val<1) { // zero or negative value
				throw new FormatException();
			}
		} catch(Exception ex) {
			throw new Exception(string.Format(Properties.Resources.STR_POSITIVE_NUMBER_ERROR, Int32.MaxValue));
		}
		// Choosing the same size again queues no read.
		if (pageSize==val) {
			return;
		}

		int originalValue=pageSize;
		pageSize=val;
		// A new page size always restarts from position 1.
		pageLatestPosition=1;

		if (!RePopulate()) {
			pageSize=originalValue;
			daysPerPageCommand.Text="" + pageSize;
			return;
		}
	}

	private void ViewFirstPage() {
		if (lc.Active) {
			return;
		}
		lc.Active=true;
		SyslogInputData d=new SyslogInputData(Cmds.READ, 1, pageSize, true, showInfo, showWarning, showError, selectedFilterCfg, dayTimeXCfg);
		dats.IpcClient.QueueGetTopSyslogEntries(repLogId, d, this);
	}

	private void ViewNextPage() {
		if (lc.Active) {
			return;
		}
		// A pageLatestPosition of 0 means no page has loaded, and reaching totalEntryCount means
		// this is already the last page.
		if (pageLatestPosition==0) {
			return;
		}
		if (pageOldestPosition==totalEntryCount) {
			return;
		}
		lc.Active=true;
		// The next page starts right after the current oldest entry. For example, a page showing 1
		// to 10000 of 25000 requests from 10001.
		SyslogInputData d=new SyslogInputData(Cmds.READ, pageOldestPosition+1, pageSize, true, showInfo, showWarning, showError, selectedFilterCfg, dayTimeXCfg);
		dats.IpcClient.QueueGetTopSyslogEntries(repLogId, d, this);
	}

	private void ViewPreviousPage() {
		if (lc.Active) {
			return;
		}
		// Position 1 is already the first page.
		if (pageLatestPosition==1) {
			return;
		}
		lc.Active=true;
		// Steps back by one page size, clamped to 1. For example, a latest position of 10001 with
		// size 10000 gives 1, and 5001 gives -4999, which is clamped to 1.
		int amt=pageLatestPosition-pageSize;
		if (amt<1) {
			amt=1;
		}
		// This is the only read whose fourth argument is false; all others pass true.
		SyslogInputData d=new SyslogInputData(Cmds.READ, amt, pageSize, false, showInfo, showWarning, showError, selectedFilterCfg, dayTimeXCfg);
		dats.IpcClient.QueueGetTopSyslogEntries(repLogId, d, this);
	}

	private void ViewLastPage() {
		if (lc.Active) {
			return;
		}
		if (pageLatestPosition==0) {
			return;
		}
		if (pageOldestPosition==totalEntryCount) {
			return;
		}
		lc.Active=true;
		// The last page starts so that it ends on the final entry. For example, a total of 25000
		// with size 10000 gives 15001, and a total of 4000 gives -5999, which is clamped to 1.
		int amt=totalEntryCount-pageSize+1;
		if (amt<1) {
			amt=1;
		}
		SyslogInputData d=new SyslogInputData(Cmds.READ, amt, pageSize, true, showInfo, showWarning, showError, selectedFilterCfg, dayTimeXCfg);
		dats.IpcClient.QueueGetTopSyslogEntries(repLogId, d, this);
	}

	private void GotoPage() {
		if (lc.Active) {
			return;
		}
		DateTimePickerForm form=new DateTimePickerForm();
		DateTime now=DateTime.Now;
		now=new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
		// 864000000000 ticks is one day, so midnight today plus a day minus one tick is the last
		// instant of today. That is the latest date the picker allows.
		long ticks=now.Ticks+864000000000-1;
		form.MaxDate=new DateTime(ticks);
		if (DialogResult.OK!=form.ShowDialog(this)) {
			return;
		}
		lc.Active=true;
		SyslogInputData d=new SyslogInputData(Cmds.READ, 1, pageSize, true, showInfo, showWarning, showError, selectedFilterCfg, dayTimeXCfg);
		// Reads from position 1 but starts at the picked date and time.
		d.StartDateTime=new DateTime(form.DateTimeTicks);
		dats.IpcClient.QueueGetTopSyslogEntries(repLogId, d, this);
	}

	public override void RefreshView(bool autoRefresh) {
		// Automatic refreshes are skipped unless the first page is showing, so a user reading an
		// older page is not moved.
		if (autoRefresh && pageLatestPosition>1) {
			return;
		}
		if (lc.Active) {
			return;
		}
		lc.Active=true;
		SyslogInputData d=new SyslogInputData(Cmds.READ, 1, pageSize, true, showInfo, showWarning, showError, selectedFilterCfg, dayTimeXCfg);
		dats.IpcClient.QueueGetTopSyslogEntries(repLogId, d, this);
	}

	private void Advance() {
		// Asks only while the option is Ask. The answer is kept in this field for the rest
		// of this tab's life.
		if (autoAdvanceOption==AutoAdvanceOptions.Ask) {
			AskAutoAdvanceForm advanceForm=new AskAutoAdvanceForm();
			// The wording depends on whether a filter or a hidden priority level could explain the
			// empty first page.
			if (!IsFilterApplied) {
				advanceForm.Message="The first page does not contain any entries.  Would you like to continue searching older pages for entries?";
			} else {
				advanceForm.Message="The first page does not contain any entries that match the current filter.  Would you like to continue searching older pages for entries?";
			}
			if (DialogResult.Yes==advanceForm.ShowDialog(this)) {
				autoAdvanceOption=AutoAdvanceOptions.Advance;
			} else {
				autoAdvanceOption=AutoAdvanceOptions.DoNotAdvance;
			}
		}
		if (autoAdvanceOption==AutoAdvanceOptions.Advance) {
			// When ReadStatus reaches this, lc has already been cleared, so ViewNextPage can queue
			// the older page.
			ViewNextPage();
		}
	}

	/// <summary>
	/// Button states are set before the early return, so a reset with all zeros disables all four
	/// paging buttons: 0&gt;1 and 0&lt;0 are both false.
	/// </summary>
	private void DisplayCurrentPageInfo() {
		((BarButtonCommand)ctrlBarManager.Commands["Page.FirstPage"]).Enabled=pageLatestPosition>1;
		((BarButtonCommand)ctrlBarManager.Commands["Page.PreviousPage"]).Enabled=pageLatestPosition>1;
		((BarButtonCommand)ctrlBarManager.Commands["Page.NextPage"]).Enabled=pageOldestPosition<totalEntryCount;
		((BarButtonCommand)ctrlBarManager.Commands["Page.LastPage"]).Enabled=pageOldestPosition<totalEntryCount;
		// While nothing has loaded, the label and status text keep their previous contents.
		if (pageOldestPosition==0 && pageLatestPosition==0) {
			return;
		}

		// Example: "Range: 1 - 10000    Displaying: 10000    Consolidated: 25000".
		lblPage.Text = string.Format("Range: {0} - {1}    Displaying: {2}    Consolidated: {3}", new object[] { pageLatestPosition, pageOldestPosition, lst.Items.Count, totalEntryCount});
		lblPage.Refresh();

		tsEntryCount.Text = string.Format("{0} Entries", lst.Items.Count);
		statusStrip.Refresh();
	}

	private bool IsFilterApplied {
		get {
			// True when a named filter is selected or any of the three priority levels is hidden.
			return (selectedFilterCfg!=null) || (!showInfo || !showWarning || !showError);
		}
	}

	private void ResetPaging() {
		// All three counters go to zero, which DisplayCurrentPageInfo treats as nothing loaded.
		pageLatestPosition=0;
		pageOldestPosition=0;
		totalEntryCount=0;
		DisplayCurrentPageInfo();
	}

	private void FollowUp() {
		SetFlag(EntryFlags.Flag);
	}
	private void FlagComplete() {
		SetFlag(EntryFlags.FlagComplete);
	}
	private void ClearFlag() {
		SetFlag(EntryFlags.None);
	}

	private void SetFlag(EntryFlags flag) {
		try {
			// Refresh paints the wait cursor before the loop, which makes one server call per
			// selected entry.
			this.Cursor=Cursors.WaitCursor;
			Refresh();
			for (int i=0; i<lst.SelectedItems.Count; ++i) {
				if (lst.SelectedItems[i].Items.Length>0) {
					MyListItem item=lst.SelectedItems[i].Items[0] as MyListItem;
					if (item!=null) {
						item.Entry.Flag=flag;
						dats.IpcClient.SetEntryFlag(item.RepLogId, item.Entry);
					}
				}
			}
			lst.Invalidate();
		} catch(Exception ex) { CBMessageBox.Show(ex);
		}
		this.Cursor=Cursors.Default;
	}




	protected override string Hosts {
		get {
			return repLogId.Host;
		}
	}
	protected override string Logs {
		get {
			return "Syslog";
		}
	}
	protected override string FullName {
		get {
			return string.Format("{0}\\Syslog", repLogId.Host);
		}
	}
	protected override string DisplayString {
		get {
			if (reportName!=null) {
				return reportName;
			}
			// Example: DataProviderName "Db" and host "srv" give "Db\srv: Syslog". Without a
			// provider name the result is "srv: Syslog".
			return (repLogId.DataProviderName==null ? repLogId.Host : repLogId.DataProviderName + "\\" + repLogId.Host) + ": Syslog";
		}
	}
	protected override string FilterName {
		get {
			if (selectedFilterCfg!=null) {
				return selectedFilterCfg.Name;
			}
			return null;
		}
	}
	protected override long FromTicks {
		get {
			return 0;
		}
	}
	protected override long ToTicks {
		get {
			return 0;
		}
	}

	private delegate void OnStatusReceivedDelegate(SyslogOutputMaxRowData outputData);
	public void OnStatusReceived(SyslogOutputMaxRowData outputData) {
		// IPC callbacks can arrive on a worker thread. BeginInvoke queues this same method on the
		// UI thread without blocking the caller.
		if (this.InvokeRequired) {
			this.BeginInvoke(new OnStatusReceivedDelegate(OnStatusReceived), new object[] { outputData });
		} else {
			try {
				// The control may have been closed before the queued call runs, so nothing is
				// touched once the handle is gone.
				if (!this.IsHandleCreated) {
					return;
				}
				ReadStatus(outputData);
			} catch(Exception ex) {  CBMessageBox.Show(ex);
			}
		}
	}

	private delegate void OnLogMessageReceivedDelegate(FunctionLogMessage logMessage);
	public void OnLogMessageReceived(FunctionLogMessage logMessage) {
		if (this.InvokeRequired) {
			this.BeginInvoke(new OnLogMessageReceivedDelegate(OnLogMessageReceived), new object[] { logMessage });
		} else {
			try {
				if (!this.IsHandleCreated) {
					return;
				}
				// Log messages from the IPC side only replace the read-status text.
				UpdateStatus(logMessage.Msg);
			} catch(Exception ex) {  CBMessageBox.Show(ex);
			}
		}
	}

	public void UpdateStatus(string msg) {
		tsReadStatus.Text=msg;
	}

	public void ReadStatus(SyslogOutputData d) {
		// Not applicable
		throw new NotSupportedException();
	}
	public void ReadStatus(SyslogOutputMaxRowData d) {
		// READ_STATUS carries an intermediate batch and keeps lc spinning. READ_COMPLETE and ERROR
		// end the read.
		switch(d.CmdResponse) {
			case Cmds.READ_STATUS:
				UpdateList(d);
				break;
			case Cmds.READ_COMPLETE:
				UpdateList(d);
				tsReadStatus.Text=string.Empty;
				// Cleared before the Advance check so that a follow-up read is allowed.
				lc.Active=false;
				// Auto-advance needs all of the following: the response did not move backwards,
				// the list came back empty, the server allows auto-advance, and older entries
				// exist beyond LatestPosition.
				if (pageOldestPosition <= d.OldestPosition && lst.Items.Count==0 && d.AutoAdvance && d.TotalEntryCount>d.LatestPosition) {
					Advance();
				}
				// An empty list at the end of the data is reported by throwing. OnStatusReceived's
				// catch shows the message box.
				if (pageOldestPosition >= d.TotalEntryCount && lst.Items.Count == 0) {
					if (IsFilterApplied) {
						throw new Exception("No entries found that match the filter criteria.");
					} else {
						throw new Exception("No entries found.");
					}
				}
				break;
			case Cmds.ERROR:
				UpdateList(d);
				// The exception text stays in the status bar, and the failure is also logged at
				// error priority and shown to the user.
				tsReadStatus.Text=d.Exception.Message;
				lc.Active=false;
				Status(Priority.Error, string.Format("Failed to read consolidated log.  {0}", d.Exception.Message));
				CBMessageBox.Show(d.Exception);
				break;
			default:
				break;
		}
	}

	private void UpdateList(SyslogOutputMaxRowData d) {
		// The server decides through Clear whether a response starts a new page or appends to the
		// one being built.
		if (d.Clear) {
			lst.ClearItems();
		}
		if (d.Items!=null) {
			lst.AddItems(d.Items, false);
		}
		// Every response, including intermediate ones, overwrites the paging fields and refreshes
		// the labels.
		pageLatestPosition=d.LatestPosition;
		pageOldestPosition=d.OldestPosition;
		totalEntryCount=d.TotalEntryCount;
		DisplayCurrentPageInfo();
	}




	private void SaveAsView() {
		AddViewForm addViewForm=new AddViewForm();
		if (DialogResult.OK==addViewForm.ShowDialog(this)) {
			// A name already used by a report is rejected before anything is created; the
			// exception reaches the command-click catch.
			if (dats.ReportsDat.Contains(addViewForm.ViewName)) {
				throw new Exception("The specified name is already in use.");
			}
			SetWaitCursor();
			try {
				ReportCfg reportCfg=new ReportCfg(dats);
				reportCfg.Name=addViewForm.ViewName;

				SyslogReportCfg syslogReportCfg=new SyslogReportCfg(reportCfg);
				reportCfg.BaseCfg=syslogReportCfg;

				// The saved view starts disabled and holds only this log and the selected filter.
				// The priority levels are not stored, as the message below tells the user.
				reportCfg.EnableDisableCfg.Enabled=false;
				List<RepositorySyslogId> repLogIds=new List<RepositorySyslogId>();
				repLogIds.Add(repLogId);
				syslogReportCfg.RepLogIds=repLogIds;

				if (selectedFilterCfg!=null) {
					syslogReportCfg.AddFilter(selectedFilterCfg);
				}

				dats.ReportsDat.SetItem(reportCfg, true);

				CBMessageBox.ShowInformation(string.Format("Successfully created the '{0}' view.\r\n\r\nPlease note the priority settings (e.g. information, warning, error) are not saved to the view.\r\n\r\nTo filter on priority, include priority criteria within your filter.", reportCfg.Name));
			} finally {
				SetDefaultCursor();
			}
		}
	}






	public static void Open(Dats dats, RepositorySyslogId repLog, IWin32Window owner) {
		string fullName = repLog.FullName;
		// An existing tab with this full name is reused, and nothing else happens.
		SyslogConsolidationMaxRowsCtrl ctrl=MainFormHelper.IMainForm.GetDocumentView(fullName, true) as SyslogConsolidationMaxRowsCtrl;
		if (ctrl==null) {
			if (UserPreferencesDat.PromptForFilter) {
				SelectFiltersForm selectFiltersForm=new SelectFiltersForm(dats, true);
				// Cancelling the filter prompt opens no tab.
				if (DialogResult.OK!=selectFiltersForm.ShowDialog(owner)) {
					return;
				}
				ctrl=new SyslogConsolidationMaxRowsCtrl();
				ctrl.Initialize(dats, selectFiltersForm.ShowInfo, selectFiltersForm.ShowWarning, selectFiltersForm.ShowError, selectFiltersForm.FilterCfg, selectFiltersForm.InitialDate);
			} else {
				ctrl=new SyslogConsolidationMaxRowsCtrl();
				// Without a prompt, the saved priority levels are used with no filter, and the
				// current time leaves SetCfg reading from the newest entry.
				ctrl.Initialize(dats, UserPreferencesDat.ShowInformation, UserPreferencesDat.ShowWarning, UserPreferencesDat.ShowError, null, DateTime.Now);
			}
			// The tab is added before SetCfg so that the first read's responses have a live
			// control to fill.
			MainFormHelper.IMainForm.AddDocumentView(fullName, (string.Format("{0}\\Syslog", repLog.Host)), Resources.log_view_top, ctrl);
			ctrl.SetCfg(repLog);
		}
	}

	// ******************************   ======================
	// *****************   Designer   *********************
	// ******************************   ======================

	protected override void Dispose(bool disposing) {
		// Components registered in the container, including the bar and dock managers, are
		// disposed with the control.
		if (disposing && components!=null) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds the commands and links for the popup menu and toolbars, the paging combo with its
	/// fixed size choices, the Message and Notes tool windows, the status strip and the loading
	/// circle. The three priority buttons, Message Preview, Message and Notes start checked, and
	/// the SetChildIndex calls fix the docking order of the child controls.
	/// </summary>
	private void InitializeComponent() {
		this.components = new System.ComponentModel.Container();
		BarButtonCommand filterInformationBarButtonCommand = new BarButtonCommand("Filter", "Information", "Information", -1);
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyslogConsolidationMaxRowsCtrl));
		BarButtonCommand filterWarningBarButtonCommand = new BarButtonCommand("Filter", "Warning", "Warning", -1);
		BarButtonCommand filterErrorBarButtonCommand = new BarButtonCommand("Filter", "Error", "Error", -1);
		BarLabelCommand filterLabelBarLabelCommand = new BarLabelCommand("Filter", "Filter:", "Filter:", -1);
		BarComboBoxCommand filterSelectedFilterBarComboBoxCommand = new BarComboBoxCommand("Filter", "SelectedFilter", "Filter", -1);
		BarButtonCommand filterConfigureFiltersBarButtonCommand = new BarButtonCommand("Filter", "ConfigureFilters", "Create, modify, and delete filters", -1);
		BarButtonCommand filterClearFilterBarButtonCommand = new BarButtonCommand("Filter", "ClearFilter", "", -1);
		BarButtonCommand viewMessagePreviewBarButtonCommand = new BarButtonCommand("View", "MessagePreview", "Message Preview", -1);
		BarButtonCommand editCopyBarButtonCommand = new BarButtonCommand("Edit", "Copy", "Copy", -1);
		BarButtonCommand editFindBarButtonCommand = new BarButtonCommand("Edit", "Find", "Find", -1);
		BarButtonCommand editFindNextBarButtonCommand = new BarButtonCommand("Edit", "FindNext", "Find Next", -1);
		BarButtonCommand pageFirstPageBarButtonCommand = new BarButtonCommand("Page", "FirstPage", "First Page", -1);
		BarButtonCommand pagePreviousPageBarButtonCommand = new BarButtonCommand("Page", "PreviousPage", "Previous Page", -1);
		BarButtonCommand pageNextPageBarButtonCommand = new BarButtonCommand("Page", "NextPage", "Next Page", -1);
		BarButtonCommand pageLastPageBarButtonCommand = new BarButtonCommand("Page", "LastPage", "Last Page", -1);
		BarLabelCommand pageDaysPerPageLabelBarLabelCommand = new BarLabelCommand("Page", "DaysPerPageLabel", "Entries Per Page", -1);
		BarComboBoxCommand pageDaysPerPageBarComboBoxCommand = new BarComboBoxCommand("Page", "DaysPerPage", "Entries Per Page", -1);
		BarButtonCommand pageGotoBarButtonCommand = new BarButtonCommand("Page", "Goto", "Goto", -1);
		BarButtonCommand viewMessageBarButtonCommand = new BarButtonCommand("View", "Message", "Message", -1);
		BarButtonCommand viewNotesBarButtonCommand = new BarButtonCommand("View", "Notes", "Notes", -1);
		BarButtonCommand flagFollowUpBarButtonCommand = new BarButtonCommand("Flag", "FollowUp", "Follow Up", -1);
		BarButtonCommand flagFlagCompleteBarButtonCommand = new BarButtonCommand("Flag", "FlagComplete", "Flag Complete", -1);
		BarButtonCommand flagClearFlagBarButtonCommand = new BarButtonCommand("Flag", "ClearFlag", "Clear Flag", -1);
		BarButtonCommand filterFilterSelectedEntryBarButtonCommand = new BarButtonCommand("Filter", "FilterSelectedEntry", "Filter Selected Entries...", -1);
		BarButtonCommand fileSaveNotesBarButtonCommand = new BarButtonCommand("File", "SaveNotes", "Save Notes", -1);
		BarButtonCommand fileExportBarButtonCommand = new BarButtonCommand("File", "Export", "Export", -1);
		BarButtonCommand filePrintBarButtonCommand = new BarButtonCommand("File", "Print", "Print", -1);
		BarButtonCommand fileEmailBarButtonCommand = new BarButtonCommand("File", "Email", "Email...", -1);
		BarButtonCommand fileSaveAsViewBarButtonCommand = new BarButtonCommand("File", "SaveAsView", "Save As View...", -1);
		BarButtonCommand fileEmailSelectedEntriesBarButtonCommand = new BarButtonCommand("File", "EmailSelectedEntries", "Email Selected Entries...", -1);
		BarButtonCommand filePrintSelectedEntriesBarButtonCommand = new BarButtonCommand("File", "PrintSelectedEntries", "Print Selected Entries", -1);
		PopupMenu popupMenu = new PopupMenu("Popup");
		BarButtonLink popupFilterSelectedEntryLink = new BarButtonLink(filterFilterSelectedEntryBarButtonCommand);
		BarButtonLink popupFollowUpLink = new BarButtonLink(flagFollowUpBarButtonCommand);
		BarButtonLink popupFlagCompleteLink = new BarButtonLink(flagFlagCompleteBarButtonCommand);
		BarButtonLink popupClearFlagLink = new BarButtonLink(flagClearFlagBarButtonCommand);
		BarButtonLink popupCopyLink = new BarButtonLink(editCopyBarButtonCommand);
		BarButtonLink popupExportLink = new BarButtonLink(fileExportBarButtonCommand);
		BarButtonLink popupSaveAsViewLink = new BarButtonLink(fileSaveAsViewBarButtonCommand);
		BarButtonLink popupPrintLink = new BarButtonLink(filePrintBarButtonCommand);
		BarButtonLink popupPrintSelectedEntriesLink = new BarButtonLink(filePrintSelectedEntriesBarButtonCommand);
		BarButtonLink popupEmailLink = new BarButtonLink(fileEmailBarButtonCommand);
		BarButtonLink popupEmailSelectedEntriesLink = new BarButtonLink(fileEmailSelectedEntriesBarButtonCommand);
		BarButtonLink pageFirstPageLink = new BarButtonLink(pageFirstPageBarButtonCommand);
		BarButtonLink pagePreviousPageLink = new BarButtonLink(pagePreviousPageBarButtonCommand);
		BarButtonLink pageNextPageLink = new BarButtonLink(pageNextPageBarButtonCommand);
		BarButtonLink pageLastPageLink = new BarButtonLink(pageLastPageBarButtonCommand);
		BarButtonLink pageGotoLink = new BarButtonLink(pageGotoBarButtonCommand);
		BarLabelLink pageDaysPerPageLabelLink = new BarLabelLink(pageDaysPerPageLabelBarLabelCommand);
		BarComboBoxLink pageDaysPerPageLink = new BarComboBoxLink(pageDaysPerPageBarComboBoxCommand);
		BarButtonLink notesSaveNotesLink = new BarButtonLink(fileSaveNotesBarButtonCommand);
		BarButtonLink toolMessagePreviewLink = new BarButtonLink(viewMessagePreviewBarButtonCommand);
		BarButtonLink toolMessageLink = new BarButtonLink(viewMessageBarButtonCommand);
		BarButtonLink toolNotesLink = new BarButtonLink(viewNotesBarButtonCommand);
		BarButtonLink toolFindLink = new BarButtonLink(editFindBarButtonCommand);
		BarButtonLink toolFindNextLink = new BarButtonLink(editFindNextBarButtonCommand);
		BarButtonLink toolCopyLink = new BarButtonLink(editCopyBarButtonCommand);
		BarButtonLink toolInformationLink = new BarButtonLink(filterInformationBarButtonCommand);
		BarButtonLink toolWarningLink = new BarButtonLink(filterWarningBarButtonCommand);
		BarButtonLink toolErrorLink = new BarButtonLink(filterErrorBarButtonCommand);
		BarButtonLink toolConfigureFiltersLink = new BarButtonLink(filterConfigureFiltersBarButtonCommand);
		BarLabelLink toolFilterLabelLink = new BarLabelLink(filterLabelBarLabelCommand);
		BarComboBoxLink toolSelectedFilterLink = new BarComboBoxLink(filterSelectedFilterBarComboBoxCommand);
		BarButtonLink toolClearFilterLink = new BarButtonLink(filterClearFilterBarButtonCommand);
		BarButtonLink toolFollowUpLink = new BarButtonLink(flagFollowUpBarButtonCommand);
		BarButtonLink toolFlagCompleteLink = new BarButtonLink(flagFlagCompleteBarButtonCommand);
		BarButtonLink toolClearFlagLink = new BarButtonLink(flagClearFlagBarButtonCommand);
		BarButtonLink toolExportLink = new BarButtonLink(fileExportBarButtonCommand);
		BarButtonLink toolSaveAsViewLink = new BarButtonLink(fileSaveAsViewBarButtonCommand);
		BarButtonLink toolPrintLink = new BarButtonLink(filePrintBarButtonCommand);
		BarButtonLink toolEmailLink = new BarButtonLink(fileEmailBarButtonCommand);
		this.ctrlBarManager = new BarManager(this.components);
		this.toolbarPage = new ActiproSoftware.UIStudio.Bar.ToolBar();
		this.pnlHdr = new System.Windows.Forms.Panel();
		this.lblPage = new System.Windows.Forms.Label();
		this.lst = new BinaryComponents.SuperList.ListControl();
		this.dockManager = new DockManager(this.components);
		this.twMessage = new ToolWindow();
		this.txtMessage = new CBTextBox();
		this.twNotes = new ToolWindow();
		this.pnlNotes = new System.Windows.Forms.Panel();
		this.txtNotes = new CBTextBox();
		this.toolbarNotes = new ActiproSoftware.UIStudio.Bar.ToolBar();
		this.barDockArea1 = new BarDockArea();
		this.barDockArea2 = new BarDockArea();
		this.barDockArea3 = new BarDockArea();
		this.barDockArea4 = new BarDockArea();
		this.statusStrip = new System.Windows.Forms.StatusStrip();
		this.tsReadStatus = new System.Windows.Forms.ToolStripStatusLabel();
		this.tsEntryCount = new System.Windows.Forms.ToolStripStatusLabel();
		this.toolWindowContainer1 = new ToolWindowContainer();
		this.toolBar1 = new ActiproSoftware.UIStudio.Bar.ToolBar();
		this.lc = new LoadingCircle();
		((System.ComponentModel.ISupportInitialize)(this.ctrlBarManager)).BeginInit();
		this.pnlHdr.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();
		this.twMessage.SuspendLayout();
		this.twNotes.SuspendLayout();
		this.pnlNotes.SuspendLayout();
		this.statusStrip.SuspendLayout();
		this.SuspendLayout();
		// 
		// filterInformationBarButtonCommand
		// 
		filterInformationBarButtonCommand.Checkable = true;
		filterInformationBarButtonCommand.Checked = true;
		filterInformationBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("filterInformationBarButtonCommand.Image")));
		filterInformationBarButtonCommand.Text = "Information";
		filterInformationBarButtonCommand.ToolTipText = "Display information entries";
		// 
		// filterWarningBarButtonCommand
		// 
		filterWarningBarButtonCommand.Checkable = true;
		filterWarningBarButtonCommand.Checked = true;
		filterWarningBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("filterWarningBarButtonCommand.Image")));
		filterWarningBarButtonCommand.Text = "Warning";
		filterWarningBarButtonCommand.ToolTipText = "Display warning entries";
		// 
		// filterErrorBarButtonCommand
		// 
		filterErrorBarButtonCommand.Checkable = true;
		filterErrorBarButtonCommand.Checked = true;
		filterErrorBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("filterErrorBarButtonCommand.Image")));
		filterErrorBarButtonCommand.Text = "Error";
		filterErrorBarButtonCommand.ToolTipText = "Display error entries";
		// 
		// filterLabelBarLabelCommand
		// 
		filterLabelBarLabelCommand.Text = "Filter:";
		// 
		// filterSelectedFilterBarComboBoxCommand
		// 
		filterSelectedFilterBarComboBoxCommand.Style = BarComboBoxCommandStyle.DropDownList;
		filterSelectedFilterBarComboBoxCommand.Text = "Filter";
		filterSelectedFilterBarComboBoxCommand.Width = 300;
		// 
		// filterConfigureFiltersBarButtonCommand
		// 
		filterConfigureFiltersBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("filterConfigureFiltersBarButtonCommand.Image")));
		filterConfigureFiltersBarButtonCommand.Text = "Create, modify, and delete filters";
		filterConfigureFiltersBarButtonCommand.ToolTipText = "Add, modify, and remove filters";
		// 
		// filterClearFilterBarButtonCommand
		// 
		filterClearFilterBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("filterClearFilterBarButtonCommand.Image")));
		filterClearFilterBarButtonCommand.Text = "";
		filterClearFilterBarButtonCommand.ToolTipText = "Clear the currently selected filter";
		// 
		// viewMessagePreviewBarButtonCommand
		// 
		viewMessagePreviewBarButtonCommand.Checkable = true;
		viewMessagePreviewBarButtonCommand.Checked = true;
		viewMessagePreviewBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("viewMessagePreviewBarButtonCommand.Image")));
		viewMessagePreviewBarButtonCommand.Text = "Message Preview";
		viewMessagePreviewBarButtonCommand.ToolTipText = "Previews the message within the list";
		// 
		// editCopyBarButtonCommand
		// 
		editCopyBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editCopyBarButtonCommand.Image")));
		editCopyBarButtonCommand.KeyboardShortcuts.AddRange(new BarKeyboardShortcut[] {
			new BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)});
		editCopyBarButtonCommand.Text = "Copy";
		editCopyBarButtonCommand.ToolTipText = "Copy the selected entries to the clipboard";
		// 
		// editFindBarButtonCommand
		// 
		editFindBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editFindBarButtonCommand.Image")));
		editFindBarButtonCommand.KeyboardShortcuts.AddRange(new BarKeyboardShortcut[] {
			new BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)});
		editFindBarButtonCommand.Text = "Find";
		editFindBarButtonCommand.ToolTipText = "Search the view for specific entries";
		// 
		// editFindNextBarButtonCommand
		// 
		editFindNextBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editFindNextBarButtonCommand.Image")));
		editFindNextBarButtonCommand.KeyboardShortcuts.AddRange(new BarKeyboardShortcut[] {
			new BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.F3)});
		editFindNextBarButtonCommand.Text = "Find Next";
		editFindNextBarButtonCommand.ToolTipText = "Find the next entry that matches the search criteria";
		// 
		// pageFirstPageBarButtonCommand
		// 
		pageFirstPageBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("pageFirstPageBarButtonCommand.Image")));
		pageFirstPageBarButtonCommand.Text = "First Page";
		pageFirstPageBarButtonCommand.ToolTipText = "View the first page of entries";
		// 
		// pagePreviousPageBarButtonCommand
		// 
		pagePreviousPageBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("pagePreviousPageBarButtonCommand.Image")));
		pagePreviousPageBarButtonCommand.Text = "Previous Page";
		pagePreviousPageBarButtonCommand.ToolTipText = "View the previous page of entries";
		// 
		// pageNextPageBarButtonCommand
		// 
		pageNextPageBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("pageNextPageBarButtonCommand.Image")));
		pageNextPageBarButtonCommand.Text = "Next Page";
		pageNextPageBarButtonCommand.ToolTipText = "View the next page of entries";
		// 
		// pageLastPageBarButtonCommand
		// 
		pageLastPageBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("pageLastPageBarButtonCommand.Image")));
		pageLastPageBarButtonCommand.Text = "Last Page";
		pageLastPageBarButtonCommand.ToolTipText = "View the last page of entries";
		// 
		// pageDaysPerPageLabelBarLabelCommand
		// 
		pageDaysPerPageLabelBarLabelCommand.Text = "Entries Per Page";
		// 
		// pageDaysPerPageBarComboBoxCommand
		// 
		pageDaysPerPageBarComboBoxCommand.DropDownWidth = 70;
		pageDaysPerPageBarComboBoxCommand.Items.Add("100");
		pageDaysPerPageBarComboBoxCommand.Items.Add("1000");
		pageDaysPerPageBarComboBoxCommand.Items.Add("10000");
		pageDaysPerPageBarComboBoxCommand.Items.Add("100000");
		pageDaysPerPageBarComboBoxCommand.Items.Add("200000");
		pageDaysPerPageBarComboBoxCommand.Items.Add("500000");
		pageDaysPerPageBarComboBoxCommand.Items.Add("1000000");
		pageDaysPerPageBarComboBoxCommand.Text = "Entries Per Page";
		pageDaysPerPageBarComboBoxCommand.ToolTipText = "Specifies the number of entries to display on each page";
		pageDaysPerPageBarComboBoxCommand.Width = 70;
		// 
		// pageGotoBarButtonCommand
		// 
		pageGotoBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("pageGotoBarButtonCommand.Image")));
		pageGotoBarButtonCommand.Text = "Goto";
		pageGotoBarButtonCommand.ToolTipText = "Goto page";
		// 
		// viewMessageBarButtonCommand
		// 
		viewMessageBarButtonCommand.Checkable = true;
		viewMessageBarButtonCommand.Checked = true;
		viewMessageBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("viewMessageBarButtonCommand.Image")));
		viewMessageBarButtonCommand.Text = "Message";
		viewMessageBarButtonCommand.ToolTipText = "Displays the full message in a docking window";
		// 
		// viewNotesBarButtonCommand
		// 
		viewNotesBarButtonCommand.Checkable = true;
		viewNotesBarButtonCommand.Checked = true;
		viewNotesBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("viewNotesBarButtonCommand.Image")));
		viewNotesBarButtonCommand.Text = "Notes";
		viewNotesBarButtonCommand.ToolTipText = "View user notes";
		// 
		// flagFollowUpBarButtonCommand
		// 
		flagFollowUpBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("flagFollowUpBarButtonCommand.Image")));
		flagFollowUpBarButtonCommand.Text = "Follow Up";
		flagFollowUpBarButtonCommand.ToolTipText = "Flag the selected entry for follow up";
		// 
		// flagFlagCompleteBarButtonCommand
		// 
		flagFlagCompleteBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("flagFlagCompleteBarButtonCommand.Image")));
		flagFlagCompleteBarButtonCommand.Text = "Flag Complete";
		flagFlagCompleteBarButtonCommand.ToolTipText = "Flag the selected entry as complete";
		// 
		// flagClearFlagBarButtonCommand
		// 
		flagClearFlagBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("flagClearFlagBarButtonCommand.Image")));
		flagClearFlagBarButtonCommand.Text = "Clear Flag";
		flagClearFlagBarButtonCommand.ToolTipText = "Clear the flag on the selected entry";
		// 
		// filterFilterSelectedEntryBarButtonCommand
		// 
		filterFilterSelectedEntryBarButtonCommand.Text = "Filter Selected Entries...";
		// 
		// fileSaveNotesBarButtonCommand
		// 
		fileSaveNotesBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("fileSaveNotesBarButtonCommand.Image")));
		fileSaveNotesBarButtonCommand.Text = "Save Notes";
		fileSaveNotesBarButtonCommand.ToolTipText = "Save user notes";
		// 
		// fileExportBarButtonCommand
		// 
		fileExportBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("fileExportBarButtonCommand.Image")));
		fileExportBarButtonCommand.Text = "Export";
		fileExportBarButtonCommand.ToolTipText = "Export the current page";
		// 
		// filePrintBarButtonCommand
		// 
		filePrintBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("filePrintBarButtonCommand.Image")));
		filePrintBarButtonCommand.Text = "Print";
		filePrintBarButtonCommand.ToolTipText = "Print the current page";
		// 
		// fileEmailBarButtonCommand
		// 
		fileEmailBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("fileEmailBarButtonCommand.Image")));
		fileEmailBarButtonCommand.Text = "Email...";
		fileEmailBarButtonCommand.ToolTipText = "Email the current page";
		// 
		// fileSaveAsViewBarButtonCommand
		// 
		fileSaveAsViewBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("fileSaveAsViewBarButtonCommand.Image")));
		fileSaveAsViewBarButtonCommand.Text = "Save As View...";
		fileSaveAsViewBarButtonCommand.ToolTipText = "Saves the current merge and filter to a view";
		// 
		// fileEmailSelectedEntriesBarButtonCommand
		// 
		fileEmailSelectedEntriesBarButtonCommand.Text = "Email Selected Entries...";
		fileEmailSelectedEntriesBarButtonCommand.ToolTipText = "Email the selected entries";
		// 
		// filePrintSelectedEntriesBarButtonCommand
		// 
		filePrintSelectedEntriesBarButtonCommand.Text = "Print Selected Entries";
		// 
		// ctrlBarManager
		// 
		this.ctrlBarManager.Commands.AddRange(new BarCommand[] {
			filterInformationBarButtonCommand,
			filterWarningBarButtonCommand,
			filterErrorBarButtonCommand,
			filterLabelBarLabelCommand,
			filterSelectedFilterBarComboBoxCommand,
			filterConfigureFiltersBarButtonCommand,
			filterClearFilterBarButtonCommand,
			viewMessagePreviewBarButtonCommand,
			editCopyBarButtonCommand,
			editFindBarButtonCommand,
			editFindNextBarButtonCommand,
			pageFirstPageBarButtonCommand,
			pagePreviousPageBarButtonCommand,
			pageNextPageBarButtonCommand,
			pageLastPageBarButtonCommand,
			pageDaysPerPageLabelBarLabelCommand,
			pageDaysPerPageBarComboBoxCommand,
			pageGotoBarButtonCommand,
			viewMessageBarButtonCommand,
			viewNotesBarButtonCommand,
			flagFollowUpBarButtonCommand,
			flagFlagCompleteBarButtonCommand,
			flagClearFlagBarButtonCommand,
			filterFilterSelectedEntryBarButtonCommand,
			fileSaveNotesBarButtonCommand,
			fileExportBarButtonCommand,
			filePrintBarButtonCommand,
			fileEmailBarButtonCommand,
			fileSaveAsViewBarButtonCommand,
			fileEmailSelectedEntriesBarButtonCommand,
			filePrintSelectedEntriesBarButtonCommand});
		this.ctrlBarManager.HostContainerControl = this;
		popupFollowUpLink.BeginAGroup = true;
		popupCopyLink.BeginAGroup = true;
		popupExportLink.BeginAGroup = true;
		popupMenu.CommandLinks.AddRange(new BarCommandLink[] {
			popupFilterSelectedEntryLink,
			popupFollowUpLink,
			popupFlagCompleteLink,
			popupClearFlagLink,
			popupCopyLink,
			popupExportLink,
			popupSaveAsViewLink,
			popupPrintLink,
			popupPrintSelectedEntriesLink,
			popupEmailLink,
			popupEmailSelectedEntriesLink});
		this.ctrlBarManager.PopupMenus.Add(popupMenu);
		this.ctrlBarManager.CommandClick += new BarCommandLinkEventHandler(this.ctrlBarManager_CommandClick);
		// 
		// toolbarPage
		// 
		this.toolbarPage.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		this.toolbarPage.BarManager = this.ctrlBarManager;
		pagePreviousPageLink.DisplayStyle = BarCommandLinkDisplayStyle.ImageAndText;
		pageNextPageLink.DisplayStyle = BarCommandLinkDisplayStyle.ImageAndText;
		this.toolbarPage.CommandLinks.AddRange(new BarCommandLink[] {
			pageFirstPageLink,
			pagePreviousPageLink,
			pageNextPageLink,
			pageLastPageLink,
			pageGotoLink,
			pageDaysPerPageLabelLink,
			pageDaysPerPageLink});
		this.toolbarPage.Location = new System.Drawing.Point(392, 4);
		this.toolbarPage.Name = "toolbarPage";
		this.toolbarPage.Size = new System.Drawing.Size(400, 25);
		this.toolbarPage.TabIndex = 1;
		this.toolbarPage.Text = "Page";
		// 
		// pnlHdr
		// 
		this.pnlHdr.Controls.Add(this.lc);
		this.pnlHdr.Controls.Add(this.lblPage);
		this.pnlHdr.Controls.Add(this.toolbarPage);
		this.pnlHdr.Dock = System.Windows.Forms.DockStyle.Top;
		this.pnlHdr.Location = new System.Drawing.Point(0, 64);
		this.pnlHdr.Name = "pnlHdr";
		this.pnlHdr.Size = new System.Drawing.Size(800, 32);
		this.pnlHdr.TabIndex = 1;
		// 
		// lblPage
		// 
		this.lblPage.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.lblPage.AutoEllipsis = true;
		this.lblPage.Location = new System.Drawing.Point(40, 8);
		this.lblPage.Name = "lblPage";
		this.lblPage.Size = new System.Drawing.Size(344, 13);
		this.lblPage.TabIndex = 0;
		// 
		// lst
		// 
		this.lst.Dock = System.Windows.Forms.DockStyle.Fill;
		this.lst.IndentColor = System.Drawing.Color.Transparent;
		this.lst.Location = new System.Drawing.Point(0, 121);
		this.lst.Name = "lst";
		this.lst.SeparatorColor = System.Drawing.Color.Silver;
		this.lst.Size = new System.Drawing.Size(800, 211);
		this.lst.TabIndex = 4;
		this.lst.RowFocusChanged += new BinaryComponents.SuperList.ListControl.RowFocusChangedEventArgsHandler(this.lst_RowFocusChanged);
		this.lst.RowDoubleClicked += new System.EventHandler(this.lst_RowDoubleClicked);
		this.lst.MouseClickedCell += new BinaryComponents.SuperList.ListControl.CellMouseClickedEventArgsHandler(this.lst_MouseClickedCell);
		this.lst.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lst_MouseUp);
		// 
		// dockManager
		// 
		this.dockManager.HostContainerControl = this;
		// 
		// twMessage
		// 
		this.twMessage.Controls.Add(this.txtMessage);
		this.twMessage.Dock = System.Windows.Forms.DockStyle.Fill;
		this.twMessage.DockedSize = new System.Drawing.Size(218, 242);
		this.twMessage.DockManager = this.dockManager;
		this.twMessage.Image = Properties.Resources.message;
		this.twMessage.Key = "twMessage";
		this.twMessage.Location = new System.Drawing.Point(0, 0);
		this.twMessage.Name = "twMessage";
		this.twMessage.Size = new System.Drawing.Size(800, 200);
		this.twMessage.TabIndex = 0;
		this.twMessage.Text = "Message";
		this.twMessage.Closed += new TabbedMdiWindowEventHandler(this.twMessage_Closed);
		// 
		// txtMessage
		// 
		this.txtMessage.BackColor = System.Drawing.SystemColors.Window;
		this.txtMessage.Dock = System.Windows.Forms.DockStyle.Fill;
		this.txtMessage.Location = new System.Drawing.Point(0, 0);
		this.txtMessage.Multiline = true;
		this.txtMessage.Name = "txtMessage";
		this.txtMessage.ReadOnly = true;
		this.txtMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
		this.txtMessage.Size = new System.Drawing.Size(800, 200);
		this.txtMessage.TabIndex = 0;
		// 
		// twNotes
		// 
		this.twNotes.Controls.Add(this.pnlNotes);
		this.twNotes.Dock = System.Windows.Forms.DockStyle.Fill;
		this.twNotes.DockedSize = new System.Drawing.Size(218, 242);
		this.twNotes.DockManager = this.dockManager;
		this.twNotes.Image = Properties.Resources.notes;
		this.twNotes.Key = "twNotes";
		this.twNotes.Location = new System.Drawing.Point(0, 0);
		this.twNotes.Name = "twNotes";
		this.twNotes.Size = new System.Drawing.Size(800, 200);
		this.twNotes.TabIndex = 0;
		this.twNotes.Text = "Notes";
		this.twNotes.Closed += new TabbedMdiWindowEventHandler(this.twNotes_Closed);
		// 
		// pnlNotes
		// 
		this.pnlNotes.Controls.Add(this.txtNotes);
		this.pnlNotes.Controls.Add(this.toolbarNotes);
		this.pnlNotes.Dock = System.Windows.Forms.DockStyle.Fill;
		this.pnlNotes.Location = new System.Drawing.Point(0, 0);
		this.pnlNotes.Name = "pnlNotes";
		this.pnlNotes.Size = new System.Drawing.Size(800, 200);
		this.pnlNotes.TabIndex = 9;
		// 
		// txtNotes
		// 
		this.txtNotes.Dock = System.Windows.Forms.DockStyle.Fill;
		this.txtNotes.Location = new System.Drawing.Point(0, 25);
		this.txtNotes.Multiline = true;
		this.txtNotes.Name = "txtNotes";
		this.txtNotes.Size = new System.Drawing.Size(800, 175);
		this.txtNotes.TabIndex = 0;
		// 
		// toolbarNotes
		// 
		this.toolbarNotes.BarManager = this.ctrlBarManager;
		this.toolbarNotes.CommandLinks.AddRange(new BarCommandLink[] {
			notesSaveNotesLink});
		this.toolbarNotes.Dock = System.Windows.Forms.DockStyle.Top;
		this.toolbarNotes.Location = new System.Drawing.Point(0, 0);
		this.toolbarNotes.Name = "toolbarNotes";
		this.toolbarNotes.Size = new System.Drawing.Size(800, 25);
		this.toolbarNotes.TabIndex = 0;
		this.toolbarNotes.Text = "Notes";
		// 
		// barDockArea1
		// 
		this.barDockArea1.BarManager = this.ctrlBarManager;
		this.barDockArea1.Dock = System.Windows.Forms.DockStyle.Left;
		this.barDockArea1.Location = new System.Drawing.Point(0, 0);
		this.barDockArea1.Name = "barDockArea1";
		this.barDockArea1.Size = new System.Drawing.Size(0, 600);
		this.barDockArea1.TabIndex = 9;
		this.barDockArea1.TabStop = false;
		// 
		// barDockArea2
		// 
		this.barDockArea2.BarManager = this.ctrlBarManager;
		this.barDockArea2.Dock = System.Windows.Forms.DockStyle.Top;
		this.barDockArea2.Location = new System.Drawing.Point(0, 0);
		this.barDockArea2.Name = "barDockArea2";
		this.barDockArea2.Size = new System.Drawing.Size(800, 0);
		this.barDockArea2.TabIndex = 10;
		this.barDockArea2.TabStop = false;
		// 
		// barDockArea3
		// 
		this.barDockArea3.BarManager = this.ctrlBarManager;
		this.barDockArea3.Dock = System.Windows.Forms.DockStyle.Right;
		this.barDockArea3.Location = new System.Drawing.Point(800, 0);
		this.barDockArea3.Name = "barDockArea3";
		this.barDockArea3.Size = new System.Drawing.Size(0, 600);
		this.barDockArea3.TabIndex = 11;
		this.barDockArea3.TabStop = false;
		// 
		// barDockArea4
		// 
		this.barDockArea4.BarManager = this.ctrlBarManager;
		this.barDockArea4.Dock = System.Windows.Forms.DockStyle.Bottom;
		this.barDockArea4.Location = new System.Drawing.Point(0, 600);
		this.barDockArea4.Name = "barDockArea4";
		this.barDockArea4.Size = new System.Drawing.Size(800, 0);
		this.barDockArea4.TabIndex = 12;
		this.barDockArea4.TabStop = false;
		// 
		// statusStrip
		// 
		this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsReadStatus,
			this.tsEntryCount});
		this.statusStrip.Location = new System.Drawing.Point(0, 578);
		this.statusStrip.Name = "statusStrip";
		this.statusStrip.Size = new System.Drawing.Size(800, 22);
		this.statusStrip.TabIndex = 13;
		// 
		// tsReadStatus
		// 
		this.tsReadStatus.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
		this.tsReadStatus.Name = "tsReadStatus";
		this.tsReadStatus.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
		this.tsReadStatus.Size = new System.Drawing.Size(732, 17);
		this.tsReadStatus.Spring = true;
		this.tsReadStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// tsEntryCount
		// 
		this.tsEntryCount.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
		this.tsEntryCount.Name = "tsEntryCount";
		this.tsEntryCount.Size = new System.Drawing.Size(53, 17);
		this.tsEntryCount.Text = "0 Entries";
		// 
		// toolWindowContainer1
		// 
		this.toolWindowContainer1.Dock = System.Windows.Forms.DockStyle.Bottom;
		this.toolWindowContainer1.DockManager = this.dockManager;
		this.toolWindowContainer1.Location = new System.Drawing.Point(0, 332);
		this.toolWindowContainer1.Name = "toolWindowContainer1";
		this.toolWindowContainer1.Size = new System.Drawing.Size(800, 246);
		this.toolWindowContainer1.TabIndex = 14;
		this.toolWindowContainer1.Controls.Add(this.twMessage);
		this.toolWindowContainer1.Controls.Add(this.twNotes);
		// 
		// toolBar1
		// 
		this.toolBar1.BarManager = this.ctrlBarManager;
		toolFindLink.BeginAGroup = true;
		toolInformationLink.BeginAGroup = true;
		toolConfigureFiltersLink.BeginAGroup = true;
		toolFollowUpLink.BeginAGroup = true;
		toolExportLink.BeginAGroup = true;
		this.toolBar1.CommandLinks.AddRange(new BarCommandLink[] {
			toolMessagePreviewLink,
			toolMessageLink,
			toolNotesLink,
			toolFindLink,
			toolFindNextLink,
			toolCopyLink,
			toolInformationLink,
			toolWarningLink,
			toolErrorLink,
			toolConfigureFiltersLink,
			toolFilterLabelLink,
			toolSelectedFilterLink,
			toolClearFilterLink,
			toolFollowUpLink,
			toolFlagCompleteLink,
			toolClearFlagLink,
			toolExportLink,
			toolSaveAsViewLink,
			toolPrintLink,
			toolEmailLink});
		this.toolBar1.Dock = System.Windows.Forms.DockStyle.Top;
		this.toolBar1.Location = new System.Drawing.Point(0, 96);
		this.toolBar1.Name = "toolBar1";
		this.toolBar1.Size = new System.Drawing.Size(800, 25);
		this.toolBar1.TabIndex = 20;
		this.toolBar1.Text = "toolBar1";
		// 
		// lc
		// 
		this.lc.Active = false;
		this.lc.ActiveColor = System.Drawing.Color.FromArgb(255, 64, 0);
		this.lc.Color = System.Drawing.Color.DarkGray;
		this.lc.Dock = System.Windows.Forms.DockStyle.Left;
		this.lc.InnerCircleRadius = 5;
		this.lc.Location = new System.Drawing.Point(0, 0);
		this.lc.Name = "lc";
		this.lc.NumberSpoke = 12;
		this.lc.OuterCircleRadius = 11;
		this.lc.RotationSpeed = 100;
		this.lc.Size = new System.Drawing.Size(32, 32);
		this.lc.SpokeThickness = 2;
		this.lc.StylePreset = LoadingCircle.StylePresets.MacOSX;
		// 
		// SyslogConsolidationMaxRowsCtrl
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		this.Controls.Add(this.lst);
		this.Controls.Add(this.toolBar1);
		this.Controls.Add(this.pnlHdr);
		this.Controls.Add(this.toolWindowContainer1);
		this.Controls.Add(this.statusStrip);
		this.Controls.Add(this.barDockArea3);
		this.Controls.Add(this.barDockArea1);
		this.Controls.Add(this.barDockArea4);
		this.Controls.Add(this.barDockArea2);
		this.Image = Properties.Resources.log_view_top;
		this.Name = KEY;
		this.Size = new System.Drawing.Size(800, 600);
		this.Title = "Top 10000 Consolidated Log Entries";
		this.Controls.SetChildIndex(this.barDockArea2, 0);
		this.Controls.SetChildIndex(this.barDockArea4, 0);
		this.Controls.SetChildIndex(this.barDockArea1, 0);
		this.Controls.SetChildIndex(this.barDockArea3, 0);
		this.Controls.SetChildIndex(this.statusStrip, 0);
		this.Controls.SetChildIndex(this.toolWindowContainer1, 0);
		this.Controls.SetChildIndex(this.pnlHdr, 0);
		this.Controls.SetChildIndex(this.toolBar1, 0);
		this.Controls.SetChildIndex(this.lst, 0);
		((System.ComponentModel.ISupportInitialize)(this.ctrlBarManager)).EndInit();
		this.pnlHdr.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(this.dockManager)).EndInit();
		this.twMessage.ResumeLayout(false);
		this.twMessage.PerformLayout();
		this.twNotes.ResumeLayout(false);
		this.pnlNotes.ResumeLayout(false);
		this.pnlNotes.PerformLayout();
		this.statusStrip.ResumeLayout(false);
		this.statusStrip.PerformLayout();
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}

}
