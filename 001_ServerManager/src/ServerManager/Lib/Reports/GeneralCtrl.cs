/*
 * A user control that edits the shared general settings of one or more ReportCfg objects at once:
 * name, description, enable state, schedule, history retention and auto-open. Initialize must be
 * called with the data sets before Values is assigned, because populating the schedule uses both
 * scheduleCtrl and dats.SchedulesDat. Assigning Values fills the controls while initialized is
 * false, so the change handlers ignore those programmatic edits. After that, each handler copies
 * the edited value into every cfg in the list and raises ValueChanged. Exceptions are shown with
 * CBMessageBox and are not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Reports
{
  public partial class GeneralCtrl : CBCtrl
  {
    /// <summary>
    /// Kept false while PopulateControls runs, so handlers fired by filling the controls neither
    /// write to the cfgs nor raise ValueChanged.
    /// </summary>
    bool initialized = false;
    ServerManager.Lib.Dat.Dats dats = null;
    /// <summary>
    /// The configurations being edited together; one control edit is applied to each of them.
    /// </summary>
    List<ReportCfg> cfgs = null;

    public GeneralCtrl()
    {
      InitializeComponent();
    }

    public event EventHandler ValueChanged;

    /// <summary>
    /// Must run before Values is set, since PopulateControls reads dats.SchedulesDat and
    /// scheduleCtrl needs its own data.
    /// </summary>
    public void Initialize( ServerManager.Lib.Dat.Dats dats )
    {
      this.dats = dats;
      scheduleCtrl.Initialize( dats );
    }

    [System.ComponentModel.Browsable( false )]
    [System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
    public List<ReportCfg> Values
    {
      // Assigning null stores null and returns, leaving the controls showing whatever they held
      // before.
      set
      {
        cfgs = value;
        
        if ( cfgs == null )
          return;

        // The guard is lowered before populating and raised only afterwards, so the edits made by
        // PopulateControls are not reported as user changes.
        initialized = false;
        PopulateControls();
        initialized = true;
      }
    }

    /// <summary>
    /// The schedule panel is enabled for Checked and for Indeterminate (mixed) states. This runs
    /// even during population; only the ValueChanged notification is skipped.
    /// </summary>
    private void enableDisableCfgCtrl_ValueChanged( object sender, EventArgs e )
    {
      // Always enable / disable the schedule panel
      pnlSchedule.Enabled = enableDisableCfgCtrl.EnabledCheckState != System.Windows.Forms.CheckState.Unchecked;

      // When the form is being setup, don't call the form events.
      if ( !initialized )
        return;

      try
      {
        if ( ValueChanged != null )
          ValueChanged( this, e );
      }
      catch ( Exception ex )
      {
        CBMessageBox.Show( ex );
      }
    }

    private void txtName_TextChanged( object sender, EventArgs e )
    {
      // When the form is being setup, don't call the form events.
      if ( !initialized )
        return;

      try
      {
        foreach ( ReportCfg cfg in cfgs )
          cfg.Name = txtName.Text;

        if ( ValueChanged != null )
          ValueChanged( this, e );
      }
      catch ( Exception ex )
      {
        CBMessageBox.Show( ex );
      }
    }

    private void txtDescription_TextChanged( object sender, EventArgs e )
    {
      // When the form is being setup, don't call the form events.
      if ( !initialized )
        return;

      try
      {
        foreach ( ReportCfg cfg in cfgs )
          cfg.Description = txtDescription.Text;

        if ( ValueChanged != null )
          ValueChanged( this, e );
      }
      catch ( Exception ex )
      {
        CBMessageBox.Show( ex );
      }
    }

    private void scheduleCtrl_ValueChanged( object sender, EventArgs e )
    {
      // When the form is being setup, don't call the form events.
      if ( !initialized )
        return;

      try
      {
        foreach ( ReportCfg cfg in cfgs )
        {
          // A cleared schedule selection is stored as id 0.
          if ( scheduleCtrl.Value != null )
            cfg.ScheduleId = scheduleCtrl.Value.Id;
          else
            cfg.ScheduleId = 0;
        }
        
        if ( ValueChanged != null )
          ValueChanged( this, e );
      }
      catch ( Exception ex )
      {
        CBMessageBox.Show( ex );
      }
    }

    private void chkHistory_CheckStateChanged( object sender, EventArgs e )
    {
      // When the form is being setup, don't call the form events.
      if ( !initialized )
        return;

      try
      {
        foreach ( ReportCfg cfg in cfgs )
        {
          // Indeterminate matches neither case, so each cfg keeps its own RetainHistory value,
          // although ValueChanged is still raised.
          switch ( chkHistory.CheckState )
          {
            case System.Windows.Forms.CheckState.Unchecked:
              cfg.RetainHistory = false;
              break;
            case System.Windows.Forms.CheckState.Checked:
              cfg.RetainHistory = true;
              break;
          }
        }

        if ( ValueChanged != null )
          ValueChanged( this, e );
      }
      catch ( Exception ex )
      {
        CBMessageBox.Show( ex );
      }
    }
    
    private void txtHistoryDays_TextChanged( object sender, EventArgs e )
    {
      // When the form is being setup, don't call the form events.
      if ( !initialized )
        return;

      try
      {
        ushort days;
        // Text that does not parse as a ushort, such as "", "-1" or "70000", is ignored without an
        // event. The text "0" parses but is then rejected with an error message.
        if ( ushort.TryParse( txtHistoryDays.Text, out days ) )
        {
          if ( days < 1 )
            throw new Exception( Properties.Resources.STR_USHORT_1_FF_ERROR );

          foreach ( ReportCfg cfg in cfgs )
            cfg.RetainHistoryDays = days;

          if ( ValueChanged != null )
            ValueChanged( this, e );
        }
      }
      catch ( Exception ex )
      {
        CBMessageBox.Show( ex );
      }
    }

    private void chkAutoOpen_CheckStateChanged( object sender, EventArgs e )
    {
      // When the form is being setup, don't call the form events.
      if ( !initialized )
        return;

      try
      {
        foreach ( ReportCfg cfg in cfgs )
        {
          // As with history, Indeterminate leaves each cfg's AutoOpen as it was.
          switch ( chkAutoOpen.CheckState )
          {
            case System.Windows.Forms.CheckState.Unchecked:
              cfg.AutoOpen = false;
              break;
            case System.Windows.Forms.CheckState.Checked:
              cfg.AutoOpen = true;
              break;
          }
        }

        if ( ValueChanged != null )
          ValueChanged( this, e );
      }
      catch ( Exception ex )
      {
        CBMessageBox.Show( ex );
      }
    }

    private void PopulateControls()
    {
      // The type label shows the definition name of the first cfg only.
      if ( cfgs.Count > 0 )
        lblType.Text = "Report Type: " + cfgs[ 0 ].BaseCfg.Definition.Name;
      else
        lblType.Text = "Report Type: ";

      CBControl.SetTextBox( cfgs.Select( i => i.Name ).ToList(), txtName );
      CBControl.SetTextBox( cfgs.Select( i => i.Description ).ToList(), txtDescription );

      IEnumerable<ServerManager.Lib.Cfgs.EnableDisableCfg> enableDisableCfgs = cfgs.Select( i => i.EnableDisableCfg );
      enableDisableCfgCtrl.Values = enableDisableCfgs.ToList();
      // The panel state is set directly from the values just loaded.
      pnlSchedule.Enabled = enableDisableCfgCtrl.EnabledCheckState != System.Windows.Forms.CheckState.Unchecked;

      // The schedule control is set only when all cfgs share a single id. For ids {3,3}, Distinct
      // gives {3}, so GetItem(3) is selected. For ids {3,5}, or for an empty list, scheduleCtrl
      // keeps its previous value.
      IEnumerable<uint> scheduleIds = cfgs.Select( i => i.ScheduleId ).Distinct();
      if ( scheduleIds.Count() == 1 )
        scheduleCtrl.Value = dats.SchedulesDat.GetItem( scheduleIds.First() );
      
      CBControl.SetCheckBox( cfgs.Select( i => i.RetainHistory ).ToList(), chkHistory);
      CBControl.SetTextBox( cfgs.Select( i => i.RetainHistoryDays.ToString() ).ToList(), txtHistoryDays );
      CBControl.SetCheckBox( cfgs.Select( i => i.AutoOpen ).ToList(), chkAutoOpen );
      
      // Focus moves to the control only when exactly one new cfg is being edited.
      if ( cfgs != null && cfgs.Count == 1 && cfgs[ 0 ].IsNew )
        this.Focus();
    }
  }
}
