namespace ServerManager.Lib.Views.EventLogs
{
    partial class ElfMaxRowsCtrl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand2 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "Information", "Information", -1);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElfMaxRowsCtrl));
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand3 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "Warning", "Warning", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand4 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "Error", "Error", -1);
            ActiproSoftware.UIStudio.Bar.BarLabelCommand barLabelCommand1 = new ActiproSoftware.UIStudio.Bar.BarLabelCommand("Filter", "Filter:", "Filter:", -1);
            ActiproSoftware.UIStudio.Bar.BarComboBoxCommand barComboBoxCommand1 = new ActiproSoftware.UIStudio.Bar.BarComboBoxCommand("Filter", "SelectedFilter", "Filter", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand5 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "ConfigureFilters", "Create, modify, and delete filters", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand6 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "ClearFilter", "", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand7 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "MessagePreview", "Message Preview", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand14 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "Copy", "Copy", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand15 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "Find", "Find", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand16 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "FindNext", "Find Next", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand22 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Page", "FirstPage", "First Page", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand23 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Page", "PreviousPage", "Previous Page", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand26 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Page", "NextPage", "Next Page", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand27 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Page", "LastPage", "Last Page", -1);
            ActiproSoftware.UIStudio.Bar.BarLabelCommand barLabelCommand2 = new ActiproSoftware.UIStudio.Bar.BarLabelCommand("Page", "DaysPerPageLabel", "Entries Per Page", -1);
            ActiproSoftware.UIStudio.Bar.BarComboBoxCommand barComboBoxCommand2 = new ActiproSoftware.UIStudio.Bar.BarComboBoxCommand("Page", "DaysPerPage", "Entries Per Page", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand28 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Page", "Goto", "Goto", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand29 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "Message", "Message", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand31 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "Notes", "Notes", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand32 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Flag", "FollowUp", "Follow Up", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand33 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Flag", "FlagComplete", "Flag Complete", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand34 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Flag", "ClearFlag", "Clear Flag", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand35 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "FilterSelectedEntry", "Filter Selected Entries...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand36 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "SaveNotes", "Save Notes", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand37 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "Export", "Export", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand38 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "Print", "Print", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand39 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "Email", "Email...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand40 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "AuditSuccess", "Audit Success", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand41 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "AuditFailure", "Audit Failure", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand42 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "Data", "Data", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand43 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "SaveAsView", "Save As View...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand44 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "EmailSelectedEntries", "Email Selected Entries...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand45 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "PrintSelectedEntries", "Print Selected Entries", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand46 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "HideDuplicates", "HideDuplicates", -1);
            ActiproSoftware.UIStudio.Bar.PopupMenu popupMenu1 = new ActiproSoftware.UIStudio.Bar.PopupMenu("Event Log Popup");
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand35);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink2 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand32);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink3 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand33);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink4 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand34);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink5 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand14);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink6 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand37);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink7 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand43);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink8 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand38);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink9 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand45);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink10 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand39);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink11 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand44);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink12 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand22);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink13 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand23);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink14 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand26);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink15 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand27);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink16 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand28);
            ActiproSoftware.UIStudio.Bar.BarLabelLink barLabelLink1 = new ActiproSoftware.UIStudio.Bar.BarLabelLink(barLabelCommand2);
            ActiproSoftware.UIStudio.Bar.BarComboBoxLink barComboBoxLink1 = new ActiproSoftware.UIStudio.Bar.BarComboBoxLink(barComboBoxCommand2);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink17 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand36);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink18 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand7);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink19 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand29);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink20 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand42);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink21 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand31);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink22 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand15);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink23 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand16);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink24 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand14);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink25 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand2);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink26 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand3);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink27 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand4);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink28 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand40);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink29 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand41);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink30 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand46);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink31 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand5);
            ActiproSoftware.UIStudio.Bar.BarLabelLink barLabelLink2 = new ActiproSoftware.UIStudio.Bar.BarLabelLink(barLabelCommand1);
            ActiproSoftware.UIStudio.Bar.BarComboBoxLink barComboBoxLink2 = new ActiproSoftware.UIStudio.Bar.BarComboBoxLink(barComboBoxCommand1);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink32 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand6);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink33 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand32);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink34 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand33);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink35 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand34);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink36 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand37);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink37 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand38);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink38 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand39);
            this.ctrlBarManager = new ActiproSoftware.UIStudio.Bar.BarManager(this.components);
            this.toolbarPage = new ActiproSoftware.UIStudio.Bar.ToolBar();
            this.pnlHdr = new System.Windows.Forms.Panel();
            this.lc = new ServerManager.Lib.Forms.LoadingCircle();
            this.lblPage = new System.Windows.Forms.Label();
            this.lst = new BinaryComponents.SuperList.ListControl();
            this.dockManager = new ActiproSoftware.UIStudio.Dock.DockManager(this.components);
            this.twMessage = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.txtMessage = new ServerManager.Lib.Forms.CBTextBox();
            this.twNotes = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.pnlNotes = new System.Windows.Forms.Panel();
            this.txtNotes = new ServerManager.Lib.Forms.CBTextBox();
            this.toolbarNotes = new ActiproSoftware.UIStudio.Bar.ToolBar();
            this.twData = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.hexCtrl = new ServerManager.Lib.Forms.HexCtrl();
            this.barDockArea1 = new ActiproSoftware.UIStudio.Bar.BarDockArea();
            this.barDockArea3 = new ActiproSoftware.UIStudio.Bar.BarDockArea();
            this.barDockArea4 = new ActiproSoftware.UIStudio.Bar.BarDockArea();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.tsReadStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsEntryCount = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolWindowContainer1 = new ActiproSoftware.UIStudio.Dock.ToolWindowContainer();
            this.toolBar1 = new ActiproSoftware.UIStudio.Bar.ToolBar();
            this.barDockArea2 = new ActiproSoftware.UIStudio.Bar.BarDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlBarManager)).BeginInit();
            this.pnlHdr.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();
            this.twMessage.SuspendLayout();
            this.twNotes.SuspendLayout();
            this.pnlNotes.SuspendLayout();
            this.twData.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // filterInformationBarButtonCommand
            // 
            barButtonCommand2.Checkable = true;
            barButtonCommand2.Checked = true;
            barButtonCommand2.Image = ((System.Drawing.Image)(resources.GetObject("filterInformationBarButtonCommand.Image")));
            barButtonCommand2.Text = "Information";
            barButtonCommand2.ToolTipText = "Display information entries";
            // 
            // filterWarningBarButtonCommand
            // 
            barButtonCommand3.Checkable = true;
            barButtonCommand3.Checked = true;
            barButtonCommand3.Image = ((System.Drawing.Image)(resources.GetObject("filterWarningBarButtonCommand.Image")));
            barButtonCommand3.Text = "Warning";
            barButtonCommand3.ToolTipText = "Display warning entries";
            // 
            // filterErrorBarButtonCommand
            // 
            barButtonCommand4.Checkable = true;
            barButtonCommand4.Checked = true;
            barButtonCommand4.Image = ((System.Drawing.Image)(resources.GetObject("filterErrorBarButtonCommand.Image")));
            barButtonCommand4.Text = "Error";
            barButtonCommand4.ToolTipText = "Display error entries";
            // 
            // filterLabelCommand
            // 
            barLabelCommand1.Text = "Filter:";
            // 
            // filterSelectedFilterCommand
            // 
            barComboBoxCommand1.Style = ActiproSoftware.UIStudio.Bar.BarComboBoxCommandStyle.DropDownList;
            barComboBoxCommand1.Text = "Filter";
            barComboBoxCommand1.Width = 300;
            // 
            // filterConfigureFiltersBarButtonCommand
            // 
            barButtonCommand5.Image = ((System.Drawing.Image)(resources.GetObject("filterConfigureFiltersBarButtonCommand.Image")));
            barButtonCommand5.Text = "Create, modify, and delete filters";
            barButtonCommand5.ToolTipText = "Add, modify, and remove filters";
            // 
            // filterClearFilterBarButtonCommand
            // 
            barButtonCommand6.Image = ((System.Drawing.Image)(resources.GetObject("filterClearFilterBarButtonCommand.Image")));
            barButtonCommand6.Text = "";
            barButtonCommand6.ToolTipText = "Clear the currently selected filter";
            // 
            // viewMessagePreviewBarButtonCommand
            // 
            barButtonCommand7.Checkable = true;
            barButtonCommand7.Checked = true;
            barButtonCommand7.Image = ((System.Drawing.Image)(resources.GetObject("viewMessagePreviewBarButtonCommand.Image")));
            barButtonCommand7.Text = "Message Preview";
            barButtonCommand7.ToolTipText = "Previews the message within the list";
            // 
            // editCopyBarButtonCommand
            // 
            barButtonCommand14.Image = ((System.Drawing.Image)(resources.GetObject("editCopyBarButtonCommand.Image")));
            barButtonCommand14.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)});
            barButtonCommand14.Text = "Copy";
            barButtonCommand14.ToolTipText = "Copy the selected entries to the clipboard";
            // 
            // editFindBarButtonCommand
            // 
            barButtonCommand15.Image = ((System.Drawing.Image)(resources.GetObject("editFindBarButtonCommand.Image")));
            barButtonCommand15.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)});
            barButtonCommand15.Text = "Find";
            barButtonCommand15.ToolTipText = "Search the view for specific entries";
            // 
            // editFindNextBarButtonCommand
            // 
            barButtonCommand16.Image = ((System.Drawing.Image)(resources.GetObject("editFindNextBarButtonCommand.Image")));
            barButtonCommand16.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.F3)});
            barButtonCommand16.Text = "Find Next";
            barButtonCommand16.ToolTipText = "Find the next entry that matches the search criteria";
            // 
            // pageFirstPageBarButtonCommand
            // 
            barButtonCommand22.Image = ((System.Drawing.Image)(resources.GetObject("pageFirstPageBarButtonCommand.Image")));
            barButtonCommand22.Text = "First Page";
            barButtonCommand22.ToolTipText = "View the first page of entries";
            // 
            // pagePreviousPageBarButtonCommand
            // 
            barButtonCommand23.Image = ((System.Drawing.Image)(resources.GetObject("pagePreviousPageBarButtonCommand.Image")));
            barButtonCommand23.Text = "Previous Page";
            barButtonCommand23.ToolTipText = "View the previous page of entries";
            // 
            // pageNextPageBarButtonCommand
            // 
            barButtonCommand26.Image = ((System.Drawing.Image)(resources.GetObject("pageNextPageBarButtonCommand.Image")));
            barButtonCommand26.Text = "Next Page";
            barButtonCommand26.ToolTipText = "View the next page of entries";
            // 
            // pageLastPageBarButtonCommand
            // 
            barButtonCommand27.Image = ((System.Drawing.Image)(resources.GetObject("pageLastPageBarButtonCommand.Image")));
            barButtonCommand27.Text = "Last Page";
            barButtonCommand27.ToolTipText = "View the last page of entries";
            // 
            // daysPerPageLabelBarLabelCommand
            // 
            barLabelCommand2.Text = "Entries Per Page";
            // 
            // daysPerPageBarComboBoxCommand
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
            // pageGotoBarButtonCommand
            // 
            barButtonCommand28.Image = ((System.Drawing.Image)(resources.GetObject("pageGotoBarButtonCommand.Image")));
            barButtonCommand28.Text = "Goto";
            barButtonCommand28.ToolTipText = "Goto page";
            // 
            // viewMessageBarButtonCommand
            // 
            barButtonCommand29.Checkable = true;
            barButtonCommand29.Checked = true;
            barButtonCommand29.Image = ((System.Drawing.Image)(resources.GetObject("viewMessageBarButtonCommand.Image")));
            barButtonCommand29.Text = "Message";
            barButtonCommand29.ToolTipText = "Displays the full message in a docking window";
            // 
            // viewNotesBarButtonCommand
            // 
            barButtonCommand31.Checkable = true;
            barButtonCommand31.Checked = true;
            barButtonCommand31.Image = ((System.Drawing.Image)(resources.GetObject("viewNotesBarButtonCommand.Image")));
            barButtonCommand31.Text = "Notes";
            barButtonCommand31.ToolTipText = "View user notes";
            // 
            // flagFollowUpBarButtonCommand
            // 
            barButtonCommand32.Image = ((System.Drawing.Image)(resources.GetObject("flagFollowUpBarButtonCommand.Image")));
            barButtonCommand32.Text = "Follow Up";
            barButtonCommand32.ToolTipText = "Flag the selected entry for follow up";
            // 
            // flagFlagCompleteBarButtonCommand
            // 
            barButtonCommand33.Image = ((System.Drawing.Image)(resources.GetObject("flagFlagCompleteBarButtonCommand.Image")));
            barButtonCommand33.Text = "Flag Complete";
            barButtonCommand33.ToolTipText = "Flag the selected entry as complete";
            // 
            // flagClearFlagBarButtonCommand
            // 
            barButtonCommand34.Image = ((System.Drawing.Image)(resources.GetObject("flagClearFlagBarButtonCommand.Image")));
            barButtonCommand34.Text = "Clear Flag";
            barButtonCommand34.ToolTipText = "Clear the flag on the selected entry";
            // 
            // filterFilterSelectedEntryBarButtonCommand
            // 
            barButtonCommand35.Text = "Filter Selected Entries...";
            // 
            // fileSaveNotesBarButtonCommand
            // 
            barButtonCommand36.Image = ((System.Drawing.Image)(resources.GetObject("fileSaveNotesBarButtonCommand.Image")));
            barButtonCommand36.Text = "Save Notes";
            barButtonCommand36.ToolTipText = "Save user notes";
            // 
            // fileExportBarButtonCommand
            // 
            barButtonCommand37.Image = ((System.Drawing.Image)(resources.GetObject("fileExportBarButtonCommand.Image")));
            barButtonCommand37.Text = "Export";
            barButtonCommand37.ToolTipText = "Export the current page";
            // 
            // filePrintBarButtonCommand
            // 
            barButtonCommand38.Image = ((System.Drawing.Image)(resources.GetObject("filePrintBarButtonCommand.Image")));
            barButtonCommand38.Text = "Print";
            barButtonCommand38.ToolTipText = "Print the current page";
            // 
            // fileEmailBarButtonCommand
            // 
            barButtonCommand39.Image = ((System.Drawing.Image)(resources.GetObject("fileEmailBarButtonCommand.Image")));
            barButtonCommand39.Text = "Email...";
            barButtonCommand39.ToolTipText = "Email the current page";
            // 
            // filterAuditSuccessBarButtonCommand
            // 
            barButtonCommand40.Checkable = true;
            barButtonCommand40.Checked = true;
            barButtonCommand40.Image = ((System.Drawing.Image)(resources.GetObject("filterAuditSuccessBarButtonCommand.Image")));
            barButtonCommand40.Text = "Audit Success";
            barButtonCommand40.ToolTipText = "Display audit success entries";
            // 
            // filterAuditFailureBarButtonCommand
            // 
            barButtonCommand41.Checkable = true;
            barButtonCommand41.Checked = true;
            barButtonCommand41.Image = ((System.Drawing.Image)(resources.GetObject("filterAuditFailureBarButtonCommand.Image")));
            barButtonCommand41.Text = "Audit Failure";
            barButtonCommand41.ToolTipText = "Display audit failure entries";
            // 
            // viewDataBarButtonCommand
            // 
            barButtonCommand42.Checkable = true;
            barButtonCommand42.Checked = true;
            barButtonCommand42.Image = ((System.Drawing.Image)(resources.GetObject("viewDataBarButtonCommand.Image")));
            barButtonCommand42.Text = "Data";
            barButtonCommand42.ToolTipText = "Displays Event Log entry data";
            // 
            // fileSaveAsViewBarButtonCommand
            // 
            barButtonCommand43.Image = ((System.Drawing.Image)(resources.GetObject("fileSaveAsViewBarButtonCommand.Image")));
            barButtonCommand43.Text = "Save As View...";
            barButtonCommand43.ToolTipText = "Saves the current merge and filter to a view";
            // 
            // fileEmailSelectedEntriesBarButtonCommand
            // 
            barButtonCommand44.Text = "Email Selected Entries...";
            barButtonCommand44.ToolTipText = "Email the selected entries";
            // 
            // filePrintSelectedEntriesBarButtonCommand
            // 
            barButtonCommand45.Text = "Print Selected Entries";
            // 
            // viewHideDuplicatesBarButtonCommand
            // 
            barButtonCommand46.Checkable = true;
            barButtonCommand46.Image = ((System.Drawing.Image)(resources.GetObject("viewHideDuplicatesBarButtonCommand.Image")));
            barButtonCommand46.Text = "HideDuplicates";
            barButtonCommand46.ToolTipText = "Hides Event Log entries with the same Source and Event ID ";
            // 
            // ctrlBarManager
            // 
            this.ctrlBarManager.Commands.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommand[] {
            barButtonCommand2,
            barButtonCommand3,
            barButtonCommand4,
            barLabelCommand1,
            barComboBoxCommand1,
            barButtonCommand5,
            barButtonCommand6,
            barButtonCommand7,
            barButtonCommand14,
            barButtonCommand15,
            barButtonCommand16,
            barButtonCommand22,
            barButtonCommand23,
            barButtonCommand26,
            barButtonCommand27,
            barLabelCommand2,
            barComboBoxCommand2,
            barButtonCommand28,
            barButtonCommand29,
            barButtonCommand31,
            barButtonCommand32,
            barButtonCommand33,
            barButtonCommand34,
            barButtonCommand35,
            barButtonCommand36,
            barButtonCommand37,
            barButtonCommand38,
            barButtonCommand39,
            barButtonCommand40,
            barButtonCommand41,
            barButtonCommand42,
            barButtonCommand43,
            barButtonCommand44,
            barButtonCommand45,
            barButtonCommand46});
            this.ctrlBarManager.HostContainerControl = this;
            // 
            // ctrlBarManager
            // 
            barButtonLink2.BeginAGroup = true;
            barButtonLink5.BeginAGroup = true;
            barButtonLink6.BeginAGroup = true;
            popupMenu1.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            barButtonLink1,
            barButtonLink2,
            barButtonLink3,
            barButtonLink4,
            barButtonLink5,
            barButtonLink6,
            barButtonLink7,
            barButtonLink8,
            barButtonLink9,
            barButtonLink10,
            barButtonLink11});
            this.ctrlBarManager.PopupMenus.Add(popupMenu1);
            this.ctrlBarManager.CommandClick += new ActiproSoftware.UIStudio.Bar.BarCommandLinkEventHandler(this.ctrlBarManager_CommandClick);
            // 
            // toolbarPage
            // 
            this.toolbarPage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.toolbarPage.BarManager = this.ctrlBarManager;
            barButtonLink13.DisplayStyle = ActiproSoftware.UIStudio.Bar.BarCommandLinkDisplayStyle.ImageAndText;
            barButtonLink14.DisplayStyle = ActiproSoftware.UIStudio.Bar.BarCommandLinkDisplayStyle.ImageAndText;
            this.toolbarPage.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            barButtonLink12,
            barButtonLink13,
            barButtonLink14,
            barButtonLink15,
            barButtonLink16,
            barLabelLink1,
            barComboBoxLink1});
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
            this.pnlHdr.TabIndex = 4;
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
            this.lc.TabStop = true;
            // 
            // lblPage
            // 
            this.lblPage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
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
            // twMessage
            // 
            this.twMessage.Controls.Add(this.txtMessage);
            this.twMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.twMessage.DockedSize = new System.Drawing.Size(218, 242);
            this.twMessage.DockManager = this.dockManager;
            this.twMessage.Image = ((System.Drawing.Image)(ServerManager.Lib.Properties.Resources.message));
            this.twMessage.Key = "twMessage";
            this.twMessage.Location = new System.Drawing.Point(0, 0);
            this.twMessage.Name = "twMessage";
            this.twMessage.Size = new System.Drawing.Size(800, 200);
            this.twMessage.TabIndex = 1;
            this.twMessage.Text = "Message";
            this.twMessage.Closed += new ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventHandler(this.twMessage_Closed);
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
            this.txtMessage.TabIndex = 2;
            // 
            // twNotes
            // 
            this.twNotes.Controls.Add(this.pnlNotes);
            this.twNotes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.twNotes.DockedSize = new System.Drawing.Size(218, 242);
            this.twNotes.DockManager = this.dockManager;
            this.twNotes.Image = ((System.Drawing.Image)(ServerManager.Lib.Properties.Resources.notes));
            this.twNotes.Key = "twNotes";
            this.twNotes.Location = new System.Drawing.Point(0, 0);
            this.twNotes.Name = "twNotes";
            this.twNotes.Size = new System.Drawing.Size(800, 200);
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
            this.toolbarNotes.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            barButtonLink17});
            this.toolbarNotes.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolbarNotes.Location = new System.Drawing.Point(0, 0);
            this.toolbarNotes.Name = "toolbarNotes";
            this.toolbarNotes.Size = new System.Drawing.Size(800, 25);
            this.toolbarNotes.TabIndex = 0;
            this.toolbarNotes.Text = "Notes";
            // 
            // twData
            // 
            this.twData.Controls.Add(this.hexCtrl);
            this.twData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.twData.DockedSize = new System.Drawing.Size(218, 242);
            this.twData.DockManager = this.dockManager;
            this.twData.Image = ((System.Drawing.Image)(ServerManager.Lib.Properties.Resources.data));
            this.twData.Key = "Data";
            this.twData.Location = new System.Drawing.Point(0, 0);
            this.twData.Name = "twData";
            this.twData.Size = new System.Drawing.Size(800, 200);
            this.twData.TabIndex = 0;
            this.twData.Text = "Data";
            this.twData.Closed += new ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventHandler(this.twData_Closed);
            // 
            // hexCtrl
            // 
            this.hexCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hexCtrl.Location = new System.Drawing.Point(0, 0);
            this.hexCtrl.Name = "hexCtrl";
            this.hexCtrl.Size = new System.Drawing.Size(800, 200);
            this.hexCtrl.TabIndex = 14;
            this.hexCtrl.Value = null;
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
            this.toolWindowContainer1.Controls.Add(this.twData);
            // 
            // toolBar1
            // 
            this.toolBar1.BarManager = this.ctrlBarManager;
            barButtonLink22.BeginAGroup = true;
            barButtonLink25.BeginAGroup = true;
            barButtonLink30.BeginAGroup = true;
            barButtonLink33.BeginAGroup = true;
            barButtonLink36.BeginAGroup = true;
            this.toolBar1.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            barButtonLink18,
            barButtonLink19,
            barButtonLink20,
            barButtonLink21,
            barButtonLink22,
            barButtonLink23,
            barButtonLink24,
            barButtonLink25,
            barButtonLink26,
            barButtonLink27,
            barButtonLink28,
            barButtonLink29,
            barButtonLink30,
            barButtonLink31,
            barLabelLink2,
            barComboBoxLink2,
            barButtonLink32,
            barButtonLink33,
            barButtonLink34,
            barButtonLink35,
            barButtonLink36,
            barButtonLink37,
            barButtonLink38});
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
            // ElfMaxRowsCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lst);
            this.Controls.Add(this.toolBar1);
            this.Controls.Add(this.toolWindowContainer1);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.pnlHdr);
            this.Controls.Add(this.barDockArea3);
            this.Controls.Add(this.barDockArea1);
            this.Controls.Add(this.barDockArea4);
            this.Controls.Add(this.barDockArea2);
            this.Image = ServerManager.Lib.Properties.Resources.log_view;
            this.Name = "ElfMaxRowsCtrl";
            this.Size = new System.Drawing.Size(800, 600);
            this.TitleCtrlAlignTexts = true;
            this.Controls.SetChildIndex(this.barDockArea2, 0);
            this.Controls.SetChildIndex(this.barDockArea4, 0);
            this.Controls.SetChildIndex(this.barDockArea1, 0);
            this.Controls.SetChildIndex(this.barDockArea3, 0);
            this.Controls.SetChildIndex(this.pnlHdr, 0);
            this.Controls.SetChildIndex(this.statusStrip, 0);
            this.Controls.SetChildIndex(this.toolWindowContainer1, 0);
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
            this.twData.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ActiproSoftware.UIStudio.Bar.BarManager ctrlBarManager;
        private ActiproSoftware.UIStudio.Bar.ToolBar toolbarPage;
        private System.Windows.Forms.Panel pnlHdr;
        private System.Windows.Forms.Label lblPage;
        private BinaryComponents.SuperList.ListControl lst;
        private ActiproSoftware.UIStudio.Dock.DockManager dockManager;
        private ServerManager.Lib.Forms.CBTextBox txtMessage;
        private ActiproSoftware.UIStudio.Dock.ToolWindow twMessage;
        private System.Windows.Forms.Panel pnlNotes;
        private ActiproSoftware.UIStudio.Dock.ToolWindow twNotes;
        private ActiproSoftware.UIStudio.Bar.ToolBar toolbarNotes;
        private ServerManager.Lib.Forms.CBTextBox txtNotes;
        private ActiproSoftware.UIStudio.Bar.BarDockArea barDockArea3;
        private ActiproSoftware.UIStudio.Bar.BarDockArea barDockArea1;
        private ActiproSoftware.UIStudio.Bar.BarDockArea barDockArea4;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel tsReadStatus;
        private System.Windows.Forms.ToolStripStatusLabel tsEntryCount;
        private ServerManager.Lib.Forms.HexCtrl hexCtrl;
        private ActiproSoftware.UIStudio.Dock.ToolWindow twData;
        private ActiproSoftware.UIStudio.Dock.ToolWindowContainer toolWindowContainer1;
        private ActiproSoftware.UIStudio.Bar.ToolBar toolBar1;
        private ActiproSoftware.UIStudio.Bar.BarDockArea barDockArea2;
        private ServerManager.Lib.Forms.LoadingCircle lc;
    }
}
