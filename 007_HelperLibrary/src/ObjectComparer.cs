using HelperLibrary.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace HelperLibrary
{ 
    /// <summary>
    /// <see href="https://stackoverflow.com/questions/8816283/best-way-to-compare-two-instances-of-a-reference-type"/>
    /// </summary>
    public class ObjectComparer<T>
    {
        public BindingFlags BindingFlags { get; protected set; }
        public ArrayList<string> SkipFields { get; protected set; }

        MapArrayList<string, FieldInfo> mapList;

        /// <summary>
        /// Compares the non-public instance fields of two objects, except the skipped ones.
        /// </summary>
        /// <param name="flags"></param>
        /// <param name="skipFields">Fields to skip. Properties marked with the IgnoreEquality attribute are always skipped as well.</param>
        public ObjectComparer(BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance, string[] skipFields = null)
        {
            BindingFlags = flags;
            SkipFields = new ArrayList<string>();

            if (skipFields != null && skipFields.Length > 0)
                SkipFields.AddRange(skipFields);

            // Properties marked IgnoreEquality are added by their property name, so they match
            // fields only when ParseFieldName maps the field to that name.
            SkipFields.AddRange(typeof(T).GetProperties().Where(x => Attribute.IsDefined(x, typeof(IgnoreEqualityAttribute))).Select(x => x.Name).ToList());

            // Sorting is required because GetMapList uses a binary search on this list; duplicates
            // are removed after sorting.
            SkipFields.Sort();
            SkipFields.RemoveDuplicate();

            mapList = GetMapList(SkipFields);
        }

        /// <summary>
        /// Always scans non-public instance fields and ignores the BindingFlags property. Only
        /// private and internal fields are kept.
        /// </summary>
        static MapArrayList<string, FieldInfo> GetMapList(ArrayList<string> skipFields)
        {
            MapArrayList<string, FieldInfo> mapList = new MapArrayList<string, FieldInfo>();

            // Requires T to have a public parameterless constructor, otherwise it throws; the
            // created instance is discarded.
            Activator.CreateInstance<T>();
            string name;
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (field.IsAssembly || field.IsPrivate)
                {
                    name = DataTableEx.ParseFieldName(field.Name);

                    if (skipFields == null || skipFields.BinarySearch(name) < 0)
                    {
                        // Keyed by the parsed field name and kept sorted.
                        mapList.BinaryAdd(name, field);
                    }
                }
            }

            return mapList;
        }

        /// <summary>
        /// If both values are null or DBNull, they are considered identical.
        /// </summary>
        /// <param name="x">An object of type T or DBNull.Value.</param>
        /// <param name="y">An object of type T or DBNull.Value.</param>
        /// <returns></returns>
        public bool AreIdentical(object x, object y)
        {
            // Any mix of null and DBNull counts as identical, and either one against a real object
            // counts as different.
            if (x == null || x is DBNull)
            {
                if (y == null || y is DBNull)
                    return true;
                return false;
            }
            else if (y == null || y is DBNull)
            {
                return false;
            }

            // Throws InvalidCastException when an argument is neither T, null nor DBNull.
            T ox = (T)x, oy = (T)y;
            if (mapList.Count == 0)
            {
                // No mapped fields, so simply compare objects:
                return ox.Equals(oy);
            }

            foreach(MapItem<string, FieldInfo> FieldMapItem in mapList)
            {
                // Uses object.Equals per field, so reference-typed fields compare with their own
                // Equals and no deep comparison takes place.
                if (!object.Equals(FieldMapItem.Value.GetValue(ox), FieldMapItem.Value.GetValue(oy)))
                    return false;
            }

            return true;
        }
    }
}
