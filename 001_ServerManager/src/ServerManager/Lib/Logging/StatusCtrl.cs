/*
 * A log-viewer list control that shows LogMessage rows in three columns: a priority icon, a time
 * and a wrapping message. Messages arrive one at a time through AppendStatus, in bulk from a text
 * stream through ReadFile, or as a replacement set through LoadMessages. Only
 * AppendStatus(LogMessage) trims the list to MaxRowCount, by dropping the oldest row. After each
 * add, the list is synchronised with the UI before IndexOf is called, and then the newest row is
 * selected and scrolled into view. The nested factory draws each priority cell as an icon, and the
 * message column is resized to fill whatever width the other columns leave.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using System.Drawing;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.IO;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Logging
{
    public class StatusCtrl : BinaryComponents.SuperList.ListControl
    {
        /// <summary>
        /// Default row limit, also used by the designer's DefaultValue for MaxRowCount.
        /// </summary>
        public const int MAX_ROW_COUNT = 1000;

        private IContainer components;

        private int maxRowCount = MAX_ROW_COUNT;
        [DefaultValue(MAX_ROW_COUNT)]
        public int MaxRowCount
        {
            get { return maxRowCount; }
            set { maxRowCount = value; }
        }

        /// <summary>
        /// Named "pri"; MySectionFactory matches on that name to draw these cells as icons.
        /// </summary>
        private Column priorityColumn;

        private Column timeColumn;

        private Column messageColumn;
        [DefaultValue("Message")]
        public string MessageColumnCaption
        {
            get { return messageColumn.Caption; }
            set { messageColumn.Caption = value; }
        }

        public StatusCtrl()
        {
            this.InitializeComponent();

            // The factory is installed before any column is added, so that cells in the "pri"
            // column are built as PriorityCellSection.
            this.SectionFactory = new MySectionFactory();

            priorityColumn = new Column("pri", string.Empty, 20,
                delegate(object item)
                {
                    return ((LogMessage)item).Priority;
                });
            priorityColumn.IsFixedWidth = true;
            priorityColumn.ShowHeaderSortArrow = false;

            timeColumn = new Column("time", "Time", 150,
                delegate(object item)
                {
                    return ((LogMessage)item).DateTime;
                });

            messageColumn = new Column("msg", "Message", 300,
                delegate(object item)
                {
                    return ((LogMessage)item).Message;
                });
            messageColumn.WrapText = true;
            messageColumn.VerticalAlignment = VerticalAlignment.Top;
            // The message column takes the remaining client width. For example, with a 600-pixel
            // client and a 17-pixel scroll bar, it gets 600 - 20 - 150 - 17 = 413 pixels.
            messageColumn.Width = this.ClientSize.Width - priorityColumn.Width - timeColumn.Width - SystemInformation.VerticalScrollBarWidth;

            this.Columns.Add(priorityColumn);
            this.Columns.Add(timeColumn);
            this.Columns.Add(messageColumn);
        }

        #region Load/Save Settings
        public void LoadSettings()
        {
            LoadSettings(this.StatusCtrlFileName);
        }

        /// <summary>
        /// Any failure, such as a missing or unreadable file, is swallowed, so the control keeps
        /// its current state.
        /// </summary>
        public void LoadSettings(string fileName)
        {
            try
            {
                using (TextReader tr = File.OpenText(fileName))
                {
                    this.DeSerializeState(tr);
                }
            }
            catch (Exception) { }
        }

        public void SaveSettings()
        {
            SaveSettings(this.StatusCtrlFileName);
        }

        /// <summary>
        /// Write errors are swallowed, so a failed save is silent.
        /// </summary>
        public void SaveSettings(string fileName)
        {
            try
            {
                using (TextWriter tw = File.CreateText(fileName))
                {
                    SerializeState(tw);
                }
            }
            catch (Exception) { }
        }


        /// <summary>
        /// Builds a per-control path in the user's application data folder, keyed by the control's
        /// Name, so two controls with different names keep separate settings.
        /// </summary>
        private string StatusCtrlFileName
        {
            get
            {
                return String.Format("{0}\\{1}.xml", FileSystemHelper.UserApplicationDataPath, this.Name);
            }
        }
        #endregion

        public void AppendStatus(Priority pri, string msg)
        {
            this.AppendStatus(new LogMessage(pri, DateTime.Now, msg));
        }

        /// <summary>
        /// Appends to the existing rows rather than replacing them. A null filter accepts every
        /// entry. A Regex filter is matched against the raw entry text, and a string filter is a
        /// case-insensitive substring test. A filter of any other type matches nothing. Entries
        /// that LogMessage.CreateInstance turns into null are skipped.
        /// </summary>
        public void ReadFile(StreamReader sr, object filter)
        {
            List<string> logEntries = this.GetLogEntries(sr);

            List<LogMessage> ret = new List<LogMessage>();

            Regex regexFilter = filter as Regex;
            string strFilter = filter as string;

            foreach (string le in logEntries)
            {
                LogMessage lm = null;

                if (filter == null)
                {
                    lm = LogMessage.CreateInstance(le);
                }
                else if (regexFilter != null)
                {
                    if (regexFilter.IsMatch(le))
                    {
                        lm = LogMessage.CreateInstance(le);
                    }
                }
                else if (strFilter != null)
                {
                    if (le.ToLower().Contains(strFilter.ToLower()))
                    {
                        lm = LogMessage.CreateInstance(le);
                    }
                }

                if (lm != null)
                {
                    ret.Add(lm);
                }
            }
            // Only the last accepted entry is selected and scrolled to. The sync makes the new
            // rows visible to IndexOf.
            if (ret.Count > 0)
            {
                this.Items.AddRange(ret);
                this.Items.SynchroniseWithUINow();
                LogMessage itm = ret[ret.Count - 1];

                if (this.Items.IndexOf(itm) >= 0)
                {
                    this.SelectedItems.Clear();
                    this.SelectedItems.Add(itm);
                    this.EnsureVisible(itm);
                }
            }
        }

        /// <summary>
        /// Groups raw lines into entries. A line starting with "&lt;" begins a new entry, and any
        /// other line is appended to the current one with CRLF. For example, "&lt;13&gt;a", "b",
        /// "&lt;14&gt;c" yields "&lt;13&gt;a\r\nb" and "&lt;14&gt;c". The first line always starts
        /// an entry, whatever it begins with.
        /// </summary>
        private List<string> GetLogEntries(StreamReader sr)
        {
            List<string> ret = new List<string>();
            string line = string.Empty;
            int lineCount = 0;

            while (!sr.EndOfStream)
            {
                string theirLine = sr.ReadLine();
                if (lineCount == 0)
                {
                    line = theirLine;
                }
                else
                {
                    if (theirLine.StartsWith("<"))
                    {
                        ret.Add(line);
                        line = string.Empty;
                    }
                    if (string.IsNullOrEmpty(line))
                    {
                        line = theirLine;
                    }
                    else
                    {
                        line += "\r\n" + theirLine;
                    }
                }
                lineCount++;
            }
            // Flushes the last entry, which no following "<" line closed.
            if (!string.IsNullOrEmpty(line))
            {
                ret.Add(line);
            }
            return ret;
        }

        /// <summary>
        /// Replaces the list with these messages (a filtered reload shows only the matching ones).
        /// </summary>
        public void LoadMessages(LogMessage[] logMessages)
        {
            this.ClearItems();
            this.AddItems(logMessages, true);

            // An empty array just leaves the list cleared.
            if (logMessages.Length > 0)
            {
                LogMessage itm = logMessages[logMessages.Length - 1];

                if (this.Items.IndexOf(itm) >= 0)
                {
                    this.SelectedItems.Add(itm);
                    this.EnsureVisible(itm);
                }
            }
        }

        public void Clear()
        {
            this.ClearItems();
        }

        /// <summary>
        /// Adds one message, then selects only that row and scrolls to it.
        /// </summary>
        public void AppendStatus(LogMessage itm)
        {
            this.Items.Add(itm);
            this.Items.SynchroniseWithUINow();

            // IndexOf is checked after the sync because the added item may not yet be present in
            // the UI-side list.
            if (this.Items.IndexOf(itm) >= 0)
            {
                this.SelectedItems.Clear();
                this.SelectedItems.Add(itm);
                this.EnsureVisible(itm);
            }

            // Removes one row per call. With a limit of 1000, the 1001st append drops Items[0],
            // bringing the count back to 1000. A list already more than one row over the limit
            // shrinks by only one row per append.
            if (this.Items.Count > this.maxRowCount)
            {
                this.Items.Remove(this.Items[0]);
            }

            Refresh();
        }

        /// <summary>
        /// Lines that CreateInstance cannot turn into a message are ignored.
        /// </summary>
        public void AppendStatus(string line)
        {
            LogMessage lm = LogMessage.CreateInstance(line);
            if (lm != null)
            {
                this.AppendStatus(lm);
            }
        }

        /// <summary>
        /// Copies one line per selected row, taken from its first item. Rows that are not
        /// LogMessage are skipped, and an empty selection puts an empty string on the clipboard.
        /// </summary>
        public void CopyToClipboard()
        {
            StringBuilder sb = new StringBuilder();

            foreach (RowIdentifier ri in this.SelectedItems)
            {
                if (ri.Items.Length > 0)
                {
                    LogMessage lm = ri.Items[0] as LogMessage;
                    if (lm != null)
                    {
                        sb.AppendLine(lm.ToString());
                    }
                }
            }

            Clipboard.SetDataObject(sb.ToString());
        }

        public void SaveToTextFile()
        {
            try
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "txt files (*.txt)|*.txt";
                // Cancelling returns before the cursor is changed, so no reset is needed on that
                // path.
                if (DialogResult.OK != sfd.ShowDialog(this))
                {
                    return;
                }

                this.Cursor = Cursors.WaitCursor;
                // The refresh paints the wait cursor before the export work begins.
                Refresh();

                StringBuilder sb = new StringBuilder();
                object[] rows = this.Items.ToArray();
                // Each row is cast to LogMessage; a row of another type throws, and the catch
                // below reports it.
                foreach (LogMessage lm in rows)
                {
                    sb.AppendLine(lm.ToString());
                }

                CBFile.StringToFile(sb.ToString(), sfd.FileName);

                if (DialogResult.Yes == CBMessageBox.AskYesQuestion("Would you like to view the output now?"))
                {
                    // Opens the saved file with the shell's default handler for .txt files.
                    System.Diagnostics.Process.Start(sfd.FileName);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            // Placed after the catch, so the cursor is restored on both success and error.
            this.Cursor = Cursors.Default;
        }

        private bool showTime = true;
        [DefaultValue(true)]
        public bool ShowTime
        {
            get { return showTime; }
            set
            {
                // The field is set before UpdateMessageColumnWidth is called, because that method
                // reads showTime to decide whether to subtract the time column's width.
                showTime = value;
                if (showTime)
                {
                    if (!this.Columns.Contains(this.timeColumn))
                    {
                        this.Columns.Add(this.timeColumn);
                        this.UpdateMessageColumnWidth();
                    }
                }
                else
                {
                    if (this.Columns.Contains(this.timeColumn))
                    {
                        this.Columns.Remove(this.timeColumn);
                        this.UpdateMessageColumnWidth();
                    }
                }
            }
        }

        private void StatusCtrl_OnResize(object sender, EventArgs e)
        {
            UpdateMessageColumnWidth();
        }

        /// <summary>
        /// Exceptions are swallowed, so a failed width assignment leaves the previous width in
        /// place.
        /// </summary>
        private void UpdateMessageColumnWidth()
        {
            try
            {
                if (showTime)
                {
                    messageColumn.Width = this.ClientSize.Width - priorityColumn.Width - timeColumn.Width - SystemInformation.VerticalScrollBarWidth;
                }
                else
                {
                    messageColumn.Width = this.ClientSize.Width - priorityColumn.Width - SystemInformation.VerticalScrollBarWidth;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Syncs first so that items added but not yet synchronised are counted.
        /// </summary>
        public bool ContainsItems
        {
            get
            {
                this.Items.SynchroniseWithUINow();
                return this.Items.Count > 0; 
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "StatusCtrl";
            this.SeparatorColor = Color.Silver;
            this.ShowCustomizeSection = false;
            this.Resize += new EventHandler(this.StatusCtrl_OnResize);
            this.ResumeLayout(false);
        }

        #region MySectionFactory class
        /// <summary>
        /// Chooses the cell renderer by column name: icon cells for "pri" and plain cells for every
        /// other column.
        /// </summary>
        public class MySectionFactory : SectionFactory
        {
            public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
            {
                if (hcs.Column.Name == "pri")
                {
                    return new PriorityCellSection(host, hcs, item);
                }

                return new CellSection(host, hcs, item);
            }
        }
        #endregion

        #region PriorityCellSection class
        class PriorityCellSection : CellSection
        {
            public PriorityCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
                : base(host, hcs, item)
            {
            }

            /// <summary>
            /// Maps priorities to four icons. Notice shares the warning icon, Error through
            /// Emergency share the critical icon, and any other value falls back to the information
            /// icon. The icon is drawn 2 pixels in from the cell's left edge, at its top.
            /// </summary>
            public override void Paint(BinaryComponents.SuperList.Sections.Section.GraphicsSettings gs, Rectangle clipRect)
            {
                Icon theIcon;

                switch (((IPriorityItem)Item).Priority)
                {
                    case Priority.Debug:
                        theIcon = Resources.debug;
                        break;
                    case Priority.Info:
                        theIcon = Resources.information;
                        break;
                    case Priority.Notice:
                    case Priority.Warning:
                        theIcon = Resources.warning;
                        break;
                    case Priority.Error:
                    case Priority.Critical:
                    case Priority.Alert:
                    case Priority.Emergency:
                        theIcon = Resources.critical;
                        break;
                    default:
                        theIcon = Resources.information;
                        break;
                }

                gs.Graphics.DrawIcon(theIcon, HostBasedRectangle.X + 2, HostBasedRectangle.Y);
            }
        }
        #endregion
    }
}
