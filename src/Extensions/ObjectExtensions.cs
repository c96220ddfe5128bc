/*
 * Reads and writes object properties through a property config's getter and setter delegates when
 * present, otherwise by name through reflection. It also converts values to a property's type,
 * falling back to that type's default, and derives a repeatable Guid from an object's string form.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Konstrukt.Configuration;
using Umbraco.Extensions;

namespace Konstrukt.Extensions
{
    internal static class ObjectExtensions
    {
        public static object GetPropertyValue(this object instance, KonstruktPropertyConfig config)
        {
            // A configured getter takes precedence; the reflective lookup by property name is the
            // fallback.
            if(config.PropertyGetter != null)
            {
                return config.PropertyGetter(instance);
            }
            return GetPropertyValue(instance, config.PropertyInfo.Name);
        }

        public static object GetPropertyValue(this object instance, string propertyName)
        {
            return instance.GetType().GetPropertyValue(instance, propertyName);
        }

        public static void SetPropertyValue(this object instance, KonstruktPropertyConfig config, object value)
        {
            if (config.PropertySetter != null)
            {
                config.PropertySetter(instance, value);
            }
            else
            {
                SetPropertyValue(instance, config.PropertyInfo.Name, value);
            }
        }

        public static void SetPropertyValue(this object instance, string propertyName, object value)
        {
            instance.GetType().SetPropertyValue(instance, propertyName, value);
        }

        public static object AsPropertyType(this object value, KonstruktPropertyConfig property) {
            if(property == null) return null;

            // A null property gives null, a null value gives the type's default, and an exact type
            // match passes through. Anything else goes through TryConvertTo, and a failed
            // conversion also yields the default, such as 0 for an int property.
            var defaultValue = property.Type.GetDefaultValue();
            if(value == null) return defaultValue;
            if(value.GetType() == property.Type) return value;

            var valueAsPropertyType = value.TryConvertTo(property.Type);
            if(valueAsPropertyType.Success) return valueAsPropertyType.Result;
            return defaultValue;
        }

        public static Guid EncodeAsGuid(this object obj)
        {
            using (var provider = SHA1.Create())
            {
                var inputBytes = Encoding.Default.GetBytes(obj.ToString());
                var hashBytes = provider.ComputeHash(inputBytes);
                
                // Need to add this as SHA1 will always product 20 bytes long :(
                Array.Resize(ref hashBytes, 16);

                // Resize keeps the first 16 of the 20 hash bytes, the length a Guid needs, so the
                // same string always maps to the same Guid.
                return new Guid(hashBytes);
            }
        }
    }
}
