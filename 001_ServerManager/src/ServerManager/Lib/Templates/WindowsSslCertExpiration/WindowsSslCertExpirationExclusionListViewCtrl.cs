/*
 * Shows the certificates excluded by one or more SSL expiration template configurations as a
 * checkable list and edits those exclusions in place. SetValues stores the configuration list,
 * merges their exclusions into one row per thumbprint and sets each row's check box from how many
 * configurations exclude it. Checking, removing or clearing rows then adds or removes the
 * certificate on every stored configuration and raises ValueChanged. Right-clicks pass the
 * selected certificates to RightMouseButtonClicked, a double-click opens the first selected
 * certificate, and focus toggles the main form's delete shortcut.
 */
using System;
using BinaryComponents.SuperList;
using ServerManager.Lib.Forms;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using System.Drawing;

namespace ServerManager.Lib.Templates.WindowsSslCertExpiration
{
  public class WindowsSslCertExpirationExclusionListViewCtrl : ListControl
  {
    #region Delegates

    /// <summary>
    /// Receives the certificates of every selected row at the moment the right mouse button is
    /// released.
    /// </summary>
    public delegate void RightMouseButtonClickedDelegate(List<X509Certificate2> certs);
    #endregion

    #region Events
    public event RightMouseButtonClickedDelegate RightMouseButtonClicked;
    public event EventHandler ValueChanged;
    #endregion

    #region Private Member Variables
    private Column issuedToClm;
    private Column issuedByClm;
    private Column extDateClm;
    private Column nameClm;
    private Column thumbprintClm;
    /// <summary>
    /// Set only by SetValues; every handler that edits exclusions loops over it, so SetValues must
    /// run before rows can be toggled, removed or cleared.
    /// </summary>
    List<WindowsSslCertExpirationTemplateCfg> cfgs;

    #endregion

