/*
 * Holds state shared while one X-file plays: the test class and name for test methods, the current
 * dialog set by Dialog elements, and the table tag and localized column list for column queries.
 */
using System;
using System.Collections.Generic;
using Rennetor.Logging;

namespace IxteTia.XFiles.XML
{
  public class XMLPlayerContext
  {
    internal string TableTag;

    private string localizedColsString;

    private HashSet<int> localizedColSet;

    internal string TestClass { get; set; }

    internal string Name { get; set; }

    internal XDialog XDlg { get; set; }

    internal string LocalizedColsString
    {
      private get { return localizedColsString; }

      set
      {
        localizedColsString = value;
        if (value == null)
        {
          localizedColSet = null;
        }
      }
    }

    internal bool Stop { get; set; }

    /// <summary>
    /// Returns false outside a table or when the column list is blank. Otherwise the list is parsed
    /// once into a set on first use, and assigning null to LocalizedColsString drops that set.
    /// </summary>
    internal bool IsLocalizedCol(int col)
    {
      if (TableTag == null || LocalizedColsString == null || LocalizedColsString.Trim().Length == 0)
      {
        return false;
      }
      if (localizedColSet == null)
      {
        InitalizeLocalizedColSet();
      }
      return localizedColSet.Contains(col);
    }

    private void InitalizeLocalizedColSet()
    {
      string[] ss = LocalizedColsString.Split(new char[] {' '});
      localizedColSet = new HashSet<int>();
      int val;
      foreach (string s in ss)
      {
        if (!Int32.TryParse(s, out val) || val < 1)
        {
          Logger.Log("WARNING: Table attribute 'localizedcols' contains a value that is not a" +
                     " positive integer: '" + s + "'.");
        }
        else
        {
          localizedColSet.Add(val);
        }
      }
    }
  }
}
