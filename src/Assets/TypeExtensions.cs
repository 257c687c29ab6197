using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Object = UnityEngine.Object;
using Debug = UnityEngine.Debug;

namespace Assets
{
    /// <summary>
    /// Type utilities.
    /// </summary>
    public static class TypeExtensions
    {
        /// <summary>
        /// Is the object a number?
        /// </summary>
        /// <param name="o">Object.</param>
        /// <param name="includeEnums">True if enums count as numeric.</param>
        /// <returns>True if the specified object is numeric.</returns>
        public static bool IsNumericType(this Type o, bool includeEnums = false)
        {
            // Enums report their underlying integer TypeCode, so without this check every enum
            // would count as numeric.
            if ( !includeEnums && o.IsEnum )
                return false;

            // Char, Boolean and nullable types fall through to false; a nullable int reports
            // TypeCode.Object.
            switch ( Type.GetTypeCode(o) )
            {
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns all fields for given class (or any specific parent class) and also for all nested classes, 
        /// which can also be restricted to only look for first level nesting
        /// </summary>
        /// <param name="t">Type for which to get fields</param>
        /// <param name="typeToStop">If set, progress to this Type as class will be stopped (not included, but also all further ancestors are no longer recursed for fields)</param>
        /// <param name="getFirstLevelNestedClassesFields">if false, will not further recurse into fields which are classes themself</param>
        public static IEnumerable<FieldInfo> GetAllFields(this Type t, Type typeToStop = null,
            bool getFirstLevelNestedClassesFields = true)
        {
            // The base chain always ends here, because the BaseType of object is null.
            if ( t == null || t == typeToStop )
                return Enumerable.Empty<FieldInfo>();

            // DeclaredOnly makes each level of the hierarchy report only its own fields, so base
            // fields are not listed twice.
            BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            FieldInfo[] fis = t.GetFields(flags);
            IEnumerable<FieldInfo> nestedFIs = Enumerable.Empty<FieldInfo>();
            if ( getFirstLevelNestedClassesFields )
            {
                foreach ( FieldInfo fi in fis )
                {
                    if ( fi.FieldType.IsClass )
                        nestedFIs = nestedFIs.Concat(GetAllFields(fi.FieldType, typeToStop, false));
                }
            }
            // The result is built lazily, so reflection runs when the caller enumerates it.
            return fis.Concat(nestedFIs).Concat(GetAllFields(t.BaseType, typeToStop, getFirstLevelNestedClassesFields));
        }
    }
}
