/*
 * A document view that pages through consolidated entries of one repository text log and shows
 * them in a list where users can flag entries, write notes on them and filter them. Open finds or
 * creates the view, Initialize restores layout, font, preferences and the selected filter, and
 * SetCfg sends the first read. Each read this class starts sets lc.Active, which works as the
 * shared busy flag, and paging requests are ignored or refused while it is set. Server replies
 * arrive through OnStatusReceived, are marshalled to the UI thread and go to ReadStatus.
 * ReadStatus calls UpdateList to add rows and record the page positions, and READ_COMPLETE or
 * ERROR clears lc.Active. Close saves the dock layout, the list state and the selected filter id.
 */
#region UsingDirectives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using ActiproSoftware.UIStudio.Dock;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logs.Entries;
using ServerManager.Lib.Logs.TextLogs.Entries;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Reports.LogMonitors.TextLogs.Standard;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Views.TextLogs;
#endregion

namespace ServerManager.Lib.Views.TextLogs
{
	///<summary></summary>
	public class TextLogConsolidationMaxRowsCtrl:BaseTextLogConsolidationCtrl,ITextLogReaderCtrl,IOnFiltersUpdated,ITextLogMaxRowReaderObserver,ILogMessageObserver
	{
		#region Declarations
		
		/// <summary>
		/// Names the serialized list-state file through CtrlFileName.
		/// </summary>
		public const string KEY="TextLogConsolidationMaxRowsCtrl2";

		/// <summary>
		/// Number of entries asked for in each read. Initialize resets it to 10000, and the Entries
		/// Per Page combo can change it later.
		/// </summary>
		int pageSize=10000;

		/// <summary>
		/// Passed unchanged into every TextLogInputData request this view builds.
		/// </summary>
		DayTimeXCfg dayTimeXCfg;

		/// <summary>
		/// Used only by SetCfg, and only when it falls before today.
		/// </summary>
		DateTime initialDate;

		/// <summary>
		/// Starts as a copy of the user preference, so Advance can replace Ask with the user's
		/// answer without writing the preference back.
		/// </summary>
		AutoAdvanceOptions autoAdvanceOption;

		/// <summary>
		/// Latest, oldest and total positions as reported by the last server reply. ResetPaging
		/// sets all three to 0, meaning nothing has been read yet. A latest position of 1 means the
		/// first page is shown, and oldest equal to total means the end has been reached.
		/// </summary>
		int pageLatestPosition;
		int pageOldestPosition;
		int totalEntryCount;

		/// <summary>
		/// Set by SetCfg. Paging, flags, notes and the host/log properties all read it, so SetCfg
		/// must run before any of them.
		/// </summary>
		RepositoryTextLogId repLogId;

		/// <summary>
		/// Null means no filter. It is what every read request sends, and what Close saves as the
		/// preferred filter.
		/// </summary>
		FilterCfg selectedFilterCfg;

		/// <summary>A CSV filter shows one column per field instead of the saved layout.</summary>
		bool IsCsvView
		{
			// Initialize checks this and does not restore the saved column layout for CSV views.
			get { return (selectedFilterCfg != null) && (selectedFilterCfg.Type == FilterTypes.CSV); }
		}

