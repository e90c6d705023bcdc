using System;
using System.Linq;
using System.Reflection;

namespace HelperLibrary
{
    public class CopyObject
    {
        /// <summary>
        /// Shared static flags. Changing DefaultFlags affects every caller that uses the overloads
        /// without flags.
        /// </summary>
        private static BindingFlags defaultFlags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        public static BindingFlags DefaultFlags
        {
            get { return CopyObject.defaultFlags; }
            set { CopyObject.defaultFlags = value; }
        }

        /// <summary>
        /// Update all fields of object source.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="destination"></param>
        public static void Update(object source, object destination)
        {
            Update(source, destination, DefaultFlags);
        }
        /// <summary>
        /// Update all fields of object source.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="destination"></param>
        public static void Update(object source, object destination, BindingFlags bFlags)
        {
            // Walks up to object, because GetFields does not return private fields that a base
            // type declares. Fields of the runtime type of source are set on destination, so
            // destination must be that type or a subtype, or SetValue throws.
            for (Type type = source.GetType(); type != null; type = type.BaseType)
            {
                UpdateForType(type, source, destination, bFlags);
            }
        }
        /// <summary>
        /// Update all fields of objectType type.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="source"></param>
        /// <param name="destination"></param>
        public static void UpdateForType(Type type, object source, object destination)
        {
            UpdateForType(type, source, destination, DefaultFlags);
        }
        /// <summary>
        /// Update all fields of objectType type.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="source"></param>
        /// <param name="destination"></param>
        public static void UpdateForType(Type type, object source, object destination, BindingFlags bFlags)
        {
            // This is a shallow copy: reference fields are shared, not cloned.
            FieldInfo[] fields = type.GetFields(bFlags);
            foreach (FieldInfo fi in fields)
            {
                fi.SetValue(destination, fi.GetValue(source));
            }
        }

        /// <summary>
        /// Equal all fields of object source with destination.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="destination"></param>
        public static bool Equal(object source, object destination)
        {
            return Equal(source, destination, defaultFlags);
        }
        /// <summary>
        /// Equal all fields of object source with destination.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="destination"></param>
        public static bool Equal(object source, object destination, BindingFlags bFlags)
        {
            // Returns false at the first type level that has a differing field. The comparison
            // uses object.Equals, so reference fields compare by their own Equals, often identity.
            for (Type type = source.GetType(); type != null; type = type.BaseType)
            {
                if (EqualForType(type, source, destination, bFlags) == false)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Equal all fields of objectType type all fields of object source with destination.
        /// Both has to be derived from same base class.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="source"></param>
        /// <param name="destination"></param>
        public static bool EqualForType(Type type, object source, object destination)
        {
            return EqualForType(type, source, destination, DefaultFlags);
        }
        /// <summary>
        /// Equal all fields of objectType type all fields of object source with destination.
        /// Both has to be derived from same base class.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="source"></param>
        /// <param name="destination"></param>
        public static bool EqualForType(Type type, object source, object destination, BindingFlags bFlags)
        {
            FieldInfo[] fields = type.GetFields(bFlags);
            foreach (FieldInfo fi in fields)
            {
                if (!object.Equals(fi.GetValue(destination), fi.GetValue(source)))
                    return false;
            }
            return true;
        }

    }
}
