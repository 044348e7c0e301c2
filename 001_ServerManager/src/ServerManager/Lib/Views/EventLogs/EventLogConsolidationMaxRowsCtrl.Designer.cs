using System;
using System.ComponentModel;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Logging;
using BinaryComponents.SuperList;
using ActiproSoftware.UIStudio.Bar;
using ActiproSoftware.UIStudio.Dock;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Views.EventLogs
{
	partial class EventLogConsolidationMaxRowsCtrl
	{
        private delegate void OnStatusReceivedDelegate(EventLogOutputMaxRowData outputData);
        private delegate void OnLogMessageReceivedDelegate(FunctionLogMessage logMessage);

		private IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand23 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "Information", "Information", -1);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EventLogConsolidationMaxRowsCtrl));
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand24 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "Warning", "Warning", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand25 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "Error", "Error", -1);
            ActiproSoftware.UIStudio.Bar.BarLabelCommand barLabelCommand7 = new ActiproSoftware.UIStudio.Bar.BarLabelCommand("Filter", "Filter:", "Filter:", -1);
            ActiproSoftware.UIStudio.Bar.BarComboBoxCommand barComboBoxCommand8 = new ActiproSoftware.UIStudio.Bar.BarComboBoxCommand("Filter", "SelectedFilter", "Filter", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand26 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "ConfigureFilters", "Create, modify, and delete filters", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand27 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "ClearFilter", "", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand28 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "MessagePreview", "Message Preview", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand31 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "Copy", "Copy", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand35 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "Find", "Find", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand36 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "FindNext", "Find Next", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand37 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Page", "FirstPage", "First Page", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand38 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Page", "PreviousPage", "Previous Page", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand42 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Page", "NextPage", "Next Page", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand43 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Page", "LastPage", "Last Page", -1);
            ActiproSoftware.UIStudio.Bar.BarLabelCommand barLabelCommand8 = new ActiproSoftware.UIStudio.Bar.BarLabelCommand("Page", "DaysPerPageLabel", "Entries Per Page", -1);
            ActiproSoftware.UIStudio.Bar.BarComboBoxCommand barComboBoxCommand10 = new ActiproSoftware.UIStudio.Bar.BarComboBoxCommand("Page", "DaysPerPage", "Entries Per Page", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand44 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Page", "Goto", "Goto", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand45 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "Message", "Message", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand46 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "Notes", "Notes", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand55 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Flag", "FollowUp", "Follow Up", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand57 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Flag", "FlagComplete", "Flag Complete", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand59 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Flag", "ClearFlag", "Clear Flag", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand60 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "FilterSelectedEntry", "Filter Selected Entries...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand61 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "SaveNotes", "Save Notes", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand67 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "Export", "Export", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand72 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "Print", "Print", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand76 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "Email", "Email...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand78 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "AuditSuccess", "Audit Success", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand79 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "AuditFailure", "Audit Failure", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand80 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "Data", "Data", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand97 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "SaveAsView", "Save As View...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand104 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "EmailSelectedEntries", "Email Selected Entries...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand105 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "PrintSelectedEntries", "Print Selected Entries", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand106 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "HideDuplicates", "HideDuplicates", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand107 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "DownloadNow", "Download Now", -1);
            ActiproSoftware.UIStudio.Bar.PopupMenu popupMenu3 = new ActiproSoftware.UIStudio.Bar.PopupMenu("Popup");
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink92 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand60);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink93 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand55);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink94 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand57);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink95 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand59);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink96 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand31);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink110 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand67);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink111 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand97);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink112 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand72);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink113 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand105);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink114 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand76);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink115 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand104);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink116 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand107);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink117 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand107);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink118 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand37);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink119 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand38);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink120 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand42);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink121 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand43);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink122 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand44);
            ActiproSoftware.UIStudio.Bar.BarLabelLink barLabelLink8 = new ActiproSoftware.UIStudio.Bar.BarLabelLink(barLabelCommand8);
            ActiproSoftware.UIStudio.Bar.BarComboBoxLink barComboBoxLink10 = new ActiproSoftware.UIStudio.Bar.BarComboBoxLink(barComboBoxCommand10);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink123 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand61);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink126 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand28);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink127 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand45);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink129 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand80);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink130 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand46);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink131 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand35);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink132 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand36);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink135 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand31);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink138 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand23);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink139 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand24);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink140 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand25);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink141 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand78);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink142 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand79);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink143 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand106);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink144 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand26);
            ActiproSoftware.UIStudio.Bar.BarLabelLink barLabelLink9 = new ActiproSoftware.UIStudio.Bar.BarLabelLink(barLabelCommand7);
            ActiproSoftware.UIStudio.Bar.BarComboBoxLink barComboBoxLink11 = new ActiproSoftware.UIStudio.Bar.BarComboBoxLink(barComboBoxCommand8);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink145 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand27);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink148 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand55);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink149 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand57);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink152 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand59);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink153 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand67);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink154 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand97);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink155 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand72);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink156 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand76);
            this.ctrlBarManager = new ActiproSoftware.UIStudio.Bar.BarManager(this.components);
            this.toolbarPage = new ActiproSoftware.UIStudio.Bar.ToolBar();
            this.pnlHdr = new System.Windows.Forms.Panel();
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
            this.lc = new ServerManager.Lib.Forms.LoadingCircle();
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
            // barButtonCommand23
            // 
            barButtonCommand23.Checkable = true;
            barButtonCommand23.Checked = true;
            barButtonCommand23.Image = ((System.Drawing.Image)(resources.GetObject("filterInformationBarButtonCommand.Image")));
            barButtonCommand23.Text = "Information";
            barButtonCommand23.ToolTipText = "Display information entries";
            // 
            // barButtonCommand24
            // 
            barButtonCommand24.Checkable = true;
            barButtonCommand24.Checked = true;
            barButtonCommand24.Image = ((System.Drawing.Image)(resources.GetObject("filterWarningBarButtonCommand.Image")));
            barButtonCommand24.Text = "Warning";
            barButtonCommand24.ToolTipText = "Display warning entries";
            // 
            // barButtonCommand25
            // 
            barButtonCommand25.Checkable = true;
            barButtonCommand25.Checked = true;
            barButtonCommand25.Image = ((System.Drawing.Image)(resources.GetObject("filterErrorBarButtonCommand.Image")));
            barButtonCommand25.Text = "Error";
            barButtonCommand25.ToolTipText = "Display error entries";
            // 
            // barLabelCommand7
            // 
            barLabelCommand7.Text = "Filter:";
            // 
            // barComboBoxCommand8
            // 
            barComboBoxCommand8.Style = ActiproSoftware.UIStudio.Bar.BarComboBoxCommandStyle.DropDownList;
            barComboBoxCommand8.Text = "Filter";
            barComboBoxCommand8.Width = 300;
            // 
            // barButtonCommand26
            // 
            barButtonCommand26.Image = ((System.Drawing.Image)(resources.GetObject("filterConfigureFiltersBarButtonCommand.Image")));
            barButtonCommand26.Text = "Create, modify, and delete filters";
            barButtonCommand26.ToolTipText = "Add, modify, and remove filters";
            // 
            // barButtonCommand27
            // 
            barButtonCommand27.Image = ((System.Drawing.Image)(resources.GetObject("filterClearFilterBarButtonCommand.Image")));
            barButtonCommand27.Text = "";
            barButtonCommand27.ToolTipText = "Clear the currently selected filter";
            // 
            // barButtonCommand28
            // 
            barButtonCommand28.Checkable = true;
            barButtonCommand28.Checked = true;
            barButtonCommand28.Image = ((System.Drawing.Image)(resources.GetObject("viewMessagePreviewBarButtonCommand.Image")));
            barButtonCommand28.Text = "Message Preview";
            barButtonCommand28.ToolTipText = "Previews the message within the list";
            // 
            // barButtonCommand31
            // 
            barButtonCommand31.Image = ((System.Drawing.Image)(resources.GetObject("editCopyBarButtonCommand.Image")));
            barButtonCommand31.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, unchecked(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C))});
            barButtonCommand31.Text = "Copy";
            barButtonCommand31.ToolTipText = "Copy the selected entries to the clipboard";
            // 
            // barButtonCommand35
            // 
            barButtonCommand35.Image = ((System.Drawing.Image)(resources.GetObject("editFindBarButtonCommand.Image")));
            barButtonCommand35.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, unchecked(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F))});
            barButtonCommand35.Text = "Find";
            barButtonCommand35.ToolTipText = "Search the view for specific entries";
            // 
            // barButtonCommand36
            // 
            barButtonCommand36.Image = ((System.Drawing.Image)(resources.GetObject("editFindNextBarButtonCommand.Image")));
            barButtonCommand36.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.F3)});
            barButtonCommand36.Text = "Find Next";
            barButtonCommand36.ToolTipText = "Find the next entry that matches the search criteria";
            // 
            // barButtonCommand37
            // 
            barButtonCommand37.Image = ((System.Drawing.Image)(resources.GetObject("pageFirstPageBarButtonCommand.Image")));
            barButtonCommand37.Text = "First Page";
            barButtonCommand37.ToolTipText = "View the first page of entries";
            // 
            // barButtonCommand38
            // 
            barButtonCommand38.Image = ((System.Drawing.Image)(resources.GetObject("pagePreviousPageBarButtonCommand.Image")));
            barButtonCommand38.Text = "Previous Page";
            barButtonCommand38.ToolTipText = "View the previous page of entries";
            // 
            // barButtonCommand42
            // 
            barButtonCommand42.Image = ((System.Drawing.Image)(resources.GetObject("pageNextPageBarButtonCommand.Image")));
            barButtonCommand42.Text = "Next Page";
            barButtonCommand42.ToolTipText = "View the next page of entries";
            // 
            // barButtonCommand43
            // 
            barButtonCommand43.Image = ((System.Drawing.Image)(resources.GetObject("pageLastPageBarButtonCommand.Image")));
            barButtonCommand43.Text = "Last Page";
            barButtonCommand43.ToolTipText = "View the last page of entries";
            // 
            // barLabelCommand8
            // 
            barLabelCommand8.Text = "Entries Per Page";
            // 
            // barComboBoxCommand10
            // 
            barComboBoxCommand10.DropDownWidth = 70;
            barComboBoxCommand10.Items.AddRange(new string[] {
                                            "100",
                                            "1000",
                                            "10000",
                                            "100000",
                                            "200000",
                                            "500000",
                                            "1000000"});
            barComboBoxCommand10.Text = "Entries Per Page";
            barComboBoxCommand10.ToolTipText = "Specifies the number of entries to display on each page";
            barComboBoxCommand10.Width = 70;
            // 
            // barButtonCommand44
            // 
            barButtonCommand44.Image = ((System.Drawing.Image)(resources.GetObject("pageGotoBarButtonCommand.Image")));
            barButtonCommand44.Text = "Goto";
            barButtonCommand44.ToolTipText = "Goto page";
            // 
            // barButtonCommand45
            // 
            barButtonCommand45.Checkable = true;
            barButtonCommand45.Checked = true;
            barButtonCommand45.Image = ((System.Drawing.Image)(resources.GetObject("viewMessageBarButtonCommand.Image")));
            barButtonCommand45.Text = "Message";
            barButtonCommand45.ToolTipText = "Displays the full message in a docking window";
            // 
            // barButtonCommand46
            // 
            barButtonCommand46.Checkable = true;
            barButtonCommand46.Checked = true;
            barButtonCommand46.Image = ((System.Drawing.Image)(resources.GetObject("viewNotesBarButtonCommand.Image")));
            barButtonCommand46.Text = "Notes";
            barButtonCommand46.ToolTipText = "View user notes";
            // 
            // barButtonCommand55
            // 
            barButtonCommand55.Image = ((System.Drawing.Image)(resources.GetObject("flagFollowUpBarButtonCommand.Image")));
            barButtonCommand55.Text = "Follow Up";
            barButtonCommand55.ToolTipText = "Flag the selected entry for follow up";
            // 
            // barButtonCommand57
            // 
            barButtonCommand57.Image = ((System.Drawing.Image)(resources.GetObject("flagFlagCompleteBarButtonCommand.Image")));
            barButtonCommand57.Text = "Flag Complete";
            barButtonCommand57.ToolTipText = "Flag the selected entry as complete";
            // 
            // barButtonCommand59
            // 
            barButtonCommand59.Image = ((System.Drawing.Image)(resources.GetObject("flagClearFlagBarButtonCommand.Image")));
            barButtonCommand59.Text = "Clear Flag";
            barButtonCommand59.ToolTipText = "Clear the flag on the selected entry";
            // 
            // barButtonCommand60
            // 
            barButtonCommand60.Text = "Filter Selected Entries...";
            // 
            // barButtonCommand61
            // 
            barButtonCommand61.Image = ((System.Drawing.Image)(resources.GetObject("fileSaveNotesBarButtonCommand.Image")));
            barButtonCommand61.Text = "Save Notes";
            barButtonCommand61.ToolTipText = "Save user notes";
            // 
            // barButtonCommand67
            // 
            barButtonCommand67.Image = ((System.Drawing.Image)(resources.GetObject("fileExportBarButtonCommand.Image")));
            barButtonCommand67.Text = "Export";
            barButtonCommand67.ToolTipText = "Export the current page";
            // 
            // barButtonCommand72
            // 
            barButtonCommand72.Image = ((System.Drawing.Image)(resources.GetObject("filePrintBarButtonCommand.Image")));
            barButtonCommand72.Text = "Print";
            barButtonCommand72.ToolTipText = "Print the current page";
            // 
            // barButtonCommand76
            // 
            barButtonCommand76.Image = ((System.Drawing.Image)(resources.GetObject("fileEmailBarButtonCommand.Image")));
            barButtonCommand76.Text = "Email...";
            barButtonCommand76.ToolTipText = "Email the current page";
            // 
            // barButtonCommand78
            // 
            barButtonCommand78.Checkable = true;
            barButtonCommand78.Checked = true;
            barButtonCommand78.Image = ((System.Drawing.Image)(resources.GetObject("filterAuditSuccessBarButtonCommand.Image")));
            barButtonCommand78.Text = "Audit Success";
            barButtonCommand78.ToolTipText = "Display audit success entries";
            // 
            // barButtonCommand79
            // 
            barButtonCommand79.Checkable = true;
            barButtonCommand79.Checked = true;
            barButtonCommand79.Image = ((System.Drawing.Image)(resources.GetObject("filterAuditFailureBarButtonCommand.Image")));
            barButtonCommand79.Text = "Audit Failure";
            barButtonCommand79.ToolTipText = "Display audit failure entries";
            // 
            // barButtonCommand80
            // 
            barButtonCommand80.Checkable = true;
            barButtonCommand80.Checked = true;
            barButtonCommand80.Image = ((System.Drawing.Image)(resources.GetObject("viewDataBarButtonCommand.Image")));
            barButtonCommand80.Text = "Data";
            barButtonCommand80.ToolTipText = "Displays Event Log entry data";
            // 
            // barButtonCommand97
            // 
            barButtonCommand97.Image = ((System.Drawing.Image)(resources.GetObject("fileSaveAsViewBarButtonCommand.Image")));
            barButtonCommand97.Text = "Save As View...";
            barButtonCommand97.ToolTipText = "Saves the current merge and filter to a view";
            // 
            // barButtonCommand104
            // 
            barButtonCommand104.Text = "Email Selected Entries...";
            barButtonCommand104.ToolTipText = "Email the selected entries";
            // 
            // barButtonCommand105
            // 
            barButtonCommand105.Text = "Print Selected Entries";
            // 
            // barButtonCommand106
            // 
            barButtonCommand106.Checkable = true;
            barButtonCommand106.Image = ((System.Drawing.Image)(resources.GetObject("viewHideDuplicatesBarButtonCommand.Image")));
            barButtonCommand106.Text = "HideDuplicates";
            barButtonCommand106.ToolTipText = "Hides Event Log entries with the same Source and Event ID ";
            // 
            // barButtonCommand107
            // 
            barButtonCommand107.Image = ((System.Drawing.Image)(resources.GetObject("fileDownloadNowBarButtonCommand.Image")));
            barButtonCommand107.Text = "Download Now";
            barButtonCommand107.ToolTipText = "Download and display the latest entries";
            // 
            // ctrlBarManager
            // 
            this.ctrlBarManager.Commands.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommand[] {
            barButtonCommand23,
            barButtonCommand24,
            barButtonCommand25,
            barLabelCommand7,
            barComboBoxCommand8,
            barButtonCommand26,
            barButtonCommand27,
            barButtonCommand28,
            barButtonCommand31,
            barButtonCommand35,
            barButtonCommand36,
            barButtonCommand37,
            barButtonCommand38,
            barButtonCommand42,
            barButtonCommand43,
            barLabelCommand8,
            barComboBoxCommand10,
            barButtonCommand44,
            barButtonCommand45,
            barButtonCommand46,
            barButtonCommand55,
            barButtonCommand57,
            barButtonCommand59,
            barButtonCommand60,
            barButtonCommand61,
            barButtonCommand67,
            barButtonCommand72,
            barButtonCommand76,
            barButtonCommand78,
            barButtonCommand79,
            barButtonCommand80,
            barButtonCommand97,
            barButtonCommand104,
            barButtonCommand105,
            barButtonCommand106,
            barButtonCommand107});
            this.ctrlBarManager.HostContainerControl = this;
            barButtonLink93.BeginAGroup = true;
            barButtonLink96.BeginAGroup = true;
            barButtonLink110.BeginAGroup = true;
            barButtonLink116.BeginAGroup = true;
            popupMenu3.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            barButtonLink92,
            barButtonLink93,
            barButtonLink94,
            barButtonLink95,
            barButtonLink96,
            barButtonLink110,
            barButtonLink111,
            barButtonLink112,
            barButtonLink113,
            barButtonLink114,
            barButtonLink115,
            barButtonLink116});
            this.ctrlBarManager.PopupMenus.Add(popupMenu3);
            this.ctrlBarManager.CommandClick += new ActiproSoftware.UIStudio.Bar.BarCommandLinkEventHandler(this.ctrlBarManager_CommandClick);
            // 
            // toolbarPage
            // 
            this.toolbarPage.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.toolbarPage.BarManager = this.ctrlBarManager;
            barButtonLink119.DisplayStyle = ActiproSoftware.UIStudio.Bar.BarCommandLinkDisplayStyle.GlyphAndLabel;
            barButtonLink120.DisplayStyle = ActiproSoftware.UIStudio.Bar.BarCommandLinkDisplayStyle.GlyphAndLabel;
            this.toolbarPage.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            barButtonLink117,
            barButtonLink118,
            barButtonLink119,
            barButtonLink120,
            barButtonLink121,
            barButtonLink122,
            barLabelLink8,
            barComboBoxLink10});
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
            this.lblPage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))));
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
            this.twMessage.Image = global::ServerManager.Lib.Properties.Resources.message;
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
            this.twNotes.Image = global::ServerManager.Lib.Properties.Resources.notes;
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
            barButtonLink123});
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
            this.twData.Image = global::ServerManager.Lib.Properties.Resources.data;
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
            barButtonLink131.BeginAGroup = true;
            barButtonLink138.BeginAGroup = true;
            barButtonLink143.BeginAGroup = true;
            barButtonLink148.BeginAGroup = true;
            barButtonLink153.BeginAGroup = true;
            this.toolBar1.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            barButtonLink126,
            barButtonLink127,
            barButtonLink129,
            barButtonLink130,
            barButtonLink131,
            barButtonLink132,
            barButtonLink135,
            barButtonLink138,
            barButtonLink139,
            barButtonLink140,
            barButtonLink141,
            barButtonLink142,
            barButtonLink143,
            barButtonLink144,
            barLabelLink9,
            barComboBoxLink11,
            barButtonLink145,
            barButtonLink148,
            barButtonLink149,
            barButtonLink152,
            barButtonLink153,
            barButtonLink154,
            barButtonLink155,
            barButtonLink156});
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
            // EventLogConsolidationMaxRowsCtrl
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
            this.Image = Properties.Resources.log_view;
            this.Name = KEY;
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