		///<summary></summary>
		public TextLogConsolidationMaxRowsCtrl()
		{			
			// Creates lst and the other child controls, so it has to run before lst is used below.
			InitializeComponent();

			// Hands lst to the base class, which works on ListControl.
			ListControl=lst;

			InitializeList();
		}
		///<summary>Initialize</summary>
		public void Initialize(Dats dats,FilterCfg filterCfg,DateTime initialDate)
		{
			// Stored first because the filter combo and later reads depend on dats.
			this.dats=dats;

			try
			{
				// The dock layout is loaded only from an existing, non-empty file. Any failure in
				// this block is swallowed so the view still opens with its default layout.
				FileInfo fortilogFile=new FileInfo(DockManagerStateFileName);
				if(fortilogFile.Exists && fortilogFile.Length>0 )
				{
					dockManager.LoadToolWindowLayoutFromFile(fortilogFile.FullName);
				}

				Font font=UserPreferencesDat.TextLogFont;
				if(font!=null) lst.Font=font;

				// Copied so that the Ask answer given in Advance applies only to this view.
				autoAdvanceOption=UserPreferencesDat.AutoAdvanceOption;

				// The page size is not restored from preferences. It always starts at 10000, and
				// the combo is set to match.
				pageSize=10000;
				((BarComboBoxCommand)ctrlBarManager.Commands["Page.DaysPerPage"]).ControlValue=pageSize.ToString();
			}
			catch(Exception){}
			
			//Must add custom control sections
			lst.SectionFactory=new MySectionFactory();

			((BarButtonCommand)ctrlBarManager.Commands["View.Notes"]).Checked=twNotes.Active;

			//Populate filters
			TextLogViewHelper.PopulateToolbarComboBox(dats,ctrlBarManager);
			// Selects the combo item whose text equals the name. If no item matches, the combo
			// keeps whatever PopulateToolbarComboBox selected.
			if(filterCfg!=null) SelectFilter(filterCfg.Name);
			BarComboBoxCommand command=(BarComboBoxCommand)ctrlBarManager.Commands["Filter.SelectedFilter"];
			// The active filter is read back from the combo rather than taken from filterCfg, so
			// it matches what the toolbar shows. It is null when the selected item is not a
			// FilterCfg.
			selectedFilterCfg=command.SelectedItem as FilterCfg;

			//Deserialize List control
			try { if(!IsCsvView) lst.DeSerializeState(CtrlFileName); }
			catch(Exception){}

			// Only stored here; SetCfg decides whether it becomes the read's start time.
			this.initialDate=initialDate;
		}
		///<summary>Set the configuration and begin reading from the text log</summary>
		public void SetCfg(RepositoryTextLogId repLogId)
		{
			// Must run after Initialize, because it uses dats, pageSize and selectedFilterCfg.
			this.repLogId=repLogId;
			Title=string.Format("{0} (Top 10000 Consolidated Log Entries)",repLogId.Log);
			Detail=string.Format("Database:  {0}",repLogId.DataProviderCfg.Name);

			// Zeroes the positions and disables the paging buttons until the first reply arrives.
			ResetPaging();
			lc.Active=true;
			
			// Reads pageSize entries starting at position 1. ViewPreviousPage is the only request
			// in this class that passes false for the boolean argument.
			TextLogInputData inputData=new TextLogInputData(Cmds.READ,1,pageSize,true,selectedFilterCfg,dayTimeXCfg);

			//Set start date time
			DateTime now=DateTime.Now;
			// Only a date before today sets a start time. For example, with initialDate on day 40
			// and today on day 45 of the same year, 40<45 sets it, and any earlier year also sets
			// it. Today's date leaves it unset, so the read begins at position 1 with no start
			// time.
			if(initialDate.Year<now.Year || (initialDate.Year==now.Year && initialDate.DayOfYear<now.DayOfYear))
				inputData.StartDateTime=initialDate;

			// Passing this as the observer routes the replies to OnStatusReceived.
			dats.IpcClient.QueueGetTopTextLogEntries(repLogId,inputData,this);
		}
		///<summary>The document tab was closed.  Serialize and cleanup.</summary>
		public override void Close(TabbedMdiWindowClosingEventArgs e) 
		{
			// The list state and preferences are saved even when the dock layout is skipped during
			// disposal. Any failure is shown to the user.
			try
			{
				//Serialize dock manager
				if(!isDisposing) dockManager.SaveToolWindowLayoutToFile(DockManagerStateFileName);

				//Serialize List control
				lst.SerializeState(CtrlFileName);

				//Save user preferences file
				if(selectedFilterCfg==null) UserPreferencesDat.SelectedTextLogFilterId=0;
				else UserPreferencesDat.SelectedTextLogFilterId=selectedFilterCfg.Id;

				// A selected filter id of 0 is written when no filter is selected.
				UserPreferencesDat.Instance.Save();
			}
			catch(Exception ex)
			{
				CBMessageBox.Show(ex);
			}

			// Runs even if saving failed, so the tab still closes.
			base.Close(e);
		}
		///<summary>Process the clicked command</summary>
		public override bool MainBarManager_CommandClick(object sender,ActiproSoftware.UIStudio.Bar.BarCommandLinkEventArgs e) 
		{
			// The base class gets the command first and reports true when it has handled it.
			if(base.MainBarManager_CommandClick(sender,e)) return true;

			switch(e.Command.FullName)
			{
				case "Edit.Find":
					Find();
					break;
				case "Edit.FindNext":
					FindNext();
					break;
				case "Edit.Copy":
					Copy();
					break;
				case "View.Refresh":
					RefreshView(false);
					break;
				default:
					// Returning false lets the main form pass the command on to other handlers.
					return false; //We didn't process this command
			} 

			//We did process this command
			return true;
		}
		///<summary>The user clicked a toolbar command control</summary>
		private void ctrlBarManager_CommandClick(object sender,BarCommandLinkEventArgs e)
		{
			try
			{
				// The catch below only shows the error, so SetDefaultCursor afterwards always
				// restores the cursor.
				SetWaitCursor();

				switch(e.Command.FullName)
				{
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
					case "File.DownloadNow":
						// Uses repLogId, so it depends on SetCfg having run.
						DownloadNow(repLogId); //from super class
						break;
					case "File.WindowsExplorer":
						WindowsExplorer();
						break;
					case "Filter.ConfigureFilters":
						ConfigureFilters();
						break;
					case "Filter.FilterSelectedEntry":
						FilterSelectedEntry();
						break;
					case "Filter.SelectedFilter":
						// False means the list is reread only when the chosen filter differs from
						// the current one.
						SelectedFilterChanged(false);
						break;
					case "Filter.ClearFilter":
						ClearFilter();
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
					case "View.Notes":
						ViewNotes();
						break;
					case "Page.DaysPerPage":
						// Despite the command name, the value is the number of entries per page.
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
			}
			catch(Exception ex)
			{
				CBMessageBox.Show(ex);
			}

			SetDefaultCursor();
		}
		///<summary>Mouse up event.  Show popup menu.</summary>
		private void lst_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				// Only a right-click opens the context menu, at the current screen position of the
				// mouse.
				if(e.Button==MouseButtons.Right)
					ctrlBarManager.PopupMenus["Popup"].Show(this,Control.MousePosition,false);
			}
			catch(Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}
		private void lst_RowFocusChanged(object sender,ListControl.RowFocusChangedEventArgs eventArgs)
		{
			try
			{
				// Notes are shown only for a focused non-group row that holds an item. Group rows,
				// an empty row or losing focus clear the notes box.
				if(eventArgs.NewFocus!=null && eventArgs.NewFocus is ListSection.NonGroupRow && eventArgs.NewFocus.Items.Length>0)
				{
					MyListItem item=eventArgs.NewFocus.Items[0] as MyListItem;
					this.txtNotes.Text=item.Entry.Notes;
					// Repaints immediately only when the notes window is visible.
					if(this.txtNotes.Visible) this.txtNotes.Refresh();
				}
				else
				{
					this.txtNotes.Text=string.Empty;
				}
			}
			catch(Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}
		///<summary>The user single clicked on a cell.</summary>
		private void lst_MouseClickedCell(object sender,ListControl.CellEventArgs e)
		{
			try
			{
				//This is a flag cell click event
				if(e.Cell is FlagCellSection)
				{
					// Each click moves the flag one step: None to Flag, Flag to FlagComplete,
					// FlagComplete back to None. Any other value returns before anything is sent
					// to the server.
					MyListItem item=(MyListItem)e.Cell.Item;
					switch(item.Entry.Flag)
					{
						case EntryFlags.None:
							item.Entry.Flag=EntryFlags.Flag;
							break;
						case EntryFlags.Flag:
							item.Entry.Flag=EntryFlags.FlagComplete;
							break;
						case EntryFlags.FlagComplete:
							item.Entry.Flag=EntryFlags.None;
							break;
						default:
							return;
					}
				
					// The finally block restores the cursor on every path, including the early
					// return.
					SetWaitCursor();

					//Send the flag to the server
					dats.IpcClient.SetEntryFlag(repLogId,item.Entry);

					//Redraw the view
					lst.Invalidate();
				}
			}
			catch(Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			finally
			{
				SetDefaultCursor();
			}
		}
		///<summary>The user double clicked a row.</summary>
		private void lst_RowDoubleClicked(object sender, EventArgs e)
		{
		}
		///<summary>The filters dat has been updated.</summary>
		public void OnFiltersDatUpdated()
		{
			// Rebuilds the combo first, then compares the resulting selection with the current
			// filter, so the list is reread only if the effective filter changed.
			try
			{
				SetWaitCursor();

				//Repopulate contents
				TextLogViewHelper.PopulateToolbarComboBox(dats,ctrlBarManager);

				//Select the current filter
				SelectedFilterChanged(false);
			}
			catch(Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			SetDefaultCursor();
		}
		///<summary>Select the filter by the filter name.</summary>
		private void SelectFilter(string filterName)
		{
			//Select the filter
			BarComboBoxCommand command=(BarComboBoxCommand)ctrlBarManager.Commands["Filter.SelectedFilter"];
			// An empty name selects index 0, which ClearFilter also uses as the no-filter entry.
			// Otherwise the first item whose text equals the name wins, and if none matches the
			// selection is left as it was.
			if(string.IsNullOrEmpty(filterName)) command.SelectedIndex=0;
			else
			{
				for(int i=0;i<command.Items.Count;i++)
				{
					if(command.Items[i].ToString()==filterName)
					{
						command.SelectedIndex=i;
						break;
					}
				}
			}
		}
		///<summary>User chose a new filter, try to select the filter.  If unsuccessful revert to the previously selected filter.</summary>
		private void SelectedFilterChanged(bool force)
		{
			// Handles three cases: both old and new are null, which does nothing; the new one is
			// null, which rereads without a filter; and any other case, which rereads unless the
			// filter is equal and force is false. Whenever RePopulate refuses because a read is
			// pending, the previous filter and combo text are put back.
			BarComboBoxCommand command=(BarComboBoxCommand)ctrlBarManager.Commands["Filter.SelectedFilter"];

			FilterCfg newFilterCfg=command.SelectedItem as FilterCfg;
			FilterCfg prevFilterCfg=selectedFilterCfg;

			//If the previous and the new are both null, then do nothing
			if(newFilterCfg==null && selectedFilterCfg==null) return;

			//Only repopulate the list if the new selection is different from the old
			if(newFilterCfg==null && selectedFilterCfg!=null)
			{
				// The field is set before RePopulate because the request is built from
				// selectedFilterCfg.
				selectedFilterCfg=newFilterCfg;
				if(!RePopulate())
				{
					selectedFilterCfg=prevFilterCfg;
					command.Text=prevFilterCfg.Name;
				}
			}
			else if(!force && newFilterCfg.Equals(selectedFilterCfg)) return;
			else
			{
				// Reached when the new filter differs from the current one, or when force asks for
				// a reread of the same filter after its settings were edited.
				selectedFilterCfg=newFilterCfg;
				if(!RePopulate())
				{
					//Select the previously selected filter
					selectedFilterCfg=prevFilterCfg;
					if(prevFilterCfg==null) command.SelectedIndex=0;
					else command.Text=prevFilterCfg.Name;
				}
			}
		}
		///<summary>Clear the currently selected filter.</summary>
		private void ClearFilter()
		{
			//Select the filter
			BarComboBoxCommand command=(BarComboBoxCommand)ctrlBarManager.Commands["Filter.SelectedFilter"];

			//Warn user they might be leaving data behind
			if(pageLatestPosition>1)
			{
				// Asked only when the view is past the first page. Cancel leaves everything
				// unchanged. Yes clears the filter and jumps to position 1. No falls through and
				// rereads without a filter from the current pageLatestPosition.
				DialogResult result=CBMessageBox.AskYesQuestion("Would you like to display the first page of entries?");
				if(result==DialogResult.Cancel) return;
				else if(result==DialogResult.Yes)
				{
					command.SelectedIndex=0;
					selectedFilterCfg=null;
					ViewFirstPage();
					return;
				}
			}

			command.SelectedIndex=0;
			SelectedFilterChanged(false);
		}
		///<summary>Configure filters.</summary>
		private void ConfigureFilters()
		{
			// The dialog opens with the current filter preselected. On OK the combo is rebuilt and
			// the filter returned by the dialog is selected.
			ConfigureFiltersForm filterForm=new ConfigureFiltersForm(dats,FilterTypesHelper.TextLogFilterTypes,selectedFilterCfg);
			if(DialogResult.OK==filterForm.ShowDialog(this))
			{
				//Repopulate the toolbar
				TextLogViewHelper.PopulateToolbarComboBox(dats,ctrlBarManager);

				//Select the newly added filter
				SelectFilter(filterForm.Value.Name);

				// Forced so the list is reread even when the same filter stays selected with
				// changed criteria.
				SelectedFilterChanged(true);
			}
		}
		///<summary>The notes docking window was close.</summary>
		private void twNotes_Closed(object sender, TabbedMdiWindowEventArgs e)
		{
			// Keeps the toolbar toggle in step when the notes window is closed by its own close
			// button.
			try
			{
				((BarButtonCommand)ctrlBarManager.Commands["View.Notes"]).Checked=false;
			}
			catch(Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}
		///<summary>Open or close the notes docking window.</summary>
		private void ViewNotes()
		{
			// The command is Checkable, so by the time the click arrives its Checked value already
			// holds the state to apply.
			if(((BarButtonCommand)ctrlBarManager.Commands["View.Notes"]).Checked) twNotes.Activate(true);
			else twNotes.Close();
		}
		///<summary>Save edits to the notes text box.</summary>
		private void SaveNotes()
		{
			// The same notes text is written to every selected entry, with one IPC call for each,
			// sent under the item's own RepLogId.
			foreach(RowIdentifier rowId in lst.SelectedItems)
			{
				if(rowId.Items.Length>0)
				{
					MyListItem item=rowId.Items[0] as MyListItem;
					if(item!=null)
					{
						item.Entry.Notes=txtNotes.Text;
						dats.IpcClient.SetEntryNotes(item.RepLogId,item.Entry);
					}
				}
			}
		}
		///<summary>The data docking window is closed.</summary>
		private void twData_Closed(object sender, TabbedMdiWindowEventArgs e)
		{
			// Keeps the View.Data toggle in step when the data window closes.
			try
			{
				((BarButtonCommand)ctrlBarManager.Commands["View.Data"]).Checked=false;
			}
			catch(Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}
		///<summary>Filter the selected entries.</summary>
		private void FilterSelectedEntry()
		{
			//Get the selected entries
			List<TextLogEntry> entries=new List<TextLogEntry>();
			// Only the first item of each selected row is used, and rows that are not MyListItem
			// are skipped.
			foreach(RowIdentifier rowId in lst.SelectedItems)
			{
				if(rowId.Items.Length>0)
				{
					MyListItem item=rowId.Items[0] as MyListItem;
					if(item!=null) entries.Add(item.Entry);
				}
			}

			// The message reaches the user through the catch in ctrlBarManager_CommandClick.
			if(entries.Count==0) throw new Exception("Please select an entry.");
			
			//Display form
			FilterSelectedEntryForm frm=new FilterSelectedEntryForm(dats,entries,selectedFilterCfg);
			if(DialogResult.OK==frm.ShowDialog(this))
			{
				//Quick apply
				if(frm.Apply)
				{
					// Quick apply: the combo is rebuilt so the filter the form returned is listed,
					// then it is selected and a reread is forced.
					TextLogViewHelper.PopulateToolbarComboBox(dats,ctrlBarManager);
					SelectFilter(frm.Filter.Name);
					SelectedFilterChanged(true);
				}
				//Review first
				else if(frm.Review)
				{
					// Review path: the new filter is applied only if the user confirms it in
					// FilterCfgForm and the form returns a value.
					FilterCfgForm filterCfgForm=new FilterCfgForm(dats,frm.Filter);
					if(DialogResult.OK==filterCfgForm.ShowDialog(this) && filterCfgForm.Value!=null)
					{
						TextLogViewHelper.PopulateToolbarComboBox(dats,ctrlBarManager);
						SelectFilter(filterCfgForm.Value.Name);
						SelectedFilterChanged(true);
					}
				}
			}
		}
		///<summary>File path to the control serialize file.</summary>
		private string CtrlFileName
		{
			// One file per user, shared by every view of this type, because the name comes from
			// KEY.
			get{return string.Format(@"{0}\{1}.xml",FileSystemHelper.UserApplicationDataPath,KEY);}
		}
		///<summary>Open the log file location in Windows Explorer.</summary>
		private void WindowsExplorer()
		{
			//Open Windows Explorer to the log location
			FileInfo file=new FileInfo(repLogId.Log);
			// Opens the folder that contains the log path, not the file itself.
			FileSystemHelper.Explore(file.Directory.FullName);
		}
		///<summary>Track the latest entry in the page and re-populate the list.</summary>
		private bool RePopulate()
		{
			// Returns false when a read is already pending; callers use that to undo their change.
			// The request starts at pageLatestPosition, so the current page start is kept under
			// the new settings.
			if(lc.Active)
			{
				CBMessageBox.ShowWarning(Resources.STR_READ_PENDING_ERROR);
				return false;
			}
			else lc.Active=true;
			
			dats.IpcClient.QueueGetTopTextLogEntries(repLogId,new TextLogInputData(Cmds.READ,pageLatestPosition,pageSize,true,selectedFilterCfg,dayTimeXCfg),this);
			return true;
		}
		///<summary>The user chose a new DaysPerPage value.</summary>
		private void DaysPerPageChanged()
		{
			//Get the combo box
			BarComboBoxCommand command=(BarComboBoxCommand)ctrlBarManager.Commands["Page.DaysPerPage"];

			//Get the days per page
			int daysPerPage;
			try
			{
				// Any value that is not a whole number of at least 1, such as text or 0, ends in
				// the positive-number error below.
				daysPerPage=Convert.ToInt32(command.ControlValue);
				if(daysPerPage<1) throw new FormatException();
			}
			catch(Exception)
			{
				throw new Exception(string.Format(Resources.STR_POSITIVE_NUMBER_ERROR,int.MaxValue));
			}

			//No change??
			if(pageSize==daysPerPage) return;

			//Create a new query using the latest config
			int originalPageSize=pageSize;
			// A new page size always restarts at position 1.
			pageSize=daysPerPage;

			//Select the first page
			pageLatestPosition=1;

			//Get contens
			if(!RePopulate())
			{
				// The read was refused because one is pending, so the old size and combo text are
				// restored.
				pageSize=originalPageSize;
				command.Text=pageSize.ToString();
				return;
			}
		}
		///<summary>View the first page.</summary>
		protected override void ViewFirstPage()
		{
			// A click while a read is pending is ignored without a message.
			if(lc.Active) return; else lc.Active=true;

			dats.IpcClient.QueueGetTopTextLogEntries(repLogId,new TextLogInputData(Cmds.READ,1,pageSize,true,selectedFilterCfg,dayTimeXCfg),this);
		}
		///<summary>View the next page.</summary>
		private void ViewNextPage()
		{
			//If currently reading ignore
			if(lc.Active) return;

			//Do not go beyond the end of file
			if(pageLatestPosition==0) return;
			// Nothing is done before the first reply or at the end. Otherwise the read starts just
			// after the oldest shown entry. For example, with 1-10000 shown out of 25000, the next
			// page starts at 10001.
			if(pageOldestPosition==totalEntryCount) return;

			lc.Active=true;

			//Calculate the ending entry
			dats.IpcClient.QueueGetTopTextLogEntries(repLogId,new TextLogInputData(Cmds.READ,pageOldestPosition+1,pageSize,true,selectedFilterCfg,dayTimeXCfg),this);
		}
		///<summary>View the previous page.</summary>
		private void ViewPreviousPage()
		{
			//If currently reading ignore
			if(lc.Active) return;

			//Do not go beyond the first entry
			if(pageLatestPosition==1) return;

			// Steps back one page size and clamps the start at 1. With latest 10001 and a size of
			// 10000 the start is 1; with latest 5001 the start would be -4999 and becomes 1.
			lc.Active=true;

			//Calculate the start entry
			int start=pageLatestPosition-pageSize;
			if(start<1) start=1;

			dats.IpcClient.QueueGetTopTextLogEntries(repLogId,new TextLogInputData(Cmds.READ,start,pageSize,false,selectedFilterCfg,dayTimeXCfg),this);
		}
		///<summary>View the last page.</summary>
		private void ViewLastPage()
		{
			//If currently reading ignore
			if(lc.Active) return;

			//Do not go beyond the end of file
			if(pageLatestPosition==0) return;
			// Uses the same end-of-data guards as ViewNextPage.
			if(pageOldestPosition==totalEntryCount) return;

			lc.Active=true;

			//Read the records ending at the end of file
			int start=totalEntryCount-pageSize+1;
			if(start<1) start=1;

			dats.IpcClient.QueueGetTopTextLogEntries(repLogId,new TextLogInputData(Cmds.READ,start,pageSize,true,selectedFilterCfg,dayTimeXCfg),this);
		}
		///<summary>Display a dialog getting the starting date/time to view.</summary>
		private void GotoPage()
		{
			//If currently reading ignore
			if(lc.Active) return;

			//Goto form
			DateTimePickerForm form=new DateTimePickerForm();

			//Create maximum date which is the end of today
			DateTime now=DateTime.Now;
			// Truncates to midnight today.
			now=new DateTime(now.Year,now.Month,now.Day,0,0,0);
			// 864000000000 ticks is 24 hours in 100-nanosecond ticks, so subtracting one tick
			// gives the last instant of today as the picker maximum.
			long tks=now.Ticks+864000000000-1; //Add until the end of day
			form.MaxDate=new DateTime(tks);
		
			if(DialogResult.OK!=form.ShowDialog(this)) return;

			// The busy flag is set only after OK, so cancelling the dialog leaves nothing pending.
			lc.Active=true;

			TextLogInputData inputData=new TextLogInputData(Cmds.READ,1,pageSize,true,selectedFilterCfg,dayTimeXCfg);
			// The read starts at position 1, bounded by the chosen time instead of a page
			// position.
			inputData.StartDateTime=new DateTime(form.DateTimeTicks);
		
			dats.IpcClient.QueueGetTopTextLogEntries(repLogId,inputData,this);
		}
		///<summary>Refresh the latest entries (if the latest entries are being displayed.</summary>
		public override void RefreshView(bool autoRefresh)
		{
			//If on an autorefresh and the current page is not the first, return.
			if(autoRefresh && pageLatestPosition>1) return;

			//If currently reading ignore
			if(lc.Active) return;

			// An automatic refresh only proceeds while pageLatestPosition is 0 or 1, so users
			// reading older pages are not moved back. A manual refresh always reloads position 1.
			lc.Active=true;
			dats.IpcClient.QueueGetTopTextLogEntries(repLogId,new TextLogInputData(Cmds.READ,1,pageSize,true,selectedFilterCfg,dayTimeXCfg),this);
		}
		///<summary>Auto advance the page to the next page.</summary>
		private void Advance()
		{
			//Ask user what to do
			if(autoAdvanceOption==AutoAdvanceOptions.Ask)
			{
				//Display ask auto advance form
				AskAutoAdvanceForm form=new AskAutoAdvanceForm();
				// The message wording depends on whether a filter is active.
				if(IsFilterApplied) form.Message="The first page does not contain any entries that match the current filter.  Would you like to continue searching older pages for entries?";
				else form.Message="The first page does not contain any entries.  Would you like to continue searching older pages for entries?";
				// The answer replaces Ask for the rest of this view's life, so the question
				// is asked at most once per view.
				if(DialogResult.Yes==form.ShowDialog(this)) autoAdvanceOption=AutoAdvanceOptions.Advance;
				else autoAdvanceOption=AutoAdvanceOptions.DoNotAdvance;
			}
			
			//Advance to the next page
			if(autoAdvanceOption==AutoAdvanceOptions.Advance) ViewNextPage();
		}
		///<summary>Display highlow entry numbers for the current page.</summary>
		private void DisplayCurrentPageInfo()
		{
			((BarButtonCommand)ctrlBarManager.Commands["Page.FirstPage"]).Enabled=(pageLatestPosition>1);
			((BarButtonCommand)ctrlBarManager.Commands["Page.PreviousPage"]).Enabled=(pageLatestPosition>1);
			((BarButtonCommand)ctrlBarManager.Commands["Page.NextPage"]).Enabled=(pageOldestPosition<totalEntryCount);
			((BarButtonCommand)ctrlBarManager.Commands["Page.LastPage"]).Enabled=(pageOldestPosition<totalEntryCount);

			// The buttons are updated even before the first read, but the labels stay unchanged
			// while both positions are 0. Example label: Range: 1 - 10000    Displaying: 10000
			// Consolidated: 25000.
			if(pageOldestPosition==0 && pageLatestPosition==0) return;

			lblPage.Text=string.Format("Range: {0} - {1}    Displaying: {2}    Consolidated: {3}",pageLatestPosition,pageOldestPosition,lst.Items.Count,totalEntryCount);
			lblPage.Refresh();

			tsEntryCount.Text=string.Format("{0} Entries",lst.Items.Count);
			statusStrip.Refresh();
		}
		///<summary>Returns true if a filter is applied.</summary>
		bool IsFilterApplied
		{
			// Same test as FilterName returning non-null.
			get{return selectedFilterCfg!=null;}
		}
		///<summary>Reset current page position</summary>
		private void ResetPaging()
		{
			// All three positions go to 0, which the paging guards treat as nothing read yet.
			pageLatestPosition=0;
			pageOldestPosition=0;
			totalEntryCount=0;

			DisplayCurrentPageInfo();
		}
		///<summary>Flag the selected entries as follow up.</summary>
		private void FollowUp()
		{
			// The three flag commands share SetFlag and differ only in the value applied.
			SetFlag(EntryFlags.Flag);
		}
		///<summary>Flag the selected entries as completed.</summary>
		private void FlagComplete()
		{
			SetFlag(EntryFlags.FlagComplete);
		}
		///<summary>Clear the flag on the selected entries.</summary>
		private void ClearFlag()
		{
			SetFlag(EntryFlags.None);
		}
		///<summary>Set the flag of on the selected entries.</summary>
		private void SetFlag(EntryFlags flag)
		{
			try
			{
				// Refresh paints the wait cursor before the IPC loop blocks the UI thread.
				this.Cursor=Cursors.WaitCursor;
				this.Refresh(); //Update the cursor

				foreach(RowIdentifier rowId in lst.SelectedItems)
				{
					if(rowId.Items.Length>0)
					{
						MyListItem item=rowId.Items[0] as MyListItem;
						if(item!=null)
						{
							// Every selected entry gets the same flag, and each one is sent to the
							// server in its own call.
							item.Entry.Flag=flag;

							//Send the flag to the server
							dats.IpcClient.SetEntryFlag(repLogId,item.Entry);
						}
					}
				}
				// Redraws the rows once, after all entries are updated.
				lst.Invalidate(); //Redraw the view
			}
			catch(Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			// Reached after the catch, so the cursor is restored on failure too.
			this.Cursor=Cursors.Default;
		}
		///<summary></summary>
		protected override string Hosts
		{
			// The host and log properties below all read repLogId, so they are valid only after
			// SetCfg.
			get{return repLogId.Host;}
		}
		///<summary></summary>
		protected override string Logs
		{
			get{return repLogId.Log;}
		}
		///<summary></summary>
		protected override string FullName
		{
			get{return string.Format(@"{0}\{1}",repLogId.Host,repLogId.Log);}
		}
		///<summary></summary>
		protected override string DisplayString
		{
			// Without a data provider name this gives host: log; otherwise it gives provider\host:
			// log.
			get{return (repLogId.DataProviderName==null ? repLogId.Host : repLogId.DataProviderName + "\\" + repLogId.Host) + ": " + repLogId.Log;}
		}
		///<summary></summary>
		protected override string FilterName
		{
			get
			{
				// Null means no filter is applied.
				if(selectedFilterCfg!=null) return selectedFilterCfg.Name;
				else return null;
			}
		}
		///<summary>Not used in this object</summary>
		protected override long FromTicks
		{
			get{return 0;}
		}
		///<summary>Not used in this object</summary>
		protected override long ToTicks
		{
			get{return 0;}
		}
		
		#endregion
		
		
		#region ITextLogMaxRowReaderObserver Members

		///<summary>Got a status back from the text log.</summary>
		public void OnStatusReceived(TextLogOutputMaxRowData outputData)
		{
			// Replies may come from the IPC thread. BeginInvoke queues the same call on the UI
			// thread and returns at once.
			if (InvokeRequired) 
			{ 
				this.BeginInvoke(new OnStatusReceivedDelegate(OnStatusReceived),new object[]{outputData});
				return;
			}

			try
			{
				// Skips replies that arrive before the handle is created. Any exception thrown by
				// ReadStatus, including the no-entries messages, is shown here.
				if (!this.IsHandleCreated) return;

				ReadStatus(outputData);
			}
			catch(Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		#endregion

		#region ILogMessageObserver Members

		///<summary>On a log message received from the server.</summary>
		public void OnLogMessageReceived(FunctionLogMessage logMessage)
		{
			if (InvokeRequired) 
			{ 
				// Marshalled to the UI thread like OnStatusReceived, because the status label may
				// only be touched there.
				this.BeginInvoke(new OnLogMessageReceivedDelegate(OnLogMessageReceived),new object[]{logMessage});
				return;
			}

			try
			{
				if (!this.IsHandleCreated) return;

				UpdateStatus(logMessage.Msg);
			}
			catch(Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		#endregion
		
		/// <summary>
		/// Delegate types used by the BeginInvoke calls above.
		/// </summary>
		private delegate void OnLogMessageReceivedDelegate(FunctionLogMessage logMessage);
		private delegate void OnStatusReceivedDelegate(TextLogOutputMaxRowData outputData);
		
		///<summary></summary>
		public void UpdateStatus(string msg)
		{
			// Shows the server message in the status bar's read-status label.
			tsReadStatus.Text=msg;
		}
		#region ITextLogReaderObserver Members
		///<summary></summary>
		public void ReadStatus(TextLogOutputData d)
		{
			// This view handles only max-row output; the plain output type is refused.
			throw new NotSupportedException();
		}
		///<summary></summary>
		public void ReadStatus(TextLogOutputMaxRowData d)
		{
			// READ_STATUS brings partial batches while a read runs. READ_COMPLETE and ERROR end
			// the read.
			switch(d.CmdResponse)
			{
				case Cmds.READ_STATUS:
					UpdateList(d); 
					break;
				case Cmds.READ_COMPLETE:
					UpdateList(d);
					tsReadStatus.Text=string.Empty;
					// Cleared before Advance so that ViewNextPage is not blocked by its own busy
					// check. Advance runs only for an empty page when the reply allows
					// auto-advance and more entries exist beyond LatestPosition. The error below
					// is raised when the list is empty and the oldest position has reached the
					// total.
					lc.Active=false;

					//Advance to the next page if this page is empty, we are at the beginning, the entire file has been read, and we are supposed to advance
					if(pageOldestPosition<=d.OldestPosition && lst.Items.Count==0 && d.AutoAdvance && d.TotalEntryCount>d.LatestPosition)
						Advance();

					//Throw error if none of the entries matched the filter
					if(pageOldestPosition>=d.TotalEntryCount && lst.Items.Count==0)
					{
						// Thrown to OnStatusReceived, whose catch shows it in a message box.
						if(IsFilterApplied) throw new Exception("No entries found that match the filter criteria.");
						throw new Exception("No entries found.");
					}
					break;
				case Cmds.ERROR:
					UpdateList(d);
					// Rows received before the failure are kept, the busy flag is cleared so
					// paging works again, and the failure is both logged and shown.
					tsReadStatus.Text=d.Exception.Message;
					lc.Active=false;
					Status(Priority.Error,string.Format("Failed to read consolidated log.  {0}",d.Exception.Message));
					CBMessageBox.Show(d.Exception);
					break;
			} 
		}
		#endregion
		///<summary>TextLogMessage returned by the server.  Give output data to the custom list item.</summary>
		private void UpdateList(TextLogOutputMaxRowData d)
		{
			//Clear if needed
			if(d.Clear) ClearItems(selectedFilterCfg);

			//Add out items
			if(d.Items!=null)
			{
				//Parse the csv line into data items
				ParseCsv(selectedFilterCfg,d.Items);

				//Add the items
				lst.AddItems(d.Items,false);
			}

			//Set the page position variables
			pageLatestPosition=d.LatestPosition;
			// Items are cleared only when the reply asks for it, so READ_STATUS batches append to
			// the list. The positions are overwritten by every reply, including partial ones, so
			// the paging buttons follow the read as it progresses.
			pageOldestPosition=d.OldestPosition;
			totalEntryCount=d.TotalEntryCount;

			//Display current page information
			DisplayCurrentPageInfo();
		}
		///<summary>Save the current filter as a view for re-use.</summary>
		private void SaveAsView()
		{
			// The name check throws before any change is made, and the error reaches the user
			// through the command handler's catch.
			AddViewForm frm=new AddViewForm();
			if(DialogResult.OK==frm.ShowDialog(this))
			{
				//Make sure view does not already exist
				if(dats.ReportsDat.Contains(frm.ViewName)) throw new Exception("The specified name is already in use.");

				SetWaitCursor();

				try
				{
					//Create the base report cfg
					ReportCfg reportCfg=new ReportCfg(dats);
					// The new view starts disabled. Its merge list holds only this log, and the
					// current filter is added when there is one.
					reportCfg.Name=frm.ViewName;

					//Create the standard report cfg and add it to the base report cfg
					TextLogReportCfg textLogReportCfg=new TextLogReportCfg(reportCfg);
					reportCfg.BaseCfg=textLogReportCfg;

					//Automatically disable 
					reportCfg.EnableDisableCfg.Enabled=false;

					//Set the merge list
					List<RepositoryTextLogId> repLogIds=new List<RepositoryTextLogId>();
					// A new list is built so the saved view holds its own list of log ids.
					repLogIds.Add(repLogId);
					textLogReportCfg.RepLogIds=repLogIds;
					
					//Add the currently selected filter (if any)
					if(selectedFilterCfg!=null) textLogReportCfg.AddFilter(selectedFilterCfg);

					//Add the report to the repository and save it to the hard drive
					dats.ReportsDat.SetItem(reportCfg,true);

					//Display message
					CBMessageBox.ShowInformation("Successfully created the '" + reportCfg.Name + "' view.");
				}
				finally
				{
					// Restores the cursor even if building or saving the report fails.
					SetDefaultCursor();
				}
			}
		}
		///<summary>Open the view.</summary>
		public static void Open(Dats dats,RepositoryTextLogId repLog,IWin32Window owner)
		{
			// Views are keyed by log full name, so opening the same log again returns the existing
			// view and does nothing else.
			string docKey="TLCT_" + repLog.FullName;
			TextLogConsolidationMaxRowsCtrl ctrl=MainFormHelper.IMainForm.GetDocumentView(docKey,true) as TextLogConsolidationMaxRowsCtrl;
			if(ctrl==null)
			{
				// When prompting is on, cancelling the filter dialog returns before any view is
				// created.
				if(UserPreferencesDat.PromptForFilter)
				{
					//Prompt to select a filter
					SelectFiltersForm selectFilterForm=new SelectFiltersForm(dats,true);
					if(DialogResult.OK!=selectFilterForm.ShowDialog(owner)) return;
					ctrl=new TextLogConsolidationMaxRowsCtrl();
					ctrl.Initialize(dats,selectFilterForm.FilterCfg,selectFilterForm.InitialDate);
				}
				else
				{
					ctrl=new TextLogConsolidationMaxRowsCtrl();
					// Passing the current time means SetCfg sets no start time, because today is
					// not before today.
					ctrl.Initialize(dats,null,DateTime.Now);
				}

				//Add the document
				MainFormHelper.IMainForm.AddDocumentView(docKey,new FileInfo(repLog.Log).Name,Resources.log_view_top,ctrl);
				// Called after the view is added, so the first read starts once the document is
				// hosted.
				ctrl.SetCfg(repLog);
			}
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Releases the designer components before the base class disposes the control.
			if(disposing && components!=null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ActiproSoftware.UIStudio.Bar.BarLabelCommand lblbcFilter;
			ActiproSoftware.UIStudio.Bar.BarComboBoxCommand cbbcFilter;
			ActiproSoftware.UIStudio.Bar.BarButtonCommand bbcConfigureFilters;
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextLogConsolidationMaxRowsCtrl));
			ActiproSoftware.UIStudio.Bar.BarButtonCommand bbcClearFilter;
			ActiproSoftware.UIStudio.Bar.BarButtonCommand bbcCopy;
			ActiproSoftware.UIStudio.Bar.BarButtonCommand bbcFind;
			ActiproSoftware.UIStudio.Bar.BarButtonCommand bbcFindNext;
			ActiproSoftware.UIStudio.Bar.BarButtonCommand bbcFirstPage;
			ActiproSoftware.UIStudio.Bar.BarButtonCommand bbcPreviousPage;
			ActiproSoftware.UIStudio.Bar.BarButtonCommand bbcNextPage;
			ActiproSoftware.UIStudio.Bar.BarButtonCommand bbcLastPage;
			ActiproSoftware.UIStudio.Bar.BarLabelCommand lblbcDaysPerPage;
			ActiproSoftware.UIStudio.Bar.BarComboBoxCommand cbbcDaysPerPage;
			ActiproSoftware.UIStudio.Bar.BarButtonCommand bbcGoto;
			ActiproSoftware.UIStudio.Bar.BarButtonCommand bbcViewNotes;
			ActiproSoftware.UIStudio.Bar.BarButtonCommand bbcFollowUp;
			ActiproSoftware.UIStudio.Bar.BarButtonCommand bbcFlagComplete;
			ActiproSoftware.UIStudio.Bar.BarButtonCommand bbcClearFlag;
			ActiproSoftware.UIStudio.Bar.BarButtonCommand bbcFilterEntry;
			ActiproSoftware.UIStudio.Bar.BarButtonCommand bbcSaveNotes;
			ActiproSoftware.UIStudio.Bar.BarButtonCommand bbcExport;
			ActiproSoftware.UIStudio.Bar.BarButtonCommand bbcPrint;
			ActiproSoftware.UIStudio.Bar.BarButtonCommand bbcEmail;
			ActiproSoftware.UIStudio.Bar.BarButtonCommand bbcSaveAsView;
			ActiproSoftware.UIStudio.Bar.BarButtonCommand bbcEmailSelectedEntries;
			ActiproSoftware.UIStudio.Bar.BarButtonCommand bbcPrintSelectedEntries;
			ActiproSoftware.UIStudio.Bar.BarButtonCommand bbcDownloadNow;
			ActiproSoftware.UIStudio.Bar.BarButtonCommand bbcWindowsExplorer;
			ActiproSoftware.UIStudio.Bar.PopupMenu popupMenuContextual;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblFilterEntry;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblFollowUp;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblFlagComplete;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblClearFlag;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblCopy;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblExport;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblSaveAsView;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblPrint;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblPrintSelectedEntries;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblEmail;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblEmailSelectedEntries;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblDownloadNow;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblDownloadNow2;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblFirstPage;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblPreviousPage;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblNextPage;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblLastPage;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblGoto;
			ActiproSoftware.UIStudio.Bar.BarLabelLink bblDaysPerPageLabel;
			ActiproSoftware.UIStudio.Bar.BarComboBoxLink bblDaysPerPage;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblSaveNotes;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblViewNotes;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblFind;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblFindNext;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblCopy2;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblConfigureFilters;
			ActiproSoftware.UIStudio.Bar.BarLabelLink bblFilter;
			ActiproSoftware.UIStudio.Bar.BarComboBoxLink bblComboBox;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblClearFilter;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblFollowUp2;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblFlagComplete2;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblClearFlag2;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblExport2;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblSaveAsView2;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblPrint2;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblEmail2;
			ActiproSoftware.UIStudio.Bar.BarButtonLink bblWindowsExplorer;
			this.ctrlBarManager = new ActiproSoftware.UIStudio.Bar.BarManager(this.components);
			this.toolbarPage = new ActiproSoftware.UIStudio.Bar.ToolBar();
			this.pnlHdr = new System.Windows.Forms.Panel();
			this.lblPage = new System.Windows.Forms.Label();
			this.lst = new BinaryComponents.SuperList.ListControl();
			this.dockManager = new ActiproSoftware.UIStudio.Dock.DockManager(this.components);
			this.twNotes = new ActiproSoftware.UIStudio.Dock.ToolWindow();
			this.pnlNotes = new System.Windows.Forms.Panel();
			this.txtNotes = new ServerManager.Lib.Forms.CBTextBox();
			this.toolbarNotes = new ActiproSoftware.UIStudio.Bar.ToolBar();
			this.barDockArea1 = new ActiproSoftware.UIStudio.Bar.BarDockArea();
			this.barDockArea3 = new ActiproSoftware.UIStudio.Bar.BarDockArea();
			this.barDockArea4 = new ActiproSoftware.UIStudio.Bar.BarDockArea();
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.tsReadStatus = new System.Windows.Forms.ToolStripStatusLabel();
			this.tsEntryCount = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolBar1 = new ActiproSoftware.UIStudio.Bar.ToolBar();
			this.barDockArea2 = new ActiproSoftware.UIStudio.Bar.BarDockArea();
			this.toolWindowContainer1 = new ActiproSoftware.UIStudio.Dock.ToolWindowContainer();
			this.lc = new ServerManager.Lib.Forms.LoadingCircle();
			lblbcFilter = new ActiproSoftware.UIStudio.Bar.BarLabelCommand("Filter", "Filter:", "Filter:", -1);
			cbbcFilter = new ActiproSoftware.UIStudio.Bar.BarComboBoxCommand("Filter", "SelectedFilter", "Filter", -1);
			bbcConfigureFilters = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "ConfigureFilters", "Create, modify, and delete filters", -1);
			bbcClearFilter = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "ClearFilter", "", -1);
			bbcCopy = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "Copy", "Copy", -1);
			bbcFind = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "Find", "Find", -1);
			bbcFindNext = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "FindNext", "Find Next", -1);
			bbcFirstPage = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Page", "FirstPage", "First Page", -1);
			bbcPreviousPage = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Page", "PreviousPage", "Previous Page", -1);
			bbcNextPage = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Page", "NextPage", "Next Page", -1);
			bbcLastPage = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Page", "LastPage", "Last Page", -1);
			lblbcDaysPerPage = new ActiproSoftware.UIStudio.Bar.BarLabelCommand("Page", "DaysPerPageLabel", "Entries Per Page", -1);
			cbbcDaysPerPage = new ActiproSoftware.UIStudio.Bar.BarComboBoxCommand("Page", "DaysPerPage", "Entries Per Page", -1);
			bbcGoto = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Page", "Goto", "Goto", -1);
			bbcViewNotes = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "Notes", "Notes", -1);
			bbcFollowUp = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Flag", "FollowUp", "Follow Up", -1);
			bbcFlagComplete = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Flag", "FlagComplete", "Flag Complete", -1);
			bbcClearFlag = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Flag", "ClearFlag", "Clear Flag", -1);
			bbcFilterEntry = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "FilterSelectedEntry", "Filter Selected Entries...", -1);
			bbcSaveNotes = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "SaveNotes", "Save Notes", -1);
			bbcExport = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "Export", "Export", -1);
			bbcPrint = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "Print", "Print", -1);
			bbcEmail = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "Email", "Email...", -1);
			bbcSaveAsView = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "SaveAsView", "Save As View...", -1);
			bbcEmailSelectedEntries = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "EmailSelectedEntries", "Email Selected Entries...", -1);
			bbcPrintSelectedEntries = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "PrintSelectedEntries", "Print Selected Entries", -1);
			bbcDownloadNow = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "DownloadNow", "Download Now", -1);
			bbcWindowsExplorer = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "WindowsExplorer", "Windows Explorer", -1);
			popupMenuContextual = new ActiproSoftware.UIStudio.Bar.PopupMenu("Popup");
			bblFilterEntry = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcFilterEntry);
			bblFollowUp = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcFollowUp);
			bblFlagComplete = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcFlagComplete);
			bblClearFlag = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcClearFlag);
			bblCopy = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcCopy);
			bblExport = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcExport);
			bblSaveAsView = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcSaveAsView);
			bblPrint = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcPrint);
			bblPrintSelectedEntries = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcPrintSelectedEntries);
			bblEmail = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcEmail);
			bblEmailSelectedEntries = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcEmailSelectedEntries);
			bblDownloadNow = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcDownloadNow);
			bblDownloadNow2 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcDownloadNow);
			bblFirstPage = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcFirstPage);
			bblPreviousPage = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcPreviousPage);
			bblNextPage = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcNextPage);
			bblLastPage = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcLastPage);
			bblGoto = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcGoto);
			bblDaysPerPageLabel = new ActiproSoftware.UIStudio.Bar.BarLabelLink(lblbcDaysPerPage);
			bblDaysPerPage = new ActiproSoftware.UIStudio.Bar.BarComboBoxLink(cbbcDaysPerPage);
			bblSaveNotes = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcSaveNotes);
			bblViewNotes = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcViewNotes);
			bblFind = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcFind);
			bblFindNext = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcFindNext);
			bblCopy2 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcCopy);
			bblConfigureFilters = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcConfigureFilters);
			bblFilter = new ActiproSoftware.UIStudio.Bar.BarLabelLink(lblbcFilter);
			bblComboBox = new ActiproSoftware.UIStudio.Bar.BarComboBoxLink(cbbcFilter);
			bblClearFilter = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcClearFilter);
			bblFollowUp2 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcFollowUp);
			bblFlagComplete2 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcFlagComplete);
			bblClearFlag2 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcClearFlag);
			bblExport2 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcExport);
			bblSaveAsView2 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcSaveAsView);
			bblPrint2 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcPrint);
			bblEmail2 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcEmail);
			bblWindowsExplorer = new ActiproSoftware.UIStudio.Bar.BarButtonLink(bbcWindowsExplorer);
			((System.ComponentModel.ISupportInitialize)(this.ctrlBarManager)).BeginInit();
			this.pnlHdr.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();
			this.twNotes.SuspendLayout();
			this.pnlNotes.SuspendLayout();
			this.statusStrip.SuspendLayout();
			this.toolWindowContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblbcFilter
			// 
			lblbcFilter.Text = "Filter:";
			// 
			// cbbcFilter
			// 
			cbbcFilter.Style = ActiproSoftware.UIStudio.Bar.BarComboBoxCommandStyle.DropDownList;
			cbbcFilter.Text = "Filter";
			cbbcFilter.Width = 300;
			// 
			// bbcConfigureFilters
			// 
			bbcConfigureFilters.Image = ((System.Drawing.Image)(resources.GetObject("filterConfigureFiltersBarButtonCommand.Image")));
			bbcConfigureFilters.Text = "Create, modify, and delete filters";
			bbcConfigureFilters.ToolTipText = "Add, modify, and remove filters";
			// 
			// bbcClearFilter
			// 
			bbcClearFilter.Image = ((System.Drawing.Image)(resources.GetObject("filterClearFilterBarButtonCommand.Image")));
			bbcClearFilter.Text = "";
			bbcClearFilter.ToolTipText = "Clear the currently selected filter";
			// 
			// bbcCopy
			// 
			bbcCopy.Image = ((System.Drawing.Image)(resources.GetObject("editCopyBarButtonCommand.Image")));
			bbcCopy.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(((string)(null)), System.Windows.Forms.Keys.None, ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C))))});
			bbcCopy.Text = "Copy";
			bbcCopy.ToolTipText = "Copy the selected entries to the clipboard";
			// 
			// bbcFind
			// 
			bbcFind.Image = ((System.Drawing.Image)(resources.GetObject("editFindBarButtonCommand.Image")));
			bbcFind.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(((string)(null)), System.Windows.Forms.Keys.None, ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F))))});
			bbcFind.Text = "Find";
			bbcFind.ToolTipText = "Search the view for specific entries";
			// 
			// bbcFindNext
			// 
			bbcFindNext.Image = ((System.Drawing.Image)(resources.GetObject("editFindNextBarButtonCommand.Image")));
			bbcFindNext.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(((string)(null)), System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.F3)});
			bbcFindNext.Text = "Find Next";
			bbcFindNext.ToolTipText = "Find the next entry that matches the search criteria";
			// 
			// bbcFirstPage
			// 
			bbcFirstPage.Image = ((System.Drawing.Image)(resources.GetObject("pageFirstPageBarButtonCommand.Image")));
			bbcFirstPage.Text = "First Page";
			bbcFirstPage.ToolTipText = "View the first page of entries";
			// 
			// bbcPreviousPage
			// 
			bbcPreviousPage.Image = ((System.Drawing.Image)(resources.GetObject("pagePreviousPageBarButtonCommand.Image")));
			bbcPreviousPage.Text = "Previous Page";
			bbcPreviousPage.ToolTipText = "View the previous page of entries";
			// 
			// bbcNextPage
			// 
			bbcNextPage.Image = ((System.Drawing.Image)(resources.GetObject("pageNextPageBarButtonCommand.Image")));
			bbcNextPage.Text = "Next Page";
			bbcNextPage.ToolTipText = "View the next page of entries";
			// 
			// bbcLastPage
			// 
			bbcLastPage.Image = ((System.Drawing.Image)(resources.GetObject("pageLastPageBarButtonCommand.Image")));
			bbcLastPage.Text = "Last Page";
			bbcLastPage.ToolTipText = "View the last page of entries";
			// 
			// lblbcDaysPerPage
			// 
			lblbcDaysPerPage.Text = "Entries Per Page";
			// 
			// cbbcDaysPerPage
			// 
			cbbcDaysPerPage.DropDownWidth = 70;
			cbbcDaysPerPage.Items.AddRange(new string[] {
            "100",
            "1000",
            "10000",
            "100000",
            "200000",
            "500000",
            "1000000"});
			cbbcDaysPerPage.Text = "Entries Per Page";
			cbbcDaysPerPage.ToolTipText = "Specifies the number of entries to display on each page";
			cbbcDaysPerPage.Width = 70;
			// 
			// bbcGoto
			// 
			bbcGoto.Image = ((System.Drawing.Image)(resources.GetObject("pageGotoBarButtonCommand.Image")));
			bbcGoto.Text = "Goto";
			bbcGoto.ToolTipText = "Goto page";
			// 
			// bbcViewNotes
			// 
			bbcViewNotes.Checkable = true;
			bbcViewNotes.Checked = true;
			bbcViewNotes.Image = ((System.Drawing.Image)(resources.GetObject("viewNotesBarButtonCommand.Image")));
			bbcViewNotes.Text = "Notes";
			bbcViewNotes.ToolTipText = "View user notes";
			// 
			// bbcFollowUp
			// 
			bbcFollowUp.Image = ((System.Drawing.Image)(resources.GetObject("flagFollowUpBarButtonCommand.Image")));
			bbcFollowUp.Text = "Follow Up";
			bbcFollowUp.ToolTipText = "Flag the selected entry for follow up";
			// 
			// bbcFlagComplete
			// 
			bbcFlagComplete.Image = ((System.Drawing.Image)(resources.GetObject("flagFlagCompleteBarButtonCommand.Image")));
			bbcFlagComplete.Text = "Flag Complete";
			bbcFlagComplete.ToolTipText = "Flag the selected entry as complete";
			// 
			// bbcClearFlag
			// 
			bbcClearFlag.Image = ((System.Drawing.Image)(resources.GetObject("flagClearFlagBarButtonCommand.Image")));
			bbcClearFlag.Text = "Clear Flag";
			bbcClearFlag.ToolTipText = "Clear the flag on the selected entry";
			// 
			// bbcFilterEntry
			// 
			bbcFilterEntry.Text = "Filter Selected Entries...";
			// 
			// bbcSaveNotes
			// 
			bbcSaveNotes.Image = ((System.Drawing.Image)(resources.GetObject("fileSaveNotesBarButtonCommand.Image")));
			bbcSaveNotes.Text = "Save Notes";
			bbcSaveNotes.ToolTipText = "Save user notes";
			// 
			// bbcExport
			// 
			bbcExport.Image = ((System.Drawing.Image)(resources.GetObject("fileExportBarButtonCommand.Image")));
			bbcExport.Text = "Export";
			bbcExport.ToolTipText = "Export the current page";
			// 
			// bbcPrint
			// 
			bbcPrint.Image = ((System.Drawing.Image)(resources.GetObject("filePrintBarButtonCommand.Image")));
			bbcPrint.Text = "Print";
			bbcPrint.ToolTipText = "Print the current page";
			// 
			// bbcEmail
			// 
			bbcEmail.Image = ((System.Drawing.Image)(resources.GetObject("fileEmailBarButtonCommand.Image")));
			bbcEmail.Text = "Email...";
			bbcEmail.ToolTipText = "Email the current page";
			// 
			// bbcSaveAsView
			// 
			bbcSaveAsView.Image = ((System.Drawing.Image)(resources.GetObject("fileSaveAsViewBarButtonCommand.Image")));
			bbcSaveAsView.Text = "Save As View...";
			bbcSaveAsView.ToolTipText = "Saves the current merge and filter to a view";
			// 
			// bbcEmailSelectedEntries
			// 
			bbcEmailSelectedEntries.Text = "Email Selected Entries...";
			bbcEmailSelectedEntries.ToolTipText = "Email the selected entries";
			// 
			// bbcPrintSelectedEntries
			// 
			bbcPrintSelectedEntries.Text = "Print Selected Entries";
			// 
			// bbcDownloadNow
			// 
			bbcDownloadNow.Image = ((System.Drawing.Image)(resources.GetObject("fileDownloadNowBarButtonCommand.Image")));
			bbcDownloadNow.Text = "Download Now";
			bbcDownloadNow.ToolTipText = "Download and display the latest entries";
			// 
			// bbcWindowsExplorer
			// 
			bbcWindowsExplorer.Image = ((System.Drawing.Image)(resources.GetObject("fileWindowsExplorerBarButtonCommand.Image")));
			bbcWindowsExplorer.Text = "Windows Explorer";
			bbcWindowsExplorer.ToolTipText = "Browse in Windows Explorer";
			// 
			// ctrlBarManager
			// 
			this.ctrlBarManager.Commands.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommand[] {
            lblbcFilter,
            cbbcFilter,
            bbcConfigureFilters,
            bbcClearFilter,
            bbcCopy,
            bbcFind,
            bbcFindNext,
            bbcFirstPage,
            bbcPreviousPage,
            bbcNextPage,
            bbcLastPage,
            lblbcDaysPerPage,
            cbbcDaysPerPage,
            bbcGoto,
            bbcViewNotes,
            bbcFollowUp,
            bbcFlagComplete,
            bbcClearFlag,
            bbcFilterEntry,
            bbcSaveNotes,
            bbcExport,
            bbcPrint,
            bbcEmail,
            bbcSaveAsView,
            bbcEmailSelectedEntries,
            bbcPrintSelectedEntries,
            bbcDownloadNow,
            bbcWindowsExplorer});
			this.ctrlBarManager.HostContainerControl = this;
			this.ctrlBarManager.CommandClick += new ActiproSoftware.UIStudio.Bar.BarCommandLinkEventHandler(this.ctrlBarManager_CommandClick);
			// 
			// popupMenuContextual
			// 
			bblFollowUp.BeginAGroup = true;
			bblCopy.BeginAGroup = true;
			bblExport.BeginAGroup = true;
			bblDownloadNow.BeginAGroup = true;
			popupMenuContextual.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            bblFilterEntry,
            bblFollowUp,
            bblFlagComplete,
            bblClearFlag,
            bblCopy,
            bblExport,
            bblSaveAsView,
            bblPrint,
            bblPrintSelectedEntries,
            bblEmail,
            bblEmailSelectedEntries,
            bblDownloadNow});
			this.ctrlBarManager.PopupMenus.Add(popupMenuContextual);
			// 
			// toolbarPage
			// 
			this.toolbarPage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.toolbarPage.BarManager = this.ctrlBarManager;
			bblPreviousPage.DisplayStyle = ActiproSoftware.UIStudio.Bar.BarCommandLinkDisplayStyle.ImageAndText;
			bblNextPage.DisplayStyle = ActiproSoftware.UIStudio.Bar.BarCommandLinkDisplayStyle.ImageAndText;
			this.toolbarPage.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            bblDownloadNow2,
            bblFirstPage,
            bblPreviousPage,
            bblNextPage,
            bblLastPage,
            bblGoto,
            bblDaysPerPageLabel,
            bblDaysPerPage});
			this.toolbarPage.Location = new System.Drawing.Point(368, 4);
			this.toolbarPage.Name = "toolbarPage";
			this.toolbarPage.Size = new System.Drawing.Size(424, 25);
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
			this.pnlHdr.TabIndex = 4;
			// 
			// lblPage
			// 
			this.lblPage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblPage.AutoEllipsis = true;
			this.lblPage.Location = new System.Drawing.Point(40, 8);
			this.lblPage.Name = "lblPage";
			this.lblPage.Size = new System.Drawing.Size(320, 13);
			this.lblPage.TabIndex = 0;
			// 
			// lst
			// 
			this.lst.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lst.IndentColor = System.Drawing.Color.Transparent;
			this.lst.Location = new System.Drawing.Point(0, 121);
			this.lst.Name = "lst";
			this.lst.SeparatorColor = System.Drawing.Color.Silver;
			this.lst.Size = new System.Drawing.Size(578, 457);
			this.lst.TabIndex = 0;
			this.lst.RowFocusChanged += new BinaryComponents.SuperList.ListControl.RowFocusChangedEventArgsHandler(this.lst_RowFocusChanged);
			this.lst.RowDoubleClicked += new System.EventHandler(this.lst_RowDoubleClicked);
			this.lst.MouseClickedCell += new BinaryComponents.SuperList.ListControl.CellMouseClickedEventArgsHandler(this.lst_MouseClickedCell);
			this.lst.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lst_MouseUp);
			// 
			// dockManager
			// 
			this.dockManager.HostContainerControl = this;
			// 
			// twNotes
			// 
			this.twNotes.Controls.Add(this.pnlNotes);
			this.twNotes.Dock = System.Windows.Forms.DockStyle.Fill;
			this.twNotes.DockedSize = new System.Drawing.Size(218, 242);
			this.twNotes.DockManager = this.dockManager;
			this.twNotes.Image = global::ServerManager.Lib.Properties.Resources.notes;
			this.twNotes.Key = "twNotes";
			this.twNotes.Location = new System.Drawing.Point(4, 18);
			this.twNotes.Name = "twNotes";
			this.twNotes.Size = new System.Drawing.Size(218, 439);
			this.twNotes.TabIndex = 0;
			this.twNotes.Text = "Notes";
			this.twNotes.Closed += new ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventHandler(this.twNotes_Closed);
			// 
			// pnlNotes
			// 
			this.pnlNotes.Controls.Add(this.txtNotes);
			this.pnlNotes.Controls.Add(this.toolbarNotes);
			this.pnlNotes.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlNotes.Location = new System.Drawing.Point(0, 0);
			this.pnlNotes.Name = "pnlNotes";
			this.pnlNotes.Size = new System.Drawing.Size(218, 439);
			this.pnlNotes.TabIndex = 9;
			// 
			// txtNotes
			// 
			this.txtNotes.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtNotes.Location = new System.Drawing.Point(0, 25);
			this.txtNotes.Multiline = true;
			this.txtNotes.Name = "txtNotes";
			this.txtNotes.Size = new System.Drawing.Size(218, 414);
			this.txtNotes.TabIndex = 0;
			// 
			// toolbarNotes
			// 
			this.toolbarNotes.BarManager = this.ctrlBarManager;
			this.toolbarNotes.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            bblSaveNotes});
			this.toolbarNotes.Dock = System.Windows.Forms.DockStyle.Top;
			this.toolbarNotes.Location = new System.Drawing.Point(0, 0);
			this.toolbarNotes.Name = "toolbarNotes";
			this.toolbarNotes.Size = new System.Drawing.Size(218, 25);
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
			this.statusStrip.TabIndex = 3;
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
			// toolBar1
			// 
			this.toolBar1.BarManager = this.ctrlBarManager;
			bblFind.BeginAGroup = true;
			bblFollowUp2.BeginAGroup = true;
			bblExport2.BeginAGroup = true;
			bblWindowsExplorer.BeginAGroup = true;
			this.toolBar1.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            bblViewNotes,
            bblFind,
            bblFindNext,
            bblCopy2,
            bblConfigureFilters,
            bblFilter,
            bblComboBox,
            bblClearFilter,
            bblFollowUp2,
            bblFlagComplete2,
            bblClearFlag2,
            bblExport2,
            bblSaveAsView2,
            bblPrint2,
            bblEmail2,
            bblWindowsExplorer});
			this.toolBar1.Dock = System.Windows.Forms.DockStyle.Top;
			this.toolBar1.Location = new System.Drawing.Point(0, 96);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.Size = new System.Drawing.Size(800, 25);
			this.toolBar1.TabIndex = 5;
			this.toolBar1.Text = "toolBar1";
			// 
			// barDockArea2
			// 
			this.barDockArea2.BarManager = this.ctrlBarManager;
			this.barDockArea2.Dock = System.Windows.Forms.DockStyle.Top;
			this.barDockArea2.Location = new System.Drawing.Point(0, 0);
			this.barDockArea2.Name = "barDockArea2";
			this.barDockArea2.Size = new System.Drawing.Size(800, 0);
			this.barDockArea2.TabIndex = 16;
			this.barDockArea2.TabStop = false;
			// 
			// toolWindowContainer1
			// 
			this.toolWindowContainer1.Controls.Add(this.twNotes);
			this.toolWindowContainer1.Dock = System.Windows.Forms.DockStyle.Right;
			this.toolWindowContainer1.DockManager = this.dockManager;
			this.toolWindowContainer1.Location = new System.Drawing.Point(578, 121);
			this.toolWindowContainer1.Name = "toolWindowContainer1";
			this.toolWindowContainer1.Size = new System.Drawing.Size(222, 457);
			this.toolWindowContainer1.TabIndex = 17;
			// 
			// lc
			// 
			this.lc.Active = false;
			this.lc.ActiveColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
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
			this.lc.StylePreset = ServerManager.Lib.Forms.LoadingCircle.StylePresets.MacOSX;
			// 
			// TextLogConsolidationMaxRowsCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.lst);
			this.Controls.Add(this.toolWindowContainer1);
			this.Controls.Add(this.toolBar1);
			this.Controls.Add(this.statusStrip);
			this.Controls.Add(this.pnlHdr);
			this.Controls.Add(this.barDockArea3);
			this.Controls.Add(this.barDockArea1);
			this.Controls.Add(this.barDockArea4);
			this.Controls.Add(this.barDockArea2);
			this.Image = global::ServerManager.Lib.Properties.Resources.log_view;
			this.Name = "TextLogConsolidationMaxRowsCtrl";
			this.Size = new System.Drawing.Size(800, 600);
			this.TitleCtrlAlignTexts = true;
			this.Controls.SetChildIndex(this.barDockArea2, 0);
			this.Controls.SetChildIndex(this.barDockArea4, 0);
			this.Controls.SetChildIndex(this.barDockArea1, 0);
			this.Controls.SetChildIndex(this.barDockArea3, 0);
			this.Controls.SetChildIndex(this.pnlHdr, 0);
			this.Controls.SetChildIndex(this.statusStrip, 0);
			this.Controls.SetChildIndex(this.toolBar1, 0);
			this.Controls.SetChildIndex(this.toolWindowContainer1, 0);
			this.Controls.SetChildIndex(this.lst, 0);
			((System.ComponentModel.ISupportInitialize)(this.ctrlBarManager)).EndInit();
			this.pnlHdr.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dockManager)).EndInit();
			this.twNotes.ResumeLayout(false);
			this.pnlNotes.ResumeLayout(false);
			this.pnlNotes.PerformLayout();
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			this.toolWindowContainer1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private System.ComponentModel.IContainer components;
		private ActiproSoftware.UIStudio.Bar.BarManager ctrlBarManager;
		private ActiproSoftware.UIStudio.Bar.ToolBar toolbarPage;
		private System.Windows.Forms.Panel pnlHdr;
		private System.Windows.Forms.Label lblPage;
		/// <summary>
		/// Holds the entry rows. Page reads add to it, and flags and notes act on its selection.
		/// </summary>
		private BinaryComponents.SuperList.ListControl lst;
		private ActiproSoftware.UIStudio.Dock.DockManager dockManager;
		private System.Windows.Forms.Panel pnlNotes;
		private ActiproSoftware.UIStudio.Dock.ToolWindow twNotes;
		private ActiproSoftware.UIStudio.Bar.ToolBar toolbarNotes;
		/// <summary>
		/// Shows the notes of the focused entry; SaveNotes writes its text to every selected entry.
		/// </summary>
		private ServerManager.Lib.Forms.CBTextBox txtNotes;
		private ActiproSoftware.UIStudio.Bar.BarDockArea barDockArea3;
		private ActiproSoftware.UIStudio.Bar.BarDockArea barDockArea1;
		private ActiproSoftware.UIStudio.Bar.BarDockArea barDockArea4;
		private System.Windows.Forms.StatusStrip statusStrip;
		private System.Windows.Forms.ToolStripStatusLabel tsReadStatus;
		private System.Windows.Forms.ToolStripStatusLabel tsEntryCount;
		private ActiproSoftware.UIStudio.Bar.ToolBar toolBar1;
		private ActiproSoftware.UIStudio.Bar.BarDockArea barDockArea2;
		private ActiproSoftware.UIStudio.Dock.ToolWindowContainer toolWindowContainer1;
		/// <summary>
		/// Besides showing the spinner, its Active property is the read-in-progress flag that every
		/// paging method checks and sets.
		/// </summary>
		private ServerManager.Lib.Forms.LoadingCircle lc;
		#endregion
	}
}
