/*
 * Edits the alert-clearing rules shared by a list of ActionRulesCfg objects through two check
 * boxes, a number box and a unit drop-down. The Value setter loads the controls from the list
 * while initialized is false, so the change events that loading fires do not write back. Each
 * handler then applies the user's edit to every config in the list and raises ValueChanged.
 * Handler errors are shown in a message box instead of being thrown.
 */
#region Directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using ServerManager.Lib;
using ServerManager.Lib.Forms;
#endregion

namespace ServerManager.Lib.Actions
{
 public class ActionRulesCfgCtrl : CBCtrl
 {
   #region Private Fields
   /// <summary>
   /// The configs edited together; every handler writes to all of them at once.
   /// </summary>
   private List<ActionRulesCfg> cfgs;
   /// <summary>
   /// False while Value is loading the controls, which tells the handlers to ignore the events
   /// caused by that loading.
   /// </summary>
   private bool initialized;
   private System.ComponentModel.IContainer components;
   private CBTextBox txt;
   private System.Windows.Forms.ComboBox cbx;
   private System.Windows.Forms.CheckBox chkAutoClear;
   private System.Windows.Forms.CheckBox chkSuppressActions;
   #endregion

   #region Custom Events
   public event EventHandler ValueChanged;
   #endregion

   public ActionRulesCfgCtrl()
   {
     InitializeComponent();

     // Enum.GetNames lists the names in order of their underlying values, and
     // cbx_SelectedIndexChanged casts the selected position back to the enum, so position n
     // becomes unit value n.
     cbx.Items.AddRange(Enum.GetNames(typeof(ClearFrequencyUnits)));
   }

   public List<ActionRulesCfg> Value
   {
     set
     {
       // Cleared first so the CBControl.Set calls below do not echo into the handlers and write
       // back to the configs.
       initialized = false;

       cfgs = value;
       if (cfgs != null)
       {
         CBControl.SetCheckBox(cfgs.Select(i => i.SuppressActions).ToList(),
           chkSuppressActions);
         CBControl.SetCheckBox(cfgs.Select(i => i.AutoClear).ToList(),
           chkAutoClear);
         CBControl.SetTextBox(cfgs.Select(i => i.Frequency.ToString()).ToList(),
           txt);
         CBControl.SetComboBox(cfgs.Select(i => i.Units.ToString()).ToList(),
           cbx);
       }

       initialized = true;
     }
   }

   #region Event Handling
   private void chkSuppressActions_CheckStateChanged(object sender,
     EventArgs e)
   {
     if (!initialized)
       return;

     try
     {
       // Only Checked and Unchecked are applied; an Indeterminate state leaves each config's own
       // setting as it was.
       switch (chkSuppressActions.CheckState)
       {
         case CheckState.Unchecked:
           foreach (ActionRulesCfg f in cfgs)
             f.SuppressActions = false;
           break;
         case CheckState.Checked:
           foreach (ActionRulesCfg f in cfgs)
             f.SuppressActions = true;
           break;
       }

       if (ValueChanged != null)
         ValueChanged(this, e);
     }
     catch (Exception ex)
     {
       CBMessageBox.Show(ex);
     }
   }

   private void chkAutoClear_CheckStateChanged(object sender,
     EventArgs e)
   {
     // Set before the initialized check so the frequency fields follow the check box even while
     // Value is loading; they are enabled for both Checked and Indeterminate.
     txt.Enabled = (CheckState.Unchecked != chkAutoClear.CheckState);
     cbx.Enabled = (CheckState.Unchecked != chkAutoClear.CheckState);

     if (!initialized)
       return;

     try
     {
       switch (chkAutoClear.CheckState)
       {
         case CheckState.Unchecked:
           foreach (ActionRulesCfg f in cfgs)
             f.AutoClear = false;
           break;
         case CheckState.Checked:
           foreach (ActionRulesCfg f in cfgs)
             f.AutoClear = true;
           break;
       }

       if (ValueChanged != null)
         ValueChanged(this, e);
     }
     catch (Exception ex)
     {
       CBMessageBox.Show(ex);
     }
   }

