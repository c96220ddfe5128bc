/*
 * Identifies a data type in one of three ways: by integer id, by Guid key or by name. Each
 * constructor fills only its own property and records which one in RefType, leaving the other two
 * null. The static presets cover common editors, two of them by a raw numeric id.
 */
using Umbraco.Cms.Core;

namespace Konstrukt.Models;

public class DataTypeReference
{
    public static DataTypeReference Label = new(Constants.DataTypes.LabelString);
    public static DataTypeReference TextInput = new(Constants.DataTypes.Textbox);
    public static DataTypeReference DatePicker = new(-41);
    public static DataTypeReference TrueFalse = new(Constants.DataTypes.Boolean);
    public static DataTypeReference Numeric = new(-51);

    public DataTypeReference(int dataTypeId)
    {
        DataTypeId = dataTypeId;
        RefType = DataTypeReferenceType.Id;
    }

    public DataTypeReference(Guid dataTypeKey)
    {
        DataTypeKey = dataTypeKey;
        RefType = DataTypeReferenceType.Key;
    }

    public DataTypeReference(string dataTypeName)
    {
        DataTypeName = dataTypeName;
        RefType = DataTypeReferenceType.Name;
    }

    public int? DataTypeId { get; }

    public Guid? DataTypeKey { get; }

    public string? DataTypeName { get; }

    public DataTypeReferenceType RefType { get; }
}
