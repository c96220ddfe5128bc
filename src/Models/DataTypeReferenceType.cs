/*
 * How a data type is referenced: by id, name or key; Id is 0 and the default.
 */
namespace Konstrukt.Models
{
    public enum DataTypeReferenceType
    {
        Id,
        Name,
        Key
    }
}
