/*
 * Reflection helpers on Type: case-insensitive access to public instance properties, lookup of a
 * generic method by name, parameter types and generic argument count, and a short
 * assembly-qualified name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Konstrukt.Extensions
{
    internal static class TypeExtensions
    {
        /// <summary>
        /// Matching ignores case, so "name" finds Name; a missing property yields null.
        /// </summary>
        public static object GetPropertyValue(this System.Type type, object instance, string propertyName)
        {
            return type
                .GetProperty(
                    propertyName,
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase
                )
                ?.GetValue(instance);
        }

        public static void SetPropertyValue(this System.Type type, object instance, string propertyName, object value)
        {
            var prop = type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            // Read-only properties are skipped without error.
            if (prop.CanWrite)
            {
                prop.SetValue(instance, value);
            }
        }

        public static MethodInfo GetGenericMethod(this System.Type type,
            string name,
            System.Type[] genericArgTypes,
            System.Type[] paramTypes)
        {
            // Returns the first method with the given name, matching parameter types under
            // SimpleTypeComparer and the same number of generic arguments, or null; generic
            // arguments are counted, not compared.
            return type.GetMethods()
                .Where(m => m.Name == name)
                .Select(m => new { Method = m, ParamTypes = m.GetParameters().Select(x => x.ParameterType).ToArray(), GenericArgTypes = m.GetGenericArguments() })
                .Where(x => x.ParamTypes.Length == paramTypes.Length
                    && x.ParamTypes.SequenceEqual(
                        paramTypes,
                        new SimpleTypeComparer())
                    && x.GenericArgTypes.Length == genericArgTypes.Length)
                .Select(x => x.Method)
                .FirstOrDefault();
        }

        /// <summary>
        /// Gives "Namespace.TypeName, AssemblyName", with no version, culture or public key token.
        /// </summary>
        public static string ShortAssemblyQualifiedName(this System.Type type)
            => $"{type.FullName}, {type.Assembly.GetName().Name}";

        private class SimpleTypeComparer : IEqualityComparer<System.Type>
        {
            public bool Equals(System.Type x, System.Type y)
            {
                // Types match by assembly, namespace and name only, so an IEnumerable<TSource>
                // parameter equals IEnumerable<string>, since both are named IEnumerable`1.
                return x.Assembly == y.Assembly && x.Namespace == y.Namespace && x.Name == y.Name;
            }

            public int GetHashCode(System.Type obj) => System.HashCode.Combine(obj.Assembly, obj.Namespace, obj.Name);
        }
    }
}
