/*
 * Shows one text log file as a paged, filterable list whose entries are read on a background
 * worker rather than on the UI thread. UI actions queue a CmdObject under the pendingCmds lock and
 * set threadEvent. The reader thread drains that queue, reads through ReadEntry and MoveTo, and
 * hands results back through ReportProgress as ThreadData, which FileReaderThreadCommandComplete
 * routes to DisplayEntries on the UI thread. The loading circle's Active flag doubles as the busy
 * marker: most requests are queued only while it is off, and every *_COMPLETE response turns it
 * off. Entry numbers count raw entries from the start of the file, so they stay the same under a
 * filter. Watch calls Initialize, which stores the dats the reader impersonates with, before
 * SetCfg, which starts the reader and queues INIT.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Drawing;
using ServerManager.Lib;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Views;
using ServerManager.Lib.Security;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.TextLogs.Entries;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.TextLog;
using ServerManager.Lib.Logs.TextLogs.Filters;

using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;


namespace ServerManager.Lib.Views.TextLogs
{
  public partial class TextLogCtrl : BaseDocumentViewCtrl, ITextLogCtrl, IOnFiltersUpdated, IStatus
  {
    /// <summary>
    /// Used both as the control's Name and as the saved layout file name in CtrlFileName, so every
    /// TextLogCtrl shares one layout file.
    /// </summary>
    public const string KEY = "TextLogCtrl";
    /// <summary>
    /// Most rows the list holds. DisplayEntries drops rows from the top beyond this, and Init stops
    /// building rows after this many matching entries.
    /// </summary>
    private const int CACHE_LENGTH = 2000;
    /// <summary>
    /// Size of one page read. ReadPage and Find stop at this many rows, ReadLastPage and
    /// ReadPreviousPage keep a sliding window of this size, and Init reports each full batch of
    /// this size.
    /// </summary>
    private const int READ_CHUNK = 400;
    /// <summary>
    /// Has two uses: the number of rows from the bottom at which RowFocusChanged prefetches the
    /// next page, and the milliseconds the tail loop sleeps between polls.
    /// </summary>
    private const int CACHE_PADDING = 200;

    private string host;
    private string fileName;
    private EntryPatternCfg entryPatternCfg;
    /// <summary>
    /// The UI writes this in SelectedFilterChanged and the reader reads it, both under synchObject.
    /// Null means every entry is listed.
    /// </summary>
    private FilterCfg selectedFilterCfg;
    /// <summary>
    /// Set once under lock(this) in Close, so a second Close returns at once without saving again
    /// or calling base.Close.
    /// </summary>
    private bool savedSettings;

    private BackgroundWorker t;
    /// <summary>
    /// Highest entry number the reader has reached, which is the number of entries counted in the
    /// file so far. It is written only on the reader thread, only grows in ReadEntry, and is reset
    /// to 0 only by Init; the UI sees it as ThreadData.TotalEntryCount.
    /// </summary>
    private long threadEntryCount;
    /// <summary>
    /// Number of entries read since the last MoveToBOF, which is also the EntryNumber of the entry
    /// just read. The first entry is therefore 1, and the next ReadEntry returns entry position +
    /// 1.
    /// </summary>
    private long threadFileStreamEntryPosition;
    /// <summary>
    /// Set by StopTail on the UI thread and polled by the tail loop on the reader thread; the loop
    /// ends after its current poll once this is true.
    /// </summary>
    private bool signalTailStop;
    /// <summary>
    /// Set by StartTail on the UI thread and cleared in TailThreadImpl's finally block. While it is
    /// true, RowFocusChanged does not prefetch.
    /// </summary>
    private bool isTailing;
    /// <summary>
    /// UI-side copy of threadEntryCount, refreshed from each response that carries a count. It
    /// drives the percentage, the last-entry check in ViewNextPage and the clamp in Goto.
    /// </summary>
    private long totalEntryCount;
    /// <summary>
    /// EntryNumber of the focused row, or 0 when nothing is focused.
    /// </summary>
    private long currentUILineNumber;
    /// <summary>
    /// Remembered after each key so that lst_KeyDown can treat Escape followed by V as Previous
    /// Page.
    /// </summary>
    private Keys lastPressedKey;
    /// <summary>
    /// Always accessed under a lock on the queue itself: the UI enqueues, and the reader dequeues
    /// one command at a time.
    /// </summary>
    private Queue<CmdObject> pendingCmds = new Queue<CmdObject>();
    /// <summary>
    /// Auto-reset, so one Set wakes the reader once. Because the reader then drains every queued
    /// command, several enqueues made before it wakes need only that single signal.
    /// </summary>
    private AutoResetEvent threadEvent = new AutoResetEvent(false);
    private MyListItem lastFilteredLineNumber;
    private int currentFocusedIndex;
    /// <summary>
    /// Part of a multi-line entry carried between ReadEntry calls. Commands that reposition the
    /// stream reset it to null before reading, so text left from another position is not joined
    /// onto the new entry.
    /// </summary>
    private string lastReadLine;
    private object synchObject = new object();
    private Column messageColumn;
    private Column markColumn;
    /// <summary>
    /// Opened, read and closed only on the reader thread.
    /// </summary>
    private StreamReader sr;

    /// <summary>
    /// Request values such as INIT, READ_PAGE, GOTO and FIND travel to the reader in a CmdObject.
    /// Response values such as READ_PAGE_COMPLETE, INIT_STATUS and ENTRIES_RECEIVED travel back to
    /// the UI in a ThreadData.
    /// </summary>
    private enum Cmds
    {
      IDLE,
      INIT,
      INIT_STATUS,
      INIT_COMPLETE,
      START_TAIL,
      ENTRIES_RECEIVED,
      STOP_TAIL,
      READ_PAGE,
      READ_PAGE_COMPLETE,
      READ_LAST_PAGE,
      READ_LAST_PAGE_COMPLETE,
      READ_PREVIOUS_PAGE,
      READ_PREVIOUS_PAGE_COMPLETE,
      GOTO,
      FIND,
      FIND_COMPLETE
    }

    /// <summary>
    /// Payload of a ReportProgress call. Entries is null for count-only updates, which the
    /// *Complete handlers treat as "refresh the page label only".
    /// </summary>
    private class ThreadData
    {
      public Cmds CmdResponse;
      public long TotalEntryCount;
      public List<MyListItem> Entries;
      public bool SelectLastEntry;
      public bool ClearPreviousEntries;

      /// <summary>
      /// Count-only response: it leaves Entries null, so the handler updates totalEntryCount and
      /// the label without touching the rows.
      /// </summary>
      public ThreadData(long totalEntryCount, Cmds cmdResponse)
      {
        this.TotalEntryCount = totalEntryCount;
        this.CmdResponse = cmdResponse;
      }

      public ThreadData(long totalEntryCount, List<MyListItem> entries, Cmds cmdResponse)
      {
        this.TotalEntryCount = totalEntryCount;
        this.Entries = entries;
        this.CmdResponse = cmdResponse;
      }

      public ThreadData(long totalEntryCount, List<MyListItem> entries, Cmds cmdResponse, bool selectLastEntry, bool clearPreviousEntries)
      {
        this.TotalEntryCount = totalEntryCount;
        this.Entries = entries;
        this.CmdResponse = cmdResponse;
        this.SelectLastEntry = selectLastEntry;
        this.ClearPreviousEntries = clearPreviousEntries;
      }

      /// <summary>
      /// Leaves TotalEntryCount at 0. Only ReadPreviousPage uses it, and ReadPreviousPageComplete
      /// never reads the count, so the UI total is left as it was.
      /// </summary>
      public ThreadData(List<MyListItem> entries, Cmds cmdResponse)
      {
        this.Entries = entries;
        this.CmdResponse = cmdResponse;
      }
    }

    /// <summary>
    /// Queued request. CmdData holds a boxed long entry number for the page and GOTO commands, or
    /// an object[] {from entry, Filter, searchUp} for FIND, which Find(object) unpacks in that
    /// order.
    /// </summary>
    private class CmdObject
    {
      public Cmds Cmd;
      public object CmdData;

      public CmdObject(Cmds cmd)
      {
        this.Cmd = cmd;
      }

      public CmdObject(Cmds cmd, long lineNumber)
      {
        this.Cmd = cmd;
        this.CmdData = lineNumber;
      }

      public CmdObject(Cmds cmd, long fromEntryNumber, Filter filter, bool searchUp)
      {
        this.Cmd = cmd;
        this.CmdData = new object[] { fromEntryNumber, filter, searchUp };
      }
    }

    /// <summary>
    /// Constuctor
    /// </summary>
    public TextLogCtrl()
    {
      InitializeComponent();
      HelpTopic = 152;

      // The message column starts as wide as the list and wraps long multi-line entries, aligned
      // to the top of their rows.
      messageColumn = new Column(
        "msg",
        "Entry",
        lst.Width,
        delegate(object item)
        {
          MyListItem myListItem = (MyListItem)item;
          return myListItem.Entry.Message;
        }
        );

      this.messageColumn.VerticalAlignment = BinaryComponents.SuperList.VerticalAlignment.Top;
      this.messageColumn.WrapText = true;

      // Fixed 20-pixel column showing MyListItem.Mark. FindAll sets these marks and ClearMarks
      // resets them.
      this.markColumn = new Column(
        "mark",
        string.Empty,
        20,
        delegate(object item)
        {
          MyListItem myListItem = (MyListItem)item;
          return myListItem.Mark;
        }
        );

      this.markColumn.IsFixedWidth = true;
      this.markColumn.ShowHeaderSortArrow = false;
      this.markColumn.HeaderIcon = Resources.mark;
      // The mark column is added first so that it stays to the left. ClearItems rebuilds the
      // columns in the same order.
      this.lst.Columns.Add(this.markColumn);

      this.lst.Columns.Add(this.messageColumn);

      // ProgressChanged and RunWorkerCompleted are raised through the synchronization context
      // captured by RunWorkerAsync. SetCfg calls it on the UI thread, so these handlers may touch
      // controls directly.
      this.t = new BackgroundWorker();
      this.t.WorkerReportsProgress = true;
      this.t.WorkerSupportsCancellation = true;
      this.t.DoWork += new DoWorkEventHandler(FileReaderThread);
      this.t.ProgressChanged += new ProgressChangedEventHandler(FileReaderThreadCommandComplete);
      this.t.RunWorkerCompleted += new RunWorkerCompletedEventHandler(FileReaderThreadCompleted);
    }

    public void Initialize(Dats dats, FilterCfg filterCfg, DateTime initialDate)
    {
      // Stored for the reader thread's impersonation and for the filter, export and email forms.
      this.dats = dats;

      // A font preference that cannot be read or applied is ignored, and the list keeps its
      // default font.
      try
      {
        Font font = UserPreferencesDat.TextLogFont;
        if(font != null)
        {
          this.lst.Font = font;
        }
      }
      catch(Exception)
      {
      }

      this.lst.SectionFactory = new MySectionFactory();
      TextLogViewHelper.PopulateToolbarComboBox(dats, this.ctrlBarManager);
      if(filterCfg != null)
      {
        SelectFilter(filterCfg.Name);
      }

      // The combo box's selection is read rather than filterCfg itself. If the name was not found
      // by SelectFilter, the view starts with whatever PopulateToolbarComboBox left selected.
      ActiproSoftware.UIStudio.Bar.BarComboBoxCommand c = (ActiproSoftware.UIStudio.Bar.BarComboBoxCommand)this.ctrlBarManager.Commands["Filter.SelectedFilter"];
      this.selectedFilterCfg = c.SelectedItem as FilterCfg;
      try
      {
        // The saved column layout is restored only outside the CSV view, because the CSV view
        // builds its columns from the filter in ClearItems.
        if(!IsCsvView)
        {
          this.lst.DeSerializeState(CtrlFileName);
        }
      }
      catch(Exception)
      {
      }
    }

    /// <summary>
    /// Starts the reader thread and queues INIT, which counts the entries and lists the first ones.
    /// A second call while the worker is busy makes RunWorkerAsync throw InvalidOperationException.
    /// </summary>
    public void SetCfg(string host, string fileName, EntryPatternCfg entryPatternCfg)
    {
      this.host = host;
      this.fileName = fileName;
      this.entryPatternCfg = entryPatternCfg;

      this.Title = fileName;
      this.Detail = "Real-Time View";

      UpdatePageInformation();
      this.t.RunWorkerAsync();

      string s = "Calculating the number of entries...";
      Status(Priority.Debug, s);

      // The view is marked busy until INIT_COMPLETE arrives, so paging requests are ignored while
      // the first count runs.
      this.lc.Active = true;
      lock(this.pendingCmds)
      {
        this.pendingCmds.Enqueue(new CmdObject(Cmds.INIT));
        this.threadEvent.Set();
      }
    }

    /// <summary>
    /// Stops the reader, saves the list layout and the selected filter id, then closes. Errors
    /// while saving are shown, but the window still closes.
    /// </summary>
    public override void Close(ActiproSoftware.UIStudio.Dock.TabbedMdiWindowClosingEventArgs e)
    {
      lock(this)
      {
        if(this.savedSettings)
        {
          return;
        }
        this.savedSettings = true;
      }

      try
      {
        // CancelAsync alone would not wake a reader blocked in WaitOne, so the event is set as
        // well. The read loops check CancellationPending between entries.
        if(this.t.IsBusy)
        {
          string s = "Closing reader thread...";
          Status(Priority.Debug, s);
          this.t.CancelAsync();
          this.threadEvent.Set();
        }

        if(!IsCsvView)
        {
          this.lst.SerializeState(CtrlFileName);
        }

        // The stored id is 0 when no filter is selected.
        if(this.selectedFilterCfg == null)
        {
          UserPreferencesDat.SelectedTextLogFilterId = 0;
        }
        else
        {
          UserPreferencesDat.SelectedTextLogFilterId = this.selectedFilterCfg.Id;
        }

        UserPreferencesDat.Instance.Save();
      }
      catch(Exception ex)
      {
        CBMessageBox.Show(ex);
      }

      base.Close(e);
    }

    private void lst_RowFocusChanged(object sender, ListControl.RowFocusChangedEventArgs eventArgs)
    {
      try
      {
        // A list row wraps one or more items, and the first item is taken as the focused entry; a
        // row with no items counts as no focus.
        MyListItem newFocus = (eventArgs.NewFocus != null) && (eventArgs.NewFocus.Items.Length > 0) ? eventArgs.NewFocus.Items[0] as MyListItem : null;
        RowFocusChanged(newFocus);
      }
      catch(Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }

    /// <summary>
    /// Tracks the focused entry and prefetches the next page when focus nears the bottom. Empty
    /// list or null focus resets the index to -1 and the line number to 0 without updating the
    /// label.
    /// </summary>
    private void RowFocusChanged(MyListItem newFocus)
    {
      if(lst.Items.Count == 0 || newFocus == null)
      {
        currentFocusedIndex = -1;
        currentUILineNumber = 0;
        return;
      }

      this.currentFocusedIndex = lst.Items.IndexOf(newFocus);
      this.currentUILineNumber = newFocus.EntryNumber;
      UpdatePageInformation();

      // The last row's EntryNumber becomes the READ_PAGE start. ReadPage then reads from the entry
      // after it, so the new rows continue the list.
      MyListItem nextPageStart = (MyListItem)lst.Items[lst.Items.Count - 1];

      if(!isTailing)
      {
        // With 2000 rows listed, focusing index 1850 gives 1850 + 200 = 2050 > 2000, so the next
        // page is requested. Focusing index 1700 gives 1900 and nothing is read.
        if(currentFocusedIndex + CACHE_PADDING > lst.Items.Count && !this.lc.Active)
        {
          this.lc.Active = true;
          lock(this.pendingCmds)
          {
            this.pendingCmds.Enqueue(new CmdObject(Cmds.READ_PAGE, nextPageStart.EntryNumber));
            this.threadEvent.Set();
          }
        }
      }
    }

    /// <summary>
    /// Maps single keys to line and page moves. Enter, Down, J, Ctrl+N, and E without Shift (or
    /// with Ctrl) move down one line; Up, K, Y and Ctrl+P move up. P goes to the first page; F,
    /// Space and Ctrl+V go to the next page; Shift+F goes to the last page; B without Shift, or
    /// Escape then V, goes to the previous page.
    /// </summary>
    private void lst_KeyDown(object sender, KeyEventArgs e)
    {
      bool handled = true;

      try
      {
        switch(e.KeyCode)
        {
          case Keys.Enter:
          case Keys.Down:
            ShowNextLine(true);
            break;

          case Keys.E:
            if(e.Control || !e.Shift)
            {
              ShowNextLine(true);
            }
            break;

          case Keys.J:
            ShowNextLine(true);
            break;

          case Keys.N:
            if(e.Control)
            {
              ShowNextLine(true);
            }
            break;

          case Keys.Up:
            ShowNextLine(false);
            break;

          case Keys.K:
          case Keys.Y:
            ShowNextLine(false);
            break;

          case Keys.P:
            if(e.Control)
            {
              ShowNextLine(false);
            }
            else
            {
              ViewFirstPage();
            }
            break;

          // Page Down on the last listed row moves one line down, which triggers the prefetch.
          // Anywhere else the key is passed on.
          case Keys.Next:
            if((this.lst.SelectedItems.Count > 0) && (this.lst.SelectedItems[0].Items.Length > 0))
            {
              MyListItem itm = this.lst.SelectedItems[0].Items[0] as MyListItem;
              if(itm != null)
              {
                if(itm == this.lst.Items[this.lst.Items.Count - 1])
                {
                  ShowNextLine(true);
                  break;
                }
              }
            }
            // Leaves the key unsuppressed so the list does its normal scrolling.
            handled = false;
            break;

          case Keys.F:
            if(e.Control || !e.Shift)
            {
              ViewNextPage();
            }
            else if(e.Shift)
            {
              ViewLastPage();
            }
            break;

          case Keys.V:
            if(e.Control)
            {
              ViewNextPage();
            }
            else if((lastPressedKey == Keys.Escape) && !e.Shift)
            {
              ViewPreviousPage();
            }
            break;

          case Keys.Space:
            ViewNextPage();
            break;

          // Page Up on the first listed row moves one line up, which requests the previous page.
          // Anywhere else the key is passed on.
          case Keys.Prior:
            if((this.lst.SelectedItems.Count > 0) && (this.lst.SelectedItems[0].Items.Length > 0))
            {
              MyListItem itm = this.lst.SelectedItems[0].Items[0] as MyListItem;
              if(itm != null)
              {
                if(itm == this.lst.Items[0])
                {
                  ShowNextLine(false);
                  break;
                }
              }
            }
            handled = false;
            break;

          case Keys.B:
            if(e.Control || !e.Shift)
            {
              ViewPreviousPage();
            }
            break;
        }
      }
      catch(Exception ex)
      {
        CBMessageBox.Show(ex);
      }
      finally
      {
        // handled starts as true and the switch has no default case, so every key except the
        // passed-on Page Up and Page Down cases has its key press suppressed.
        this.lastPressedKey = e.KeyCode;
        e.SuppressKeyPress = handled;
        this.Cursor = Cursors.Default;
      }
    }

    private void lst_MouseUp(object sender, MouseEventArgs e)
    {
      try
      {
        if(e.Button == MouseButtons.Right)
        {
          this.ctrlBarManager.PopupMenus["Popup"].Show(this, Control.MousePosition, false);
        }
      }
      catch(Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }

    /// <summary>
    /// Handles the main window's toolbar commands for this view once the base class declines them;
    /// it returns true when the command was handled here.
    /// </summary>
    public override bool MainBarManager_CommandClick(object sender, ActiproSoftware.UIStudio.Bar.BarCommandLinkEventArgs e)
    {
      if(base.MainBarManager_CommandClick(sender, e))
      {
        return true;
      }

      switch(e.Command.FullName)
      {
        case "Filter.FilterSelectedEvent":
          FilterSelectedEntry();
          return true;

        case "Edit.Find":
          Find();
          return true;

        case "Edit.FindNext":
          FindNext();
          return true;

        case "Edit.Copy":
          Copy();
          return true;

        case "Edit.Goto":
          Goto();
          return true;

        default:
          return false;
      }
    }

    /// <summary>
    /// Handles this view's own toolbar and popup commands by full "Category.Name". Any exception,
    /// including the "nothing to export/print" ones thrown below, is shown in a message box, and
    /// the cursor is restored afterwards.
    /// </summary>
    private void ctrlBarManager_CommandClick(object sender, ActiproSoftware.UIStudio.Bar.BarCommandLinkEventArgs e)
    {
      try
      {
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

          case "File.WindowsExplorer":
            WindowsExplorer();
            break;

          case "Filter.SelectedFilter":
            SelectedFilterChanged(false);
            break;

          case "Filter.ClearFilter":
            ClearFilter();
            break;

          case "Filter.ConfigureFilters":
            ConfigureFilters();
            break;

          case "Filter.FilterSelectedEntry":
            FilterSelectedEntry();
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

          case "Page.FirstPage":
            ViewFirstPage();
            break;

          case "Page.PreviousPage":
            ViewPreviousPage();
            break;

          case "Page.NextPage":
            ViewNextPage();
            break;

          case "Page.LastPage":
            ViewLastPage();
            break;

          case "View.Tail":
            Tail();
            break;

          case "Flag.FollowUp":
            FollowUp();
            break;
        }
      }
      catch(Exception ex)
      {
        CBMessageBox.Show(ex);
      }
      SetDefaultCursor();
    }

    protected override bool OnF1Pressed()
    {
      CBHelpNavigator.Show(HelpTopic);
      return true;
    }

    /// <summary>
    /// Moves the selection one row. At either end of the loaded rows it asks for more instead: at
    /// the bottom through RowFocusChanged's prefetch check, and at the top through a previous-page
    /// read.
    /// </summary>
    private void ShowNextLine(bool movingDown)
    {
      if(lst.Items.Count == 0)
      {
        return;
      }

      if(movingDown)
      {
        if((lst.SelectedItems.Count > 0) && (lst.SelectedItems[0].Items.Length > 0))
        {   // Can only move selection one at a time
          MyListItem itm = lst.SelectedItems[0].Items[0] as MyListItem;
          if(itm != null)
          {
            int index = lst.Items.IndexOf(itm);
            if(index < lst.Items.Count - 1)
            {
              MyListItem nextFocusedItem = lst.Items[index + 1] as MyListItem;
              if(nextFocusedItem != null)
              {
                lst.SelectedItems.Clear();
                lst.SelectedItems.Add(nextFocusedItem);
                lst.EnsureVisible(nextFocusedItem);
              }
            }
            else
            {
              // Focus does not move at the last row, so RowFocusChanged is called directly to run
              // its prefetch check.
              RowFocusChanged(itm);
            }
          }
        }
      }
      else
      {   // Moving up
        if((lst.SelectedItems.Count > 0) && (lst.SelectedItems[0].Items.Length > 0))
        {   // Can only move selection one at a time
          MyListItem itm = lst.SelectedItems[0].Items[0] as MyListItem;
          if(itm != null)
          {
            int index = lst.Items.IndexOf(itm);
            if(index > 0)
            {   // Display the previous line
              MyListItem nextFocusedItem = lst.Items[index - 1] as MyListItem;
              if(nextFocusedItem != null)
              {
                lst.SelectedItems.Clear();
                lst.SelectedItems.Add(nextFocusedItem);
                lst.EnsureVisible(nextFocusedItem);
              }
            }
            else if(!this.lc.Active)
            {
              // A tail holds the reader thread in its polling loop, so StopTail must come first,
              // or the queued command would wait until the tail ends.
              this.lc.Active = true;
              StopTail();
              lock(this.pendingCmds)
              {   // Display previous page
                MyListItem firstItem = (MyListItem)this.lst.Items[0];
                this.pendingCmds.Enqueue(new CmdObject(Cmds.READ_PREVIOUS_PAGE, firstItem.EntryNumber));
                this.threadEvent.Set();
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// READ_PAGE from entry 0 makes ReadPage rewind and clear the list, so the view shows the first
    /// 400 entries that match the filter.
    /// </summary>
    private void ViewFirstPage()
    {
      if(!this.lc.Active)
      {
        this.lc.Active = true;
        StopTail();

        lock(pendingCmds)
        {
          this.pendingCmds.Enqueue(new CmdObject(Cmds.READ_PAGE, 0L));
          this.threadEvent.Set();
        }
      }
    }

    /// <summary>
    /// The first press selects the top row of the loaded rows; a second press on that row reads the
    /// 400 entries before it. Nothing happens when entry 1 is already at the top.
    /// </summary>
    public void ViewPreviousPage()
    {
      if(lst.Items.Count > 0)
      {
        MyListItem firstItem = (MyListItem)lst.Items[0];
        if(firstItem.EntryNumber == 1)
        {   // First entry of the first page
          return;
        }

        // This casts the selected row's first item without checking the row's item count.
        if((lst.SelectedItems.Count > 0) && (((MyListItem)lst.SelectedItems[0].Items[0]) == firstItem))
        {
          if(!this.lc.Active)
          {
            this.lc.Active = true;
            StopTail();
            lock(this.pendingCmds)
            {   // Display previous page
              this.pendingCmds.Enqueue(new CmdObject(Cmds.READ_PREVIOUS_PAGE, firstItem.EntryNumber));
              this.threadEvent.Set();
            }
          }
        }
        else
        {   // Just move to the beginning of the current page
          lst.SelectedItems.Clear();
          lst.SelectedItems.Add(firstItem);
          lst.EnsureVisible(firstItem);
        }
      }
    }

    /// <summary>
    /// The first press selects the bottom row; a second press on that row reads the next page after
    /// it. Nothing happens when the focused entry is the last one counted.
    /// </summary>
    public void ViewNextPage()
    {
      if(lst.Items.Count > 0)
      {
        MyListItem focusedItem = null;
        if(lst.SelectedItems.Count > 0)
        {
          focusedItem = lst.SelectedItems[0].Items[0] as MyListItem;
        }

        if(focusedItem != null)
        {
          if(focusedItem.EntryNumber == totalEntryCount)
          {  // Last of the last page
            return;
          }
        }

        MyListItem nextPageStart = (MyListItem)lst.Items[lst.Items.Count - 1];
        if(focusedItem == nextPageStart)
        {
          if(!this.lc.Active)
          {
            this.lc.Active = true;
            StopTail();

            lock(this.pendingCmds)
            {
              this.pendingCmds.Enqueue(new CmdObject(Cmds.READ_PAGE, nextPageStart.EntryNumber));
              this.threadEvent.Set();
            }
          }
        }
        else
        {   // Just move to the bottom of the current page
          lst.SelectedItems.Clear();
          lst.SelectedItems.Add(nextPageStart);
          lst.EnsureVisible(nextPageStart);
        }
      }
    }

    /// <summary>
    /// ReadLastPage rewinds the list to the last 400 entries of the file, or to the last 400
    /// matches when a filter is active, and selects the final row.
    /// </summary>
    private void ViewLastPage()
    {
      if(!this.lc.Active)
      {
        this.lc.Active = true;
        StopTail();
        lock(this.pendingCmds)
        {
          this.pendingCmds.Enqueue(new CmdObject(Cmds.READ_LAST_PAGE));
          this.threadEvent.Set();
        }
      }
    }

    /// <summary>
    /// Called after the filter store changes. It refills the combo box and reloads the first page
    /// only if the selection now differs from the active filter.
    /// </summary>
    public void OnFiltersDatUpdated()
    {
      try
      {
        SetWaitCursor();

        TextLogViewHelper.PopulateToolbarComboBox(dats, this.ctrlBarManager);
        SelectedFilterChanged(false);
      }
      catch(Exception ex)
      {
        CBMessageBox.Show(ex);
      }
      SetDefaultCursor();
    }

    /// <summary>
    /// Selects the combo box item whose text equals filterName. An empty name selects index 0, and
    /// an unknown name leaves the selection unchanged.
    /// </summary>
    private void SelectFilter(string filterName)
    {
      ActiproSoftware.UIStudio.Bar.BarComboBoxCommand filterCommand = (ActiproSoftware.UIStudio.Bar.BarComboBoxCommand)ctrlBarManager.Commands["Filter.SelectedFilter"];

      if(string.IsNullOrEmpty(filterName))
      {
        filterCommand.SelectedIndex = 0;
        return;
      }

      for(int i = 0; i < filterCommand.Items.Count; i++)
      {
        if(filterCommand.Items[i].ToString() == filterName)
        {
          filterCommand.SelectedIndex = i;
          break;
        }
      }
    }

    /// <summary>
    /// Compares the combo box selection with the active filter and reloads from the first page when
    /// it changed, or always when force is true. Writes are done under synchObject because the
    /// reader thread filters with the same field.
    /// </summary>
    private void SelectedFilterChanged(bool force)
    {
      ActiproSoftware.UIStudio.Bar.BarComboBoxCommand c = (ActiproSoftware.UIStudio.Bar.BarComboBoxCommand)ctrlBarManager.Commands["Filter.SelectedFilter"];
      FilterCfg newFilter = c.SelectedItem as FilterCfg;
      // Nothing was filtered before and nothing is filtered now, so the listed rows are still
      // right.
      if(newFilter == null && selectedFilterCfg == null)
      {
        return;
      }

      if(newFilter == null && selectedFilterCfg != null)
      {
        lock(synchObject)
        {
          this.selectedFilterCfg = newFilter;
        }
        lastFilteredLineNumber = null;
        ViewFirstPage();
      }
      else
      {
        if(force || !newFilter.Equals(this.selectedFilterCfg))
        {
          lock(synchObject)
          {
            this.selectedFilterCfg = newFilter;
          }
          lastFilteredLineNumber = null;
          ViewFirstPage();
        }
        else
        {
          // The new filter is Equal to the active one, so it is only reassigned and no reload is
          // started.
          lock(synchObject)
          {
            this.selectedFilterCfg = newFilter;
          }
        }
      }
    }

    private void ClearFilter()
    {
      // Index 0 is also what SelectFilter uses for an empty name.
      ActiproSoftware.UIStudio.Bar.BarComboBoxCommand filterCommand = (ActiproSoftware.UIStudio.Bar.BarComboBoxCommand)ctrlBarManager.Commands["Filter.SelectedFilter"];
      filterCommand.SelectedIndex = 0;
      SelectedFilterChanged(false);
    }

    private void ConfigureFilters()
    {
      // After the dialog closes with OK, the filter returned by the dialog is selected, and force
      // makes the view reload even if it Equals the active filter.
      ConfigureFiltersForm cff = new ConfigureFiltersForm(dats, FilterTypesHelper.TextLogFilterTypes, selectedFilterCfg);
      if(DialogResult.OK == cff.ShowDialog(this))
      {
        TextLogViewHelper.PopulateToolbarComboBox(dats, this.ctrlBarManager);
        SelectFilter(cff.Value.Name);
        SelectedFilterChanged(true);
      }
    }

    /// <summary>
    /// Find and FindNext go through the main window's shared find form, which calls back into
    /// Find(findForm, searchUp, filter) or FindAll on this view.
    /// </summary>
    private void Find()
    {
      MainFormHelper.IMainForm.FindTextLogEntryForm.Show();
      MainFormHelper.IMainForm.FindTextLogEntryForm.Focus();
    }

    private void FindNext()
    {
      MainFormHelper.IMainForm.FindTextLogEntryForm.FindNext();
    }

    /// <summary>
    /// Searches the loaded rows first and selects the first match. If none is found, it asks the
    /// reader to search the file beyond the first or last loaded row.
    /// </summary>
    public void Find(FindTextLogEntryForm findForm, bool searchUp, Filter filter)
    {
      ClearMarks();

      // Trace with the selected row at index 10: searching down on an ordinary row gives 9, and
      // the loop's first ++ starts at 10, the selected row itself. On a NonGroupRow the search
      // starts at 11, and searching up starts at 9. With no selection, down starts at 0 and up
      // checks nothing.
      int startIndex = -1;
      if((lst.SelectedItems.Count > 0) && (lst.SelectedItems[0].Items.Length > 0))
      {
        startIndex = lst.Items.IndexOf(lst.SelectedItems[0].Items[0]);
        if(!(searchUp) && !(lst.SelectedItems[0] is ListSection.NonGroupRow))
        { // One row beyond the row of the selected item.  Avoid this if non-grouping is on.
          startIndex--;
        }
      }

      bool b;
      if(!searchUp)
      {

        for(startIndex++; startIndex < lst.Items.Count; startIndex++)
        {
          MyListItem item = (MyListItem)lst.Items[startIndex];
          b = filter.IsMatch(item.Entry);
          if(b)
          {
            SelectItem(item);
            return;
          }
        }
      }
      else
      {
        for(startIndex--; startIndex >= 0; startIndex--)
        {
          MyListItem item = (MyListItem)lst.Items[startIndex];
          b = filter.IsMatch(item.Entry);
          if(b)
          {
            SelectItem(item);
            return;
          }
        }
      }
      // No match among the loaded rows: the reader continues from the top row when searching up,
      // or from the bottom row when searching down. FindComplete then replaces the page.
      if(lst.Items.Count > 0)
      {
        if(!(this.lc.Active))
        {   // Read another page
          this.lc.Active = true;
          StopTail();
          MyListItem firstItem = searchUp ? (MyListItem)(lst.Items[0]) : (MyListItem)lst.Items[lst.Items.Count - 1];
          lock(this.pendingCmds)
          {
            this.pendingCmds.Enqueue(new CmdObject(Cmds.FIND, firstItem.EntryNumber, filter, searchUp));
            this.threadEvent.Set();
          }
        }
      }
    }

    /// <summary>
    /// Marks every loaded row that matches, but does not read the rest of the file. searchUp is
    /// ignored here.
    /// </summary>
    public void FindAll(FindTextLogEntryForm findForm, bool searchUp, Filter filter)
    {
      ClearMarks();

      List<MyListItem> matches = new List<MyListItem>();
      object[] items = lst.Items.ToArray();
      foreach(MyListItem item in items)
      {
        bool b = filter.IsMatch(item.Entry);
        if(b)
        {
          matches.Add(item);
        }
      }

      if(matches.Count == 0)
      {
        CBMessageBox.ShowInformation("No matching entries were found.");
      }
      else
      {
        foreach(MyListItem item in matches)
        {
          item.Mark = true;
        }

        lst.Invalidate();
      }
    }

    public void ClearMarks()
    {
      foreach(MyListItem item in lst.Items.ToArray())
      {
        item.Mark = false;
      }

      lst.Invalidate();
    }

    /// <summary>
    /// Trace: asking for entry 500 gives 499, and ReadPage(499, clear) moves past 499 entries, so
    /// the new page starts at entry 500. Values below 1 become 0, and values beyond the total
    /// become total - 1.
    /// </summary>
    public void Goto()
    {
      if(!(this.lc.Active))
      {
        GoToLineForm f = new GoToLineForm(currentUILineNumber, this.totalEntryCount);
        if(DialogResult.OK == f.ShowDialog(this))
        {
          long lineNumber = f.GoToLine;
          lineNumber--;

          if(lineNumber < 0)
          {
            lineNumber = 0;
          }
          if(lineNumber >= this.totalEntryCount)
          {
            lineNumber = this.totalEntryCount - 1;
          }

          this.lc.Active = true;
          StopTail();
          lock(this.pendingCmds)
          {
            this.pendingCmds.Enqueue(new CmdObject(Cmds.GOTO, lineNumber));
            this.threadEvent.Set();
          }
        }
      }
    }

    /// <summary>
    /// The Tail button is checkable; its checked state after the click decides whether to start or
    /// stop tailing.
    /// </summary>
    private void Tail()
    {
      if(((ActiproSoftware.UIStudio.Bar.BarButtonCommand)this.ctrlBarManager.Commands["View.Tail"]).Checked)
      {
        StartTail();
      }
      else
      {
        StopTail();
      }
    }

    /// <summary>
    /// Only raises the flag and unchecks the button. The tail loop notices the flag after its
    /// current sleep, and then the reader can run the commands queued behind it.
    /// </summary>
    private void StopTail()
    {
      if(this.isTailing)
      {
        if(!this.signalTailStop)
        {
          this.signalTailStop = true;

          ActiproSoftware.UIStudio.Bar.BarButtonCommand c = (ActiproSoftware.UIStudio.Bar.BarButtonCommand)this.ctrlBarManager.Commands["View.Tail"];
          c.Checked = false;
        }
      }
    }

    /// <summary>
    /// The flags are set before the command is queued, so a StopTail that arrives before the reader
    /// starts the tail still ends it on the loop's first check.
    /// </summary>
    private void StartTail()
    {
      lock(this.pendingCmds)
      {
        this.signalTailStop = false;
        this.isTailing = true;
        this.pendingCmds.Enqueue(new CmdObject(Cmds.START_TAIL));
        this.threadEvent.Set();
      }
    }

    /// <summary>
    /// Writes the loaded rows, not the whole file, to a file chosen by the user. Cancelling the
    /// file prompt does nothing; an empty list throws a message that the command handler shows.
    /// </summary>
    private void Export()
    {
      if(lst.Items.Count == 0)
      {
        throw new Exception(Resources.STR_NO_ENTRIES_TO_EXPORT_PAGE);
      }

      string fileName = CBFile.GetExportFileName();
      if(string.IsNullOrEmpty(fileName))
      {
        return;
      }

      string templateData = null;
      // Only HTML and PDF exports get the user's HTML template; the other formats get null.
      FileTypes fileType = ServerManager.Lib.Export.FileExportFactory.GetFileType(fileName);
      if(FileTypes.HTML == fileType || FileTypes.PDF == fileType)
      {
        templateData = UserPreferencesDat.SaveTextLogViewAsHtmlTemplate;
      }

      List<TextLogEntry> entries = new List<TextLogEntry>();
      object[] items = lst.Items.ToArray();
      foreach(MyListItem item in items)
      {
        entries.Add(item.Entry);
      }

      ServerManager.Lib.Export.FileExportFactory.Export(fileName, SaveOptions.OVERWRITE, GetActionData(entries), templateData, this);

      if(DialogResult.Yes == CBMessageBox.AskYesQuestion("Would you like to open" + "\r\n" + fileName + "?"))
      {
        System.Diagnostics.Process.Start(fileName);
      }
    }

    /// <summary>
    /// Prints the loaded rows through the same HTML export as Print Selected Entries.
    /// </summary>
    private void Print()
    {
      if(lst.Items.Count == 0)
      {
        throw new Exception("The current page does not contain any entries to print.");
      }

      List<TextLogEntry> entries = new List<TextLogEntry>();
      object[] items = lst.Items.ToArray();
      foreach(MyListItem item in items)
      {
        entries.Add(item.Entry);
      }

      Print(entries, false);
    }

    private void PrintSelectedEntries()
    {
      if(lst.SelectedItems.Count == 0)
      {
        throw new Exception("No entries selected to print.");
      }

      List<TextLogEntry> entries = new List<TextLogEntry>();
      RowIdentifier[] rowIds = lst.SelectedItems.ToArray();
      foreach(RowIdentifier rowId in rowIds)
      {
        foreach(MyListItem item in rowId.Items)
        {
          entries.Add(item.Entry);
        }
      }

      Print(entries, true);
    }

    /// <summary>
    /// Writes the entries to a temporary .html file with the HTML template and opens it with the
    /// shell's default handler. selectedEntries is not used here.
    /// </summary>
    private void Print(List<TextLogEntry> entries, bool selectedEntries)
    {
      string fileName = CBFile.GetTempFileName(".html");

      ServerManager.Lib.Export.FileExportFactory.Export(fileName, SaveOptions.OVERWRITE, GetActionData(entries), UserPreferencesDat.SaveTextLogViewAsHtmlTemplate, this);

      System.Diagnostics.Process.Start(fileName);
    }

    /// <summary>
    /// Emails the loaded rows; EmailSelectedEntries passes every item of each selected row instead.
    /// </summary>
    private void Email()
    {
      List<TextLogEntry> entries = new List<TextLogEntry>();
      object[] items = lst.Items.ToArray();
      foreach(MyListItem item in items)
      {
        entries.Add(item.Entry);
      }

      Email(entries, false);
    }

    private void EmailSelectedEntries()
    {
      List<TextLogEntry> entries = new List<TextLogEntry>();
      RowIdentifier[] rowIds = lst.SelectedItems.ToArray();
      foreach(RowIdentifier rowId in rowIds)
      {
        foreach(MyListItem item in rowId.Items)
        {
          entries.Add(item.Entry);
        }
      }

      Email(entries, true);
    }

    private void Email(List<TextLogEntry> entries, bool selectedEntries)
    {
      new EmailLogsForm(dats, GetActionData(entries), selectedEntries).ShowDialog(this);
    }

    /// <summary>
    /// The entries with this view's host, file and filter, in the order the view lists them (the
    /// file's), ranged from their earliest and latest time. A line's DateTime is the time it was
    /// read, so a page read by Previous Page is later than the rows after it.
    /// </summary>
    private TextLogViewerActionData GetActionData(List<TextLogEntry> entries)
    {
      TextLogViewerActionData data = new TextLogViewerActionData(dats);

      object[] shown = lst.Items.ToArray();
      // Sorts the entries by their index in the list; an entry that is not listed gets -1 and
      // sorts first. OrderBy is stable, so ties keep the order in which they were passed.
      TextLogEntry[] rows = entries.OrderBy(e => Array.FindIndex(shown, i => ((MyListItem)i).Entry == e)).ToArray();

      data.Filter = (selectedFilterCfg != null) ? selectedFilterCfg.Name : null;
      data.Host = this.host;
      data.Log = this.fileName;
      data.Name = this.fileName;
      data.Entries = rows;

      // With no rows, FromTicks and ToTicks keep whatever the action data starts with.
      if(rows.Length > 0)
      {
        data.FromTicks = rows.Min(e => e.DateTime.Ticks);
        data.ToTicks = rows.Max(e => e.DateTime.Ticks);
      }
      return data;
    }

    /// <summary>
    /// Empties the list and sets its columns to match the active filter. A CSV filter gets the mark
    /// column plus one column per configured table column; any other filter gets the mark and
    /// message columns.
    /// </summary>
    private void ClearItems()
    {
      lst.ClearItems();
      if(selectedFilterCfg != null && selectedFilterCfg.Type == FilterTypes.CSV)
      {
        TableFilterCfg tf = (TableFilterCfg)selectedFilterCfg.BaseCfg;
        List<Column> columns = new List<Column>();
        foreach(ColumnFilterCfg cfc in tf.ColumnFilterCfgs)
        {
          var cm1 = new Column(
        cfc.Name,
        cfc.Name,
        100,
        delegate(Column column, object item)
        {
          // Each column carries its ColumnFilterCfg as UserData, and the getter reads the parsed
          // value at that config's Index: a decimal for Decimal columns, and a string otherwise.
          ColumnFilterCfg c = (ColumnFilterCfg)column.UserData;
          switch(c.DataType)
          {
            case TableColumnDataTypes.Decimal:
              MyListItem myListItem = (MyListItem)item;
              return myListItem.Entry.GetDecimal(c.Index);

            case TableColumnDataTypes.String:
            default:
              myListItem = (MyListItem)item;
              return myListItem.Entry.GetString(c.Index);
          }
        },
        cfc
        );
          columns.Add(cm1);
        }

        lst.Columns.Clear();
        lst.Columns.Add(this.markColumn);
        lst.Columns.AddRange(columns.ToArray());
      }
      else
      {
        // The default columns are rebuilt only when one is missing, which happens when leaving a
        // CSV view, so the user's column widths and order survive ordinary reloads.
        if(
          !lst.Columns.Contains(this.markColumn) ||
          !lst.Columns.Contains(this.messageColumn))
        {
          lst.Columns.Clear();
          lst.Columns.Add(this.markColumn);
          lst.Columns.Add(this.messageColumn);
        }
      }
    }

    /// <summary>
    /// Splits each new entry into table values when the active filter's base config is a
    /// TableFilterCfg, so the CSV column getters have values to read.
    /// </summary>
    private void ParseCsv(List<MyListItem> items)
    {
      if(selectedFilterCfg != null)
      {
        if(selectedFilterCfg.BaseCfg is TableFilterCfg)
        {
          TableFilterCfg tc = (TableFilterCfg)selectedFilterCfg.BaseCfg;
          foreach(MyListItem item in items)
          {
            item.Entry.Parse(tc);
          }
        }
      }
    }

    private bool IsCsvView
    {
      get
      {
        return (selectedFilterCfg != null) && (selectedFilterCfg.Type == FilterTypes.CSV);
      }
    }

    /// <summary>
    /// Builds a filter from the first item of each selected row. The dialog can apply the filter at
    /// once, or open it for review in FilterCfgForm; either path reselects it and forces a reload.
    /// </summary>
    private void FilterSelectedEntry()
    {
      List<TextLogEntry> entries = new List<TextLogEntry>();
      RowIdentifier[] rowIds = lst.SelectedItems.ToArray();
      foreach(RowIdentifier rowId in rowIds)
      {
        if(rowId.Items.Length > 0)
        {
          MyListItem item = rowId.Items[0] as MyListItem;
          if(item != null)
          {
            entries.Add(item.Entry);
          }
        }
      }

      if(entries.Count == 0)
      {
        throw new Exception("Please select an entry.");
      }

      FilterSelectedEntryForm f = new FilterSelectedEntryForm(dats, entries, selectedFilterCfg);
      if(DialogResult.OK == f.ShowDialog(this))
      {
        if(f.Apply)
        {
          TextLogViewHelper.PopulateToolbarComboBox(dats, this.ctrlBarManager);
          SelectFilter(f.Filter.Name);
          SelectedFilterChanged(true);
        }
        else if(f.Review)
        {
          FilterCfgForm filterForm = new FilterCfgForm(dats, f.Filter);
          if(DialogResult.OK == filterForm.ShowDialog(this))
          {
            if(filterForm.Value != null)
            {
              TextLogViewHelper.PopulateToolbarComboBox(dats, this.ctrlBarManager);
              SelectFilter(filterForm.Value.Name);
              SelectedFilterChanged(true);
            }
          }
        }
      }
    }

    /// <summary>
    /// Copies the first item of each selected row, one ToString per line. Nothing is placed on the
    /// clipboard when no item was found.
    /// </summary>
    private void Copy()
    {
      StringBuilder sb = new StringBuilder();
      RowIdentifier[] rowIds = lst.SelectedItems.ToArray();
      foreach(RowIdentifier rowId in rowIds)
      {
        if(rowId.Items.Length > 0)
        {
          MyListItem item = rowId.Items[0] as MyListItem;
          if(item != null)
          {
            sb.AppendLine(item.ToString());
          }
        }
      }
      if(sb.Length > 0)
      {
        Clipboard.SetDataObject(sb.ToString());
      }
    }

    private string CtrlFileName
    {
      get
      {
        // One file per user for all text log views, named after KEY, for example TextLogCtrl.xml
        // in the user's application data folder.
        return string.Format("{0}\\{1}.xml", FileSystemHelper.UserApplicationDataPath, KEY);
      }
    }

    /// <summary>
    /// Merges a chunk from the reader into the list. It clears first when asked. A chunk starting
    /// where the list starts is dropped. A chunk starting before it is placed in front of the
    /// current rows. Anything else is appended and the oldest rows are trimmed to CACHE_LENGTH.
    /// Finally it selects the last row or, for a list that was empty, the first row.
    /// </summary>
    private void DisplayEntries(List<MyListItem> chunk, bool selectLastEntry, bool clearPreviousEntries)
    {
      try
      {
        bool first = false;
        lst.SuspendLayout();

        if(clearPreviousEntries)
        {
          ClearItems();
        }

        if(chunk.Count > 0)
        {
          ParseCsv(chunk);

          if(lst.Items.Count > 0)
          {
            MyListItem listFirstItem = (MyListItem)lst.Items[0];
            MyListItem focusedItem = (lst.SelectedItems.Count > 0) ? lst.SelectedItems[0].Items[0] as MyListItem : null;

            // Two queued requests for the same start return the same chunk; the second is ignored.
            if(chunk[0].EntryNumber == listFirstItem.EntryNumber)
            {   // Nothing to do; duplicate page
              return;
            }

            // Trace: rows 801..2800 are listed and the chunk is 401..800. stop = min(2000 - 400,
            // 2000) = 1600, so rows 801..2400 are added after the chunk and the list holds entries
            // 401..2400.
            if(chunk[0].EntryNumber < listFirstItem.EntryNumber)
            { // Add rest of previous page onto end
              object[] currItems = lst.Items.ToArray();
              int stop = Math.Min(CACHE_LENGTH - chunk.Count, currItems.Length);
              for(int idx = 0; idx < stop; idx++)
              {
                MyListItem item = (MyListItem)currItems[idx];
                if(item.EntryNumber > chunk[0].EntryNumber)
                {   // Prevent duplicate listed item as to readPage on last page doesn't return full page
                  chunk.Add(item);
                }
              }

              if(selectedFilterCfg != null)
              {
                lastFilteredLineNumber = chunk[chunk.Count - 1];
              }

              lst.AddItems(chunk, true);

              // The rows are the reader's new objects, so the old focus is found again by
              // EntryNumber and reselected.
              if(focusedItem != null)
              {
                MyListItem x = null;
                foreach(MyListItem item in chunk)
                {
                  if(item.EntryNumber == focusedItem.EntryNumber)
                  {
                    x = item;
                    break;
                  }
                }

                if(x != null)
                {
                  lst.SelectedItems.Add(x);
                  lst.EnsureVisible(x);
                }
              }
              return;
            }
            else
            {
              if(selectedFilterCfg != null)
              {
                lastFilteredLineNumber = chunk[chunk.Count - 1];
              }
            }
          }

          // Noted before adding, so only a chunk that lands in an empty list selects its first
          // row.
          first = lst.Items.Count == 0;
          lst.AddItems(chunk, false);

          // With 2000 rows listed and 400 appended, diff is 400, so the 400 oldest rows are
          // removed and 2000 remain.
          int diff = lst.Items.Count - CACHE_LENGTH;
          if(diff > 0)
          {
            for(int i = 0; i < diff; i++)
            {
              lst.Items.Remove(lst.Items[0]);
            }
          }
        }

        if(lst.Items.Count > 0)
        {
          if(selectLastEntry)
          {
            if(lst.Items.Count > 0)
            {
              SelectItem(lst.Items[lst.Items.Count - 1]);
            }
          }
          else if(first)
          {
            lst.SelectedItems.Add(lst.Items[0]);
            lst.EnsureVisible(lst.Items[0]);
          }
        }
      }
      catch(Exception ex)
      {
        Status(Priority.Error, string.Format("Progress changed error:  {0}", ex.Message));
      }
      finally
      {
        lst.ResumeLayout();
        UpdatePageInformation();
      }

      // When every counted entry is loaded it shows "N Entries"; otherwise, for example, "10000
      // Total Entries, Displaying 2000".
      if(lst.Items.Count == totalEntryCount)
      {
        this.tsEntryCount.Text = string.Format("{0} Entries", lst.Items.Count);
      }
      else
      {
        this.tsEntryCount.Text = string.Format("{0} Total Entries, Displaying {1}", totalEntryCount, lst.Items.Count);
      }
      this.statusStrip.Refresh();
      this.Refresh();
    }

    private void SelectItem(object itm)
    {
      this.lst.Focus();
      // Selects only this row, focuses it and scrolls it into view.
      this.lst.SelectItem(itm);
    }

    /// <summary>
    /// Shows the focused entry against the total. For example, entry 250 of 1000 gives (int)(100 ×
    /// 0.25) = 25%, and a total of 0 shows 0%.
    /// </summary>
    private void UpdatePageInformation()
    {
      int pctComplete = 0;

      if(totalEntryCount > 0)
      {
        pctComplete = (int)(100f * ((float)this.currentUILineNumber / (float)this.totalEntryCount));
      }
      this.lblCount.Text = string.Format("Entry: {0} of {1} / {2}%", this.currentUILineNumber, totalEntryCount, pctComplete);
    }

    /// <summary>
    /// Only explains where follow-up flags can be set; nothing in this view is changed.
    /// </summary>
    private void FollowUp()
    {
      CBMessageBox.ShowInformation("If you want to flag an entry for follow up you must first configure the service to download and save the file's entries to the log repository.  Once the service saves the entries to the log repository select the Log Repository View, navigate to the file and display the contents.  From the Consolidated Text Log View you can then flag entries for follow up.");
    }

    private void WindowsExplorer()
    {
      // Opens the folder that contains the log file.
      FileInfo fileInfo = new FileInfo(this.fileName);
      FileSystemHelper.Explore(fileInfo.Directory.FullName);
    }

    #region reader thread

    /// <summary>
    /// Reader loop: it waits for the event, then runs queued commands one by one until the queue is
    /// empty or cancellation is requested. The stream stays open for the worker's whole life, and
    /// each command repositions it.
    /// </summary>
    private void FileReaderThread(object sender, DoWorkEventArgs e)
    {
      try
      {
        // The file is opened and read inside the impersonation for this host, so every read uses
        // the same identity.
        using(new Impersonation(dats, this.host))
        {
          sr = CBFile.OpenStreamReader(this.fileName, true);
          while(!this.t.CancellationPending)
          {
            this.threadEvent.WaitOne();
            while(!this.t.CancellationPending)
            {
              CmdObject o;
              // The lock is released before the command runs, so the UI can keep queueing while a
              // long read is in progress.
              lock(this.pendingCmds)
              {
                if(this.pendingCmds.Count == 0)
                {
                  break;
                }
                o = pendingCmds.Dequeue();
              }

              switch(o.Cmd)
              {
                case Cmds.INIT:
                  Init();
                  break;

                case Cmds.READ_PAGE:
                  ReadPage(o.CmdData, false);
                  break;

                case Cmds.READ_PREVIOUS_PAGE:
                  ReadPreviousPage(o.CmdData);
                  break;

                case Cmds.READ_LAST_PAGE:
                  ReadLastPage();
                  break;

                case Cmds.START_TAIL:
                  TailThreadImpl();
                  break;

                case Cmds.GOTO:
                  ReadPage(o.CmdData, true);
                  break;

                case Cmds.FIND:
                  Find(o.CmdData);
                  break;
              }
            }
          }
        }
      }
      catch(Exception ex)
      {
        // The exception is stored in e.Result for FileReaderThreadCompleted, which shows it and
        // closes the document window.
        e.Result = ex;
        Status(Priority.Error, "Reader thread failed.  " + ex.Message);
      }
      finally
      {
        if(sr != null)
        {
          sr.Close();
          sr = null;
        }
      }
    }

    /// <summary>
    /// Runs on the UI thread for each ReportProgress call. Each *_COMPLETE response clears the busy
    /// circle; INIT_STATUS and ENTRIES_RECEIVED leave it as it is.
    /// </summary>
    private void FileReaderThreadCommandComplete(object sender, ProgressChangedEventArgs args)
    {
      try
      {
        ThreadData rd = args.UserState as ThreadData;
        if(rd == null)
        {
          return;
        }

        switch(rd.CmdResponse)
        {
          case Cmds.INIT_STATUS:
            InitStatus(rd);
            break;
          case Cmds.INIT_COMPLETE:
            InitComplete(rd);
            this.lc.Active = false;
            break;

          case Cmds.READ_PAGE_COMPLETE:
            ReadPageComplete(rd);
            this.lc.Active = false;
            break;

          case Cmds.READ_LAST_PAGE_COMPLETE:
            ReadLastPageComplete(rd);
            this.lc.Active = false;
            break;

          case Cmds.READ_PREVIOUS_PAGE_COMPLETE:
            ReadPreviousPageComplete(rd);
            this.lc.Active = false;
            break;

          case Cmds.FIND_COMPLETE:
            FindComplete(rd);
            this.lc.Active = false;
            break;

          case Cmds.ENTRIES_RECEIVED:
            EntriesReceived(rd);
            break;
        }
      }
      catch(Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }

    /// <summary>
    /// On a reader failure, it shows the error and closes the hosting document window, since the
    /// view cannot read any more entries.
    /// </summary>
    private void FileReaderThreadCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      try
      {
        Exception ex = e.Result as Exception;
        if(ex != null)
        {
          this.lc.Active = false;
          CBMessageBox.Show(ex);
          ActiproSoftware.UIStudio.Dock.DocumentWindow dw = Parent as ActiproSoftware.UIStudio.Dock.DocumentWindow;
          if(dw != null)
          {
            dw.Close();
          }
        }
      }
      catch(Exception ex)
      {
        Status(Priority.Error, string.Format("File reader thread completed error:  {0}", ex.Message));
      }
    }

    /// <summary>
    /// Rewinds the counters, lists up to CACHE_LENGTH matching entries in batches of READ_CHUNK,
    /// then counts the rest of the file without building rows. It returns to the start of the file
    /// and always ends with INIT_COMPLETE.
    /// </summary>
    private void Init()
    {
      try
      {
        this.threadEntryCount = 0;
        this.threadFileStreamEntryPosition = 0;
        lastReadLine = null;

        int entriesRead = 0;
        Status(Priority.Info, "Reading...");
        List<MyListItem> chunk = new List<MyListItem>();
        // Keeps reading while the stream has data. For entry patterns other than ENDS_WITH it also
        // continues while lastReadLine holds a buffered entry, so the final STARTS_WITH entry at
        // end of file is still returned. Every read loop below uses the same test.
        while(!this.sr.EndOfStream || ((this.entryPatternCfg != null) && ((this.entryPatternCfg.DelimiterType != DelimiterTypes.ENDS_WITH) && (this.lastReadLine != null))))
        {
          if(this.t.CancellationPending)
          {
            return;
          }

          string entry = ReadEntry();
          if(entry == null)
          {
            break;
          }

          MyListItem item = new MyListItem(new TextLogEntry(this.host, entry));
          item.EntryNumber = this.threadFileStreamEntryPosition;
          lock(synchObject)
          {
            if(this.selectedFilterCfg != null)
            {
              if(!this.selectedFilterCfg.BaseCfg.IsMatch(item.Entry))
              {
                // Filtered-out entries skip both the chunk and entriesRead, so the 2000 limit
                // counts matching entries only.
                continue;
              }
            }
          }
          chunk.Add(item);
          if(chunk.Count == READ_CHUNK)
          {
            // entriesRead is incremented after this report, so it is 399 for the first full batch
            // (clear true) and 799 for the second (append). A final short batch clears only when
            // fewer than 400 matched in all.
            this.t.ReportProgress(0, new ThreadData(this.threadEntryCount, chunk, Cmds.INIT_STATUS, false, entriesRead < READ_CHUNK));
            System.Threading.Thread.Sleep(1);
            chunk = new List<MyListItem>();
          }

          entriesRead++;
          // Stops listing at 2000 matches. Because 2000 is a multiple of 400, the batch is already
          // reported and the chunk is empty here.
          if(entriesRead == CACHE_LENGTH)
          { // Always give a progress report when we hit the cache length 
            break;
          }
        }

        if(chunk.Count > 0)
        {
          this.t.ReportProgress(0, new ThreadData(this.threadEntryCount, chunk, Cmds.INIT_STATUS, false, entriesRead < READ_CHUNK));
          System.Threading.Thread.Sleep(1);
        }

        chunk = null;

        // Only the count is needed from here on, and a count-only INIT_STATUS goes out every 400
        // entries. The filter is not applied, so the total counts every entry.
        int count = 1;
        while(!this.sr.EndOfStream || ((this.entryPatternCfg != null) && ((this.entryPatternCfg.DelimiterType != DelimiterTypes.ENDS_WITH) && (this.lastReadLine != null))))
        {
          if(this.t.CancellationPending)
          {
            return;
          }

          string entry = ReadEntry();
          if(entry != null)
          {
            if(count == READ_CHUNK)
            {   // Just update the entry count
              this.t.ReportProgress(0, new ThreadData(this.threadEntryCount, Cmds.INIT_STATUS));
              System.Threading.Thread.Sleep(1);
              count = 1;
            }
            else
            {
              count++;
            }
          }
          else
          {
            break;
          }
        }

        // Leaves the stream at the start of the file; threadEntryCount keeps the total.
        MoveToBOF();
        Status(Priority.Info, "Read complete.");
      }
      catch(Exception ex)
      {
        Status(Priority.Error, string.Format("Error reading file.  {0}", ex.Message));
      }
      finally
      {
        // Sent even after an error or a cancellation, so the busy circle is cleared and the final
        // count is delivered.
        this.t.ReportProgress(0, new ThreadData(this.threadEntryCount, Cmds.INIT_COMPLETE));
      }
    }

    private void InitStatus(ThreadData rd)
    {
      this.totalEntryCount = rd.TotalEntryCount;
      List<MyListItem> chunk = rd.Entries;
      if(chunk == null)
      {
        UpdatePageInformation();
        return;
      }

      // Only the first batch clears the rows already listed; later batches are appended.
      DisplayEntries(chunk, false, rd.ClearPreviousEntries);
    }

    private void InitComplete(ThreadData rd)
    {
      this.totalEntryCount = rd.TotalEntryCount;
      UpdatePageInformation();
    }

    /// <summary>
    /// Reads up to READ_CHUNK matching entries that follow entry moveToEntryNumber.
    /// clearPreviousEntries is true for GOTO and for a start at 0.
    /// </summary>
    private void ReadPage(object data, bool clearPreviousEntries)
    {
      try
      {
        lastReadLine = null;

        long moveToEntryNumber = (long)data;
        if(!clearPreviousEntries)
        {
          // A read from entry 0 is a first page, which replaces the list rather than being
          // appended to it.
          clearPreviousEntries = moveToEntryNumber == 0;
        }
        // After this call the next ReadEntry returns entry moveToEntryNumber + 1. When the stream
        // already sits there, as after a previous page read, no seek is done.
        MoveTo(moveToEntryNumber);

        List<MyListItem> chunk = new List<MyListItem>();
        while(!this.sr.EndOfStream || ((this.entryPatternCfg != null) && ((this.entryPatternCfg.DelimiterType != DelimiterTypes.ENDS_WITH) && (this.lastReadLine != null))))
        {
          if(this.t.CancellationPending)
          {
            return;
          }

          string entry = ReadEntry();
          if(entry == null)
          {
            break;
          }

          MyListItem item = new MyListItem(new TextLogEntry(this.host, entry));
          item.EntryNumber = this.threadFileStreamEntryPosition;
          lock(synchObject)
          {
            if(this.selectedFilterCfg != null)
            {
              if(!this.selectedFilterCfg.BaseCfg.IsMatch(item.Entry))
              {
                continue;
              }
            }
          }
          chunk.Add(item);
          if(chunk.Count == READ_CHUNK)
          {
            break;
          }
        }

        this.t.ReportProgress(0, new ThreadData(this.threadEntryCount, chunk, Cmds.READ_PAGE_COMPLETE, false, clearPreviousEntries));
        Status(Priority.Info, "Read complete.");
      }
      catch(Exception ex)
      {
        Status(Priority.Error, string.Format("Error reading file.  {0}", ex.Message));
        // A count-only response, so the handler refreshes the label and clears the busy circle.
        this.t.ReportProgress(0, new ThreadData(this.threadEntryCount, Cmds.READ_PAGE_COMPLETE));
      }
    }

    private void ReadPageComplete(ThreadData rd)
    {
      this.totalEntryCount = rd.TotalEntryCount;
      List<MyListItem> chunk = rd.Entries;
      if(chunk == null)
      {
        UpdatePageInformation();
        return;
      }

      DisplayEntries(chunk, rd.SelectLastEntry, rd.ClearPreviousEntries);
    }

    /// <summary>
    /// Reads a page that starts at the next match beyond the loaded rows. Down: it reads after
    /// fromEntryNumber and keeps the first match plus what follows. Up: it scans from the start of
    /// the file, keeps the last match before fromEntryNumber, then fills the page with the entries
    /// that follow.
    /// </summary>
    private void Find(object data)
    {
      try
      {
        bool foundStartPoint = false;
        lastReadLine = null;

        object[] o = data as object[];
        long fromEntryNumber = (long)o[0];
        Filter filter = (Filter)o[1];
        bool searchUp = (bool)o[2];
        // Searching up must look at every entry before the first loaded one, so it starts from the
        // start of the file; searching down starts right after the last loaded entry.
        long moveToEntryNumber = searchUp ? 0 : fromEntryNumber;
        MoveTo(moveToEntryNumber);
        bool storeResults = false;

        List<MyListItem> chunk = new List<MyListItem>();
        while(!this.sr.EndOfStream || ((this.entryPatternCfg != null) && ((this.entryPatternCfg.DelimiterType != DelimiterTypes.ENDS_WITH) && (this.lastReadLine != null))))
        {
          if(this.t.CancellationPending)
          {
            return;
          }

          if(searchUp)
          {   // Find when searching down happen just past the found entry.  Searching up we need to look before the first (fromEntryNumber) item.  
            // A search up past the first entry will result in moveToEntryNumber being set to zero.  If that is the case the first time we come across entryNumber zero, 
            // bust out of the loop as we have already check all the previous entries
            if(fromEntryNumber - 1 == this.threadFileStreamEntryPosition)
            {
              // Trace: if fromEntryNumber is 1, the position is already 0 at the first test and
              // the chunk is empty, so the search ends without a result. With matches at 500 and
              // 700 and from 801, the chunk holds 700..800 here, so it keeps reading until the
              // page holds 700..1099.
              if(chunk.Count == 0 || chunk.Count == READ_CHUNK)
              {
                // No match
                break;
              }

              storeResults = true;
            }
          }

          string entry = ReadEntry();
          if(entry == null)
          {
            break;
          }

          MyListItem item = new MyListItem(new TextLogEntry(this.host, entry));
          item.EntryNumber = this.threadFileStreamEntryPosition;
          lock(synchObject)
          {
            if(this.selectedFilterCfg != null)
            {
              if(!this.selectedFilterCfg.BaseCfg.IsMatch(item.Entry))
              {
                continue;
              }
            }
          }

          // Entries are skipped until the first match, so the page always begins with a matching
          // entry.
          if(!foundStartPoint)
          {  // Search for the current entry
            if(!filter.IsMatch(item.Entry))
            {
              continue;
            }

            foundStartPoint = true;
          }

          if(searchUp)
          {
            // Before the stop point, each new match restarts the chunk at itself, and non-matching
            // entries are kept until 400 are held. The chunk therefore always starts at the latest
            // match seen.
            if(!storeResults)
            {
              if(filter.IsMatch(item.Entry))
              {
                chunk.Clear();
              }
              else
              {
                if(chunk.Count == READ_CHUNK)
                {
                  continue;
                }
              }

              chunk.Add(item);
            }
            else
            { // Store the entries up to the matched entry
              chunk.Add(item);
              if(chunk.Count == READ_CHUNK)
              {
                break;
              }
            }
          }
          else
          {
            chunk.Add(item);
            // Moving down; we need to display up to and past the matched entry
            if(chunk.Count == READ_CHUNK)
            {   // Break out when we hit the chunk size; the number of lines from the total read the UI may display.
              break;
            }
          }
        }

        // We are returning chunk as copy of the found entries since we don't know how many the UI can display.
        this.t.ReportProgress(0, new ThreadData(this.threadEntryCount, chunk, Cmds.FIND_COMPLETE, false, true));
        Status(Priority.Info, "Read complete.");
      }
      catch(Exception ex)
      {
        Status(Priority.Error, string.Format("Error reading file.  {0}", ex.Message));
        this.t.ReportProgress(0, new ThreadData(this.threadEntryCount, Cmds.FIND_COMPLETE));
      }
    }

    /// <summary>
    /// An empty result tells the user that nothing was found and leaves the loaded rows in place.
    /// Otherwise the page is replaced and, since the list is cleared, its first row, the match, is
    /// selected.
    /// </summary>
    private void FindComplete(ThreadData rd)
    {
      this.totalEntryCount = rd.TotalEntryCount;
      List<MyListItem> chunk = rd.Entries;
      if(chunk == null || chunk.Count == 0)
      {
        UpdatePageInformation();
        CBMessageBox.ShowInformation("No entries found.");
        return;
      }

      DisplayEntries(chunk, rd.SelectLastEntry, rd.ClearPreviousEntries);
    }

    /// <summary>
    /// Reads the READ_CHUNK matching entries just before the given entry by scanning from the start
    /// of the file and keeping a sliding window. The cost grows with the distance from the start of
    /// the file.
    /// </summary>
    private void ReadPreviousPage(object data)
    {
      try
      {
        long moveToEntryNumber = (long)data;
        // Trace: from entry 801 the target is 800. The loop stops once entry 800 has been read,
        // and the window keeps entries 401..800.
        moveToEntryNumber--;
        lastReadLine = null;

        List<MyListItem> chunk = new List<MyListItem>();
        Status(Priority.Info, "Reading...");

        MoveToBOF();

        while(!this.sr.EndOfStream || ((this.entryPatternCfg != null) && ((this.entryPatternCfg.DelimiterType != DelimiterTypes.ENDS_WITH) && (this.lastReadLine != null))))
        {
          if(this.t.CancellationPending)
          {
            return;
          }

          if(this.threadFileStreamEntryPosition == moveToEntryNumber)
          {
            break;
          }

          string entry = ReadEntry();
          if(entry == null)
          {
            break;
          }

          MyListItem item = new MyListItem(new TextLogEntry(this.host, entry));
          item.EntryNumber = this.threadFileStreamEntryPosition;
          lock(synchObject)
          {
            if(this.selectedFilterCfg != null)
            {
              if(!this.selectedFilterCfg.BaseCfg.IsMatch(item.Entry))
              {
                continue;
              }
            }
          }
          chunk.Add(item);
          // Keeps only the newest 400 by dropping the oldest each time the window overflows.
          if(chunk.Count > READ_CHUNK)
          {
            chunk.RemoveAt(0);
          }
        }

        this.t.ReportProgress(0, new ThreadData(chunk, Cmds.READ_PREVIOUS_PAGE_COMPLETE));

        Status(Priority.Info, "Previous page read complete.");
      }
      catch(Exception ex)
      {
        Status(Priority.Error, string.Format("Error reading previous page.  {0}", ex.Message));
        // Sends an empty list so the handler still runs and clears the busy circle; an empty chunk
        // changes no rows.
        this.t.ReportProgress(0, new ThreadData(new List<MyListItem>(), Cmds.READ_PREVIOUS_PAGE_COMPLETE));
      }
    }

    private void ReadPreviousPageComplete(ThreadData rd)
    {
      DisplayEntries(rd.Entries, false, false);
    }

    /// <summary>
    /// Lists the last READ_CHUNK matching entries, reading to the end of the file so any entries
    /// added since INIT are counted too.
    /// </summary>
    private void ReadLastPage()
    {
      try
      {
        lastReadLine = null;

        long moveToEntryNumber;
        lock(this.synchObject)
        {
          if(this.selectedFilterCfg == null)
          {
            // Trace: with 10000 entries counted, the read starts after entry 9600 and keeps
            // 9601..10000; if the file has grown to 10100, the window keeps 9701..10100. With a
            // filter, the matches' positions are unknown, so it scans the whole file.
            moveToEntryNumber = this.threadEntryCount - READ_CHUNK;
          }
          else
          {  // Filter exists, display the top of the file
            moveToEntryNumber = 0;
          }
        }

        if(moveToEntryNumber < 0)
        {
          moveToEntryNumber = 0;
        }

        MoveTo(moveToEntryNumber);

        List<MyListItem> chunk = new List<MyListItem>();
        while(!this.sr.EndOfStream || ((this.entryPatternCfg != null) && ((this.entryPatternCfg.DelimiterType != DelimiterTypes.ENDS_WITH) && (this.lastReadLine != null))))
        {
          if(this.t.CancellationPending)
          {
            return;
          }

          string entry = ReadEntry();
          if(entry == null)
          {
            break;
          }

          MyListItem item = new MyListItem(new TextLogEntry(this.host, entry));
          item.EntryNumber = this.threadFileStreamEntryPosition;
          lock(synchObject)
          {
            if(this.selectedFilterCfg != null)
            {
              if(!this.selectedFilterCfg.BaseCfg.IsMatch(item.Entry))
              {
                continue;
              }
            }
          }

          chunk.Add(item);
          if(chunk.Count > READ_CHUNK)
          {
            chunk.RemoveAt(0);
          }
        }
        this.t.ReportProgress(0, new ThreadData(this.threadEntryCount, chunk, Cmds.READ_LAST_PAGE_COMPLETE));
        Status(Priority.Info, "Read complete.");
      }
      catch(Exception ex)
      {
        Status(Priority.Error, string.Format("Error reading file.  {0}", ex.Message));
        this.t.ReportProgress(0, new ThreadData(this.threadEntryCount, Cmds.READ_LAST_PAGE_COMPLETE));
      }
    }

    /// <summary>
    /// The last page always replaces the list and selects its final row.
    /// </summary>
    private void ReadLastPageComplete(ThreadData rd)
    {
      this.totalEntryCount = rd.TotalEntryCount;
      List<MyListItem> chunk = rd.Entries;
      if(chunk == null)
      {
        UpdatePageInformation();
        return;
      }

      DisplayEntries(chunk, true, true);
    }

    /// <summary>
    /// Runs on the reader thread: it shows the last page, then polls for new entries until StopTail
    /// or cancellation. Commands queued in the meantime wait until it returns.
    /// </summary>
    private void TailThreadImpl()
    {
      try
      {
        Status(Priority.Info, "Initializing tail...");

        // Leaves the stream at the end of the file, so each poll below reads only entries added
        // since.
        ReadLastPage();

        Status(Priority.Info, "Tailing...");
        while(!this.t.CancellationPending && !this.signalTailStop)
        {
          List<MyListItem> chunk = new List<MyListItem>();

          // For ENDS_WITH patterns, lastReadLine is not reset between polls, so an entry whose
          // closing line has not been written yet is finished on a later poll.
          while(!this.sr.EndOfStream || ((this.entryPatternCfg != null) && ((this.entryPatternCfg.DelimiterType != DelimiterTypes.ENDS_WITH) && (this.lastReadLine != null))))
          {
            if(this.t.CancellationPending)
            {
              return;
            }

            string entry = ReadEntry();
            if(entry == null)
            {
              break;
            }

            MyListItem item = new MyListItem(new TextLogEntry(this.host, entry));
            item.EntryNumber = this.threadFileStreamEntryPosition;
            lock(synchObject)
            {
              if(this.selectedFilterCfg != null)
              {
                if(!this.selectedFilterCfg.BaseCfg.IsMatch(item.Entry))
                {
                  continue;
                }
              }
            }
            chunk.Add(item);
          }

          if(chunk.Count > 0)
          {
            this.t.ReportProgress(0, new ThreadData(this.threadEntryCount, chunk, Cmds.ENTRIES_RECEIVED));
          }

          // Polls every 200 ms, the CACHE_PADDING value.
          System.Threading.Thread.Sleep(CACHE_PADDING);
        }
      }
      catch(Exception ex)
      {
        if(!this.t.CancellationPending)
        {
          Status(Priority.Notice, string.Format("Tail thread threw an exception.  Error: {0}", ex.Message));
        }
      }
      finally
      {
        // Cleared here on every exit, including cancellation and errors, so RowFocusChanged
        // resumes prefetching.
        this.isTailing = false;
        Status(Priority.Info, "Tail stopped.");
      }
    }

    /// <summary>
    /// New entries are appended, the oldest trimmed, and the last row selected, so the view follows
    /// the end of the file.
    /// </summary>
    private void EntriesReceived(ThreadData rd)
    {
      this.totalEntryCount = rd.TotalEntryCount;
      List<MyListItem> chunk = rd.Entries;
      DisplayEntries(chunk, true, false);
    }

    /// <summary>
    /// Positions the stream so the next ReadEntry returns entry moveToEntryNumber + 1. A
    /// StreamReader can only go forward, so moving back means rewinding to the start and reading
    /// forward again.
    /// </summary>
    private void MoveTo(long moveToEntryNumber)
    {
      if(moveToEntryNumber == 0)
      {   // Starting from the BOF
        Status(Priority.Info, "Reading...");
        MoveToBOF();
      }
      else if(this.threadFileStreamEntryPosition < moveToEntryNumber)
      {   // Moving down
        MoveToEntry(moveToEntryNumber);
      }
      else if(this.threadFileStreamEntryPosition > moveToEntryNumber)
      {   // Moving up
        MoveToBOF();
        MoveToEntry(moveToEntryNumber);
      }
      else
      {   // Starting from the current position
        Status(Priority.Info, "Reading from the current position...");
      }
    }

    /// <summary>
    /// Seeking the base stream is not enough on its own: DiscardBufferedData drops the characters
    /// the reader had already buffered, which would otherwise be returned first.
    /// </summary>
    private void MoveToBOF()
    {
      this.sr.BaseStream.Seek(0, SeekOrigin.Begin);
      this.sr.DiscardBufferedData();
      this.threadFileStreamEntryPosition = 0;
    }

    /// <summary>
    /// Skips whole entries without applying the filter, so the position and EntryNumber count raw
    /// entries in the file. Reaching end of file first stops early without error.
    /// </summary>
    private void MoveToEntry(long entryNumber)
    {
      Status(Priority.Info, string.Format("Reading from entry '{0}'...", this.threadFileStreamEntryPosition));
      while(!this.sr.EndOfStream || ((this.entryPatternCfg != null) && ((this.entryPatternCfg.DelimiterType != DelimiterTypes.ENDS_WITH) && (this.lastReadLine != null))))
      {
        if(this.t.CancellationPending)
        {
          return;
        }
        if(this.threadFileStreamEntryPosition == entryNumber)
        {
          break;
        }
        if(this.ReadEntry() == null)
        {
          break;
        }
      }
    }

    /// <summary>
    /// Returns the next entry as defined by entryPatternCfg, or null at end of file, and advances
    /// the entry position only when an entry is returned. Without a pattern, or when DelimitLines
    /// is off, each line is one entry.
    /// </summary>
    private string ReadEntry()
    {
      string entry = null;

      try
      {
        if((this.entryPatternCfg == null) || !(this.entryPatternCfg.DelimitLines))
        {
          entry = this.sr.ReadLine();
        }
        else if(this.entryPatternCfg.DelimiterType == DelimiterTypes.ENDS_WITH_NO_CRLF)
        {
          // Reads character by character until the text ends with EndDelimiter, so an entry can
          // end mid-line. Text left from the previous call starts the new entry.
          string text = this.lastReadLine ?? string.Empty;
          this.lastReadLine = null;
          while(!this.sr.EndOfStream)
          {
            int x = this.sr.Read();
            text += Convert.ToChar(x).ToString();
            if(text.EndsWith(this.entryPatternCfg.EndDelimiter))
            {
              if(this.lastReadLine != null)
              {
                text = this.lastReadLine + text;
                this.lastReadLine = null;
              }
              entry = text;
              return entry;
            }
          }
          // End of file without a delimiter: the partial text is kept for the next call and null
          // is returned.
          lastReadLine = text;
          entry = null;
        }
        else if(this.entryPatternCfg.DelimiterType == DelimiterTypes.STARTS_WITH)
        {
          // A line matching Delimiter starts a new entry. Trace with delimiter "A" and lines A1,
          // x, A2: the first call returns "A1\r\nx" and keeps A2; the next call hits end of file
          // and returns "A2". An empty Delimiter makes blank lines the separators.
          while(!this.sr.EndOfStream)
          {
            string startLine = this.sr.ReadLine();
            bool end;
            if(this.entryPatternCfg.Delimiter == string.Empty)
            {
              end = startLine == string.Empty;
            }
            else if(this.entryPatternCfg.UseRegEx)
            {
              end = System.Text.RegularExpressions.Regex.IsMatch(startLine, this.entryPatternCfg.Delimiter);
            }
            else
            {
              end = startLine.StartsWith(this.entryPatternCfg.Delimiter);
            }

            if(end)
            {
              if(lastReadLine == null)
              {   // First line in the file is a delimiter so start building the entry
                lastReadLine = startLine;
              }
              else
              {
                entry = lastReadLine;
                this.lastReadLine = startLine;
                return entry;
              }
            }
            else
            {
              if(lastReadLine == null)
              {
                this.lastReadLine = startLine;
              }
              else
              {
                this.lastReadLine += "\r\n" + startLine;
              }
            }
          }

          if(lastReadLine != null)
          {
            entry = lastReadLine;
            this.lastReadLine = null;
            return entry;
          }
          else
          {
            return null;
          }
        }
        else if(this.entryPatternCfg.DelimiterType == DelimiterTypes.ENDS_WITH)
        { // Ends with
          // Lines are collected until one matches EndDelimiter, and that line is included in the
          // entry. A partial entry stays in lastReadLine at end of file, and null is returned.
          while(!this.sr.EndOfStream)
          {
            string x = this.sr.ReadLine();
            if(lastReadLine == null)
            {
              lastReadLine = x;
            }
            else
            {
              lastReadLine += "\r\n" + x;
            }
            bool end;
            if(this.entryPatternCfg.EndDelimiter == string.Empty)
            {
              end = x == string.Empty;
            }
            else if(this.entryPatternCfg.UseRegEx)
            {
              end = System.Text.RegularExpressions.Regex.IsMatch(x, this.entryPatternCfg.EndDelimiter);
            }
            else
            {
              end = x.EndsWith(this.entryPatternCfg.EndDelimiter);
            }

            if(end)
            {
              entry = lastReadLine;
              this.lastReadLine = null;
              return entry;
            }
          }
          entry = null;
          return entry;
        }
        else
        {
          // Any other delimiter type is read one line per entry.
          entry = this.sr.ReadLine();
        }
      }
      finally
      {
        if(entry != null)
        {
          // The position becomes the new entry's number, and the total follows the highest
          // position reached, so re-reading earlier entries never lowers it.
          this.threadFileStreamEntryPosition++;
          if(this.threadFileStreamEntryPosition > this.threadEntryCount)
          {
            this.threadEntryCount = this.threadFileStreamEntryPosition;
          }
        }
      }
      return entry;
    }

    #endregion reader thread

    /// <summary>
    /// Opens a log by path: the host comes from the path's Share.Server, and a new HostCfg is built
    /// when that host is not configured.
    /// </summary>
    public static void Open(Dats dats, System.IO.FileInfo fi, IWin32Window owner)
    {

      Share share = new Share(fi.FullName);
      HostCfg hostCfg = dats.HostsDat.GetItem(share.Server);
      if(hostCfg == null)
      {
        hostCfg = new HostCfg(dats, share.Server);
      }

      Watch(dats, hostCfg, fi.FullName, owner);
    }

    public static void Watch(Dats dats, HostCfg hostCfg, string fileName, IWin32Window owner)
    {
      // One view per file path. When a view under this key already exists, nothing more happens
      // here.
      string viewKey = "TLRT_" + fileName;
      TextLogCtrl tv = MainFormHelper.IMainForm.GetDocumentView(viewKey, true) as TextLogCtrl;
      if(tv == null)
      {
        // With the prompt enabled, cancelling the filter dialog opens nothing; otherwise the view
        // starts unfiltered.
        if(UserPreferencesDat.PromptForFilter)
        {
          SelectFiltersForm sff = new SelectFiltersForm(dats, true);
          if(DialogResult.OK != sff.ShowDialog(owner))
          {
            return;
          }

          tv = new TextLogCtrl();
          tv.Initialize(dats, sff.FilterCfg, sff.InitialDate);
        }
        else
        {
          tv = new TextLogCtrl();
          tv.Initialize(dats, null, DateTime.Now);
        }

        EntryPatternCfg entryPatternCfg = null;
        // The entry pattern comes from the first assigned TextLogConsolidation template that
        // defines one for this file, then from TextLogMonitor templates.
        foreach(TemplateCfg tc in hostCfg.GetAssignedTemplateCfgs(TemplateTypes.TextLogConsolidation))
        {
          IEntryPatternsCfg epc = tc.BaseCfg as IEntryPatternsCfg;
          if(epc != null)
          {
            IEntryPatternCfg f = epc.GetIEntryPatternCfg(hostCfg, fileName);
            if(f != null)
            {
              entryPatternCfg = f.EntryPatternCfg;
              break;
            }
          }
        }
        if(entryPatternCfg == null)
        {
          foreach(TemplateCfg tc in hostCfg.GetAssignedTemplateCfgs(TemplateTypes.TextLogMonitor))
          {
            IEntryPatternsCfg epc = tc.BaseCfg as IEntryPatternsCfg;
            if(epc != null)
            {
              IEntryPatternCfg f = epc.GetIEntryPatternCfg(hostCfg, fileName);
              if(f != null)
              {
                entryPatternCfg = f.EntryPatternCfg;
                break;
              }
            }
          }
        }

        // With no template pattern, the user picks one; cancelling drops the control built above
        // before it is added to the main window.
        if(entryPatternCfg == null)
        {
          SelectEntryPatternCfgForm f = new SelectEntryPatternCfgForm(dats, fileName);
          if(DialogResult.OK != f.ShowDialog(owner))
          {
            return;
          }

          entryPatternCfg = f.Value;
        }

        // The view is added before SetCfg, so the reader starts only once the control is hosted.
        MainFormHelper.IMainForm.AddDocumentView(viewKey, new FileInfo(fileName).Name, Resources.log_realtime, tv);
          tv.SetCfg(hostCfg.Host, fileName, entryPatternCfg);
      }
    }
  }
}
