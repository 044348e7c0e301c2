/*
 * Lets the user build a set of assigned actions, shown in a list with Add, Properties, Unassign
 * and Clear buttons and a picker for existing actions or action groups. The control keeps no
 * assignment state of its own. Every add or remove is passed to the IActionsCfgImpl given to
 * Initialize, with this control as the first argument, and after adds and edits the list is
 * rebuilt from GetActionCfgItems. Initialize must be called before the buttons or the picker are
 * used, since the handlers rely on dats and actionsCfgImpl. Handler errors are shown in a message
 * box.
 */
#region Directives
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
#endregion

namespace ServerManager.Lib.Actions
{
 public class SelectActionsCtrl : CBCtrl
 {
   #region Private Fields
   /// <summary>
   /// Holds the assignments; this control only forwards changes to it and reads the resulting items
   /// back.
   /// </summary>
   private IActionsCfgImpl actionsCfgImpl;
   private Dats dats;
   private System.ComponentModel.IContainer components;
   private ServerManager.Lib.Forms.CBListBoxCtrl lst;
   private System.Windows.Forms.Button btnAdd;
   private System.Windows.Forms.Button btnProperties;
   private System.Windows.Forms.Button btnUnAssign;
   private System.Windows.Forms.Button btnClear;
   private ToolTip toolTip;
   private SelectActionHdrCtrl selectActionCtrl;
   #endregion

   #region Construction
   public SelectActionsCtrl()
   {
     InitializeComponent();
   }
   #endregion

   #region Public Methods
   public void Initialize(Dats dats, IActionsCfgImpl actionsCfgImpl)
   {
     this.dats = dats;
     selectActionCtrl.Initialize(dats);
     this.actionsCfgImpl = actionsCfgImpl;
   }
   #endregion

   #region Public Properties
   [DefaultValue(true)]
   public bool ShowCheckBoxes
   {
     get { return lst.ShowCheckBoxes; }
     set { lst.ShowCheckBoxes = value; }
   }

   /// <summary>
   /// Loads the list directly without going through actionsCfgImpl; null leaves it empty. Clear is
   /// enabled only when at least one item is shown.
   /// </summary>
   public List<ActionCfgItem> Values
   {
     set
     {
       lst.ClearItems();
       if (value != null)
       {
         lst.AddItems(value, true);
       }
       btnClear.Enabled = (lst.Items.Count > 0);
     }
   }
   #endregion


   #region Event Delegates
   #region btnAdd
   private void btnAdd_Click(object sender, EventArgs e)
   {
     try
     {
       // Unlike ViewProperties, which passes an existing ActionCfg, this passes 0. On OK the
       // resulting action's Id is assigned and the list is reloaded from actionsCfgImpl.
       ActionCfgForm frm1 = new ActionCfgForm(dats, 0);
       if (DialogResult.OK == frm1.ShowDialog(this))
       {
         actionsCfgImpl.AddAction(this, frm1.Value.Id);
         PopulateActions();
       }
     }
     catch (Exception ex)
     {
       CBMessageBox.Show(ex);
     }
   }
   #endregion

   #region btnClear
   private void btnClear_Click(object sender, EventArgs e)
   {
     try
     {
       // ToArray copies the items first, so the loop reads a fixed set while each action is
       // unassigned. The list is then emptied in one step instead of being reloaded.
       foreach (ActionCfgItem item in lst.Items.ToArray())
       {
         actionsCfgImpl.RemoveAction(this, item.ActionCfg.Id);
       }

       lst.ClearItems();
       btnClear.Enabled = false;
     }
     catch (Exception ex)
     {
       CBMessageBox.Show(ex);
     }
   }
   #endregion

   #region btnProperties
   private void btnProperties_Click(object sender, EventArgs e)
   {
     ViewProperties();
   }
   #endregion

   #region btnUnAssign
   private void btnUnAssign_Click(object sender, EventArgs e)
   {
     try
     {
       var selectedItems = lst.SelectedItems;

       List<ActionCfgItem> removeItems = new List<ActionCfgItem>();
       // Each selected row's first item is its ActionCfgItem. The actions are unassigned one by
       // one, and the rows are removed together afterwards without a reload.
       foreach (RowIdentifier r in selectedItems)
       {
         ActionCfgItem item = r.Items[0] as ActionCfgItem;
         actionsCfgImpl.RemoveAction(this, item.ActionCfg.Id);
         removeItems.Add(item);
       }

       lst.RemoveItems(removeItems);
       lst.Focus();
       btnClear.Enabled = (lst.Items.Count > 0);
     }
     catch (Exception ex)
     {
       CBMessageBox.Show(ex);
     }
   }
   #endregion

