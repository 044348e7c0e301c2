/*
 * Decides whether a registry value's name, its text data or a single string matches a search text.
 * Flags set case sensitivity, whole-string or regular-expression matching, and which parts to look
 * in. The flags travel with the text in a fixed binary order.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace ServerManager.Lib.Registry
{
  public class RegistrySearchCriteria
  {
    public string criteria;
    public bool matchCase;
    public bool matchWholeStringOnly;
    public bool useRegEx;
    public bool searchInKeys;
    public bool searchInValues;
    public bool searchInData;

    public RegistrySearchCriteria () {}

    /// <summary>
    /// The field order here must mirror SerailizeOut exactly, since nothing in the stream marks
    /// which boolean is which.
    /// </summary>
    public RegistrySearchCriteria (BinaryReader br)
    {
      criteria = br.ReadString ();
      matchCase = br.ReadBoolean ();
      matchWholeStringOnly = br.ReadBoolean ();
      useRegEx = br.ReadBoolean ();
      searchInKeys = br.ReadBoolean ();
      searchInValues = br.ReadBoolean ();
      searchInData = br.ReadBoolean ();
    }

    public void SerailizeOut (BinaryWriter bw)
    {
      bw.WriteString (criteria);
      bw.Write (matchCase);
      bw.Write (matchWholeStringOnly);
      bw.Write (useRegEx);
      bw.Write (searchInKeys);
      bw.Write (searchInValues);
      bw.Write (searchInData);
    }

    /// <summary>
    /// A name match wins when value names are searched. Data is only tested for String,
    /// ExpandString and MultiString, so numeric and binary data never match. searchInKeys is not
    /// read here; RegistrySearchImpl checks it.
    /// </summary>
    public bool IsMatch (RegistryAttributeValue value)
    {
      if (searchInValues && IsMatch (value.Attribute.Name))
      {
        return true;
      }

      if (searchInData)
      {
        switch (value.Attribute.DataType)
        {
          case Microsoft.Win32.RegistryValueKind.String:
          case Microsoft.Win32.RegistryValueKind.ExpandString:
            return IsMatch (value.StrValue);

          case Microsoft.Win32.RegistryValueKind.MultiString:
            return IsMatch (value.StrValues);
        }
      }

      return false;
    }

    public bool IsMatch (string value)
    {
      // Whole-string mode ignores useRegEx and compares the full text, ignoring case when
      // matchCase is false.
      if (matchWholeStringOnly)
      {
        return string.Compare (value, criteria, !matchCase) == 0;
      }

      if (matchCase)
      {
        if (useRegEx)
        {
          if (!Regex.IsMatch (value, criteria)) return false;
        }
        else
        {
          if (value.IndexOf (criteria) == -1) return false;
        }
      }
      else
      {
        if (useRegEx)
        {
          if (!Regex.IsMatch (value, criteria, RegexOptions.IgnoreCase)) return false;
        }
        else
        {
          // Lowercasing both sides makes the substring test case-blind: "Run" is found in
          // "CurrentRunOnce".
          if (value.ToLower ().IndexOf (criteria.ToLower ()) == -1) return false;
        }
      }

      return true;
    }

    /// <summary>
    /// A multi-string matches when any of its lines does; an empty array never matches.
    /// </summary>
    private bool IsMatch (string[] values)
    {
      foreach (string value in values)
      {
        if (IsMatch (value)) return true;
      }

      return false;
    }
  }
}
