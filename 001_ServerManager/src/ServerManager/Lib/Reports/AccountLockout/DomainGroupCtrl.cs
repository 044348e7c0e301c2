/*
 * Group panel showing account lockout items in a DomainListCtrl. It passes initialization and
 * settings saving through to the list, and sizes itself to what the list needs.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Reports.AccountLockout
{
  public class DomainGroupCtrl : BaseGroupCtrl
  {
    private IContainer components;
    private DomainListCtrl lst;

    public DomainGroupCtrl ()
    {
      InitializeComponent ();

      Text = "Domain";
    }

    /// <summary>
    /// Order matters: the list restores its saved column state and loads items before the columns
    /// are fitted. The height is read last, so IdealHeight includes the filled list.
    /// </summary>
    public void Initialize (AccountLockoutReportDocumentViewCtrl owner, AccountLockoutReportCfg cfg, List<AccountLockoutReportItem> items)
    {
      base.Initialize (owner, cfg);

      lst.Initialize (cfg, items);
      lst.SetColumnWidths ();
      Height = IdealHeight;
    }

    public override int IdealHeight
    {
      get { return base.IdealHeight + lst.IdealHeight; }
    }

    public override void SaveSettings ()
    {
      lst.SaveSettings ();
    }

    /// <summary>
    /// Returns a fresh list on each call, so adding or removing entries in it does not change the
    /// control's rows.
    /// </summary>
    public List<AccountLockoutReportItem> Items
    {
      get
      {
        var items = new List<AccountLockoutReportItem> ();

        foreach (AccountLockoutReportItem item in lst.Items.ToArray ())
        {
          items.Add (item);
        }

        return items;
      }
    }

    #region Component Designer generated code

    protected override void Dispose (bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose ();
      }
      base.Dispose (disposing);
    }

    private void InitializeComponent ()
    {
      lst = new DomainListCtrl ();
      SuspendLayout ();
      // 
      // lst
      // 
      lst.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      // Placed 20 pixels below the top and anchored on all sides, so it stretches with the 640x480
      // group.
      lst.Location = new Point (0, 20);
      lst.Name = "lst";
      lst.ShowCustomizeSection = false;
      lst.Size = new Size (640, 460);
      lst.TabIndex = 0;
      // 
      // DomainGroupCtrl
      // 
      Controls.Add (lst);
      Size = new Size (640, 480);
      ResumeLayout (false);
    }

    #endregion
  }
}
