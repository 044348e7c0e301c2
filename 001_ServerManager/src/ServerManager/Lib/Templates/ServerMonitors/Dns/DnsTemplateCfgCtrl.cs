/*
 * Edits the DNS test settings for one or several selected templates at once. Setting Values or
 * Value rebuilds typeCfgs, the configs whose BaseCfg is a DnsTemplateCfg, and refills the text
 * boxes with initialized held false so the TextChanged events this causes are ignored. After that,
 * each edit writes the trimmed text into every config in typeCfgs and raises OnValueChanged. The
 * Resolve button asks the chosen DNS server for an A record and copies the result into the IP box,
 * and the Test action runs a DnsMonitor against the selected host. Both refuse to run when more
 * than one DNS template is selected.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Dns;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Schedules;

#endregion

namespace ServerManager.Lib.Templates.ServerMonitors.Dns
{
  public class DnsTemplateCfgCtrl : BaseServerMonitorTemplateCfgCtrl
  {
    #region Variables

    private IContainer components;
    private Label lblTestIP;
    private CBTextBox txtTestIP;
    private Label lblUser;
    private CBTextBox txtTestHost;
    private Label lblHelp1;
    private Label lblHelp2;
    private SelectHostCtrl2 selectHostCtrl;
    private Button btnResolve;

    /// <summary>
    /// Typed view of cfgs that is rebuilt on every Values or Value assignment; edits go to these
    /// objects, which are the BaseCfg instances inside cfgs.
    /// </summary>
    private List<DnsTemplateCfg> typeCfgs = new List<DnsTemplateCfg>();

    #endregion

    #region Constructors

    public DnsTemplateCfgCtrl()
    {
      InitializeComponent();
      selectHostCtrl.AssignClicked += AssignClicked;
      selectHostCtrl.ValueChanged += SelectedHostChanged;
    }

    #endregion

    #region Properties

    public override void Initialize(ServerManager.Lib.Dat.Dats dats)
    {
      base.Initialize(dats);
      selectHostCtrl.Initialize(dats);
    }

    [Browsable( false )]
    [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
    public override List<TemplateCfg> Values
    {
      get
      {
        return cfgs;
      }
      set
      {
        // A null list becomes an empty one, so the query and later cfgs access never see null.
        if( value == null )
        {
          cfgs = new List<TemplateCfg>();
        }
        else
        {
          cfgs = value;
        }

        var typeCfgSearch = from i in cfgs 
                           where i.BaseCfg is DnsTemplateCfg 
                           select i.BaseCfg as DnsTemplateCfg;
        typeCfgs = typeCfgSearch.ToList();

        // initialized stays false while PopulateControls fills the text boxes; otherwise the
        // TextChanged handlers would copy the displayed text back into the configs and report a
        // change.
        initialized = false;
        PopulateControls();
        initialized = true;
      }
    }

    [Browsable( false )]
    [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
    public override TemplateCfg Value
    {
      get
      {
        if( cfgs != null && cfgs.Count > 0 )
        {
          return cfgs[0];
        }

        return null;
      }
      set
      {
        cfgs = new List<TemplateCfg>();
        if( value != null )
        {
          cfgs.Add( value );
        }

        var typeCfgSearch = from i in cfgs 
                           where i.BaseCfg is DnsTemplateCfg
                           select i.BaseCfg as DnsTemplateCfg;
        typeCfgs = typeCfgSearch.ToList();

        initialized = false;
        PopulateControls();
        initialized = true;
      }
    }

    #endregion

    #region Event Handlers

    private void selectHostCtrl_TestClicked( object sender, HostCfg hostCfg )
    {
      try
      {
        if( typeCfgs.Count > 1 )
        {
          throw new Exception( Resources.STR_SELECT_SINGLE_TEMPLATE );
        }

        SetWaitCursor();

        // Only the first config is tested; if the list is empty, this indexing throws and the
        // catch shows the error.
        TemplateCfg templateCfg   = cfgs[0];
        DnsMonitor dnsMonitor     = new DnsMonitor( hostCfg, templateCfg,
          DateTime.Now, null );
        // No observer is passed, so the result is handled only here: an OK state goes to
        // OnTestComplete, and any other state is shown as an alert status.
        MonitorResult dnsResult   = dnsMonitor.Execute( false, false, false );
        if( dnsResult.MonitorState == MonitorStates.OK )
        {
          OnTestComplete( dnsResult, templateCfg, hostCfg );
        }
        else
        {
          Status( Priority.Alert, dnsResult.Message );
        }
      }
      catch( Exception ex )
      {
        CBMessageBox.Show( ex );
      }
      // Placed after the catch so the cursor is restored whether or not the test failed.
      SetDefaultCursor();
    }

    private void txtTestHost_TextChanged( object sender, EventArgs e )
    {
      if( !initialized )
      {
        return;
      }

      try
      {
        // Multi-edit: the same trimmed text goes to every selected DNS config, and each setter
        // marks its config dirty only if the value differs.
        foreach( DnsTemplateCfg typeCfg in typeCfgs )
        {
          typeCfg.TestHost = txtTestHost.Text.Trim();
        }
        OnValueChanged( this, e );
      }
      catch( Exception ex )
      {
        CBMessageBox.Show( ex );
      }
    }

    private void txtTestIP_TextChanged( object sender, EventArgs e )
    {
      if( !initialized )
      {
        return;
      }

      try
      {
        foreach( DnsTemplateCfg typeCfg in typeCfgs )
        {
          typeCfg.TestIP = txtTestIP.Text.Trim();
        }
        OnValueChanged( this, e );
      }
      catch( Exception ex )
      {
        CBMessageBox.Show( ex );
      }
    }

    private void btnResolve_Click( object sender, EventArgs e )
    {
      try
      {
        if( typeCfgs.Count > 1 )
        {
          throw new Exception( "Please select a single template to test." );
        }

        SetWaitCursor();

        HostCfg selectedServer;
        try
        {
          // Any exception from reading the selected host is replaced by a prompt to choose the DNS
          // server.
          selectedServer = selectHostCtrl.Value;
        }
        catch( Exception )
        {
          throw new Exception( "Please type or select the DNS Server to query." );
        }

        // The query is sent to the selected server's Host and asks for an Internet-class A record
        // of the trimmed host name.
        Heijden.DNS.Resolver r = new Heijden.DNS.Resolver();
        r.DnsServer = selectedServer.Host;

        Heijden.DNS.Response response = r.Query( txtTestHost.Text.Trim(), 
          Heijden.DNS.QType.A, Heijden.DNS.QClass.IN );
        if( response == null )
        {
          throw new Exception( "No response" );
        }

        if( response.Answers.Count == 0 )
        {
          throw new Exception( "No answer returned" );
        }

        String answers = null;
        String curAnswer = null;
        foreach( Heijden.DNS.AnswerRR a in response.Answers )
        {
          curAnswer = a.RECORD.ToString();
          if( answers == null )
          {
            answers = curAnswer;
          }
          else
          {
            answers += ", " + curAnswer;
          }
        }

        // Because initialized is true here, setting the text fires txtTestIP_TextChanged, which
        // stores the address in the selected configs.
        txtTestIP.Text = curAnswer;
      }
      catch( Exception ex )
      {
        CBMessageBox.Show( ex );
      }
      SetDefaultCursor();
    }

    #endregion

    #region Private Methods

    private void PopulateControls()
    {
      // Each text box receives one value per selected DNS config, while the host selector gets the
      // full cfgs list.
      CBControl.SetTextBox( typeCfgs.Select( i => i.TestHost ).ToList(), txtTestHost );
      CBControl.SetTextBox( typeCfgs.Select( i => i.TestIP ).ToList(), txtTestIP );

      selectHostCtrl.SetValue( cfgs );
    }

    #endregion

    #region Component Designer generated code

    protected override void Dispose( bool disposing )
    {
      if( disposing && components != null )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    private void InitializeComponent()
    {
      this.lblTestIP      = new Label();
      this.txtTestIP      = new CBTextBox();
      this.lblUser        = new Label();
      this.txtTestHost    = new CBTextBox();
      this.lblHelp1       = new Label();
      this.lblHelp2       = new Label();
      this.selectHostCtrl = new SelectHostCtrl2();
      this.btnResolve     = new Button();
      this.SuspendLayout();
      // 
      // lblTestIP
      // 
      this.lblTestIP.AutoSize = true;
      this.lblTestIP.Location = new Point( 8, 152 );
      this.lblTestIP.Name = "lblTestIP";
      this.lblTestIP.Size = new Size( 60, 13 );
      this.lblTestIP.TabIndex = 8;
      this.lblTestIP.Text = "&IP address:";
      // 
      // txtTestIP
      // 
      this.txtTestIP.Location = new Point( 80, 149 );
      this.txtTestIP.Name = "txtTestIP";
      this.txtTestIP.Size = new Size( 168, 20 );
      this.txtTestIP.TabIndex = 9;
      this.txtTestIP.TextChanged += this.txtTestIP_TextChanged;
      // 
      // lblUser
      // 
      this.lblUser.AutoSize = true;
      this.lblUser.Location = new Point( 8, 91 );
      this.lblUser.Name = "lblUser";
      this.lblUser.Size = new Size( 61, 13 );
      this.lblUser.TabIndex = 4;
      this.lblUser.Text = "&Host name:";
      // 
      // txtTestHost
      // 
      this.txtTestHost.Location = new Point( 80, 88 );
      this.txtTestHost.Name = "txtTestHost";
      this.txtTestHost.Size = new Size( 168, 20 );
      this.txtTestHost.TabIndex = 5;
      this.txtTestHost.TextChanged += this.txtTestHost_TextChanged;
      // 
      // lblHelp1
      // 
      this.lblHelp1.AutoSize = true;
      this.lblHelp1.Location = new Point( 8, 64 );
      this.lblHelp1.Name = "lblHelp1";
      this.lblHelp1.Size = new Size( 288, 13 );
      this.lblHelp1.TabIndex = 3;
      this.lblHelp1.Text = "Specify the DNS record to test (e.g. www.yourdomain.com):";
      // 
      // lblHelp2
      // 
      this.lblHelp2.AutoSize = true;
      this.lblHelp2.Location = new Point( 8, 128 );
      this.lblHelp2.Name = "lblHelp2";
      this.lblHelp2.Size = new Size( 255, 13 );
      this.lblHelp2.TabIndex = 7;
      this.lblHelp2.Text = "Specify the expected IP address for the DNS record:";
      // 
      // selectHostCtrl
      // 
      this.selectHostCtrl.Location = new Point( 8, 8 );
      this.selectHostCtrl.Name = "selectHostCtrl";
      this.selectHostCtrl.Size = new Size( 448, 40 );
      this.selectHostCtrl.TabIndex = 0;
      this.selectHostCtrl.Text = "DNS &server:";
      this.selectHostCtrl.TestClicked += this.selectHostCtrl_TestClicked;
      // 
      // btnResolve
      // 
      this.btnResolve.Location = new Point( 256, 86 );
      this.btnResolve.Name = "btnResolve";
      this.btnResolve.Size = new Size( 80, 24 );
      this.btnResolve.TabIndex = 6;
      this.btnResolve.Text = "&Resolve";
      this.btnResolve.UseVisualStyleBackColor = true;
      this.btnResolve.Click += this.btnResolve_Click;
      // 
      // DnsTemplateCfgCtrl
      // 
      this.AutoScroll = true;
      this.Controls.Add( this.btnResolve );
      this.Controls.Add( this.selectHostCtrl );
      this.Controls.Add( this.lblHelp2 );
      this.Controls.Add( this.lblHelp1 );
      this.Controls.Add( this.lblTestIP );
      this.Controls.Add( this.txtTestIP );
      this.Controls.Add( this.lblUser );
      this.Controls.Add( this.txtTestHost );
      this.Name = "DnsTemplateCfgCtrl";
      this.Size = new Size( 456, 324 );
      this.ResumeLayout( false );
      this.PerformLayout();
    }

    #endregion
  }
}
