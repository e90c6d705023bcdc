using System;

namespace HelperLibrary
{
	/// <summary>
	/// Provides global methods for handling strings in programs, with the added feature
	/// of using wildcards
	/// </summary>
	public static class AdvString
	{
    /// <summary>
    /// Wildcard used by CompareStringLike; it matches any run of characters, including none.
    /// </summary>
    private static char _sWildcard = '*';

    /// <summary>
    /// Comares a value and filter and set a filter including the wildcard
    /// <p><ex>value = "HelloWorld", filter = "H*World" = true</ex></p>
    /// </summary>
    /// <param name="value">value to compare against filter</param>
    /// <param name="filter">filter with or without wildcard to compare against value</param>
    /// <param name="stringComp">Type of comparison to perform</param>
    /// <returns>Returns whether the value was found in the filter in the value position it was placed</returns>
    public static bool CompareStringLike(string value, string filter, StringComparison stringComp)
    {
      // A null value or filter throws rather than counting as a mismatch.
      if (value == null || filter == null)
      {
        throw new PException("Invalid string arguments.");
      }

      // The filter is checked first, so an empty filter matches anything, even an empty value.
      if (filter.Length == 0)
      {
        return true;
      }

      // A non-empty filter never matches an empty value, even a lone wildcard.
      if (value.Length == 0)
      {
        return false;
      }

      int indexValue = 0, indexFilter = 0, IndexWildcard = 0;

      // Loops because one Replace pass leaves runs behind: "***" becomes "**". Once collapsed,
      // every wildcard is followed by literal text or the end of the filter.
      while (filter.Contains(string.Concat(_sWildcard, _sWildcard)))
      {
        filter = filter.Replace(string.Concat(_sWildcard, _sWildcard), _sWildcard.ToString());
      }

      while (indexValue < value.Length && indexFilter < filter.Length)
      {
        string sCompareValue;
        // This branch only runs for the filter's leading text (indexValue is 0 here), so that text
        // must be a prefix of value.
        if (filter[indexFilter] != _sWildcard)
        {
          IndexWildcard = filter.IndexOf(_sWildcard, indexFilter);

          // IndexOf returns -1 when no wildcard follows, so this segment is the last one.
          if (IndexWildcard > indexFilter)
          {
            sCompareValue = filter.Substring(indexFilter, IndexWildcard - indexFilter);
            indexFilter = IndexWildcard;
          }
          else
          {
            // Moving indexFilter to the end leaves IndexWildcard (-1) below it, which marks this
            // as the final segment below.
            sCompareValue = filter.Substring(indexFilter);
            indexFilter += sCompareValue.Length;
          }

          indexValue = value.IndexOf(sCompareValue, indexValue, stringComp);

          if (indexValue != 0)
          {
            return false;
          }

          indexValue += sCompareValue.Length;

          // A final segment with no wildcard after it must end exactly at the end of value;
          // "Hello" against "HelloWorld" is false.
          if (IndexWildcard < indexFilter && indexValue < value.Length)
          {
            return false;
          }
        }
        else
        {
          indexFilter++;

          // A trailing wildcard accepts whatever is left of value.
          if (indexFilter >= filter.Length)
          {
            break;
          }

          IndexWildcard = filter.IndexOf(_sWildcard, indexFilter);

          if (IndexWildcard > indexFilter)
          {
            sCompareValue = filter.Substring(indexFilter, IndexWildcard - indexFilter);
            indexFilter = IndexWildcard;
          }
          else
          {
            sCompareValue = filter.Substring(indexFilter);
            indexFilter += sCompareValue.Length;
          }

          // The final segment is searched from the end, so it anchors there. Earlier segments take
          // their first match after the current position. For "a*b" on "abab" the last "b" at 3
          // ends at 4, the length.
          indexValue = IndexWildcard < indexFilter
            ? value.LastIndexOf(sCompareValue, value.Length - 1, value.Length - indexValue, stringComp)
            : value.IndexOf(sCompareValue, indexValue, stringComp);

          if (indexValue < 0)
          {
            return false;
          }

          indexValue += sCompareValue.Length;

          // The final segment must also reach the end of value.
          if (IndexWildcard < indexFilter && indexValue < value.Length)
          {
            return false;
          }
        }
      }

      // The value is used up, so whatever is left of the filter may only be a wildcard.
      return filter.Substring(indexFilter).Trim(_sWildcard).Length == 0;
    }
    /// <summary>
    /// Comares a value and filter and set a filter including the wildcard
    /// <p><ex>value = "HelloWorld", filter = "H*World" = true</ex></p>
    /// </summary>
    /// <param name="value">value to compare against filter</param>
    /// <param name="filter">filter with or without wildcard to compare against value</param>
    /// <returns>Returns whether the value was found in the filter in the value position it was placed</returns>
    public static bool CompareStringLike(string value, string filter)
    {
      // The default comparison is ordinal and case-insensitive.
      return CompareStringLike(value, filter, StringComparison.OrdinalIgnoreCase);
    }

    #region Methods

    /// <summary>
    /// Determines if a string can be formatted to float or int
    /// </summary>
    /// <param name="str">any string to test to determine if it can be converted to float or int</param>
    /// <returns>True if can be converted to float or int, otherwise false</returns>
    public static bool IsNumeric(this string str)
    {
      if (string.IsNullOrEmpty(str))
        return false;

      string targetStr = str;
      for (int i = 0; i < targetStr.Length; i++)
      {
        // Only characters char.IsNumber accepts pass, so a sign or decimal separator makes the
        // result false, e.g. "-1.5".
        if (!char.IsNumber(targetStr[i]))
          return false;
      }
      return true;
    }

    #endregion
  }
}
