/*
 * Releases what an object refers to by setting its reference-typed fields to null through
 * reflection. Both methods first cast the argument to T, so an object of an unrelated type throws,
 * and a null argument returns at once. One method also clears static fields, the other clears only
 * instance fields.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace obterix
{
    public class GCMgr
    {
        public static void SetFieldsNull<T>(object obj)
        {
            if (obj == null)
            {
                return;
            }
            T scope = (T)obj;
            // Static fields are shared by every instance of the type, so clearing them here
            // affects all objects of that type, not only obj.
            var fields = GetFieldsWithBase(scope.GetType(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            foreach (var field in fields)
            {
                // Value-type fields cannot hold null and constant fields cannot be written, so
                // both kinds are skipped.
                if (!field.FieldType.IsValueType && !field.IsLiteral)
                {
                    field.SetValue(obj, null);
                }

            }
        }

        private static List<FieldInfo> GetFieldsWithBase(System.Type type, BindingFlags flags)
        {
            var list = new List<FieldInfo>();
            for (; type != null; type = type.BaseType)
            {
                list.AddRange(type.GetFields(flags | BindingFlags.DeclaredOnly));
                flags &= ~BindingFlags.Static;
            }
            return list;
        }

        public static void SetFieldsNull_WithoutStatic<T>(object obj)
        {
            if (obj == null)
            {
                return;
            }
            T scope = (T)obj;
            var fields = scope.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            foreach (var field in fields)
            {
                if (!field.FieldType.IsValueType && !field.IsLiteral)
                {
                    field.SetValue(obj, null);
                }
            }
        }
    }
}
