/*
 * Shows log messages in a table whose rows hold a priority icon, a time and a message, with the
 * newest row at the top. ReadFile splits a log stream into entries that may span several lines and
 * keeps each one by regex match, by case-insensitive substring, or with no filter. The kept
 * entries are parsed by CreateStatusItem and passed to AppendStatus. AppendStatus inserts each row
 * at the top, selects it and trims the table to MAX_ROW_COUNT. Ctrl+A and Ctrl+C select rows and
 * copy them as text, and resizing refits the message column to the remaining width.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.ComponentModel;

using XPTable.Models;

using ServerManager.Lib.Logging;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Logging
{
    public class XPStatusCtrl : XPTable.Models.Table
    {
        /// <summary>
        /// Upper bound on rows; AppendStatus drops the bottom, oldest row once the count goes past
        /// it.
        /// </summary>
        public const int MAX_ROW_COUNT = 1000;

        private IContainer components;
        private CultureInfo usCulture;
        private ImageColumn priorityColumn;
        private DateTimeColumn timeColumn;
        private TextColumn messageColumn;
        /// <summary>
        /// Looked up with the priority's integer value in AppendStatus, so the order must follow
        /// the numeric order of Priority and there must be an entry for every value used.
        /// </summary>
        private Image[] images = new Image[] { 
                Properties.Resources.critical_alpha, 
                Properties.Resources.critical_alpha,
                Properties.Resources.critical_alpha,
                Properties.Resources.error_alpha, 
                Properties.Resources.warning_alpha, 
                Properties.Resources.warning_alpha,
                Properties.Resources.information_alpha, 
                Properties.Resources.debug_alpha  
            };



        public XPStatusCtrl()
        {
            InitializeComponent();
            
            // Timestamps are parsed with this fixed culture in CreateStatusItem, so parsing does
            // not depend on the user's regional settings.
            usCulture = new CultureInfo(1033);

            BeginUpdate();

            EnableWordWrap = true;
            FullRowSelect = true;
            GridLines = GridLines.Rows;
            MultiSelect = true;
            NoItemsText = string.Empty;
            SelectionStyle = SelectionStyle.Grid;
            ShowSelectionRectangle = false;

            priorityColumn = new ImageColumn("Priority", null, 80);
            priorityColumn.Sortable = false;

            timeColumn = new DateTimeColumn("Time", 150);
            timeColumn.DateTimeFormat = DateTimePickerFormat.Custom;
            timeColumn.Editable = false;
            timeColumn.ShowDropDownButton = false;
            timeColumn.Sortable = false;

            messageColumn = new TextColumn("Message", 300);
            messageColumn.Editable = false;
            messageColumn.Sortable = false;

            ColumnModel = new ColumnModel(new Column[] { priorityColumn, timeColumn, messageColumn });
            // The message column takes the width left after the other two columns, a vertical
            // scroll bar and a 4-pixel margin; UpdateMessageColumnWidth repeats this on resize
            // using ClientSize.
            messageColumn.Width = Width - priorityColumn.Width - timeColumn.Width - SystemInformation.VerticalScrollBarWidth - 4;
            TableModel = new TableModel();

            EndUpdate();
        }

        [DefaultValue("Message")]
        public string MessageColumnCaption
        {
            get { return messageColumn.Text; }
            set { messageColumn.Text = value; }
        }

        public void LoadSettings()
        {
        }

        public void LoadSettings(string fileName)         
        {
        }

        public void SaveSettings()
        {
        }

        public void SaveSettings(string fileName)
        {

        }

        private string StatusCtrlFileName
        {
            get { return string.Format(@"{0}\{1}.xml", FileSystemHelper.UserApplicationDataPath, this.Name); }
        }

        /// <summary>
        /// Stamps the message with the current local time.
        /// </summary>
        public void AppendStatus(Priority pri, string msg) { AppendStatus(new LogMessage(pri, DateTime.Now, msg)); }

        /// <summary>
        /// A Regex filter is matched anywhere in the whole entry, including its priority tag. A
        /// string filter is a case-insensitive substring test. Null keeps every entry, and a filter
        /// of any other type keeps none. Entries that fail to parse are dropped.
        /// </summary>
        public void ReadFile(StreamReader sr, object filter)
        {
            List<string> lstEntries = GetLogEntries(sr);
            List<LogMessage> al = new List<LogMessage>();
            Regex regex = filter as Regex;
            string keyFilter = filter as string;

            // If filtering...
            foreach (string entry in lstEntries)
            {
                LogMessage lsi = null;
                if (filter == null)
                {
                    lsi = CreateStatusItem(entry);
                }
                else if (regex != null)
                {
                    if (regex.IsMatch(entry))
                    {
                        lsi = CreateStatusItem(entry);
                    }
                }
                else
                {
                    if (keyFilter != null && entry.ToLower().Contains(keyFilter.ToLower()))
                    {
                        lsi = CreateStatusItem(entry);
                    }
                }
                // CreateStatusItem returns null for an entry it cannot parse, so such entries
                // never reach the table.
                if (lsi != null) al.Add(lsi);
            }

            if (al.Count <= 0) return;

            // Entries are appended in file order, and each one goes to the top, so the last entry
            // in the file ends up in row 0.
            foreach (LogMessage lsi in al)
            {
                AppendStatus(lsi);
            }
        }

        private List<string> GetLogEntries(StreamReader sr)
        {
            // First, create a collection of all of the log entries.  We will
            // parse them in LIFO order, but the log file will be in FIFO order.

            List<string> lstEntries = new List<string>();

            // Assume the file is not empty!
            string currentLine = string.Empty;
            int lineNo = 0;

            // An empty stream gives an empty list.
            while (sr.EndOfStream == false)
            {
                string line = sr.ReadLine();
                // The first line always starts an entry, whether or not it begins with "<".
                if (lineNo == 0)
                {
                    currentLine = line;
                }
                else
                {

                    // A line beginning with "<" closes the entry being built. For example, the
                    // lines "<Info> a", "  more", "<Error> b" give two entries: "<Info> a\r\n
                    // more" and "<Error> b".
                    if (line.StartsWith("<")) // Start a new entry
                    {
                        lstEntries.Add(currentLine);
                        currentLine = string.Empty;
                    }

                    // Append the current line to the existing log entry...
                    if (string.IsNullOrEmpty(currentLine))
                        currentLine = line;
                    else
                        currentLine += "\r\n" + line;
                }
                ++lineNo;
            }
            // Adds the last entry, which no following "<" line has closed.
            if (!string.IsNullOrEmpty(currentLine)) lstEntries.Add(currentLine);

            return lstEntries;
        }

        public void ClearItems()
        {
            TableModel.Rows.Clear();
        }

        public void AppendStatus(LogMessage itm)
        {
            // Clears any earlier selection so that only the new row is selected afterwards.
            TableModel.Selections.RemoveCells(0, 0, RowCount - 1, ColumnCount - 1);
            Row row = new Row();

            Cell cell;
            cell = new Cell(itm.Priority.ToString(), images[(int)itm.Priority]);
            row.Cells.Add(cell);

            cell = new Cell(itm.DateTime);
            row.Cells.Add(cell);

            cell = new Cell(itm.Message);
            cell.WordWrap = true;
            row.Cells.Add(cell);

            row.Alignment = RowAlignment.Top;
            // Row 0 is the newest message, which is why the trim below removes the last row.
            TableModel.Rows.Insert(0, row);

            TableModel.Selections.SelectCells(0, 0, 0, ColumnCount - 1);
            EnsureVisible(0, 0);

            // One row is added per call, so removing at most one keeps the count at or below
            // MAX_ROW_COUNT.
            if (TableModel.Rows.Count > MAX_ROW_COUNT) TableModel.Rows.RemoveAt(RowCount - 1);
        }

        public void AppendStatus(string line)
        {
            LogMessage item = CreateStatusItem(line);
            if (item != null)
                AppendStatus(item);
        }

        /// <summary>
        /// The token before the first space must equal "&lt;Name&gt;" exactly for a known priority.
        /// For "&lt;Info&gt;", s is 6: the date is read from the 19 characters at 7–25, index 26 is
        /// skipped, and the message starts at 27, that is s + 21. Any mismatch, date that cannot be
        /// parsed, or line too short for these substrings returns null instead of throwing.
        /// </summary>
        private LogMessage CreateStatusItem(string line)
        {
            // Format of log entries:
            //      <Priority> DateTime Message

            int s = line.IndexOf(" ");
            if (s == -1) return null;

            string strPriority = line.Substring(0, s);
            Priority pri;

            if (strPriority == "<" + Priority.Debug.ToString() + ">")
                pri = Priority.Debug;
            else if (strPriority == "<" + Priority.Info.ToString() + ">")
                pri = Priority.Info;
            else if (strPriority == "<" + Priority.Notice.ToString() + ">")
                pri = Priority.Notice;
            else if (strPriority == "<" + Priority.Warning.ToString() + ">")
                pri = Priority.Warning;
            else if (strPriority == "<" + Priority.Error.ToString() + ">")
                pri = Priority.Error;
            else if (strPriority == "<" + Priority.Critical.ToString() + ">")
                pri = Priority.Critical;
            else if (strPriority == "<" + Priority.Alert.ToString() + ">")
                pri = Priority.Alert;
            else if (strPriority == "<" + Priority.Emergency.ToString() + ">")
                pri = Priority.Emergency;
            else
                return null;

            DateTime dt;
            try
            {
                dt = Convert.ToDateTime(line.Substring(s + 1, 19), usCulture);
            }
            catch (Exception) 
            {
                return null;
            }

            string message;
            try
            {
                message = line.Substring(s + 21);
                // Removes one CRLF at each end, where an entry's line breaks meet the message.
                if (message.StartsWith("\r\n")) message = message.Remove(0, 2);
                if (message.EndsWith("\r\n")) message = message.Remove(message.Length - 2, 2);
            }
            catch(Exception){ return null; }

            return new LogMessage(pri, dt, message);
        }

        /// <summary>
        /// Each selected row becomes one line of text with its cells joined by single spaces. A
        /// cell with empty Text falls back to its Data value's ToString, such as a cell built from
        /// a non-string value.
        /// </summary>
        public void Copy()
        {
            StringBuilder sb = new StringBuilder();

            foreach (Row r in SelectedItems)
            {
                for (int i = 0; i < r.Cells.Count; ++i)
                {
                    string s = r.Cells[i].Text;
                    if (string.IsNullOrEmpty(s))
                    {
                        object data = r.Cells[i].Data;
                        if (data != null)
                        {
                            s = data.ToString();
                        }
                    }

                    if (i == 0)
                    {
                        sb.Append(s);
                    }
                    else
                    {
                        sb.Append(" " + s);
                    }
                }

                sb.AppendLine();
            }

            Clipboard.SetDataObject(sb.ToString());
        }

        public void SelectAll()
        {
            TableModel.Selections.SelectCells(0, 0, RowCount - 1, ColumnCount - 1);
        }

        private void StatusCtrl_OnResize(object sender, EventArgs e)
        {
            UpdateMessageColumnWidth();
        }

        private void UpdateMessageColumnWidth()
        {
            try
            {
                // Any exception from setting the width is ignored, which leaves the previous width
                // in place.
                messageColumn.Width = ClientSize.Width - priorityColumn.Width - timeColumn.Width - SystemInformation.VerticalScrollBarWidth - 4;
            }
            catch (Exception) { }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            try
            {
                // Ctrl+A and Ctrl+C are handled here and return without reaching the base handler.
                // Every other key, or a shortcut whose handler threw, goes on to base.OnKeyDown.
                if (e.Control)
                {
                    switch (e.KeyCode)
                    {
                        case Keys.A: // Select All
                            SelectAll(); return;
                        case Keys.C: // Copy
                            Copy(); return;
                    }
                }
            }
            catch (Exception) { }

            base.OnKeyDown(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // StatusCtrl
            // 
            this.Name = "StatusCtrl";
            this.Resize += new System.EventHandler(this.StatusCtrl_OnResize);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
