/*
 * Picks the data type for an editor field. Read-only fields use their read-only type or a label,
 * and an explicit data type comes next; otherwise the property's CLR type chooses one.
 */
using System;
using Konstrukt.Configuration;
using Konstrukt.Models;

namespace Konstrukt.Extensions
{
    internal static class KonstruktEditorFieldConfigExtensions
    {
        internal static DataTypeReference GetOrCalculateDataTypeRef(this KonstruktEditorFieldConfig fieldConfig, bool isReadOnly)
        {
            if (isReadOnly) return fieldConfig.ReadOnlyDataType ?? DataTypeReference.Label;
            if (fieldConfig.DataType != null) return fieldConfig.DataType;

            if (fieldConfig.Property.Type == typeof(DateTime) || fieldConfig.Property.Type == typeof(DateTime?)) return DataTypeReference.DatePicker;
            if (fieldConfig.Property.Type == typeof(bool)) return DataTypeReference.TrueFalse;
            // Only exact types match, so bool? or decimal, for example, fall through to a text
            // input.
            if (fieldConfig.Property.Type == typeof(int) || fieldConfig.Property.Type == typeof(long)) return DataTypeReference.Numeric;

            return DataTypeReference.TextInput;
        }
    }
}
