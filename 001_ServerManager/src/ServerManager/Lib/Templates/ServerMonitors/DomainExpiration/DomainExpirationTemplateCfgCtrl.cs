/*
 * Edits the WHOIS server and the alert-day threshold for one or several selected domain-expiration
 * templates. Assigning Values or Value rebuilds typeCfgs from the configs whose BaseCfg is a
 * DomainExpirationTemplateCfg. It then refills the boxes with initialized held false, so those
 * fills are not written back. After that, valid edits are copied into every selected config and
 * reported through OnValueChanged. The Test action opens a monitor observer dialog for the first
 * config and the selected host, and is refused when more than one template of this type is
 * selected.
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
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.DomainExpiration;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Schedules;

#endregion

namespace ServerManager.Lib.Templates.ServerMonitors.DomainExpiration
{
  public class DomainExpirationTemplateCfgCtrl : BaseServerMonitorTemplateCfgCtrl
  {
    #region Variables

    private IContainer components;
    private Label lblDays;
    private CBTextBox txtDays;
    private Label lblWhoIsServer;
    private CBTextBox txtWhoIsServer;
    private Label label1;
    private SelectHostCtrl2 selectHostCtrl;

    /// <summary>
    /// Typed subset of cfgs that edits are written to; it is rebuilt on every Values or Value
    /// assignment.
    /// </summary>
    private List<DomainExpirationTemplateCfg> typeCfgs = new List<DomainExpirationTemplateCfg>();

    #endregion

    #region Constructors

    public DomainExpirationTemplateCfgCtrl()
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
        if( value == null )
        {
          cfgs = new List<TemplateCfg>();
        }
        else
        {
          cfgs = value;
        }

        var typeCfgSearch = from i in cfgs 
                           where i.BaseCfg is DomainExpirationTemplateCfg 
                           select i.BaseCfg as DomainExpirationTemplateCfg;
        typeCfgs = typeCfgSearch.ToList();

        // Suppresses the TextChanged handlers while the boxes are filled, so loading neither
        // dirties the configs nor raises OnValueChanged.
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
                           where i.BaseCfg is DomainExpirationTemplateCfg
                           select i.BaseCfg as DomainExpirationTemplateCfg;
        typeCfgs = typeCfgSearch.ToList();

        initialized = false;
        PopulateControls();
        initialized = true;
      }
    }

    #endregion

    #region Event Handlers

    private void selectHostCtrl_TestClicked(object sender, HostCfg hostCfg)
    {
      try
      {
        if( typeCfgs.Count > 1 )
        {
          throw new Exception( Resources.STR_SELECT_SINGLE_TEMPLATE );
        }

        // The dialog runs the test for the first config against the chosen host; only an OK dialog
        // result reports completion through OnTestComplete.
        UIMonitorObserverForm f = new UIMonitorObserverForm( 
                                    new HostTemplateContainer( hostCfg, cfgs[0] ) );

        if( DialogResult.OK == f.ShowDialog( this ) )
        {
          OnTestComplete( cfgs[0], hostCfg );
        }
      }
      catch( Exception ex )
      {
        CBMessageBox.Show( ex );
      }
      SetDefaultCursor();
    }

    private void txtWhoIsServer_TextChanged( object sender, EventArgs e )
    {
      if( !initialized )
      {
        return;
      }

      try
      {
        foreach( DomainExpirationTemplateCfg typeCfg in typeCfgs )
        {
          // The trimmed server name is stored in every selected config, so a multi-selection edit
          // changes all of them together.
          typeCfg.WhoIsServer = txtWhoIsServer.Text.Trim();
        }
        OnValueChanged( this, e );
      }
      catch( Exception ex )
      {
        CBMessageBox.Show( ex );
      }
    }
    private void txtDays_TextChanged( object sender, EventArgs e )
    {
      if( !initialized )
      {
        return;
      }

      try
      {
        ushort bytes;
        // Only text that parses as a whole number from 0 to 65535 is applied: "45" sets every
        // selected config to 45, while "-1", "70000" or an empty box change nothing and raise no
        // ValueChanged.
        if( UInt16.TryParse( txtDays.Text, out bytes ) )
        {
          foreach( DomainExpirationTemplateCfg typeCfg in typeCfgs )
          {
            typeCfg.Days = bytes;
          }
          OnValueChanged( this, e );
        }
      }
      catch( Exception ex )
      {
        CBMessageBox.Show( ex );
      }
    }

    #endregion

    #region Private Methods

    private void PopulateControls()
    {
      CBControl.SetTextBox( typeCfgs.Select( i => i.WhoIsServer ).ToList(), txtWhoIsServer );
      CBControl.SetTextBox( typeCfgs.Select( i => i.Days.ToString() ).ToList(), txtDays );

      // The host selector gets the whole cfgs list, not only the domain-expiration subset.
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
      this.lblDays        = new Label();
      this.txtDays        = new CBTextBox();
      this.lblWhoIsServer = new Label();
      this.txtWhoIsServer = new CBTextBox();
      this.label1         = new Label();
      this.selectHostCtrl = new SelectHostCtrl2();
      this.SuspendLayout();
      // 
      // lblDays
      // 
      this.lblDays.AutoSize = true;
      this.lblDays.Location = new Point( 8, 91 );
      this.lblDays.Name = "lblDays";
      this.lblDays.Size = new Size( 227, 13 );
      this.lblDays.TabIndex = 3;
      this.lblDays.Text = "Fire an alert when the domain will expire within:";
      // 
      // txtDays
      // 
      this.txtDays.Location = new Point( 240, 88 );
      this.txtDays.Name = "txtDays";
      this.txtDays.Size = new Size( 48, 20 );
      this.txtDays.TabIndex = 4;
      this.txtDays.TextChanged += this.txtDays_TextChanged;
      // 
      // lblWhoIsServer
      // 
      this.lblWhoIsServer.AutoSize = true;
      this.lblWhoIsServer.Location = new Point( 8, 67 );
      this.lblWhoIsServer.Name = "lblWhoIsServer";
      this.lblWhoIsServer.Size = new Size( 79, 13 );
      this.lblWhoIsServer.TabIndex = 1;
      this.lblWhoIsServer.Text = "&WHOIS server:";
      // 
      // txtWhoIsServer
      // 
      this.txtWhoIsServer.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.txtWhoIsServer.Location = new Point( 112, 64 );
      this.txtWhoIsServer.Name = "txtWhoIsServer";
      this.txtWhoIsServer.Size = new Size( 256, 20 );
      this.txtWhoIsServer.TabIndex = 2;
      this.txtWhoIsServer.TextChanged += this.txtWhoIsServer_TextChanged;
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new Point( 296, 91 );
      this.label1.Name = "label1";
      this.label1.Size = new Size( 29, 13 );
      this.label1.TabIndex = 5;
      this.label1.Text = "days";
      // 
      // selectHostCtrl
      // 
      this.selectHostCtrl.Location = new Point( 8, 8 );
      this.selectHostCtrl.Name = "selectHostCtrl";
      this.selectHostCtrl.Size = new Size( 448, 40 );
      this.selectHostCtrl.TabIndex = 0;
      this.selectHostCtrl.Text = "&Domain (e.g. www.yourdomain.com):";
      this.selectHostCtrl.TestClicked += this.selectHostCtrl_TestClicked;
      // 
      // DomainExpirationTemplateCfgCtrl
      // 
      this.AutoScroll = true;
      this.Controls.Add( this.selectHostCtrl );
      this.Controls.Add( this.label1 );
      this.Controls.Add( this.txtWhoIsServer );
      this.Controls.Add( this.lblWhoIsServer );
      this.Controls.Add( this.txtDays );
      this.Controls.Add( this.lblDays );
      this.Name = "DomainExpirationTemplateCfgCtrl";
      this.Size = new Size( 500, 240 );
      this.ResumeLayout( false );
      this.PerformLayout();
    }

    #endregion
  }
}
