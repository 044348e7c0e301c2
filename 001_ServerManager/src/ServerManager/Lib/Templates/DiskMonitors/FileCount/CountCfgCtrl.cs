/*
 * Binds a checkbox and a numeric text box to a list of CountCfg objects, so one control can edit
 * one threshold or several at once. The Values or Value setter stores the list and calls
 * PopulateControls with initialized cleared. The two change handlers then write user edits into
 * every CountCfg in the list and raise ValueChanged. Edits made before either setter has run are
 * shown on screen but not written anywhere.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates.DiskMonitors.FileCount
{
	public partial class CountCfgCtrl : CBCtrl
	{
		public event EventHandler ValueChanged;
		private List<CountCfg> cfgs = new List<CountCfg>();
    /// <summary>
    /// Stays false until a setter has run. It is cleared while PopulateControls fills the controls,
    /// so the change events that filling raises don't write back or raise ValueChanged.
    /// </summary>
    private bool initialized = false;

    public CountCfgCtrl()
    {
      InitializeComponent();
    }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<CountCfg> Values
		{
      get { return cfgs; }
      set 
      {
				// The list itself is stored, so later edits change the caller's CountCfg objects
				// in place.
				if (value == null)
					cfgs = new List<CountCfg>();
				else
					cfgs = value;
					
        initialized = false;
        PopulateControls();
        initialized = true;
      }
    }
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CountCfg Value
		{
			// Returns the first config when several are being edited.
			get { return cfgs == null || cfgs.Count <= 0 ? null : cfgs[0]; }
			set
			{
				// A null value gives an empty list, and edits then update nothing.
				cfgs = new List<CountCfg>();
				if (value != null)
				{
					cfgs.Add(value);
				}
				
				initialized = false;
				PopulateControls();
				initialized = true;
			}
		}

    void chkEnabled_CheckStateChanged(object sender, EventArgs e)
    {
      // Enabling follows the checkbox even during population, because it runs before the
      // initialized check.
      bool enable = chkEnabled.CheckState != CheckState.Unchecked;
      txtMaxThreshold.Enabled = enable;
      lblFiles.Enabled = enable;

      if (!initialized) { return; }

      try 
      {
        switch (chkEnabled.CheckState)
        {
          case CheckState.Checked: foreach (CountCfg cfg in cfgs) { cfg.Enabled = true;   } break;
          // An Indeterminate state matches neither case: no Enabled flag changes, but ValueChanged
          // is still raised.
          case CheckState.Unchecked: foreach (CountCfg cfg in cfgs) { cfg.Enabled = false;  } break;
        }
        if (ValueChanged != null)
				{
					ValueChanged(this, new EventArgs()); 
				}
      }
      catch (Exception x) 
      {
        CBMessageBox.Show(x);
      }
    }
    
    void txtMaxThreshold_TextChanged(object sender, EventArgs e)
    {
      if (!initialized) { return; }
      uint value;
      try 
      {
        // Convert.ToUInt32 throws on empty, non-numeric, negative or too-large text, for example
        // "" or "-5". The edit is then dropped silently and every Count keeps its old value.
        value = Convert.ToUInt32(txtMaxThreshold.Text);
      }
      catch (Exception) { return; }
      
      try 
      {
        foreach (CountCfg cfg in cfgs) { cfg.Count = value; }
				if (ValueChanged != null)
				{
					ValueChanged(this, new EventArgs());
				}
      }
      catch (Exception x) 
      {
        CBMessageBox.Show(x);
      }
    }

		private void PopulateControls()
		{
			CBControl.SetCheckBox(cfgs.Select(i => i.Enabled).ToList<bool>(), chkEnabled);
			CBControl.SetTextBox(cfgs.Select(i => i.Count.ToString()).ToList<string>(), txtMaxThreshold);
		}
  }
}