   #region lst
   private void lst_MouseClickedCell(object sender, ListControl.CellEventArgs eventArgs)
   {
     try
     {
       CheckCellSection checkCell = eventArgs.Cell as CheckCellSection;
       if (checkCell != null)
       {
         // Clicking the check box toggles the assignment: a checked item is unassigned, and any
         // other state, including Indeterminate, assigns it. Invalidate then repaints the new
         // check state.
         ActionCfgItem item = (ActionCfgItem)checkCell.Item;
         ActionCfg c = item.ActionCfg;
         CheckState oldCheckState = item.CheckState;
         switch (oldCheckState)
         {
           case CheckState.Checked:
             actionsCfgImpl.RemoveAction(this, c.Id);
             item.CheckState = CheckState.Unchecked;
             break;
           default:
             actionsCfgImpl.AddAction(this, c.Id);
             item.CheckState = CheckState.Checked;
             break;
         }
         lst.Invalidate();
       }
     }
     catch (Exception ex)
     {
       CBMessageBox.Show(ex);
     }
   }

   private void lst_MouseDoubleClick(object sender, MouseEventArgs e)
   {
     ViewProperties();
   }

   private void lst_RowFocusChanged(object sender, ListControl.RowFocusChangedEventArgs eventArgs)
   {
     // Properties and Unassign are usable only while some row has focus.
     btnProperties.Enabled = btnUnAssign.Enabled =
       eventArgs.NewFocus != null;
   }
   #endregion

   #region selectActionCtrl
   private void selectActionCtrl_ValueChanged(object sender, EventArgs e)
   {
     try
     {
       ActionGroupCfg groupCfg = selectActionCtrl.Value as ActionGroupCfg;
       if (groupCfg != null)
       {
         // A group assigns every action in its assigned action tree; anything else is treated as a
         // single ActionCfg.
         foreach (ActionCfg cfg in groupCfg.GetAssignedActionTree())
         {
           actionsCfgImpl.AddAction(this, cfg.Id);
         }
       }
       else
       {
         ActionCfg actionCfg = selectActionCtrl.Value as ActionCfg;
         actionsCfgImpl.AddAction(this, actionCfg.Id);
       }

       // The picker is reset after each assignment, and the list is reloaded so it shows the new
       // actions.
       selectActionCtrl.Value = null;
       PopulateActions();
     }
     catch (Exception ex)
     {
       CBMessageBox.Show(ex);
     }
   }
   #endregion
   #endregion

   #region Private Methods
   /// <summary>
   /// Rebuilds the list from actionsCfgImpl so it matches the stored assignments, and enables Clear
   /// when the list has items.
   /// </summary>
   private void PopulateActions()
   {
     lst.ClearItems();
     lst.AddItems(actionsCfgImpl.GetActionCfgItems(this), true);
     btnClear.Enabled = (lst.Items.Count > 0);
   }

