/*
 * Converts values of one type parameter to and from strings, for storing simple values as text.
 * Serialize writes booleans as "1"/"0", DateTime and TimeSpan as tick counts and enumerations as
 * numbers, and the deserialize path reads those forms back. Deserialize first tries the lenient
 * TryConvertToType chain, which sends each target type to its own parsing helper. Only if that
 * fails does it fall back to ConvertToType, whose Convert calls can throw. The class is static and
 * generic, so each closed type such as TypeConverter<int> has its own copy but keeps no state
 * between calls.
 */
using System;
using System.Linq;

namespace HelperLibrary
{
    public static class TypeConverter<T>
    {
        /// <summary>
        /// Returns default(T) for null and the parsed value when the lenient parse succeeds;
        /// otherwise ConvertToType runs, so unreadable text can end in an exception rather than a
        /// default. For example, T=int and "2.7" gives 2 through the double fallback in
        /// TryConvertToInt32.
        /// </summary>
        public static T Deserialize(string value)
        {
            var type = typeof(T);
            if (value == null) return default(T);
            object result;
            // default(T) is passed as the value to report for blank input, so "  " gives 0 for int
            // and null for int?.
            if (TryConvertToType(value, type, out result, default(T)))
                return (T)result;

            // Reached only when the lenient parse returned false; ConvertToType gets the same
            // string and its Convert calls decide whether to throw.
            return (T)ConvertToType(value, type);
        }
        /// <summary>
        /// Returns null for a null value and throws NotSupportedException for any type not matched
        /// below. The checks run in order, so bool, DateTime and TimeSpan get their special forms
        /// before the general ToString branch.
        /// </summary>
        public static string Serialize(T value)
        {
            var type = typeof(T); if (value == null) return null;
            // The "1"/"0" form reads back through TryConvertToBool's integer branch, where any
            // non-zero number is true.
            if (value is bool) return (bool)(object)value ? "1" : "0";
            // Ticks are read back by TryConvertToDateTime, which treats any whole number as a tick
            // count.
            if (value is DateTime) return ((DateTime)(object)value).Ticks.ToString();
            if (value is TimeSpan) return ((TimeSpan)(object)value).Ticks.ToString();
            // The value is written as its number, whatever the enumeration's underlying type.
            if (type.IsEnum) return ((Enum)(object)value).ToString("D");
            // This branch also takes Nullable<> types; a DateTime? or TimeSpan? holding a value
            // already matched the ticks branches above, because the is test sees the underlying
            // value.
            if (type.IsPrimitive || IsTypeNullable(type)
                || value is string || value is char || value is decimal) return value.ToString();
            throw new NotSupportedException(string.Format("Cannot serialize this type '{0}'", type.Name));
        }
        /// <summary>
        /// Strict fallback that maps each listed type to its System.Convert method and sends any
        /// other type to Convert.ChangeType. Convert's string overloads throw FormatException or
        /// OverflowException on text they cannot read.
        /// </summary>
        private static object ConvertToType(object value, Type type)
        {
            if (type == typeof(bool)) return Convert.ToBoolean(value);
            if (type == typeof(int)) return Convert.ToInt32(value);
            if (type == typeof(long)) return Convert.ToInt64(value);
            if (type == typeof(short)) return Convert.ToInt16(value);
            if (type == typeof(byte)) return Convert.ToByte(value);
            if (type == typeof(char)) return Convert.ToChar(value);
            if (type == typeof(DateTime)) return Convert.ToDateTime(value);
            if (type == typeof(decimal)) return Convert.ToDecimal(value);
            if (type == typeof(double)) return Convert.ToDouble(value);
            if (type == typeof(sbyte)) return Convert.ToSByte(value);
            if (type == typeof(float)) return Convert.ToSingle(value);
            if (type == typeof(string)) return Convert.ToString(value);
            if (type == typeof(ushort)) return Convert.ToUInt16(value);
            if (type == typeof(uint)) return Convert.ToUInt32(value);
            if (type == typeof(ulong)) return Convert.ToUInt64(value);

