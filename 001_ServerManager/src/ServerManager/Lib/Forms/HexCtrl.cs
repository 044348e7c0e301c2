/*
 * Shows a byte array, read-only, in a docked multiline text box in one of three renderings: spaced
 * uppercase hex pairs, one character per byte, or one UTF-16 character per two bytes. Setting
 * Value or View re-renders through UpdateView, which picks a renderer; each renderer also sets the
 * checked state of the three view commands. The toolbar and the right-click popup menu link to the
 * same commands. A view click reads which command is checked and assigns View, which raises
 * OnViewChanged only when the view really changes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;

namespace ServerManager.Lib.Forms
{
    public class HexCtrl : CBCtrl
    {
        /// <summary>
        /// Current rendering. It is assigned only through the View setter, so the text and the
        /// command check marks stay in step.
        /// </summary>
        private HexViews view;
        /// <summary>
        /// The bytes shown; may be null, which every renderer displays as empty text. The array
        /// reference is stored as given, so later edits to it appear only after the next Value or
        /// View assignment.
        /// </summary>
        private byte[] data;
        private System.ComponentModel.IContainer components;
        private CBTextBox txt;
        private BarManager barManager;
        private BarDockArea barDockArea1;
        private BarDockArea barDockArea2;
        private BarDockArea barDockArea3;
        private BarDockArea barDockArea4;
        private ToolBar toolBar;

        public delegate void ViewChanged(HexViews hexView);
        public event ViewChanged OnViewChanged;

        #region Constructors
        public HexCtrl()
        {
            InitializeComponent();
        }
        #endregion

        [System.ComponentModel.Browsable(false)]
        public byte[] Value
        {
            get { return this.data; }
            // Re-renders on every set, even when the same array is assigned again.
            set { this.data = value; this.UpdateView(); }
        }

        [System.ComponentModel.DefaultValue(HexViews.Hexidecimal)]
        public HexViews View
        {
            get { return this.view; }
            set
            {
                // Re-selecting the current view neither re-renders nor raises OnViewChanged.
                if (this.view != value)
                {
                    this.view = value;
                    this.UpdateView();
                    // Raised after the text has been rebuilt, so handlers see the new rendering.
                    if (this.OnViewChanged != null) { this.OnViewChanged(this.View); }
                }
            }
        }

        public ActiproSoftware.Drawing.WindowsColorScheme WindowsColorScheme
        {
            // Writes a static renderer setting, so it affects every control drawn through that
            // manager, not just this one.
            set { ActiproSoftware.WinUICore.UIRendererManager.ColorScheme = value; }
        }

        private void barManager_CommandClick(object sender, BarCommandLinkEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                switch (e.Command.FullName)
                {
                    case "View.Hex":
                    case "View.Ascii":
                    case "View.Unicode": this.SetDataViewFormat(); break;

                    case "Tools.Copy": this.Copy(); break;
                    case "Tools.SelectAll": this.SelectAll(); break;
                }
            }
            catch (Exception ex) { CBMessageBox.Show(ex); }
            // Reached after the catch too, so a failed command still restores the cursor; the
            // error is shown in a message box instead of propagating.
            this.Cursor = Cursors.Default;
        }

        private void barManager_CommandPopup(object sender, BarCommandLinkEventArgs e)
        {
            BarButtonCommand btnCopy = (BarButtonCommand)this.barManager.Commands["Tools.Copy"];
            BarButtonCommand btnSelectAll = (BarButtonCommand)this.barManager.Commands["Tools.SelectAll"];
            btnCopy.Enabled = (this.txt.SelectedText != null && this.txt.SelectedText.Length > 0);
            // Select All is disabled when the whole text is already selected; with empty text,
            // start 0 and length 0 equal Text.Length 0, so it is disabled.
            btnSelectAll.Enabled = !(this.txt.SelectionStart == 0 && this.txt.SelectionLength == this.txt.Text.Length);
        }

        private void SetDataViewFormat()
        {
            BarButtonCommand tsmiHex = (BarButtonCommand)this.barManager.Commands["View.Hex"];
            BarButtonCommand tsmiAscii = (BarButtonCommand)this.barManager.Commands["View.Ascii"];
            BarButtonCommand tsmiUnicode = (BarButtonCommand)this.barManager.Commands["View.Unicode"];
            
            // If no view command is checked, View keeps its previous value.
            if (tsmiHex.Checked) { this.View = HexViews.Hexidecimal; }
            else if (tsmiAscii.Checked) { this.View = HexViews.ASCII; }
            else if (tsmiUnicode.Checked) { this.View = HexViews.Unicode; }
        }

        private void Copy()
        {
            if (this.txt.SelectedText != null && this.txt.SelectedText.Length > 0) { Clipboard.SetText(this.txt.SelectedText); }
        }

        private void SelectAll()
        {
            this.txt.Focus();
            this.txt.SelectionStart = 0;
            this.txt.SelectionLength = this.txt.Text.Length;
        }

        private void UpdateView()
        {
            switch (this.view)
            {
                case HexViews.Hexidecimal: this.Hex(); break;
                case HexViews.ASCII: this.ASCII(); break;
                case HexViews.Unicode: this.Unicode(); break;
            }
        }
        private void Hex()
        {
            ((BarButtonCommand)this.barManager.Commands["View.Hex"]).Checked = true;
            ((BarButtonCommand)this.barManager.Commands["View.Ascii"]).Checked = false;
            ((BarButtonCommand)this.barManager.Commands["View.Unicode"]).Checked = false;
            
            if (this.data == null) { this.txt.Text = ""; }
            else
            {
                StringBuilder buf = new StringBuilder();
                for (int i = 0; i < this.data.Length; i++)
                {
                    if (i > 0) { buf.Append(" "); }
                    string s = Convert.ToString(this.data[i], 16);
                    // Convert.ToString gives one digit for values below 16, so the zero pads it.
                    // For example, bytes {10, 255} render as "0A FF".
                    if (s.Length == 1) { buf.Append("0"); }
                    buf.Append(s.ToUpper());
                }
                this.txt.Text = buf.ToString();
            }
        }

        private void ASCII()
        {
            ((BarButtonCommand)this.barManager.Commands["View.Hex"]).Checked = false;
            ((BarButtonCommand)this.barManager.Commands["View.Ascii"]).Checked = true;
            ((BarButtonCommand)this.barManager.Commands["View.Unicode"]).Checked = false;
            
            if (this.data == null) { this.txt.Text = ""; }
            else
            {
                StringBuilder buf = new StringBuilder();
                for (int i = 0; i < this.data.Length; i++)
                {
                    byte[] b = new byte[] { this.data[i] };
                    // Encoding.ASCII turns bytes above 127 into "?". A zero byte is replaced by
                    // "." below, while other control bytes pass through unchanged.
                    string s = Encoding.ASCII.GetString(b);
                    if (s == "\0") { s = "."; }
                    buf.Append(s);
                }
                this.txt.Text = buf.ToString();
            }
        }

        private void Unicode()
        {
            ((BarButtonCommand)this.barManager.Commands["View.Hex"]).Checked = false;
            ((BarButtonCommand)this.barManager.Commands["View.Ascii"]).Checked = false;
            ((BarButtonCommand)this.barManager.Commands["View.Unicode"]).Checked = true;
            
            if (this.data == null) { this.txt.Text = ""; }
            else
            {
                StringBuilder buf = new StringBuilder();
                // Pairs are decoded little-endian, so {0x41, 0x00} becomes "A". An odd trailing
                // byte is dropped; five bytes yield two characters.
                for (int i = 0; i + 1 < this.data.Length; i += 2)
                {
                    byte[] b = new byte[] { this.data[i], this.data[i + 1] };
                    string s = Encoding.Unicode.GetString(b);
                    // A zero unit becomes two dots, matching the two bytes it came from.
                    if (s == "\0") { s = ".."; }
                    buf.Append(s);
                }
                this.txt.Text = buf.ToString();
            }
        }

        private void txt_MouseUp(object sender, MouseEventArgs e)
        {
            // The text box has ShortcutsEnabled off, which also suppresses its own context menu.
            // This shows the shared View popup at the cursor's screen position instead.
            if (e.Button == MouseButtons.Right) { this.barManager.PopupMenus["View"].Show(this, Control.MousePosition, false); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null)) { this.components.Dispose(); }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The view commands are checkable and share the check group "View", and both the toolbar
        /// and popup links point at these same command objects. txt is added first, so it docks
        /// last and fills the space left by the toolbar and dock areas.
        /// </summary>
        private void InitializeComponent()
        {
            BarButtonCommand viewHexBarButtonCommand = new BarButtonCommand("View", "Hex", "Hex", -1);
            BarButtonCommand viewAsciiBarButtonCommand = new BarButtonCommand("View", "Ascii", "Ascii", -1);
            BarButtonCommand viewUnicodeBarButtonCommand = new BarButtonCommand("View", "Unicode", "Unicode", -1);
            BarButtonCommand toolsCopyBarButtonCommand = new BarButtonCommand("Tools", "Copy", "Copy", -1);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HexCtrl));
            BarButtonCommand toolsSelectAllBarButtonCommand = new BarButtonCommand("Tools", "SelectAll", "Select All", -1);
            PopupMenu viewPopupMenu = new PopupMenu("View");
            BarButtonLink menuHexLink = new BarButtonLink(viewHexBarButtonCommand);
            BarButtonLink menuAsciiLink = new BarButtonLink(viewAsciiBarButtonCommand);
            BarButtonLink menuUnicodeLink = new BarButtonLink(viewUnicodeBarButtonCommand);
            BarButtonLink menuCopyLink = new BarButtonLink(toolsCopyBarButtonCommand);
            BarButtonLink menuSelectAllLink = new BarButtonLink(toolsSelectAllBarButtonCommand);
            BarButtonLink toolBarHexLink = new BarButtonLink(viewHexBarButtonCommand);
            BarButtonLink toolBarAsciiLink = new BarButtonLink(viewAsciiBarButtonCommand);
            BarButtonLink toolBarUnicodeLink = new BarButtonLink(viewUnicodeBarButtonCommand);
            this.txt = new CBTextBox();
            this.barManager = new BarManager();
            this.barDockArea1 = new BarDockArea();
            this.barDockArea2 = new BarDockArea();
            this.barDockArea3 = new BarDockArea();
            this.barDockArea4 = new BarDockArea();
            this.toolBar = new ToolBar();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            this.SuspendLayout();
            // 
            // txt
            // 
            this.txt.BackColor = System.Drawing.SystemColors.Window;
            this.txt.Dock = DockStyle.Fill;
            this.txt.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt.Location = new System.Drawing.Point(0, 23);
            this.txt.Multiline = true;
            this.txt.Name = "txt";
            this.txt.ReadOnly = true;
            this.txt.ShortcutsEnabled = false;
            this.txt.Size = new System.Drawing.Size(200, 177);
            this.txt.TabIndex = 2;
            this.txt.MouseUp += new MouseEventHandler(this.txt_MouseUp);
            // 
            // barManager
            // 
            viewHexBarButtonCommand.Checkable = true;
            viewHexBarButtonCommand.CheckGroupName = "View";
            viewAsciiBarButtonCommand.Checkable = true;
            viewAsciiBarButtonCommand.CheckGroupName = "View";
            viewUnicodeBarButtonCommand.Checkable = true;
            viewUnicodeBarButtonCommand.CheckGroupName = "View";
            toolsCopyBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("toolsCopyBarButtonCommand.Image")));
            this.barManager.Commands.AddRange(new BarCommand[] {
                viewHexBarButtonCommand,
                viewAsciiBarButtonCommand,
                viewUnicodeBarButtonCommand,
                toolsCopyBarButtonCommand,
                toolsSelectAllBarButtonCommand});
            this.barManager.CustomizeEnabled = false;
            this.barManager.HostContainerControl = this;
            menuCopyLink.BeginAGroup = true;
            viewPopupMenu.CommandLinks.AddRange(new BarCommandLink[] {
                menuHexLink,
                menuAsciiLink,
                menuUnicodeLink,
                menuCopyLink,
                menuSelectAllLink});
            this.barManager.PopupMenus.Add(viewPopupMenu);
            this.barManager.QuickCustomizeEnabled = false;
            this.barManager.CommandClick += new BarCommandLinkEventHandler(this.barManager_CommandClick);
            this.barManager.CommandPopup += new BarCommandLinkEventHandler(this.barManager_CommandPopup);
            // 
            // barDockArea1
            // 
            this.barDockArea1.BarManager = this.barManager;
            this.barDockArea1.Dock = DockStyle.Left;
            this.barDockArea1.Location = new System.Drawing.Point(0, 0);
            this.barDockArea1.Name = "barDockArea1";
            this.barDockArea1.Size = new System.Drawing.Size(0, 200);
            this.barDockArea1.TabIndex = 3;
            // 
            // barDockArea2
            // 
            this.barDockArea2.BarManager = this.barManager;
            this.barDockArea2.Dock = DockStyle.Top;
            this.barDockArea2.Location = new System.Drawing.Point(0, 0);
            this.barDockArea2.Name = "barDockArea2";
            this.barDockArea2.Size = new System.Drawing.Size(200, 0);
            this.barDockArea2.TabIndex = 4;
            // 
            // barDockArea3
            // 
            this.barDockArea3.BarManager = this.barManager;
            this.barDockArea3.Dock = DockStyle.Right;
            this.barDockArea3.Location = new System.Drawing.Point(200, 0);
            this.barDockArea3.Name = "barDockArea3";
            this.barDockArea3.Size = new System.Drawing.Size(0, 200);
            this.barDockArea3.TabIndex = 5;
            // 
            // barDockArea4
            // 
            this.barDockArea4.BarManager = this.barManager;
            this.barDockArea4.Dock = DockStyle.Bottom;
            this.barDockArea4.Location = new System.Drawing.Point(0, 200);
            this.barDockArea4.Name = "barDockArea4";
            this.barDockArea4.Size = new System.Drawing.Size(200, 0);
            this.barDockArea4.TabIndex = 6;
            // 
            // toolBar
            // 
            this.toolBar.BarManager = this.barManager;
            this.toolBar.CommandLinks.AddRange(new BarCommandLink[] {
                toolBarHexLink,
                toolBarAsciiLink,
                toolBarUnicodeLink});
            this.toolBar.Dock = DockStyle.Top;
            this.toolBar.Location = new System.Drawing.Point(0, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(200, 23);
            this.toolBar.TabIndex = 7;
            this.toolBar.Text = "Data View";
            // 
            // HexCtrl
            // 
            this.Controls.Add(this.txt);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.barDockArea3);
            this.Controls.Add(this.barDockArea1);
            this.Controls.Add(this.barDockArea4);
            this.Controls.Add(this.barDockArea2);
            this.Name = "HexCtrl";
            this.Size = new System.Drawing.Size(200, 200);
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