   private void ViewProperties()
   {
     try
     {
       // Only the first selected row is opened, and only when its first item is an ActionCfgItem.
       if (lst.SelectedItems.Count > 0)
       {
         if (lst.SelectedItems[0].Items.Length > 0)
         {
           ActionCfgItem item = lst.SelectedItems[0].Items[0] as
             ActionCfgItem;
           if (item != null)
           {
             ActionCfgForm frm1 = new
               ActionCfgForm(dats, item.ActionCfg);
             // The list is reloaded only when the form closes with OK; focus returns to the list
             // either way.
             if (DialogResult.OK == frm1.ShowDialog(this))
             {
               PopulateActions();
             }
             lst.Focus();
           }
         }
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
     if (disposing && (components != null))
       components.Dispose();

     base.Dispose(disposing);
   }

   private void InitializeComponent()
   {
     this.components = new System.ComponentModel.Container();
     this.btnAdd = new System.Windows.Forms.Button();
     this.btnProperties = new System.Windows.Forms.Button();
     this.btnUnAssign = new System.Windows.Forms.Button();
     this.btnClear = new System.Windows.Forms.Button();
     this.toolTip = new System.Windows.Forms.ToolTip(this.components);
     this.selectActionCtrl = new ServerManager.Lib.Actions.SelectActionHdrCtrl();
     this.lst = new ServerManager.Lib.Forms.CBListBoxCtrl();
     this.SuspendLayout();
     // 
     // btnAdd
     // 
     this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
     this.btnAdd.Image = global::ServerManager.Lib.Properties.Resources.add_action;
     this.btnAdd.Location = new System.Drawing.Point(208, 0);
     this.btnAdd.Name = "btnAdd";
     this.btnAdd.Size = new System.Drawing.Size(32, 24);
     this.btnAdd.TabIndex = 2;
     this.btnAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
     this.toolTip.SetToolTip(this.btnAdd, "Add a new action");
     this.btnAdd.UseVisualStyleBackColor = true;
     this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
     // 
     // btnProperties
     // 
     this.btnProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
     this.btnProperties.Enabled = false;
     this.btnProperties.Image = global::ServerManager.Lib.Properties.Resources.edit_action;
     this.btnProperties.Location = new System.Drawing.Point(208, 24);
     this.btnProperties.Name = "btnProperties";
     this.btnProperties.Size = new System.Drawing.Size(32, 24);
     this.btnProperties.TabIndex = 3;
     this.btnProperties.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
     this.toolTip.SetToolTip(this.btnProperties, "View and edit the selected action\'s properties");
     this.btnProperties.UseVisualStyleBackColor = true;
     this.btnProperties.Click += new System.EventHandler(this.btnProperties_Click);
     // 
     // btnUnAssign
     // 
     this.btnUnAssign.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
     this.btnUnAssign.Enabled = false;
     this.btnUnAssign.Image = global::ServerManager.Lib.Properties.Resources.unassign_action;
     this.btnUnAssign.Location = new System.Drawing.Point(208, 48);
     this.btnUnAssign.Name = "btnUnAssign";
     this.btnUnAssign.Size = new System.Drawing.Size(32, 24);
     this.btnUnAssign.TabIndex = 4;
     this.btnUnAssign.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
     this.toolTip.SetToolTip(this.btnUnAssign, "Unassign the selected actions");
     this.btnUnAssign.UseVisualStyleBackColor = true;
     this.btnUnAssign.Click += new System.EventHandler(this.btnUnAssign_Click);
     // 
     // btnClear
     // 
     this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
     this.btnClear.Enabled = false;
     this.btnClear.Image = global::ServerManager.Lib.Properties.Resources.clear;
     this.btnClear.Location = new System.Drawing.Point(208, 72);
     this.btnClear.Name = "btnClear";
     this.btnClear.Size = new System.Drawing.Size(32, 24);
     this.btnClear.TabIndex = 5;
     this.btnClear.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
     this.toolTip.SetToolTip(this.btnClear, "Unassign all actions");
     this.btnClear.UseVisualStyleBackColor = true;
     this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
     // 
     // toolTip
     // 
     this.toolTip.UseFading = false;
     // 
     // selectActionCtrl
     // 
     this.selectActionCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                 | System.Windows.Forms.AnchorStyles.Right)));
     this.selectActionCtrl.DisplaySelection = false;
     this.selectActionCtrl.Location = new System.Drawing.Point(0, 0);
     this.selectActionCtrl.Name = "selectActionCtrl";
     this.selectActionCtrl.Size = new System.Drawing.Size(200, 24);
     this.selectActionCtrl.TabIndex = 0;
     this.selectActionCtrl.Text = "Actions";
     this.selectActionCtrl.ValueChanged += new System.EventHandler(this.selectActionCtrl_ValueChanged);
     // 
     // lst
     // 
     this.lst.AllowSorting = false;
     this.lst.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                 | System.Windows.Forms.AnchorStyles.Left)
                 | System.Windows.Forms.AnchorStyles.Right)));
     this.lst.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
     this.lst.Location = new System.Drawing.Point(0, 24);
     this.lst.Name = "lst";
     this.lst.ShowCustomizeSection = false;
     this.lst.ShowHeaderSection = false;
     this.lst.Size = new System.Drawing.Size(200, 176);
     this.lst.TabIndex = 1;
     this.lst.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lst_MouseDoubleClick);
     this.lst.MouseClickedCell += new BinaryComponents.SuperList.ListControl.CellMouseClickedEventArgsHandler(this.lst_MouseClickedCell);
     this.lst.RowFocusChanged += new BinaryComponents.SuperList.ListControl.RowFocusChangedEventArgsHandler(this.lst_RowFocusChanged);
     // 
     // SelectActionsCtrl
     // 
     this.Controls.Add(this.selectActionCtrl);
     this.Controls.Add(this.lst);
     this.Controls.Add(this.btnClear);
     this.Controls.Add(this.btnUnAssign);
     this.Controls.Add(this.btnProperties);
     this.Controls.Add(this.btnAdd);
     this.Name = "SelectActionsCtrl";
     this.Size = new System.Drawing.Size(240, 200);
     this.ResumeLayout(false);

   }

   #endregion
 }
}
