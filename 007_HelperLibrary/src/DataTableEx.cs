/*
 * Maps DataTable rows onto new objects by reflection, using either writable public properties or
 * private and internal fields whose names match column names after ParseFieldName normalizes them.
 * A map-building helper first pairs each matching member with its column index. ParseElement then
 * creates one instance per row and copies every non-DBNull cell into it through
 * ConvertFieldValueToValueType. ToList collects the instances in row order. ToSortedList also
 * finds the member named by keyFieldName and uses its converted value as each entry's key.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace HelperLibrary
{
	public static class DataTableEx
	{
		#region Model Conversion

		/// <summary>
		/// A null table gives an empty list. So does a table where no member of T matches any
		/// column, even when it has rows.
		/// </summary>
		public static List<T> ToList<T>(this DataTable dTable, bool useProperties = false)
		{
			var dataList = new List<T>();
			
			if (dTable != null)
			{
				if (useProperties)
				{
					MapArrayList<int, PropertyInfo> map = GetPropertiesMapList<T>(dTable);
					if (map.Count > 0)
					{
						foreach (DataRow row in dTable.Rows)
						{
							var element = ParseElement<T>(row, map);
							dataList.Add(element);
						}
					}
				}
				else
				{
					// Fields are the default, and this mode also reaches auto-property backing
					// fields, because ParseFieldName turns "<Name>k__BackingField" into "Name".
					MapArrayList<int, FieldInfo> map = GetFieldsMapList<T>(dTable);
					if (map.Count > 0)
					{
						foreach (DataRow row in dTable.Rows)
						{
							var element = ParseElement<T>(row, map);
							dataList.Add(element);
						}
					}
				}
			}

			return dataList;
		}

		/// <summary>
		/// A null table or a table with no matching columns returns an empty list before
		/// keyFieldName is ever checked.
		/// </summary>
		public static SortedList<TKey, TValue> ToSortedList<TKey, TValue>(this DataTable dTable, string keyFieldName, bool useProperties = false)
		{
			if (useProperties)
				return dTable.ToSortedListFromProperties<TKey, TValue>(keyFieldName);
			else
				return dTable.ToSortedListFromFields<TKey, TValue>(keyFieldName);
		}

		private static SortedList<TKey, TValue> ToSortedListFromFields<TKey, TValue>(this DataTable dTable, string keyFieldName)
		{
			var dataList = new SortedList<TKey, TValue>();

			if (dTable != null)
			{
				if (string.IsNullOrEmpty(keyFieldName))
					throw new ArgumentException("KeyFieldName cannot be null or blank.");

				MapArrayList<int, FieldInfo> map = GetFieldsMapList<TValue>(dTable);
				if (map.Count > 0)
				{
					MapItem<int, FieldInfo> keyField = null;
					// The key member is looked for only among mapped members, so it must exist on
					// TValue and also have a column. The comparison is case-sensitive against the
					// normalized name: field "id" matches keyFieldName "Id", not "id".
					foreach(MapItem<int, FieldInfo> el in map)
					{	if (ParseFieldName(el.Value.Name) == keyFieldName)
						{
							keyField = el;
							break;
						}
					}
					if (keyField == null)
						throw new ArgumentException(string.Format("Cannot find KeyFieldName '{0}' of type {1}", keyFieldName, typeof(TKey).Name));
					foreach (DataRow row in dTable.Rows)
					{
						var element = ParseElement<TKey, TValue>(row, map, keyField);
						// SortedList.Add throws ArgumentException when two rows share a key, and
						// ArgumentNullException when a DBNull key cell leaves a reference-type key
						// null.
						dataList.Add(element.Key, element.Value);
					}
				}
			}

			return dataList;
		}

		private static SortedList<TKey, TValue> ToSortedListFromProperties<TKey, TValue>(this DataTable dTable, string keyFieldName)
		{
			var dataList = new SortedList<TKey, TValue>();

			if (dTable != null)
			{
				if (string.IsNullOrEmpty(keyFieldName))
					throw new ArgumentException("KeyFieldName cannot be null or blank.");

				MapArrayList<int, PropertyInfo> map = GetPropertiesMapList<TValue>(dTable);
				if (map.Count > 0)
				{
					MapItem<int, PropertyInfo> keyField = null;
					foreach (MapItem<int, PropertyInfo> el in map)
					{
						// Columns were matched on the raw property name, but the key comparison
						// normalizes it. So property "code" is found by keyFieldName "Code".
						if (ParseFieldName(el.Value.Name) == keyFieldName)
						{
							keyField = el;
							break;
						}
					}
					if (keyField == null)
						throw new ArgumentException(string.Format("Cannot find KeyFieldName '{0}' of type {1}", keyFieldName, typeof(TKey).Name));
					foreach (DataRow row in dTable.Rows)
					{
						var element = ParseElement<TKey, TValue>(row, map, keyField);
						dataList.Add(element.Key, element.Value);
					}
				}
			}

			return dataList;
		}

		#endregion

		#region Helpers

		private static MapArrayList<int, FieldInfo> GetFieldsMapList<T>(DataTable dTable)
		{
			//create a list of all the columns in dTable
			//use the column's index as the key (sort the list by index)
			//the value will be an object representing all the relevent info about those columns
			var map = new MapArrayList<int, FieldInfo>();

			// The instance is created before the column check, so a reference type without a
			// public parameterless constructor throws here.
			T obj = Activator.CreateInstance<T>();

			//verify if 'T' has all the attributes used as columns available in dTable
			if (dTable == null || dTable.Columns.Count == 0)
				return map;

			foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
			{	//get all the non-visible object's internal fields (or backing fields)
				// Only private and internal fields are mapped; protected ones are skipped.
				// GetFields does not return private fields declared on base classes, so those are
				// never mapped.
				if (field.IsAssembly || field.IsPrivate)
				{
					//check if the backing field maps to a visible property
					string modifiedFieldName = ParseFieldName(field.Name);

					// A field with no column of the same name is left out, so extra members and
					// extra columns are both tolerated.
					int indexInTable = dTable.Columns.IndexOf(modifiedFieldName);
					if (indexInTable >= 0)
					{
						map.BinaryAdd(indexInTable, field);
					}
				}
			}

			return map;
		}

		private static MapArrayList<int, PropertyInfo> GetPropertiesMapList<T>(DataTable dTable)
		{
			//create a list of all the columns in dTable
			//use the column's index as the key (sort the list by index)
			//the value will be an object representing all the relevent infor about those columns
			var map = new MapArrayList<int, PropertyInfo>();

			T obj = Activator.CreateInstance<T>();

			//verify if 'T' has all the attributes used as columns available in dTable
			if (dTable == null || dTable.Columns.Count == 0)
				return map;

			foreach (PropertyInfo property in typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public))
			{
				//get all the object's properties (must be visible)
				if (property.CanWrite)
				{
					int indexInTable = dTable.Columns.IndexOf(property.Name);
					if (indexInTable >= 0)
					{
						map.BinaryAdd(indexInTable, property);
					}
				}
			}

			return map;
		}
		
		
		/// <summary>
		/// Upper-cases the first character, removes "_Renamed" when the name ends with it, and
		/// keeps only the text between "&lt;" and "&gt;". For example,
		/// "&lt;title&gt;k__BackingField" gives "title" (the '&lt;' is what gets upper-cased), and
		/// "count_Renamed" gives "Count".
		/// </summary>
		internal static string ParseFieldName(string fieldName)
		{
			fieldName = fieldName.ToUpper()[0] + fieldName.Remove(0, 1);

			if (fieldName.EndsWith("_Renamed"))
				fieldName = fieldName.Replace("_Renamed", string.Empty);

			int indexStart = fieldName.IndexOf("<");
			// ">" is searched for only when "<" is present, and it must come after "<"; otherwise
			// the name passes through unchanged.
			int indexEnd = (indexStart >= 0) ? fieldName.IndexOf(">") : -1;

			if (indexStart >= 0 && indexEnd > indexStart)
				fieldName = fieldName.Substring(indexStart + 1, indexEnd - indexStart - 1);

			return fieldName;
		}

		/// <summary>
		/// A DBNull cell leaves the member at whatever the constructor set. A FormatException is
		/// rethrown with the cell value, target type and member name. Other conversion errors, such
		/// as InvalidCastException or OverflowException, pass through unchanged.
		/// </summary>
		private static T ParseElement<T>(DataRow row, MapArrayList<int, FieldInfo> columnIndexFieldInfoMapList)
		{
			T obj = Activator.CreateInstance<T>();

			foreach (MapItem<int, FieldInfo> mapItem in columnIndexFieldInfoMapList)
			{
				try 
				{	object objValue;
					objValue = row[mapItem.Key];
					if (objValue != DBNull.Value)
					{
						mapItem.Value.SetValue(obj, ConvertFieldValueToValueType(mapItem.Value.FieldType, objValue, mapItem.Value.Name));
					}
				}
				catch (FormatException ex)
				{
					throw new FormatException(string.Format("Cannot convert '{0}' to type {1} for the field {2}", row[mapItem.Key],
						mapItem.Value.FieldType, mapItem.Value.Name), ex);
				}
			}

			return obj;
		}

		/// <summary>
		/// Property counterpart of the field overload above; values are written through the setters
		/// with no index arguments.
		/// </summary>
		private static T ParseElement<T>(DataRow row, MapArrayList<int, PropertyInfo> columnIndexPropertyInfoMapList)
		{
			T obj = Activator.CreateInstance<T>();

			foreach (MapItem<int, PropertyInfo> mapItem in columnIndexPropertyInfoMapList)
			{
				try
				{	object objValue;
					objValue = row[mapItem.Key];
					if (objValue != DBNull.Value)
					{
						mapItem.Value.SetValue(obj, ConvertFieldValueToValueType(mapItem.Value.PropertyType, objValue, mapItem.Value.Name), default(object[]));
					}
				}
				catch (FormatException ex)
				{
					throw new FormatException(string.Format("Cannot convert '{0}' to type {1} for the field {2}", row[mapItem.Key],
						mapItem.Value.PropertyType, mapItem.Value.Name), ex);
				}
			}

			return obj;
		}

		/// <summary>
		/// Also captures the converted value of keyField as the key, matched by reference to the
		/// map item found by the caller. If that cell is DBNull, the key stays default(TKey).
		/// </summary>
		private static KeyValuePair<TKey, TValue> ParseElement<TKey, TValue>(DataRow row, MapArrayList<int, FieldInfo> columnIndexFieldInfoMapList, MapItem<int, FieldInfo> keyField)
		{
			TKey key = default(TKey);
			TValue value = Activator.CreateInstance<TValue>();

			foreach (MapItem<int, FieldInfo> mapItem in columnIndexFieldInfoMapList)
			{
				try
				{
					object objValue;
					objValue = row[mapItem.Key];
					if (objValue != DBNull.Value)
					{
						object newValue = ConvertFieldValueToValueType(mapItem.Value.FieldType, objValue, mapItem.Value.Name);
						// The cast unboxes, so TKey must be exactly the member's type; an int
						// member with TKey long throws InvalidCastException.
						if (mapItem == keyField)
							key = (TKey)newValue;
						mapItem.Value.SetValue(value, newValue);
					}
				}
				catch (FormatException ex)
				{
					throw new FormatException(string.Format("Cannot convert '{0}' to type {1} for the field {2}", row[mapItem.Key],
						mapItem.Value.FieldType, mapItem.Value.Name), ex);
				}
			}

			return new KeyValuePair<TKey, TValue>(key, value);
		}

		private static KeyValuePair<TKey, TValue> ParseElement<TKey, TValue>(DataRow row, MapArrayList<int, PropertyInfo> columnIndexPropertyInfoMapList, MapItem<int, PropertyInfo> keyField)
		{
			TKey key = default(TKey);
			TValue value = Activator.CreateInstance<TValue>();

			foreach (MapItem<int, PropertyInfo> mapItem in columnIndexPropertyInfoMapList)
			{
				try
				{
					object objValue;
					objValue = row[mapItem.Key];
					if (objValue != DBNull.Value)
					{
						object newValue = ConvertFieldValueToValueType(mapItem.Value.PropertyType, objValue, mapItem.Value.Name);
						if (mapItem == keyField)
							key = (TKey)newValue;
						mapItem.Value.SetValue(value, newValue, null);
					}
				}
				catch (FormatException ex)
				{
					throw new FormatException(string.Format("Cannot convert '{0}' to type {1} for the field {2}", row[mapItem.Key],
						mapItem.Value.PropertyType, mapItem.Value.Name), ex);
				}
			}

			return new KeyValuePair<TKey, TValue>(key, value);
		}

		/// <summary>
		/// Picks a conversion by the member's declared type. A cell whose runtime type already
		/// matches is returned untouched. Types not listed, such as decimal? or double?, fall to
		/// the last branch unconverted, so the cell's type must already be assignable to the
		/// member.
		/// </summary>
		private static object ConvertFieldValueToValueType(Type fieldType, object fieldValue, string fieldName)
		{
			if (fieldType == fieldValue.GetType())
			{	//if the type is the same as the object type
				return fieldValue;
			}
			else if (fieldType == typeof(string))
			{	//strings are conversted from a variety of types
				return Convert.ToString(fieldValue);
			}
			else if (fieldType == typeof(int) || fieldType == typeof(int?))
			{
				return Convert.ToInt32(fieldValue);
			}
			else if (fieldType == typeof(decimal))
			{
				return Convert.ToDecimal(fieldValue);
			}
			else if (fieldType == typeof(double))
			{
				return Convert.ToDouble(fieldValue);
			}
			else if (fieldType == typeof(float))
			{
				return Convert.ToSingle(fieldValue);
			}
			else if (fieldType == typeof(DateTime))
			{
				return Convert.ToDateTime(fieldValue);
			}
			else if (fieldType == typeof(DateTime?))
			{
				// A DateTime cell for a DateTime? member misses the first check, because the boxed
				// cell's type is DateTime, so it is returned from here as is.
				if (fieldValue is DateTime || fieldValue is DateTime?)
					return fieldValue;
				else
					return Convert.ToDateTime(fieldValue);
			}
			else if (fieldType == typeof(bool))
			{	//bools on the database are stored as either ones or zeros
				return AdvConvert.ToBoolean(fieldValue);
			}
			else if (fieldType == typeof(bool?))
			{	//bools on the database are stored as either ones or zeros
				return fieldValue == null ? (object)null : AdvConvert.ToBoolean(fieldValue);
			}
			else if (fieldType == typeof(long))
			{
				return Convert.ToInt64(fieldValue);
			}
			else if (fieldType == typeof(long?))
			{
				return fieldValue == null ? (long?)null : Convert.ToInt64(fieldValue);
			}
			else if (fieldType == typeof(byte[]))
			{
				return fieldValue;
			}
			else if (fieldType == typeof(Guid) || fieldType == typeof(Guid?))
			{
				return fieldValue;
			}
			else if (fieldType == typeof(System.Drawing.Color) || fieldType == typeof(Color?))
			{
				return ExtendedGraphics.ParseColor(Convert.ToString(fieldValue), Color.Empty);
			}
			else //attempt to return as is, using a generic object
				return fieldValue;
		}
		
		/// <summary>
		/// Disposes every IDisposable value in the non-public instance fields of obj, and writes
		/// default(T) back over non-primitive values; primitive values are left alone. A null obj
		/// is ignored.
		/// </summary>
		private static void ClearElementFromFields<T>(T obj)
		{
			if (obj == null)
				return;

			foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
			{//get all the non-visible object's internal fields (or backing fields)
				object value = field.GetValue(obj);
				if (value != null)
				{
					if (value is IDisposable)
						((IDisposable)value).Dispose();
					if (!value.GetType().IsPrimitive)
						field.SetValue(obj, default(T));
				}
				value = null;
			}
		}

		/// <summary>
		/// Does the same over public properties that can be both read and written.
		/// </summary>
		private static void ClearElementFromProperties<T>(T obj)
		{
			if (obj == null)
				return;

			foreach (PropertyInfo property in typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public))
			{//get all the object's properties (must be visible)
				if (property.CanRead && property.CanWrite)
				{
					object value = property.GetValue(obj, null);
					if (value != null)
					{
						if (value is IDisposable)
							((IDisposable)value).Dispose();
						if (!value.GetType().IsPrimitive)
							property.SetValue(obj, default(T), null);
					}
					value = null;
				}
			}
		}
		#endregion
	}
}