            return Convert.ChangeType(value, type);
        }
        /// <summary>
        /// Returns true with the parsed value in result, or false with result set back to
        /// defaultValue. Blank text counts as success and yields defaultValue for every type except
        /// string and char, which are checked first.
        /// </summary>
        private static bool TryConvertToType(string value, Type type, out object result, object defaultValue)
        {
            result = defaultValue;
            // A string target takes the text unchanged, blanks included, so it never reaches the
            // blank test.
            if (type == typeof(string)) { result = value; return true; }

            char charVal;
            // char.TryParse only accepts exactly one character, so a single space becomes ' ' here
            // before the blank rule could turn it into the default.
            if (type == typeof(char) && char.TryParse(value, out charVal)) { result = charVal; return true; }
            if (IsNullOrWhiteSpace(value)) return true;

            // For Nullable<X> the parse recurses on X while passing the same defaultValue; if X
            // fails, no branch below matches a Nullable type and the method returns false.
            if (IsTypeNullable(type))
            {
                var underlying = type.GetGenericArguments();
                if (underlying != null && underlying.Length == 1)
                {
                    var baseType = underlying.First();
                    if (TryConvertToType(value, baseType, out result, defaultValue))
                        return true;
                }
            }

            if (type == typeof(bool))
            {
                bool boolVal;
                if (TryConvertToBool(value, out boolVal)) { result = boolVal; return true; }
            }
            else if (type == typeof(int))
            {
                int intVal;
                if (TryConvertToInt32(value, out intVal)) { result = intVal; return true; }
            }
            else if (type == typeof(long))
            {
                long longVal;
                if (TryConvertToLong(value, out longVal)) { result = longVal; return true; }
            }
            else if (type == typeof(short))
            {
                short shortVal;
                if (TryConvertToInt16(value, out shortVal)) { result = shortVal; return true; }
            }
            else if (type == typeof(byte))
            {
                byte byteVal;
                // byte, decimal, double, sbyte and float use the plain TryParse only, so "True" or
                // "2.7" fails for byte although the int helpers accept both.
                if (byte.TryParse(value, out byteVal)) { result = byteVal; return true; }
            }
            else if (type == typeof(DateTime))
            {
                DateTime dateTimeVal;
                if (TryConvertToDateTime(value, out dateTimeVal)) { result = dateTimeVal; return true; }
            }
            else if (type == typeof(decimal))
            {
                decimal decimalVal;
                if (decimal.TryParse(value, out decimalVal)) { result = decimalVal; return true; }
            }
            else if (type == typeof(double))
            {
                double doubleVal;
                if (double.TryParse(value, out doubleVal)) { result = doubleVal; return true; }
            }
            else if (type == typeof(sbyte))
            {
                sbyte sbyteVal;
                if (sbyte.TryParse(value, out sbyteVal)) { result = sbyteVal; return true; }
            }
            else if (type == typeof(float))
            {
                float floatVal;
                if (float.TryParse(value, out floatVal)) { result = floatVal; return true; }
            }
            else if (type == typeof(ushort))
            {
                ushort ushortVal;
                if (TryConvertToUInt16(value, out ushortVal)) { result = ushortVal; return true; }
            }
            else if (type == typeof(uint))
            {
                uint uintVal;
                if (TryConvertToUInt32(value, out uintVal)) { result = uintVal; return true; }
            }
            else if (type == typeof(ulong))
            {
                ulong ulongVal;
                if (TryConvertToUInt64(value, out ulongVal)) { result = ulongVal; return true; }
            }
            else if (type == typeof(TimeSpan))
            {
                // Serialize writes a TimeSpan as ticks, so a whole number is read as ticks first.
                long longVal;
                TimeSpan timeSpanVal;
                if (long.TryParse(value, out longVal)) { result = new TimeSpan(longVal); return true; }
                // A string that is not a whole number, such as "01:30:00", falls to TimeSpan's own
                // text form.
                if (TimeSpan.TryParse(value, out timeSpanVal)) { result = timeSpanVal; return true; }
            }
            else if (type.IsEnum)
            {
                if (TryConvertToEnum(value, type, out result)) { return true; }
            }
            // Resets result because a helper may have written into it before failing, for example
            // TryConvertToEnum sets the enum's zero value.
            result = defaultValue;
            return false;
        }
        /// <summary>
        /// Accepts an exact member name, or any integer text; numeric text goes through Enum.Parse,
        /// which also accepts numbers that match no member. The Enum.IsDefined name test is case
        /// sensitive, so a name with different casing fails both number parses and returns false.
        /// </summary>
        private static bool TryConvertToEnum(string value, Type type, out object result)
        {
            // Activator.CreateInstance on an enum type gives its zero value.
            if (IsNullOrWhiteSpace(value)) result = Activator.CreateInstance(type);
            else if (Enum.IsDefined(type, value)) result = Enum.Parse(type, value, true);
            else
            {
                int intVal;
                if (int.TryParse(value, out intVal)) result = Enum.Parse(type, value, true);
                else
                {
                    long longVal;
                    // Numbers too large for int still parse here, which covers enums whose
                    // underlying type is long.
                    if (long.TryParse(value, out longVal)) result = Enum.Parse(type, value, true);
                    else
                    {
                        result = Activator.CreateInstance(type);
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Each integer helper tries bool words first, then an exact parse of its own type, then
        /// wider types narrowed by cast. For example, "True" gives 1 and "2.7" gives 2, because the
        /// cast from double drops the fraction.
        /// </summary>
        private static bool TryConvertToUInt64(string value, out ulong result)
        {
            if (IsNullOrWhiteSpace(value)) result = 0;
            else
            {
                bool boolVal;
                if (bool.TryParse(value, out boolVal)) result = (ulong)(boolVal ? 1 : 0);
                else
                {

                    if (ulong.TryParse(value, out result))
                        return true;

                    double doubleVal;
                    // Negative or fractional text that ulong.TryParse rejects comes through
                    // double, so "5.9" becomes 5.
                    if (double.TryParse(value, out doubleVal))
                        result = (ulong)doubleVal;
                    else return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Same order as the ulong helper, with a long step before double so whole numbers outside
        /// uint range are still accepted and then narrowed by the cast.
        /// </summary>
        private static bool TryConvertToUInt32(string value, out uint result)
        {
            if (IsNullOrWhiteSpace(value)) result = 0;
            else
            {
                bool boolVal;
                if (bool.TryParse(value, out boolVal)) result = (uint)(boolVal ? 1 : 0);
                else
                {
                    if (uint.TryParse(value, out result)) return true;

                    long longVal;
                    if (long.TryParse(value, out longVal))
                        result = (uint)longVal;
                    else
                    {
                        double doubleVal;
                        if (double.TryParse(value, out doubleVal)) result = (uint)doubleVal;
                        else return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Follows the uint helper's order: bool words, ushort, long with a narrowing cast, then
        /// double.
        /// </summary>
        private static bool TryConvertToUInt16(string value, out ushort result)
        {
            if (IsNullOrWhiteSpace(value)) result = 0;
            else
            {
                bool boolVal;
                if (bool.TryParse(value, out boolVal)) result = (ushort)(boolVal ? 1 : 0);
                else
                {
                    if (ushort.TryParse(value, out result)) return true;

                    long longVal;
                    if (long.TryParse(value, out longVal))
                        result = (ushort)longVal;
                    else
                    {
                        double doubleVal;
                        if (double.TryParse(value, out doubleVal)) result = (ushort)doubleVal;
                        else return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Tries bool words, then any number where zero is false and anything else is true, then
        /// the first letter. So "2" gives true, "0.0" gives false, "yes" fails, and "Tuesday" gives
        /// true because only its leading "t" is checked.
        /// </summary>
        private static bool TryConvertToBool(string value, out bool result)
        {
            if (IsNullOrWhiteSpace(value)) result = false;
            else
            {
                if (bool.TryParse(value, out result)) return true;
                int intVal;
                if (int.TryParse(value, out intVal)) result = intVal == 0 ? false : true;
                else
                {
                    long longVal;
                    if (long.TryParse(value, out longVal)) result = longVal == 0 ? false : true;
                    else
                    {
                        double doubleVal;
                        if (double.TryParse(value, out doubleVal)) result = doubleVal == 0 ? false : true;
                        else
                        {
                            if (value.StartsWith("t", StringComparison.InvariantCultureIgnoreCase)) result = true;
                            else if (value.StartsWith("f", StringComparison.InvariantCultureIgnoreCase)) result = false;
                            else return false;
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Follows the ushort helper's order with int as the exact type; "9.99" gives 9.
        /// </summary>
        private static bool TryConvertToInt32(string value, out int result)
        {
            if (IsNullOrWhiteSpace(value)) result = 0;
            else
            {
                bool boolVal;
                if (bool.TryParse(value, out boolVal)) result = boolVal ? 1 : 0;
                else
                {
                    if (int.TryParse(value, out result)) return true;

                    long longVal;
                    if (long.TryParse(value, out longVal))
                        result = (int)longVal;
                    else
                    {
                        double doubleVal;
                        if (double.TryParse(value, out doubleVal)) result = (int)doubleVal;
                        else return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// After the numeric steps, date and time text is turned into ticks. DateTime is tried
        /// before TimeSpan, so a string both accept yields the DateTime's ticks.
        /// </summary>
        private static bool TryConvertToLong(string value, out long result)
        {
            if (IsNullOrWhiteSpace(value)) result = 0;
            else
            {
                bool boolVal;
                if (bool.TryParse(value, out boolVal)) result = (boolVal ? 1 : 0);
                else
                {
                    if (long.TryParse(value, out result)) return true;

                    double doubleVal;
                    if (double.TryParse(value, out doubleVal)) result = (long)doubleVal;
                    else
                    {
                        DateTime dateTime;
                        if (DateTime.TryParse(value, out dateTime)) result = dateTime.Ticks;
                        else
                        {
                            TimeSpan timespan;
                            if (TimeSpan.TryParse(value, out timespan)) result = timespan.Ticks;
                            else return false;
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Same order as the int helper with short as the exact type, so "-3.5" gives -3 through
        /// the double step.
        /// </summary>
        private static bool TryConvertToInt16(string value, out short result)
        {
            if (IsNullOrWhiteSpace(value)) result = 0;
            else
            {
                bool boolVal;
                if (bool.TryParse(value, out boolVal)) result = (short)(boolVal ? 1 : 0);
                else
                {

                    if (short.TryParse(value, out result)) return true;

                    long longVal;
                    if (long.TryParse(value, out longVal))
                        result = (short)longVal;
                    else
                    {
                        double doubleVal;
                        if (double.TryParse(value, out doubleVal)) result = (short)doubleVal;
                        else return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// A whole number is read as ticks first, which matches the form Serialize writes. So "0"
        /// gives DateTime.MinValue instead of being tried as a date string.
        /// </summary>
        private static bool TryConvertToDateTime(string value, out DateTime result)
        {
            if (IsNullOrWhiteSpace(value)) result = new DateTime();
            else
            {
                long longVal;
                if (long.TryParse(value, out longVal)) result = new DateTime(longVal);
                else
                {
                    if (DateTime.TryParse(value, out result)) return true;

                    TimeSpan timespan;
                    // Text that only parses as a duration becomes a DateTime that many ticks after
                    // 1 January of year 1.
                    if (TimeSpan.TryParse(value, out timespan))
                        result = new DateTime(timespan.Ticks);
                    else return false;
                }
            }
            return true;
        }
        /// <summary>
        /// True only for closed Nullable&lt;X&gt; types; Nullable's own open definition is also
        /// generic and would pass too.
        /// </summary>
        private static bool IsTypeNullable(Type type)
        {
            return type != null &&
                type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
        }
        /// <summary>
        /// Trim strips all leading and trailing whitespace, so tabs and newlines count as blank as
        /// well as spaces.
        /// </summary>
        private static bool IsNullOrWhiteSpace(string str)
        {
            return str == null || str.Length == 0 || str.Trim().Length == 0;
        }
    }
}
