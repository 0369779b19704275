/*
 * Collects, as strings, the values of every public static field (constants included) declared in
 * the public nested types of Permissions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ParcelPrep.Web.Shared
{
    public static class Permissions
    {
        public static List<string> GetRegisteredPermissions()
        {
            var result = new List<string>();
            foreach (var fi in typeof(Permissions).GetNestedTypes().SelectMany(c => c.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)))
            {
                // Static fields need no instance, so null is passed. Null values are skipped,
                // duplicates are kept, and with no nested types the list is empty.
                var value = fi.GetValue(null);
                if (value != null)
                {
                    result.Add(value.ToString());
                }
            }

            return result;
        }
    }
}
