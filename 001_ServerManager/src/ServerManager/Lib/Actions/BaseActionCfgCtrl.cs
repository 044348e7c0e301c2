/*
 * Base for the controls that edit one action's configuration: it holds the BaseActionCfg being
 * edited, the Dats passed to Initialize and an optional replacement-tag source, and raises
 * ValueChanged for its owner. Value, PopulateControls and ValidateConfiguration are virtual so
 * derived controls can add their own handling.
 */
#region Directives
using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
#endregion

namespace ServerManager.Lib.Actions
{
 public class BaseActionCfgCtrl : CBCtrl
 {
   #region Private Fields
   private BaseActionCfg baseActionCfg;
   #endregion

   #region Protected Fields
   protected IReplacementTag replacementTag;
   protected Dats dats;
   protected bool initialized;
   #endregion

   #region Custom Events
   public event EventHandler ValueChanged;
   #endregion

   #region Construction
   public BaseActionCfgCtrl()
   {
   }
   #endregion

   #region Public Methods
   public virtual void Initialize(Dats dats)
   {
     this.dats = dats;
   }
   #endregion

   #region Public Properties
   /// <summary>
   /// Browsable(false) and DesignerSerializationVisibility.Hidden keep these runtime-only
   /// properties out of the designer's property grid and generated code.
   /// </summary>
   [Browsable(false)]
   [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
   public virtual BaseActionCfg Value
   {
     get { return baseActionCfg; }
     set { baseActionCfg = value; }
   }

   [Browsable(false)]
   [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
   public IReplacementTag ReplacementTag
   {
     get { return replacementTag; }
     set { replacementTag = value; }
   }
   #endregion

   #region Public Methods
   /// <summary>
   /// Needs Value to be set first. The config resets itself, the controls are refilled through the
   /// PopulateControls override, and ValueChanged is raised only when the reset left the config
   /// dirty.
   /// </summary>
   public void SetDefaultValues()
   {
     try
     {
       baseActionCfg.SetDefaultValues();
       PopulateControls();
       if (baseActionCfg.IsDirty)
       {
         OnValueChanged();
       }
     }
     catch (Exception ex)
     {
       CBMessageBox.Show(ex);
     }
   }
   #endregion

   #region Public Virtual Methods
   public virtual void ValidateConfiguration(ref Control errorCtrl)
   {
   }
   #endregion

   #region Protected Methods
   /// <summary>
   /// Delegates to CBControl.InsertTag with this control as the owner.
   /// </summary>
   protected void InsertTag(TextBox txt, IReplacementTag tags)
   {
     CBControl.InsertTag(this, txt, tags);
   }

   protected virtual void PopulateControls()
   {
   }

   protected void OnValueChanged()
   {
     if (ValueChanged != null)
       ValueChanged(this, new EventArgs());
   }
   #endregion
 }
}