   private void txt_TextChanged(object sender, EventArgs e)
   {
     if (!initialized)
       return;

     ushort frequency;
     try
     {
       // Text that is empty, not a number, negative or above 65535 (for example "70000") makes
       // Convert throw; the edit is then ignored and the configs keep their old frequency.
       frequency = Convert.ToUInt16(txt.Text);
     }
     catch (Exception)
     {
       return;
     }

     try
     {
       foreach (ActionRulesCfg f in cfgs)
         f.Frequency = frequency;

       if (ValueChanged != null)
         ValueChanged(this, e);
     }
     catch (Exception ex)
     {
       CBMessageBox.Show(ex);
     }
   }

   private void cbx_SelectedIndexChanged(object sender, EventArgs e)
   {
     if (!initialized)
       return;

     try
     {
       // A SelectedIndex of -1 means nothing is selected, so no unit is written and no event is
       // raised.
       if (cbx.SelectedIndex > -1)
       {
         foreach (ActionRulesCfg f in cfgs)
           f.Units = (ClearFrequencyUnits)(byte)cbx.SelectedIndex;

         if (ValueChanged != null)
           ValueChanged(this, e);
       }
     }
     catch (Exception ex)
     {
       CBMessageBox.Show(ex);
     }
   }
   #endregion

   #region Windows Form Designer generated code

   /// <summary> 
   /// Clean up any resources being used.
   /// </summary>
   protected override void Dispose(bool disposing)
   {
     if (disposing && components != null)
     {
       components.Dispose();
     }
     base.Dispose(disposing);
   }

   private void InitializeComponent()
   {
     this.cbx = new System.Windows.Forms.ComboBox();
     this.chkAutoClear = new System.Windows.Forms.CheckBox();
     this.chkSuppressActions = new System.Windows.Forms.CheckBox();
     this.txt = new CBTextBox();
     this.SuspendLayout();
     // 
     // cbx
     // 
     this.cbx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
     this.cbx.Enabled = false;
     this.cbx.FormattingEnabled = true;
     this.cbx.Location = new System.Drawing.Point(184, 22);
     this.cbx.Name = "cbx";
     this.cbx.Size = new System.Drawing.Size(72, 21);
     this.cbx.TabIndex = 3;
     this.cbx.SelectedIndexChanged += new System.EventHandler(this.cbx_SelectedIndexChanged);
     // 
     // chkAutoClear
     // 
     this.chkAutoClear.AutoSize = true;
     this.chkAutoClear.Location = new System.Drawing.Point(0, 24);
     this.chkAutoClear.Name = "chkAutoClear";
     this.chkAutoClear.Size = new System.Drawing.Size(123, 17);
     this.chkAutoClear.TabIndex = 1;
     this.chkAutoClear.Text = "&Clear alert state after";
     this.chkAutoClear.UseVisualStyleBackColor = true;
     this.chkAutoClear.CheckStateChanged += new System.EventHandler(this.chkAutoClear_CheckStateChanged);
     // 
     // chkSuppressActions
     // 
     this.chkSuppressActions.AutoSize = true;
     this.chkSuppressActions.Location = new System.Drawing.Point(0, 0);
     this.chkSuppressActions.Name = "chkSuppressActions";
     this.chkSuppressActions.Size = new System.Drawing.Size(267, 17);
     this.chkSuppressActions.TabIndex = 0;
     this.chkSuppressActions.Text = "&Suppress actions when the alert state is already set";
     this.chkSuppressActions.UseVisualStyleBackColor = false;
     this.chkSuppressActions.CheckStateChanged += new System.EventHandler(this.chkSuppressActions_CheckStateChanged);
     // 
     // txt
     // 
     this.txt.Enabled = false;
     this.txt.Location = new System.Drawing.Point(128, 22);
     this.txt.Name = "txt";
     this.txt.Size = new System.Drawing.Size(48, 20);
     this.txt.TabIndex = 2;
     this.txt.TextChanged += new System.EventHandler(this.txt_TextChanged);
     // 
     // ActionRulesCfgCtrl
     // 
     this.Controls.Add(this.chkAutoClear);
     this.Controls.Add(this.cbx);
     this.Controls.Add(this.txt);
     this.Controls.Add(this.chkSuppressActions);
     this.Name = "ActionRulesCfgCtrl";
     this.Size = new System.Drawing.Size(272, 44);
     this.ResumeLayout(false);
     this.PerformLayout();

   }

   #endregion
 }
}
