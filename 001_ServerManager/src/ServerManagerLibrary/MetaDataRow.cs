/*
 * View-model row that pairs an attribute name with a display value for collection views. The value
 * is turned into a string when the row is built, and dates are formatted for display. Rows sort by
 * attribute, report per-property validation errors once Initialized is set, and pass copy requests
 * to a parent collection when one is attached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using XPlatformShared.Data;
using System.ComponentModel;

namespace ServerManagerLibrary
{
  public partial class MetaDataRow : BaseViewModel, IDataErrorInfo, IComparable
  {
    /// <summary>
    /// Backing string for Value; the constructors write it directly, so building a row raises no
    /// change notification.
    /// </summary>
    private String value;

    #region properties

    public ICollectionViewModel ParentVM { get; set; }

    public string AttributeLabel { get; set; } = Resources.ATTRIBUTE;
    public string ValueLabel { get; set; } = Resources.VALUE;

    #endregion

    #region public constructors

    public MetaDataRow(string attribute, object value)
    {
      this.Attribute = attribute;

      // DateTime values go through ToShortDisplayString, anything else uses ToString, and null
      // becomes an empty string.
      if (value is DateTime)
      {
        DateTime dt = (DateTime)value;

        this.value = dt.ToShortDisplayString();
      }
      else
      {
        this.value = value != null ? value.ToString() : String.Empty;
      }
    }

    public MetaDataRow(ICollectionViewModel parentVM, string attribute, object value) : this(attribute, value)
    {
      ParentVM = parentVM;
    }

    public MetaDataRow(string attribute, object value, string imageStyle) : this(attribute, value)
    {
      ImageStyle = imageStyle;
    }

    public MetaDataRow(ICollectionViewModel parentVM, string attribute, object value, string imageStyle) : this(attribute, value, imageStyle)
    {
      ParentVM = parentVM;
    }

    #endregion

    #region properties

    public string ImageStyle { get; set; }

    public string Tooltip { get; set; }

    public string Attribute { get; set; }

    public string Value
    {
      get
      {
        return value;
      }

      set
      {
        // Notification fires only on a real change; setting the same string again raises nothing.
        if (this.value != value)
        {
          this.value = value;
          this.OnPropertyChanged(nameof(Value));
        }
      }
    }

    public void SetValue(object value)
    {
      this.Value = (value != null ? value.ToString() : String.Empty);
    }

    public object[] ToRow()
    {
      return new object[] { this.Attribute, this.value };
    }

    #endregion

    #region object overrides

    public override string ToString()
    {
      return Attribute + ": " + Value;
    }

    #endregion

    #region interface IComparable implementations

    public int CompareTo(object obj)
    {
      if (obj == this)
        return 0;

      var other = obj as MetaDataRow;

      if (other != null)
        return this.Attribute.CompareTo(other.Attribute);

      return -1;
    }

    #endregion

    #region interface IDataErrorInfo Implementations

    public string this[string columnName]
    {
      get
      {
        // Before initialization no property reports an error, so a fresh row shows no messages.
        if (Initialized == false)
          return null;

        if (columnName == "Attribute")
          return ValidateAttribute();

        if (columnName == "Value")
          return ValidateValue();

        return null;
      }
    }

    public override IEnumerable GetErrors(string propertyName)
    {
      var result = new List<string>();

      // The list always holds exactly one item, which is null when the property has no error or is
      // not Attribute or Value.
      result.Add(this[propertyName]);

      return result;
    }

    public override bool Validate()
    {
      if (!IsAttributeValid())
      {
        this.HasErrors = true;

        this.RaiseErrorsChanged(this, "Attribute");
      }

      if (!IsValueValid())
      {
        this.HasErrors = true;

        this.RaiseErrorsChanged(this, "Value");
      }

      // HasErrors works as a scratch flag: each failed check sets it so ErrorsChanged is raised,
      // and it is cleared before returning, so after the call it is always false and only the
      // return value gives the outcome.
      if (this.HasErrors)
      {
        this.HasErrors = false;

        return false;
      }

      return true;
    }

    private bool IsAttributeValid()
    {
      return !string.IsNullOrEmpty(this.Attribute);
    }

    private bool IsValueValid()
    {
      return !string.IsNullOrEmpty(this.Value);
    }

    #endregion

    public override void Copy(object sender)
    {
      // With a parent set, the copy request goes to the parent view-model instead of this row's
      // own base copy.
      if (this.ParentVM != null)
      {
        this.ParentVM.Copy(sender);
      }
      else
      {
        base.Copy(sender);
      }
    }

  }
}
