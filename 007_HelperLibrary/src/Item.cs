/*
 * Wraps a value and an optional tag, plus display colors and a font, so the pair can be listed,
 * sorted, formatted and converted as if it were the value. Sorting goes through Compare: null
 * first, then DBNull, then Tags when both items have one, otherwise Values. CompareItemValue is a
 * separate comparer that looks only at Values. The IConvertible and IFormattable members pass
 * straight through to Value. Equals and GetHashCode are not overridden, so two items are equal
 * only when they are the same instance, and the non-generic Item fixes both type arguments to
 * object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace HelperLibrary
{
    /// <summary>
    /// Both type arguments are unconstrained, and the comparison and conversion members cast Tag or
    /// Value to IComparable or IConvertible at run time, so those members throw when the stored
    /// object lacks that interface.
    /// </summary>
    [Serializable]
    public class Item<TValue, TTag> : System.Collections.IComparer, IComparable, IFormattable, IConvertible,
        IComparable<Item<TValue, TTag>>, IEquatable<Item<TValue, TTag>>, ICloneable
    {
        /// <summary>
        /// Shown by ToString and used for conversion, formatting and, when Tags are missing,
        /// ordering.
        /// </summary>
        public TValue Value;

        /// <summary>
        /// Compare uses Tag ahead of Value when both items carry a non-null Tag.
        /// </summary>
        public TTag Tag;

        /// <summary>
        /// Orders items by Value alone and ignores Tag, through either the non-generic IComparer or
        /// the typed IComparer.
        /// </summary>
        public class CompareItemValue : System.Collections.IComparer, IComparer<Item>
        {
            #region IComparer<Item> Members

            public int Compare(object x, object y)
            {
                // Null sorts before everything, then DBNull before any other object: Compare(null,
                // item) is -1, two DBNulls give 0, and Compare(item, DBNull.Value) is 1.
                if (x == null)
                {
                    if (y == null)
                    {
                        return 0;
                    }

                    return -1;
                }
                else
                {
                    if (y == null)
                    {
                        return 1;
                    }
                    else
                    {
                        if (x is System.DBNull)
                        {
                            if (y is System.DBNull)
                            {
                                return 0;
                            }
                            else
                            {
                                return -1;
                            }
                        }
                        else
                        {
                            if (y is System.DBNull)
                            {
                                return 1;
                            }
                        }
                    }
                }

                // Both arguments are now non-null and not DBNull, and anything other than two
                // items of this generic type, or types derived from it, is rejected below.
                if (x is Item<TValue, TTag> && y is Item<TValue, TTag>)
                {
                    TValue v1 = ((Item<TValue, TTag>)x).Value;
                    TValue v2 = ((Item<TValue, TTag>)y).Value;

                    // Values get the same null-then-DBNull order as the items themselves, so an
                    // item with a null Value sorts ahead of one holding DBNull.
                    if (v1 == null)
                    {
                        if (v2 == null)
                        {
                            return 0;
                        }

                        return -1;
                    }
                    else
                    {
                        if (v2 == null)
                        {
                            return 1;
                        }
                        else
                        {
                            if (v1 is System.DBNull)
                            {
                                if (v2 is System.DBNull)
                                {
                                    return 0;
                                }
                                else
                                {
                                    return -1;
                                }
                            }
                            else
                            {
                                if (v2 is System.DBNull)
                                {
                                    return 1;
                                }
                            }                           
                        }
                    }

                    // v1 must implement IComparable; for example, int Values 3 and 7 give a
                    // negative result.
                    return ((IComparable)v1).CompareTo(v2);
                }
                else
                {
                    throw new Exception(
                        "Invalid Comparing object of type '" +
                        x.GetType().FullName +
                        "' with object with type '" +
                        y.GetType().FullName);
                }
            }

            #endregion

            #region IComparer<Item> Members


            /// <summary>
            /// Goes through the object overload so the null and DBNull rules also apply to typed
            /// calls.
            /// </summary>
            public int Compare(Item x, Item y)
            {
                return Compare((object)x, (object)y);
            }

            #endregion
        }

        /// <summary>
        /// Constructors that leave out colors or font keep the field initializers: window
        /// background, window text color and no font.
        /// </summary>
        public Item()
        {
        }

        public Item(TValue Value)
        {
            this.Value = Value;
        }

        public Item(TValue Value, TTag Tag)
        {
            this.Value = Value;
            this.Tag = Tag;
        }

        public Item(TValue Value, TTag Tag, Color BackColor)
        {
            this.Value = Value;
            this.Tag = Tag;
            this.BackColor = BackColor;
        }

        public Item(TValue Value, TTag Tag, Color BackColor, Color ForeColor)
        {
            this.Value = Value;
            this.Tag = Tag;
            this.BackColor = BackColor;
            this.ForeColor = ForeColor;
        }

        public Item(TValue Value, TTag Tag, Color BackColor, Color ForeColor, Font TextFont)
        {
            this.Value = Value;
            this.Tag = Tag;
            this.BackColor = BackColor;
            this.ForeColor = ForeColor;
            this.TextFont = TextFont;
        }

        /// <summary>
        /// A missing Value gives an empty string here, while the formatted overload below returns
        /// null.
        /// </summary>
        public override string ToString()
        {
            if(Value != null)
            {
                return Value.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Uses reference identity, which matches the inherited Equals; changing Value or Tag
        /// leaves the hash unchanged.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode ();
        }

        /// <summary>
        /// Uses the same null and DBNull order as CompareItemValue, but for two items it prefers
        /// Tags. For example, Tags 1 and 2 give a negative result whatever the Values. Tags null
        /// and 2 with Values "b" and "a" fall through to comparing "b" with "a", which is positive.
        /// If neither pair is complete, or an argument is not an item, it throws.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }

                return -1;
            }
            else
            {
                if (y == null)
                {
                    return 1;
                }
                else
                {
                    if (x is System.DBNull)
                    {
                        if (y is System.DBNull)
                        {
                            return 0;
                        }
                        else
                        {
                            return -1;
                        }
                    }
                    else
                    {
                        if (y is System.DBNull)
                        {
                            return 1;
                        }
                    }
                }
            }

            if (x is Item<TValue, TTag> && y is Item<TValue, TTag>)
            {
                if (((Item<TValue, TTag>)x).Tag != null && ((Item<TValue, TTag>)y).Tag != null)
                {
                    // The Tag of x must implement IComparable.
                    return ((IComparable)((Item<TValue, TTag>)x).Tag).CompareTo(((Item<TValue, TTag>)y).Tag);
                }

                if (((Item<TValue, TTag>)x).Value != null && ((Item<TValue, TTag>)y).Value != null)
                {
                    return ((IComparable)((Item<TValue, TTag>)x).Value).CompareTo(((Item<TValue, TTag>)y).Value);
                }
            }

            throw new Exception(
                "Invalid Comparing object of type '" + 
                x.GetType().FullName +
                "' with object with type '" +
                y.GetType().FullName);
        }

        #region IComparable Members

        /// <summary>
        /// this is never null, so a null or DBNull obj gives 1, and any other object that is not an
        /// item reaches the throw in Compare.
        /// </summary>
        public int CompareTo(object obj)
        {
            return Compare(this, obj);
        }

        #endregion

        #region IConvertible Members

        /// <summary>
        /// Reports Value's type code, so Convert methods treat the item as its Value.
        /// </summary>
        public TypeCode GetTypeCode()
        {
            return ((IConvertible)Value).GetTypeCode();
        }

        /// <summary>
        /// Each IConvertible member casts Value and forwards the call with the same provider, so
        /// the results and exceptions are those of the underlying value, and a null Value or one
        /// that is not IConvertible cannot be converted.
        /// </summary>
        public bool ToBoolean(IFormatProvider provider)
        {
            return((IConvertible)Value).ToBoolean(provider);
        }

        public byte ToByte(IFormatProvider provider)
        {
            return((IConvertible)Value).ToByte(provider);
        }

        public char ToChar(IFormatProvider provider)
        {
            return((IConvertible)Value).ToChar(provider);
        }

        public DateTime ToDateTime(IFormatProvider provider)
        {
            return((IConvertible)Value).ToDateTime(provider);
        }

        public decimal ToDecimal(IFormatProvider provider)
        {
            return((IConvertible)Value).ToDecimal(provider);
        }

        public double ToDouble(IFormatProvider provider)
        {
            return((IConvertible)Value).ToDouble(provider);
        }

        public short ToInt16(IFormatProvider provider)
        {
            return((IConvertible)Value).ToInt16(provider);
        }

        public int ToInt32(IFormatProvider provider)
        {
            return((IConvertible)Value).ToInt32(provider);
        }

        public long ToInt64(IFormatProvider provider)
        {
            return((IConvertible)Value).ToInt64(provider);
        }

        public sbyte ToSByte(IFormatProvider provider)
        {
            return((IConvertible)Value).ToSByte(provider);
        }

        public float ToSingle(IFormatProvider provider)
        {
            return((IConvertible)Value).ToSingle(provider);
        }

        public string ToString(IFormatProvider provider)
        {
            return((IConvertible)Value).ToString(provider);
        }

        public object ToType(Type conversionType, IFormatProvider provider)
        {
            return((IConvertible)Value).ToType(conversionType, provider);
        }

        public ushort ToUInt16(IFormatProvider provider)
        {
            return((IConvertible)Value).ToUInt16(provider);
        }

        public uint ToUInt32(IFormatProvider provider)
        {
            return((IConvertible)Value).ToUInt32(provider);
        }

        public ulong ToUInt64(IFormatProvider provider)
        {
            return((IConvertible)Value).ToUInt64(provider);
        }

        #endregion

        #region IFormattable Members

        /// <summary>
        /// A Value that is not IFormattable ignores format and provider and uses its plain
        /// ToString.
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            if (Value == null)
            {
                return null;
            }
            return Value is IFormattable ? ((IFormattable)Value).ToString(format,formatProvider) : Value.ToString();
        }

        #endregion

        #region IComparable<Item> Members

        /// <summary>
        /// Goes through the object overload, so the Tag-first rules in Compare apply.
        /// </summary>
        public int CompareTo(Item<TValue, TTag> other)
        {
            return CompareTo((object)other);
        }

        #endregion

        #region IEquatable<Item> Members

        /// <summary>
        /// Equals(object) is inherited unchanged, so this is reference equality: two separate items
        /// with equal Value and Tag are not equal.
        /// </summary>
        public bool Equals(Item<TValue, TTag> other)
        {
            return this.Equals((object)other);
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// The clone has the same type as the original. TextFont and reference-type Values and
        /// Tags are shared with the original.
        /// </summary>
        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        #endregion

		public Color BackColor				= SystemColors.Window;
		public Color ForeColor				= SystemColors.WindowText;
        /// <summary>
        /// Null unless given to the five-argument constructor or set directly.
        /// </summary>
        public Font TextFont;
	}

    /// <summary>
    /// Non-generic form with object Value and Tag; its constructors set the inherited fields, and
    /// it is the type CompareItemValue's typed Compare accepts.
    /// </summary>
    [Serializable]
    public class Item : Item<object, object>
    {
        public Item()
        {
        }

        public Item(object Value)
        {
            this.Value = Value;
        }

        public Item(object Value, object Tag)
        {
            this.Value = Value;
            this.Tag = Tag;
        }

        public Item(object Value, object Tag, Color BackColor)
        {
            this.Value = Value;
            this.Tag = Tag;
            this.BackColor = BackColor;
        }

        public Item(object Value, object Tag, Color BackColor, Color ForeColor)
        {
            this.Value = Value;
            this.Tag = Tag;
            this.BackColor = BackColor;
            this.ForeColor = ForeColor;
        }

        public Item(object Value, object Tag, Color BackColor, Color ForeColor, Font TextFont)
        {
            this.Value = Value;
            this.Tag = Tag;
            this.BackColor = BackColor;
            this.ForeColor = ForeColor;
            this.TextFont = TextFont;
        }
    }
}
