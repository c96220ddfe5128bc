/*
 * Pairs an optional property name with delegates that read and write that property on an object.
 */
namespace Konstrukt.Models
{
    internal class PropertyGetterAndSetter
    {
        internal string? PropertyName { get; set; }

        internal Func<object, object?> Getter { get; set; } = null!;

        internal Action<object, object?> Setter { get; set; } = null!;
    }
}
