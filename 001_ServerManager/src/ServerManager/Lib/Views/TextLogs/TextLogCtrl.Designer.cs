namespace ServerManager.Lib.Views.TextLogs
{
  partial class TextLogCtrl
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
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
      ActiproSoftware.UIStudio.Bar.BarLabelCommand barLabelCommand1 = new ActiproSoftware.UIStudio.Bar.BarLabelCommand("Filter", "Filter:", "Filter:", -1);
      ActiproSoftware.UIStudio.Bar.BarComboBoxCommand barComboBoxCommand1 = new ActiproSoftware.UIStudio.Bar.BarComboBoxCommand("Filter", "SelectedFilter", "Filter", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand1 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "ConfigureFilters", "Create, modify, and delete filters", -1);
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextLogCtrl));
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand2 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "ClearFilter", "", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand3 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "Copy", "Copy", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand4 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "Find", "Find", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand5 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "FindNext", "Find Next", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand6 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Page", "FirstPage", "First Page", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand7 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Page", "PreviousPage", "Previous Page", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand8 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Page", "NextPage", "Next Page", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand9 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Page", "LastPage", "Last Page", -1);
      ActiproSoftware.UIStudio.Bar.BarLabelCommand barLabelCommand2 = new ActiproSoftware.UIStudio.Bar.BarLabelCommand("Page", "DaysPerPageLabel", "Entries Per Page", -1);
      ActiproSoftware.UIStudio.Bar.BarComboBoxCommand barComboBoxCommand2 = new ActiproSoftware.UIStudio.Bar.BarComboBoxCommand("Page", "DaysPerPage", "Entries Per Page", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand10 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Flag", "FollowUp", "Follow Up", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand11 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "FilterSelectedEntry", "Filter Selected Entries...", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand12 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "Export", "Export", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand13 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "Print", "Print", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand14 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "Email", "Email...", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand15 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "EmailSelectedEntries", "Email Selected Entries...", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand16 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "PrintSelectedEntries", "Print Selected Entries", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand17 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "Tail", "Tail", -1);
      ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand18 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "WindowsExplorer", "Windows Explorer", -1);
      ActiproSoftware.UIStudio.Bar.PopupMenu popupMenu1 = new ActiproSoftware.UIStudio.Bar.PopupMenu("Popup");
      ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand11);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink2 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand10);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink3 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand3);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink4 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand12);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink5 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand13);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink6 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand16);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink7 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand14);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink8 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand15);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink9 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand6);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink10 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand7);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink11 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand8);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink12 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand9);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink13 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand17);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink14 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand4);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink15 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand5);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink16 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand3);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink17 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand1);
      ActiproSoftware.UIStudio.Bar.BarLabelLink barLabelLink1 = new ActiproSoftware.UIStudio.Bar.BarLabelLink(barLabelCommand1);
      ActiproSoftware.UIStudio.Bar.BarComboBoxLink barComboBoxLink1 = new ActiproSoftware.UIStudio.Bar.BarComboBoxLink(barComboBoxCommand1);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink18 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand2);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink19 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand10);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink20 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand12);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink21 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand13);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink22 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand14);
      ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink23 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand18);
      this.ctrlBarManager = new ActiproSoftware.UIStudio.Bar.BarManager(this.components);
      this.toolbarPage = new ActiproSoftware.UIStudio.Bar.ToolBar();
      this.pnlHdr = new System.Windows.Forms.Panel();
      this.lblCount = new System.Windows.Forms.Label();
      this.lst = new BinaryComponents.SuperList.ListControl();
      this.barDockArea1 = new ActiproSoftware.UIStudio.Bar.BarDockArea();
      this.barDockArea3 = new ActiproSoftware.UIStudio.Bar.BarDockArea();
      this.barDockArea4 = new ActiproSoftware.UIStudio.Bar.BarDockArea();
      this.toolBar1 = new ActiproSoftware.UIStudio.Bar.ToolBar();
      this.barDockArea2 = new ActiproSoftware.UIStudio.Bar.BarDockArea();
      this.statusStrip = new System.Windows.Forms.StatusStrip();
      this.tsReadStatus = new System.Windows.Forms.ToolStripStatusLabel();
      this.tsEntryCount = new System.Windows.Forms.ToolStripStatusLabel();
      this.lc = new ServerManager.Lib.Forms.LoadingCircle();
      ((System.ComponentModel.ISupportInitialize)(this.ctrlBarManager)).BeginInit();
      this.pnlHdr.SuspendLayout();
      this.statusStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // barLabelCommand1
      // 
      barLabelCommand1.Text = "Filter:";
      // 
      // barComboBoxCommand1
      // 
      barComboBoxCommand1.Style = ActiproSoftware.UIStudio.Bar.BarComboBoxCommandStyle.DropDownList;
      barComboBoxCommand1.Text = "Filter";
      barComboBoxCommand1.Width = 300;
      // 
      // barButtonCommand1
      // 
      barButtonCommand1.Image = ((System.Drawing.Image)(resources.GetObject("filterConfigureFiltersBarButtonCommand.Image")));
      barButtonCommand1.Text = "Create, modify, and delete filters";
      barButtonCommand1.ToolTipText = "Add, modify, and remove filters";
      // 
      // barButtonCommand2
      // 
      barButtonCommand2.Image = ((System.Drawing.Image)(resources.GetObject("filterClearFilterBarButtonCommand.Image")));
      barButtonCommand2.Text = "";
      barButtonCommand2.ToolTipText = "Clear the currently selected filter";
      // 
      // barButtonCommand3
      // 
      barButtonCommand3.Image = ((System.Drawing.Image)(resources.GetObject("editCopyBarButtonCommand.Image")));
      barButtonCommand3.KeyboardShortcuts.Add(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(((string)(null)), System.Windows.Forms.Keys.None, ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)))));
      barButtonCommand3.Text = "Copy";
      barButtonCommand3.ToolTipText = "Copy the selected entries to the clipboard";
      // 
      // barButtonCommand4
      // 
      barButtonCommand4.Image = ((System.Drawing.Image)(resources.GetObject("editFindBarButtonCommand.Image")));
      barButtonCommand4.KeyboardShortcuts.Add(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(((string)(null)), System.Windows.Forms.Keys.None, ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Control)))));
      barButtonCommand4.Text = "Find";
      barButtonCommand4.ToolTipText = "Search the view for specific entries";
      // 
      // barButtonCommand5
      // 
      barButtonCommand5.Image = ((System.Drawing.Image)(resources.GetObject("editFindNextBarButtonCommand.Image")));
      barButtonCommand5.KeyboardShortcuts.Add(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(((string)(null)), System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.F3));
      barButtonCommand5.Text = "Find Next";
      barButtonCommand5.ToolTipText = "Find the next entry that matches the search criteria";
      // 
      // barButtonCommand6
      // 
      barButtonCommand6.Image = ((System.Drawing.Image)(resources.GetObject("pageFirstPageBarButtonCommand.Image")));
      barButtonCommand6.Text = "First Page";
      barButtonCommand6.ToolTipText = "View the first page of entries";
      // 
      // barButtonCommand7
      // 
      barButtonCommand7.Image = ((System.Drawing.Image)(resources.GetObject("pagePreviousPageBarButtonCommand.Image")));
      barButtonCommand7.Text = "Previous Page";
      barButtonCommand7.ToolTipText = "View the previous page of entries";
      // 
      // barButtonCommand8
      // 
      barButtonCommand8.Image = ((System.Drawing.Image)(resources.GetObject("pageNextPageBarButtonCommand.Image")));
      barButtonCommand8.Text = "Next Page";
      barButtonCommand8.ToolTipText = "View the next page of entries";
      // 
      // barButtonCommand9
      // 
      barButtonCommand9.Image = ((System.Drawing.Image)(resources.GetObject("pageLastPageBarButtonCommand.Image")));
      barButtonCommand9.Text = "Last Page";
      barButtonCommand9.ToolTipText = "View the last page of entries";
      // 
      // barLabelCommand2
      // 
      barLabelCommand2.Text = "Entries Per Page";
      // 
      // barComboBoxCommand2
      // 
      barComboBoxCommand2.DropDownWidth = 70;
      barComboBoxCommand2.Items.Add("100");
      barComboBoxCommand2.Items.Add("1000");
      barComboBoxCommand2.Items.Add("10000");
      barComboBoxCommand2.Items.Add("100000");
      barComboBoxCommand2.Items.Add("200000");
      barComboBoxCommand2.Items.Add("500000");
      barComboBoxCommand2.Items.Add("1000000");
      barComboBoxCommand2.Text = "Entries Per Page";
      barComboBoxCommand2.ToolTipText = "Specifies the number of entries to display on each page";
      barComboBoxCommand2.Width = 70;
      // 
      // barButtonCommand10
      // 
      barButtonCommand10.Image = ((System.Drawing.Image)(resources.GetObject("flagFollowUpBarButtonCommand.Image")));
      barButtonCommand10.Text = "Follow Up";
      barButtonCommand10.ToolTipText = "Flag the selected entry for follow up";
      // 
      // barButtonCommand11
      // 
      barButtonCommand11.Text = "Filter Selected Entries...";
      // 
      // barButtonCommand12
      // 
      barButtonCommand12.Image = ((System.Drawing.Image)(resources.GetObject("fileExportBarButtonCommand.Image")));
      barButtonCommand12.Text = "Export";
      barButtonCommand12.ToolTipText = "Export the current page";
      // 
      // barButtonCommand13
      // 
      barButtonCommand13.Image = ((System.Drawing.Image)(resources.GetObject("filePrintBarButtonCommand.Image")));
      barButtonCommand13.Text = "Print";
      barButtonCommand13.ToolTipText = "Print the current page";
      // 
      // barButtonCommand14
      // 
      barButtonCommand14.Image = ((System.Drawing.Image)(resources.GetObject("fileEmailBarButtonCommand.Image")));
      barButtonCommand14.Text = "Email...";
      barButtonCommand14.ToolTipText = "Email the current page";
      // 
      // barButtonCommand15
      // 
      barButtonCommand15.Text = "Email Selected Entries...";
      barButtonCommand15.ToolTipText = "Email the selected entries";
      // 
      // barButtonCommand16
      // 
      barButtonCommand16.Text = "Print Selected Entries";
      // 
      // barButtonCommand17
      // 
      barButtonCommand17.Checkable = true;
      barButtonCommand17.Text = "Tail";
      barButtonCommand17.ToolTipText = "Tail the file for new contents";
      // 
      // barButtonCommand18
      // 
      barButtonCommand18.Image = ((System.Drawing.Image)(resources.GetObject("fileWindowsExplorerBarButtonCommand.Image")));
      barButtonCommand18.Text = "Windows Explorer";
      barButtonCommand18.ToolTipText = "Browse in Windows Explorer";
      // 
      // ctrlBarManager
      // 
      this.ctrlBarManager.Commands.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommand[] {
            barLabelCommand1,
            barComboBoxCommand1,
            barButtonCommand1,
            barButtonCommand2,
            barButtonCommand3,
            barButtonCommand4,
            barButtonCommand5,
            barButtonCommand6,
            barButtonCommand7,
            barButtonCommand8,
            barButtonCommand9,
            barLabelCommand2,
            barComboBoxCommand2,
            barButtonCommand10,
            barButtonCommand11,
            barButtonCommand12,
            barButtonCommand13,
            barButtonCommand14,
            barButtonCommand15,
            barButtonCommand16,
            barButtonCommand17,
            barButtonCommand18});
      this.ctrlBarManager.HostContainerControl = this;
      this.ctrlBarManager.PopupMenus.Add(popupMenu1);
      barButtonLink2.BeginAGroup = true;
      barButtonLink3.BeginAGroup = true;
      barButtonLink4.BeginAGroup = true;
      popupMenu1.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            barButtonLink1,
            barButtonLink2,
            barButtonLink3,
            barButtonLink4,
            barButtonLink5,
            barButtonLink6,
            barButtonLink7,
            barButtonLink8});
      this.ctrlBarManager.CommandClick += new ActiproSoftware.UIStudio.Bar.BarCommandLinkEventHandler(this.ctrlBarManager_CommandClick);
      // 
      // toolbarPage
      // 
      this.toolbarPage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.toolbarPage.BarManager = this.ctrlBarManager;
      barButtonLink10.DisplayStyle = ActiproSoftware.UIStudio.Bar.BarCommandLinkDisplayStyle.ImageAndText;
      barButtonLink11.DisplayStyle = ActiproSoftware.UIStudio.Bar.BarCommandLinkDisplayStyle.ImageAndText;
      this.toolbarPage.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            barButtonLink9,
            barButtonLink10,
            barButtonLink11,
            barButtonLink12,
            barButtonLink13});
      this.toolbarPage.Location = new System.Drawing.Point(544, 4);
      this.toolbarPage.Name = "toolbarPage";
      this.toolbarPage.Size = new System.Drawing.Size(248, 25);
      this.toolbarPage.TabIndex = 1;
      this.toolbarPage.Text = "Page";
      // 
      // pnlHdr
      // 
      this.pnlHdr.Controls.Add(this.lc);
      this.pnlHdr.Controls.Add(this.lblCount);
      this.pnlHdr.Controls.Add(this.toolbarPage);
      this.pnlHdr.Dock = System.Windows.Forms.DockStyle.Top;
      this.pnlHdr.Location = new System.Drawing.Point(0, 64);
      this.pnlHdr.Name = "pnlHdr";
      this.pnlHdr.Size = new System.Drawing.Size(800, 32);
      this.pnlHdr.TabIndex = 4;
      // 
      // lblCount
      // 
      this.lblCount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.lblCount.AutoEllipsis = true;
      this.lblCount.Location = new System.Drawing.Point(40, 8);
      this.lblCount.Name = "lblCount";
      this.lblCount.Size = new System.Drawing.Size(496, 13);
      this.lblCount.TabIndex = 0;
      // 
      // lst
      // 
      this.lst.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lst.IndentColor = System.Drawing.Color.Transparent;
      this.lst.Location = new System.Drawing.Point(0, 121);
      this.lst.Name = "lst";
      this.lst.SeparatorColor = System.Drawing.Color.Silver;
      this.lst.Size = new System.Drawing.Size(800, 457);
      this.lst.TabIndex = 0;
      this.lst.RowFocusChanged += new BinaryComponents.SuperList.ListControl.RowFocusChangedEventArgsHandler(this.lst_RowFocusChanged);
      this.lst.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lst_MouseUp);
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
      // toolBar1
      // 
      this.toolBar1.BarManager = this.ctrlBarManager;
      barButtonLink14.BeginAGroup = true;
      barButtonLink17.BeginAGroup = true;
      barButtonLink19.BeginAGroup = true;
      barButtonLink20.BeginAGroup = true;
      barButtonLink23.BeginAGroup = true;
      this.toolBar1.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            barButtonLink14,
            barButtonLink15,
            barButtonLink16,
            barButtonLink17,
            barLabelLink1,
            barComboBoxLink1,
            barButtonLink18,
            barButtonLink19,
            barButtonLink20,
            barButtonLink21,
            barButtonLink22,
            barButtonLink23});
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
      // TextLogCtrl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.lst);
      this.Controls.Add(this.toolBar1);
      this.Controls.Add(this.statusStrip);
      this.Controls.Add(this.pnlHdr);
      this.Controls.Add(this.barDockArea3);
      this.Controls.Add(this.barDockArea1);
      this.Controls.Add(this.barDockArea4);
      this.Controls.Add(this.barDockArea2);
      this.Image = global::ServerManager.Lib.Properties.Resources.log_view;
      this.Name = TextLogCtrl.KEY;
      this.Size = new System.Drawing.Size(800, 600);
      this.TitleCtrlAlignTexts = true;
      this.Controls.SetChildIndex(this.barDockArea2, 0);
      this.Controls.SetChildIndex(this.barDockArea4, 0);
      this.Controls.SetChildIndex(this.barDockArea1, 0);
      this.Controls.SetChildIndex(this.barDockArea3, 0);
      this.Controls.SetChildIndex(this.pnlHdr, 0);
      this.Controls.SetChildIndex(this.statusStrip, 0);
      this.Controls.SetChildIndex(this.toolBar1, 0);
      this.Controls.SetChildIndex(this.lst, 0);
      ((System.ComponentModel.ISupportInitialize)(this.ctrlBarManager)).EndInit();
      this.pnlHdr.ResumeLayout(false);
      this.statusStrip.ResumeLayout(false);
      this.statusStrip.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private ActiproSoftware.UIStudio.Bar.BarManager ctrlBarManager;
    private ActiproSoftware.UIStudio.Bar.ToolBar toolbarPage;
    private System.Windows.Forms.Panel pnlHdr;
    private System.Windows.Forms.Label lblCount;
    private BinaryComponents.SuperList.ListControl lst;
    private ActiproSoftware.UIStudio.Bar.BarDockArea barDockArea3;
    private ActiproSoftware.UIStudio.Bar.BarDockArea barDockArea1;
    private ActiproSoftware.UIStudio.Bar.BarDockArea barDockArea4;
    private ActiproSoftware.UIStudio.Bar.ToolBar toolBar1;
    private ActiproSoftware.UIStudio.Bar.BarDockArea barDockArea2;
    private System.Windows.Forms.StatusStrip statusStrip;
    private System.Windows.Forms.ToolStripStatusLabel tsReadStatus;
    private System.Windows.Forms.ToolStripStatusLabel tsEntryCount;
    private ServerManager.Lib.Forms.LoadingCircle lc;
  }
}
