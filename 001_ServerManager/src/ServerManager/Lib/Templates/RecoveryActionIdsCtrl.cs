/*
 * Edits one set of "fire on recovery" action ids across several FkIdsCfg objects at once, so that
 * a single control can stand for many monitors. Initialize must run before Values is set, because
 * building the list looks each id up in the shared Dats. Values stores the configurations and
 * rebuilds the embedded SelectActionsCtrl's items. AddAction and RemoveAction write one id into
 * every configuration and then raise ValueChanged.
 */
using ServerManager.Lib.Actions;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace ServerManager.Lib.Templates
{
  public class RecoveryActionIdsCtrl : CBCtrl, IActionsCfgImpl
  {
    /// <summary>
    /// The configurations being edited together; every add or remove is applied to each one in this
    /// list.
    /// </summary>
    private List<FkIdsCfg> actionsIdsCfgs;
    private Dats dats;
    private IContainer components;
    private PictureBox pic;
    private Label lbl;
    private SelectActionsCtrl actionIdsCtrl;

    public event EventHandler ValueChanged;

    public RecoveryActionIdsCtrl()
    {
      this.InitializeComponent();
    }

    public void Initialize(Dats dats)
    {
      this.dats = dats;
      // Hands this control to the selector as its IActionsCfgImpl, so the selector works through
      // the AddAction, RemoveAction and GetActionCfgItems members below.
      this.actionIdsCtrl.Initialize(dats, (IActionsCfgImpl) this);
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public List<FkIdsCfg> Values
    {
      set
      {
        if (value == null)
          this.actionsIdsCfgs = new List<FkIdsCfg>();
        else
          this.actionsIdsCfgs = value;
        // Per-item checkboxes are only useful when editing more than one configuration, because
        // only then can an action be held by some and missing from others.
        this.actionIdsCtrl.ShowCheckBoxes = this.actionsIdsCfgs.Count > 1;
        this.PopulateControls();
      }
    }

    [DefaultValue("Fi&re these actions when this monitor recovers:")]
    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public override string Text
    {
      get
      {
        return this.lbl.Text;
      }
      set
      {
        this.lbl.Text = value;
      }
    }

    public void AddAction(object sender, uint id)
    {
      foreach (FkIdsCfg actionsIdsCfg in this.actionsIdsCfgs)
        actionsIdsCfg.AddId(id);
      if (this.ValueChanged == null)
        return;
      this.ValueChanged(this, new EventArgs());
    }

    public void RemoveAction(object sender, uint id)
    {
      foreach (FkIdsCfg actionsIdsCfg in this.actionsIdsCfgs)
        actionsIdsCfg.RemoveId(id);
      if (this.ValueChanged == null)
        return;
      this.ValueChanged(this, new EventArgs());
    }

    public List<ActionCfgItem> GetActionCfgItems(object sender)
    {
      return this.GetActionCfgItems();
    }

    private void PopulateControls()
    {
      this.actionIdsCtrl.Values = this.GetActionCfgItems();
    }

    private List<ActionCfgItem> GetActionCfgItems()
    {
      // Builds the union of ids from all configurations, with duplicates removed; for example
      // {3,5} and {5,8} give 3, 5, 8.
      IEnumerable<uint> ids = Enumerable.Distinct<uint>(Enumerable.SelectMany<FkIdsCfg, uint, uint>(this.actionsIdsCfgs, e => e.Ids, (e, a) => a));
      List<ActionCfgItem> items = new List<ActionCfgItem>();
      foreach (uint id in ids)
      {
        // An id with no matching action in ActionsDat is skipped, so a stale id never shows up in
        // the list.
        ActionCfg actionCfg = this.dats.ActionsDat.GetItem(id);
        if (actionCfg != null)
          items.Add(new ActionCfgItem(actionCfg, this.GetCheckState(actionCfg)));
      }
      // Sorts by action name for display, not by id.
      return Enumerable.ToList<ActionCfgItem>(Enumerable.OrderBy<ActionCfgItem, string>(items, i => i.ActionCfg.Name));
    }

    /// <summary>
    /// Returns Checked when every configuration holds the action, Unchecked when none does, and
    /// Indeterminate when they are mixed; for example, held by two of three configurations gives
    /// Checked, Checked, then Unchecked, which stops the loop at Indeterminate.
    /// </summary>
    private CheckState GetCheckState(ActionCfg actionCfg)
    {
      bool anyWithout = false;
      bool anyWith = false;
      CheckState checkState = CheckState.Unchecked;
      foreach (FkIdsCfg actionsIdsCfg in this.actionsIdsCfgs)
      {
        if (actionsIdsCfg.ContainsId(actionCfg.Id))
        {
          anyWith = true;
          checkState = CheckState.Checked;
        }
        else
        {
          anyWithout = true;
          checkState = CheckState.Unchecked;
        }
        if (anyWith && anyWithout)
        {
          checkState = CheckState.Indeterminate;
          break;
        }
      }
      return checkState;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.pic = new PictureBox();
      this.lbl = new Label();
      this.actionIdsCtrl = new SelectActionsCtrl();
      ((ISupportInitialize) this.pic).BeginInit();
      this.SuspendLayout();
      this.pic.Image = (System.Drawing.Image) Resources.ok_img;
      this.pic.Location = new System.Drawing.Point(0, 0);
      this.pic.Name = "pic";
      this.pic.Size = new System.Drawing.Size(16, 16);
      this.pic.SizeMode = PictureBoxSizeMode.AutoSize;
      this.pic.TabIndex = 30;
      this.pic.TabStop = false;
      this.lbl.AutoSize = true;
      this.lbl.Location = new System.Drawing.Point(24, 3);
      this.lbl.Name = "lbl";
      this.lbl.Size = new System.Drawing.Size(222, 13);
      this.lbl.TabIndex = 1;
      this.lbl.Text = "Fi&re these actions when this monitor recovers:";
      this.actionIdsCtrl.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
      this.actionIdsCtrl.Location = new System.Drawing.Point(0, 24);
      this.actionIdsCtrl.MinimumSize = new System.Drawing.Size(0, 96);
      this.actionIdsCtrl.Name = "actionIdsCtrl";
      this.actionIdsCtrl.Size = new System.Drawing.Size(264, 96);
      this.actionIdsCtrl.TabIndex = 2;
      this.Controls.Add((System.Windows.Forms.Control) this.pic);
      this.Controls.Add((System.Windows.Forms.Control) this.lbl);
      this.Controls.Add((System.Windows.Forms.Control) this.actionIdsCtrl);
      this.Name = nameof (RecoveryActionIdsCtrl);
      this.Size = new System.Drawing.Size(264, 120);
      ((ISupportInitialize) this.pic).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