    #region Constructors
    public WindowsSslCertExpirationExclusionListViewCtrl()
    {
      SeparatorColor = Color.Silver;

      MouseUp += lst_MouseUp;
      RowDoubleClicked += lst_RowDoubleClicked;

      Leave += lst_Leave;
      Enter += lst_Enter;

      MouseClickedCell += lst_MouseClickedCell; 

      // lst_MouseClickedCell acts only when the clicked cell is a CheckCellSection; the check
      // column's value is the row's CheckState.
      SectionFactory = new CheckBoxSectionFactory();

      Column check = new Column("check", string.Empty, 20, delegate(object item)
      {
        MyListItem myItem = (MyListItem)item;
        return myItem.CheckState;
      }
        );
      check.IsFixedWidth = true;
      issuedToClm = new Column("issuedTo", "Issued To", 150, delegate(object item)
        {
          MyListItem myItem = (MyListItem)item;
          return myItem.Cert.Subject;
        }
        );
      issuedByClm = new Column("issuedBy", "Issued By", 150, delegate(object item)
      {
        MyListItem myItem = (MyListItem)item;
        return myItem.Cert.Issuer;
      }
        );
      extDateClm = new Column("expDate", "Expiration Date", 150, delegate(object item)
      {
        MyListItem myItem = (MyListItem)item;
        return myItem.Cert.NotAfter;
      }
        );
      // The column value stays the NotAfter date, while the text shown comes from
      // GetExpirationDateString.
      extDateClm.ColumnItemFormattedAccessor = delegate(object item)
      {
        MyListItem myItem = (MyListItem)item;
        return myItem.Cert.GetExpirationDateString();
      };

      nameClm = new Column("name", "Friendly Name", 150, delegate(object item)
      {
        MyListItem myItem = (MyListItem)item;
        return myItem.Cert.FriendlyName;
      }
        );

      thumbprintClm = new Column("thumbprint", "Thumbprint", 150, delegate(object item)
      {
        MyListItem myItem = (MyListItem)item;
        return myItem.Cert.Thumbprint;
      }
        );
      Columns.AddRange(new Column[] { check, issuedToClm, issuedByClm, extDateClm, nameClm, thumbprintClm }); 

    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Rows are keyed by thumbprint, so a certificate excluded by several configurations appears
    /// once, taken from the first configuration that lists it. Every row starts Checked or
    /// Indeterminate because it comes from some exclusion list; unchecking it later leaves the row
    /// in place. Example: configuration A excludes X and Y, B excludes only X, giving two rows, X
    /// Checked and Y Indeterminate.
    /// </summary>
    public void SetValues(List<WindowsSslCertExpirationTemplateCfg> cfgs)
    {
      this.cfgs = cfgs;

      Dictionary<string, X509Certificate2> certsDict = new Dictionary<string, X509Certificate2>(); 

      foreach(WindowsSslCertExpirationTemplateCfg cfg in cfgs)
      {
        foreach(X509Certificate2 cert in cfg.Exclusions)
        {
          if (!certsDict.ContainsKey(cert.Thumbprint))
          {
            certsDict.Add(cert.Thumbprint, cert); 
          }
        }
      }
      List<MyListItem> items = new List<MyListItem>();
      foreach (X509Certificate2 cert in certsDict.Values)
      {
        items.Add(new MyListItem(cert, GetCheckState(cert))); 
      }
      // Existing rows are cleared first, so a second call replaces the list instead of adding to
      // it.
      ClearItems();
      AddItems(items, true); 
      // The check column is left out so it keeps its fixed width of 20.
      SizeColumnsToFit(new Column[] { issuedToClm, issuedByClm, extDateClm, nameClm, thumbprintClm }); 
    }

    /// <summary>
    /// Each selected certificate is removed from every configuration, not only those that excluded
    /// it. ValueChanged is raised only when at least one row was selected.
    /// </summary>
    public void RemoveSelectedExclusions()
    {
      List<MyListItem> itemsToRemove = new List<MyListItem>(); 
      foreach (RowIdentifier rowId in SelectedItems)
      {
        MyListItem item = (MyListItem)rowId.Items[0];
        itemsToRemove.Add(item); 
        foreach (WindowsSslCertExpirationTemplateCfg cfg in cfgs)
        {
          cfg.RemoveExclusion(item.Cert); 
        }
      }
      if (itemsToRemove.Count > 0)
      {
        RemoveItems(itemsToRemove);
        OnValueChanged(); 
      }
    }

    /// <summary>
    /// Unlike RemoveSelectedExclusions, this raises ValueChanged even when the list is already
    /// empty.
    /// </summary>
    public void ClearExclusions()
    {
      foreach (MyListItem listItem in Items.ToArray())
      {
        foreach (WindowsSslCertExpirationTemplateCfg cfg in cfgs)
        {
          cfg.RemoveExclusion(listItem.Cert); 
        }
      }
      ClearItems(); 
      OnValueChanged(); 
    }
    #endregion

    #region Private Methods

    private void OnValueChanged()
    {
      if (ValueChanged != null)
      {
        ValueChanged(this, new EventArgs());
      }
    }

    private void lst_RowDoubleClicked(object sender, EventArgs e)
    {
      try
      {
        foreach (RowIdentifier rowId in SelectedItems)
        {
          MyListItem item = (MyListItem)rowId.Items[0];
          X509Certificate2UI.DisplayCertificate(item.Cert);
          // Only the first selected row is shown; the break ends the loop after one certificate
          // dialog.
          break;
        }
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }

    /// <summary>
    /// The new state follows the state before the click: Checked becomes Unchecked with the
    /// certificate removed from every configuration, while Unchecked and Indeterminate both become
    /// Checked with it added to every one. The row state is set inside the loop, so with no
    /// configurations it stays as it was, though ValueChanged still fires. AddExclusion throws at
    /// 65535 exclusions, and the catch shows that in a message box.
    /// </summary>
    private void lst_MouseClickedCell(object sender, ListControl.CellEventArgs eventArgs)
    {
      try
      {
        CheckCellSection checkCell = eventArgs.Cell as CheckCellSection;
        if (checkCell != null)
        {
          MyListItem item = (MyListItem)checkCell.Item;
          CheckState currentCheckState = item.CheckState;
          foreach (WindowsSslCertExpirationTemplateCfg cfg in cfgs)
          {
            if (currentCheckState == CheckState.Checked)
            {
              cfg.RemoveExclusion(item.Cert);
              item.CheckState = CheckState.Unchecked;
            }
            else
            {
              cfg.AddExclusion(item.Cert);
              item.CheckState = CheckState.Checked;
            }
          }
          // Repaints so the changed check box is drawn with its new state.
          Invalidate();
          OnValueChanged(); 
        }
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }

    private void lst_MouseUp(object sender, MouseEventArgs e)
    {
      try
      {
        // Certificates are collected on every mouse release, but the event fires only for the
        // right button and only when a handler is attached.
        List<X509Certificate2> certs = new List<X509Certificate2>(); 
        foreach (RowIdentifier rowId in SelectedItems )
        {
          MyListItem item = (MyListItem)rowId.Items[0];
          certs.Add(item.Cert); 
        }

        if (e.Button == MouseButtons.Right && RightMouseButtonClicked != null)
        {
          RightMouseButtonClicked(certs);
        }
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }

    private void lst_Enter(object sender, EventArgs e)
    {
      // While the list has focus the main form's delete shortcut is enabled; lst_Leave turns it
      // off again.
      MainFormHelper.IMainForm.EnableDeleteKeyboardShortCut(true);
    }

    private void lst_Leave(object sender, EventArgs e)
    {
      MainFormHelper.IMainForm.EnableDeleteKeyboardShortCut(false);
    }

    /// <summary>
    /// Returns Checked when every configuration excludes the certificate, Unchecked when none does
    /// or there are no configurations, and Indeterminate as soon as both cases have been seen.
    /// Example: three configurations where the first two exclude it and the third does not give
    /// Checked, Checked, then Indeterminate, which ends the loop.
    /// </summary>
    private CheckState GetCheckState(X509Certificate2 cert)
    {
      bool anyWithout = false;
      bool anyWith = false;
      CheckState returnCheckState = CheckState.Unchecked; 
      foreach (WindowsSslCertExpirationTemplateCfg cfg in cfgs)
      {
        if (cfg.ContainsExclusion(cert))
        {
          anyWith = true;
          returnCheckState = CheckState.Checked; 
        }
        else
        {
          anyWithout = true;
          returnCheckState = CheckState.Unchecked; 
        }
        if (anyWithout && anyWith)
        {
          returnCheckState = CheckState.Indeterminate;
          break;
        }
      }
      return returnCheckState; 
    }
    #endregion

    #region Member Classes
    /// <summary>
    /// Row object for one certificate; its check state lives on the item and is changed by
    /// lst_MouseClickedCell, not recomputed from the configurations.
    /// </summary>
    public class MyListItem : ICheckBoxItem, ITextBoxItem
    {
      #region Member Variables
      public X509Certificate2 Cert;
      private CheckState checkState; 
      #endregion 

      #region Constructors
      public MyListItem(X509Certificate2 cert, CheckState checkState)
      {
        Cert = cert; 
        this.checkState = checkState; 
      }
      #endregion

      #region ICheckBoxItem Members
      public CheckState CheckState
      {
        get
        {
          return checkState;
        }
        set
        {
          checkState = value; 
        }
      }
      #endregion

      #region ITextBoxItem Members
      public string Text
      {
        // The row text is the thumbprint, the same key SetValues uses to merge rows.
        get { return Cert.Thumbprint; }
      }
      #endregion

      #region Public Methods
      public override string ToString()
      {
        return Cert.ToString();
      }

      /// <summary>
      /// Treats every pair of rows as equal.
      /// </summary>
      public virtual int CompareTo(object obj)
      {
        return 0;
      }
      #endregion
    }
    #endregion
  }
}
