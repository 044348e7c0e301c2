/*
 * Shows an options dialog that copies user preferences from UserPreferencesDat into its controls
 * and writes them back. The constructor builds the controls and fills the auto-advance list. The
 * Shown event loads the stored values, and OK assigns each control's value back and persists
 * everything with one UserPreferencesDat.Instance.Save() call. Cancel closes through the button's
 * designer-set DialogResult without saving. The tray-icon checkbox is different: it takes effect
 * through TrayIconHelper as soon as it changes, and a shared flag keeps code-driven changes from
 * triggering it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using ServerManager.Lib ;
using ServerManager.Lib.Forms ;
using ServerManager.Lib.Views ;
using ServerManager.Lib.Dat ;

namespace ServerManager.Forms
{
	public class OptionsForm : CBForm
	{
		/// <summary>
		/// True while code, not the user, is changing chkDisableTrayIcon, so the CheckedChanged
		/// handler returns early. It is also passed by reference to TrayIconHelper.Disable, so that
		/// call can change it.
		/// </summary>
		private bool             ignoreTrayIconCheckedChanged ;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl tabCtrl;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.ImageList img;
		private System.Windows.Forms.TabPage tpUserOptions;
		private System.Windows.Forms.CheckBox chkDisableTrayIcon;
		private System.Windows.Forms.Label lblTrayIconHelp;
		private System.Windows.Forms.Label lblTrayIcon;
		private System.Windows.Forms.CheckBox chkDisplayDashBoard;
		private System.Windows.Forms.Label lblGeneral;
		private System.Windows.Forms.CheckBox chkDisplayServiceOutput;
		private System.Windows.Forms.CheckBox chkProxyWmiCalls;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TabPage tpViewers;
		private System.Windows.Forms.Label lblLogView;
		private System.Windows.Forms.CheckBox chkPromptForFilter;
		private System.Windows.Forms.Label lblPageSize2;
		private System.Windows.Forms.NumericUpDown numPageSize;
		private System.Windows.Forms.Label lblPageSize1;
		private System.Windows.Forms.CheckBox chkColorLogNames;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox cbxAutoAdvanceOption;
		private System.Windows.Forms.Button btnDefaultLogViewer;
		private System.Windows.Forms.ComboBox cbxEvtFontSize;
		private System.Windows.Forms.Label lblEvtFont;
		private System.Windows.Forms.Label lblEvtFont2;
		private System.Windows.Forms.ComboBox cbxEvtFont;
		private System.Windows.Forms.Label lblEvtFont1;
		private System.Windows.Forms.ComboBox cbxSysFontSize;
		private System.Windows.Forms.Label lblSysFont;
		private System.Windows.Forms.Label lblSysFont2;
		private System.Windows.Forms.ComboBox cbxSysFont;
		private System.Windows.Forms.Label lblSysFont1;
		private System.Windows.Forms.ComboBox cbxTxtFontSize;
		private System.Windows.Forms.Label lblTextFont;
		private System.Windows.Forms.Label lblTxtFont2;
		private System.Windows.Forms.ComboBox cbxTxtFont;
		private System.Windows.Forms.Label lblTxtFont1;
		private System.Windows.Forms.CheckBox chkDisplaySyslogViewer;
		private System.Windows.Forms.CheckBox chkDisplayErrorReport;
		private System.Windows.Forms.CheckBox chkDisplaySnmpTrapViewer;
		private System.Windows.Forms.ComboBox cbxSnmpTrapViewerFontSize;
		private System.Windows.Forms.Label lblSnmpTrapViewerFont;
		private System.Windows.Forms.Label lblSnmpTrapViewerFont3;
		private System.Windows.Forms.ComboBox cbxSnmpTrapViewerFont;
		private System.Windows.Forms.Label lblSnmpTrapViewerFont2;
		private System.Windows.Forms.Label lblCalculateSizeOnDiskWarning;
		private System.Windows.Forms.CheckBox chkCalculateSizeOnDisk;
		private System.Windows.Forms.Label lblFileSystemExplorer;

		public OptionsForm()
		{
			InitializeComponent();

			// Items are added in enum order because the combo's SelectedIndex is cast directly to
			// and from AutoAdvanceOptions. Reordering these lines would make every saved choice
			// map to the wrong option.
			cbxAutoAdvanceOption.Items.Add(new AutoAdvaceOptionItem(AutoAdvanceOptions.Ask));
			cbxAutoAdvanceOption.Items.Add(new AutoAdvaceOptionItem(AutoAdvanceOptions.Advance));
			cbxAutoAdvanceOption.Items.Add(new AutoAdvaceOptionItem(AutoAdvanceOptions.DoNotAdvance));
		}

		public OptionsForm(Dats dats, int selectedIndex) : this()
		{
			// With the designer order, index 0 is the User Preferences tab and 1 is Viewers. An
			// index outside the tab range makes the TabControl throw.
			tabCtrl.SelectedIndex = selectedIndex ;
		}

		//--------------------------- Events ----------------------------

		private void OptionsForm_Shown(object sender, System.EventArgs e)
		{
			// Controls are filled on Shown rather than in the constructor. A failure here shows a
			// message box and leaves the dialog open with whatever was already loaded.
			try
			{
				PopulateControls() ;
			}
			catch(Exception exc)
			{
				CBMessageBox.Show(exc) ;
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				Save() ;
				// DialogResult is set only after Save returns, so the dialog closes only when
				// saving succeeded. An exception keeps it open and shows the error.
				DialogResult = DialogResult.OK ;
			}
			catch(Exception exc)
			{
				CBMessageBox.Show(exc) ;
			}
		}

		private void chkDisableTrayIcon_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Skips the handler when PopulateControls or TrayIconHelper itself changes the
				// checkbox.
				if (ignoreTrayIconCheckedChanged) return ;

				SetWaitCursor() ;
				
				TrayIconHelper.Disable(chkDisableTrayIcon, ref ignoreTrayIconCheckedChanged, "cbsmti.exe", this) ;
			}
			catch(Exception exc)
			{
				CBMessageBox.Show(exc) ;
			}

			// This sits outside the try block so the cursor is restored after a failure as well.
			SetDefaultCursor() ;
		}

		private void btnDefaultLogViewer_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Resets only the Viewers tab controls and saves nothing until OK. For example,
				// the page size becomes 1 day, the auto-advance option becomes Ask, and all four
				// fonts take the dialog's own Font name and size.
				chkPromptForFilter.Checked = true ;

				numPageSize.Value = 1 ;

				cbxAutoAdvanceOption.SelectedIndex = (int) AutoAdvanceOptions.Ask ;

				chkColorLogNames.Checked = true ;

				cbxEvtFont.Text = Font.Name ;
				cbxEvtFontSize.Text = Font.Size.ToString() ;

				cbxSysFont.Text = Font.Name ;
				cbxSysFontSize.Text = Font.Size.ToString() ;

				cbxTxtFont.Text = Font.Name ;
				cbxTxtFontSize.Text = Font.Size.ToString() ;

				cbxSnmpTrapViewerFont.Text = Font.Name ;
				cbxSnmpTrapViewerFontSize.Text = Font.Size.ToString() ;
			}
			catch(Exception exc)
			{
				CBMessageBox.Show(exc) ;
			}
		}

		private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			CBHelpNavigator.Show(CBHelpNavigator.HelpTopic.Options) ;
		}

		//------------------------ Implementation -----------------------

		private void PopulateControls()
		{
			chkDisplayDashBoard.Checked      = UserPreferencesDat.DisplayDashBoard ;
			chkDisplayServiceOutput.Checked  = UserPreferencesDat.DisplayServiceOutput ;
			chkDisplaySyslogViewer.Checked   = UserPreferencesDat.DisplaySyslogViewer ;
			chkDisplayErrorReport.Checked    = UserPreferencesDat.DisplayErrorReport ;
			chkDisplaySnmpTrapViewer.Checked = UserPreferencesDat.DisplaySnmpTrapViewer ;

			chkProxyWmiCalls.Checked = UserPreferencesDat.ProxyWmiCalls ;

			// The flag brackets SetCheckBox so setting the stored state does not run the disable
			// logic.
			ignoreTrayIconCheckedChanged = true ;
			TrayIconHelper.SetCheckBox(chkDisableTrayIcon) ;
			ignoreTrayIconCheckedChanged = false ;

			chkPromptForFilter.Checked     = UserPreferencesDat.PromptForFilter ;
			// The stored value must lie in the spinner's 1 to 365 range, or NumericUpDown throws.
			numPageSize.Value              = UserPreferencesDat.DaysPerPage ;
			// The stored enum value must be 0, 1 or 2, matching the three items added in the
			// constructor, or SelectedIndex throws.
			cbxAutoAdvanceOption.SelectedIndex = (int) UserPreferencesDat.AutoAdvanceOption ;
			chkColorLogNames.Checked       = UserPreferencesDat.ColorLogNames ;
			PopulateFontControls() ;

			chkCalculateSizeOnDisk.Checked = UserPreferencesDat.CalculateSizeOnDisk ;
		}

		private void PopulateFontControls()
		{
			foreach (FontFamily fontFamily in FontFamily.Families)
			{
				cbxEvtFont.Items.Add (fontFamily.Name) ;
				cbxSysFont.Items.Add (fontFamily.Name) ;
				cbxTxtFont.Items.Add (fontFamily.Name) ;
				cbxSnmpTrapViewerFont.Items.Add (fontFamily.Name) ;
			}

			// Offers sizes 6 through 24, which is 19 entries. The size combos keep the editable
			// default style, so other typed text is also accepted and only parsed at Save.
			for (int i = 6 ;  i <= 24 ;  i++)
			{
				cbxEvtFontSize.Items.Add (i.ToString()) ;
				cbxSysFontSize.Items.Add (i.ToString()) ;
				cbxTxtFontSize.Items.Add (i.ToString()) ;
				cbxSnmpTrapViewerFontSize.Items.Add (i.ToString()) ;
			}

			// A null stored font means none was saved, so the dialog's own Font is shown instead.
			// The same fallback repeats for each viewer below.
			Font font = UserPreferencesDat.EventLogFont ;

			if (font == null)
			{
				font = Font ;
			}

			cbxEvtFont.Text = font.Name ;
			cbxEvtFontSize.Text = font.Size.ToString() ;

			font = UserPreferencesDat.SyslogFont ;

			if (font == null)
			{
				font = Font ;
			}

			cbxSysFont.Text = font.Name ;
			cbxSysFontSize.Text = font.Size.ToString() ;

			font = UserPreferencesDat.TextLogFont ;

			if (font == null)
			{
				font = Font ;
			}

			cbxTxtFont.Text = font.Name ;
			cbxTxtFontSize.Text = font.Size.ToString() ;

			font = UserPreferencesDat.SnmpTrapFont ;

			if (font == null)
			{
				font = Font ;
			}

			cbxSnmpTrapViewerFont.Text     = font.Name ;
			cbxSnmpTrapViewerFontSize.Text = font.Size.ToString() ;
		}

		private void Save()
		{
			UserPreferencesDat.DisplayDashBoard      = chkDisplayDashBoard.Checked ;
			UserPreferencesDat.DisplayServiceOutput  = chkDisplayServiceOutput.Checked ;
			UserPreferencesDat.DisplaySyslogViewer   = chkDisplaySyslogViewer.Checked ;
			UserPreferencesDat.DisplayErrorReport    = chkDisplayErrorReport.Checked ;
			UserPreferencesDat.DisplaySnmpTrapViewer = chkDisplaySnmpTrapViewer.Checked ;

			UserPreferencesDat.ProxyWmiCalls        = chkProxyWmiCalls.Checked ;

			UserPreferencesDat.SetAutoAdvanceOption((AutoAdvanceOptions) cbxAutoAdvanceOption.SelectedIndex, false) ;

			UserPreferencesDat.ColorLogNames        = chkColorLogNames.Checked ;
			// The spinner is limited to 1 to 365, so the decimal always fits a UInt16.
			UserPreferencesDat.DaysPerPage = Convert.ToUInt16(numPageSize.Value) ;
			UserPreferencesDat.PromptForFilter      = chkPromptForFilter.Checked ;

			// Parses the typed size using the current culture. Text such as "abc" throws
			// FormatException, which stops this method partway. The properties assigned above stay
			// set in memory, but the Instance.Save call at the end is never reached.
			float fontSize = Convert.ToSingle(cbxEvtFontSize.Text) ;
			UserPreferencesDat.EventLogFont = new Font(cbxEvtFont.Text, fontSize) ;

			fontSize = Convert.ToSingle(cbxSysFontSize.Text) ;
			UserPreferencesDat.SyslogFont = new Font(cbxSysFont.Text, fontSize) ;

			fontSize = Convert.ToSingle(cbxTxtFontSize.Text) ;
			UserPreferencesDat.TextLogFont = new Font(cbxTxtFont.Text, fontSize) ;

			fontSize = Convert.ToSingle(cbxSnmpTrapViewerFontSize.Text) ;
			UserPreferencesDat.SnmpTrapFont = new Font(cbxSnmpTrapViewerFont.Text, fontSize) ;

			UserPreferencesDat.CalculateSizeOnDisk = chkCalculateSizeOnDisk.Checked ;

			// Persists all the properties assigned above in one call. It runs last so that a parse
			// failure earlier never writes a partial file.
			UserPreferencesDat.Instance.Save() ;
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Disposes the designer container, which owns the ImageList, before the base form releases
		/// its own controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( components != null ) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));
			this.tabCtrl = new System.Windows.Forms.TabControl();
			this.tpUserOptions = new System.Windows.Forms.TabPage();
			this.chkDisplaySnmpTrapViewer = new System.Windows.Forms.CheckBox();
			this.chkDisplayErrorReport = new System.Windows.Forms.CheckBox();
			this.chkDisplaySyslogViewer = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.chkProxyWmiCalls = new System.Windows.Forms.CheckBox();
			this.chkDisplayServiceOutput = new System.Windows.Forms.CheckBox();
			this.lblGeneral = new System.Windows.Forms.Label();
			this.chkDisplayDashBoard = new System.Windows.Forms.CheckBox();
			this.chkDisableTrayIcon = new System.Windows.Forms.CheckBox();
			this.lblTrayIconHelp = new System.Windows.Forms.Label();
			this.lblTrayIcon = new System.Windows.Forms.Label();
			this.tpViewers = new System.Windows.Forms.TabPage();
			this.lblCalculateSizeOnDiskWarning = new System.Windows.Forms.Label();
			this.chkCalculateSizeOnDisk = new System.Windows.Forms.CheckBox();
			this.lblFileSystemExplorer = new System.Windows.Forms.Label();
			this.cbxSnmpTrapViewerFontSize = new System.Windows.Forms.ComboBox();
			this.lblSnmpTrapViewerFont = new System.Windows.Forms.Label();
			this.lblSnmpTrapViewerFont3 = new System.Windows.Forms.Label();
			this.cbxSnmpTrapViewerFont = new System.Windows.Forms.ComboBox();
			this.lblSnmpTrapViewerFont2 = new System.Windows.Forms.Label();
			this.btnDefaultLogViewer = new System.Windows.Forms.Button();
			this.cbxEvtFontSize = new System.Windows.Forms.ComboBox();
			this.lblEvtFont = new System.Windows.Forms.Label();
			this.lblEvtFont2 = new System.Windows.Forms.Label();
			this.cbxEvtFont = new System.Windows.Forms.ComboBox();
			this.lblEvtFont1 = new System.Windows.Forms.Label();
			this.cbxSysFontSize = new System.Windows.Forms.ComboBox();
			this.lblSysFont = new System.Windows.Forms.Label();
			this.lblSysFont2 = new System.Windows.Forms.Label();
			this.cbxSysFont = new System.Windows.Forms.ComboBox();
			this.lblSysFont1 = new System.Windows.Forms.Label();
			this.cbxTxtFontSize = new System.Windows.Forms.ComboBox();
			this.lblTextFont = new System.Windows.Forms.Label();
			this.lblTxtFont2 = new System.Windows.Forms.Label();
			this.cbxTxtFont = new System.Windows.Forms.ComboBox();
			this.lblTxtFont1 = new System.Windows.Forms.Label();
			this.lblLogView = new System.Windows.Forms.Label();
			this.chkPromptForFilter = new System.Windows.Forms.CheckBox();
			this.lblPageSize2 = new System.Windows.Forms.Label();
			this.numPageSize = new System.Windows.Forms.NumericUpDown();
			this.lblPageSize1 = new System.Windows.Forms.Label();
			this.chkColorLogNames = new System.Windows.Forms.CheckBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.cbxAutoAdvanceOption = new System.Windows.Forms.ComboBox();
			this.img = new System.Windows.Forms.ImageList(this.components);
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.tabCtrl.SuspendLayout();
			this.tpUserOptions.SuspendLayout();
			this.tpViewers.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numPageSize)).BeginInit();
			this.SuspendLayout();
			// 
			// tabCtrl
			// 
			this.tabCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tabCtrl.Controls.Add(this.tpUserOptions);
			this.tabCtrl.Controls.Add(this.tpViewers);
			this.tabCtrl.ImageList = this.img;
			this.tabCtrl.Location = new System.Drawing.Point(4, 4);
			this.tabCtrl.Multiline = true;
			this.tabCtrl.Name = "tabCtrl";
			this.tabCtrl.SelectedIndex = 0;
			this.tabCtrl.Size = new System.Drawing.Size(588, 531);
			this.tabCtrl.TabIndex = 0;
			// 
			// tpUserOptions
			// 
			this.tpUserOptions.Controls.Add(this.chkDisplaySnmpTrapViewer);
			this.tpUserOptions.Controls.Add(this.chkDisplayErrorReport);
			this.tpUserOptions.Controls.Add(this.chkDisplaySyslogViewer);
			this.tpUserOptions.Controls.Add(this.label2);
			this.tpUserOptions.Controls.Add(this.label1);
			this.tpUserOptions.Controls.Add(this.chkProxyWmiCalls);
			this.tpUserOptions.Controls.Add(this.chkDisplayServiceOutput);
			this.tpUserOptions.Controls.Add(this.lblGeneral);
			this.tpUserOptions.Controls.Add(this.chkDisplayDashBoard);
			this.tpUserOptions.Controls.Add(this.chkDisableTrayIcon);
			this.tpUserOptions.Controls.Add(this.lblTrayIconHelp);
			this.tpUserOptions.Controls.Add(this.lblTrayIcon);
			this.tpUserOptions.ImageIndex = 0;
			this.tpUserOptions.Location = new System.Drawing.Point(4, 23);
			this.tpUserOptions.Name = "tpUserOptions";
			this.tpUserOptions.Size = new System.Drawing.Size(580, 504);
			this.tpUserOptions.TabIndex = 4;
			this.tpUserOptions.Text = "User Preferences";
			this.tpUserOptions.UseVisualStyleBackColor = true;
			// 
			// chkDisplaySnmpTrapViewer
			// 
			this.chkDisplaySnmpTrapViewer.AutoSize = true;
			this.chkDisplaySnmpTrapViewer.Location = new System.Drawing.Point(168, 64);
			this.chkDisplaySnmpTrapViewer.Name = "chkDisplaySnmpTrapViewer";
			this.chkDisplaySnmpTrapViewer.Size = new System.Drawing.Size(117, 17);
			this.chkDisplaySnmpTrapViewer.TabIndex = 5;
			this.chkDisplaySnmpTrapViewer.Text = "SNMP Trap Viewer";
			// 
			// chkDisplayErrorReport
			// 
			this.chkDisplayErrorReport.AutoSize = true;
			this.chkDisplayErrorReport.Location = new System.Drawing.Point(168, 40);
			this.chkDisplayErrorReport.Name = "chkDisplayErrorReport";
			this.chkDisplayErrorReport.Size = new System.Drawing.Size(83, 17);
			this.chkDisplayErrorReport.TabIndex = 4;
			this.chkDisplayErrorReport.Text = "Error Report";
			// 
			// chkDisplaySyslogViewer
			// 
			this.chkDisplaySyslogViewer.AutoSize = true;
			this.chkDisplaySyslogViewer.Location = new System.Drawing.Point(48, 88);
			this.chkDisplaySyslogViewer.Name = "chkDisplaySyslogViewer";
			this.chkDisplaySyslogViewer.Size = new System.Drawing.Size(92, 17);
			this.chkDisplaySyslogViewer.TabIndex = 3;
			this.chkDisplaySyslogViewer.Text = "Syslog Viewer";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label2.Location = new System.Drawing.Point(24, 120);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(81, 14);
			this.label2.TabIndex = 6;
			this.label2.Text = "WMI Proxying";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(32, 144);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(520, 56);
			this.label1.TabIndex = 7;
			this.label1.Text = resources.GetString("label1.Text");
			// 
			// chkProxyWmiCalls
			// 
			this.chkProxyWmiCalls.AutoSize = true;
			this.chkProxyWmiCalls.Location = new System.Drawing.Point(48, 200);
			this.chkProxyWmiCalls.Name = "chkProxyWmiCalls";
			this.chkProxyWmiCalls.Size = new System.Drawing.Size(280, 17);
			this.chkProxyWmiCalls.TabIndex = 8;
			this.chkProxyWmiCalls.Text = "Proxy WMI calls through the Server Manager Service.";
			// 
			// chkDisplayServiceOutput
			// 
			this.chkDisplayServiceOutput.AutoSize = true;
			this.chkDisplayServiceOutput.Location = new System.Drawing.Point(48, 64);
			this.chkDisplayServiceOutput.Name = "chkDisplayServiceOutput";
			this.chkDisplayServiceOutput.Size = new System.Drawing.Size(97, 17);
			this.chkDisplayServiceOutput.TabIndex = 2;
			this.chkDisplayServiceOutput.Text = "Service Output";
			// 
			// lblGeneral
			// 
			this.lblGeneral.AutoSize = true;
			this.lblGeneral.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblGeneral.Location = new System.Drawing.Point(24, 16);
			this.lblGeneral.Name = "lblGeneral";
			this.lblGeneral.Size = new System.Drawing.Size(101, 14);
			this.lblGeneral.TabIndex = 0;
			this.lblGeneral.Text = "Startup Windows";
			// 
			// chkDisplayDashBoard
			// 
			this.chkDisplayDashBoard.AutoSize = true;
			this.chkDisplayDashBoard.Location = new System.Drawing.Point(48, 40);
			this.chkDisplayDashBoard.Name = "chkDisplayDashBoard";
			this.chkDisplayDashBoard.Size = new System.Drawing.Size(78, 17);
			this.chkDisplayDashBoard.TabIndex = 1;
			this.chkDisplayDashBoard.Text = "Dashboard";
			// 
			// chkDisableTrayIcon
			// 
			this.chkDisableTrayIcon.AutoSize = true;
			this.chkDisableTrayIcon.Location = new System.Drawing.Point(48, 320);
			this.chkDisableTrayIcon.Name = "chkDisableTrayIcon";
			this.chkDisableTrayIcon.Size = new System.Drawing.Size(122, 17);
			this.chkDisableTrayIcon.TabIndex = 11;
			this.chkDisableTrayIcon.Text = "Disable the &tray icon";
			this.chkDisableTrayIcon.CheckedChanged += new System.EventHandler(this.chkDisableTrayIcon_CheckedChanged);
			// 
			// lblTrayIconHelp
			// 
			this.lblTrayIconHelp.Location = new System.Drawing.Point(32, 256);
			this.lblTrayIconHelp.Name = "lblTrayIconHelp";
			this.lblTrayIconHelp.Size = new System.Drawing.Size(520, 64);
			this.lblTrayIconHelp.TabIndex = 10;
			this.lblTrayIconHelp.Text = resources.GetString("lblTrayIconHelp.Text");
			// 
			// lblTrayIcon
			// 
			this.lblTrayIcon.AutoSize = true;
			this.lblTrayIcon.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTrayIcon.Location = new System.Drawing.Point(24, 232);
			this.lblTrayIcon.Name = "lblTrayIcon";
			this.lblTrayIcon.Size = new System.Drawing.Size(56, 14);
			this.lblTrayIcon.TabIndex = 9;
			this.lblTrayIcon.Text = "Tray Icon";
			// 
			// tpViewers
			// 
			this.tpViewers.Controls.Add(this.lblCalculateSizeOnDiskWarning);
			this.tpViewers.Controls.Add(this.chkCalculateSizeOnDisk);
			this.tpViewers.Controls.Add(this.lblFileSystemExplorer);
			this.tpViewers.Controls.Add(this.cbxSnmpTrapViewerFontSize);
			this.tpViewers.Controls.Add(this.lblSnmpTrapViewerFont);
			this.tpViewers.Controls.Add(this.lblSnmpTrapViewerFont3);
			this.tpViewers.Controls.Add(this.cbxSnmpTrapViewerFont);
			this.tpViewers.Controls.Add(this.lblSnmpTrapViewerFont2);
			this.tpViewers.Controls.Add(this.btnDefaultLogViewer);
			this.tpViewers.Controls.Add(this.cbxEvtFontSize);
			this.tpViewers.Controls.Add(this.lblEvtFont);
			this.tpViewers.Controls.Add(this.lblEvtFont2);
			this.tpViewers.Controls.Add(this.cbxEvtFont);
			this.tpViewers.Controls.Add(this.lblEvtFont1);
			this.tpViewers.Controls.Add(this.cbxSysFontSize);
			this.tpViewers.Controls.Add(this.lblSysFont);
			this.tpViewers.Controls.Add(this.lblSysFont2);
			this.tpViewers.Controls.Add(this.cbxSysFont);
			this.tpViewers.Controls.Add(this.lblSysFont1);
			this.tpViewers.Controls.Add(this.cbxTxtFontSize);
			this.tpViewers.Controls.Add(this.lblTextFont);
			this.tpViewers.Controls.Add(this.lblTxtFont2);
			this.tpViewers.Controls.Add(this.cbxTxtFont);
			this.tpViewers.Controls.Add(this.lblTxtFont1);
			this.tpViewers.Controls.Add(this.lblLogView);
			this.tpViewers.Controls.Add(this.chkPromptForFilter);
			this.tpViewers.Controls.Add(this.lblPageSize2);
			this.tpViewers.Controls.Add(this.numPageSize);
			this.tpViewers.Controls.Add(this.lblPageSize1);
			this.tpViewers.Controls.Add(this.chkColorLogNames);
			this.tpViewers.Controls.Add(this.label5);
			this.tpViewers.Controls.Add(this.label4);
			this.tpViewers.Controls.Add(this.cbxAutoAdvanceOption);
			this.tpViewers.ImageIndex = 1;
			this.tpViewers.Location = new System.Drawing.Point(4, 23);
			this.tpViewers.Name = "tpViewers";
			this.tpViewers.Size = new System.Drawing.Size(580, 504);
			this.tpViewers.TabIndex = 5;
			this.tpViewers.Text = "Viewers";
			this.tpViewers.UseVisualStyleBackColor = true;
			// 
			// lblCalculateSizeOnDiskWarning
			// 
			this.lblCalculateSizeOnDiskWarning.AutoSize = true;
			this.lblCalculateSizeOnDiskWarning.Location = new System.Drawing.Point(72, 448);
			this.lblCalculateSizeOnDiskWarning.Name = "lblCalculateSizeOnDiskWarning";
			this.lblCalculateSizeOnDiskWarning.Size = new System.Drawing.Size(154, 13);
			this.lblCalculateSizeOnDiskWarning.TabIndex = 31;
			this.lblCalculateSizeOnDiskWarning.Text = "* Approximately 10 times slower";
			// 
			// chkCalculateSizeOnDisk
			// 
			this.chkCalculateSizeOnDisk.AutoSize = true;
			this.chkCalculateSizeOnDisk.Location = new System.Drawing.Point(56, 424);
			this.chkCalculateSizeOnDisk.Name = "chkCalculateSizeOnDisk";
			this.chkCalculateSizeOnDisk.Size = new System.Drawing.Size(128, 17);
			this.chkCalculateSizeOnDisk.TabIndex = 30;
			this.chkCalculateSizeOnDisk.Text = "Calculate size on disk";
			// 
			// lblFileSystemExplorer
			// 
			this.lblFileSystemExplorer.AutoSize = true;
			this.lblFileSystemExplorer.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblFileSystemExplorer.Location = new System.Drawing.Point(24, 400);
			this.lblFileSystemExplorer.Name = "lblFileSystemExplorer";
			this.lblFileSystemExplorer.Size = new System.Drawing.Size(120, 14);
			this.lblFileSystemExplorer.TabIndex = 29;
			this.lblFileSystemExplorer.Text = "File System Explorer";
			// 
			// cbxSnmpTrapViewerFontSize
			// 
			this.cbxSnmpTrapViewerFontSize.FormattingEnabled = true;
			this.cbxSnmpTrapViewerFontSize.Location = new System.Drawing.Point(344, 360);
			this.cbxSnmpTrapViewerFontSize.Name = "cbxSnmpTrapViewerFontSize";
			this.cbxSnmpTrapViewerFontSize.Size = new System.Drawing.Size(64, 21);
			this.cbxSnmpTrapViewerFontSize.TabIndex = 28;
			// 
			// lblSnmpTrapViewerFont
			// 
			this.lblSnmpTrapViewerFont.AutoSize = true;
			this.lblSnmpTrapViewerFont.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblSnmpTrapViewerFont.Location = new System.Drawing.Point(24, 336);
			this.lblSnmpTrapViewerFont.Name = "lblSnmpTrapViewerFont";
			this.lblSnmpTrapViewerFont.Size = new System.Drawing.Size(135, 14);
			this.lblSnmpTrapViewerFont.TabIndex = 24;
			this.lblSnmpTrapViewerFont.Text = "SNMP Trap Viewer Font";
			// 
			// lblSnmpTrapViewerFont3
			// 
			this.lblSnmpTrapViewerFont3.AutoSize = true;
			this.lblSnmpTrapViewerFont3.Location = new System.Drawing.Point(304, 363);
			this.lblSnmpTrapViewerFont3.Name = "lblSnmpTrapViewerFont3";
			this.lblSnmpTrapViewerFont3.Size = new System.Drawing.Size(30, 13);
			this.lblSnmpTrapViewerFont3.TabIndex = 27;
			this.lblSnmpTrapViewerFont3.Text = "Size:";
			// 
			// cbxSnmpTrapViewerFont
			// 
			this.cbxSnmpTrapViewerFont.FormattingEnabled = true;
			this.cbxSnmpTrapViewerFont.Location = new System.Drawing.Point(88, 360);
			this.cbxSnmpTrapViewerFont.Name = "cbxSnmpTrapViewerFont";
			this.cbxSnmpTrapViewerFont.Size = new System.Drawing.Size(200, 21);
			this.cbxSnmpTrapViewerFont.TabIndex = 26;
			// 
			// lblSnmpTrapViewerFont2
			// 
			this.lblSnmpTrapViewerFont2.AutoSize = true;
			this.lblSnmpTrapViewerFont2.Location = new System.Drawing.Point(48, 363);
			this.lblSnmpTrapViewerFont2.Name = "lblSnmpTrapViewerFont2";
			this.lblSnmpTrapViewerFont2.Size = new System.Drawing.Size(31, 13);
			this.lblSnmpTrapViewerFont2.TabIndex = 25;
			this.lblSnmpTrapViewerFont2.Text = "Font:";
			// 
			// btnDefaultLogViewer
			// 
			this.btnDefaultLogViewer.Location = new System.Drawing.Point(472, 16);
			this.btnDefaultLogViewer.Name = "btnDefaultLogViewer";
			this.btnDefaultLogViewer.Size = new System.Drawing.Size(88, 24);
			this.btnDefaultLogViewer.TabIndex = 32;
			this.btnDefaultLogViewer.Text = "Default";
			this.btnDefaultLogViewer.UseVisualStyleBackColor = true;
			this.btnDefaultLogViewer.Click += new System.EventHandler(this.btnDefaultLogViewer_Click);
			// 
			// cbxEvtFontSize
			// 
			this.cbxEvtFontSize.FormattingEnabled = true;
			this.cbxEvtFontSize.Location = new System.Drawing.Point(344, 192);
			this.cbxEvtFontSize.Name = "cbxEvtFontSize";
			this.cbxEvtFontSize.Size = new System.Drawing.Size(64, 21);
			this.cbxEvtFontSize.TabIndex = 13;
			// 
			// lblEvtFont
			// 
			this.lblEvtFont.AutoSize = true;
			this.lblEvtFont.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblEvtFont.Location = new System.Drawing.Point(24, 168);
			this.lblEvtFont.Name = "lblEvtFont";
			this.lblEvtFont.Size = new System.Drawing.Size(131, 14);
			this.lblEvtFont.TabIndex = 9;
			this.lblEvtFont.Text = "Event Log Viewer Font";
			// 
			// lblEvtFont2
			// 
			this.lblEvtFont2.AutoSize = true;
			this.lblEvtFont2.Location = new System.Drawing.Point(304, 195);
			this.lblEvtFont2.Name = "lblEvtFont2";
			this.lblEvtFont2.Size = new System.Drawing.Size(30, 13);
			this.lblEvtFont2.TabIndex = 12;
			this.lblEvtFont2.Text = "Size:";
			// 
			// cbxEvtFont
			// 
			this.cbxEvtFont.FormattingEnabled = true;
			this.cbxEvtFont.Location = new System.Drawing.Point(88, 192);
			this.cbxEvtFont.Name = "cbxEvtFont";
			this.cbxEvtFont.Size = new System.Drawing.Size(200, 21);
			this.cbxEvtFont.TabIndex = 11;
			// 
			// lblEvtFont1
			// 
			this.lblEvtFont1.AutoSize = true;
			this.lblEvtFont1.Location = new System.Drawing.Point(48, 195);
			this.lblEvtFont1.Name = "lblEvtFont1";
			this.lblEvtFont1.Size = new System.Drawing.Size(31, 13);
			this.lblEvtFont1.TabIndex = 10;
			this.lblEvtFont1.Text = "Font:";
			// 
			// cbxSysFontSize
			// 
			this.cbxSysFontSize.FormattingEnabled = true;
			this.cbxSysFontSize.Location = new System.Drawing.Point(344, 248);
			this.cbxSysFontSize.Name = "cbxSysFontSize";
			this.cbxSysFontSize.Size = new System.Drawing.Size(64, 21);
			this.cbxSysFontSize.TabIndex = 18;
			// 
			// lblSysFont
			// 
			this.lblSysFont.AutoSize = true;
			this.lblSysFont.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblSysFont.Location = new System.Drawing.Point(24, 224);
			this.lblSysFont.Name = "lblSysFont";
			this.lblSysFont.Size = new System.Drawing.Size(114, 14);
			this.lblSysFont.TabIndex = 14;
			this.lblSysFont.Text = "Syslog Viewer Font";
			// 
			// lblSysFont2
			// 
			this.lblSysFont2.AutoSize = true;
			this.lblSysFont2.Location = new System.Drawing.Point(304, 251);
			this.lblSysFont2.Name = "lblSysFont2";
			this.lblSysFont2.Size = new System.Drawing.Size(30, 13);
			this.lblSysFont2.TabIndex = 17;
			this.lblSysFont2.Text = "Size:";
			// 
			// cbxSysFont
			// 
			this.cbxSysFont.FormattingEnabled = true;
			this.cbxSysFont.Location = new System.Drawing.Point(88, 248);
			this.cbxSysFont.Name = "cbxSysFont";
			this.cbxSysFont.Size = new System.Drawing.Size(200, 21);
			this.cbxSysFont.TabIndex = 16;
			// 
			// lblSysFont1
			// 
			this.lblSysFont1.AutoSize = true;
			this.lblSysFont1.Location = new System.Drawing.Point(48, 251);
			this.lblSysFont1.Name = "lblSysFont1";
			this.lblSysFont1.Size = new System.Drawing.Size(31, 13);
			this.lblSysFont1.TabIndex = 15;
			this.lblSysFont1.Text = "Font:";
			// 
			// cbxTxtFontSize
			// 
			this.cbxTxtFontSize.FormattingEnabled = true;
			this.cbxTxtFontSize.Location = new System.Drawing.Point(344, 304);
			this.cbxTxtFontSize.Name = "cbxTxtFontSize";
			this.cbxTxtFontSize.Size = new System.Drawing.Size(64, 21);
			this.cbxTxtFontSize.TabIndex = 23;
			// 
			// lblTextFont
			// 
			this.lblTextFont.AutoSize = true;
			this.lblTextFont.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTextFont.Location = new System.Drawing.Point(24, 280);
			this.lblTextFont.Name = "lblTextFont";
			this.lblTextFont.Size = new System.Drawing.Size(124, 14);
			this.lblTextFont.TabIndex = 19;
			this.lblTextFont.Text = "Text Log Viewer Font";
			// 
			// lblTxtFont2
			// 
			this.lblTxtFont2.AutoSize = true;
			this.lblTxtFont2.Location = new System.Drawing.Point(304, 307);
			this.lblTxtFont2.Name = "lblTxtFont2";
			this.lblTxtFont2.Size = new System.Drawing.Size(30, 13);
			this.lblTxtFont2.TabIndex = 22;
			this.lblTxtFont2.Text = "Size:";
			// 
			// cbxTxtFont
			// 
			this.cbxTxtFont.FormattingEnabled = true;
			this.cbxTxtFont.Location = new System.Drawing.Point(88, 304);
			this.cbxTxtFont.Name = "cbxTxtFont";
			this.cbxTxtFont.Size = new System.Drawing.Size(200, 21);
			this.cbxTxtFont.TabIndex = 21;
			// 
			// lblTxtFont1
			// 
			this.lblTxtFont1.AutoSize = true;
			this.lblTxtFont1.Location = new System.Drawing.Point(48, 307);
			this.lblTxtFont1.Name = "lblTxtFont1";
			this.lblTxtFont1.Size = new System.Drawing.Size(31, 13);
			this.lblTxtFont1.TabIndex = 20;
			this.lblTxtFont1.Text = "Font:";
			// 
			// lblLogView
			// 
			this.lblLogView.AutoSize = true;
			this.lblLogView.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblLogView.Location = new System.Drawing.Point(24, 16);
			this.lblLogView.Name = "lblLogView";
			this.lblLogView.Size = new System.Drawing.Size(71, 14);
			this.lblLogView.TabIndex = 0;
			this.lblLogView.Text = "Log Viewer";
			// 
			// chkPromptForFilter
			// 
			this.chkPromptForFilter.AutoSize = true;
			this.chkPromptForFilter.Location = new System.Drawing.Point(48, 40);
			this.chkPromptForFilter.Name = "chkPromptForFilter";
			this.chkPromptForFilter.Size = new System.Drawing.Size(265, 17);
			this.chkPromptForFilter.TabIndex = 1;
			this.chkPromptForFilter.Text = "Prompt for filter prior to displaying consolidated logs";
			// 
			// lblPageSize2
			// 
			this.lblPageSize2.AutoSize = true;
			this.lblPageSize2.Location = new System.Drawing.Point(240, 64);
			this.lblPageSize2.Name = "lblPageSize2";
			this.lblPageSize2.Size = new System.Drawing.Size(29, 13);
			this.lblPageSize2.TabIndex = 4;
			this.lblPageSize2.Text = "days";
			// 
			// numPageSize
			// 
			this.numPageSize.Location = new System.Drawing.Point(176, 62);
			this.numPageSize.Maximum = new decimal(new int[] {
            365,
            0,
            0,
            0});
			this.numPageSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numPageSize.Name = "numPageSize";
			this.numPageSize.Size = new System.Drawing.Size(56, 20);
			this.numPageSize.TabIndex = 3;
			this.numPageSize.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// lblPageSize1
			// 
			this.lblPageSize1.AutoSize = true;
			this.lblPageSize1.Location = new System.Drawing.Point(48, 64);
			this.lblPageSize1.Name = "lblPageSize1";
			this.lblPageSize1.Size = new System.Drawing.Size(121, 13);
			this.lblPageSize1.TabIndex = 2;
			this.lblPageSize1.Text = "Display logs in pages of:";
			// 
			// chkColorLogNames
			// 
			this.chkColorLogNames.AutoSize = true;
			this.chkColorLogNames.Location = new System.Drawing.Point(48, 140);
			this.chkColorLogNames.Name = "chkColorLogNames";
			this.chkColorLogNames.Size = new System.Drawing.Size(170, 17);
			this.chkColorLogNames.TabIndex = 8;
			this.chkColorLogNames.Text = "Display log names using colors";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(216, 116);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(178, 13);
			this.label5.TabIndex = 7;
			this.label5.Text = "to the first page that contains entries";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(48, 88);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(301, 13);
			this.label4.TabIndex = 5;
			this.label4.Text = "When displaying logs, if the first page does not contain entries:";
			// 
			// cbxAutoAdvanceOption
			// 
			this.cbxAutoAdvanceOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxAutoAdvanceOption.FormattingEnabled = true;
			this.cbxAutoAdvanceOption.Location = new System.Drawing.Point(64, 112);
			this.cbxAutoAdvanceOption.Name = "cbxAutoAdvanceOption";
			this.cbxAutoAdvanceOption.Size = new System.Drawing.Size(144, 21);
			this.cbxAutoAdvanceOption.TabIndex = 6;
			// 
			// img
			// 
			this.img.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("img.ImageStream")));
			this.img.TransparentColor = System.Drawing.Color.Transparent;
			this.img.Images.SetKeyName(0, "user_preferences.ico");
			this.img.Images.SetKeyName(1, "log.ico");
			this.img.Images.SetKeyName(2, "web_proxy.ico");
			this.img.Images.SetKeyName(3, "font.ico");
			this.img.Images.SetKeyName(4, "wmi.ico");
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(506, 543);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.Location = new System.Drawing.Point(418, 543);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// OptionsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(594, 572);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.tabCtrl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(600, 496);
			this.Name = "OptionsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Options";
			this.Shown += new System.EventHandler(this.OptionsForm_Shown);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
			this.tabCtrl.ResumeLayout(false);
			this.tpUserOptions.ResumeLayout(false);
			this.tpUserOptions.PerformLayout();
			this.tpViewers.ResumeLayout(false);
			this.tpViewers.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numPageSize)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
