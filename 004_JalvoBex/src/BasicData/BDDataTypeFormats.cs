/*
 * Describes one data type format record: a Sys number, the raw SettingValueTypeSys code, a name
 * and a format string. Records are ordered by DataTypeFormatSys and hashed from all four fields.
 * Create builds a list of these records from a DataSet. StringDataFormat reads the format string
 * as a StringDataFormats name for string settings. The two splitting methods break a .NET
 * date/time format string into separate date and time parts, expanding standard single-letter
 * specifiers through the current culture and cutting custom patterns at a marker; the second
 * method also adapts the parts for date and time picker controls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Xml.Serialization;
using GlobalLibrary;
using HelperLibrary;

namespace JalvoBex.BasicData
{
	public class BDDataTypeFormats : IComparable, IComparable<BDDataTypeFormats>, IComparer, IComparer<BDDataTypeFormats>, IBasicData, IEqualityComparer
	{
		#region Variables

		private int dataTypeFormatSys;
		private int settingValueTypeSys;

		private string dataTypeFormatName;
		private string format;
		#endregion

		#region Constructor & Destructor

		public BDDataTypeFormats() { }

		#endregion

		#region Methods

		/// <summary>
		/// Always returns a list and never null; a missing DataSet or one with no tables returns
		/// before ToList is called.
		/// </summary>
		public static ArrayList<BDDataTypeFormats> Create(DataSet ds)
		{
			ArrayList<BDDataTypeFormats> bdDataTypeFormats = new ArrayList<BDDataTypeFormats>();
			if (ds == null || ds.Tables.Count == 0)
				return bdDataTypeFormats;

			bdDataTypeFormats.AddRange(ds.ToList<BDDataTypeFormats>());

			return bdDataTypeFormats;
		}

        public int CompareTo(object obj)
        {
            return Compare(this, obj);
        }
        public int CompareTo(BDDataTypeFormats other)
        {
            return Compare(this, other);
        }
        /// <summary>
        /// Null and DBNull are equal to each other and sort before any instance; instances are
        /// ordered by DataTypeFormatSys, and an argument of another type fails the cast.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (x == null || x is DBNull)
            {
                if (y == null || y is DBNull)
                    return 0;
                return -1;
            }
            if (y == null || y is DBNull)
                return 1;
			return ((BDDataTypeFormats)x).DataTypeFormatSys.CompareTo(((BDDataTypeFormats)y).DataTypeFormatSys);
        }
        public int Compare(BDDataTypeFormats x, BDDataTypeFormats y)
        {
            return Compare((object)x, (object)y);
        }

		void IBasicData.Initialize(DataRow row)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		/// <summary>
		/// IBasicData sees the record through its Sys number and its DataTypeFormatName.
		/// </summary>
		int IBasicData.Sys { get { return DataTypeFormatSys; } }
		string IBasicData.Name { get { return DataTypeFormatName; } }
		bool IBasicData.CurrentValue { get { throw new Exception("The method or operation is not implemented."); } }

		#endregion

		#region IEqualityComparer Members

		/// <summary>
		/// Shared by all instances, built with instance and non-public binding flags, and used by
		/// Equals.
		/// </summary>
		private static ObjectComparer<BDDataTypeFormats> objectComparer = new ObjectComparer<BDDataTypeFormats>(BindingFlags.Instance | BindingFlags.NonPublic);

        public bool Equals(object x, object y)
        {
            return objectComparer.AreIdentical(x, y);
        }
        public int GetHashCode(object obj)
        {
            BDDataTypeFormats other = obj as BDDataTypeFormats;
            // Mixes all four fields, treating null strings as empty and scaling
            // SettingValueTypeSys by 397 so it is not XORed straight against the Sys value. For
            // example, DataTypeFormatSys 5 and SettingValueTypeSys 2 contribute 5 ^ 794 before the
            // two string hashes are folded in.
            if (other != null)
                return other.dataTypeFormatSys ^ (other.settingValueTypeSys * 397) ^ (other.dataTypeFormatName ?? string.Empty).GetHashCode() ^ (other.format ?? string.Empty).GetHashCode();
            if (obj != null)
                return obj.GetHashCode();
            return 0;
        }

		#endregion

		#region Override Base Methods

		/// <summary>
		/// Returns the Name.
		/// </summary>
		/// <returns>The name as a string.</returns>
		public override string ToString()
		{
			// Returns an empty string instead of null when no name is set.
			return dataTypeFormatName ?? string.Empty;
		}

		#endregion

		#region Properties

		public int DataTypeFormatSys { get { return dataTypeFormatSys; } set { dataTypeFormatSys = value; } }

		[XmlElement("SettingValueType"), DefaultValue((int)SettingValueTypes.UNKNOWN)] // to be backwards compatible after the value type was renamed to SettingValueType
		public int SettingValueTypeSys { get { return settingValueTypeSys; } set { settingValueTypeSys = value; } }

		public string DataTypeFormatName { get { return dataTypeFormatName; } set { dataTypeFormatName = value; } }

		public string Format { get { return format; } set { format = value; } }

		[XmlIgnore]
		public SettingValueTypes SettingValueType
		{
			// Unlike the column class, this cast does no IsDefined check, so an undefined code
			// passes through as an undefined enum value.
			get { return (SettingValueTypes)SettingValueTypeSys; }
		}

		[XmlIgnore]
		public StringDataFormats StringDataFormat
		{
			get
			{
				// Only string settings with a non-empty format are interpreted. Enum.IsDefined
				// matches names case-sensitively, so the format must equal a member name exactly
				// before the case-insensitive Parse runs; anything else falls back to Default.
				if (SettingValueType != SettingValueTypes.String || string.IsNullOrEmpty(Format))
					return StringDataFormats.Default;
				if (Enum.IsDefined(typeof(StringDataFormats), Format))
					return (StringDataFormats)Enum.Parse(typeof(StringDataFormats), Format, true);
				return StringDataFormats.Default;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Splits Format into a date pattern, a time pattern and the separator between them. It
		/// returns false, with all three outputs null, when the setting is not DateTime, when
		/// Format is null, or when the format cannot be split. Custom patterns are cut at the first
		/// "yy ": "dd.MM.yyyy HH:mm" finds it at index 8, so the date is the first 10 characters,
		/// "dd.MM.yyyy", the time is "HH:mm" from index 11, and the separator is a space.
		/// </summary>
		public bool TrySplitDateTimeFormat(out string dateFormat, out string timeFormat, out string separator)
		{
			dateFormat = null;
			timeFormat = null;
			separator = null;

			if (SettingValueType != SettingValueTypes.DateTime || Format == null)
				return false;

			// An empty format is treated like the general pattern: short date and long time joined
			// by a space.
			if (Format == "")
			{
				dateFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
				timeFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.LongTimePattern;
				separator = " ";
			}
			else if (Format == "f")
			{
				dateFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.LongDatePattern;
				timeFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortTimePattern;
				separator = " ";
			}
			else if (Format == "F")
			{
				dateFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.LongDatePattern;
				timeFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.LongTimePattern;
				separator = " ";
			}
			else if (Format == "U")
			{
				return false;
			}
			else if (Format == "g")
			{
				dateFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
				timeFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortTimePattern;
				separator = " ";
			}
			else if (Format == "R")
			{
				// Standard patterns are split at a marker: R at the "yy " that ends the year, s at
				// the quoted 'T', and u at the "dd " that ends the day. For s, the +3 keeps the
				// quoted 'T' at the end of the date part. If the current culture's pattern lacks
				// the marker, the split fails.
				if (System.Globalization.DateTimeFormatInfo.CurrentInfo.RFC1123Pattern.Contains("yy "))
				{
					dateFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.RFC1123Pattern.Substring(0, System.Globalization.DateTimeFormatInfo.CurrentInfo.RFC1123Pattern.IndexOf("yy ") + 2);
					timeFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.RFC1123Pattern.Substring(System.Globalization.DateTimeFormatInfo.CurrentInfo.RFC1123Pattern.IndexOf("yy ") + 3);
					separator = " ";
				}
				else
				{
					return false;
				}
			}
			else if (Format == "s")
			{
				if (System.Globalization.DateTimeFormatInfo.CurrentInfo.SortableDateTimePattern.Contains("'T'"))
				{
					dateFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.SortableDateTimePattern.Substring(0, System.Globalization.DateTimeFormatInfo.CurrentInfo.SortableDateTimePattern.IndexOf("'T'") + 3);
					timeFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.SortableDateTimePattern.Substring(System.Globalization.DateTimeFormatInfo.CurrentInfo.SortableDateTimePattern.IndexOf("'T'") + 3);
					separator = " ";
				}
				else
				{
					return false;
				}
			}
			else if (Format == "u")
			{
				if (System.Globalization.DateTimeFormatInfo.CurrentInfo.UniversalSortableDateTimePattern.Contains("dd "))
				{
					dateFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.UniversalSortableDateTimePattern.Substring(0, System.Globalization.DateTimeFormatInfo.CurrentInfo.UniversalSortableDateTimePattern.IndexOf("dd ") + 2);
					timeFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.UniversalSortableDateTimePattern.Substring(System.Globalization.DateTimeFormatInfo.CurrentInfo.UniversalSortableDateTimePattern.IndexOf("dd ") + 3);
					separator = " ";
				}
				else
				{
					return false;
				}
			}
			else if (Format == "d" || Format == "D" || Format == "M" || Format == "Y" || Format.EndsWith("yy"))
			{
				dateFormat = Format;
				timeFormat = string.Empty;
				separator = string.Empty;
			}
			else if (Format == "t" || Format == "T" || Format.ToLower().StartsWith("hh:"))
			{
				dateFormat = string.Empty;
				timeFormat = Format;
				separator = string.Empty;
			}
			else if (Format.Contains("yy "))
			{
				dateFormat = Format.Substring(0, Format.IndexOf("yy ") + 2);
				timeFormat = Format.Substring(Format.IndexOf("yy ") + 3);
				separator = " ";
			}
			else
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Passes this record's SettingValueType and Format to the static version.
		/// </summary>
		public bool TrySplitDateTimeFormatForDateTimeControls(bool removeSeconds, out string dateFormat, out string timeFormat)
		{
			return TrySplitDateTimeFormatForDateTimeControls(SettingValueType, Format, removeSeconds, out dateFormat, out timeFormat);
		}

		/// <summary>
		/// Produces date and time patterns for separate picker controls. Unlike
		/// TrySplitDateTimeFormat, it accepts Date and Time settings as well as DateTime, returns
		/// no separator, and rejects U, M and Y. Both outputs stay null whenever it returns false.
		/// </summary>
		public static bool TrySplitDateTimeFormatForDateTimeControls(SettingValueTypes settingValueTypes, string format, bool removeSeconds, out string dateFormat, out string timeFormat)
		{
			dateFormat = null;
			timeFormat = null;

			if (format == null)
				return false;

			if (settingValueTypes == SettingValueTypes.DateTime || settingValueTypes == SettingValueTypes.Date || settingValueTypes == SettingValueTypes.Time)
			{
				if (format == "")
				{
					dateFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
					timeFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.LongTimePattern;
				}
				else if (format == "f")
				{
					dateFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.LongDatePattern;
					timeFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortTimePattern;
					// The long date is shortened for pickers by dropping the weekday and
					// abbreviating the month. The en-US pattern "dddd, MMMM d, yyyy" loses "dddd,
					// " and then turns MMMM into MMM, giving "MMM d, yyyy".
					dateFormat = dateFormat.Replace("dddd, ", string.Empty).Replace("dddd", string.Empty).Replace("MMMM", "MMM").Trim();
				}
				else if (format == "F")
				{
					dateFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.LongDatePattern;
					timeFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.LongTimePattern;
					dateFormat = dateFormat.Replace("dddd, ", string.Empty).Replace("dddd", string.Empty).Replace("MMMM", "MMM").Trim();
				}
				else if (format == "U")
				{
					return false;
				}
				else if (format == "g")
				{
					dateFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
					timeFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortTimePattern;
				}
				else if (format == "R")
				{
					if (System.Globalization.DateTimeFormatInfo.CurrentInfo.RFC1123Pattern.Contains("yy "))
					{
						dateFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.RFC1123Pattern.Substring(0, System.Globalization.DateTimeFormatInfo.CurrentInfo.RFC1123Pattern.IndexOf("yy ") + 2);
						timeFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.RFC1123Pattern.Substring(System.Globalization.DateTimeFormatInfo.CurrentInfo.RFC1123Pattern.IndexOf("yy ") + 3);
						// Removes the weekday prefix and the literal GMT suffix, leaving only the
						// date and the clock time.
						dateFormat = dateFormat.Replace("ddd, ", string.Empty);
						timeFormat = timeFormat.Replace(" 'GMT'", string.Empty);
					}
					else
					{
						return false;
					}
				}
				else if (format == "s")
				{
					if (System.Globalization.DateTimeFormatInfo.CurrentInfo.SortableDateTimePattern.Contains("'T'"))
					{
						// Here the date part stops before the quoted 'T', unlike in
						// TrySplitDateTimeFormat, so the literal is dropped entirely.
						dateFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.SortableDateTimePattern.Substring(0, System.Globalization.DateTimeFormatInfo.CurrentInfo.SortableDateTimePattern.IndexOf("'T'"));
						timeFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.SortableDateTimePattern.Substring(System.Globalization.DateTimeFormatInfo.CurrentInfo.SortableDateTimePattern.IndexOf("'T'") + 3);
					}
					else
					{
						return false;
					}
				}
				else if (format == "u")
				{
					if (System.Globalization.DateTimeFormatInfo.CurrentInfo.UniversalSortableDateTimePattern.Contains("dd "))
					{
						dateFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.UniversalSortableDateTimePattern.Substring(0, System.Globalization.DateTimeFormatInfo.CurrentInfo.UniversalSortableDateTimePattern.IndexOf("dd ") + 2);
						timeFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.UniversalSortableDateTimePattern.Substring(System.Globalization.DateTimeFormatInfo.CurrentInfo.UniversalSortableDateTimePattern.IndexOf("dd ") + 3);
						// Removes the literal Z marker from the time part.
						timeFormat = timeFormat.Replace("'Z'", string.Empty);
					}
					else
					{
						return false;
					}
				}
				else if (format == "d")
				{
					// The single letters d, D, t and T are expanded to culture patterns here,
					// whereas TrySplitDateTimeFormat passes them through unchanged.
					dateFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
					timeFormat = string.Empty;
				}
				else if (format == "D")
				{
					dateFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.LongDatePattern;
					timeFormat = string.Empty;
					dateFormat = dateFormat.Replace("dddd, ", string.Empty).Replace("dddd", string.Empty).Replace("MMMM", "MMM").Trim();
				}
				else if (format == "M" || format == "Y")
				{
					return false;
				}
				else if (format.EndsWith("yy"))
				{
					dateFormat = format;
					timeFormat = string.Empty;
				}
				else if (format == "t")
				{
					dateFormat = string.Empty;
					timeFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortTimePattern;
				}
				else if (format == "T")
				{
					dateFormat = string.Empty;
					timeFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.LongTimePattern;
				}
				else if (format.ToLower().StartsWith("hh:"))
				{
					dateFormat = string.Empty;
					timeFormat = format;
				}
				else if (format.Contains("yy "))
				{
					dateFormat = format.Substring(0, format.IndexOf("yy ") + 2);
					timeFormat = format.Substring(format.IndexOf("yy ") + 3);
				}
				else
				{
					return false;
				}

				// With removeSeconds, the seconds field is removed together with the separator
				// before it, in both the plain and the quoted form. With ':' as TimeSeparator,
				// "HH:mm:ss" becomes "HH:mm" and "HH':'mm':'ss" becomes "HH':'mm".
				if (removeSeconds && !string.IsNullOrEmpty(timeFormat) && timeFormat.Contains("ss"))
				{
					timeFormat = timeFormat
						.Replace(System.Globalization.DateTimeFormatInfo.CurrentInfo.TimeSeparator + "ss", string.Empty)
						.Replace(string.Format("'{0}'ss", System.Globalization.DateTimeFormatInfo.CurrentInfo.TimeSeparator), string.Empty);
				}
				return true;
			}
			// Any other setting type, such as String, is rejected without the format being
			// examined.
			return false;
		}
		
		#endregion
	}
}
