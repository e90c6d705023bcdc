/*
 * Holds one custom column definition as a serializable record whose ordering and hash rest on
 * CustomColumnSys. Raw integer codes such as SettingValueTypeSys and PhoneNumberFormatSys are the
 * stored and serialized values. XmlIgnore properties turn those codes into enums, falling back to
 * UNKNOWN or None and tracing a warning for undefined values. MappedColumnName is resolved lazily
 * into a CustomColumnMappedColumn and an optional StandardColumns value, and the result is cached
 * until the name changes. IsVisibleInSettingsForm combines visibility, the setting type, these
 * resolved columns and the attached DataTypeFormat to decide whether the column is shown in the
 * settings form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using System.Web;
using System.Xml.Serialization;
using GlobalLibrary;
using HelperLibrary;

namespace JalvoBex.BasicData
{
	/// <summary>
	/// Implements both the comparable and the comparer interfaces with the same Sys-based ordering,
	/// so an instance can sort a list of its peers or act as the comparer for one.
	/// </summary>
	public class BDCustomColumns : IComparable, IComparable<BDCustomColumns>, IComparer, IComparer<BDCustomColumns>, IBasicData, IEqualityComparer
	{
		#region Variables

		private int customColumnSys;
		private int settingValueTypeSys;
		private int columnCategorySys;
		private int dataTypeFormatSys;
		private int organizationSys;
		private int length;
		private int position;
		private int userTypeBitLegend;
		private int phoneNumberFormatSys;

		private string columnName;
		private string description;
		private string mappedColumnName;
		private string mappedTableName;
		private string defaultValue;
		private string defaultText;

		private bool currentValue;
		private bool required;
		private bool isSystem;
		private bool isVisible;
		private bool uniqueValue;
		private bool allowSelectMultiple;
		private bool allowMultiline;
		private bool isVirtual;
		private bool autoAccountForTimezone;
		private bool showOptionAsButton;

		/// <summary>
		/// Lazy-mapping cache filled by CheckMappedColumnName: cachedMappedColumnName records the
		/// MappedColumnName last resolved, and mappedColumn and standardColumn hold its results.
		/// Read them through MappedColumn and StandardColumn so the cache is refreshed first.
		/// </summary>
		private string cachedMappedColumnName;		
		private CustomColumnMappedColumn mappedColumn;
		private StandardColumns? standardColumn;

		/// <summary>
		/// Not filled in by this class; while it is null, IsVisibleInSettingsForm skips the
		/// template check instead of throwing.
		/// </summary>
		private BDDataTypeFormats dataTypeFormat;
		public BDDataTypeFormats DataTypeFormat
		{
			get
			{
				return dataTypeFormat;
			}
			set
			{
				dataTypeFormat = value;
			}
		}

		public bool IsVisibleInSettingsForm
		{
			get
			{
				// Hidden columns and columns whose SettingValueTypeSys is not a defined
				// SettingValueTypes code are rejected before the mapped name is resolved at all.
				if (!IsVisible || SettingValueType == SettingValueTypes.UNKNOWN)
					return false;

				// Reading StandardColumn runs CheckMappedColumnName, so the mapping is current for
				// both branches. A column with a standard column is shown unless it is a
				// complete-address variant; the template and mapped-column exclusions in the else
				// branch apply only to columns without one.
				if (StandardColumn.HasValue)
				{
					switch (StandardColumn)
					{
						case StandardColumns.CompleteAddress:
						case StandardColumns.CompleteAddressAlt1:
						case StandardColumns.CompleteAddressAlt2:
							return false;
					}
				}
				else
				{
					// A string column whose format names the Template data format is never offered
					// here, whatever its mapped column is.
					if (DataTypeFormat != null && DataTypeFormat.StringDataFormat == StringDataFormats.Template)
						return false;
					switch (MappedColumn)
					{
						case CustomColumnMappedColumn.AfexSafetySliderMinPoints:
						case CustomColumnMappedColumn.AfexSafetySliderMaxPoints:
						case CustomColumnMappedColumn.WaterDisposalSliderMinPoints:
						case CustomColumnMappedColumn.WaterDisposalSliderMaxPoints:
						case CustomColumnMappedColumn.WaterDisposalPhaseSliderMaxPoints:
						case CustomColumnMappedColumn.WaterDisposalPhaseSliderMinPoints:
						case CustomColumnMappedColumn.Cc:
						case CustomColumnMappedColumn.ClientProjectHoldings:
							return false;
					}
				}
				return true;
			}
		}

		#endregion

		#region Constructor & Destructor

		public BDCustomColumns() { }

		#endregion

		#region Methods

		public int CompareTo(object obj)
		{
			return Compare(this, obj);
		}
		public int CompareTo(BDCustomColumns other)
		{
			return Compare(this, other);
		}
		/// <summary>
		/// Null and DBNull sort before any instance and count as equal to each other, so
		/// Compare(null, column) gives -1 and Compare(DBNull.Value, null) gives 0. Two instances
		/// are ordered by CustomColumnSys, so 3 against 7 gives a negative result. A non-null
		/// argument of another type fails the cast with InvalidCastException.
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
			return ((BDCustomColumns)x).CustomColumnSys.CompareTo(((BDCustomColumns)y).CustomColumnSys);
		}
		/// <summary>
		/// Casts to object so the typed overload shares the null and DBNull handling above instead
		/// of repeating it.
		/// </summary>
		public int Compare(BDCustomColumns x, BDCustomColumns y)
		{
			return Compare((object)x, (object)y);
		}

		void IBasicData.Initialize(DataRow row)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		/// <summary>
		/// IBasicData sees the column through its Sys number, its ColumnName and its CurrentValue
		/// flag.
		/// </summary>
		int IBasicData.Sys { get { return CustomColumnSys; } }
		string IBasicData.Name { get { return ColumnName; } }
		bool IBasicData.CurrentValue { get { return CurrentValue; } }

		#endregion

		#region IEqualityComparer Members

		/// <summary>
		/// Delegates to the shared static objectComparer, which is built with instance and
		/// non-public binding flags.
		/// </summary>
		public bool Equals(object x, object y)
		{
			return objectComparer.AreIdentical(x, y);
		}
		/// <summary>
		/// The hash of an instance is taken from its CustomColumnSys field, which Equals also
		/// compares, so field-equal instances get the same hash.
		/// </summary>
		public int GetHashCode(object obj)
		{
			BDCustomColumns column = obj as BDCustomColumns;
			if (column != null)
				return column.customColumnSys.GetHashCode();
			// Objects that are not columns fall back to their own hash, and null hashes to 0
			// instead of throwing.
			if (obj != null)
				return obj.GetHashCode();
			return 0;
		}

		#endregion

		#region Override Base Methods

		public override string ToString()
		{
			// Returns an empty string instead of null when no name is set, so display code can use
			// the result directly.
			return ColumnName ?? string.Empty;
		}

		#endregion

        #region Properties

        /// <summary>
        /// One comparer instance is shared by every column and is used only by Equals.
        /// </summary>
        private static ObjectComparer<BDCustomColumns> objectComparer = new ObjectComparer<BDCustomColumns>(BindingFlags.Instance | BindingFlags.NonPublic);

        public int CustomColumnSys { get { return customColumnSys; } set { customColumnSys = value; } }

        [XmlElement("SettingValueType"), DefaultValue((int)SettingValueTypes.UNKNOWN)] // to be backwards compatible after the value type was renamed to SettingValueType
        public int SettingValueTypeSys { get { return settingValueTypeSys; } set { settingValueTypeSys = value; } }

        [XmlElement("ColumnCategory"), DefaultValue((int)ColumnCategorySystems.None)]// to be backwards compatible after the value type was renamed to ColumnCategory
        public int ColumnCategorySys { get { return columnCategorySys; } set { columnCategorySys = value; } }

        public int DataTypeFormatSys { get { return dataTypeFormatSys; } set { dataTypeFormatSys = value; } }

        public int OrganizationSys { get { return organizationSys; } set { organizationSys = value; } }

        public int Length { get { return length; } set { length = value; } }

        public string ColumnName { get { return columnName; } set { columnName = value; } }

        [DefaultValue(null)] // because there used to be no description, and also so that all null validation email address descriptions will automatically be translated
        public string Description { get { return description; } set { description = value; } }

        [DefaultValue(null)]
        public string MappedColumnName { get { return mappedColumnName; } set { mappedColumnName = value; } }

        /// <summary> This property seems to be unused. </summary>
        [DefaultValue((int)UserTypeBitLegendModes.UNKNOWN)]
        public int UserTypeBitLegend { get { return userTypeBitLegend; } set { userTypeBitLegend = value; } }

        /// <summary> This property seems to be unused. </summary>
        [XmlIgnore]
        public UserTypeBitLegendModes UserTypeBitLegendMode
        {
            // Casts in both directions without a range check, so an undefined integer passes
            // through as an undefined enum value.
            get { return (UserTypeBitLegendModes)UserTypeBitLegend; }
            set { UserTypeBitLegend = (int)value; }
        }

        /// <summary>
        /// Re-resolves the mapping only when MappedColumnName differs from the name last resolved,
        /// so repeated reads cost one string comparison. A null or empty name, or a column that is
        /// not a system column, maps to None. A defined name is parsed case-insensitively, and any
        /// other name only traces a warning and leaves mappedColumn unassigned. For example, "City"
        /// on a system column yields MappedColumn.City and StandardColumn City, while the same name
        /// on a non-system column yields None and a null StandardColumn.
        /// </summary>
        private void CheckMappedColumnName()
        {
            // On the first read both strings may be null; they compare equal, so nothing is
            // resolved and the fields keep their initial values.
            if (cachedMappedColumnName == MappedColumnName)
                return;

            cachedMappedColumnName = MappedColumnName;
            if (string.IsNullOrEmpty(cachedMappedColumnName) || !IsSystem)
                mappedColumn = CustomColumnMappedColumn.None;
            else if (Enum.IsDefined(typeof(CustomColumnMappedColumn), cachedMappedColumnName))
            {
                mappedColumn = (CustomColumnMappedColumn)Enum.Parse(typeof(CustomColumnMappedColumn), cachedMappedColumnName, true);
            }
            else
            {
                Trace.WriteLine(string.Format("[Warning]: CustomColumnMappedColumn '{0}' is not defined.", cachedMappedColumnName));
            }

            // Translates the mapped column into the matching StandardColumns value. The names
            // agree except EmailAddress, which becomes StandardColumns.Email. Any mapped column
            // not listed here, including None, clears standardColumn to null.
            switch (mappedColumn)
            {
                case CustomColumnMappedColumn.AccountManagerName:
                    standardColumn = StandardColumns.AccountManagerName;
                    break;
                case CustomColumnMappedColumn.AccountManagerNumber:
                    standardColumn = StandardColumns.AccountManagerNumber;
                    break;
                case CustomColumnMappedColumn.AdminHoldings:
                    standardColumn = StandardColumns.AdminHoldings;
                    break;
				case CustomColumnMappedColumn.AuthorNumber:
					standardColumn = StandardColumns.AuthorNumber;
					break;
				case CustomColumnMappedColumn.AuthorName:
					standardColumn = StandardColumns.AuthorName;
					break;
				case CustomColumnMappedColumn.WellOperatorCode:
                    standardColumn = StandardColumns.WellOperatorCode;
                    break;
                case CustomColumnMappedColumn.Address:
                    standardColumn = StandardColumns.Address;
                    break;
                case CustomColumnMappedColumn.AddressAlt1:
                    standardColumn = StandardColumns.AddressAlt1;
                    break;
                case CustomColumnMappedColumn.AddressAlt2:
                    standardColumn = StandardColumns.AddressAlt2;
                    break;
                case CustomColumnMappedColumn.AddressAlt3:
                    standardColumn = StandardColumns.AddressAlt3;
                    break;
                case CustomColumnMappedColumn.AlertsHoldings:
                    standardColumn = StandardColumns.AlertsHoldings;
                    break;
                case CustomColumnMappedColumn.Api:
                    standardColumn = StandardColumns.Api;
                    break;
                case CustomColumnMappedColumn.ApiNumberDisplay:
                    standardColumn = StandardColumns.ApiNumberDisplay;
                    break;
                case CustomColumnMappedColumn.City:
                    standardColumn = StandardColumns.City;
                    break;
                case CustomColumnMappedColumn.ClientCode:
                    standardColumn = StandardColumns.ClientCode;
                    break;
                case CustomColumnMappedColumn.Country:
                    standardColumn = StandardColumns.Country;
                    break;
                case CustomColumnMappedColumn.County:
                    standardColumn = StandardColumns.County;
                    break;
                case CustomColumnMappedColumn.EmailAddress:
                    standardColumn = StandardColumns.Email;
                    break;
                case CustomColumnMappedColumn.Gos:
                    standardColumn = StandardColumns.Gos;
                    break;
                case CustomColumnMappedColumn.Group:
                    standardColumn = StandardColumns.Group;
                    break;
                case CustomColumnMappedColumn.GsaName:
                    standardColumn = StandardColumns.GsaName;
                    break;
                case CustomColumnMappedColumn.InmapDisplay:
                    standardColumn = StandardColumns.InmapDisplay;
                    break;
                case CustomColumnMappedColumn.LonStr:
                    standardColumn = StandardColumns.LonStr;
                    break;
                case CustomColumnMappedColumn.Name:
                    standardColumn = StandardColumns.Name;
                    break;
                case CustomColumnMappedColumn.PrimeLeaseName:
                    standardColumn = StandardColumns.PrimeLeaseName;
                    break;
                case CustomColumnMappedColumn.PropertyStatus:
                    standardColumn = StandardColumns.PropertyStatus;
                    break;
                case CustomColumnMappedColumn.State:
                    standardColumn = StandardColumns.State;
                    break;
                case CustomColumnMappedColumn.TicklerUser1Name:
                    standardColumn = StandardColumns.TicklerUser1Name;
                    break;
                case CustomColumnMappedColumn.WaterDisposal:
                    standardColumn = StandardColumns.WaterDisposal;
                    break;
                case CustomColumnMappedColumn.WaterDisposalDisplay:
                    standardColumn = StandardColumns.WaterDisposalDisplay;
                    break;
                case CustomColumnMappedColumn.Status:
                    standardColumn = StandardColumns.Status;
                    break;
                case CustomColumnMappedColumn.StatusDetail:
                    standardColumn = StandardColumns.StatusDetail;
                    break;
                case CustomColumnMappedColumn.Deleted:
                    standardColumn = StandardColumns.Deleted;
                    break;
                default:
                    standardColumn = null;
                    break;
            }
        }

        [DefaultValue(null)]
        public string MappedTableName { get { return mappedTableName; } set { mappedTableName = value; } }

        [DefaultValue(null)]
        public string DefaultValue { get { return defaultValue; } set { defaultValue = value; } }

        [DefaultValue(null)]
        public string DefaultText { get { return defaultText; } set { defaultText = value; } }

        [DefaultValue(null)]
        public bool ShowOptionAsButton { get { return showOptionAsButton; } set { showOptionAsButton = value; } }

        [DefaultValue(null)]
        public bool CurrentValue { get { return currentValue; } set { currentValue = value; } }

        [DefaultValue(null)]
        public bool Required { get { return required; } set { required = value; } }

        [DefaultValue(null)]
        public bool IsSystem { get { return isSystem; } set { isSystem = value; } }
        public bool IsVisible { get { return isVisible; } set { isVisible = value; } }

        [DefaultValue(null)]
        public bool UniqueValue { get { return uniqueValue; } set { uniqueValue = value; } }

        [DefaultValue(null)]
        public bool AllowSelectMultiple { get { return allowSelectMultiple; } set { allowSelectMultiple = value; } }

        [DefaultValue(null)]
        public bool AllowMultiline { get { return allowMultiline; } set { allowMultiline = value; } }

        [DefaultValue(null)]
        public bool IsVirtual { get { return isVirtual; } set { isVirtual = value; } }

        public int Position { get { return position; } set { position = value; } }

        [DefaultValue(null)]
        public bool AutoAccountForTimezone { get { return autoAccountForTimezone; } set { autoAccountForTimezone = value; } }

        /// <summary>
        /// Excluded from XML so that only the raw SettingValueTypeSys integer is serialized; the
        /// enum is recomputed and checked on every read.
        /// </summary>
        [XmlIgnore]
        public SettingValueTypes SettingValueType
        {
            get
            {
                if (Enum.IsDefined(typeof(SettingValueTypes), SettingValueTypeSys))
                    return (SettingValueTypes)SettingValueTypeSys;
                // An undefined code is traced and reported as UNKNOWN, which makes
                // IsVisibleInSettingsForm return false.
                Trace.WriteLine(string.Format("[Warning]: SettingValueTypes '{0}' is not defined.", SettingValueTypeSys));
                return SettingValueTypes.UNKNOWN;
            }
        }

        public int PhoneNumberFormatSys { get { return phoneNumberFormatSys; } set { phoneNumberFormatSys = value; } }

        [XmlIgnore]
        public PhoneNumberFormats PhoneNumberFormat
        {
            get
            {
                // Zero and negative codes mean no format and return None without a warning; only
                // positive codes outside the enum trace a warning before also returning None.
                if (PhoneNumberFormatSys <= 0) return PhoneNumberFormats.None;
                if (Enum.IsDefined(typeof(PhoneNumberFormats), PhoneNumberFormatSys))
                    return (PhoneNumberFormats)PhoneNumberFormatSys;
                Trace.WriteLine(string.Format("[Warning]: PhoneNumberFormats '{0}' is not defined.", PhoneNumberFormatSys));
                return PhoneNumberFormats.None;
            }
        }

        [XmlIgnore]
        public CustomColumnMappedColumn MappedColumn
        {
            get
            {
                // Refreshes the cached mapping before returning it, so a changed MappedColumnName
                // is seen on the next read.
                CheckMappedColumnName();
                return mappedColumn;
            }
        }

        [XmlIgnore]
        public StandardColumns? StandardColumn
        {
            get
            {
                CheckMappedColumnName();
                return standardColumn;
            }
        }
        #endregion
    }
}
